using System.Collections.Generic;
using System.Windows.Forms;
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
            var messages = new List<string>();
            Ui.Run(() => Ui.Main(typeof(RegistrationManagerMain)), form =>
            {
                if (Ui.IsMessageBox(form))
                {
                    messages.Add(Ui.MessageText(form));
                    Ui.Press(form, DialogResult.OK);
                    return;
                }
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
                Ui.Find<Button>(form, "btnCancel").PerformClick();
            });
            Assert.Equal(new[] { "Please specify the save location.", "Please specify the assembly location.",
                "To register a \"Server/Enterprise license\" the BuilderEditor assembly must be installed into the GAC. " +
                "Re-install the BuilderEditor component and select the \"Install in GAC\" option from the installation program." }, messages);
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
