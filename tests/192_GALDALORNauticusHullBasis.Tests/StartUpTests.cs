/*
 * Round-trips the startup XML file that carries a vessel id, a position, a list of commands and a
 * result with a message log. StartUpXML writes the file and StartUpUtility loads it, answers
 * queries about it, records a result and messages, and saves back to the same file. Loading has
 * side effects: unknown elements are reported as messages, and a SpecialVesselFolder command
 * registers a vessel folder in HullPath.
 */
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;
using Xunit;

namespace GALDALOR.Nauticus.Hull.Basis.Tests
{
    public class StartUpTests
    {
        [Fact]
        public void StartUpFileRoundTripsCommandsResultAndMessages()
        {
            string file = Path.GetTempFileName();
            var xml = new StartUpXML("V1", "12.5");
            xml.AddCommand("RulebasePath", "Rulebase/CSRH");
            xml.AddCommand("RunService", @"Exported\Calc");
            xml.WriteXML(file);

            var su = new StartUpUtility();
            // The path is passed in quotes, and the loader still finds the file.
            Assert.True(su.LoadStartupXML("\"" + file + "\"", out string err));
            Assert.Equal("", err);
            Assert.Equal("V1", su.VesselId());
            Assert.Equal("12.5", su.XPos);
            Assert.Equal(2, su.CountCommands());
            // Commands are indexed from zero in file order, and the command and its argument are
            // joined by a single space.
            Assert.Equal(@"RunService Exported\Calc", su.GetComandAndArgument(1));
            // An argument can also be looked up by the command's name.
            Assert.Equal("Rulebase/CSRH", su.GetComandArgument("RulebasePath"));

            su.SetResult(3, "Done.");
            su.AddMessage(1, "Warning", "Detail");
            // A message with an empty text leaves no entry, so the reloaded log holds only the
            // first message.
            su.AddMessage(1, "");
            // An empty string means the save succeeded; the result and messages go back into the
            // loaded file.
            Assert.Equal("", su.SaveStartupXML());

            var back = new StartUpUtility();
            // The overload without an error output is used to reload.
            Assert.True(back.LoadStartupXML(file));
            int value = 0;
            string description = null;
            // GetResult returns true and fills both references once a result exists in the file.
            Assert.True(back.GetResult(ref value, ref description));
            Assert.Equal(3, value);
            Assert.Equal("Done.", description);
            LMessage message = Assert.Single(back.GetMessageLog());
            Assert.Equal(1, message.Type);
            Assert.Equal("Warning", message.Message);
            Assert.Equal("Detail", message.Description);
            File.Delete(file);
        }

        [Fact]
        public void HandWrittenFileIsReadAndItsSpecialVesselFolderRegistered()
        {
            // The layout external tools write by hand (as in RunBucklingCalc), with an unknown element.
            string file = Path.GetTempFileName();
            // The unknown Extra element and the spaces around one attribute's equals sign check
            // that the loader accepts such hand-written files.
            File.WriteAllText(file,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                "<StartUpXML xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\n" +
                "  <VesselId>HW1</VesselId>\n  <XPos></XPos>\n  <Extra>1</Extra>\n" +
                "  <ResultValue>0</ResultValue>\n  <ResultDescription>No status is reported.</ResultDescription>\n" +
                "  <MessageLog />\n  <AppCommands>\n" +
                "    <AppCommand command=\"AddContext(rev, int)\" attribute = \"202301\" />\n" +
                "    <AppCommand command=\"SpecialVesselFolder\" attribute=\"/tmp/hw1\" />\n" +
                "  </AppCommands>\n</StartUpXML>\n");

            var su = new StartUpUtility();
            Assert.True(su.LoadStartupXML(file, out string err));
            // The unknown element does not make loading fail; it is named both in the error text
            // and in a logged message.
            Assert.Contains("Extra", err);
            Assert.Contains("Extra", Assert.Single(su.GetMessageLog()).Description);
            Assert.Equal(new[] { "AddContext(rev, int) 202301", "SpecialVesselFolder /tmp/hw1" }, su.GetCommandsAndArgumentsArray());
            // Loading the SpecialVesselFolder command registered the folder for vessel HW1 as a
            // side effect.
            Assert.Equal("/tmp/hw1\\", HullPath.VesselDir("HW1"));
            // The registry is static, so the entry is removed before other tests run.
            HullPath.SpecialVesselFolder_Remove("HW1");
            File.Delete(file);
        }

        [Fact]
        public void NothingLoadedGivesEmptyAnswersAndErrors()
        {
            var su = new StartUpUtility();
            // A missing file fails with an error that starts with "File not found".
            Assert.False(su.LoadStartupXML(Path.Combine(Path.GetTempPath(), "no_such_startup.xml"), out string err));
            Assert.StartsWith("File not found", err);
            // With nothing loaded, the count is -1 and the array is null, which sets them apart
            // from a file with no commands.
            Assert.Equal(-1, su.CountCommands());
            Assert.Null(su.GetCommandsAndArgumentsArray());
            Assert.Equal("An XML file must be loaded before save.", su.SaveStartupXML());
            int value = 0;
            string description = "";
            Assert.False(su.GetResult(ref value, ref description));

            string bad = Path.GetTempFileName();
            File.WriteAllText(bad, "<StartUpXML><VesselId>");
            // A truncated document also fails with a non-empty error, and the vessel id stays
            // empty.
            Assert.False(su.LoadStartupXML(bad, out err));
            Assert.NotEqual("", err);
            Assert.Equal("", su.VesselId());
            File.Delete(bad);
        }
    }
}
