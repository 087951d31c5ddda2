/*
 * A dialog that adds or edits one row of the mapping table, which links a data type name to an
 * add, an edit, a read-only and a validator control. The constructor fills the type list with the
 * supported types that have no mapping yet, and fills the four control lists from the parent
 * form's settings. A caller that wants to edit a row passes its type through
 * IStringReceiver.Receive, which preselects the stored controls. Ok writes the selections into the
 * existing row or into a new one, then commits the table or rolls it back.
 */
namespace ControlConfiguration {
#pragma warning disable 1591

	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Collections;
	using System.Globalization;
	using App.Forms.Constants;
	using App.Forms.Templates;
	using Helpers;
	using ListViewControls;
	using Pellevio;

	internal class AddMappingForm : ConfigurationForm, IStringReceiver {
		/// <summary>
		/// Equals the number of type names listed in LoadDataTypes.
		/// </summary>
		internal const int SupportedTypeCount = 19;

		private Label label1;
		private Label label2;
		private ComboBox cbxDataType;
		private SeparatorLabel labelSeparator;
		private Button btnCancel;
		private Button btnOk;
		private ComboBox cbxAddControl;
		private Label label3;
		private ComboBox cbxReadOnlyControl;
		private Label label4;
		private ComboBox cbxEditControl;
		private Label label5;
		private ComboBox cbxValidatorControl;
		/// <summary>
		/// Filled on first read of ControlNames and reused after that, so every control combo gets
		/// the same array.
		/// </summary>
		private string[] controlNames;
		private string[] validatorNames;
		private BuilderEditorConfigForm builderDataForm;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set by any combo selection change. It is cleared after the constructor and after
		/// Receive, so only the user's own choices count. OkClick writes nothing while it is false.
		/// </summary>
		private bool changed = false;
		/// <summary>
		/// Null while adding. Otherwise it holds the type name of the row being edited, which
		/// OkClick uses to find that row again.
		/// </summary>
		private string editType = null;
		public AddMappingForm(BuilderEditorConfigForm parentForm)
			: base((ConfigurationForm)parentForm) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			builderDataForm = parentForm;
			LoadDataTypes();
			InitializeComboBoxes();
			// Clears any flag raised while the combos were being filled.
			this.changed = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code
		private void InitializeComponent() {
			this.label1 = new Label();
			this.label2 = new Label();
			this.cbxDataType = new ComboBox();
			this.cbxAddControl = new ComboBox();
			this.labelSeparator = new SeparatorLabel();
			this.btnCancel = new Button();
			this.btnOk = new Button();
			this.label3 = new Label();
			this.cbxReadOnlyControl = new ComboBox();
			this.label4 = new Label();
			this.cbxEditControl = new ComboBox();
			this.label5 = new Label();
			this.cbxValidatorControl = new ComboBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "&Type:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 37);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "&Add control:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cbxDataType
			// 
			this.cbxDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxDataType.Location = new System.Drawing.Point(105, 8);
			this.cbxDataType.Name = "cbxDataType";
			this.cbxDataType.Size = new System.Drawing.Size(191, 21);
			this.cbxDataType.Sorted = true;
			this.cbxDataType.TabIndex = 0;
			this.cbxDataType.SelectedIndexChanged += new System.EventHandler(this.ComboSelectionChanged);
			// 
			// cbxAddControl
			// 
			this.cbxAddControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxAddControl.Location = new System.Drawing.Point(105, 33);
			this.cbxAddControl.Name = "cbxAddControl";
			this.cbxAddControl.Size = new System.Drawing.Size(191, 21);
			this.cbxAddControl.Sorted = true;
			this.cbxAddControl.TabIndex = 1;
			this.cbxAddControl.SelectedIndexChanged += new System.EventHandler(this.ComboSelectionChanged);
			// 
			// labelSeparator
			// 
			this.labelSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.labelSeparator.Location = new System.Drawing.Point(8, 131);
			this.labelSeparator.Name = "labelSeparator";
			this.labelSeparator.Size = new System.Drawing.Size(285, 13);
			this.labelSeparator.TabIndex = 21;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(219, 145);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Enabled = false;
			this.btnOk.Location = new System.Drawing.Point(139, 145);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 5;
			this.btnOk.Text = "Ok";
			this.btnOk.Click += new System.EventHandler(this.OkClick);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 88);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 16);
			this.label3.TabIndex = 24;
			this.label3.Text = "&Read-only control:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cbxReadOnlyControl
			// 
			this.cbxReadOnlyControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxReadOnlyControl.Location = new System.Drawing.Point(104, 84);
			this.cbxReadOnlyControl.Name = "cbxReadOnlyControl";
			this.cbxReadOnlyControl.Size = new System.Drawing.Size(191, 21);
			this.cbxReadOnlyControl.Sorted = true;
			this.cbxReadOnlyControl.TabIndex = 3;
			this.cbxReadOnlyControl.SelectedIndexChanged += new System.EventHandler(this.ComboSelectionChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 63);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 16);
			this.label4.TabIndex = 26;
			this.label4.Text = "&Edit control:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cbxEditControl
			// 
			this.cbxEditControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxEditControl.Location = new System.Drawing.Point(104, 59);
			this.cbxEditControl.Name = "cbxEditControl";
			this.cbxEditControl.Size = new System.Drawing.Size(191, 21);
			this.cbxEditControl.Sorted = true;
			this.cbxEditControl.TabIndex = 2;
			this.cbxEditControl.SelectedIndexChanged += new System.EventHandler(this.ComboSelectionChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 116);
			this.label5.Name = "label5";
			this.label5.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.label5.Size = new System.Drawing.Size(96, 16);
			this.label5.TabIndex = 28;
			this.label5.Text = "&Validator control:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cbxValidatorControl
			// 
			this.cbxValidatorControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxValidatorControl.Location = new System.Drawing.Point(104, 109);
			this.cbxValidatorControl.Name = "cbxValidatorControl";
			this.cbxValidatorControl.Size = new System.Drawing.Size(191, 21);
			this.cbxValidatorControl.Sorted = true;
			this.cbxValidatorControl.TabIndex = 4;
			this.cbxValidatorControl.SelectedIndexChanged += new System.EventHandler(this.ComboSelectionChanged);
			// 
			// AddMappingForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(298, 175);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.cbxValidatorControl);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.cbxEditControl);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.cbxReadOnlyControl);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.labelSeparator);
			this.Controls.Add(this.cbxDataType);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbxAddControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddMappingForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Add/Edit Mapping";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Looks up the row for dataType and adds that type to the type list, because LoadDataTypes
		/// left out every type that is already mapped. A stored null control sets SelectedItem to
		/// null, which means no selection. UpdateColumn treats that the same as index 0, as no
		/// control.
		/// </summary>
		void IStringReceiver.Receive(string dataType) {
			ConfigDatabase.MappingTable schemaTable = builderDataForm.Settings.Configuration.Mapping;
			ConfigDatabase.ControlDetailRow column = schemaTable.FindByTypeName(dataType);

			cbxDataType.Items.Add(dataType);
			cbxAddControl.SelectedItem = column.IsAddControlNull() ? null : column.AddControl;
			cbxEditControl.SelectedItem = column.IsEditControlNull() ? null : column.EditControl;
			cbxReadOnlyControl.SelectedItem = column.IsReadOnlyControlNull() ? null : column.ReadOnlyControl;
			cbxValidatorControl.SelectedItem = column.IsValidatorControlNull() ? null : column.ValidatorControl;

			cbxDataType.SelectedItem = dataType;
			editType = dataType;
			// The SelectedItem assignments above fire ComboSelectionChanged, so the flag is
			// cleared again here.
			this.changed = false;
		}

		private void InitializeComboBoxes() {
			cbxAddControl.Items.Clear();
			cbxAddControl.Items.AddRange(ControlNames);

			cbxEditControl.Items.Clear();
			cbxEditControl.Items.AddRange(ControlNames);

			cbxReadOnlyControl.Items.Clear();
			cbxReadOnlyControl.Items.AddRange(ControlNames);

			cbxValidatorControl.Items.Clear();
			cbxValidatorControl.Items.AddRange(ValidatorNames);
		}
		/// <summary>
		/// Puts "(None)" ahead of the control ids. For example, 3 controls give 4 entries, with
		/// "(None)" at position 0 and the ids at 1 to 3.
		/// </summary>
		private string[] ControlNames {
			get {
				if (this.controlNames == null) {
					ControlInfo[] controls = builderDataForm.Settings.Controls;

					this.controlNames = new string[controls.Length + 1];
					this.controlNames[0] = "(None)";
					for (int i = 0; i < controls.Length; i++) {
						this.controlNames[i + 1] = controls[i].ControlId;
					}
				}
				return this.controlNames;
			}
		}
		private string[] ValidatorNames {
			get {
				if (this.validatorNames == null) {
					ControlInfo[] controls = builderDataForm.Settings.Validators;

					this.validatorNames = new string[controls.Length + 1];
					this.validatorNames[0] = "(None)";
					for (int i = 0; i < controls.Length; i++) {
						this.validatorNames[i + 1] = controls[i].ControlId;
					}
				}
				return this.validatorNames;
			}
		}
		/// <summary>
		/// Loads the type names that have no mapping yet into the cbxDataType combobox
		/// </summary>
		private void LoadDataTypes() {
			ConfigDatabase.MappingTable schemaTable = builderDataForm.Settings.Configuration.Mapping;
			int columnCount = schemaTable.Count;
			string[] dataTypeNames = new string[columnCount];

			for (int i = 0; i < columnCount; i++) {
				dataTypeNames[i] = schemaTable[i].TypeName.ToLower(CultureInfo.InvariantCulture);
			}

			string[] allTypeNames = new string[] {
                                         typeof(bool).FullName,
                                         typeof(byte).FullName,
                                         typeof(byte[]).FullName,
                                         typeof(char).FullName,
                                         typeof(DateTime).FullName,
                                         typeof(decimal).FullName,
                                         typeof(double).FullName,
                                         typeof(Guid).FullName,
                                         typeof(Int16).FullName,
                                         typeof(Int32).FullName,
                                         typeof(Int64).FullName,
                                         typeof(object).FullName,
                                         typeof(sbyte).FullName,
                                         typeof(float).FullName,
                                         typeof(string).FullName,
                                         typeof(TimeSpan).FullName,
                                         typeof(UInt16).FullName,
                                         typeof(UInt32).FullName,
                                         typeof(UInt64).FullName,
                                     };
			ArrayList remainingDataTypeNames = new ArrayList();

			for (int i = 0; i < allTypeNames.Length; i++) {
				if (Array.IndexOf(dataTypeNames, allTypeNames[i].ToLower(CultureInfo.InvariantCulture)) == -1) {
					remainingDataTypeNames.Add(allTypeNames[i]);
				}
			}

			//load the typenames into the combobox control
			cbxDataType.Items.Clear();
			cbxDataType.Items.AddRange(remainingDataTypeNames.ToArray());
		}

		private bool Editing {
			get { return editType != null; }
		}

		private void ComboSelectionChanged(object sender, System.EventArgs e) {
			// Ok stays disabled until a type is selected. A change in any combo counts as an edit.
			btnOk.Enabled = cbxDataType.SelectedIndex > -1;
			changed = true;
		}
		/// <summary>
		/// Returns an empty string when the index is 0 or -1.
		/// </summary>
		private string GetComboBoxText(ComboBox comboBox) {
			if (comboBox.SelectedIndex > 0) {
				return (string)comboBox.SelectedItem;
			}
			else {
				return string.Empty;
			}
		}

		/// <summary>
		/// Index 0 or -1 gives null without a lookup. Otherwise the selected text is looked up as a
		/// control's full name.
		/// </summary>
		private ConfigDatabase.ControlEntry GetControl(ComboBox comboBox) {
			if (comboBox.SelectedIndex > 0) {
				return builderDataForm.Settings.Configuration.Control.FindByFullName((string)comboBox.SelectedItem);
			}
			else {
				return null;
			}
		}

		private void OkClick(object sender, System.EventArgs e) {
			// Reset on every click, and only the catch block sets it again.
			this.CloseDeferred = false;
			if (!this.changed) {
				return;
			}
			ConfigDatabase.MappingTable schemaTable = builderDataForm.Settings.Configuration.Mapping;

			try {
				if (Editing) {
					// The row is found by the type it had when Receive ran. UpdateColumn may then
					// write a different type name into it if the user picked another type.
					ConfigDatabase.ControlDetailRow column = schemaTable.FindByTypeName(editType);

					this.UpdateColumn(column);
				}
				else {
					ConfigDatabase.ControlDetailRow newColumn = (ConfigDatabase.ControlDetailRow)schemaTable.NewRow();
					this.UpdateColumn(newColumn);
					// The new row is added only after all its fields are set.
					schemaTable.Rows.Add(newColumn);
				}
				// Commits the pending edits. On failure, RejectChanges discards them, including a
				// newly added row, before the error is shown.
				schemaTable.AcceptChanges();
			} catch (Exception ex) {
				this.CloseDeferred = true;
				schemaTable.RejectChanges();
				MessageBox.Show(this, BuilderEditorResources.GetString("MSG_SAVE_EXCEPTION", new object[] { ex.Message }), BuilderEditorResources.GetString("CAPTION_MAPPING"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// For each control combo, an index above 0 stores the selected name. Index 0 or no
		/// selection stores a database null instead.
		/// </summary>
		private void UpdateColumn(ConfigDatabase.ControlDetailRow column) {
			column.TypeName = (string)cbxDataType.SelectedItem;

			if (cbxAddControl.SelectedIndex > 0) {
				column.AddControl = (string)cbxAddControl.SelectedItem;
			}
			else {
				column.SetAddControlNull();
			}

			if (cbxEditControl.SelectedIndex > 0) {
				column.EditControl = (string)cbxEditControl.SelectedItem;
			}
			else {
				column.SetEditControlNull();
			}

			if (cbxReadOnlyControl.SelectedIndex > 0) {
				column.ReadOnlyControl = (string)cbxReadOnlyControl.SelectedItem;
			}
			else {
				column.SetReadOnlyControlNull();
			}

			if (cbxValidatorControl.SelectedIndex > 0) {
				column.ValidatorControl = (string)cbxValidatorControl.SelectedItem;
			}
			else {
				column.SetValidatorControlNull();
			}
		}
	}
#pragma warning restore 1591
}
