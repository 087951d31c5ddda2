using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using EnterpriseLicenseInstaller;
using Xunit;

namespace BuilderEditor.Tests
{
    public class EnterpriseLicenseInstallerTests
    {
        /// <summary>
        /// Compared verbatim with the installer's success message box, so it must match that text
        /// exactly.
        /// </summary>
        private const string Registered = "The enterprise license was registered sucessfully.";

        [Fact]
        public void OkIsEnabledOnlyForTextOtherThanWhiteSpace()
        {
            using (var form = new FormEnterpriseLicInstaller())
            {
                var text = Ui.Find<TextBox>(form, "txtLicenseLocation");
                var ok = (Button)Ui.Field(form, "btnOk");
                // OK starts disabled: an empty location is never accepted.
                Assert.False(ok.Enabled);
                text.Text = "   ";
                Assert.False(ok.Enabled);
                // Any non-blank character enables OK, and LicenseLocation keeps the text
                // untrimmed, leading space included.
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
            // Runs in the tests' own process, which has no GAC. With a null licence, reaching the
            // file dialog fails Install's NotNull, so the refusal must come before that dialog.
            Assert.Equal(new[] { "To install an \"Enterprise license\" the BuilderEditor assembly must be installed into the GAC. " +
                "Re-install the BuilderEditor component and select the \"Install in GAC\" option from the installation program." },
                Install(null, DialogResult.None));
        }

        [Fact]
        public void MainCopiesTheLicenceIntoTheGacFolderAndAsksBeforeOverwritingIt()
        {
            // Needs the control in a GAC, which exists only in the child process. In the tests'
            // process this returns once the child has passed.
            if (Gac.RunInChild(this)) return;
            string licence = Path.Combine(Gac.Folder, "enterprise.lic");
            // The licence ends up beside the control's DLL in the GAC folder, not where it was
            // picked from.
            string installed = Path.Combine(Path.GetDirectoryName(Gac.Location), "enterprise.lic");
            File.WriteAllText(licence, "first");
            Assert.Equal(new[] { Registered }, Install(licence, DialogResult.None));
            Assert.Equal("first", File.ReadAllText(installed));

            File.WriteAllText(licence, "second");
            string question = "The file '" + installed + "' already exists. Do you want to overwrite it?";
            // Answering No keeps the installed file as it was and shows no success message.
            Assert.Equal(new[] { question }, Install(licence, DialogResult.No));
            Assert.Equal("first", File.ReadAllText(installed));
            Assert.Equal(new[] { question, Registered }, Install(licence, DialogResult.Yes));
            Assert.Equal("second", File.ReadAllText(installed));

            string missing = Path.Combine(Gac.Folder, "missing.lic");
            // A missing file is reported with no overwrite question.
            Assert.Equal(new[] { "The file '" + missing + "' doesn't exist." }, Install(missing, DialogResult.None));
        }

        /// <summary>
        /// Runs the installer: picks <paramref name="licence"/> in its dialog, answers the overwrite
        /// question with <paramref name="overwrite"/>; returns the message boxes' texts.
        /// </summary>
        private static List<string> Install(string licence, DialogResult overwrite)
        {
            var messages = new List<string>();
            Ui.Run(() => Ui.Main(typeof(Installer)), form =>
            {
                if (!Ui.IsMessageBox(form))
                {
                    Assert.NotNull(licence);
                    Ui.Find<TextBox>(form, "txtLicenseLocation").Text = licence;
                    ((Button)Ui.Field(form, "btnOk")).PerformClick();
                    return;
                }
                messages.Add(Ui.MessageText(form));
                // Only the overwrite question ends in "?", so only it gets the test's answer.
                // Every other box is closed with OK.
                Ui.Press(form, messages[messages.Count - 1].EndsWith("?") ? overwrite : DialogResult.OK);
            });
            return messages;
        }
    }
}
