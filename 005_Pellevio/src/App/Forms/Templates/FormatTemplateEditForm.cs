/*
 * Dialog that adds or edits a row of a format-template table supplied to the constructor. It
 * starts in add mode. A call to IStringReceiver.Receive with a template ID loads that row into the
 * fields and switches the dialog to edit mode by remembering the loaded ID. Any input change marks
 * the form dirty. OK then checks the trimmed ID for duplicates, writes the fields and commits the
 * table; on an exception it rolls the table back and keeps the dialog open.
 */
using ControlConfiguration;
using Helpers;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace App.Forms.Templates
{
    /// <summary>
    /// Implements IStringReceiver so a caller can hand it the ID of the template to edit.
    /// </summary>
    internal class FormatTemplateEditForm : ConfigurationForm, IStringReceiver
    {
        private System.Windows.Forms.Label labelTemplateId;
        private System.Windows.Forms.Label labelTableAttributes;
        private System.Windows.Forms.Label labelRowAttributes;
        private System.Windows.Forms.TextBox txtTableAtt;
        private System.Windows.Forms.TextBox txtRowAtt;
        private System.Windows.Forms.TextBox txtControlAtt;
        private System.Windows.Forms.Label labelControlAttributes;
        private System.Windows.Forms.Label labelValidatorAttributes;
        private System.Windows.Forms.TextBox txtValidatorAtt;
        private System.Windows.Forms.TextBox txtFormatId;
        /// <summary>
        /// Table that Receive reads from and OnOkClick writes to and commits; supplied by the
        /// caller.
        /// </summary>
        private ConfigDatabase.FormatTemplatesDataTable formatTemplates;
        private SeparatorLabel labelSeparator;
        /// <summary>
        /// ID of the row loaded by Receive, as it was when loaded; null means add mode.
        /// </summary>
        private string editedTemplateId;
        private bool isDirty;
        private Label labelTitleAttributes;
        private TextBox txtTitleAtt;
        private IContainer components;
        private Button btnCancel;
        private Button btnOk;
        private Label labelRequiredField;
        private TextBox txtRequiredField;
        private CheckBox checkGenerateReqFieldText;

        /// <summary>
        /// Opens in add mode, with OK disabled until an ID is typed.
        /// </summary>
        public FormatTemplateEditForm(ConfigDatabase.FormatTemplatesDataTable formatTemplatesDataTable)
        {
            this.InitializeComponent();
            this.formatTemplates = formatTemplatesDataTable;
            this.editedTemplateId = null;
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
        /// Has to run before the user edits for edit mode to apply; each null column is shown as an
        /// empty box.
        /// </summary>
        void IStringReceiver.Receive(string template)
        {
            ConfigDatabase.FormatTemplateEntry format = this.formatTemplates.FindByID(template);
            this.editedTemplateId = template;
            this.txtFormatId.Text = template;
            this.txtTableAtt.Text = format.IsTableAttributesNull() ? string.Empty : format.TableAttributes;
            this.txtRowAtt.Text = format.IsRowAttributesNull() ? string.Empty : format.RowAttributes;
            this.txtTitleAtt.Text = format.IsTitleAttributesNull() ? string.Empty : format.TitleAttributes;
            this.txtControlAtt.Text = format.IsControlAttributesNull() ? string.Empty : format.ControlAttributes;
            this.txtValidatorAtt.Text = format.IsValidatorAttributesNull() ? string.Empty : format.ValidatorAttributes;
            this.txtRequiredField.Text = format.IsRequiredFieldAttributesNull() ? string.Empty : format.RequiredFieldAttributes;
            // A null flag is shown unchecked.
            this.checkGenerateReqFieldText.Checked = !format.IsGenerateRequiredFieldTextNull() && format.GenerateRequiredFieldText;
            // Reset last because filling the boxes above fires OnFieldChanged, which sets isDirty
            // and enables OK.
            this.isDirty = false;
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            // With no changes, OK closes the dialog and writes nothing.
            if (this.isDirty)
            {
                string controlAttributes = this.txtControlAtt.Text.Trim();
                string rowAttributes = this.txtRowAtt.Text.Trim();
                string tableAttributes = this.txtTableAtt.Text.Trim();
                string formatID = this.txtFormatId.Text.Trim();
                string validatorAttributes = this.txtValidatorAtt.Text.Trim();
                string titleAttributes = this.txtTitleAtt.Text.Trim();
                string requiredFieldAttributes = this.txtRequiredField.Text.Trim();
                bool generateReqFieldText = this.checkGenerateReqFieldText.Checked;
                // The duplicate check runs when adding, or when the ID differs from the loaded one
                // ignoring case. Renaming "Grid" to "grid" skips the check, so a case-only rename
                // goes through.
                if ((this.editedTemplateId == null) || (string.Compare(formatID, this.editedTemplateId, true, CultureInfo.InvariantCulture) != 0))
                {
                    if (this.formatTemplates.FindByID(formatID) != null)
                    {
                        MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_ID_ALREADY_REGISTERED", new object[] { formatID }), Pellevio.BuilderEditorResources.GetString("CAPTION_FORMAT_TEMPLATE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        this.SelectAllAndFocus(this.txtFormatId);
                        // Nothing has been written yet; CloseDeferred keeps the dialog open so the
                        // user can change the ID.
                        this.CloseDeferred = true;
                        return;
                    }
                }
                try
                {
                    if (this.editedTemplateId == null)
                    {
                        // The add path passes the trimmed strings as they are, blank ones
                        // included.
                        this.formatTemplates.AddFormatTemplateEntry(formatID, tableAttributes, rowAttributes, titleAttributes, controlAttributes, validatorAttributes, requiredFieldAttributes, generateReqFieldText);
                    }
                    else
                    {
                        // The row is found by the ID it had when loaded, because item.ID
                        // may be changed on the next line.
                        ConfigDatabase.FormatTemplateEntry item = this.formatTemplates.FindByID(this.editedTemplateId);
                        item.ID = formatID;
                        // In the edit path each blank field becomes a null column, which Receive
                        // later shows as an empty box.
                        if (StringHelper.IsNullOrBlank(tableAttributes))
                        {
                            item.SetTableAttributesNull();
                        }
                        else
                        {
                            item.TableAttributes = tableAttributes;
                        }
                        if (StringHelper.IsNullOrBlank(rowAttributes))
                        {
                            item.SetRowAttributesNull();
                        }
                        else
                        {
                            item.RowAttributes = rowAttributes;
                        }
                        if (StringHelper.IsNullOrBlank(titleAttributes))
                        {
                            item.SetTitleAttributesNull();
                        }
                        else
                        {
                            item.TitleAttributes = titleAttributes;
                        }
                        if (StringHelper.IsNullOrBlank(controlAttributes))
                        {
                            item.SetControlAttributesNull();
                        }
                        else
                        {
                            item.ControlAttributes = controlAttributes;
                        }
                        if (StringHelper.IsNullOrBlank(validatorAttributes))
                        {
                            item.SetValidatorAttributesNull();
                        }
                        else
                        {
                            item.ValidatorAttributes = validatorAttributes;
                        }
                        if (StringHelper.IsNullOrBlank(requiredFieldAttributes))
                        {
                            item.SetRequiredFieldAttributesNull();
                        }
                        else
                        {
                            item.RequiredFieldAttributes = requiredFieldAttributes;
                        }
                        item.GenerateRequiredFieldText = generateReqFieldText;
                    }
                    // Commits the added or edited row so it is no longer a pending change.
                    this.formatTemplates.AcceptChanges();
                }
                catch (Exception exception)
                {
                    // Keeps the dialog open and discards every uncommitted change in the table,
                    // including an ID rename made above.
                    this.CloseDeferred = true;
                    this.formatTemplates.RejectChanges();
                    MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_SAVE_EXCEPTION", new object[] { exception.Message }), Pellevio.BuilderEditorResources.GetString("CAPTION_FORMAT_TEMPLATE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Shared by all seven text boxes and the check box.
        /// </summary>
        private void OnFieldChanged(object sender, EventArgs e)
        {
            // OK needs only a non-blank ID; the attribute fields may all be empty.
            this.btnOk.Enabled = this.txtFormatId.Text.Trim().Length > 0;
            this.isDirty = true;
        }

        /// <summary>
        /// Wires every input to OnFieldChanged and starts with OK disabled. The Manual start
        /// position opens the dialog at its Location value rather than centered.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTemplateId = new System.Windows.Forms.Label();
            this.labelTableAttributes = new System.Windows.Forms.Label();
            this.labelRowAttributes = new System.Windows.Forms.Label();
            this.txtTableAtt = new System.Windows.Forms.TextBox();
            this.txtFormatId = new System.Windows.Forms.TextBox();
            this.txtRowAtt = new System.Windows.Forms.TextBox();
            this.labelControlAttributes = new System.Windows.Forms.Label();
            this.labelValidatorAttributes = new System.Windows.Forms.Label();
            this.txtControlAtt = new System.Windows.Forms.TextBox();
            this.txtValidatorAtt = new System.Windows.Forms.TextBox();
            this.txtTitleAtt = new System.Windows.Forms.TextBox();
            this.labelTitleAttributes = new System.Windows.Forms.Label();
            this.labelSeparator = new SeparatorLabel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.txtRequiredField = new System.Windows.Forms.TextBox();
            this.labelRequiredField = new System.Windows.Forms.Label();
            this.checkGenerateReqFieldText = new System.Windows.Forms.CheckBox();
            base.SuspendLayout();
            this.labelTemplateId.Location = new System.Drawing.Point(20, 12);
            this.labelTemplateId.Name = "label1";
            this.labelTemplateId.Size = new System.Drawing.Size(0x68, 20);
            this.labelTemplateId.TabIndex = 0;
            this.labelTemplateId.Text = "&Template ID:";
            this.labelTemplateId.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.labelTableAttributes.Location = new System.Drawing.Point(20, 0x24);
            this.labelTableAttributes.Name = "label2";
            this.labelTableAttributes.Size = new System.Drawing.Size(0x68, 20);
            this.labelTableAttributes.TabIndex = 2;
            this.labelTableAttributes.Text = "&Table attributes:";
            this.labelTableAttributes.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.labelRowAttributes.Location = new System.Drawing.Point(20, 60);
            this.labelRowAttributes.Name = "label3";
            this.labelRowAttributes.Size = new System.Drawing.Size(0x68, 20);
            this.labelRowAttributes.TabIndex = 4;
            this.labelRowAttributes.Text = "&Row attributes:";
            this.labelRowAttributes.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.txtTableAtt.Location = new System.Drawing.Point(0x7d, 0x20);
            this.txtTableAtt.Name = "txtTableAtt";
            this.txtTableAtt.Size = new System.Drawing.Size(0x150, 20);
            this.txtTableAtt.TabIndex = 3;
            this.txtTableAtt.Text = "";
            this.txtTableAtt.TextChanged += new System.EventHandler(this.OnFieldChanged);
            this.txtFormatId.Location = new System.Drawing.Point(0x7d, 8);
            this.txtFormatId.Name = "txtFormatID";
            this.txtFormatId.Size = new System.Drawing.Size(0xc0, 20);
            this.txtFormatId.TabIndex = 1;
            this.txtFormatId.Text = "";
            this.txtFormatId.TextChanged += new System.EventHandler(this.OnFieldChanged);
            this.txtRowAtt.Location = new System.Drawing.Point(0x7d, 0x38);
            this.txtRowAtt.Name = "txtRowAtt";
            this.txtRowAtt.Size = new System.Drawing.Size(0x150, 20);
            this.txtRowAtt.TabIndex = 5;
            this.txtRowAtt.Text = "";
            this.txtRowAtt.TextChanged += new System.EventHandler(this.OnFieldChanged);
            this.labelControlAttributes.Location = new System.Drawing.Point(20, 0x6c);
            this.labelControlAttributes.Name = "label4";
            this.labelControlAttributes.Size = new System.Drawing.Size(0x68, 20);
            this.labelControlAttributes.TabIndex = 8;
            this.labelControlAttributes.Text = "&Control attributes:";
            this.labelControlAttributes.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.labelValidatorAttributes.Location = new System.Drawing.Point(20, 0x84);
            this.labelValidatorAttributes.Name = "label5";
            this.labelValidatorAttributes.Size = new System.Drawing.Size(0x68, 20);
            this.labelValidatorAttributes.TabIndex = 10;
            this.labelValidatorAttributes.Text = "&Validator attributes:";
            this.labelValidatorAttributes.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.txtControlAtt.Location = new System.Drawing.Point(0x7d, 0x68);
            this.txtControlAtt.Name = "txtControlAtt";
            this.txtControlAtt.Size = new System.Drawing.Size(0x150, 20);
            this.txtControlAtt.TabIndex = 9;
            this.txtControlAtt.Text = "";
            this.txtControlAtt.TextChanged += new System.EventHandler(this.OnFieldChanged);
            this.txtValidatorAtt.Location = new System.Drawing.Point(0x7d, 0x80);
            this.txtValidatorAtt.Name = "txtValidatorAtt";
            this.txtValidatorAtt.Size = new System.Drawing.Size(0x150, 20);
            this.txtValidatorAtt.TabIndex = 11;
            this.txtValidatorAtt.Text = "";
            this.txtValidatorAtt.TextChanged += new System.EventHandler(this.OnFieldChanged);
            this.txtTitleAtt.Location = new System.Drawing.Point(0x7d, 80);
            this.txtTitleAtt.Name = "txtTitleAtt";
            this.txtTitleAtt.Size = new System.Drawing.Size(0x150, 20);
            this.txtTitleAtt.TabIndex = 7;
            this.txtTitleAtt.Text = "";
            this.txtTitleAtt.TextChanged += new System.EventHandler(this.OnFieldChanged);
            this.labelTitleAttributes.Location = new System.Drawing.Point(20, 0x54);
            this.labelTitleAttributes.Name = "label6";
            this.labelTitleAttributes.Size = new System.Drawing.Size(0x68, 20);
            this.labelTitleAttributes.TabIndex = 6;
            this.labelTitleAttributes.Text = "T&itle attributes:";
            this.labelTitleAttributes.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.labelSeparator.Anchor = (System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom);
            this.labelSeparator.Location = new System.Drawing.Point(9, 0xc2);
            this.labelSeparator.Name = "labelSeparator";
            this.labelSeparator.Size = new System.Drawing.Size(450, 8);
            this.labelSeparator.TabIndex = 20;
            this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(0x182, 0xd0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 0x12;
            this.btnCancel.Text = "Cancel";
            this.btnOk.Anchor = (System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom);
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Enabled = false;
            this.btnOk.Location = new System.Drawing.Point(0x132, 0xd0);
            this.btnOk.Name = "btnOk";
            this.btnOk.TabIndex = 0x11;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new System.EventHandler(this.OnOkClick);
            this.txtRequiredField.Location = new System.Drawing.Point(0x7d, 0x98);
            this.txtRequiredField.Name = "txtRequiredField";
            this.txtRequiredField.Size = new System.Drawing.Size(0x150, 20);
            this.txtRequiredField.TabIndex = 0x15;
            this.txtRequiredField.Text = "";
            this.txtRequiredField.TextChanged += new System.EventHandler(this.OnFieldChanged);
            this.labelRequiredField.Location = new System.Drawing.Point(-3, 0x9d);
            this.labelRequiredField.Name = "label7";
            this.labelRequiredField.Size = new System.Drawing.Size(0x80, 20);
            this.labelRequiredField.TabIndex = 0x16;
            this.labelRequiredField.Text = "Required field attributes:";
            this.labelRequiredField.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.checkGenerateReqFieldText.Location = new System.Drawing.Point(0x7e, 0xb0);
            this.checkGenerateReqFieldText.Name = "checkGenerateReqFieldText";
            this.checkGenerateReqFieldText.Size = new System.Drawing.Size(0xa4, 0x10);
            this.checkGenerateReqFieldText.TabIndex = 0x17;
            this.checkGenerateReqFieldText.Text = "Generate required field text";
            this.checkGenerateReqFieldText.CheckedChanged += new System.EventHandler(this.OnFieldChanged);
            base.AcceptButton = this.btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            base.CancelButton = this.btnCancel;
            base.ClientSize = new System.Drawing.Size(0x1d2, 240);
            base.Controls.Add(this.checkGenerateReqFieldText);
            base.Controls.Add(this.labelRequiredField);
            base.Controls.Add(this.txtRequiredField);
            base.Controls.Add(this.labelSeparator);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOk);
            base.Controls.Add(this.txtTitleAtt);
            base.Controls.Add(this.labelTitleAttributes);
            base.Controls.Add(this.txtValidatorAtt);
            base.Controls.Add(this.txtControlAtt);
            base.Controls.Add(this.labelValidatorAttributes);
            base.Controls.Add(this.labelControlAttributes);
            base.Controls.Add(this.txtRowAtt);
            base.Controls.Add(this.txtFormatId);
            base.Controls.Add(this.txtTableAtt);
            base.Controls.Add(this.labelRowAttributes);
            base.Controls.Add(this.labelTableAttributes);
            base.Controls.Add(this.labelTemplateId);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "AddFormatTemplateForm";
            base.ShowInTaskbar = false;
            base.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Add/Edit Format template";
            base.ResumeLayout(false);
        }
    }
}
