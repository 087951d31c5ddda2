using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Web.UI;
using FontUnit = System.Web.UI.WebControls.FontUnit;
using GridLines = System.Web.UI.WebControls.GridLines;
using HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign;
using Unit = System.Web.UI.WebControls.Unit;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;
using TextBox = System.Windows.Forms.TextBox;
using System.Windows.Forms.Design;
using Compatibility;
using Components;
using ListViewControls;
using Pellevio.Design.BuilderEditor;
using Pellevio.Design.BuilderEditor.CustomPanels;
using Pellevio.Design.BuilderEditor.CustomPanels.Utils;
using Xunit;
using Field = Pellevio.Design.BuilderEditor.CustomPanels.Utils.SourceDestinControl.FieldDescriptor;
using TemplateKind = Pellevio.Design.BuilderEditor.CustomPanels.RowsPanel.TemplateKind;
using WebControl = System.Web.UI.Control;

namespace BuilderEditor.Tests
{
    /// <summary>
    /// The property builder (job 17) and About (job 18): the control names its designer and
    /// component editor; the Format and Borders pages driven as the component editor drives them
    /// (SetComponent, Activate, edits, ApplyChanges); the Rows page's rows of the item templates,
    /// with the designer host's part (creating and writing the controls) played by the test.
    /// </summary>
    public class PropertyBuilderTests
    {
        /// <summary>
        /// xunit creates the class per test, so each test edits a fresh control.
        /// </summary>
        private readonly Pellevio.BuilderEditor.BuilderEditor control = new Pellevio.BuilderEditor.BuilderEditor();

        [Fact]
        public void ControlNamesItsDesignerAndPropertyBuilder()
        {
            // Mono's ControlDesigner cannot be created (its constructor throws), so its name is read.
            var designer = (DesignerAttribute)TypeDescriptor.GetAttributes(control)[typeof(DesignerAttribute)];
            // Type.GetType returns null for a name it cannot resolve, so a designer type that
            // cannot be loaded fails here.
            Assert.Equal(typeof(BuilderEditorDesigner), Type.GetType(designer.DesignerTypeName));
            object editor = TypeDescriptor.GetEditor(control, typeof(ComponentEditor));
            // GetComponentEditorPages is protected, so it is called by reflection. The array's
            // order is the pages' order.
            var pages = (Type[])typeof(WindowsFormsComponentEditor).GetMethod("GetComponentEditorPages",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(editor, null);
            Assert.Equal(new[] { typeof(RowsPanel), typeof(FormatEditor), typeof(BordersTab) }, pages);
        }

        [Fact]
        public void AboutReportsTheLicenceProvidersRefusal()
        {
            string text = null;
            // Without a licence a message box must come first. The About form must never open.
            Ui.Run(() => BuilderEditorDesigner.ShowAbout(control), form =>
            {
                Assert.True(Ui.IsMessageBox(form), "About opened without a licence");
                text = Ui.MessageText(form);
                Ui.Press(form, DialogResult.OK);
            });
            Assert.Contains("valid license could not be granted for the type 'Pellevio.BuilderEditor.BuilderEditor'", text);
        }

        [Fact]
        public void BordersPageSetsCellsGridLinesAndBorder()
        {
            control.CellPadding = 3;
            control.GridLines = GridLines.Vertical;
            control.BorderColor = Color.Blue;
            Show(new BordersTab(), page =>
            {
                Assert.Equal("3", Ui.Find<TextBox>(page, "txtCellPadding").Text);
                // An unset CellSpacing shows as an empty box. Emptying a box writes -1 back, as
                // CellPadding shows below.
                Assert.Equal("", Ui.Find<TextBox>(page, "txtCellSpacing").Text);
                Assert.Equal("Vertical", Ui.Find<ComboBox>(page, "cbxGridLines").Text);
                Ui.Find<TextBox>(page, "txtCellPadding").Text = "";
                Ui.Find<TextBox>(page, "txtCellSpacing").Text = "2";
                // Index 3 applies as GridLines.None, so the list's order is not the enum's.
                Ui.Find<ComboBox>(page, "cbxGridLines").SelectedIndex = 3;
                Ui.Find<ColorPicker>(page, "borderColorControl").TextValue = "Red";
                Ui.Find<BorderWidthEditor>(page, "borderWidthControl").UnitTextValue = "3pt";
            });
            Assert.Equal(-1, control.CellPadding);
            Assert.Equal(2, control.CellSpacing);
            Assert.Equal(GridLines.None, control.GridLines);
            Assert.Equal(Color.Red, control.BorderColor);
            Assert.Equal(Unit.Point(3), control.BorderWidth);

            // A colour or width that cannot be read leaves the property as it was and shows it again.
            Show(new BordersTab(), page =>
            {
                // The rejected colour keeps Red, while the valid width is still applied: each
                // field is taken on its own.
                Ui.Find<ColorPicker>(page, "borderColorControl").TextValue = "notacolor";
                Ui.Find<BorderWidthEditor>(page, "borderWidthControl").UnitTextValue = "2px";
                // "x" is not a number, so CellSpacing stays 2.
                Ui.Find<TextBox>(page, "txtCellSpacing").Text = "x";
            }, page => Assert.Equal("Red", Ui.Find<ColorPicker>(page, "borderColorControl").TextValue));
            Assert.Equal(Color.Red, control.BorderColor);
            Assert.Equal(2, control.CellSpacing);
            Assert.Equal(Unit.Pixel(2), control.BorderWidth);
        }

        [Fact]
        public void FormatPageSetsTheStylesEdited()
        {
            control.ItemStyle.ForeColor = Color.Blue;
            Show(new FormatEditor(), page =>
            {
                var tree = Ui.Find<TreeView>(page, "stylesTree");
                Assert.Equal(new[] { "BuilderEditor", "Header", "Footer", "Items", "NoData", "Command", "Pager", "Error" },
                    Array.ConvertAll(new ArrayList(tree.Nodes).ToArray(), n => ((TreeNode)n).Text));
                var align = Ui.Find<ComboBox>(page, "cbxHorizontalAlign");
                // Node 0 is the control itself, so its alignment goes to control.HorizontalAlign.
                tree.SelectedNode = tree.Nodes[0];
                align.SelectedItem = ComboItems.FetchComboBoxTextPair(align.Items, (int)HorizontalAlign.Right);
                tree.SelectedNode = tree.Nodes[1];
                Ui.Find<CheckBox>(page, "checkBold").Checked = true;
                Ui.Find<ColorPicker>(page, "backgroundColorControl").TextValue = "#FFCC00";
                // Under Items, child 0 edits ItemStyle and child 3 EditItemStyle, as the
                // assertions below show.
                tree.SelectedNode = tree.Nodes[3].Nodes[0];
                Assert.Equal("Blue", Ui.Find<ColorPicker>(page, "foreColorControl").TextValue);
                tree.SelectedNode = tree.Nodes[3].Nodes[3];
                var size = Ui.Find<ComboBox>(page, "cbxFontSize");
                // Index 10 must be the size choice that enables the unit box, which the next line
                // checks.
                size.SelectedIndex = 10;
                Assert.True(Ui.Find<BorderWidthEditor>(page, "unitFontControl").Enabled);
                Ui.Find<BorderWidthEditor>(page, "unitFontControl").UnitTextValue = "14pt";
                align.SelectedItem = ComboItems.FetchComboBoxTextPair(align.Items, (int)HorizontalAlign.Center);
            });
            Assert.Equal(HorizontalAlign.Right, control.HorizontalAlign);
            Assert.True(control.HeaderStyle.Font.Bold);
            // Compared as ARGB because Color equality also compares names. A named and an unnamed
            // colour with the same value are not equal.
            Assert.Equal(Color.FromArgb(0xFF, 0xCC, 0x00).ToArgb(), control.HeaderStyle.BackColor.ToArgb());
            Assert.Equal(FontUnit.Point(14), control.EditItemStyle.Font.Size);
            Assert.Equal(HorizontalAlign.Center, control.EditItemStyle.HorizontalAlign);
            // Selecting the item style without editing it leaves it unchanged. Bold set on Header
            // does not spread to it.
            Assert.Equal(Color.Blue, control.ItemStyle.ForeColor);
            Assert.False(control.ItemStyle.Font.Bold);
        }

        [Fact]
        public void RowsOfTheItemTemplatesAreBuiltFromTheFields()
        {
            string path;
            var settings = new SettingsWrapper(Utility.GetConfiguration(out path));
            // In order: attributes of the row, the title cell, the input cell and the validator
            // cell, then the required marker.
            var format = new ValidationRow("class=row", "class=title", "class=input", "class=check", "<span style=\"color:red\">*</span>");
            var name = new Field("Name", typeof(string), false, settings) { Title = "Name", ValidationExpression = "\\w+" };
            var code = new Field("Code", typeof(int), true, settings) { AddControl = null, ValidatorControl = null };
            var created = new ArrayList();
            foreach (Field field in new[] { name, code })
            {
                field.RegisterHandler((Field.CreateControlHandler)((s, e) =>
                {
                    // A control that already exists is kept. Only a missing one is created, which
                    // is why the same text box comes back later.
                    if (e.Control != null) return;
                    // "[CONTROL_TO_VALIDATE]" is empty for the text box and names TextBox1 for its
                    // validator.
                    created.Add(e.ControlId + ":" + e.FormattedValues["[CONTROL_TO_VALIDATE]"] + ":" + e.FormattedValues["[FIELDNAME]"]);
                    e.Control = (WebControl)Activator.CreateInstance(e.ControlType);
                    // IDs take the running count in order of creation: TextBox1, RegexValidator2,
                    // TextBox3, Label4, then TextBox5.
                    e.Control.ID = e.ControlId + created.Count;
                }));
                // Each control is written as its ID in angle brackets, so the expected HTML shows
                // which control sits in which cell.
                field.RegisterHandler((Field.PersistControlHandler)((s, e) => e.Html = "<" + e.Control.ID + ">"));
            }

            // Add: a required field gets the format's marker and, with validators in the template, its validator's cell.
            Assert.Equal("<tr class=row><td class=title>Name <span style=\"color:red\">*</span></td><td class=input><TextBox1></td>"
                + "<td class=check><RegexValidator2></td></tr>", name.BuildTemplate(TemplateKind.Add, format, true, true, false, false, true));
            Assert.Equal(new[] { "TextBox::Name", "RegexValidator:TextBox1:Name" }, created.ToArray(typeof(string)));
            // A field without an add control has no row in the add template; a field without a validator gets an empty cell.
            Assert.Equal("", code.BuildTemplate(TemplateKind.Add, format, true, true, false, false, true));
            Assert.Equal("<tr class=row><td class=title>Code</td><td class=input><TextBox3></td><td class=check></td></tr>",
                code.BuildTemplate(TemplateKind.Edit, format, true, true, false, false, true));
            // Read-only: no marker and no validator cell; without applying the format the cells keep the template's attributes.
            name.Controls.ReadOnlySegment.ControlAttributes = " align=\"right\"";
            // Without the format the title cell has no attributes, and the input cell takes the
            // segment's own.
            Assert.Equal("<tr class=row><td>Name</td><td align=\"right\"><Label4></td></tr>",
                name.BuildTemplate(TemplateKind.ReadOnly, format, false, false, false, false, false));
            // The read-only label binds Text with Eval, while the add template's text box has no
            // Text binding.
            Assert.Equal("Eval(\"Name\")", ((IDataBindingsAccessor)name.Controls.ReadOnlyControl).DataBindings["Text"].Expression);
            Assert.Null(((IDataBindingsAccessor)name.Controls.AddControl).DataBindings["Text"]);
            // The controls of the templates are kept, unless the controls are made again.
            WebControl textBox = name.Controls.AddControl;
            name.BuildTemplate(TemplateKind.Add, format, true, true, false, false, true);
            Assert.Same(textBox, name.Controls.AddControl);
            // With the fifth flag set the controls are made again, so a new text box takes the
            // next count.
            name.BuildTemplate(TemplateKind.Add, format, true, true, true, false, true);
            Assert.Equal("TextBox5", name.Controls.AddControl.ID);
        }

        [Fact]
        public void ControlsOfTheTemplatesAreNamedApartFromTheDesignersComponents()
        {
            // ControlInstantiator is a non-public nested type, so it is created and called by
            // reflection.
            Type type = typeof(RowsPanel.TemplateBuilderBase).GetNestedType("ControlInstantiator", System.Reflection.BindingFlags.NonPublic);
            object instantiator = Activator.CreateInstance(type, new Hashtable(), new Container(), new Names());
            type.GetMethod("InitializeControlList").Invoke(instantiator, new object[] { 2 });
            Assert.Equal("TextBox1", type.GetMethod("AddControl").Invoke(instantiator, new object[] { new System.Web.UI.WebControls.TextBox { ID = "TextBox1" } }));
            // An ID taken since the first control was added is replaced by a new name.
            Assert.Equal("TextBox2", type.GetMethod("AddControl").Invoke(instantiator, new object[] { new System.Web.UI.WebControls.TextBox { ID = "TextBox1" } }));
        }

        /// <summary>The designer's name creation service: the type's name and a number.</summary>
        private sealed class Names : System.ComponentModel.Design.Serialization.INameCreationService
        {
            /// <summary>
            /// E.g. TextBox1 for an empty container, TextBox2 once one component is in it.
            /// </summary>
            public string CreateName(IContainer container, Type dataType) { return dataType.Name + (container.Components.Count + 1); }
            public bool IsValidName(string name) { return true; }
            public void ValidateName(string name) { }
        }

        /// <summary>
        /// Shows the page on the control in a window, lets the test edit it, applies it and closes it.
        /// </summary>
        private void Show(BuilderElementEditor page, Action<BuilderElementEditor> edit, Action<BuilderElementEditor> applied = null)
        {
            using (var form = new Form())
            {
                // SetComponent and Activate load the control's values into the page before it is
                // shown.
                form.Controls.Add(page);
                page.SetComponent(control);
                page.Activate();
                form.Show();
                // Pumps pending messages so the page is fully shown before the test edits it.
                Application.DoEvents();
                edit(page);
                // The edits reach the control only here. The applied callback sees the page after
                // this.
                page.ApplyChanges();
                if (applied != null)
                    applied(page);
            }
        }
    }
}
