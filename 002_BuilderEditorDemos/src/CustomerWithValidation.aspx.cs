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
	public class CustomerWithValidation : System.Web.UI.Page
	{

		private BuilderEditor _BuilderEditor1;

		public CustomerWithValidation()
		{
			this.Load += new System.EventHandler(Page_Load);
			this.Init += new System.EventHandler(Page_Init);
		}

		protected virtual BuilderEditor BuilderEditor1
		{
			get { return _BuilderEditor1; }
			// Unhooks the handler from the old control before hooking the new one, so reassigning
			// the control never leaves two handlers firing for one insert.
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
			// Keeps the editor in add mode after a successful insert, so the user can enter
			// another customer straight away.
			e.KeepAddMode = true;
		}
	}

}
