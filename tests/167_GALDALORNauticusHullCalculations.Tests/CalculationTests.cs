/*
 * Tests for the hull calculation library: which calculations a vessel is offered, the start-up
 * files the calculations write, the checks made before running, and the summary kept in the
 * vessel's result file. Each test instance registers its own temporary vessel folder under a
 * random id in the constructor and removes it in Dispose. Because of this, calculations that look
 * up files by vessel id read and write inside that folder and never touch a real vessel directory.
 * Ship builds an in-memory vessel with only the rule category and rule edition that the offering
 * rules read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.CsisModel;
using Xunit;

namespace GALDALOR.Nauticus.Hull.Calculations.Tests
{
    public class CalculationTests : IDisposable
    {
        /// <summary>
        /// Eight hex characters from a new GUID give each test instance its own vessel id and
        /// folder, so tests do not share files.
        /// </summary>
        private readonly string _vesselId = "V" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string _vesselDir;

        public CalculationTests()
        {
            // The folder name combines a fixed prefix with the random id, inside the system temp
            // directory.
            _vesselDir = Path.Combine(Path.GetTempPath(), "167_" + _vesselId);
            Directory.CreateDirectory(_vesselDir);
            HullPath.SpecialVesselFolder_Add(_vesselId, _vesselDir);
        }

        /// <summary>
        /// Removes the registration before deleting, then deletes the registered path as well when
        /// it is a different directory from the one created.
        /// </summary>
        public void Dispose()
        {
            // The registered folder is kept with a trailing backslash, a separate directory here.
            string registered = HullPath.VesselDir(_vesselId);
            HullPath.SpecialVesselFolder_Remove(_vesselId);
            Directory.Delete(_vesselDir, true);
            if (Directory.Exists(registered))
                Directory.Delete(registered, true);
        }

        /// <summary>
        /// The default vessel id "V1" serves tests that never touch files, and file tests pass the
        /// registered id instead.
        /// </summary>
        private static CsisShipData Ship(int ruleCategory, int ruleEdition, string vesselId = "V1")
        {
            var sd = new CsisShipData(vesselId);
            sd.CVessel.mName = "Test vessel";
            sd.CVesselClassNotationsAttr.mRuleCategory = ruleCategory;
            sd.CVesselPrincipleDataAttr.mRuleEdition = ruleEdition;
            return sd;
        }

        /// <summary>
        /// This subclass only exposes the protected Arguments method, which writes the start-up
        /// file and returns its path.
        /// </summary>
        private class Prescriptive : CalcMELVENIXPrescriptive
        {
            public string WriteStartUp() { return Arguments(); }
        }

        [Fact]
        public void PrescriptiveCheckIsOfferedForMelvenixVesselsWithinItsEditions()
        {
            // Rule category 10 with edition 201301 is offered exactly one calculation, the
            // prescriptive check.
            Assert.Equal(new[] { CalcMELVENIXPrescriptive.NAME }, CalcLibrary.AvailableCalculationNames(Ship(10, 201301)).ToArray());
            // An earlier edition, 201212, gets nothing, so the check has a lower edition limit.
            Assert.Empty(CalcLibrary.AvailableCalculationNames(Ship(10, 201212)));
            // A vessel of another rule category gets nothing, even with a later edition.
            Assert.Empty(CalcLibrary.AvailableCalculationNames(Ship(30, 201501)));
            Assert.Equal(typeof(CalcMELVENIXPrescriptive), CalcLibrary.GetTypeFromName("MELVENIX Prescriptive"));
            // Name lookup is case-sensitive, so a name that differs only in letter case gives
            // null.
            Assert.Null(CalcLibrary.GetTypeFromName("melvenix prescriptive"));
        }

        [Fact]
        public void PrescriptiveStartUpFileCarriesFactorsAndTheVesselsRuleEdition()
        {
            // The ship file must exist under the vessel's default file name before the start-up
            // file is written, because the rule edition is taken from it.
            CsisShipData sd = Ship(10, 201507, _vesselId);
            string shipFile = CsisShipData.GetDefaultFileName(_vesselId);
            sd.WriteFile(shipFile);
            // ReadXml opens the name as a URI, where the backslash that HullPath ends a special
            // folder with is a separator; on Linux that is another path, so the file stands at both.
            sd.WriteFile(shipFile.Replace('\\', '/'));

            // XPos, ResultFile and f2b go into the start-up file, where f2b is written as a
            // context value.
            var calc = new Prescriptive { VesselId = _vesselId, XPos = "12000", ResultFile = "r.h5", f2b = 0.5 };
            string file = calc.WriteStartUp();
            try
            {
                string err;
                StartUpXML s = StartUpXML.ReadXML(file, out err);
                Dictionary<string, string> cmd = s.AppCommands.ToDictionary(c => c.command, c => c.attribute);
                Assert.Equal(HullPath.VesselDir(_vesselId), cmd["SpecialVesselFolder"]);
                Assert.Equal(@"Exported\CalculateMELVENIX_Prescriptive_Startup", cmd["RunService"]);
                // The double f2b = 0.5 is written as the text "0.5".
                Assert.Equal("0.5", cmd["AddContext(f2b, double)"]);
                Assert.Equal("False", cmd["AddContext(IsReanalysisWithMeasuredThicknesses,bool)"]);
                // The rev context value 201507 comes from the ship file's rule edition, not from
                // any property set on the calculation.
                Assert.Equal("201507", cmd["AddContext(rev, int)"]);
                Assert.Equal("12000", s.XPos);
                // No result value is set, so it reads back as 0.
                Assert.Equal(0, s.ResultValue);
            }
            finally
            {
                File.Delete(file);
            }
        }

        private class GalretoReport : ReportGALRETOPrescriptive
        {
            public string WriteStartUp() { return Arguments(); }
        }

        [Fact]
        public void ReportWithNoPositionReadyWritesAnEmptyFrameList()
        {
            var report = new GalretoReport { VesselId = _vesselId, XPosList = new List<string>(), ResultFile = "r.h5", ReportFile = "Report" };
            // The report returns its file path in double quotes, so the quotes are trimmed before
            // the file is opened.
            string file = report.WriteStartUp().Trim('"');
            try
            {
                string err;
                StartUpXML s = StartUpXML.ReadXML(file, out err);
                // An empty position list still writes the FrameNos command, with an empty
                // attribute.
                Assert.Equal("", s.AppCommands.Single(c => c.command == "AddContext(FrameNos,string[])").attribute);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void CanExecuteNamesTheFirstMissingRequirement()
        {
            var calc = new CalcMELVENIXPrescriptive { VesselId = _vesselId };
            // Execute checks its requirements first and returns false, naming the first missing
            // one, which is XPos.
            Assert.False(calc.Execute());
            Assert.Equal("Required parameter 'XPos' is undefined", calc.WhyCantExecute);

            calc.XPos = "1000";
            calc.ResultFile = "r.h5";
            // With the parameters set, the next check is for the executable, so parameters are
            // checked before it.
            Assert.False(calc.CanExecute());
            Assert.Equal("Executable not found.", calc.WhyCantExecute);
        }

        [Fact]
        public void SummaryListsOnlyRunsThatEnded()
        {
            string h5 = HullPath.DefaultH5ReportFile(_vesselId);
            Directory.CreateDirectory(Path.GetDirectoryName(h5));
            // Two runs are started and only the first gets an end entry.
            H5Utilities.WriteCalcSummaryStart(h5, _vesselId, "Fatigue", "1000");
            H5Utilities.WriteCalcSummaryStart(h5, _vesselId, "Fatigue", "2000");
            // The pause places the end entry at least a second after both start entries.
            Thread.Sleep(1100);
            H5Utilities.WriteCalcSummaryEnd(h5, _vesselId, "Fatigue", "1000");

            var summary = new H5Summary(_vesselId);
            // Both started runs are listed, whether they ended or not.
            Assert.Equal(2, summary.All.Count);
            // Only the run with an end entry counts as a valid result.
            H5SummaryRow done = summary.GetValidResults("Fatigue").Single();
            Assert.Equal("1000", done.XPos);
            H5SummaryRow open = summary.GetSummary("2000", "Fatigue");
            Assert.False(open.IsOK);
            // A run that started but never ended is reported as not OK, with this error text.
            Assert.Equal("Calculation has not completed properly.", open.Error);
            // A position and calculation pair that was never written gives null.
            Assert.Null(summary.GetSummary("", "ULS"));
        }

        [Fact]
        public void EntryArgumentsTakeGivenPropertiesBeforeDefaults()
        {
            // With no properties given, the single entry argument takes its default, an empty
            // string.
            Assert.Equal(new object[] { "" }, CalcCSRHFatigue.GetEntryTaskArgumentsFromProperties(new Dictionary<string, object>()).ToArray());
            var given = new Dictionary<string, object> { { "RelDispl", "Case2" }, { "Other", 1 } };
            // A given RelDispl value replaces the default, and keys that are not arguments are
            // ignored.
            Assert.Equal(new object[] { "Case2" }, CalcCSRHFatigue.GetEntryTaskArgumentsFromProperties(given).ToArray());

            var hog = new Dictionary<string, object> { { "ScalingFactor_Hog_M_w", 0.9 } };
            // Only the hogging factor is given, so 0.9 takes its position and the arguments on
            // either side keep their default 1.0.
            Assert.Equal(new object[] { 1.0, 0.9, 1.0 }, CalcGALRETO_Prescriptive.GetHullGirderStrengthArgumentsFromProperties(hog).ToArray());
        }

        [Fact]
        public void ResultDefinitionsAreOfferedOnlyForMelvenixVessels()
        {
            ResultDefinitionList all = ResultDefinitionList.DefaultList();
            Assert.Equal("DNVmax", all["MELVENIX Prescriptive"].Class);
            // A category 30 vessel gets no result definitions, while the unfiltered list has the
            // prescriptive entry.
            Assert.Empty(ResultDefinitionList.DefaultList(Ship(30, 201501)));
        }

        [Fact]
        public void OnlyStatusOneEightAndNineAreSuccess()
        {
            // The LOK status and status 9 are not errors.
            Assert.False(new CalcResultEvent((int)RTEventMessageType.LOK, "", new LMessage[0]).IsErrorStatus);
            Assert.False(new CalcResultEvent(9, "", new LMessage[0]).IsErrorStatus);
            // The LFail status and status 2 are errors.
            Assert.True(new CalcResultEvent((int)RTEventMessageType.LFail, "", new LMessage[0]).IsErrorStatus);
            Assert.True(new CalcResultEvent(2, "", new LMessage[0]).IsErrorStatus);
        }
    }
}
