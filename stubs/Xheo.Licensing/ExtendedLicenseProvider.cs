// Stand-in for the licence provider of the third-party Xheo.Licensing library: it cannot verify a
// signed licence, so it grants none; it only reads the licence pack embedded in an assembly.
using System;
using System.Collections;
using System.ComponentModel;

namespace Xheo.Licensing
{
	/// <summary>
	/// Licence provider for a type marked with [LicenseProvider(typeof(ExtendedLicenseProvider))].
	/// </summary>
	public class ExtendedLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Embedded packs read so far, by type; null is kept for a type that has none.
		/// </summary>
		private static readonly Hashtable _embeddedPacks = new Hashtable();

		/// <summary>
		/// Grants no licence: the stand-in has nothing to verify one with, so
		/// LicenseManager.Validate refuses every type that names this provider.
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return null;
		}

		/// <summary>
		/// The licence pack embedded in the type's assembly, or null when there is none. Its format
		/// and resource name are described on ExtendedLicensePack.
		/// </summary>
		public static ExtendedLicensePack GetEmbeddedLicense(Type type)
		{
			lock( _embeddedPacks )
			{
				if( !_embeddedPacks.ContainsKey(type) )
				{
					_embeddedPacks[type] = ExtendedLicensePack.ReadEmbedded(type);
				}
				return (ExtendedLicensePack)_embeddedPacks[type];
			}
		}

		/// <summary>
		/// Forgets what was read for the type, so the next lookup reads it again.
		/// </summary>
		public static void ResetCacheForType(Type type)
		{
			lock( _embeddedPacks )
			{
				_embeddedPacks.Remove(type);
			}
		}
	}
}
