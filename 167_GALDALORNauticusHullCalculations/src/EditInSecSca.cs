/*
 * Prepares a session that opens a cross-section XML file for editing. Arguments makes sure the
 * vessel's CrossSections activity folder exists and resolves the requested file against it. It
 * then writes a startup XML with an OpenXML command into that same folder and returns the startup
 * file's path, quoted when it holds a space. The start and end hooks are overridden with empty
 * bodies.
 */
using GALDALOR.Nauticus.Hull.Basis;
using System.IO;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    public class EditInSecSca : CalcBaseSectSca, ICalc
    {
        public const string NAME = "Edit in SecSca";
        private string _startupXml = "";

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

        public string XPos
        {
            get
            {
                return (string)ExecutionParameters["XPos"].Value;
            }

            set
            {
                ExecutionParameters["XPos"].Value = value;
            }
        }

        public string CrossSectionXmlFile
        {
            get
            {
                return (string)ExecutionParameters["CrossSectionXmlFile"].Value;
            }

            set
            {
                ExecutionParameters["CrossSectionXmlFile"].Value = value;
            }
        }

        public EditInSecSca() : base()
        {
            Name = NAME;
            ExecutionParameters.Add("VesselId", true, "", null);
            ExecutionParameters.Add("XPos", true, "", null);
            ExecutionParameters.Add("CrossSectionXmlFile", true, "", null);
        }

        protected override string Arguments()
        {
            // The folder is created on demand, because both a relative cross-section file and the
            // startup file below are placed in it.
            var dir = new DirectoryInfo(LocalFileManager.GetLocalActivityFolder(VesselId, "CrossSections"));
            if (!dir.Exists)
            {
                dir.Create();
            }

            // Built with the constructor directly rather than through NewStartUpXML, and given no
            // RunService or RulebasePath command.
            StartUpXML xml = new StartUpXML(VesselId, XPos);

            string openXmlFile;
            // A rooted path is used as given; a relative name is taken as inside the CrossSections
            // folder, so "frame12.xml" becomes <folder>\frame12.xml.
            if (Path.IsPathRooted(CrossSectionXmlFile))
            {
                openXmlFile = CrossSectionXmlFile;
            }
            else
            {
                openXmlFile = Path.Combine(dir.FullName, CrossSectionXmlFile);
            }

            xml.AddCommand("OpenXML", openXmlFile);
            xml.AddCommand("CallingContext", CallingContext);
            xml.ResultValue = 0;
            xml.ResultDescription = "No status is reported.";
            // Unlike the rule service calculations, this startup file goes into the activity
            // folder rather than the temp folder.
            _startupXml = Path.Combine(dir.FullName, "StartUp" + System.Guid.NewGuid().ToString() + ".xml");
            xml.WriteXML(_startupXml);
            if (!_startupXml.Contains(" "))
                return _startupXml;
            else
                return "\"" + _startupXml + "\"";
        }

        /// <summary>
        /// Neither hook calls its base version, so no base start or end handling runs for this
        /// calculation.
        /// </summary>
        protected override void OnHasStarted()
        {
        }

        protected override void OnHasEnded(bool ok)
        {
        }
    }
}
