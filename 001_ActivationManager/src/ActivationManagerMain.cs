/*
 * Loads one fixed strong-named assembly, requires that it was loaded from the GAC, warns the user,
 * then validates the license for a type in it and resets the extended provider's cache for that
 * type. Any failure along the way ends in a single stop message box.
 */
using System;
using System.Reflection;
using System.Security;
using System.ComponentModel;
using System.Windows.Forms;
using Xheo.Licensing;

namespace ActivationManager {

	public class ActivationManagerMain {

		[STAThread]
		static void Main() {

			string asmName = "Pellevio.BuilderEditor, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=fc0a89183a4df743";
			string asmType = "Pellevio.BuilderEditor.BuilderEditor";

			Assembly asm = null;

			try {
				// The inner try turns a SecurityException from loading into an
				// ApplicationException carrying the GAC message, which the outer catch then shows.
				try {
					asm = Assembly.Load(asmName);
				}
				catch (SecurityException ex) {
					throw new ApplicationException(
						"To activate a \"Server license\" the BuilderEditor " +
						"assembly must be installed into the GAC.\n\nException: " + ex.Message);
				}

				if (asm == null || !asm.GlobalAssemblyCache) {
					throw new ApplicationException(
						"To activate a \"Server license\" the BuilderEditor " +
						"assembly must be installed into the GAC.");
				}


				MessageBox.Show("The \"Server license\" must be installed into the production " +
					"server. If the current server is not a production server select " +
					"\"Continue without activation\" to skip activation.", 
					"Activation manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);


				// Because throwOnError is true, a missing type throws instead of returning null.
				Type type = asm.GetType(asmType, true, false /* ignoreCase */);

				// Validate throws when no valid license is granted, so the cache reset below runs
				// only after validation passes.
				LicenseManager.Validate(type);
				ExtendedLicenseProvider.ResetCacheForType(type);
			}
			catch(Exception ex) {
				string message = string.Format("Activation process has failed. {0}\n", ex.Message);
				// asm stays null when loading failed, so the location is added only for a loaded
				// assembly.
				if (asm != null)
					message += "\nAssembly location: " + asm.Location;
				MessageBox.Show(message, "Activation Manager", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
	}
}
