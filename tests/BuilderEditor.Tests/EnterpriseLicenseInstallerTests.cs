using System.Collections.Generic;
using System.Windows.Forms;
using EnterpriseLicenseInstaller;
using Xunit;

namespace BuilderEditor.Tests
{
    public class EnterpriseLicenseInstallerTests
    {
        [Fact]
        public void OkIsEnabledOnlyForTextOtherThanWhiteSpace()
        {
            using (var form = new FormEnterpriseLicInstaller())
            {
                var text = Ui.Find<TextBox>(form, "txtLicenseLocation");
                var ok = (Button)Ui.Field(form, "btnOk");
                Assert.False(ok.Enabled);
                text.Text = "   ";
                Assert.False(ok.Enabled);
                text.Text = " a.lic";
                Assert.True(ok.Enabled);
                Assert.Equal(" a.lic", form.LicenseLocation);
                text.Text = "";
                Assert.False(ok.Enabled);
            }
        }

        [Fact]
        public void MainRefusesWhenTheControlIsNotInTheGac()
        {
            var messages = new List<string>();
            Ui.Run(() => Ui.Main(typeof(Installer)), form =>
            {
                Assert.True(Ui.IsMessageBox(form), "Only the refusal box may open, not " + form.Text);
                messages.Add(Ui.MessageText(form));
                Ui.Press(form, DialogResult.OK);
            });
            Assert.Equal(new[] { "To install an \"Enterprise license\" the BuilderEditor assembly must be installed into the GAC. " +
                "Re-install the BuilderEditor component and select the \"Install in GAC\" option from the installation program." }, messages);
        }
    }
}
