using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace BuilderEditor.Tests
{
    /// <summary>
    /// The demo site's pages (002) served by the IIS stand-in, used as a browser does.
    /// </summary>
    public class DemoSiteTests
    {
        private static readonly string DemoRoot = Path.Combine(WebSite.Root, "002_BuilderEditorDemos", "src");

        [Fact]
        public void AddEditDeleteBrowsesAddsEditsAndDeletesCustomers()
        {
            // Each test starts its own site and expects the five customers it begins with.
            using (var site = new WebSite(DemoRoot))
            {
                site.Get("AddEditDelete.aspx");
                Assert.Contains("Customer ID ALDER Company name Alder Street Provisions", site.Text);
                Assert.Contains("Record 1 of 5", site.Text);
                site.Post("NextPage");
                Assert.Contains("Customer ID BIRCH Company name Birch & Barrow Traders", site.Text);

                site.Post("New");
                site.Post("Insert", "txtCustomerID", "ZETA1", "txtCompanyName", "Zeta Co", "txtCity", "Zetaville");
                // The insert leaves record 2 shown and the total goes from 5 to 6.
                Assert.Contains("Record 2 of 6", site.Text);
                // Pages 3 to 6: the new customer is the last record.
                for (int page = 3; page <= 6; page++)
                    site.Post("NextPage");
                Assert.Contains("Customer ID ZETA1 Company name Zeta Co Contact name Contact title Address City Zetaville Region", site.Text);

                site.Post("Edit");
                site.Post("Update", "txtCity", "Zetaton", "txtContactName", "Ada Zeta");
                Assert.Contains("Customer ID ZETA1 Company name Zeta Co Contact name Ada Zeta Contact title Address City Zetaton", site.Text);

                site.Post("Delete");
                // Deleting the last record shows the new last one, 5 of 5.
                Assert.Contains("Record 5 of 5", site.Text);
                Assert.DoesNotContain("ZETA1", site.Text);
            }
        }

        [Fact]
        public void AddEditDeleteWithDataExecuteWritesThroughItsDataExecuteObject()
        {
            using (var site = new WebSite(DemoRoot))
            {
                site.Get("AddEditDeleteWithDataExecute.aspx");
                site.Post("NextPage");
                site.Post("Edit");
                site.Post("Update", "txtCity", "Wrenford");
                Assert.Contains("Customer ID BIRCH Company name Birch & Barrow Traders Contact name Tomas Fennick Contact title Sales Manager Address 4 Quay Road City Wrenford", site.Text);

                site.Post("New");
                site.Post("Insert", "txtCustomerID", "ZETA1", "txtCompanyName", "Zeta Co");
                // The insert leaves record 2 shown; deleting it brings CEDAR up to record 2 of 5.
                Assert.Contains("Record 2 of 6", site.Text);
                site.Post("Delete");
                Assert.Contains("Customer ID CEDAR", site.Text);
                Assert.Contains("Record 2 of 5", site.Text);
            }
        }

        [Fact]
        public void AddEditDeleteWithStatusRebindsAndReportsEachChange()
        {
            using (var site = new WebSite(DemoRoot))
            {
                site.Get("AddEditDeleteWithStatus.aspx");
                site.Post("New");
                site.Post("Insert", "txtCustomerID", "ZETA1", "txtCompanyName", "Zeta Co");
                Assert.Contains("The customer has been added. Customer ID ALDER", site.Text);
                // This page rebinds after an insert and goes back to record 1, now of 6.
                Assert.Contains("Record 1 of 6", site.Text);
                site.Post("NextPage");
                // The status text belongs only to the postback that made the change.
                Assert.DoesNotContain("The customer has been added.", site.Text);
                site.Post("Edit");
                site.Post("Update", "txtContactName", "Tom Fennick");
                Assert.Contains("The customer has been saved. Customer ID BIRCH Company name Birch & Barrow Traders Contact name Tom Fennick", site.Text);
                site.Post("Delete");
                Assert.Contains("The customer has been deleted. Customer ID CEDAR", site.Text);
                Assert.Contains("Record 2 of 5", site.Text);
            }
        }

        [Fact]
        public void BuilderEditorPropertiesAppliesItsOptionsOnTheNextPostback()
        {
            using (var site = new WebSite(DemoRoot))
            {
                site.Get("BuilderEditorProperties.aspx");
                site.Post("Button1", "CheckShowNewButton", null, "CheckHidePagingButtons", "on");
                // With New turned off and paging hidden, only Edit and Delete remain.
                Assert.Equal("Edit|Delete", Buttons(site));

                // An insert with the page's own status text stays in add mode; the next, with the status hidden, does not.
                site.Post("Button1", "CheckShowNewButton", "on", "CheckHidePagingButtons", null);
                site.Post("New");
                site.Post("Insert", "txtInsertedText", "Stored.", "CheckKeepMode", "on", "txtCustomerID", "ZETA1", "txtCompanyName", "Zeta Co");
                // Keep mode shows a blank add item after the insert, with the page's status text
                // ahead of it.
                Assert.Contains("Stored. Customer ID * Company name *", site.Text);
                site.Post("Insert", "CheckKeepMode", null, "CheckShowStatusMessage", null, "txtCustomerID", "ZETA2", "txtCompanyName", "Zeta Two");
                Assert.DoesNotContain("Stored.", site.Text);
                Assert.Contains("Customer ID ALDER", site.Text);
                // Both inserts were stored: 5 customers plus 2.
                Assert.Contains("Record 1 of 7", site.Text);
            }
        }

        [Fact]
        public void CommandButtonPagesReportTheInsertAndStoreNothing()
        {
            // A new site for each page, so the second page never sees the first one's insert.
            foreach (string page in new[] { "CommandButton.aspx", "CommandButtons.aspx" })
                using (var site = new WebSite(DemoRoot))
                {
                    site.Get(page);
                    site.Post("Insert", "txtCustomerID", "ZETA1", "txtCompanyName", "Zeta Co");
                    Assert.Contains("Insert event has been called. Customer ID *", site.Text);
                    site.Get("Customer.aspx?mode=ReadOnly&customerid=ALDER");
                    // Get throws for a customer that is not stored, so the insert stored nothing.
                    Assert.Throws<HttpRequestException>(() => site.Get("Customer.aspx?mode=ReadOnly&customerid=ZETA1"));
                }
        }

        /// <summary>
        /// Customer.aspx and CustomerWithDataExecute.aspx: one customer in the mode of the URL; once deleted, the
        /// no-data item follows without the customer being selected again.
        /// </summary>
        [Theory]
        [InlineData("Customer.aspx", "")]
        [InlineData("CustomerWithDataExecute.aspx", "|Back")]
        public void CustomerPagesShowAndChangeOneCustomerInTheModeAsked(string page, string back)
        {
            using (var site = new WebSite(DemoRoot))
            {
                site.Get(page + "?mode=Edit&customerid=CEDAR");
                site.Post("Update", "txtCity", "Cedarton");
                site.Get(page + "?mode=ReadOnly&customerid=CEDAR");
                Assert.Contains("Customer ID CEDAR Company name Cedar Lane Grocers Contact name Ines Halloway Contact title Purchasing Agent Address 88 Cedar Lane City Cedarton", site.Text);
                site.Get(page + "?mode=Add");
                site.Post("Insert", "txtCustomerID", "ZETA1", "txtCompanyName", "Zeta Co");
                site.Get(page + "?mode=ReadOnly&customerid=ZETA1");
                Assert.Contains("Customer ID ZETA1 Company name Zeta Co", site.Text);

                site.Get(page + "?mode=Delete&customerid=CEDAR");
                // Delete mode shows only Delete, plus Back on the DataExecute page.
                Assert.Equal("Delete" + back, Buttons(site));
                site.Post("Delete");
                Assert.Contains("There is no record to show.", site.Text);
                // Once the customer is deleted, Delete goes and only Back can stay.
                Assert.Equal(back.TrimStart('|'), Buttons(site));

                // The deleted customer is no longer found.
                Assert.Throws<HttpRequestException>(() => site.Get(page + "?mode=ReadOnly&customerid=CEDAR"));
                // An unknown mode is refused as well.
                Assert.Throws<HttpRequestException>(() => site.Get(page + "?mode=Remove&customerid=ALDER"));
            }
        }

        [Fact]
        public void CustomerWithInputValidationRefusesAStoredCustomerID()
        {
            using (var site = new WebSite(DemoRoot))
            {
                site.Get("CustomerWithInputValidation.aspx");
                Assert.Contains("<option value=\"EMBER\">EMBER</option>", site.Html);
                // DUMMYID is already stored, so inserting it must be refused.
                Assert.Contains("<option value=\"DUMMYID\">DUMMYID</option>", site.Html);
                site.Post("Insert", "txtCustomerID", "DUMMYID", "txtCompanyName", "Zeta Co");
                Assert.Contains("The CustomerID already exists. Type a unique identifier.", site.Text);
                site.Post("Insert", "txtCustomerID", "ZETA1", "txtCompanyName", "Zeta Co");
                Assert.DoesNotContain("already exists", site.Text);
                // The valid insert passes, but the list of IDs is not rebuilt to include it.
                Assert.DoesNotContain("value=\"ZETA1\"", site.Html);
            }
        }

        /// <summary>
        /// Required fields with the control's default message, the rows' own messages or the page's; after an
        /// insert each page shows a blank add item again.
        /// </summary>
        [Theory]
        [InlineData("CustomerWithValidation.aspx", "CustomerID is required. CompanyName is required.")]
        [InlineData("DefaultRequiredFieldMessage.aspx", "CustomerID is required. CompanyName is required.")]
        [InlineData("CustomRequiredFieldMessage.aspx", "Please type the customer ID. Please type the company name.")]
        [InlineData("ExtractingControlValueValidation.aspx", "The field name 'CustomerID' is required. The field name 'CompanyName' is required.")]
        public void RequiredFieldsAreRefusedWhenEmpty(string page, string messages)
        {
            using (var site = new WebSite(DemoRoot))
            {
                site.Get(page);
                // Some pages open in add mode; the others need New first.
                if (site.Html.Contains("BuilderEditor1$New"))
                    site.Post("New");
                site.Post("Insert", "txtCity", "Zetaville");
                Assert.Contains(messages, site.Text);
                // A refused insert keeps the values typed.
                Assert.Contains("value=\"Zetaville\"", site.Html);
                site.Post("Insert", "txtCustomerID", "ZETA1", "txtCompanyName", "Zeta Co");
                // After a valid insert the add item is blank again.
                Assert.DoesNotContain("Zetaville", site.Html);
                Assert.Contains("BuilderEditor1$Insert", site.Html);
            }
        }

        [Fact]
        public void DataOperationStatusListsTheNewCustomerAtOnce()
        {
            using (var site = new WebSite(DemoRoot))
            {
                site.Get("DataOperationStatus.aspx");
                Assert.DoesNotContain("ZETA1", site.Html);
                site.Post("Insert", "txtCustomerID", "ZETA1", "txtCompanyName", "Zeta Co");
                // This page adds the new ID to its list in the same response as the insert.
                Assert.Contains("<option value=\"ZETA1\">ZETA1</option>", site.Html);
                Assert.Contains("The customer has been stored.", site.Text);
                site.Get("Customer.aspx?mode=ReadOnly&customerid=ZETA1");
                Assert.Contains("Customer ID ZETA1 Company name Zeta Co", site.Text);
            }
        }

        /// <summary>The control's buttons on the page, by name, joined with "|".</summary>
        private static string Buttons(WebSite site)
        {
            // Names posted as BuilderEditor1$Name, in page order; empty when the page has none.
            return string.Join("|", Regex.Matches(site.Html, "name=\"BuilderEditor1\\$(\\w+)\"").Cast<Match>().Select(match => match.Groups[1].Value));
        }
    }
}
