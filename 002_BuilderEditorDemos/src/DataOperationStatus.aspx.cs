/*
 * Demonstrates inserts alongside a drop-down of existing customer ids. On the first request,
 * Page_Load makes sure a customer with id "DUMMYID" exists and binds DropDownList1 to every
 * CustomerID. Each insert from the editor is added through NorthwindManager, and then the list is
 * rebound so the new id appears.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pellevio.BuilderEditor;
using BuilderEditorDemos.Data;

namespace BuilderEditorDemos
{
	/// <summary>
	/// Summary description for DataOperationStatus.
	/// </summary>
	public class DataOperationStatus : System.Web.UI.Page
	{
        protected Pellevio.BuilderEditor.BuilderEditor BuilderEditor1;
        protected System.Web.UI.WebControls.DropDownList DropDownList1;

		private void Page_Load(object sender, System.EventArgs e)
		{
            if(!this.Page.IsPostBack)
            {
                AddDummyRecord();
                RefreshIdentifiers();
            }
        }

        private void AddDummyRecord()
        {
            // The FindCustomer check stops a fresh first request in the same session from adding a
            // second DUMMYID row, because the session dataset keeps the record.
            if(!NorthwindManager.Instance.FindCustomer("DUMMYID"))
            {
                // Supplies every key SetCustomerValues reads. DBNull.Value nulls each optional
                // column, while CompanyName gets text because it has no null branch.
                IndexedDictionary values = new IndexedDictionary();
                values.Add("CustomerID", "DUMMYID");
                values.Add("Address", DBNull.Value);
                values.Add("City", DBNull.Value);
                values.Add("CompanyName", "Dummy company");
                values.Add("ContactName", DBNull.Value);
                values.Add("ContactTitle", DBNull.Value);
                values.Add("Country", DBNull.Value);
                values.Add("Fax", DBNull.Value);
                values.Add("Phone", DBNull.Value);
                values.Add("PostalCode", DBNull.Value);
                values.Add("Region", DBNull.Value);

                NorthwindManager.Instance.AddCustomer(values);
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
            this.BuilderEditor1.ItemInserting += new Pellevio.BuilderEditor.BuilderEditorInsertEventHandler(this.OnItemInserting);
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion

        private void RefreshIdentifiers()
        {
            DropDownList1.DataSource = NorthwindManager.Instance.GetCustomersData();
            DropDownList1.DataTextField = "CustomerID";
            DropDownList1.DataValueField = "CustomerID";
            DropDownList1.DataBind();
        }

        /// <summary>
        /// If AddCustomer throws, RefreshIdentifiers is skipped and the list stays as it was.
        /// </summary>
        private void OnItemInserting(object sender, Pellevio.BuilderEditor.BuilderEditorInsertEventArgs e)
        {
            NorthwindManager.Instance.AddCustomer(e.Values);
            RefreshIdentifiers();
        }

	}
}
