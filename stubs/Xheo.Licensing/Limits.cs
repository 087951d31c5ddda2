// Stand-in for the licence limits of the third-party Xheo.Licensing library: the ContainerLimit and
// RegistrationLimit elements of a licence pack (see ExtendedLicensePack for the format).
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Xml;

namespace Xheo.Licensing
{
	/// <summary>
	/// A limit of a licence.
	/// </summary>
	public abstract class Limit
	{
		private readonly ExtendedLicense _license;

		protected Limit(ExtendedLicense license)
		{
			_license = license;
		}

		public ExtendedLicense License { get { return _license; } }

		/// <summary>
		/// Loads the named bitmap resource from the assembly holding the limit's licence, or returns
		/// null when there is no such resource.
		/// </summary>
		public static Image GetBitmapResource(string resource, Limit limit)
		{
			Stream stream = limit.License.LicensePack.Assembly.GetManifestResourceStream(resource);
			// The stream stays open: a bitmap reads from it for as long as it lives.
			return stream == null ? null : new Bitmap(stream);
		}
	}

	/// <summary>
	/// The limits read from the children of a License or ContainerLimit element.
	/// </summary>
	public class LimitCollection : ReadOnlyCollectionBase
	{
		internal LimitCollection(XmlElement parent, ExtendedLicense license)
		{
			foreach( XmlElement element in parent.SelectNodes("*") )
			{
				switch( element.Name )
				{
					case "ContainerLimit":
						InnerList.Add(new ContainerLimit(element, license));
						break;
					case "RegistrationLimit":
						InnerList.Add(new RegistrationLimit(element, license));
						break;
					default:
						throw new FormatException(string.Format("The licence pack holds an unknown limit '{0}'.", element.Name));
				}
			}
		}
	}

	/// <summary>
	/// A limit that holds other limits.
	/// </summary>
	public class ContainerLimit : Limit
	{
		private readonly LimitCollection _limits;

		internal ContainerLimit(XmlElement element, ExtendedLicense license) : base(license)
		{
			_limits = new LimitCollection(element, license);
		}

		public LimitCollection Limits { get { return _limits; } }
	}

	/// <summary>
	/// The settings of the registration dialog for a licence.
	/// </summary>
	public class RegistrationLimit : Limit
	{
		private readonly string _licenseServerUrl;
		private readonly string _privacyPolicyUrl;
		private readonly string _requiredFields;
		private readonly string _logoBitmapResource;
		private readonly ArrayList _customFields = new ArrayList();

		internal RegistrationLimit(XmlElement element, ExtendedLicense license) : base(license)
		{
			_licenseServerUrl = element.GetAttribute("LicenseServerUrl");
			_privacyPolicyUrl = element.GetAttribute("PrivacyPolicyUrl");
			_requiredFields = element.GetAttribute("RequiredFields");
			_logoBitmapResource = element.GetAttribute("LogoBitmapResource");
			foreach( XmlElement field in element.SelectNodes("CustomField") )
			{
				_customFields.Add(new CustomRegistrationField(field.GetAttribute("Name"), field.GetAttribute("DisplayName"), CustomFieldType.String));
			}
		}

		public string LicenseServerUrl { get { return _licenseServerUrl; } }
		public string PrivacyPolicyUrl { get { return _privacyPolicyUrl; } }
		public string RequiredFields { get { return _requiredFields; } }
		public string LogoBitmapResource { get { return _logoBitmapResource; } }
		public IEnumerable CustomFields { get { return _customFields; } }
	}

	/// <summary>
	/// A field that the registration dialog asks for besides the user's own.
	/// </summary>
	public class CustomRegistrationField
	{
		private readonly string _name;
		private readonly string _displayName;
		private readonly CustomFieldType _fieldType;

		internal CustomRegistrationField(string name, string displayName, CustomFieldType fieldType)
		{
			_name = name;
			_displayName = displayName;
			_fieldType = fieldType;
		}

		public string Name { get { return _name; } }
		public string DisplayName { get { return _displayName; } }
		public CustomFieldType FieldType { get { return _fieldType; } }
	}

	/// <summary>
	/// The kind of value a custom field takes; the stand-in knows text only.
	/// </summary>
	public enum CustomFieldType
	{
		String
	}
}
