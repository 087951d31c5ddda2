// Stand-in for the licence class of the third-party Xheo.Licensing library: one licence read from a
// licence pack (see ExtendedLicensePack for the format).
using System;
using System.ComponentModel;
using System.Xml;

namespace Xheo.Licensing
{
	/// <summary>
	/// One licence of a pack, with its tree of limits. The stand-in keeps one value per field, so
	/// each Absolute property returns the same value as its plain one.
	/// </summary>
	public class ExtendedLicense : License
	{
		private readonly ExtendedLicensePack _licensePack;
		private readonly string _serialNumber;
		private readonly Type _licensedType;
		private readonly string _user;
		private readonly string _organization;
		private readonly string _tag;
		private readonly bool _unlockBySerial;
		private readonly LimitCollection _limits;

		internal ExtendedLicense(XmlElement element, ExtendedLicensePack licensePack)
		{
			_licensePack = licensePack;
			_serialNumber = element.GetAttribute("SerialNumber");
			string typeName = element.GetAttribute("Type");
			_licensedType = typeName.Length == 0 ? null : licensePack.Assembly.GetType(typeName, true);
			_user = element.GetAttribute("User");
			_organization = element.GetAttribute("Organization");
			_tag = element.GetAttribute("Tag");
			_unlockBySerial = element.GetAttribute("UnlockBySerial") == "true";
			_limits = new LimitCollection(element, this);
		}

		public ExtendedLicensePack LicensePack { get { return _licensePack; } }
		public string SerialNumber { get { return _serialNumber; } }
		public string AbsoluteSerialNumber { get { return _serialNumber; } }
		public Type LicensedType { get { return _licensedType; } }
		public string User { get { return _user; } }
		public string AbsoluteUser { get { return _user; } }
		public string Organization { get { return _organization; } }
		public string AbsoluteOrganization { get { return _organization; } }
		public string Tag { get { return _tag; } }
		public bool UnlockBySerial { get { return _unlockBySerial; } }
		public LimitCollection Limits { get { return _limits; } }

		public override string LicenseKey { get { return _serialNumber; } }

		public override void Dispose()
		{}
	}
}
