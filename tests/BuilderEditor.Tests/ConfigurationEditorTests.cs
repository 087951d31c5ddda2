using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using App.Forms.Constants;
using Compatibility;
using Components;
using ControlConfiguration;
using ListViewControls;
using Xunit;

namespace BuilderEditor.Tests
{
    /// <summary>
    /// The configuration editor (job 16) on a copy of the shipped configuration file in a temp folder.
    /// </summary>
    public class ConfigurationEditorTests : IDisposable
    {
        private const int ControlsTab = 1, ConstantsTab = 2, MappingsTab = 3, FormatTemplatesTab = 4;
        /// <summary>
        /// The private static folder of Utility decides where the configuration is read and
        /// written; pointing it at the temp copy keeps every save away from the shipped file.
        /// </summary>
        private static readonly FieldInfo Folder = typeof(Utility).GetField("folder", BindingFlags.Static | BindingFlags.NonPublic);
        /// <summary>
        /// Read before the constructor redirects the folder, so Dispose can put the shipped
        /// location back.
        /// </summary>
        private readonly string shippedFolder = (string)Folder.GetValue(null);
        /// <summary>
        /// xUnit builds a new instance for each test, so each test edits its own random folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly List<string> helpTopics = new List<string>();
        private readonly BuilderEditorConfigForm editor;

        public ConfigurationEditorTests()
        {
            Directory.CreateDirectory(folder);
            // The copy is taken from the shipped folder before the redirect; after it, the shipped
            // path can no longer be looked up.
            File.Copy(Path.Combine(shippedFolder, "BuilderEditorConfig.xml"), Path.Combine(folder, "BuilderEditorConfig.xml"));
            Folder.SetValue(null, folder);
            var control = new Pellevio.BuilderEditor.BuilderEditor();
            // Adding the control to the container sites it, so the editor reaches the Host's
            // IHelpService through the site.
            new Host(helpTopics).Add(control);
            editor = new BuilderEditorConfigForm(control);
        }

        public void Dispose()
        {
            editor.Dispose();
            // Restored before the folder is deleted, so no later test is left pointing at a folder
            // that is gone.
            Folder.SetValue(null, shippedFolder);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ConstantsAreAddedEditedAndDeleted()
        {
            Run(() =>
            {
                var viewer = Viewer("constantsViewer", ConstantsTab);
                Press(viewer, "addButton");
                // Only ID and value were filled; the unchecked expression box shows as "No".
                Assert.Equal(new[] { "Max", "10", "No" }, Texts(viewer.GetItem(0)));
                Press(viewer, "addButton");
                viewer.SelectItemByText("Max");
                Press(viewer, "settingsButton");
                // The edit replaced the value and checked the expression box, so the same row now
                // shows "20" and "Yes".
                Assert.Equal(new[] { "Max", "20", "Yes" }, Texts(viewer.GetItem(0)));
                Press(viewer, "removeButton");
                Assert.Equal(0, viewer.ItemCount);
                // Cancel with changes asks to save; the answer No leaves the copied file as it
                // was.
                Press(editor, "btnCancel");
            },
            d => Fill(d, "txtConstantId", "Max", "txtValue", "10"),
            d =>
            {
                // An ID taken in another letter case is refused and the dialog stays open.
                ((TextBox)Ui.Field(d, "txtConstantId")).Text = "max";
                ((TextBox)Ui.Field(d, "txtValue")).Text = "1";
                // The message box opens inside this press and takes the next answer in the list.
                Press(d, "btnOk");
                StaysOpen(d);
                Press(d, "btnCancel");
            },
            Message("The ID 'max' is already registered.", DialogResult.OK),
            d =>
            {
                ((CheckBox)Ui.Field(d, "checkIsExpression")).Checked = true;
                Fill(d, "txtValue", "20");
            },
            Message("Delete the constant?", DialogResult.Yes),
            Message("Do you want to save the changes?", DialogResult.No));
        }

        [Fact]
        public void MappingsAreAddedEditedAndDeletedForTheNineteenTypes()
        {
            Run(() =>
            {
                var viewer = Viewer("mappingsViewer", MappingsTab);
                // The shipped configuration maps 19 types.
                Assert.Equal(19, viewer.ItemCount);
                // With every type mapped, Add shows a message instead of a dialog.
                Press(viewer, "addButton");
                viewer.SelectItemByText("System.Guid");
                Press(viewer, "removeButton");
                Assert.Equal(18, viewer.ItemCount);
                Press(viewer, "addButton");
                viewer.SelectItemByText("System.Guid");
                Press(viewer, "settingsButton");
                viewer.SelectItemByText("System.Guid");
                // The edit set Label and RegexValidator; the edit and read-only columns were never
                // set and stay empty.
                Assert.Equal(new[] { "System.Guid", "Label", "", "", "RegexValidator" }, Texts(viewer.SelectedItem));
                Press(editor, "btnOk");
            },
            Message("Every supported type already has a mapping.", DialogResult.OK),
            Message("Delete the mapping?", DialogResult.Yes),
            d =>
            {
                // The add dialog offers only the types that have no mapping, which leaves just
                // System.Guid.
                Assert.Equal(new object[] { "System.Guid" }, Items((ComboBox)Ui.Field(d, "cbxDataType")));
                Select(d, "cbxDataType", "System.Guid");
                Select(d, "cbxAddControl", "TextBox");
                Press(d, "btnOk");
            },
            d =>
            {
                // The edit dialog opens with the add control that was chosen when the mapping was
                // added.
                Assert.Equal("TextBox", ((ComboBox)Ui.Field(d, "cbxAddControl")).SelectedItem);
                Select(d, "cbxAddControl", "Label");
                Select(d, "cbxValidatorControl", "RegexValidator");
                Press(d, "btnOk");
            });
            ConfigDatabase.ControlDetailRow saved = Reload().Mapping.FindByTypeName("System.Guid");
            Assert.Equal("Label", saved.AddControl);
            // An unset edit control is saved as null, not as an empty string.
            Assert.True(saved.IsEditControlNull());
        }

        [Fact]
        public void FormatTemplatesAreAddedEditedAndDeleted()
        {
            Run(() =>
            {
                var viewer = Viewer("formatTemplatesViewer", FormatTemplatesTab);
                Press(viewer, "addButton");
                viewer.SelectItemByText("Plain");
                Press(viewer, "settingsButton");
                // Renaming Plain to Boxed keeps a single row.
                Assert.Equal("Boxed", viewer.GetItem(0).Text);
                ConfigDatabase.FormatTemplateEntry template = editor.configStore.FormatTemplate.FindByID("Boxed");
                Assert.Equal("border=\"1\"", template.TableAttributes);
                // The table attributes left out of the second Fill keep their value, while a row
                // attribute of only white space is stored as null.
                Assert.True(template.IsRowAttributesNull());
                viewer.SelectItemByText("Boxed");
                Press(viewer, "removeButton");
                Assert.Equal(0, viewer.ItemCount);
                Press(editor, "btnOk");
            },
            d => Fill(d, "txtFormatId", "Plain", "txtTableAtt", "border=\"1\"", "txtRowAtt", "class=\"row\""),
            d => Fill(d, "txtFormatId", "Boxed", "txtRowAtt", " "),
            Message("Delete the format template?", DialogResult.Yes));
        }

        [Fact]
        public void WizardRefusesEachStepUntilItIsValidThenRegistersTheControls()
        {
            Run(() =>
            {
                // The editor opens on the Controls tab, index 1.
                Assert.Equal(ControlsTab, ((TabControl)Ui.Field(editor, "tabSheetControl")).SelectedIndex);
                Press(Viewer("controlsViewer", ControlsTab), "addButton");
                // The two IDs registered by the wizard appear among the shipped ones in
                // alphabetical order.
                Assert.Equal(new[] { "CheckBox", "Label", "List1", "List2", "RegexValidator", "TextBox" }, Column(Viewer("controlsViewer", ControlsTab), 0));
                // A control without the property that holds its value keeps the editor open.
                Press(editor, "btnOk");
                StaysOpen(editor);
                // Help records a single topic, which is checked after the editor closes.
                Press(editor, "btnHelp");
                Press(editor, "btnCancel");
            },
            wizard =>
            {
                var next = (Button)Ui.Field(wizard, "BtnNavigate1");
                var assemblies = (Control)((WizardForm)wizard).GetPage(0);
                // Next with no assembly chosen is refused.
                next.PerformClick();
                ((RadioButton)Ui.Field(assemblies, "newAssemblyRadio")).Checked = true;
                // A new assembly with an empty path is refused.
                next.PerformClick();
                ((TextBox)Ui.Field(assemblies, "assemblyFileTextBox")).Text = typeof(object).Assembly.Location;
                // The core library's location is accepted as a file, but it has no public type
                // derived from System.Web.UI.Control.
                next.PerformClick();
                // Back from another assembly's types: System.Web's types replace them.
                ((TextBox)Ui.Field(assemblies, "assemblyFileTextBox")).Text = typeof(Pellevio.BuilderEditor.BuilderEditor).Assembly.Location;
                next.PerformClick();
                ((Button)Ui.Field(wizard, "BtnNavigate0")).PerformClick();
                ((RadioButton)Ui.Field(assemblies, "chooseAssemblyRadio")).Checked = true;
                ((ListBox)Ui.Field(assemblies, "assemblyListBox")).SelectedIndex = 0;
                next.PerformClick();
                var controls = (CheckedListBox)Ui.Field((Control)((WizardForm)wizard).GetPage(1), "controlsListBox");
                // Going back and choosing the listed assembly replaces the types of the file read
                // before, so the editor's own type is gone.
                Assert.False(controls.Items.Contains(typeof(Pellevio.BuilderEditor.BuilderEditor).FullName));
                // Next with no control checked is refused.
                next.PerformClick();
                controls.SetItemChecked(controls.Items.IndexOf(typeof(System.Web.UI.WebControls.DropDownList).FullName), true);
                next.PerformClick();
                // On the last page, Next reads "Done".
                Assert.Equal("Done", next.Text);
                // The first input box holds the IDs for the checked control.
                var id = (TextBox)((Control[])Ui.Field((Control)((WizardForm)wizard).GetPage(2), "inputControls"))[0];
                // Each value is refused in turn with the matching message below: empty, white
                // space, ';', an ID taken in another letter case, and two IDs in one entry that
                // differ only in case.
                foreach (string refused in new[] { "", "A b", "a;b", "textbox", "List1,list1" })
                {
                    id.Text = refused;
                    next.PerformClick();
                    StaysOpen(wizard);
                }
                // A comma-separated list registers one control for each ID.
                id.Text = "List1,List2";
                next.PerformClick();
            },
            Message("Select an assembly.", DialogResult.OK),
            Message("Enter the location of the assembly file.", DialogResult.OK),
            Message("None of the public types of the assembly derives from System.Web.UI.Control.", DialogResult.OK),
            Message("Select at least one control.", DialogResult.OK),
            Message("An empty value is not allowed.", DialogResult.OK),
            Message("White space is not allowed.", DialogResult.OK),
            Message("The character ';' is not allowed in an ID.", DialogResult.OK),
            Message("The ID 'textbox' is already registered.", DialogResult.OK),
            Message("The ID 'list1' is already registered.", DialogResult.OK),
            Message("Set the control property value of these controls before saving:\n * List1\n * List2", DialogResult.OK),
            Message("Do you want to save the changes?", DialogResult.No));
            // The help URL that Help passed to the designer host.
            Assert.Equal(new[] { "ms-its:Pellevio.BuilderEditor.chm::/UserGuide/Configuration/ControlsTab.html" }, helpTopics);
            // The editor was closed without saving, so the wizard's controls are absent from the
            // file.
            Assert.Null(Reload().Control.FindByFullName("List1"));
        }

        [Fact]
        public void ControlSettingsAreSavedAndDeletingControlsClearsTheirMappingsThenTheAssembly()
        {
            const string deleteControl = "Delete the control? The mappings that use it are cleared.";
            Run(() =>
            {
                var viewer = Viewer("controlsViewer", ControlsTab);
                viewer.SelectItemByText("TextBox");
                Press(viewer, "settingsButton");
                // The TextBox settings renamed the control to "Input" and stored MaxLength with
                // the constant value "5", marked false.
                ConfigDatabase.ConstantProperty maxLength = editor.configStore.Control.FindByFullName("Input").GetConstantPropertyRows()[0];
                Assert.Equal(new object[] { "Input", "MaxLength", DBNull.Value, "5", false }, maxLength.ItemArray);
                viewer.SelectItemByText("Label");
                Press(viewer, "settingsButton");
                viewer.SelectItemByText("Input");
                // Deleting Input clears the add and edit controls of the System.String mapping
                // that used it, while its read-only Label stays.
                Press(viewer, "removeButton");
                ConfigDatabase.ControlDetailRow text = editor.configStore.Mapping.FindByTypeName("System.String");
                Assert.True(text.IsAddControlNull() && text.IsEditControlNull());
                Assert.Equal("Label", text.ReadOnlyControl);
                foreach (string id in new[] { "CheckBox", "Label", "RegexValidator" })
                {
                    viewer.SelectItemByText(id);
                    Press(viewer, "removeButton");
                }
                // After the last control is deleted, its assembly goes too.
                Assert.Equal(0, Viewer("assembliesViewer", 0).ItemCount);
                Press(editor, "btnOk");
            },
            d =>
            {
                var properties = (ConfigListView)Ui.Field(d, "listPropertiesViewer");
                for (int i = 0; i < properties.ItemCount; i++)
                    if (properties.GetItem(i).Text == "MaxLength") properties.GetItem(i).Checked = true;
                ((ComboBox)Ui.Field(d, "cbxPropertyValue")).Text = "5";
                Fill(d, "txtControlId", "Input", "txtControlPropertyValue", "Text");
            },
            d =>
            {
                // Another control's ID is refused and the dialog stays open.
                ((TextBox)Ui.Field(d, "txtControlId")).Text = "input";
                Press(d, "btnOk");
                StaysOpen(d);
                // Cancel after changing the ID asks to save; answered No.
                Press(d, "btnCancel");
            },
            Message("The ID 'input' is already registered.", DialogResult.OK),
            Message("Do you want to save the changes?", DialogResult.No),
            Message(deleteControl, DialogResult.Yes),
            Message(deleteControl, DialogResult.Yes),
            Message(deleteControl, DialogResult.Yes),
            Message(deleteControl, DialogResult.Yes));
            ConfigDatabase saved = Reload();
            // Controls, assemblies and properties are all empty in the saved file.
            Assert.Equal(0, saved.Control.Count + saved.Assembly.Count + saved.Property.Count);
            // Deleting Label cleared the read-only control as well.
            Assert.True(saved.Mapping.FindByTypeName("System.String").IsReadOnlyControlNull());
        }

        [Fact]
        public void AssemblySettingsUpdateTheFileAndRemoveWhatTheNewAssemblyLacks()
        {
            // Called by reflection to give it control rows directly; an empty type array means
            // none of the given controls is found in the assembly.
            MethodInfo removeMissing = typeof(App.Forms.Templates.AssemblySettingsForm).GetMethod("ConfirmAndRemoveMissing", BindingFlags.Instance | BindingFlags.NonPublic);
            ConfigDatabase.ControlsDataTable controls = editor.configStore.Control;
            Run(() =>
            {
                Press(Viewer("controlsViewer", ControlsTab), "addButton");
                var viewer = Viewer("assembliesViewer", 0);
                viewer.SelectItemByText(typeof(System.Web.UI.Control).Assembly.FullName);
                Press(viewer, "settingsButton");
                // Discarding the update leaves the assembly the wizard added.
                Assert.Equal(2, editor.configStore.Assembly.Count);
                viewer.SelectItemByText(typeof(System.Web.UI.Control).Assembly.FullName);
                Press(viewer, "settingsButton");
                // After the two removals, System.Boolean has no mapping left.
                Assert.Null(editor.configStore.Mapping.FindByTypeName("System.Boolean"));
                // Only the wizard's Editor1 and RegexValidator are left.
                Assert.Equal(new[] { "Editor1", "RegexValidator" }, Column(Viewer("controlsViewer", ControlsTab), 0));
                Press(editor, "btnCancel");
            },
            wizard =>
            {
                var next = (Button)Ui.Field(wizard, "BtnNavigate1");
                ((RadioButton)Ui.Field((Control)((WizardForm)wizard).GetPage(0), "newAssemblyRadio")).Checked = true;
                ((TextBox)Ui.Field((Control)((WizardForm)wizard).GetPage(0), "assemblyFileTextBox")).Text = typeof(Pellevio.BuilderEditor.BuilderEditor).Assembly.Location;
                next.PerformClick();
                ((CheckedListBox)Ui.Field((Control)((WizardForm)wizard).GetPage(1), "controlsListBox")).SetItemChecked(0, true);
                next.PerformClick();
                ((TextBox)((Control[])Ui.Field((Control)((WizardForm)wizard).GetPage(2), "inputControls"))[0]).Text = "Editor1";
                // Next turns into Done once the wizard's messages have run.
                Application.DoEvents();
                // The last page turns the button into Done; this press registers Editor1.
                next.PerformClick();
            },
            d =>
            {
                // The same file again: nothing to remove, yet the assembly is changed.
                Press(d, "btnSearchFile");
                Press(d, "btnCancel");
            },
            fileDialog =>
            {
                // Mono's file dialog: the file name typed in its box, then Open.
                foreach (Control box in fileDialog.Controls)
                    if (box.GetType() == typeof(ComboBox) && box.Text == "") box.Text = typeof(System.Web.UI.Control).Assembly.Location;
                // Open is pressed only after the path is typed into the empty box.
                foreach (Control button in fileDialog.Controls)
                    if (button.Text == "Open") ((Button)button).PerformClick();
            },
            Message("The assembly has been updated.", DialogResult.OK),
            Message("Do you want to save the changes?", DialogResult.No),
            d =>
            {
                // A second update meets the mappings the first one removed.
                removeMissing.Invoke(d, new object[] { new Type[0], new[] { controls.FindByFullName("CheckBox"), controls.FindByFullName("Label") } });
                // Each call asks its own confirmation and takes the next message answer.
                removeMissing.Invoke(d, new object[] { new Type[0], new[] { controls.FindByFullName("TextBox") } });
                Press(d, "btnOk");
            },
            Message("These controls are not in the new assembly and will be removed:\n* CheckBox (System.Web.UI.WebControls.CheckBox)\n* Label (System.Web.UI.WebControls.Label)\n\nDo you want to continue?\n", DialogResult.Yes),
            Message("These controls are not in the new assembly and will be removed:\n* TextBox (System.Web.UI.WebControls.TextBox)\n\nDo you want to continue?\n", DialogResult.Yes),
            Message("Do you want to save the changes?", DialogResult.No));
        }

        [Fact]
        public void OkWritesTheFileAndReadingItBackGivesTheSameRows()
        {
            Run(() =>
            {
                Press(Viewer("constantsViewer", ConstantsTab), "addButton");
                Press(Viewer("formatTemplatesViewer", FormatTemplatesTab), "addButton");
                // Ok saves without asking.
                Press(editor, "btnOk");
            },
            d => Fill(d, "txtConstantId", "Max", "txtValue", "10"),
            d => Fill(d, "txtFormatId", "Plain", "txtTableAtt", "border=\"1\""));
            ConfigDatabase saved = Reload();
            // Every row of every table survives the write and the read back, in the same order.
            Assert.Equal(Rows(editor.configStore), Rows(saved));
            Assert.Equal("10", saved.Constant.FindByName("Max").Value);
        }

        [Fact]
        public void ClosingWithChangesAsksToSave()
        {
            Run(() =>
            {
                Press(Viewer("constantsViewer", ConstantsTab), "addButton");
                // Cancel with changes asks to save; the answer Cancel keeps the editor open.
                Press(editor, "btnCancel");
                StaysOpen(editor);
                // The second Cancel is answered Yes, so the constant is written.
                Press(editor, "btnCancel");
            },
            d => Fill(d, "txtConstantId", "Max", "txtValue", "10"),
            Message("Do you want to save the changes?", DialogResult.Cancel),
            Message("Do you want to save the changes?", DialogResult.Yes));
            Assert.Equal("10", Reload().Constant.FindByName("Max").Value);
        }

        /// <summary>Shows the editor; the script drives it, each window it opens gets the next answer.</summary>
        private void Run(Action script, params Action<Form>[] answers)
        {
            // Index of the next answer; windows take answers in the order they open, nested ones
            // included.
            int next = 0;
            Ui.Run(() => editor.ShowDialog(), form =>
            {
                // The editor's own window runs the script; every other window is an answer.
                if (form == editor) script();
                else if (next < answers.Length) answers[next++](form);
                else
                {
                    // An unexpected window is closed with No, which also lets a failed editor close unsaved.
                    Ui.Press(form, DialogResult.No);
                    // Thrown only after the window is closed, so the modal loop can end and the
                    // failure is reported.
                    throw new Exception("Unexpected window: " + (Ui.IsMessageBox(form) ? Ui.MessageText(form) : form.Text));
                }
            });
            // Fails if fewer windows opened than answers were given.
            Assert.Equal(answers.Length, next);
        }

        /// <summary>A refused close leaves no dialog result, so the modal loop goes on.</summary>
        private static void StaysOpen(Form form)
        {
            Assert.Equal(DialogResult.None, form.DialogResult);
        }

        private static Action<Form> Message(string text, DialogResult answer)
        {
            return box =>
            {
                // Answered first, so that a wrong message fails the test without stalling the editor.
                Ui.Press(box, answer);
                Assert.True(Ui.IsMessageBox(box), "Expected the message: " + text);
                Assert.Equal(text, Ui.MessageText(box));
            };
        }

        private ConfigListView Viewer(string name, int tab)
        {
            ((TabControl)Ui.Field(editor, "tabSheetControl")).SelectedIndex = tab;
            return (ConfigListView)Ui.Field(editor, name);
        }

        private ConfigDatabase Reload()
        {
            string path;
            ConfigDatabase saved = Utility.GetConfiguration(out path);
            // Proves the reload reads the temp copy, never the shipped file.
            Assert.Equal(Path.Combine(folder, "BuilderEditorConfig.xml"), path);
            return saved;
        }

        /// <summary>Sets text boxes (name, text, name, text …) and presses Ok.</summary>
        private static void Fill(Form dialog, params string[] fields)
        {
            // Names and texts come in pairs; an odd count throws at fields[i + 1].
            for (int i = 0; i < fields.Length; i += 2)
                ((TextBox)Ui.Field(dialog, fields[i])).Text = fields[i + 1];
            Press(dialog, "btnOk");
        }

        private static void Select(Form dialog, string combo, string item)
        {
            ((ComboBox)Ui.Field(dialog, combo)).SelectedItem = item;
        }

        private static void Press(Control owner, string button)
        {
            ((Button)Ui.Field(owner, button)).PerformClick();
        }

        private static string[] Texts(ListViewItem item)
        {
            var texts = new List<string>();
            foreach (ListViewItem.ListViewSubItem sub in item.SubItems) texts.Add(sub.Text);
            return texts.ToArray();
        }

        private static string[] Column(ConfigListView viewer, int column)
        {
            var texts = new List<string>();
            for (int i = 0; i < viewer.ItemCount; i++) texts.Add(viewer.GetItem(i).SubItems[column].Text);
            return texts.ToArray();
        }

        private static object[] Items(ComboBox combo)
        {
            var items = new object[combo.Items.Count];
            combo.Items.CopyTo(items, 0);
            return items;
        }

        /// <summary>Every row of every table as text, for comparing two configurations.</summary>
        private static List<string> Rows(ConfigDatabase configuration)
        {
            var rows = new List<string>();
            foreach (System.Data.DataTable table in configuration.Tables)
                foreach (System.Data.DataRow row in table.Rows)
                    rows.Add(table.TableName + ": " + string.Join("|", Array.ConvertAll(row.ItemArray, Convert.ToString)));
            return rows;
        }

        /// <summary>The designer host: sites the control and records the help topics asked for.</summary>
        private sealed class Host : Container, IHelpService
        {
            private readonly List<string> topics;

            public Host(List<string> topics)
            {
                this.topics = topics;
            }

            protected override object GetService(Type service)
            {
                // Answers IHelpService itself so the control's help requests reach
                // ShowHelpFromUrl; every other service comes from Container.
                return service == typeof(IHelpService) ? this : base.GetService(service);
            }

            public void ShowHelpFromUrl(string helpUrl) { topics.Add(helpUrl); }
            /// <summary>
            /// The other help members throw, so any use of them fails the test.
            /// </summary>
            public void AddContextAttribute(string name, string value, HelpKeywordType keywordType) { throw new NotSupportedException(); }
            public void ClearContextAttributes() { throw new NotSupportedException(); }
            public IHelpService CreateLocalContext(HelpContextType contextType) { throw new NotSupportedException(); }
            public void RemoveContextAttribute(string name, string value) { throw new NotSupportedException(); }
            public void RemoveLocalContext(IHelpService localContext) { throw new NotSupportedException(); }
            public void ShowHelpFromKeyword(string helpKeyword) { throw new NotSupportedException(); }
        }
    }
}
