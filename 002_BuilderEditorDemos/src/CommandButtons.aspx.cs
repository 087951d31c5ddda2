using Microsoft.VisualBasic;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Pellevio.BuilderEditor;
using BuilderEditorDemos.Data;
namespace BuilderEditorDemos
{
	/// <summary>
	/// Sample page that confirms each insert with a status message and does no data work of its
	/// own.
	/// </summary>
	public class CommandButtons : System.Web.UI.Page
	{

		private BuilderEditor _BuilderEditor1;

		//NOTE: The following placeholder declaration is required by the Web Form Designer.
		private object designerPlaceholderDeclaration;

		public CommandButtons()
		{
			this.Init += new System.EventHandler(Page_Init);
			this.Load += new System.EventHandler(Page_Load);
		}

		protected virtual BuilderEditor BuilderEditor1
		{
			get { return _BuilderEditor1; }
			// The old control loses the handler before the new one gains it, so each insert
			// produces one status message.
			set {
				if (_BuilderEditor1 != null) {
					_BuilderEditor1.ItemInserted -= new BuilderEditorInsertedEventHandler(BuilderEditor1_ItemInserted);
				}
				_BuilderEditor1 = value;
				if (_BuilderEditor1 != null) {
					_BuilderEditor1.ItemInserted += new BuilderEditorInsertedEventHandler(BuilderEditor1_ItemInserted);
				}
			}
		}

		private void Page_Init(System.Object sender, System.EventArgs e)
		{
			//CODEGEN: This method call is required by the Web Form Designer
			//Do not modify it using the code editor.
			InitializeComponent();
		}

		//NOTE: The following procedure is required by the Web Form Designer
		//It can be modified using the Web Form Designer.  
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
		}

		private void Page_Load(System.Object sender, System.EventArgs e)
		{
		}


		private void BuilderEditor1_ItemInserted(object sender, BuilderEditorInsertedEventArgs e)
		{
			// Both the text and the show flag are set, so the insert is reported in the editor's
			// status line.
			e.StatusMessage = "Insert event has been called.";
			e.ShowStatusMessage = true;
		}
	}

}
