using System;
using System.IO;
using Xunit;

namespace BuilderEditor.Tests
{
    /// <summary>
    /// The rules the BuilderEditor control (005) rests on, through Site/Rules.aspx, whose handlers
    /// write what they get to its log; served from a copy with the control and what it loads in its bin folder.
    /// </summary>
    public class BuilderEditorRulesTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "rules-site-" + Guid.NewGuid().ToString("N"));
        private readonly WebSite _site;

        public BuilderEditorRulesTests()
        {
            Directory.CreateDirectory(Path.Combine(_root, "bin"));
            File.Copy(Path.Combine(WebSite.Root, "tests", "BuilderEditor.Tests", "Site", "Rules.aspx"), Path.Combine(_root, "Rules.aspx"));
            foreach (string library in Directory.GetFiles(WebSite.BuildOutput("005_Pellevio"), "*.dll"))
                File.Copy(library, Path.Combine(_root, "bin", Path.GetFileName(library)));
            _site = new WebSite(_root);
        }

        public void Dispose()
        {
            _site.Dispose();
            Directory.Delete(_root, true);
        }

        [Fact]
        public void ExtractionChecksTypesAndReportsErrors()
        {
            _site.Get("Rules.aspx");
            _site.Post("New");

            // Each empty required field gets its row's message, else the default text; a value must match the expression.
            _site.Post("Insert", "Code", "a1");
            Assert.Contains("Extracting Id='' [Id is required.]|Extracting Name='' [Name please.]|Extracting Code='a1' [A letter and a digit.]|", _site.Text);
            Assert.Contains("Id is required. Name please. A letter and a digit.", _site.Text);
            Assert.DoesNotContain("Inserting", _site.Text);

            // A value that is not of the field's type is an error; RequiredFieldText replaces the default text.
            _site.Post("Insert", "Id", "x", "Name", "N");
            Assert.Contains("Extracting Id='x' [The value of Id is not valid.]|Extracting Name='N' []|", _site.Text);
            _site.Post("Insert", "Id", "", "required", "Fill it in.");
            Assert.Contains("| Fill it in. ", _site.Text);

            // A hidden error still stops the operation.
            _site.Post("Insert", "Id", "3", "Name", "", "hide", "1");
            Assert.Contains("Extracting Name='' [Name please.]", _site.Text);
            Assert.DoesNotContain("Name please. ", _site.Text.Replace("[Name please.]", ""));
            Assert.DoesNotContain("Inserting", _site.Text);

            // Typed values, DBNull for an empty optional field; status from StatusSettings, back to the default mode.
            _site.Post("Insert", "Id", "3", "Name", "Three", "Code", "");
            Assert.Contains("Inserting Id=3:Int32,Name=Three:String,Code=null,|ModeChanging ReadOnly|ModeChanged ReadOnly|", _site.Text);
            Assert.Contains("Record inserted. Record 1: One", _site.Text);

            // With PopulationHandled the handler's values are used as given, unchecked.
            _site.Post("New");
            _site.Post("Insert", "populate", "1");
            Assert.Contains("Inserting Id=4:Int32,Name=Given:String,|", _site.Text);
        }

        [Fact]
        public void KeysAndOldValuesOfTheBoundRecordOutliveThePostbackWithViewStateOff()
        {
            _site.Get("Rules.aspx?viewstate=off");
            _site.Post("NextPage");
            _site.Post("Edit");
            _site.Post("Update", "Name", "Deux");
            Assert.Contains("Updating Id=2:Int32, old Id=2:Int32,Name=Two:String,Code=B2:String, new Name=Deux:String,", _site.Text);
            Assert.Contains("Record 2: Deux", _site.Text);
            _site.Post("Delete");
            Assert.Contains("Deleting Id=2:Int32,| Record 1: One ", _site.Text);
        }

        [Fact]
        public void ModePageAndDataChangesCanBeCancelled()
        {
            _site.Get("Rules.aspx");
            _site.Post("Edit", "cancel", "1");
            Assert.Contains("ModeChanging Edit|", _site.Text);
            Assert.DoesNotContain("ModeChanged", _site.Text);
            Assert.Contains("Record 1: One", _site.Text);
            Assert.Contains("Editor$Edit", _site.Html);

            _site.Post("NextPage", "cancel", "1");
            Assert.Contains("PageChanging 1| Record 1: One", _site.Text);
            _site.Post("NextPage");
            Assert.Contains("PageChanging 1|PageChanged 1| Record 2: Two", _site.Text);

            // A cancelled insert writes nothing, shows no status and stays in add mode.
            _site.Post("New");
            _site.Post("Insert", "Id", "3", "Name", "Three", "cancel", "1");
            Assert.Contains("Inserting Id=3:Int32,Name=Three:String,Code=null,|", _site.Text);
            Assert.DoesNotContain("Record inserted.", _site.Text);
            _site.Post("Cancel");
            Assert.Contains("ModeChanged ReadOnly| Record 2: Two", _site.Text);
            Assert.Contains("Record 2 of 2", _site.Text);
        }
    }
}
