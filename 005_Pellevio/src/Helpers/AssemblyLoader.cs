using System;
using System.Collections;
using System.Reflection;

namespace Helpers
{
	/// <summary>
	/// Loads the assemblies that hold controls and finds their control types.
	/// </summary>
	internal sealed class AssemblyLoader
	{
		private AssemblyLoader()
		{
		}

		/// <summary>
		/// Loads an assembly from its file when one is given, else by its full name.
		/// </summary>
		/// <param name="file">Path or code base of the assembly file; may be empty.</param>
		/// <param name="fullName">Full name of the assembly.</param>
		/// <param name="loadedFromFile">Set when the assembly was loaded from its file, so that a
		/// caller may load it again by its full name.</param>
		public static Assembly LoadAssembly(string file, string fullName, out bool loadedFromFile)
		{
			loadedFromFile = !StringHelper.IsNullOrBlank(file);
			if (loadedFromFile)
				return Assembly.LoadFrom(file);
			return Assembly.Load(fullName);
		}

		/// <summary>
		/// Gets the public, non-abstract types of the assembly that derive from System.Web.UI.Control.
		/// </summary>
		/// <param name="status">-1 when some were found, 0 when the assembly exports no type at all,
		/// 1 when none of the types it exports is a control.</param>
		public static Type[] GetControlTypes(Assembly assembly, out int status)
		{
			Type[] exportedTypes = assembly.GetExportedTypes();
			ArrayList controlTypes = new ArrayList();
			foreach (Type type in exportedTypes)
			{
				if (type.IsClass && !type.IsAbstract && type.IsSubclassOf(typeof(System.Web.UI.Control)))
					controlTypes.Add(type);
			}
			if (exportedTypes.Length == 0)
				status = 0;
			else
				status = controlTypes.Count == 0 ? 1 : -1;
			return (Type[])controlTypes.ToArray(typeof(Type));
		}
	}
}
