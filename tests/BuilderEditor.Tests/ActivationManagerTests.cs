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
            var messages = new List<string>();
            Ui.Run(() => Ui.Main(typeof(ActivationManagerMain)), form =>
            {
                Assert.True(Ui.IsMessageBox(form), "Only the refusal box may open, not " + form.Text);
                messages.Add(form.Text + ": " + Ui.MessageText(form));
                Ui.Press(form, DialogResult.OK);
            });
            Assert.Single(messages);
            Assert.StartsWith("Activation Manager: Activation process has failed. ", messages[0]);
            // With no Pellevio.BuilderEditor.dll beside the tests the load fails; with one, it loads
            // from outside the GAC.
            Assert.True(messages[0].Contains("'Pellevio.BuilderEditor, Version=1.0.3300.0") ||
                messages[0].Contains("the BuilderEditor assembly must be installed into the GAC.\n\nAssembly location: "), messages[0]);
        }
    }
}
