/*
 * Binds a BuilderEditor control to the session's customer table and passes its delete, insert and
 * update requests to the shared NorthwindManager. InitializeComponent runs from OnInit before
 * base.OnInit and attaches the four handlers. The control then raises DataSelecting when it needs
 * rows, and raises its item events with the keys or values it gathered. Each handler only hands
 * those on.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BuilderEditorDemos.Data;
using Pellevio.BuilderEditor;

namespace BuilderEditorDemos
{
	/// <summary>
	/// Summary description for AddEditDelete.
	/// </summary>
	public class AddEditDelete : System.Web.UI.Page
	{
        protected Pellevio.BuilderEditor.BuilderEditor BuilderEditor1;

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
            this.BuilderEditor1.ItemDeleting += new Pellevio.BuilderEditor.BuilderEditorDeleteEventHandler(this.OnDeletingCustomer);
            this.BuilderEditor1.DataSelecting += new System.EventHandler(this.OnDataSelecting);
            this.BuilderEditor1.ItemInserting += new Pellevio.BuilderEditor.BuilderEditorInsertEventHandler(this.OnInsertingCustomer);
            this.BuilderEditor1.ItemUpdating += new Pellevio.BuilderEditor.BuilderEditorUpdateEventHandler(this.OnUpdatingCustomer);
        }
		#endregion

        /// <summary>
        /// The keys come from the control and must contain CustomerID, or DeleteCustomer throws an
        /// HttpException.
        /// </summary>
        private void OnDeletingCustomer(object sender, Pellevio.BuilderEditor.BuilderEditorDeleteEventArgs e)
        {
            NorthwindManager.Instance.DeleteCustomer(e.Keys);
        }

        private void OnInsertingCustomer(object sender, Pellevio.BuilderEditor.BuilderEditorInsertEventArgs e)
        {
            NorthwindManager.Instance.AddCustomer(e.Values);
        }

        /// <summary>
        /// Values carry the new column contents and keys identify the row, so the CustomerID itself
        /// is never changed by an update.
        /// </summary>
        private void OnUpdatingCustomer(object sender, Pellevio.BuilderEditor.BuilderEditorUpdateEventArgs e)
        {
            NorthwindManager.Instance.UpdateCustomer(e.Values, e.Keys);
        }

        private void OnDataSelecting(object sender, EventArgs e)
        {
            BuilderEditor1.DataSource = NorthwindManager.Instance.GetCustomersData();
        }
	}
}
