using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pellevio.BuilderEditor;
using BuilderEditorDemos.Data;

namespace BuilderEditorDemos
{
	/// <summary>
	/// Summary description for CustomRequiredFieldMessage.
	/// </summary>
	public class CustomRequiredFieldMessage : System.Web.UI.Page
	{
        protected Pellevio.BuilderEditor.BuilderEditor BuilderEditor1;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

	
		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so handlers are attached before the page
		/// moves on to later stages.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
            this.BuilderEditor1.ItemInserted += new Pellevio.BuilderEditor.BuilderEditorInsertedEventHandler(this.BuilderEditor1_ItemInserted);
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion

        private void BuilderEditor1_ItemInserted(object sender, Pellevio.BuilderEditor.BuilderEditorInsertedEventArgs e)
        {
            e.KeepAddMode = true;
        }
	}
}
