using System;
using System.Web;
using Pellevio.BuilderEditor;
using BuilderEditorDemos.Data;
using BuilderEditorDemos.Control;

namespace BuilderEditorDemos
{
	/// <summary>
	/// Summary description for CustomerWithDataExecute.
	/// </summary>
	public class CustomerWithDataExecute : System.Web.UI.Page
	{
		protected Pellevio.BuilderEditor.BuilderEditor BuilderEditor1;

		/// <summary>
		/// Unlike the Customer page, this runs on every request, so the mode is read again on
		/// postbacks too.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			bool success;
			object mode = PageManager.Instance.GetEnumValue(this, "mode", typeof(BuilderEditorMode), out success);
			if(!success)
				throw new HttpException("Invalid mode");
			BuilderEditor1.DefaultMode = (BuilderEditorMode)mode;

			// Shows only the button that matches the mode. Delete mode also gets a Back button.
			// Other modes keep the control's own button settings.
			if(BuilderEditor1.DefaultMode == BuilderEditorMode.Delete)
			{
				BuilderEditor1.ShowDeleteButton = true;
				BuilderEditor1.ShowBackButton = true;
			}
			else if(BuilderEditor1.DefaultMode == BuilderEditorMode.Edit)
				BuilderEditor1.ShowEditButton = true;
			else if(BuilderEditor1.DefaultMode == BuilderEditorMode.Add)
				BuilderEditor1.ShowNewButton = true;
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

		private void OnBindingDataExecute(object sender, System.EventArgs e)
		{
			CustomerDataExecute2 dataExecute = new CustomerDataExecute2();
			// Selection uses the "customerid" parameter, the same name the Customer page reads.
			dataExecute.SelectParameterNames = new string[] { "customerid" };
			BuilderEditor1.DataSourceObject = dataExecute;
		}
	}
}
