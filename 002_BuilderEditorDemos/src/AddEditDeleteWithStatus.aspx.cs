/*
 * Connects a BuilderEditor control to the customer data held by NorthwindManager.Instance. On the
 * first request the page binds the customer data. The insert, update and delete events pass the
 * control's values and keys to the manager. After a page change, a mode change or a delete, the
 * handlers point DataSource at freshly fetched customer data. The property setter removes every
 * handler from the old control before attaching them to the new one.
 */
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
	public class AddEditDeleteWithStatus : System.Web.UI.Page
	{

		private BuilderEditor _BuilderEditor1;

		/// <summary>
		/// Removing the handlers before reassigning stops a replaced control from calling into this
		/// page, and stops a control set twice from firing each handler twice.
		/// </summary>
		protected virtual BuilderEditor BuilderEditor1
		{
			get { return _BuilderEditor1; }
			set {
				if (_BuilderEditor1 != null) {
					_BuilderEditor1.ItemUpdating -= new BuilderEditorUpdateEventHandler(OnUpdatingCustomer);
					_BuilderEditor1.PageIndexChanged -= new System.EventHandler(OnPageIndexChanged);
					_BuilderEditor1.ItemInserting -= new BuilderEditorInsertEventHandler(OnInsertingCustomer);
					_BuilderEditor1.ModeChanged -= new System.EventHandler(OnModeChanged);
					_BuilderEditor1.ItemDeleting -= new BuilderEditorDeleteEventHandler(OnDeletingCustomer);
					_BuilderEditor1.ItemDeleted -= new BuilderEditorDeletedEventHandler(OnDeletedCustomer);
				}
				_BuilderEditor1 = value;
				if (_BuilderEditor1 != null) {
					_BuilderEditor1.ItemUpdating += new BuilderEditorUpdateEventHandler(OnUpdatingCustomer);
					_BuilderEditor1.PageIndexChanged += new System.EventHandler(OnPageIndexChanged);
					_BuilderEditor1.ItemInserting += new BuilderEditorInsertEventHandler(OnInsertingCustomer);
					_BuilderEditor1.ModeChanged += new System.EventHandler(OnModeChanged);
					_BuilderEditor1.ItemDeleting += new BuilderEditorDeleteEventHandler(OnDeletingCustomer);
					_BuilderEditor1.ItemDeleted += new BuilderEditorDeletedEventHandler(OnDeletedCustomer);
				}
			}
		}

		/// <summary>
		/// Page_Init is hooked before Page_Load, matching the order in which ASP.NET raises Init
		/// and Load.
		/// </summary>
		public AddEditDeleteWithStatus()
		{
			this.Init += new System.EventHandler(Page_Init);
			this.Load += new System.EventHandler(Page_Load);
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

		/// <summary>
		/// On postbacks nothing is bound here; the event handlers below set DataSource themselves
		/// when they need it.
		/// </summary>
		private void Page_Load(System.Object sender, System.EventArgs e)
		{
			//--Load data into BuilderEditor control if this is the first postback
			if (!this.Page.IsPostBack) {
				BuilderEditor1.DataSource = NorthwindManager.Instance.GetCustomersData();
				BuilderEditor1.DataBind();
			}
		}


		/// <summary>
		/// e.Keys identify which customer row to change, and e.Values carry the edited fields.
		/// </summary>
		private void OnUpdatingCustomer(object sender, BuilderEditorUpdateEventArgs e)
		{
			NorthwindManager.Instance.UpdateCustomer(e.Values, e.Keys);
		}

		/// <summary>
		/// Only DataSource is replaced here, with no DataBind call, so the control is given the
		/// current rows for the new page.
		/// </summary>
		private void OnPageIndexChanged(object sender, System.EventArgs e)
		{
			//Scroll through records without modifications
			this.BuilderEditor1.DataSource = NorthwindManager.Instance.GetCustomersData();
		}

		private void OnInsertingCustomer(object sender, BuilderEditorInsertEventArgs e)
		{
			// No keys are passed, so the identifying values must be among e.Values.
			NorthwindManager.Instance.AddCustomer(e.Values);
		}

		private void OnModeChanged(object sender, System.EventArgs e)
		{
			this.BuilderEditor1.DataSource = NorthwindManager.Instance.GetCustomersData();
		}

		private void OnDeletingCustomer(object sender, BuilderEditorDeleteEventArgs e)
		{
			NorthwindManager.Instance.DeleteCustomer(e.Keys);
		}

		/// <summary>
		/// This follows OnDeletingCustomer, so the data fetched here is read after DeleteCustomer
		/// has run.
		/// </summary>
		private void OnDeletedCustomer(object sender, BuilderEditorDeletedEventArgs e)
		{
			this.BuilderEditor1.DataSource = NorthwindManager.Instance.GetCustomersData();
		}
	}

}
