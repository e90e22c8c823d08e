/*
 * Sets up a CSR Tank cross-section calculation and brackets each run with start and end summaries
 * in the vessel's H5 report. Arguments ensures the CrossSections activity folder exists, resolves
 * the cross-section file against it, writes a Guid-named startup file there and returns the path,
 * quoted when it contains a space. OnHasStarted saves the report path, which OnHasEnded requires
 * before it writes the end summary.
 */
using System;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    public class CalcCSR_Tank : CalcBaseSectSca, ICalc
    {
        public const string NAME = "CSR Tank";
        private string _startupXml = string.Empty;

        public CalcCSR_Tank()
        {
            Name = NAME;
            ExecutionParameters.Add("VesselId", true, string.Empty); // identifies vessel directory
            ExecutionParameters.Add("XPos", true, string.Empty); // xposition
            ExecutionParameters.Add("CrossSectionXmlFile", true, string.Empty); // cross section document
        }

        #region ExecutionParameters

        public string VesselId
        {
            get { return ExecutionParameters["VesselId"].Value as string; }
            set { ExecutionParameters["VesselId"].Value = value; }
        }

        public string XPos
        {
            // The XPos and CrossSectionXmlFile getters cast directly, so a non-string stored value
            // throws here, whereas VesselId uses as and yields null.
            get { return (string)ExecutionParameters["XPos"].Value; }
            set { ExecutionParameters["XPos"].Value = value; }
        }

        public string CrossSectionXmlFile
        {
            get { return (string)ExecutionParameters["CrossSectionXmlFile"].Value; }
            set { ExecutionParameters["CrossSectionXmlFile"].Value = value; }
        }

        #endregion


        protected override string Arguments()
        {
            // The folder is created when missing, since it holds both relative cross-section files
            // and the startup file.
            var folder = new DirectoryInfo(LocalFileManager.GetLocalActivityFolder(VesselId, "CrossSections"));
            if (!folder.Exists)
                folder.Create();

            var startUpXML = new StartUpXML(VesselId, XPos);
            // A rooted path is kept as is, and a relative name such as sec80.xml resolves to
            // <CrossSections folder>\sec80.xml.
            var xmlpath = Path.IsPathRooted(CrossSectionXmlFile) ? CrossSectionXmlFile : Path.Combine(folder.FullName, CrossSectionXmlFile);
            startUpXML.AddCommand("Calculate", xmlpath);
            startUpXML.AddCommand("CallingContext", CallingContext);
            startUpXML.ResultValue = 0;
            startUpXML.ResultDescription = "No status is reported.";
            // A fresh Guid per call keeps earlier startup files in the folder from being
            // overwritten.
            _startupXml = Path.Combine(folder.FullName, "StartUp" + Guid.NewGuid() + ".xml");
            startUpXML.WriteXML(_startupXml);

            if (!_startupXml.Contains(" "))
                return _startupXml;
            return "\"" + _startupXml + "\"";
        }

        /// <summary>
        /// Holds the report path between start and end; null means no start has been recorded.
        /// </summary>
        private string _h5file = null;

        protected override void OnHasStarted()
        {
            _h5file = HullPath.DefaultH5ReportFile(VesselId);
            H5Utilities.WriteCalcSummaryStart(_h5file, VesselId, NAME, XPos);
        }
        /// <summary>
        /// The end summary is written only for a successful run after a start whose report file
        /// still exists. The path is cleared afterwards so a repeated end writes nothing.
        /// </summary>
        protected override void OnHasEnded(bool ok)
        {
            if (ok && !String.IsNullOrEmpty(_h5file) && File.Exists(_h5file))
            {
                H5Utilities.WriteCalcSummaryEnd(_h5file, VesselId, NAME, XPos);
            }
            _h5file = null;
        }
    }
}
