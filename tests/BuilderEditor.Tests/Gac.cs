using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

namespace BuilderEditor.Tests
{
    /// <summary>
    /// Runs a test again in a child process of this assembly, where Pellevio.BuilderEditor is in a
    /// private GAC (MONO_GAC_PREFIX, read by Mono only at start) and the registry is a folder of its
    /// own (MONO_REGISTRY_PATH), both in a new temporary folder. The tests themselves run with no GAC.
    /// </summary>
    internal static class Gac
    {
        /// <summary>Where the README installs the control under a GAC prefix.</summary>
        private const string InstallFolder = "gac/lib/mono/gac/Pellevio.BuilderEditor/1.0.3300.0__fc0a89183a4df743";

        /// <summary>The child's temporary folder; null in the tests' own process.</summary>
        public static readonly string Folder = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("MONO_GAC_PREFIX"))
            ? null : Path.GetDirectoryName(Environment.GetEnvironmentVariable("MONO_GAC_PREFIX"));

        /// <summary>The control's file in the child's GAC.</summary>
        public static string Location
        {
            get { return Path.Combine(Folder, InstallFolder, "Pellevio.BuilderEditor.dll"); }
        }

        /// <summary>
        /// In the tests' process: runs the calling test in a child and returns true once it passed
        /// there. In the child: returns false, and the test goes on.
        /// </summary>
        public static bool RunInChild(object test, [CallerMemberName] string method = null)
        {
            if (Folder != null) return false;
            Run(test.GetType().FullName + " " + method);
            return true;
        }

        /// <summary>
        /// Apart from RunInChild, so that the child never initialises WebSite: its paths are those of
        /// the tests' own folder.
        /// </summary>
        private static void Run(string test)
        {
            string folder = Path.Combine(Path.GetTempPath(), "gac-" + Guid.NewGuid().ToString("N"));
            try
            {
                // The tests' files without the control, which Mono would load from beside them
                // before it looks in the GAC.
                string bin = Path.Combine(folder, "bin");
                Directory.CreateDirectory(bin);
                foreach (string file in Directory.GetFiles(WebSite.Output.FullName))
                    if (!Path.GetFileName(file).StartsWith("Pellevio.BuilderEditor."))
                        File.Copy(file, Path.Combine(bin, Path.GetFileName(file)));
                Directory.CreateDirectory(Path.Combine(folder, InstallFolder));
                File.Copy(Path.Combine(WebSite.BuildOutput("005_Pellevio"), "Pellevio.BuilderEditor.dll"),
                    Path.Combine(folder, InstallFolder, "Pellevio.BuilderEditor.dll"));

                string output;
                int exitCode = Ui.RunMono(string.Format("\"{0}\" {1}",
                    Path.Combine(bin, Path.GetFileName(Assembly.GetExecutingAssembly().Location)), test),
                    120, "The test did not end in its child process (a window left open?)", out output,
                    "MONO_GAC_PREFIX", Path.Combine(folder, "gac"), "MONO_REGISTRY_PATH", Path.Combine(folder, "registry"));
                Assert.True(exitCode == 0, output);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>The child: runs the test named by its class and method, and prints its failure.</summary>
        [STAThread]
        private static int Main(string[] args)
        {
            object test = Activator.CreateInstance(Type.GetType(args[0], true));
            try
            {
                test.GetType().GetMethod(args[1]).Invoke(test, null);
                return 0;
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
                return 1;
            }
        }
    }
}
