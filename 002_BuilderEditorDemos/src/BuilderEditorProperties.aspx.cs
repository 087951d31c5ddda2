/*
 * Lets the user try the BuilderEditor's options through checkboxes and text boxes on the same
 * page. Page_Load copies every setting into the control on each request, postbacks included. The
 * event handlers read the cancel, keep-mode, population and error-message checkboxes to veto or
 * shape each step of an edit. Accepted inserts, updates and deletes go to NorthwindManager, which
 * keeps the customers in session state.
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

namespace BuilderEditorDemos
{
	/// <summary>
	/// Summary description for BuilderEditorProperties.
	/// </summary>
	public class BuilderEditorProperties : System.Web.UI.Page
	{
		protected Pellevio.BuilderEditor.BuilderEditor BuilderEditor1;
		protected System.Web.UI.WebControls.TextBox txtInsertedText;
		protected System.Web.UI.WebControls.TextBox txtUpdatedText;
		protected System.Web.UI.WebControls.TextBox txtDeletedText;
		protected System.Web.UI.WebControls.TextBox txtRequiredFieldText;
		protected System.Web.UI.WebControls.CheckBox CheckShowStatusMessage;
		protected System.Web.UI.WebControls.CheckBox CheckKeepMode;
		protected System.Web.UI.WebControls.CheckBox CheckPopulationHandled;
		protected System.Web.UI.WebControls.CheckBox CheckAllowPaging;
		protected System.Web.UI.WebControls.CheckBox CheckHidePagingButtons;
		protected System.Web.UI.WebControls.CheckBox CheckShowNewButton;
		protected System.Web.UI.WebControls.CheckBox CheckShowEditButton;
		protected System.Web.UI.WebControls.CheckBox CheckShowDeleteButton;
		protected System.Web.UI.WebControls.CheckBox CheckShowNoDataNewButton;
		protected System.Web.UI.WebControls.CheckBox CheckShowInputErrorMessages;
		protected System.Web.UI.WebControls.CheckBox CheckCancelDataOperation;
		protected System.Web.UI.WebControls.CheckBox CheckCancelModeChange;
		protected System.Web.UI.WebControls.CheckBox CheckCancelPageIndexChange;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.CheckBox CheckEnableViewState;


		/// <summary>
		/// There is no IsPostBack test, so the settings are reapplied on every request and a
		/// changed checkbox takes effect on the postback that submits it.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            // Status messages
            BuilderEditor1.StatusSettings.Visible = CheckShowStatusMessage.Checked;
            BuilderEditor1.StatusSettings.UpdatedText = txtUpdatedText.Text;
            BuilderEditor1.StatusSettings.DeletedText = txtDeletedText.Text;
            BuilderEditor1.StatusSettings.InsertedText = txtInsertedText.Text;

            // Paging
            BuilderEditor1.AllowPaging = CheckAllowPaging.Checked; 
            // The checkbox hides the pager, so its value is inverted; paging can stay on while its
            // buttons are hidden.
            BuilderEditor1.PagerSettings.Visible = !CheckHidePagingButtons.Checked;

            // Buttons
            BuilderEditor1.ShowDeleteButton = CheckShowDeleteButton.Checked;
            BuilderEditor1.ShowEditButton = CheckShowEditButton.Checked;
            BuilderEditor1.ShowNewButton = CheckShowNewButton.Checked;
            BuilderEditor1.ShowNoDataNewButton = CheckShowNoDataNewButton.Checked;

            // Required field validators
            BuilderEditor1.RequiredFieldText = txtRequiredFieldText.Text;

            // Enable view state
            BuilderEditor1.EnableViewState = CheckEnableViewState.Checked;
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
            this.BuilderEditor1.ItemDeleting += new Pellevio.BuilderEditor.BuilderEditorDeleteEventHandler(this.OnItemDeleting);
            this.BuilderEditor1.PageIndexChanging += new Pellevio.BuilderEditor.BuilderEditorPageEventHandler(this.OnPageIndexChanging);
            this.BuilderEditor1.ModeChanging += new Pellevio.BuilderEditor.BuilderEditorModeEventHandler(this.OnModeChanging);
            this.BuilderEditor1.DataSelecting += new System.EventHandler(this.OnDataSelecting);
            this.BuilderEditor1.ItemInserting += new Pellevio.BuilderEditor.BuilderEditorInsertEventHandler(this.OnItemInserting);
            this.BuilderEditor1.ItemUpdating += new Pellevio.BuilderEditor.BuilderEditorUpdateEventHandler(this.OnItemUpdating);
            this.BuilderEditor1.ItemExtractingValues += new Pellevio.BuilderEditor.BuilderEditorExtractValuesEventHandler(this.OnItemExtractingValues);
            this.BuilderEditor1.ExtractingControlValue += new Pellevio.BuilderEditor.BuilderEditorExtractControlValueEventHandler(this.OnExtractingControlValue);
            this.BuilderEditor1.ItemInserted += new Pellevio.BuilderEditor.BuilderEditorInsertedEventHandler(this.OnItemInserted);
            this.BuilderEditor1.ItemUpdated += new Pellevio.BuilderEditor.BuilderEditorUpdatedEventHandler(this.OnItemUpdated);
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion

        private void OnItemDeleting(object sender, Pellevio.BuilderEditor.BuilderEditorDeleteEventArgs e)
        {
            // Cancel is set first, and the delete runs only when the request is not cancelled, so
            // a cancelled request leaves the session data unchanged.
            e.Cancel = CheckCancelDataOperation.Checked;
            if(!CheckCancelDataOperation.Checked)
                NorthwindManager.Instance.DeleteCustomer(e.Keys);
        }

        /// <summary>
        /// Follows the same pattern as the delete handler, so a single checkbox cancels all three
        /// data operations together.
        /// </summary>
        private void OnItemInserting(object sender, Pellevio.BuilderEditor.BuilderEditorInsertEventArgs e)
        {
            e.Cancel = CheckCancelDataOperation.Checked;
            if(!CheckCancelDataOperation.Checked)
                NorthwindManager.Instance.AddCustomer(e.Values);
        }

        private void OnItemUpdating(object sender, Pellevio.BuilderEditor.BuilderEditorUpdateEventArgs e)
        {
            e.Cancel = CheckCancelDataOperation.Checked;
            if(!CheckCancelDataOperation.Checked)
                NorthwindManager.Instance.UpdateCustomer(e.Values, e.Keys);
        }

        /// <summary>
        /// Copying the checkbox into Cancel lets the user block any mode switch the control
        /// requests.
        /// </summary>
        private void OnModeChanging(object sender, Pellevio.BuilderEditor.BuilderEditorModeEventArgs e)
        {
            e.Cancel = CheckCancelModeChange.Checked;
        }

        /// <summary>
        /// Works the same way for paging: a ticked box leaves the control on its current page.
        /// </summary>
        private void OnPageIndexChanging(object sender, Pellevio.BuilderEditor.BuilderEditorPageEventArgs e)
        {
            e.Cancel = CheckCancelPageIndexChange.Checked;
        }

        /// <summary>
        /// Builds the values dictionary by hand from the item's text boxes, for use when population
        /// is handled here instead of by the control. txtCustomerID is read only when it is
        /// present, so an item without it gives no CustomerID entry. Every other text box must
        /// exist, or the `as` cast yields null and `.Text` throws. An empty box gives "" rather
        /// than DBNull, so SetCustomerValues stores an empty string instead of nulling the column.
        /// For example, "Berlin" in txtCity becomes values["City"] = "Berlin".
        /// </summary>
        private IIndexedDictionary ExtractControlValues(BuilderEditorItem item)
        {
            IndexedDictionary values = new IndexedDictionary();

            if(item.FindControl("txtCustomerID") != null)
                values["CustomerID"] = (item.FindControl("txtCustomerID") as TextBox).Text;
            values["CompanyName"] = (item.FindControl("txtCompanyName") as TextBox).Text;
            values["ContactName"] = (item.FindControl("txtContactName") as TextBox).Text;
            values["ContactTitle"] = (item.FindControl("txtContactTitle") as TextBox).Text;
            values["Address"] = (item.FindControl("txtAddress") as TextBox).Text;
            values["City"] = (item.FindControl("txtCity") as TextBox).Text;
            values["Country"] = (item.FindControl("txtCountry") as TextBox).Text;
            values["Fax"] = (item.FindControl("txtFax") as TextBox).Text;
            values["Phone"] = (item.FindControl("txtPhone") as TextBox).Text;
            values["PostalCode"] = (item.FindControl("txtPostalCode") as TextBox).Text;

            return values;
        }

        /// <summary>
        /// With the box ticked, the values come from ExtractControlValues and PopulationHandled
        /// tells the control to use them. With it clear, e.Values is left alone and the flag is
        /// false.
        /// </summary>
        private void OnItemExtractingValues(object sender, Pellevio.BuilderEditor.BuilderEditorExtractValuesEventArgs e)
        {
            if(CheckPopulationHandled.Checked)
                e.Values = ExtractControlValues(e.Item);
            e.PopulationHandled = CheckPopulationHandled.Checked;
        }

        private void OnExtractingControlValue(object sender, Pellevio.BuilderEditor.BuilderEditorExtractControlValueEventArgs e)
        {
            // Only a field that already carries an error message is affected; the checkbox then
            // decides whether that message is shown.
            if(e.ErrorMessage != string.Empty)
                e.ShowErrorMessage = CheckShowInputErrorMessages.Checked;
        }

        private void OnDataSelecting(object sender, EventArgs e)
        {
            BuilderEditor1.DataSource = NorthwindManager.Instance.GetCustomersData();
        }

        /// <summary>
        /// KeepAddMode here and KeepEditMode below follow one checkbox. When it is ticked, the
        /// control stays in the same mode after a successful insert or update.
        /// </summary>
        private void OnItemInserted(object sender, Pellevio.BuilderEditor.BuilderEditorInsertedEventArgs e)
        {
            e.KeepAddMode = CheckKeepMode.Checked;
        }

        private void OnItemUpdated(object sender, Pellevio.BuilderEditor.BuilderEditorUpdatedEventArgs e)
        {
            e.KeepEditMode = CheckKeepMode.Checked;
        }
	}
}
