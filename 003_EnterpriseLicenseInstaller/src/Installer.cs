namespace EnterpriseLicenseInstaller
{
	using System;
	using System.Security;
	using System.Windows.Forms;
	using System.Reflection;

	using IO = System.IO;

	public class Installer
	{
		[STAThread]
		static void Main()
		{
			// The full name, with version, culture and key token, makes Load accept only an
			// assembly matching all of these parts.
			string qualifiedAssemblyName = "Pellevio.BuilderEditor, Version=1.0.3300.0, Culture=neutral" +
				", PublicKeyToken=fc0a89183a4df743";

			Assembly builderEditorAssem = null;
			Exception exc = null;
			try
			{
				// Load the builder editor assembly.
				builderEditorAssem = System.Reflection.Assembly.Load(qualifiedAssemblyName);
			}
			catch (Exception e)
			{
				exc = e;
			}

			// we need the builderEditorAssem in order to copy the lic file in that location.
			// This will be the GAC and no other.
			if (builderEditorAssem == null || !builderEditorAssem.GlobalAssemblyCache)
			{
				string message = "To install an \"Enterprise license\" the BuilderEditor " +
					"assembly must be installed into the GAC. Re-install the BuilderEditor component " +
					"and select the \"Install in GAC\" option from the installation program.";
				// Only a security failure adds its message. Any other load failure shows just the
				// reinstall advice.
				if (exc != null && exc is SecurityException)
				{
					message += "\n\nException: " + exc.Message;
				}
				MessageBox.Show(message, "Enterprise License Installer", 
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			FormEnterpriseLicInstaller frmLicEditor = new FormEnterpriseLicInstaller();
			// ask for the location of the license file
			if (frmLicEditor.ShowDialog() == DialogResult.Cancel )
				return;

			// This check is needed because OK is enabled for any non-blank text.
			if (!IO.File.Exists(frmLicEditor.LicenseLocation))
			{
				MessageBox.Show(string.Format("The file '{0}' doesn't exist.",
							frmLicEditor.LicenseLocation), "Enterprise License Installer", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// the folder is the folder in which the BuilderEditor dll resides
			string licFolder = builderEditorAssem.Location;
			// The target is the folder of the loaded DLL plus the picked file's own name. For
			// example, C:\x\a.lic becomes that folder\a.lic.
			licFolder = IO.Path.GetDirectoryName(licFolder);
			// append the name of the lic file
			licFolder = IO.Path.Combine(licFolder, 
				IO.Path.GetFileName(frmLicEditor.LicenseLocation));

			// if the file already exists, ask the user!
			if (IO.File.Exists(licFolder) && MessageBox.Show( 
				string.Format("The file '{0}' already exists. Do you want to overwrite it?",
					licFolder), "Enterprise License Installer", MessageBoxButtons.YesNo, 
				MessageBoxIcon.Question) == DialogResult.No)
				return;

			try
			{
				// Overwrite is allowed because the user has already agreed to replace any existing
				// file. A failed copy is reported rather than thrown.
				IO.File.Copy(frmLicEditor.LicenseLocation, licFolder, true);
			}
			catch (Exception e)
			{
				MessageBox.Show(string.Format(
					"The license could not be copied to the BuilderEditor GAC location.\n\n{0}",
					e.Message), "Enterprise License Installer", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			MessageBox.Show("The enterprise license was registered sucessfully.",
				"Enterprise License Installer", 
				MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
