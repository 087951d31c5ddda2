using System;
using System.Windows.Forms;
using Xheo.Licensing;
using System.ComponentModel;

namespace RegistrationManager
{
	public class RegistrationManagerMain
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			FormLicenseEntryInfo formLicense = new FormLicenseEntryInfo();
			// Only Cancel stops here; OK is reached only after OnNext found a registration limit.
			if( formLicense.ShowDialog(null) == DialogResult.Cancel )
			{
				return;
			}

			RegistrationLimit registrationLimit = formLicense.RegistrationLimit;

			LicenseType licenseType = formLicense.LicenseType;

			RegistrationForm form = new RegistrationForm();
			form.DetailsToggleAvailable = true;
			form.License = registrationLimit.License;
			form.GetLicense = true;
			form.IsMandatory = false;
			// Falls back to the type of the instance created in step one when the licence names no
			// licensed type.
			form.LicensedType = registrationLimit.License.LicensedType == null ? formLicense.BuilderEditorType : registrationLimit.License.LicensedType;
			form.SerialNumberIsAllCaps = true;
			form.ShowDetails = true;

			// Each optional setting from the trial's registration limit is copied only when
			// non-blank, so the dialog keeps its own default otherwise.
			if( registrationLimit.LicenseServerUrl != null && registrationLimit.LicenseServerUrl.Trim().Length > 0 )
			{
				form.LicenseServerUrls.Add(registrationLimit.LicenseServerUrl);
			}

			if( registrationLimit.PrivacyPolicyUrl != null && registrationLimit.PrivacyPolicyUrl.Trim().Length > 0 )
			{
				form.PrivacyPolicyUrl = registrationLimit.PrivacyPolicyUrl;
			}

			if( registrationLimit.RequiredFields != null && registrationLimit.RequiredFields.Trim().Length > 0 )
			{
				form.RequiredFields = registrationLimit.RequiredFields;
			}

			if( registrationLimit.LogoBitmapResource != null && registrationLimit.LogoBitmapResource.Trim().Length > 0 )
			{
				System.Drawing.Image bitmapResource = Xheo.Licensing.Limit.GetBitmapResource(registrationLimit.LogoBitmapResource, registrationLimit);
				if( bitmapResource != null )
				{
					form.LogoBitmap = bitmapResource;
				}
			}

			// Web site and server licences ask for the domain or server name under the same field
			// key; a server licence sets no save location here.
			if( licenseType == LicenseType.WebSiteLicense )
			{
				form.AddCustomField("domain_servername_ip", "Specify your domain name with the following format: http://www.yourdomain.ext", CustomFieldType.String);
				form.SaveLocation = formLicense.SaveTo; 
			}
			else if( licenseType == LicenseType.ServerLicense )
			{
				form.AddCustomField("domain_servername_ip", "Specify your server name or its IP address (e.g. servername, 127.0.0.1)", CustomFieldType.String);
			}
			else if( licenseType == LicenseType.EnterpriseLicense )
			{
				form.SaveLocation = formLicense.SaveTo; 
			}

			// Custom fields defined in the registration limit follow the type-specific field.
			foreach(CustomRegistrationField customField in registrationLimit.CustomFields)
			{
				form.AddCustomField(customField.Name, customField.DisplayName, customField.FieldType);
			}

			if( form.ShowDialog() == DialogResult.OK )
			{
				if( form.GetLicense || form.GotLicense || form.License.UnlockBySerial )
				{
					MessageBox.Show(null, string.Format("The license has been registered successfully.\n\nLicense location: '{0}'", form.SaveLocation), "Registration Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
					// Clears the provider's cached licence for the component type, so a later
					// lookup in this process sees the new licence.
					ExtendedLicenseProvider.ResetCacheForType(formLicense.BuilderEditorType);
				}
			}

		}
	}

	internal class RuntimeLicenseContext : LicenseContext
	{}
}
