using System.Collections.Generic;
using System.Windows.Forms;
using ActivationManager;
using Xunit;

namespace BuilderEditor.Tests
{
    public class ActivationManagerTests
    {
        [Fact]
        public void MainRefusesWhenTheControlIsNotInTheGac()
        {
            List<string> messages = Activate();
            // Exactly one box is expected: the refusal, with no production-server warning ahead of
            // it as in the GAC case.
            Assert.Single(messages);
            Assert.StartsWith("Activation Manager: Activation process has failed. ", messages[0]);
            // With no Pellevio.BuilderEditor.dll beside the tests the load fails; with one, it loads
            // from outside the GAC.
            Assert.True(messages[0].Contains("'Pellevio.BuilderEditor, Version=1.0.3300.0") ||
                messages[0].Contains("the BuilderEditor assembly must be installed into the GAC.\n\nAssembly location: "), messages[0]);
        }

        [Fact]
        public void MainInTheGacWarnsThenTheLicenceProviderRefuses()
        {
            if (Gac.RunInChild(this)) return;
            // The two captions differ in case ("Activation manager" and "Activation Manager"), and
            // each expected string must keep its box's case.
            Assert.Equal(new[] {
                "Activation manager: The \"Server license\" must be installed into the production server. If the current server is not a " +
                "production server select \"Continue without activation\" to skip activation.",
                "Activation Manager: Activation process has failed. A valid license cannot be granted for the type Pellevio.BuilderEditor.BuilderEditor. " +
                "Contact the manufacturer of the component for more information.\n\nAssembly location: " + Gac.Location }, Activate());
        }

        /// <summary>Runs the program; returns the caption and text of each message box, answered with OK.</summary>
        private static List<string> Activate()
        {
            var messages = new List<string>();
            Ui.Run(() => Ui.Main(typeof(ActivationManagerMain)), form =>
            {
                // Any other form fails the test. Each box is answered with OK so that Main carries
                // on to the next one.
                Assert.True(Ui.IsMessageBox(form), "Only message boxes may open, not " + form.Text);
                // Caption and text are joined with ": ", so every expected message begins with its
                // box's caption.
                messages.Add(form.Text + ": " + Ui.MessageText(form));
                Ui.Press(form, DialogResult.OK);
            });
            return messages;
        }
    }
}
