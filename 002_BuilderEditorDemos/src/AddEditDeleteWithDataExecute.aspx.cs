using System;
using Pellevio.BuilderEditor;
using BuilderEditorDemos.Control;
using BuilderEditorDemos.Data;

namespace BuilderEditorDemos
{
	/// <summary>
	/// Summary description for AddEditDeleteWithDataExecute.
	/// </summary>
	public class AddEditDeleteWithDataExecute : System.Web.UI.Page
	{
		protected Pellevio.BuilderEditor.BuilderEditor BuilderEditor1;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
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
            this.BuilderEditor1.BindingDataExecute += new System.EventHandler(this.OnBindingDataExecute);
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion

        /// <summary>
        /// Here the control gets its data through a CustomerDataExecute1 object instead of page
        /// handlers. A new object is created each time binding starts.
        /// </summary>
        private void OnBindingDataExecute(object sender, System.EventArgs e)
        {
            BuilderEditor1.DataSourceObject = new CustomerDataExecute1();
        }
	}
}
