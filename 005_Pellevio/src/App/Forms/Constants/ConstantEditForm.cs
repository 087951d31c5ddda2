/*
 * Dialog that adds a row to the parent configuration's constants table or edits an existing one,
 * depending on which constructor runs. The two text boxes and the check box mark the form dirty
 * through their change handlers, and OK writes only when the form is dirty. On OK the trimmed ID
 * is checked against the table. The input is then copied into the row, and the constants,
 * attribute and property tables are committed together. If that throws, all three tables are
 * rolled back.
 */
namespace App.Forms.Constants
{
    using App.Forms.Templates;
    using ControlConfiguration;
    using Helpers;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    internal class ConstantEditForm : ConfigurationForm
    {
        private System.Windows.Forms.Label labelConstantId;
        private System.Windows.Forms.Label labelValue;
        private System.Windows.Forms.TextBox txtConstantId;
        private System.Windows.Forms.TextBox txtValue;
        private System.Windows.Forms.CheckBox checkIsExpression;
        private System.ComponentModel.Container components;
        /// <summary>
        /// Row being edited; null means the dialog adds a new row, which is exactly what IsEditMode
        /// tests.
        /// </summary>
        private ConfigDatabase.ConstantEntry editedRow;
        /// <summary>
        /// Set by every input change handler, so it reports whether anything was typed or toggled
        /// since the dialog opened.
        /// </summary>
        private bool isDirty;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private SeparatorLabel labelSeparator;
        private ConfigurationForm parentForm;

        public ConstantEditForm(ConfigurationForm parentConfigForm) : base(parentConfigForm)
        {
            this.components = null;
            this.InitializeComponent();
            this.parentForm = parentConfigForm;
            this.isDirty = false;
        }

        public ConstantEditForm(ConfigurationForm parentConfigForm, ConfigDatabase.ConstantEntry rowToEdit) : base(parentConfigForm)
        {
            this.components = null;
            this.InitializeComponent();
            this.parentForm = parentConfigForm;
            this.txtConstantId.Text = rowToEdit.Name;
            this.txtValue.Text = rowToEdit.Value;
            this.checkIsExpression.Checked = rowToEdit.IsExpression;
            this.editedRow = rowToEdit;
            // Reset last because assigning Text and Checked above fires the change handlers, which
            // set isDirty and may enable OK.
            this.isDirty = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Nothing is written unless a field changed since the dialog opened. CloseDeferred on
        /// a duplicate ID or a failed save keeps the dialog up so the user can correct the input.
        /// </summary>
        private void OnOkClick(object sender, EventArgs e)
        {
            // Cleared first so that a refusal on an earlier click does not carry over to this one.
            this.CloseDeferred = false;
            if (this.isDirty)
            {
                ConfigDatabase.ConstantsDataTable table = this.parentForm.GetRootSettings.Constant;
                if (!this.IsConstantIdAvailable(table))
                {
                    this.CloseDeferred = true;
                    this.SelectAllAndFocus(this.txtConstantId);
                    MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_ID_ALREADY_REGISTERED", new object[] { this.txtConstantId.Text.Trim() }), Pellevio.BuilderEditorResources.GetString("CAPTION_CONSTANT"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    try
                    {
                        if (this.IsEditMode)
                        {
                            // Captured before CopyToRow overwrites the flag, so the comparison
                            // below can detect a toggle.
                            bool wasExpression = this.editedRow.IsExpression;
                            this.CopyToRow(this.editedRow);
                            // When the flag flips, every attribute and property row under this
                            // constant gets the same IsExpression value; unchecking the box, for
                            // example, sets them all to false.
                            if (wasExpression != this.editedRow.IsExpression)
                            {
                                bool isExpression = this.editedRow.IsExpression;
                                foreach (ConfigDatabase.ConstantAttribute attribute in this.editedRow.GetAttributeRows())
                                {
                                    attribute.IsExpression = isExpression;
                                }
                                foreach (ConfigDatabase.ConstantProperty property in this.editedRow.GetPropertyRows())
                                {
                                    property.IsExpression = isExpression;
                                }
                            }
                        }
                        else
                        {
                            ConfigDatabase.ConstantEntry row = table.NewConstantEntry();
                            this.CopyToRow(row);
                            table.AddConstantEntry(row);
                        }
                        // All three tables are committed because the child rows may have changed
                        // along with the constant.
                        table.AcceptChanges();
                        this.parentForm.GetRootSettings.Attribute.AcceptChanges();
                        this.parentForm.GetRootSettings.Property.AcceptChanges();
                    }
                    catch (Exception exception)
                    {
                        this.CloseDeferred = true;
                        // Rolling back all three tables undoes the fields copied onto editedRow
                        // and any child flag changes, or drops the row added in add mode.
                        table.RejectChanges();
                        this.parentForm.GetRootSettings.Attribute.RejectChanges();
                        this.parentForm.GetRootSettings.Property.RejectChanges();
                        MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_SAVE_EXCEPTION", new object[] { exception.Message }), Pellevio.BuilderEditorResources.GetString("CAPTION_CONSTANT"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }

        private void OnConstantIdTextChanged(object sender, EventArgs e)
        {
            // OK stays enabled only while both the ID and the value are non-blank;
            // OnValueTextChanged applies the same rule.
            this.btnOk.Enabled = !StringHelper.IsNullOrBlank(this.txtConstantId.Text) && !StringHelper.IsNullOrBlank(this.txtValue.Text);
            this.isDirty = true;
        }

        private void OnValueTextChanged(object sender, EventArgs e)
        {
            this.btnOk.Enabled = !StringHelper.IsNullOrBlank(this.txtConstantId.Text) && !StringHelper.IsNullOrBlank(this.txtValue.Text);
            this.isDirty = true;
        }

        private void OnIsExpressionCheckedChanged(object sender, EventArgs e)
        {
            this.isDirty = true;
        }

        private void InitializeComponent()
        {
            this.labelConstantId = new System.Windows.Forms.Label();
            this.labelValue = new System.Windows.Forms.Label();
            this.txtConstantId = new System.Windows.Forms.TextBox();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.checkIsExpression = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.labelSeparator = new SeparatorLabel();
            base.SuspendLayout();
            this.labelConstantId.Location = new Point(8, 12);
            this.labelConstantId.Name = "label1";
            this.labelConstantId.Size = new Size(70, 0x10);
            this.labelConstantId.TabIndex = 1;
            this.labelConstantId.Text = "&Constant ID:";
            this.labelConstantId.TextAlign = ContentAlignment.TopRight;
            this.labelValue.Location = new Point(8, 0x25);
            this.labelValue.Name = "label2";
            this.labelValue.Size = new Size(70, 0x10);
            this.labelValue.TabIndex = 2;
            this.labelValue.Text = "&Value:";
            this.labelValue.TextAlign = ContentAlignment.TopRight;
            this.txtConstantId.Location = new Point(0x52, 8);
            this.txtConstantId.Name = "txtConstantID";
            this.txtConstantId.Size = new Size(0x17d, 20);
            this.txtConstantId.TabIndex = 3;
            this.txtConstantId.Text = "";
            this.txtConstantId.TextChanged += new EventHandler(this.OnConstantIdTextChanged);
            this.txtValue.Location = new Point(0x52, 0x21);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new Size(0x17d, 20);
            this.txtValue.TabIndex = 4;
            this.txtValue.Text = "";
            this.txtValue.TextChanged += new EventHandler(this.OnValueTextChanged);
            this.checkIsExpression.Location = new Point(0x52, 0x3a);
            this.checkIsExpression.Name = "checkIsExpression";
            this.checkIsExpression.Size = new Size(120, 0x10);
            this.checkIsExpression.TabIndex = 5;
            this.checkIsExpression.Text = "Is expression";
            this.checkIsExpression.CheckedChanged += new EventHandler(this.OnIsExpressionCheckedChanged);
            this.btnCancel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(0x187, 0x58);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 0x20;
            this.btnCancel.Text = "Cancel";
            this.btnOk.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Enabled = false;
            this.btnOk.Location = new Point(0x137, 0x58);
            this.btnOk.Name = "btnOk";
            this.btnOk.TabIndex = 0x1f;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new EventHandler(this.OnOkClick);
            this.labelSeparator.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            this.labelSeparator.Location = new Point(14, 0x4c);
            this.labelSeparator.Name = "labelSeparator";
            this.labelSeparator.Size = new Size(0x1c3, 5);
            this.labelSeparator.TabIndex = 30;
            base.AcceptButton = this.btnOk;
            this.AutoScaleBaseSize = new Size(5, 13);
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(0x1d8, 0x75);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOk);
            base.Controls.Add(this.labelSeparator);
            base.Controls.Add(this.checkIsExpression);
            base.Controls.Add(this.txtValue);
            base.Controls.Add(this.txtConstantId);
            base.Controls.Add(this.labelValue);
            base.Controls.Add(this.labelConstantId);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "AddConstantForm";
            base.ShowInTaskbar = false;
            this.Text = "Add/Edit Constant";
            base.ResumeLayout(false);
        }

        private bool IsEditMode
        {
            get
            {
                return (this.editedRow != null);
            }
        }

        private void CopyToRow(ConfigDatabase.ConstantEntry row)
        {
            // Only the ID is trimmed; the value is stored exactly as typed.
            row.Name = this.txtConstantId.Text.Trim();
            row.Value = this.txtValue.Text;
            row.IsExpression = this.checkIsExpression.Checked;
        }

        private bool IsConstantIdAvailable(ConfigDatabase.ConstantsDataTable table)
        {
            string text = this.txtConstantId.Text.Trim();
            // Keeping the row's own name counts as available, compared trimmed and
            // case-insensitively: editing "Max" and typing " max " returns true with no table
            // lookup.
            if (this.IsEditMode && (string.Compare(this.editedRow.Name.Trim(), text, true, CultureInfo.InvariantCulture) == 0))
            {
                return true;
            }
            // Any other ID is free only when the table has no row by that name.
            return (table.FindByName(text) == null);
        }
    }
}
