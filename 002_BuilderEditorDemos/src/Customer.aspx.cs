/*
 * Shows one customer in a BuilderEditor, with the identifier and starting mode read through
 * PageManager. On the first request, Page_Load sets the control's DefaultMode from the "mode"
 * value. OnDataSelecting looks up the "customerid" value and supplies that single row. Inserts,
 * updates and deletes go straight to NorthwindManager.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BuilderEditorDemos.Data;
using Pellevio.BuilderEditor;
using BuilderEditorDemos.Control;

namespace BuilderEditorDemos
{
	/// <summary>
	/// Summary description for Customer.
	/// </summary>
	public class Customer : System.Web.UI.Page
	{
        protected Pellevio.BuilderEditor.BuilderEditor BuilderEditor1;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // DefaultMode and the button flags are set only on the first request; postbacks do not
            // reassign them.
            if(!this.Page.IsPostBack)
            {
                bool success;
                // GetEnumValue reports failure through success, and any failure ends the request
                // with an HttpException rather than falling back to a default mode.
                object mode = PageManager.Instance.GetEnumValue(this, "mode", typeof(BuilderEditorMode), out success);
                if(!success)
                    throw new HttpException("Invalid mode");
                BuilderEditor1.DefaultMode = (BuilderEditorMode)mode;

                // In Delete mode, the new and edit buttons are turned off.
                if(BuilderEditor1.DefaultMode == BuilderEditorMode.Delete)
                {
                    BuilderEditor1.ShowNewButton = false;
                    BuilderEditor1.ShowEditButton = false;
                }
            }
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
            this.BuilderEditor1.ItemDeleting += new Pellevio.BuilderEditor.BuilderEditorDeleteEventHandler(this.OnDeletingCustomer);
            this.BuilderEditor1.DataSelecting += new System.EventHandler(this.OnDataSelecting);
            this.BuilderEditor1.ItemInserting += new Pellevio.BuilderEditor.BuilderEditorInsertEventHandler(this.OnInsertingCustomer);
            this.BuilderEditor1.ItemUpdating += new Pellevio.BuilderEditor.BuilderEditorUpdateEventHandler(this.OnUpdatingCustomer);
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion

        #region Customer events
        private void OnDeletingCustomer(object sender, Pellevio.BuilderEditor.BuilderEditorDeleteEventArgs e)
        {
            NorthwindManager.Instance.DeleteCustomer(e.Keys);
        }

        private void OnInsertingCustomer(object sender, Pellevio.BuilderEditor.BuilderEditorInsertEventArgs e)
        {
            NorthwindManager.Instance.AddCustomer(e.Values);
        }

        private void OnUpdatingCustomer(object sender, Pellevio.BuilderEditor.BuilderEditorUpdateEventArgs e)
        {
            NorthwindManager.Instance.UpdateCustomer(e.Values, e.Keys);
        }

        /// <summary>
        /// The identifier is read again each time the control raises DataSelecting. A failed read
        /// throws an HttpException, and an id with no matching row makes GetCustomerData throw
        /// ArgumentException.
        /// </summary>
        private void OnDataSelecting(object sender, EventArgs e)
        {
            bool success;
            string customerId = PageManager.Instance.GetStringValue(this, "customerid", out success);
            if(!success)
                throw new HttpException("Invalid customer");
            BuilderEditor1.DataSource = NorthwindManager.Instance.GetCustomerData(customerId);
        }
        #endregion
	}
}
