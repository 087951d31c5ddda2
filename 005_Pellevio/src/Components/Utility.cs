using System;
using System.Data;
using System.IO;
using ControlConfiguration;

namespace Components
{
	/// <summary>
	/// Finds and reads the configuration file of the design-time editors.
	/// </summary>
	internal sealed class Utility
	{
		/// <summary>
		/// Name of the configuration file.
		/// </summary>
		private const string ConfigurationFileName = "BuilderEditorConfig.xml";

		/// <summary>
		/// Folder of the configuration file: the one this assembly was loaded from, even when the
		/// host runs a shadow copy of it.
		/// </summary>
		private static string folder = Path.GetDirectoryName(new Uri(typeof(Utility).Assembly.CodeBase).LocalPath);

		private Utility()
		{
		}

		/// <summary>
		/// Reads the configuration file.
		/// </summary>
		/// <param name="path">Path of the file, where the configuration is saved back.</param>
		public static ConfigDatabase GetConfiguration(out string path)
		{
			path = Path.Combine(folder, ConfigurationFileName);
			ConfigDatabase configuration = new ConfigDatabase();
			configuration.ReadXml(path, XmlReadMode.IgnoreSchema);
			return configuration;
		}
	}
}
