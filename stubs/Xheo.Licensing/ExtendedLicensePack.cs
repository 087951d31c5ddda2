// Stand-in for the licence pack of the third-party Xheo.Licensing library. It reads a plain XML
// format of its own (not the library's signed one), embedded as a resource in the licensed assembly:
//
//   resource name: the licensed type's full name followed by ".LicensePack.xml", e.g.
//   "Pellevio.BuilderEditor.BuilderEditor.LicensePack.xml" (in an SDK project:
//   <EmbeddedResource Include="..." LogicalName="Pellevio.BuilderEditor.BuilderEditor.LicensePack.xml" />)
//
//   <LicensePack>
//     <License SerialNumber="TRIAL" Type="Pellevio.BuilderEditor.BuilderEditor"
//              User="" Organization="" Tag="Trial" UnlockBySerial="false">
//       <ContainerLimit>                       (holds further limits, nested to any depth)
//         <RegistrationLimit LicenseServerUrl="http://..." PrivacyPolicyUrl="http://..."
//                            RequiredFields="User,Email,company" LogoBitmapResource="Logo.png">
//           <CustomField Name="company" DisplayName="Company" />
//         </RegistrationLimit>
//       </ContainerLimit>
//     </License>
//   </LicensePack>
//
// Each attribute sets the property of the same name and may be left out (empty, or false). Type is
// looked up in the assembly holding the pack. RequiredFields names, comma separated, the fields of
// RegistrationForm that must be filled: User, Organization, Email, SerialNumber or a custom field's
// Name. LogoBitmapResource is the name of a bitmap resource in the same assembly. Only these
// elements may appear as limits.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Xheo.Licensing
{
	/// <summary>
	/// The licences read from one licence pack.
	/// </summary>
	public class ExtendedLicensePack
	{
		private readonly ArrayList _licenses = new ArrayList();
		private readonly Assembly _assembly;

		private ExtendedLicensePack(XmlElement element, Assembly assembly)
		{
			_assembly = assembly;
			foreach( XmlElement licenseElement in element.SelectNodes("License") )
			{
				_licenses.Add(new ExtendedLicense(licenseElement, this));
			}
		}

		/// <summary>
		/// Reads the pack embedded for the type, or returns null when its assembly holds none.
		/// </summary>
		internal static ExtendedLicensePack ReadEmbedded(Type type)
		{
			using( Stream stream = type.Assembly.GetManifestResourceStream(type.FullName + ".LicensePack.xml") )
			{
				if( stream == null )
				{
					return null;
				}
				XmlDocument document = new XmlDocument();
				document.Load(stream);
				return new ExtendedLicensePack(document.DocumentElement, type.Assembly);
			}
		}

		public int Count { get { return _licenses.Count; } }

		public ExtendedLicense this[int index] { get { return (ExtendedLicense)_licenses[index]; } }

		/// <summary>
		/// The file the pack was read from: for an embedded pack, its assembly.
		/// </summary>
		public string Location { get { return _assembly.Location; } }

		/// <summary>
		/// The assembly holding the pack, where its types and bitmaps are looked up.
		/// </summary>
		internal Assembly Assembly { get { return _assembly; } }
	}
}
