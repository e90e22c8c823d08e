/*
 * Sets up a CSR Bulk cross-section calculation and records its start and end in the vessel's H5
 * report. Arguments makes sure the vessel's CrossSections activity folder exists, resolves the
 * cross-section file against it and adds optional fatigue and transverse-bulkhead commands. It
 * writes the startup file into that same folder and returns its path. OnHasStarted stores the
 * report path that OnHasEnded later needs, so the end summary is written only after a matching
 * start and only when the run succeeded. Both summaries use the same side-prefixed position code.
 */
using System;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    public class CalcCSR_Bulk : CalcBaseSectSca, ICalc
    {
        public const string NAME = "CSR Bulk";
        private string _startupXml = string.Empty;

        public CalcCSR_Bulk()
        {
            Name = NAME;
            ExecutionParameters.Add("VesselId", true, string.Empty); // identifies vessel directory
            ExecutionParameters.Add("XPos", true, string.Empty); // xposition
            ExecutionParameters.Add("CrossSectionXmlFile", true, string.Empty); // cross section document
            ExecutionParameters.Add("DoFatigue", false, "Include fatigue calculations.", false); // true= do fatigue, false= don't do fatigue (default)
            ExecutionParameters.Add("RelDispl", false, "Relative displacement set for fatigue.", string.Empty); // if fatigue=true, the name of the relative displacement (reload definition)
            // The initial value is null, meaning the position is not on a transverse bulkhead. The
            // setter below keeps the stored value either an enum or null.
            ExecutionParameters.Add("TrvUseSide", false, "'Aft' or 'Forward' if pos is on Trv.Bhd.", null); //Aft,Forward or Null (if not trv.bhd)
        }

        #region ExecutionParameters

        public string VesselId
        {
            get { return ExecutionParameters["VesselId"].Value as string; }
            set { ExecutionParameters["VesselId"].Value = value; }
        }

        public string XPos
        {
            get { return ExecutionParameters["XPos"].Value as string; }
            set { ExecutionParameters["XPos"].Value = value; }
        }

        public string CrossSectionXmlFile
        {
            get { return ExecutionParameters["CrossSectionXmlFile"].Value as string; }
            set { ExecutionParameters["CrossSectionXmlFile"].Value = value; }
        }

        public bool DoFatigue
        {
            get { return (bool)ExecutionParameters["DoFatigue"].Value; }
            set { ExecutionParameters["DoFatigue"].Value = value; }
        }

        public string RelDispl
        {
            get { return ExecutionParameters["RelDispl"].Value as string; }
            set { ExecutionParameters["RelDispl"].Value = value; }
        }

        public TransverseBulkheadSideType? TrvUseSide
        {
            // A non-null stored value is cast straight to the enum, so anything else stored under
            // this key makes the getter throw.
            get
            {
                object o = ExecutionParameters["TrvUseSide"].Value;
                if (o == null)
                    return null;
                return (TransverseBulkheadSideType)o;
            }
            set
            {
                // A nullable holding a value boxes to the enum and passes the test, while null
                // fails it and stores null. The effect is that the stored object is always the
                // enum or null.
                if (value is TransverseBulkheadSideType)
                    ExecutionParameters["TrvUseSide"].Value = value;
                else
                    ExecutionParameters["TrvUseSide"].Value = null;
            }
        }

        /// <summary>
        /// The two members map to the Tbhd command strings "Aftward" and "Forward" and to the H5
        /// position prefixes "Aft" and "Fwd".
        /// </summary>
        public enum TransverseBulkheadSideType
        {
            Aftward,
            Forward
        }

        #endregion


        protected override string Arguments()
        {
            // The folder is created when missing, because both the relative cross-section path and
            // the startup file are placed in it.
            var folder = new DirectoryInfo(LocalFileManager.GetLocalActivityFolder(VesselId, "CrossSections"));
            if (!folder.Exists)
                folder.Create();

            // The StartUpXML is built directly here rather than through a shared factory, so no
            // service, rulebase or result-file commands are added.
            var startUpXML = new StartUpXML(VesselId, XPos);
            // A rooted path is used unchanged, and a relative one such as sec120.xml becomes
            // <CrossSections folder>\sec120.xml. An empty name resolves to the folder itself.
            var xmlpath = Path.IsPathRooted(CrossSectionXmlFile) ? CrossSectionXmlFile : Path.Combine(folder.FullName, CrossSectionXmlFile);
            startUpXML.AddCommand("Calculate", xmlpath);
            startUpXML.AddCommand("CallingContext", CallingContext);
            // RelDispl is sent only when fatigue is on, and its initial empty string passes
            // through as an empty value.
            if (DoFatigue)
            {
                startUpXML.AddCommand("Fatigue", RelDispl);
            }
            // Without a side, no Tbhd command is written.
            if (TrvUseSide.HasValue)
            {
                switch (TrvUseSide.Value)
                {
                    case TransverseBulkheadSideType.Aftward:
                        startUpXML.AddCommand("Tbhd", "Aftward");
                        break;
                    case TransverseBulkheadSideType.Forward:
                        startUpXML.AddCommand("Tbhd", "Forward");
                        break;
                }
            }
            startUpXML.ResultValue = 0;
            startUpXML.ResultDescription = "No status is reported.";
            // Unlike the rule-service calculations, the startup file is written next to the cross
            // sections rather than in the temp folder.
            _startupXml = Path.Combine(folder.FullName, "StartUp" + Guid.NewGuid() + ".xml");
            startUpXML.WriteXML(_startupXml);

            if (!_startupXml.Contains(" "))
                return _startupXml;
            return "\"" + _startupXml + "\"";
        }

        /// <summary>
        /// Report path captured at start. It is null outside a run, which blocks OnHasEnded from
        /// writing.
        /// </summary>
        private string _h5file=null;

        protected override void OnHasStarted()
        {
            _h5file = HullPath.DefaultH5ReportFile(VesselId);
            H5Utilities.WriteCalcSummaryStart(_h5file, VesselId, NAME, xPosCodeInH5);
        }
        /// <summary>
        /// The end summary needs a successful run, a report path set by OnHasStarted and an
        /// existing file. The path is then cleared in every case, so a second end call writes
        /// nothing.
        /// </summary>
        protected override void OnHasEnded(bool ok)
        {
            if (ok && !String.IsNullOrEmpty(_h5file) && File.Exists(_h5file))
            {
                H5Utilities.WriteCalcSummaryEnd(_h5file, VesselId, NAME, xPosCodeInH5);
            }
            _h5file = null;
        }
        /// <summary>
        /// Position key used in both H5 summaries. XPos "120" gives "Aft120" for Aftward, "Fwd120"
        /// for Forward and "120" when no side is set.
        /// </summary>
        private string xPosCodeInH5
        {
            get
            {
                if (TrvUseSide.HasValue)
                {
                    switch (TrvUseSide.Value)
                    {
                        case TransverseBulkheadSideType.Aftward:
                            return "Aft" + XPos;
                        case TransverseBulkheadSideType.Forward:
                            return "Fwd" + XPos;
                    }
                }
                return XPos;
            }
        }

    }
}
