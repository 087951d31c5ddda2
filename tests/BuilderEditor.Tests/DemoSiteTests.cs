using System.IO;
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
            using (var site = new WebSite(DemoRoot))
            {
                site.Get("AddEditDelete.aspx");
                Assert.Contains("Customer ID ALDER Company name Alder Street Provisions", site.Text);
                Assert.Contains("Record 1 of 5", site.Text);
                site.Post("NextPage");
                Assert.Contains("Customer ID BIRCH Company name Birch & Barrow Traders", site.Text);

                site.Post("New");
                site.Post("Insert", "txtCustomerID", "ZETA1", "txtCompanyName", "Zeta Co", "txtCity", "Zetaville");
                Assert.Contains("Record 2 of 6", site.Text);
                for (int page = 3; page <= 6; page++)
                    site.Post("NextPage");
                Assert.Contains("Customer ID ZETA1 Company name Zeta Co Contact name Contact title Address City Zetaville Region", site.Text);

                site.Post("Edit");
                site.Post("Update", "txtCity", "Zetaton", "txtContactName", "Ada Zeta");
                Assert.Contains("Customer ID ZETA1 Company name Zeta Co Contact name Ada Zeta Contact title Address City Zetaton", site.Text);

                site.Post("Delete");
                Assert.Contains("Record 5 of 5", site.Text);
                Assert.DoesNotContain("ZETA1", site.Text);
            }
        }
    }
}
