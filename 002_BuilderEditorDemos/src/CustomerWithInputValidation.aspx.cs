using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Pellevio.BuilderEditor;
using BuilderEditorDemos.Data;
namespace BuilderEditorDemos
{
	public class CustomerWithInputValidation : System.Web.UI.Page
	{

		private DropDownList _DropDownList1;
		private BuilderEditor _BuilderEditor1;

		public CustomerWithInputValidation()
		{
			this.Load += new System.EventHandler(Page_Load);
			this.Init += new System.EventHandler(Page_Init);
		}

		protected virtual BuilderEditor BuilderEditor1
		{
			get { return _BuilderEditor1; }
			// The extraction handler is moved from the old control to the new one, so only one
			// duplicate check runs per field.
			set {
				if (_BuilderEditor1 != null) {
					_BuilderEditor1.ExtractingControlValue -= new BuilderEditorExtractControlValueEventHandler(OnExtractingControlValue);
				}
				_BuilderEditor1 = value;
				if (_BuilderEditor1 != null) {
					_BuilderEditor1.ExtractingControlValue += new BuilderEditorExtractControlValueEventHandler(OnExtractingControlValue);
				}
			}
		}

		protected virtual DropDownList DropDownList1
		{
			get { return _DropDownList1; }
			set { _DropDownList1 = value; }
		}


		private void OnExtractingControlValue(object sender, BuilderEditorExtractControlValueEventArgs e)
		{
			// Only the identifier field is checked. A null typed value skips the lookup, so an
			// empty entry raises no duplicate error here.
			if (e.FieldName == "CustomerID") {
				if (e.TypedValue != null && NorthwindManager.Instance.FindCustomer(Conversions.ToString(e.TypedValue))) {
					// An identifier that is already stored is rejected with a message shown to the
					// user.
					e.ErrorMessage = "The CustomerID already exists. Type a unique identifier.";
					e.ShowErrorMessage = true;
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


		private void AddDummyRecord()
		{
			//Needed for consecutive examples in which we show LOV-type of DropDownLists
			if (!NorthwindManager.Instance.FindCustomer("DUMMYID")) {
				IndexedDictionary values = new IndexedDictionary();

				values.Add("CustomerID", "DUMMYID");
				// Every other column is passed explicitly as DBNull, so the record carries only an
				// identifier and a company name.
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


		private void Page_Load(System.Object sender, System.EventArgs e)
		{
			// Seeding and binding run only on the first request. Postbacks do not rebind the list.
			if (!this.Page.IsPostBack) {
				// The placeholder is added before the customers are read, so it appears in the
				// dropdown.
				AddDummyRecord();

				DropDownList1.DataSource = NorthwindManager.Instance.GetCustomersData();
				// The identifier serves as both the shown text and the posted value.
				DropDownList1.DataTextField = "CustomerID";
				DropDownList1.DataValueField = "CustomerID";
				DropDownList1.DataBind();
			}
		}
	}

}
