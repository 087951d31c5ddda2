using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Xunit;

namespace BuilderEditor.Tests
{
    /// <summary>
    /// Runs the install action (004) as its users do: the installer run (stubs/InstallUtil) in a
    /// process of its own on InstallationActions.dll, with the IIS stand-in's metabase in a file of
    /// the test's. The status form has to close by itself for a run to end.
    /// </summary>
    public class InstallationActionsTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "InstallationActionsTests-" + Guid.NewGuid().ToString("N"));
        private string _output;

        public InstallationActionsTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private string Metabase
        {
            get { return Path.Combine(_dir, "metabase.xml"); }
        }

        /// <summary>Runs the installer run with <paramref name="switches"/>; returns its exit code, keeps its output.</summary>
        private int Run(string switches)
        {
            return Ui.RunMono(string.Format("\"{0}\" {1} \"{2}\"",
                Path.Combine(WebSite.BuildOutput("stubs", "InstallUtil"), "InstallUtil.exe"), switches,
                Path.Combine(WebSite.BuildOutput("004_InstallationActions"), "InstallationActions.dll")),
                60, "The run did not end (status form left open?)", out _output, "IIS_METABASE", Metabase);
        }

        /// <summary>The entries under web site 1's Root as "name value" of the property, children after their parent.</summary>
        private string[] Entries(string property = "Path")
        {
            var document = new XmlDocument();
            document.Load(Metabase);
            var entries = new List<string>();
            AddEntries((XmlElement)document.SelectSingleNode("/Metabase/Entry[@Name='W3SVC']/Entry[@Name='1']/Entry[@Name='Root']"), "", property, entries);
            return entries.ToArray();
        }

        private static void AddEntries(XmlElement parent, string prefix, string property, List<string> entries)
        {
            foreach (XmlElement entry in parent.SelectNodes("Entry"))
            {
                string name = prefix + entry.GetAttribute("Name");
                entries.Add(name + " " + ((XmlElement)entry.SelectSingleNode("Property[@Name='" + property + "']")).GetAttribute("Value"));
                AddEntries(entry, name + "/", property, entries);
            }
        }

        private static string[] Demos(string installDir)
        {
            return new[] { "BuilderEditorDemos " + installDir + "/Demos",
                "BuilderEditorDemos/CS " + installDir + "/Demos/CS", "BuilderEditorDemos/VB " + installDir + "/Demos/VB" };
        }

        [Fact]
        public void InstallCreatesTheDemosReinstallReplacesThemUninstallRemovesThem()
        {
            // the trailing '.' goes, the case stays
            string first = Path.Combine(_dir, "Be App");
            Assert.Equal(0, Run("\"/InstallDir=" + first + "/.\""));
            Assert.Equal(Demos(first), Entries());
            // only CS and VB are applications
            Assert.Equal(new[] { "BuilderEditorDemos ", "BuilderEditorDemos/CS /LM/W3SVC/1/Root/BuilderEditorDemos/CS",
                "BuilderEditorDemos/VB /LM/W3SVC/1/Root/BuilderEditorDemos/VB" }, Entries("AppRoot"));

            string second = Path.Combine(_dir, "Other");
            Assert.Equal(0, Run("\"/InstallDir=" + second + "\""));
            Assert.Equal(Demos(second), Entries());

            Assert.Equal(0, Run("/u"));
            Assert.Empty(Entries());
        }

        [Fact]
        public void InstallWithoutInstallDirFailsAndLeavesTheDemosToTheRollback()
        {
            Assert.Equal(0, Run("\"/InstallDir=" + _dir + "\""));

            Assert.Equal(1, Run(""));
            Assert.Contains("Unable to create examples: Undefined installation directory.", _output);
            Assert.Equal(Demos(_dir), Entries());

            Assert.Equal(0, Run("/rollback"));
            Assert.Empty(Entries());
        }

        [Fact]
        public void UninstallReportsAMetabaseFaultThatRollbackSwallows()
        {
            File.WriteAllText(Metabase, "not a metabase");
            Assert.Equal(1, Run("/u"));
            Assert.Contains("System.Xml.XmlException", _output);
            Assert.Equal(0, Run("/rollback"));
        }
    }
}
