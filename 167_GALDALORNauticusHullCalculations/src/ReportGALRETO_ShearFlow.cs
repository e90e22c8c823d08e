/*
 * Sets up the GALRETO shear-flow report as a CalcBaseRuleService job. Unlike the other reports, it
 * also passes a cut-out switch and a corrosion percentage to the rule service. The constructors
 * seed all parameters, and the vessel constructor fills positions from PositionsReadyForReport.
 * Arguments serialises everything into a temp start-up XML file and returns its path. Ready
 * positions here are every distinct XPos in the summary table, with no check on calculation name
 * or timing.
 */
using GALDALOR.Nauticus.Hull.Basis;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    public class ReportGALRETO_ShearFlow : CalcBaseRuleService, ICalc, IReport, ITaskReport
    {
        public const string NAME = "GALRETO Shear Flow Report";
        private const string RULEBASE_PATH = "Rulebase\\GALRETO";
        private const string RUN_SERVICE = "Exported\\ReportGALRETO_ShearFlow_Startup";
        /// <summary>
        /// Holds the path of the start-up file most recently written by Arguments; each call
        /// replaces it.
        /// </summary>
        private string _startupXml = "";

        /// <summary>
        /// Adds all six parameter entries, then gives each a value, so the getters never see an
        /// entry that was never set: an empty list, an empty result file, the default report name,
        /// no cut-out and 0 percent corrosion.
        /// </summary>
        public ReportGALRETO_ShearFlow()
        {
            Name = NAME;
            ExecutionParameters.Add("VesselId", true, "", null);
            ExecutionParameters.Add("XPosList", true, "May be several position separated by ';'", null);
            ExecutionParameters.Add("ResultFile", true, "", null);
            ExecutionParameters.Add("ReportFile", true, "Full path to Word document to be generated.", null);
            ExecutionParameters.Add("CutOutSubtracted", true, "Set if cut out should be subtracted when calculating cross section properties", null);
            ExecutionParameters.Add("GlobalCorrosionFraction", true, "Set how much of corrosion that should be subtracted when calculating cross section properties. In percent, from 0 to 100", null);
            XPosList = new List<string>();
            ResultFile = "";
            ReportFile = "ReportShearFlow";

            CutOutSubtracted = false;
            // The int literal 0 goes through the double setter and is stored as 0.0, which the
            // getter's unboxing cast requires.
            GlobalCorrosionFraction = 0;
        }

        /// <summary>
        /// The corrosion argument is a percentage from 0 to 100, per the parameter description, and
        /// is stored as given without range checks.
        /// </summary>
        public ReportGALRETO_ShearFlow(string vesselId, bool cutOutSubtracted, double globalCorrosionFractionInPercent)
            : this()
        {
            VesselId = vesselId;
            ResultFile = HullPath.DefaultH5ReportFile(vesselId);
            ReportFile = "ReportShearFlow";
            // PositionsReadyForReport reads ResultFile, which is assigned above; the cut-out and
            // corrosion values set after it do not affect the position list.
            XPosList = PositionsReadyForReport();

            CutOutSubtracted = cutOutSubtracted;
            GlobalCorrosionFraction = globalCorrosionFractionInPercent;
        }

        #region Properties

        #region ICommonCalcProperties

        /// <summary>
        /// Each property is a typed view over one ExecutionParameters entry. Setting through these
        /// properties keeps the boxed types that the getters cast back to.
        /// </summary>
        public string VesselId
        {
            get
            {
                return (string)ExecutionParameters["VesselId"].Value;
            }
            set
            {
                ExecutionParameters["VesselId"].Value = value;
            }
        }

        /// <summary>
        /// Uses 'as', so a non-list value reads as null; the constructor starts it as an empty
        /// list.
        /// </summary>
        public List<string> XPosList
        {
            get
            {
                return ExecutionParameters["XPosList"].Value as List<string>;
            }
            set
            {
                ExecutionParameters["XPosList"].Value = value;
            }
        }

        public string ResultFile
        {
            get
            {
                return (string)ExecutionParameters["ResultFile"].Value;
            }
            set
            {
                ExecutionParameters["ResultFile"].Value = value;
            }
        }

        #endregion ICommonCalcProperties

        /// <summary>
        /// This holds either a rooted path or a name relative to the vessel's report folder;
        /// Arguments decides which.
        /// </summary>
        public string ReportFile
        {
            get
            {
                return (string)ExecutionParameters["ReportFile"].Value;
            }
            set
            {
                ExecutionParameters["ReportFile"].Value = value;
            }
        }

        /// <summary>
        /// The getter unboxes a bool, so the entry must hold a bool, which this setter guarantees.
        /// </summary>
        public bool CutOutSubtracted
        {
            get
            {
                return (bool)ExecutionParameters["CutOutSubtracted"].Value;
            }
            set
            {
                ExecutionParameters["CutOutSubtracted"].Value = value;
            }
        }

        /// <summary>
        /// The getter unboxes a double; an entry holding a boxed int or float would throw
        /// InvalidCastException when read.
        /// </summary>
        public double GlobalCorrosionFraction
        {
            get
            {
                return (double)ExecutionParameters["GlobalCorrosionFraction"].Value;
            }
            set
            {
                ExecutionParameters["GlobalCorrosionFraction"].Value = value;
            }
        }

        #endregion Properties

        /// <summary>
        /// Writes a new start-up XML file on every call and returns its path, quoted when it
        /// contains a space.
        /// </summary>
        protected override string Arguments()
        {
            StringBuilder sb = new StringBuilder();
            foreach (string line in XPosList)
            {
                sb.Append(";" + line);
            }
            // Removes the leading separator. An empty XPosList leaves the text empty.
            if (sb.Length > 0)
                sb.Remove(0, 1);
            // The joined positions are passed to the start-up header and again below as the
            // FrameNos context.
            StartUpXML sxml = NewStartUpXML(VesselId, sb.ToString());
            sxml.AddCommand("RulebasePath", RULEBASE_PATH);
            sxml.AddCommand("RunService", RUN_SERVICE);
            sxml.AddCommand("AddContext(FrameNos,string[])", sb.ToString());
            sxml.AddCommand("AddContext(ResultFile)", ResultFile);
            // A rooted ReportFile is used unchanged; "ReportShearFlow" is combined with
            // HullPath.ReportDir(VesselId).
            string reportPath = Path.IsPathRooted(ReportFile) ? ReportFile : Path.Combine(HullPath.ReportDir(VesselId), ReportFile);
            sxml.AddCommand("AddContext(ReportFile)", reportPath);

            // Invariant formatting keeps the text culture-independent: true gives "True", and 12.5
            // gives "12.5" even under a culture that writes "12,5".
            sxml.AddCommand("AddContext(cutOutSubtracted, bool)", CutOutSubtracted.ToString(CultureInfo.InvariantCulture));
            sxml.AddCommand("AddContext(globalCorrosionFraction, double)", GlobalCorrosionFraction.ToString(CultureInfo.InvariantCulture));

            sxml.ResultValue = 0;
            sxml.ResultDescription = "No status is reported.";
            // A GUID in the file name keeps repeated or overlapping runs from writing to the same
            // start-up file.
            _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + Guid.NewGuid().ToString() + ".xml");
            sxml.WriteXML(_startupXml);
            if (_startupXml.Contains(" "))
                return "\"" + _startupXml + "\"";
            return _startupXml;
        }

        #region IReport

        public IEnumerable<string> DependendentCalculations { get; private set; }

        public string DependendentAggregation { get; private set; }

        /// <summary>
        /// Takes every summary row regardless of Calculation or timing and keeps each XPos once, in
        /// first-seen order. Example: rows "12", "15", "12" give ["12", "15"]. If no table is
        /// returned, the list is empty.
        /// </summary>
        public List<string> PositionsReadyForReport()
        {
            List<string> positions = new List<string>();
            DataTable calcTable = H5Utilities.ReadCalcSummaryDataTable(ResultFile);
            if (calcTable != null)
            {
                foreach (DataRow row in calcTable.Select())
                {
                    string xpos = (string)row["XPos"];
                    if (!positions.Contains(xpos))
                    {
                        positions.Add(xpos);
                    }
                }
            }
            return positions;
        }
        #endregion IReport
    }
}
