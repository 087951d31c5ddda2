using System;

namespace RegistrationManager
{
	internal class BuilderEditorSettings
	{
		/// <summary>
		/// Full strong name, so Assembly.Load can resolve the component from the global assembly
		/// cache.
		/// </summary>
		public const String FullAssemblyQualifiedName = "Pellevio.BuilderEditor, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=fc0a89183a4df743";
		public const String InstallRegistrySubKey = @"SOFTWARE\Pellevio\BuilderEditor\1.0";
		public const String InstallEntryName = "InstallDir";
		public const String BuilderEditorTypeName = "Pellevio.BuilderEditor.BuilderEditor";
		public const String BinDirectory = "bin";
		public const String AssemblyFileName = "Pellevio.BuilderEditor.dll";
	}
}
