// Stand-in for installutil, the host that runs an assembly's installers (Mono's own never sets
// their Context, runs Install for /uninstall and always exits with 0). It loads the assembly,
// creates its [RunInstaller(true)] installers and runs Install on them, Uninstall with /u
// (/uninstall) or Rollback with /rollback; every other /Name=value (or -Name=value) switch is a
// Context parameter, its value kept as typed. The assembly is the last argument. A failure is
// printed and ends the run with exit code 1. The IIS stand-in (stubs/System.DirectoryServices)
// is built beside it.
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;

namespace InstallUtil
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("Usage: InstallUtil [/u | /rollback] [/Name=value ...] assembly");
                return 1;
            }
            // the switches come first, the assembly last (its path may begin with '/')
            string assemblyPath = args[args.Length - 1];
            string phase = "Install";
            InstallContext context = new InstallContext();
            for (int i = 0; i < args.Length - 1; i++)
            {
                string[] pair = args[i].Substring(1).Split(new char[] { '=' }, 2);
                string name = pair[0].ToLowerInvariant();
                if (name == "u" || name == "uninstall")
                    phase = "Uninstall";
                else if (name == "rollback")
                    phase = "Rollback";
                else
                    context.Parameters[pair[0]] = pair.Length > 1 ? pair[1] : String.Empty;
            }

            try
            {
                foreach (Type type in Assembly.LoadFrom(assemblyPath).GetTypes())
                {
                    RunInstallerAttribute run = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
                    if (run == null || !run.RunInstaller || !typeof(Installer).IsAssignableFrom(type))
                        continue;
                    Installer installer = (Installer)Activator.CreateInstance(type);
                    installer.Context = context;
                    IDictionary state = new Hashtable();
                    if (phase == "Install")
                        installer.Install(state);
                    else if (phase == "Uninstall")
                        installer.Uninstall(state);
                    else
                        installer.Rollback(state);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("An exception occurred during the {0} phase.", phase);
                Console.Error.WriteLine("{0}: {1}", ex.GetType().FullName, ex.Message);
                return 1;
            }
            Console.WriteLine("The {0} phase completed successfully.", phase);
            return 0;
        }
    }
}
