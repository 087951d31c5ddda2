/*
 * Edits one assembly entry of the configuration data set in a fixed-size dialog that shows the
 * entry's full name and location and lists its controls in a sortable two-column view. Choosing a
 * new file first checks that no other entry has the same path or full name. It then loads the
 * assembly and matches its control types against the stored controls. After confirmation it
 * deletes controls and constant properties that no longer exist, then points the entry at the new
 * file. Edits go straight into the shared tables and a flag records them; OK accepts all four
 * tables, and closing with pending edits asks what to do.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using ControlConfiguration;

namespace App.Forms.Templates
{
	internal class AssemblySettingsForm : ConfigurationForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnSearchFile;
		private System.Windows.Forms.Label labelDirectory;
		private System.Windows.Forms.Label labelAssemblyName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ListView controlsListView;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		/// <summary>
		/// The entry being edited; updates are written directly into this row rather than into a
		/// copy.
		/// </summary>
		private readonly ConfigDatabase.AssemblyEntry assemblyRow;
		private ItemComparer columnSorter;
		private System.Windows.Forms.Panel panelDown;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnHelp;

		public AssemblySettingsForm(ConfigurationForm baseConfigForm, ConfigDatabase.AssemblyEntry assemblyDataRow) : base (baseConfigForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// A width of -2 is the ListView convention for sizing to the header; as the last
			// column, Type stretches to fill the remaining width.
			this.columnHeader2.Width = -2;

			this.assemblyRow = assemblyDataRow;
			labelAssemblyName.Text = this.assemblyRow.FullName;
			labelDirectory.Text = this.assemblyRow.CodeBase;

			// The comparer must be attached before the list is filled so that later Sort calls can
			// use it.
			this.columnSorter = new ItemComparer();
			this.controlsListView.ListViewItemSorter = this.columnSorter;
			this.FillControlsList(this.assemblyRow);
		}

		private void FillControlsList(ConfigDatabase.AssemblyEntry assembly)
		{
			ConfigDatabase.ControlEntry[] controls = assembly.GetControlRows();
			int count = controls.Length;
			if (count == 0)
				this.controlsListView.Items.Clear();
			else
			{
				// Items are built into an array first and added in one AddRange call, after
				// clearing, so the view is repopulated in a single step.
				ListViewItem[] items = new ListViewItem[count];
				for (int index = 0; index < count; index ++)
				{
					ConfigDatabase.ControlEntry control = controls[index];
					items[index] = new ListViewItem(new string[]{control.FullName, control.TypeName});
				}
				this.controlsListView.Items.Clear();
				this.controlsListView.Items.AddRange(items);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnSearchFile = new System.Windows.Forms.Button();
			this.labelDirectory = new System.Windows.Forms.Label();
			this.labelAssemblyName = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.controlsListView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.label3 = new System.Windows.Forms.Label();
			this.panelDown = new System.Windows.Forms.Panel();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.panelDown.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																			  this.btnSearchFile,
																			  this.labelDirectory,
																			  this.labelAssemblyName,
																			  this.label2,
																			  this.label1});
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(464, 144);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Assembly information";
			// 
			// btnSearchFile
			// 
			this.btnSearchFile.Location = new System.Drawing.Point(312, 112);
			this.btnSearchFile.Name = "btnSearchFile";
			this.btnSearchFile.Size = new System.Drawing.Size(144, 24);
			this.btnSearchFile.TabIndex = 17;
			this.btnSearchFile.Text = "&Update assembly file ...";
			this.btnSearchFile.Click += new System.EventHandler(this.btnSearchFile_Click);
			// 
			// labelDirectory
			// 
			this.labelDirectory.Location = new System.Drawing.Point(112, 72);
			this.labelDirectory.Name = "labelDirectory";
			this.labelDirectory.Size = new System.Drawing.Size(336, 32);
			this.labelDirectory.TabIndex = 3;
			this.labelDirectory.Text = "Not specified.";
			// 
			// labelAssemblyName
			// 
			this.labelAssemblyName.Location = new System.Drawing.Point(112, 24);
			this.labelAssemblyName.Name = "labelAssemblyName";
			this.labelAssemblyName.Size = new System.Drawing.Size(336, 32);
			this.labelAssemblyName.TabIndex = 2;
			this.labelAssemblyName.Text = "Not specified.";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "Location:";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Assembly name:";
			// 
			// controlsListView
			// 
			this.controlsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																				 this.columnHeader1,
																				 this.columnHeader2});
			this.controlsListView.Location = new System.Drawing.Point(8, 181);
			this.controlsListView.Name = "controlsListView";
			this.controlsListView.Size = new System.Drawing.Size(464, 184);
			this.controlsListView.TabIndex = 2;
			this.controlsListView.View = System.Windows.Forms.View.Details;
			this.controlsListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.controlsListView_ColumnClick);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Control ID";
			this.columnHeader1.Width = 150;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Type";
			this.columnHeader2.Width = 310;
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.DefaultExt = "dll";
			this.openFileDialog1.Filter = "Executable files (*.dll; *.exe)|*.dll;*.exe|All files (*.*)|*.*";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 165);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 16);
			this.label3.TabIndex = 1;
			this.label3.Text = "&Controls list:";
			// 
			// panelDown
			// 
			this.panelDown.Controls.AddRange(new System.Windows.Forms.Control[] {
																			  this.btnHelp,
																			  this.btnCancel,
																			  this.btnOk});
			this.panelDown.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelDown.Location = new System.Drawing.Point(0, 367);
			this.panelDown.Name = "panelDown";
			this.panelDown.Size = new System.Drawing.Size(480, 40);
			this.panelDown.TabIndex = 6;
			// 
			// btnHelp
			// 
			this.btnHelp.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnHelp.Location = new System.Drawing.Point(398, 8);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.TabIndex = 2;
			this.btnHelp.Text = "Help";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(318, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(238, 8);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "Ok";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// AssemblySettingsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(480, 407);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panelDown,
																		  this.label3,
																		  this.controlsListView,
																		  this.groupBox1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AssemblySettingsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Assembly settings";
			this.groupBox1.ResumeLayout(false);
			this.panelDown.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handlers
		#region Search assembly file

		private void btnSearchFile_Click(object sender, System.EventArgs e)
		{
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				string fileName = openFileDialog1.FileName;
				// Single quotes are doubled because the DataTable filter expression uses them as
				// string delimiters; a path containing O'Neil becomes O''Neil. A match on this
				// entry's own row is allowed, and any other matching row stops the update.
				DataRow[] rows = base.GetRootSettings.Assembly.Select(string.Format("CodeBase = '{0}'", fileName.Replace("'", "''")));
				for (int index = 0; index < rows.Length; index ++)
					if (assemblyRow != rows[index])
					{
						MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_ASSEMBLY_ALREADY_REGISTERED"), Pellevio.BuilderEditorResources.GetString("CAPTION_ASSEMBLY_SETTINGS"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return;
					}

				try
				{
					// The file is loaded here only to read its full name for the second duplicate
					// check, this time by FullName.
					Assembly assembly = Assembly.LoadFrom(fileName);
					rows = base.GetRootSettings.Assembly.Select(string.Format("FullName = '{0}'", assembly.FullName.Replace("'", "''")));
					int rowIndex;
					for (rowIndex = 0; rowIndex < rows.Length; rowIndex ++)
					if (assemblyRow != rows[rowIndex])
					{
						MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_ASSEMBLY_ALREADY_REGISTERED"), Pellevio.BuilderEditorResources.GetString("CAPTION_ASSEMBLY_SETTINGS"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return;
					}

					int status;
					bool loaded;
					// The assembly is loaded again through the helper, and the result replaces the
					// instance used from here on.
					assembly = global::Helpers.AssemblyLoader.LoadAssembly(fileName, assembly.FullName, out loaded);
					Type[] controlTypes = global::Helpers.AssemblyLoader.GetControlTypes(assembly, out status);
					// Status 0 and status 1 each show their own stop message and abort, leaving
					// the entry untouched.
					if (status == 0)
					{
						MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_ASSEMBLY_WITH_NO_EXPORTED_CONTROLS"), Pellevio.BuilderEditorResources.GetString("CAPTION_ASSEMBLY_SETTINGS"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return;
					}

					if (status == 1)
					{
						MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_ASSEMBLY_WITH_NO_DERIVED_CONTROLS"), Pellevio.BuilderEditorResources.GetString("CAPTION_ASSEMBLY_SETTINGS"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return;
					}

					// The confirm-and-remove step runs only if the entry already owns controls;
					// with none, the entry is updated without any prompt.
					DataRow[] controlRows = base.GetRootSettings.Control.Select(string.Format("AssemblyID = {0}", assemblyRow.AssemblyID));
					if (controlRows.Length > 0)
					{
						ConfigDatabase.ControlEntry[] controls = new ConfigDatabase.ControlEntry[controlRows.Length];
						controlRows.CopyTo(controls, 0);
						// A failure in ConfirmAndRemoveMissing is held back so the list still
						// refreshes to show the table's current state; the error is then rethrown
						// to the outer catch, which reports it.
						Exception error = null;
						
						try
						{
							// If the user answers No, the handler returns before the entry's name
							// and location are changed.
							if (!this.ConfirmAndRemoveMissing(controlTypes, controls))
								return;
						}
						catch (Exception ex)
						{
							error = ex;
						}

						try
						{
							this.FillControlsList(this.assemblyRow);
						}
						catch
						{
						}

						if (error != null)
							throw error;

						MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_ASSEMBLY_UPDATED_SUCCESSFULLY"), Pellevio.BuilderEditorResources.GetString("CAPTION_ASSEMBLY_SETTINGS"), MessageBoxButtons.OK, MessageBoxIcon.Information);
					}

					// The stored location comes from the loaded assembly's CodeBase, which is a
					// URI, not from the path typed in the dialog.
					fileName = assembly.CodeBase;
					assemblyRow.FullName = assembly.FullName;
					assemblyRow.CodeBase = fileName;
					this.hasChanges = true;
					labelAssemblyName.Text = assembly.FullName;
					labelDirectory.Text = fileName;
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_UPDATE_ASSEMBLY_EXCEPTION", ex.Message), Pellevio.BuilderEditorResources.GetString("CAPTION_ASSEMBLY_SETTINGS"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}
		}

		/// <summary>
		/// Pairs a control's FullName with the list of its ConstantProperty rows that name
		/// properties the new control type lacks.
		/// </summary>
		private class MissingPropertyGroup
		{
			public string ControlId;
			public ArrayList PropertyRows;

			public MissingPropertyGroup(string controlId, ArrayList propertyRows)
			{
				this.ControlId = controlId;
				this.PropertyRows = propertyRows;
			}
		}

		/// <summary>
		/// Returns true when nothing is missing, with no prompt, or when the user confirms and the
		/// removals succeed. Returns false, with nothing modified, if the user answers No.
		/// </summary>
		private bool ConfirmAndRemoveMissing(Type[] controlTypes, ConfigDatabase.ControlEntry[] controls)
		{
			ArrayList missingControls = new ArrayList(controls.Length);
			ArrayList missingProperties = new ArrayList();
			foreach (ConfigDatabase.ControlEntry control in controls)
			{
				Type controlType = null;
				// Type names are compared case-insensitively with the invariant culture, so
				// "My.Grid" matches "my.grid".
				foreach (Type type in controlTypes)
					if (string.Compare(type.FullName, control.TypeName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					{
						controlType = type;
						break;
					}

				if (controlType == null)
					missingControls.Add(control);
				else
				{
					ArrayList propertyRows = new ArrayList();
					// GetProperty looks only for public properties with exactly this name; a
					// property whose name differs only in case counts as missing.
					foreach (ConfigDatabase.ConstantProperty property in control.GetConstantPropertyRows())
						if (controlType.GetProperty(property.PropertyName) == null)
							propertyRows.Add(property);

					if (propertyRows.Count == 0)
						continue;

					missingProperties.Add(new MissingPropertyGroup(control.FullName, propertyRows));
				}
			}

			if (missingControls.Count == 0 && missingProperties.Count == 0)
				return true;

			string message = string.Empty;
			if (missingControls.Count > 0)
			{
				string controlList = string.Empty;
				foreach (ConfigDatabase.ControlEntry control in missingControls)
					controlList += "* " + control.FullName + " (" + control.TypeName + ")\n";

				message = Pellevio.BuilderEditorResources.GetString("MSG_CONTROLS_NOT_FOUND_IN_ASSEMBLY", controlList) + "\n";
			}

			if (missingProperties.Count > 0)
			{
				string propertyList = string.Empty;
				foreach (MissingPropertyGroup group in missingProperties)
				{
					string[] propertyNames = new string[group.PropertyRows.Count];
					for (int index = 0; index < group.PropertyRows.Count; index ++)
						propertyNames[index] = ((ConfigDatabase.ConstantProperty)group.PropertyRows[index]).PropertyName;

					// For example, control grid1 with missing Color and Size adds "* grid1 (Color,
					// Size)".
					propertyList += "* " + group.ControlId + " (" + string.Join(", ", propertyNames) + ")\n";
				}

				message += Pellevio.BuilderEditorResources.GetString("MSG_PROPERTIES_NOT_FOUND_IN_CONTROLS", propertyList) + "\n\n";
			}

			message += Pellevio.BuilderEditorResources.GetString("MSG_CONTINUE") + "\n";
			if (MessageBox.Show(this, message, Pellevio.BuilderEditorResources.GetString("CAPTION_ASSEMBLY_SETTINGS"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return false;

			try
			{
				foreach (ConfigDatabase.ControlEntry control in missingControls)
				{
					// The add, edit, read-only and validator links to this control are cleared
					// before it is deleted, so no detail row is left pointing at a deleted
					// control.
					ConfigDatabase.ControlDetailRow[] detailRows = control.GetAddControlRows();
					foreach (ConfigDatabase.ControlDetailRow detail in detailRows)
						detail.SetAddControlNull();
					detailRows = control.GetEditControlRows();
					foreach (ConfigDatabase.ControlDetailRow detail in detailRows)
						detail.SetEditControlNull();
					detailRows = control.GetReadOnlyControlRows();
					foreach (ConfigDatabase.ControlDetailRow detail in detailRows)
						detail.SetReadOnlyControlNull();
					detailRows = control.GetValidatorControlRows();
					foreach (ConfigDatabase.ControlDetailRow detail in detailRows)
						detail.SetValidatorControlNull();
					control.Delete();
				}

				// A detail row with all four links cleared serves no control any more and is
				// removed. This includes rows that had every link empty before this call. Select
				// copies the rows not already deleted, so deleting one here leaves the loop intact.
				foreach (ConfigDatabase.ControlDetailRow detail in base.GetRootSettings.Mapping.Select())
					if (detail.IsAddControlNull() && detail.IsEditControlNull() && detail.IsReadOnlyControlNull() && detail.IsValidatorControlNull())
						detail.Delete();

				foreach (MissingPropertyGroup group in missingProperties)
				{
					foreach (ConfigDatabase.ConstantProperty property in group.PropertyRows)
						property.Delete();
				}

				this.hasChanges = true;
			}
			catch
			{
				// RejectChanges reverts every pending change in these two tables since their last
				// AcceptChanges, including changes made before this call; the exception is then
				// rethrown to the caller.
				base.GetRootSettings.Control.RejectChanges();
				base.GetRootSettings.Mapping.RejectChanges();
				throw;
			}

			return true;
		}

		#endregion // Search assembly file

		#region Columns sorting

		private void controlsListView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Only the column index is handed to the comparer; Sort then reorders the items
			// through it.
			this.columnSorter.SortColumn = e.Column;
			this.controlsListView.Sort();
		}

		#endregion // Columns sorting

		#region Tracking changes

		/// <summary>
		/// Set when the entry or its controls change, and cleared only by a successful OK or by
		/// discarding on close.
		/// </summary>
		private bool hasChanges;

		public bool HasPendingChanges
		{
			get
			{
				return this.hasChanges;
			}
		}

		/// <summary>
		/// Reverts all four tables to their last accepted state. The OK error path passes false, so
		/// after a failed commit the flag still shows pending changes.
		/// </summary>
		private void RejectAllChanges(bool resetFlag)
		{
			base.GetRootSettings.Assembly.RejectChanges();
			base.GetRootSettings.Control.RejectChanges();
			base.GetRootSettings.Mapping.RejectChanges();
			base.GetRootSettings.Property.RejectChanges();
			if (resetFlag)
				this.hasChanges = false;
		}

		#endregion // Tracking changes

		#region Form closing

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// The prompt is skipped when the form is read-only or nothing has changed.
			if (this.HasPendingChanges && !base.IsReadOnly())
			{
				switch (MessageBox.Show(this, Pellevio.BuilderEditorResources.GetString("MSG_SAVE_CHANGES"), Pellevio.BuilderEditorResources.GetString("CAPTION_ASSEMBLY_SETTINGS"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
				{
				case DialogResult.Yes:
					// Commits through the same path as the OK button; if that throws, the
					// exception leaves OnClosing before the base handler runs.
					btnOk_Click(null, System.EventArgs.Empty);
					break;

				case DialogResult.Cancel:
					this.CloseDeferred = true;
					break;

				case DialogResult.No:
					// Discards every pending edit in the four tables and clears the flag.
					this.RejectAllChanges(true);
					break;
				}
			}

			base.OnClosing(e);
		}

		#endregion

		#region Button Ok

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// With no recorded change, nothing is accepted.
			if (!this.HasPendingChanges)
				return;

			try
			{
				// Accepting makes the current rows the new baseline, so a later RejectChanges can
				// no longer undo these edits.
				base.GetRootSettings.Assembly.AcceptChanges();
				base.GetRootSettings.Control.AcceptChanges();
				base.GetRootSettings.Mapping.AcceptChanges();
				base.GetRootSettings.Property.AcceptChanges();
				// The OK button's DialogResult closes a modal form after this handler; because the
				// flag is cleared here, OnClosing then asks nothing.
				hasChanges = false;
			}
			catch
			{
				this.RejectAllChanges(false);
				throw;
			}
		}

		#endregion

		#region Button Help

		#region IDialog Members

		/// <summary>
		/// The fixed help page path this form supplies to the base form's help handling.
		/// </summary>
		protected override string HelpTopic
		{
			get
			{
				return "/UserGuide/Configuration/AssemblySettings.html";
			}
		}

		#endregion

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			this.ShowHelp();
		}

		#endregion
		#endregion // Event handlers
	}
}
