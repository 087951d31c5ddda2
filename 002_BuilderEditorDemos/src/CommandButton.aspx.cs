using System;
using Pellevio.BuilderEditor;

namespace BuilderEditorDemos
{
	/// <summary>
	/// Summary description for CommandButton.
	/// </summary>
	public class CommandButton : System.Web.UI.Page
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
            this.BuilderEditor1.ItemInserted += new Pellevio.BuilderEditor.BuilderEditorInsertedEventHandler(this.ItemInserted);
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion

        /// <summary>
        /// Replaces the status text for inserts and forces it to show, whatever the status settings
        /// say.
        /// </summary>
        private void ItemInserted(object sender, Pellevio.BuilderEditor.BuilderEditorInsertedEventArgs e)
        {
            e.StatusMessage = "Insert event has been called.";
            e.ShowStatusMessage = true;
        }
	}
}
