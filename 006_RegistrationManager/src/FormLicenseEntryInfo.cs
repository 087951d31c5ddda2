using System;
using System.Windows.Forms;

using Xheo.Licensing;

using System.IO;
using System.Reflection;
using System.Security;
using Microsoft.Win32;
using System.Drawing;
using System.ComponentModel;
using System.Collections;

namespace RegistrationManager
{
	/// <summary>
	/// First registration step: picks the licence type and the file locations, and on Next reads
	/// the registration limit from the component's trial licence.
	/// </summary>
	internal class FormLicenseEntryInfo : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel4;
		private LabelSeparator label3;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton radioBtnWebSite;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton radioBtnServerLicense;
		private System.Windows.Forms.TextBox txtSaveLocation;
		private System.Windows.Forms.Button btnSaveLocationBrowse;
		private System.Windows.Forms.Button btnAssemblyBrowse;
		private System.Windows.Forms.TextBox txtAssemblyLocation;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.RadioButton radioBtnEntrLicense;

		public FormLicenseEntryInfo()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Checking this raises CheckedChanged, which enables the path fields and pre-fills the
			// assembly path from the install directory.
			radioBtnWebSite.Checked = true;

			// Mono raises Closing before the Click of a button that carries a DialogResult, so Next
			// carries none and sets it here, after OnNext has run.
			btnNext.Click += delegate { DialogResult = DialogResult.OK; };
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.radioBtnEntrLicense = new System.Windows.Forms.RadioButton();
			this.btnAssemblyBrowse = new System.Windows.Forms.Button();
			this.txtAssemblyLocation = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.panel4 = new System.Windows.Forms.Panel();
			this.label3 = new LabelSeparator();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnSaveLocationBrowse = new System.Windows.Forms.Button();
			this.txtSaveLocation = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.radioBtnServerLicense = new System.Windows.Forms.RadioButton();
			this.radioBtnWebSite = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.panel2.SuspendLayout();
			this.panel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel3
			// 
			this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(8, 168);
			this.panel3.TabIndex = 8;
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel1.Location = new System.Drawing.Point(512, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(8, 168);
			this.panel1.TabIndex = 9;
			// 
			// panel2
			// 
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.radioBtnEntrLicense,
																				 this.btnAssemblyBrowse,
																				 this.txtAssemblyLocation,
																				 this.label4,
																				 this.panel4,
																				 this.btnSaveLocationBrowse,
																				 this.txtSaveLocation,
																				 this.label2,
																				 this.radioBtnServerLicense,
																				 this.radioBtnWebSite,
																				 this.label1});
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(8, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(504, 168);
			this.panel2.TabIndex = 10;
			// 
			// radioBtnEntrLicense
			// 
			this.radioBtnEntrLicense.Location = new System.Drawing.Point(312, 9);
			this.radioBtnEntrLicense.Name = "radioBtnEntrLicense";
			this.radioBtnEntrLicense.Size = new System.Drawing.Size(128, 16);
			this.radioBtnEntrLicense.TabIndex = 16;
			this.radioBtnEntrLicense.Text = "Enterprise license";
			this.radioBtnEntrLicense.CheckedChanged += new System.EventHandler(this.OnWebSiteEnterpriseChecked);
			// 
			// btnAssemblyBrowse
			// 
			this.btnAssemblyBrowse.Location = new System.Drawing.Point(430, 93);
			this.btnAssemblyBrowse.Name = "btnAssemblyBrowse";
			this.btnAssemblyBrowse.TabIndex = 15;
			this.btnAssemblyBrowse.Text = "Browse...";
			this.btnAssemblyBrowse.Click += new System.EventHandler(this.OnAssemblyLocationBrowse);
			// 
			// txtAssemblyLocation
			// 
			this.txtAssemblyLocation.Location = new System.Drawing.Point(0, 93);
			this.txtAssemblyLocation.Name = "txtAssemblyLocation";
			this.txtAssemblyLocation.Size = new System.Drawing.Size(424, 20);
			this.txtAssemblyLocation.TabIndex = 14;
			this.txtAssemblyLocation.Text = "";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(0, 77);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(168, 23);
			this.label4.TabIndex = 13;
			this.label4.Text = "BuilderEditor assembly location:";
			// 
			// panel4
			// 
			this.panel4.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.label3,
																				 this.btnNext,
																				 this.btnCancel});
			this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel4.Location = new System.Drawing.Point(0, 128);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(504, 40);
			this.panel4.TabIndex = 12;
			// 
			// label3
			// 
			this.label3.Dock = System.Windows.Forms.DockStyle.Top;
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(504, 5);
			this.label3.TabIndex = 2;
			// 
			// btnNext
			// 
			this.btnNext.Location = new System.Drawing.Point(347, 12);
			this.btnNext.Name = "btnNext";
			this.btnNext.TabIndex = 1;
			this.btnNext.Text = "Next >>";
			this.btnNext.Click += new System.EventHandler(this.OnNext);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(430, 12);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "Cancel";
			// 
			// btnSaveLocationBrowse
			// 
			this.btnSaveLocationBrowse.Location = new System.Drawing.Point(430, 48);
			this.btnSaveLocationBrowse.Name = "btnSaveLocationBrowse";
			this.btnSaveLocationBrowse.TabIndex = 11;
			this.btnSaveLocationBrowse.Text = "Browse...";
			this.btnSaveLocationBrowse.Click += new System.EventHandler(this.OnSaveLocationBrowse);
			// 
			// txtSaveLocation
			// 
			this.txtSaveLocation.Location = new System.Drawing.Point(0, 48);
			this.txtSaveLocation.Name = "txtSaveLocation";
			this.txtSaveLocation.Size = new System.Drawing.Size(424, 20);
			this.txtSaveLocation.TabIndex = 10;
			this.txtSaveLocation.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 32);
			this.label2.Name = "label2";
			this.label2.TabIndex = 9;
			this.label2.Text = "Save license to:";
			// 
			// radioBtnServerLicense
			// 
			this.radioBtnServerLicense.Location = new System.Drawing.Point(200, 9);
			this.radioBtnServerLicense.Name = "radioBtnServerLicense";
			this.radioBtnServerLicense.Size = new System.Drawing.Size(104, 16);
			this.radioBtnServerLicense.TabIndex = 8;
			this.radioBtnServerLicense.Text = "Server license";
			this.radioBtnServerLicense.CheckedChanged += new System.EventHandler(this.OnServerChecked);
			// 
			// radioBtnWebSite
			// 
			this.radioBtnWebSite.Location = new System.Drawing.Point(80, 9);
			this.radioBtnWebSite.Name = "radioBtnWebSite";
			this.radioBtnWebSite.Size = new System.Drawing.Size(112, 16);
			this.radioBtnWebSite.TabIndex = 7;
			this.radioBtnWebSite.Text = "Web site license";
			this.radioBtnWebSite.CheckedChanged += new System.EventHandler(this.OnWebSiteEnterpriseChecked);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 6;
			this.label1.Text = "License type:";
			// 
			// FormLicenseEntryInfo
			// 
			this.AcceptButton = this.btnNext;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(520, 168);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel2,
																		  this.panel1,
																		  this.panel3});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormLicenseEntryInfo";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "License registration [step 1/2]";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
			this.panel2.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Set by OnNext when a check fails, so the OK button does not close the form; OnClosing
		/// consumes it.
		/// </summary>
		private bool _cancel;
		private string _installDir;
		private Assembly _assembly;
		private RegistrationLimit _registrationLimit;
		private Type _builderEditorType;

		private void EnableDisableControls()
		{
			// Paths are editable only for web site and enterprise licences; a server licence takes
			// them from the assembly in the global assembly cache.
			bool readOnly = !(radioBtnWebSite.Checked || radioBtnEntrLicense.Checked);
			txtSaveLocation.Enabled = !readOnly;
			btnAssemblyBrowse.Enabled = !readOnly;
			txtAssemblyLocation.Enabled = !readOnly;
			btnSaveLocationBrowse.Enabled = !readOnly;
		}

		/// <summary>
		/// btnNext sets DialogResult.OK after OnNext, so the form starts closing; cancelling
		/// here keeps it open. The flag is reset so Cancel and the close box still work afterwards.
		/// </summary>
		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = _cancel;
			_cancel = false;
		}

		private string InstallationDir
		{
			get
			{
				// Looked up once: the empty string set first marks the lookup as done even if the
				// key or value is missing or the read throws.
				if( _installDir == null )
				{
					try
					{
						_installDir = string.Empty;

						RegistryKey key = Registry.LocalMachine.OpenSubKey(BuilderEditorSettings.InstallRegistrySubKey);
						if( key != null )
						{
							string installDir = (string) key.GetValue(BuilderEditorSettings.InstallEntryName);
							key.Close();
							// A blank or whitespace-only value counts as not installed.
							if( installDir != null && installDir.Trim().Length > 0 )
							{
								_installDir = installDir;
							}
						}
					}
					catch
					{}
				}
				return _installDir;
			}
		}

		private void OnSaveLocationBrowse(object sender, System.EventArgs e)
		{
			SaveFileDialog fd = new SaveFileDialog();
			fd.Filter = "lic files (*.lic)|*.lic";
			fd.FilterIndex = 1;
			fd.RestoreDirectory = true ;
			fd.AddExtension = true;

			if (fd.ShowDialog(this) == DialogResult.OK)
			{
				txtSaveLocation.Text = fd.FileName ;
			}		
		}

		private void OnAssemblyLocationBrowse(object sender, System.EventArgs e)
		{
			OpenFileDialog fd = new OpenFileDialog();
			fd.Filter = "dll files (*.dll)|*.dll";
			fd.FilterIndex = 1;
			fd.RestoreDirectory = true ;

			if (fd.ShowDialog(this) == DialogResult.OK)
			{
				txtAssemblyLocation.Text = fd.FileName ;
			}
		}

		private void OnNext(object sender, System.EventArgs e)
		{
			_cancel = false;

			// Server and enterprise licences need the component loaded by strong name from the
			// global assembly cache; the typed assembly path is not used.
			if( radioBtnServerLicense.Checked || radioBtnEntrLicense.Checked )
			{
				Exception fileLoadException = null;
				_assembly = null;

				try
				{
					_assembly = Assembly.Load(BuilderEditorSettings.FullAssemblyQualifiedName);
				}
				catch(Exception asmLdEx)
				{
					fileLoadException = asmLdEx;
				}

				if( _assembly == null || !_assembly.GlobalAssemblyCache )
				{
					String message = "To register a \"Server/Enterprise license\" the BuilderEditor assembly must be installed into the GAC. " +
						"Re-install the BuilderEditor component and select the \"Install in GAC\" option from the installation program.";
					// Only a security failure adds detail; a missing assembly is covered by the
					// message alone.
					if( fileLoadException != null && fileLoadException is SecurityException )
					{
						message += "\n\nException: " + fileLoadException.Message;
					}

					MessageBox.Show(message, "Registration Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
					_cancel = true;
					return;
				}
			}
			else if( radioBtnWebSite.Checked )
			{
				if( txtSaveLocation.Text.Trim().Length == 0 )
				{
					MessageBox.Show("Please specify the save location.", "Registration Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					_cancel = true;
					txtSaveLocation.Focus();
					return;
				}

				if( txtAssemblyLocation.Text.Trim().Length == 0 )
				{
					MessageBox.Show("Please specify the assembly location.", "Registration Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					_cancel = true;
					txtAssemblyLocation.Focus();
					return;
				}

				try
				{
					// Web site licences load the component from the chosen file, which need not be
					// in the global assembly cache.
					_assembly = Assembly.LoadFrom(txtAssemblyLocation.Text);
				}
				catch(Exception loadEx)
				{
					MessageBox.Show(string.Format("Unable to load the BuilderEditor assembly from : '{0}'.\n\n{1}", txtAssemblyLocation.Text, loadEx.Message),
						"Registration Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);					
					_cancel = true;
					return;
				}
			}
  			
			object innerEditor = null;
			ExtendedLicense editor_license = null;
			Cursor oldCursor = Cursor.Current;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// get the inner editor and the license
				innerEditor = _assembly.CreateInstance(BuilderEditorSettings.BuilderEditorTypeName, false);
				if( innerEditor == null )
				{
					throw new ApplicationException("Could not create a BuilderEditor instance.");
				}

				_builderEditorType = innerEditor.GetType();

				ExtendedLicenseProvider editor_licprov = new ExtendedLicenseProvider();
				// A fresh runtime context makes the provider resolve the licence as at run time
				// rather than design time.
				editor_license = (ExtendedLicense)editor_licprov.GetLicense(new RuntimeLicenseContext(), innerEditor.GetType(), innerEditor, true);

				// With no licence returned, fall back to the first licence in the pack embedded in
				// the component.
				if( editor_license == null )
				{
					ExtendedLicensePack embeddedLicensePack = ExtendedLicenseProvider.GetEmbeddedLicense(innerEditor.GetType());
					if( embeddedLicensePack != null && embeddedLicensePack.Count > 0 )
					{
						editor_license = embeddedLicensePack[0];
					}
				}

				if( editor_license == null )
				{
					throw new ApplicationException("Could not get a valid license for the BuilderEditor assembly.");
				}

				// Either serial form may match; the first TRIAL entry in the pack supplies the
				// registration settings.
				int ndlcIndex = -1;
				string testSerial = "TRIAL";
				for(int i=0; i<editor_license.LicensePack.Count; i++)
				{
					if( editor_license.LicensePack[i].SerialNumber == testSerial || editor_license.LicensePack[i].AbsoluteSerialNumber == testSerial )
					{
						ndlcIndex = i;
						break;
					}
				}

				if( ndlcIndex == -1 )
				{
					throw new ApplicationException("The license pack doesn't contain a Trial license.");
				}

				// capture the current license
				editor_license = editor_license.LicensePack[ndlcIndex];

				// get the registration limit from the trial license
				Limit[] foundLimits = FindLimits(editor_license.Limits, typeof(RegistrationLimit));
				// Exactly one registration limit is required; FindLimits also searches nested
				// container limits, so a second one anywhere is an error.
				if( foundLimits.Length == 0 )
				{
					throw new ApplicationException("The license doesn't contain a registration limit.");
				}
				else if( foundLimits.Length > 1 )
				{
					throw new ApplicationException("Multiple registration limits have been found.");
				}

				_registrationLimit = (RegistrationLimit)foundLimits[0];
			}
			catch(Exception ex)
			{
				string errMsg = string.Format("Unable to get registration information for the BuilderEditor. {0}\n", ex.Message);
				// Locations are added only when known, to show which assembly and licence file
				// were read.
				if( innerEditor != null )
				{
					errMsg += "\nAssembly location: " + innerEditor.GetType().Assembly.Location;
				}

				if( editor_license != null && editor_license.LicensePack.Location != null && editor_license.LicensePack.Location.Length > 0 )
				{
					errMsg += "\nLicense location: " + editor_license.LicensePack.Location;
				}

				MessageBox.Show(errMsg, "Registration Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Any failure above keeps the form open.
				_cancel = true;
			}
			finally
			{
				Cursor.Current = oldCursor;
			}
		}

		private void OnWebSiteEnterpriseChecked(object sender, System.EventArgs e)
		{
			// CheckedChanged also fires when a button is cleared; only the newly checked button
			// acts.
			if( !radioBtnWebSite.Checked && !radioBtnEntrLicense.Checked )
			{
				return;
			}

			EnableDisableControls();
			// Switching back from server mode restores the entries OnServerChecked saved, instead
			// of recomputing them.
			if( _oldValuesSaved )
			{
				txtAssemblyLocation.Text = _oldAssemblyLocation;
				txtSaveLocation.Text = _oldSaveLocation;
				_oldValuesSaved = false;
				return;
			}

			// A path the user already entered is kept.
			if( txtAssemblyLocation.Text.Trim().Length > 0 )
			{
				return;
			}

			if( InstallationDir == null || InstallationDir.Length == 0 )
			{
				return;
			}

			// Default is <install dir>\bin\<AssemblyFileName>, e.g. C:\Tools gives C:\Tools\bin\
			// followed by the file name.
			string assemblyLocation = Path.Combine(InstallationDir, BuilderEditorSettings.BinDirectory);
			assemblyLocation = Path.Combine(assemblyLocation, BuilderEditorSettings.AssemblyFileName);
			txtAssemblyLocation.Text = assemblyLocation;
		}

		private string _oldSaveLocation;
		private string _oldAssemblyLocation;
		private bool _oldValuesSaved;
		private void OnServerChecked(object sender, System.EventArgs e)
		{
			if( !radioBtnServerLicense.Checked )
			{
				return;
			}
			EnableDisableControls();

			Assembly asssembly = null;
			try
			{
				asssembly = Assembly.Load(BuilderEditorSettings.FullAssemblyQualifiedName);
			}
			catch{}

			// Saved before the fields are overwritten, even when the load fails, so switching back
			// restores the user's entries.
			_oldAssemblyLocation = txtAssemblyLocation.Text;
			_oldSaveLocation = txtSaveLocation.Text;
			_oldValuesSaved = true;

			// Without the component in the global assembly cache the fields are blanked; OnNext
			// then rejects this licence type.
			if( asssembly == null || !asssembly.GlobalAssemblyCache )
			{
				txtAssemblyLocation.Text = string.Empty;
				txtSaveLocation.Text = string.Empty;
				return;
			}

			txtAssemblyLocation.Text = asssembly.Location;
			txtSaveLocation.Text = Path.GetDirectoryName(asssembly.Location);
		}

		/// <summary>
		/// Depth-first search that descends into container limits and matches the exact type only,
		/// not subclasses; returns an empty array when nothing matches.
		/// </summary>
		public Limit[] FindLimits(LimitCollection limitCollection, Type limitType)
		{
			ArrayList resultList = new ArrayList();
			foreach(Limit limit in limitCollection)
			{
				Limit[] foundLimits = null;
				if( limit.GetType().Equals(limitType) )
				{
					foundLimits = new Limit[] { limit};
				}
				else if( limit is ContainerLimit )
				{
					foundLimits = FindLimits((limit as ContainerLimit).Limits, limitType);
				}

				if( foundLimits != null )
				{
					foreach(Limit foundLimit in foundLimits)
					{
						resultList.Add(foundLimit);
					}
				}
			}

			Limit[] result = new Limit[resultList.Count];
			resultList.CopyTo(result);
			return result;
		}

		public RegistrationLimit RegistrationLimit { get { return _registrationLimit; } }
		public string SaveTo { get { return txtSaveLocation.Text; } }

		/// <summary>
		/// Web site is returned when neither of the other buttons is checked.
		/// </summary>
		public LicenseType LicenseType
		{
			get
			{
				if( radioBtnEntrLicense.Checked )
				{
					return LicenseType.EnterpriseLicense;
				}
				if( radioBtnServerLicense.Checked )
				{
					return LicenseType.ServerLicense;
				}
				return LicenseType.WebSiteLicense;
			}
		}

		public Type BuilderEditorType { get { return _builderEditorType; } }
	}

	enum LicenseType
	{
		WebSiteLicense,
		ServerLicense,
		EnterpriseLicense
	}
}
