using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using RegistrationManager;
using Xheo.Licensing;
using Xunit;

namespace BuilderEditor.Tests
{
    public class RegistrationManagerTests
    {
        [Fact]
        public void StepOneRefusesWhatItCannotRegisterAndStaysOpen()
        {
            List<string> messages = Register(form =>
            {
                var save = Ui.Find<TextBox>(form, "txtSaveLocation");
                var assembly = Ui.Find<TextBox>(form, "txtAssemblyLocation");
                var next = Ui.Find<Button>(form, "btnNext");
                // Mono ends a modal form's loop once its DialogResult is set and Closing was not
                // cancelled: a result left set by Next means that Next closed step 1.
                save.Text = "";
                assembly.Text = "/tmp/Pellevio.BuilderEditor.dll";
                next.PerformClick();
                Assert.Equal(DialogResult.None, form.DialogResult);

                save.Text = "/tmp/site.lic";
                assembly.Text = " ";
                next.PerformClick();
                Assert.Equal(DialogResult.None, form.DialogResult);

                Ui.Find<RadioButton>(form, "radioBtnServerLicense").Checked = true;
                next.PerformClick();
                Assert.Equal(DialogResult.None, form.DialogResult);
            }, null);
            Assert.Equal(new[] { "Please specify the save location.", "Please specify the assembly location.",
                "To register a \"Server/Enterprise license\" the BuilderEditor assembly must be installed into the GAC. " +
                "Re-install the BuilderEditor component and select the \"Install in GAC\" option from the installation program." }, messages);
        }

        [Fact]
        public void WebSiteLicenceForTheInstalledControlEndsInTheLicenceServersRefusal()
        {
            if (Gac.RunInChild(this)) return;
            // Where the installer leaves the control: InstallDir in the registry, the control in its bin folder.
            string installed = Path.Combine(Gac.Folder, "BuilderEditor", "bin", "Pellevio.BuilderEditor.dll");
            Directory.CreateDirectory(Path.GetDirectoryName(installed));
            File.Copy(Gac.Location, installed);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Pellevio\BuilderEditor\1.0"))
                key.SetValue("InstallDir", Path.Combine(Gac.Folder, "BuilderEditor"));
            string saveTo = Path.Combine(Gac.Folder, "site.lic");

            List<string> messages = Register(form =>
            {
                Assert.Equal(installed, Ui.Find<TextBox>(form, "txtAssemblyLocation").Text);
                Ui.Find<TextBox>(form, "txtSaveLocation").Text = saveTo;
                Ui.Find<Button>(form, "btnNext").PerformClick();
            }, form =>
            {
                // The TRIAL licence's registration limit: its required fields, privacy policy and
                // custom fields, after the web site's own field.
                Assert.Equal(saveTo, form.SaveLocation);
                Assert.Equal("http://localhost/BuilderEditor/PrivacyPolicy.html", form.PrivacyPolicyUrl);
                Ui.Find<TextBox>(form, "domain_servername_ip").Text = "http://www.example.com";
                Ui.Find<TextBox>(form, "User").Text = "A User";
                Ui.Find<TextBox>(form, "Email").Text = "user@example.com";
                Ui.Find<TextBox>(form, "company").Text = "A Company";
                Ui.Find<TextBox>(form, "developers").Text = "2";
                form.AcceptButton.PerformClick();
                Ui.Press(form, DialogResult.Cancel);
            });
            Assert.Equal(new[] { "The license server 'http://localhost/BuilderEditor/LicenseServer.asmx' refused to grant a license.\n" }, messages);
        }

        [Fact]
        public void ServerAndEnterpriseLicencesTakeTheControlFromTheGac()
        {
            if (Gac.RunInChild(this)) return;
            Assert.Empty(Register(form =>
            {
                Ui.Find<RadioButton>(form, "radioBtnServerLicense").Checked = true;
                Assert.Equal(Gac.Location, Ui.Find<TextBox>(form, "txtAssemblyLocation").Text);
                Assert.Equal(Path.GetDirectoryName(Gac.Location), Ui.Find<TextBox>(form, "txtSaveLocation").Text);
                Ui.Find<Button>(form, "btnNext").PerformClick();
            }, form =>
            {
                // The server's name is asked; the registration itself saves a server licence.
                Assert.Null(form.SaveLocation);
                Ui.Find<TextBox>(form, "domain_servername_ip");
                Ui.Find<TextBox>(form, "company");
                Ui.Press(form, DialogResult.Cancel);
            }));

            string saveTo = Path.Combine(Gac.Folder, "enterprise.lic");
            Assert.Empty(Register(form =>
            {
                Ui.Find<RadioButton>(form, "radioBtnEntrLicense").Checked = true;
                Ui.Find<TextBox>(form, "txtSaveLocation").Text = saveTo;
                Ui.Find<TextBox>(form, "txtAssemblyLocation").Text = "/not/this/one.dll";
                Ui.Find<Button>(form, "btnNext").PerformClick();
            }, form =>
            {
                Assert.Equal(saveTo, form.SaveLocation);
                Assert.Empty(form.Controls.Find("domain_servername_ip", true));
                Ui.Find<TextBox>(form, "company");
                Ui.Press(form, DialogResult.Cancel);
            }));
        }

        /// <summary>
        /// Runs the program: <paramref name="stepOne"/> answers step 1, <paramref name="stepTwo"/>
        /// the registration form (step 2); returns the message boxes' texts, each answered with OK.
        /// </summary>
        private static List<string> Register(Action<Form> stepOne, Action<RegistrationForm> stepTwo)
        {
            var messages = new List<string>();
            Ui.Run(() => Ui.Main(typeof(RegistrationManagerMain)), form =>
            {
                if (Ui.IsMessageBox(form))
                {
                    messages.Add(Ui.MessageText(form));
                    Ui.Press(form, DialogResult.OK);
                }
                else if (form is RegistrationForm)
                    stepTwo((RegistrationForm)form);
                else
                {
                    stepOne(form);
                    // A Next that failed leaves step 1 open: the run ends there.
                    if (form.DialogResult == DialogResult.None) Ui.Press(form, DialogResult.Cancel);
                }
            });
            return messages;
        }

        [Fact]
        public void FindLimitsSearchesContainersDepthFirstForTheExactType()
        {
            // The pack embedded in these tests: a registration limit, one nested in two container
            // limits, and another one.
            LimitCollection limits = ExtendedLicenseProvider.GetEmbeddedLicense(typeof(RegistrationManagerTests))[0].Limits;
            using (var form = new FormLicenseEntryInfo())
            {
                var found = new List<string>();
                foreach (RegistrationLimit limit in form.FindLimits(limits, typeof(RegistrationLimit)))
                    found.Add(limit.RequiredFields);
                // More than one is what Next refuses as "Multiple registration limits have been found."
                Assert.Equal(new[] { "first", "nested", "last" }, found);

                Assert.Empty(form.FindLimits(limits, typeof(Limit)));
                // A container that matches is not searched further.
                Assert.Single(form.FindLimits(limits, typeof(ContainerLimit)));
            }
        }
    }
}
