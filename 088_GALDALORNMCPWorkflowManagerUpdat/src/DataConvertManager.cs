/*
 * Brings stored tool data up to the current file format by running an ordered chain of version
 * converters over an XmlDocument. InitConverter adds each converter step that is newer than the
 * version read from the calculation or file, in ascending order, and stamps the current version
 * into the document. ConvertXML then passes the document through each step's method for the named
 * tool, feeding each output into the next step. Convert writes the result back to the ICalculation
 * and saves it in the background. UpdateXmlDocument and DataConvert work on files, and DataConvert
 * first turns a legacy data set into the new XML and writes it only to an export path that does
 * not exist yet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using GALDALOR.NMCP.Common.Core;
using static GALDALOR.NMCP.WorkflowManager.BL.Utility;
using IDataConvertManager = GALDALOR.NMCP.WorkflowManager.BRUM.IDataConvertManager;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

namespace GALDALOR.NMCP.WorkflowManager.Update
{
    /// <summary>
    /// Every method returns its input as is; for torsional vibration the measurements document is
    /// not touched.
    /// </summary>
    public class DataConvertService9to10 : IDataConvertService
    {
        public XmlDocument ConvertGearRating(XmlDocument doc)
        {
            // This version needs no conversion.
            return doc;
        }

        public XmlDocument ConvertTorsionalVibration(XmlDocument oldDoc, XmlDocument docTVC)
        {
            // This version needs no conversion.
            return oldDoc;
        }

        public XmlDocument ConvertShaftAlignment(XmlDocument doc)
        {
            // This version needs no conversion.
            return doc;
        }

        public XmlDocument ConvertCrankShaftFatigue(XmlDocument doc)
        {
            // This version needs no conversion.
            return doc;
        }

        public XmlDocument ConvertShaftFatigue(XmlDocument doc)
        {
            // This version needs no conversion.
            return doc;
        }

        public XmlDocument ConvertPropellerBlade(XmlDocument doc)
        {
            // This version needs no conversion.
            return doc;
        }

        public XmlDocument ConvertControllablePitchMechanism(XmlDocument doc)
        {
            // This version needs no conversion.
            return doc;
        }
    }
    public class FiringFileStructure
    {
        public byte[] mFileBinearyNormalFiring { get; set; }
        public byte[] mFileBinearyMisfiring { get; set; }
    }

    public class DataConvertManager : IDataConvertManager
    {
        /// <summary>
        /// Converter steps in the order they run; filled once by InitConverter.
        /// </summary>
        private readonly List<IDataConvertService> _listConvert = new List<IDataConvertService>();
        /// <summary>
        /// The document being converted. It is null when the calculation provided no data stream,
        /// and ConvertXML replaces it with each step's result.
        /// </summary>
        private XmlDocument _doc = new XmlDocument();
        /// <summary>
        /// Measurements document for torsional vibration; it stays empty unless the three-argument
        /// constructor supplies one.
        /// </summary>
        private readonly XmlDocument _docTvc = new XmlDocument();
        private readonly ICalculation _calc;
        private readonly string _toolName;
        /// <summary>
        /// Version parts of the stored data, which decide the steps InitConverter adds. They stay 0
        /// unless a constructor sets them, and at 0 every step runs.
        /// </summary>
        private readonly int _mainVersion;
        private readonly int _minVersion;
        private readonly int _thirdVersion;

        public DataConvertManager(ICalculation calc)
        {
            _calc = calc;
            _mainVersion = calc.MainVersion;
            _minVersion = calc.MinVersion;
            _thirdVersion = VersionService.GetThirdVersion(calc.ToolVersion);
            _toolName = _calc.Tool;
            using (var stream = _calc.LoadDataToStream())
            {
                // A null stream leaves _doc null instead of an empty document.
                if (stream != null)
                    _doc.Load(stream);
                else
                    _doc = null;
            }

            InitConverter();
        }

        /// <summary>
        /// Runs only the 15.0.0 step on shaft alignment data, and only when that step is in the
        /// chain (stored versions up to 14.9). The step's return value is not kept, so what is
        /// saved is _doc as changed in place. ToolVersion is left as it was, unlike in Convert.
        /// </summary>
        public void ConvertShaftAlignmentToV15WithoutUpdatingVersion()
        {
            var converterV15 = _listConvert.FirstOrDefault(c => c is DataConvertService15_0_0);
            if (converterV15 != null && _toolName == "Shaft Alignment")
            {
                converterV15.ConvertShaftAlignment(_doc);
                if (_doc != null)
                    using (var ms = new MemoryStream())
                    {
                        _doc.Save(ms);
                        _calc.SaveDataFromStream(ms);
                    }
                BackgroundSaving.Save("Set default value for DiameterInnerFwd", _calc); // Save automatically
            }
        }

        /// <summary>
        /// Each test adds one step when the stored version is older than that step's target, so a
        /// file runs every later step. Example: version 14.3.x adds 14_4, 14_5, 14_7_2, 14_8,
        /// 15_0_0 and 16_1_0. New steps must be appended in ascending order because ConvertXML runs
        /// them in list order.
        /// </summary>
        private void InitConverter()
        {
            if (_mainVersion <= 8)
                _listConvert.Add(new DataConvertService8to9());
            if (_mainVersion <= 9)
                _listConvert.Add(new DataConvertService9to10());
            if (_mainVersion <= 10)
                _listConvert.Add(new DataConvertService10to11());
            if (_mainVersion < 11 || (_mainVersion == 11 && _minVersion <= 2))
                _listConvert.Add(new DataConvertService11_3());
            if (_mainVersion < 12) // 11.3 -> 12
                _listConvert.Add(new DataConvertService12());
            if (_mainVersion < 12 || (_mainVersion == 12 && _minVersion <= 1)) // 12 -> 12.1
                _listConvert.Add(new DataConvertService12_2());
            if (_mainVersion < 12 || (_mainVersion == 12 && _minVersion <= 2)) // 12.1 -> 12.2
                _listConvert.Add(new DataConvertService12_3());
            if (_mainVersion < 14) // 12.2 -> 14.1
                _listConvert.Add(new DataConvertService14_1());
            if (_mainVersion < 14 || (_mainVersion == 14 && _minVersion <= 2)) // 14.1 -> 14.3
                _listConvert.Add(new DataConvertService14_3());
            if (_mainVersion < 14 || (_mainVersion == 14 && _minVersion <= 3)) // 14.3 -> 14.4
                _listConvert.Add(new DataConvertService14_4());
            if (_mainVersion < 14 || (_mainVersion == 14 && _minVersion <= 4)) // 14.4 -> 14.5
                _listConvert.Add(new DataConvertService14_5());
            // When the main version is 14, the third part is only checked for minor version 7, so
            // every file older than 14.7.2 runs this step.
            if (_mainVersion < 14 || (_mainVersion == 14 && (_minVersion < 7 || (_minVersion == 7 && _thirdVersion <= 1)))) // 14.7.0 -> 14.7.2
                _listConvert.Add(new DataConvertService14_7_2());
            if (_mainVersion < 14 || (_mainVersion == 14 && _minVersion < 8)) // 14.7.2 -> 14.8
                _listConvert.Add(new DataConvertService14_8());
            if (_mainVersion < 14 || (_mainVersion == 14 && _minVersion <= 9)) // 14.8 -> 15.0
                _listConvert.Add(new DataConvertService15_0_0());
            if (_mainVersion < 16 || (_mainVersion == 16 && _minVersion <= 0))// 15.0 -> 16.1
                _listConvert.Add(new DataConvertService16_1_0());
            // The current version is written into _doc here, during construction and before any
            // step has run.
            UpdateContentVersion(VersionService.GetVersionInfo());
        }

        public DataConvertManager(XmlDocument doc, string toolName, bool resetVersion = false)
        {
            // Without resetVersion the version fields stay 0, so every step from 8-to-9 onward is
            // added; with it, the version is read from the document itself.
            if (resetVersion)
            {
                var version = VersionService.GetVersionFromModelFile(doc);
                _mainVersion = VersionService.GetMainVersion(version);
                _minVersion = VersionService.GetMinorVersion(version);
                _thirdVersion = VersionService.GetThirdVersion(version);
            }
            _doc = doc;
            _toolName = toolName;
            InitConverter();
        }

        /// <summary>
        /// Reads the file, takes its version from the document and returns the converted document;
        /// the file on disk is not rewritten.
        /// </summary>
        public static XmlDocument UpdateXmlDocument(string filePath, string toolName = "Shaft Alignment")
        {
            XmlDocument doc = null;
            using (var reader = new StreamReader(filePath))
            {
                var xmldoc = new XmlDocument();
                xmldoc.Load(reader);
                var converter = new DataConvertManager(xmldoc, toolName, true);
                doc = converter.ConvertXML();
            }
            return doc;
        }

        /// <summary>
        /// Init Torsional Vibration converter, must init doc and docTVC
        /// </summary>
        /// <param name="doc">Torional Vibration Calculation document</param>
        /// <param name="docTVC">Torsional Vibration Measurements document</param>
        /// <param name="toolName"></param>
        public DataConvertManager(XmlDocument doc, XmlDocument docTVC, string toolName)
        {
            // The version fields are not set here, so all steps are added, as for a version-0
            // file.
            _doc = doc;
            _docTvc = docTVC;
            _toolName = toolName;
            InitConverter();
        }

        /// <summary>
        /// Only usable on an instance built from an ICalculation, since it writes back through
        /// _calc. It saves the converted document, records the current tool version and triggers a
        /// background save.
        /// </summary>
        public void Convert()
        {
            ConvertXML();
            if (_doc != null)
                using (var ms = new MemoryStream())
                {
                    _doc.Save(ms);
                    _calc.SaveDataFromStream(ms);
                }
            _calc.ToolVersion = VersionService.GetVersionInfo();
            BackgroundSaving.Save("Upgrade calculation", _calc); // Save automatically
        }

        public XmlDocument ConvertXML()
        {
            // The tool name must match one of the listed names exactly; any other name leaves the
            // document unchanged.
            foreach (var c in _listConvert)
            {
                if (_toolName == "Gear Rating")
                    _doc = c.ConvertGearRating(_doc);
                else if (_toolName == "Torsional Vibrations")
                    _doc = c.ConvertTorsionalVibration(_doc, _docTvc);
                else if (_toolName == "Shaft Alignment")
                    _doc = c.ConvertShaftAlignment(_doc);
                else if (_toolName == "Crankshaft Fatigue")
                    _doc = c.ConvertCrankShaftFatigue(_doc);
                else if (_toolName == "Shaft Fatigue")
                    _doc = c.ConvertShaftFatigue(_doc);
                else if (_toolName == "Propeller Blade")
                    _doc = c.ConvertPropellerBlade(_doc);
                else if (_toolName == "Controllable Pitch Mechanism")
                    _doc = c.ConvertControllablePitchMechanism(_doc);
            }

            return _doc;
        }

        /// <summary>
        /// Convert data for NMCP tool data set.
        /// </summary>
        /// <param name="fixpid">NMCP tool name</param>
        /// <param name="file">File name with full path (data set file name for shaft alignment)</param>
        /// <param name="exportFile">XML file name with full path (for import to the new framework data set)</param>
        /// <param name="notSuccessful">List of file or string for not successful conversion</param>
        /// <param name="convertedFileExist">If the exported file has exist then true (should overwrite it)</param>
        /// <returns>True if conversion has successful</returns>
        public static bool DataConvert(string fixpid, string file, string exportFile, List<string> notSuccessful,
            ref bool convertedFileExist)
        {
            // An unknown fixpid reaches the end with newDoc null and returns true without writing
            // anything.
            var successful = true;
            var doc = new XmlDocument();
            XmlDocument newDoc = null;
            // For shaft alignment, file only supplies the folder and base name; project
            // information comes from the sibling .xml file and the model from the sibling .mod
            // file.
            if (fixpid == "Shaft Alignment")
            {
                // Shaft alignment need to read project information from xml file. 
                var dir = Path.GetDirectoryName(file);
                var fileName = Path.GetFileNameWithoutExtension(file);
                // Fields missing from the project file default to a single space, and the date
                // defaults to the current time as text.
                string projId = " ", projName = " ", respPer = string.Empty, dateTime;
                // Get project information from XML file
                dateTime = DateTime.Now.ToString();
                try
                {
                    var content = File.ReadAllText(dir + @"\" + fileName + ".xml");
                    doc.LoadXml(content);
                    var project = (XmlElement)doc.SelectSingleNode("Project");
                    if (project != null)
                    {
                        var projInfo = (XmlElement)project.SelectSingleNode("ProjectInfo");
                        if (projInfo != null)
                        {
                            var projRefXmlElement = (XmlElement)projInfo.SelectSingleNode("ProjectReference");
                            var projNameXmlElement = (XmlElement)projInfo.SelectSingleNode("ProjectName");
                            var respPerXmlElement = (XmlElement)projInfo.SelectSingleNode("RespPerson");
                            var dateTimeXmlElement = (XmlElement)projInfo.SelectSingleNode("Date");

                            projId = projRefXmlElement != null ? projRefXmlElement.InnerText : " ";
                            projName = projNameXmlElement != null ? projNameXmlElement.InnerText : " ";
                            respPer = respPerXmlElement != null ? respPerXmlElement.InnerText : " ";
                            dateTime = dateTimeXmlElement != null ? dateTimeXmlElement.InnerText : DateTime.Now.ToString();
                        }
                    }
                }
                catch (Exception)
                {
                    // ignored it, because not all data sets have a matching project information file.
                }
                try
                {
                    // doc is reused, and LoadXml replaces the project content with the model
                    // before conversion.
                    var content = File.ReadAllText(dir + @"\" + fileName + ".mod");
                    doc.LoadXml(content);
                    bool bTiltAsPrimaryInput;
                    IList<string> tempMissingDatasetElements;

                    // The legacy model is first turned into new-format XML, then the chain runs on
                    // it; since no version is given, every step applies.
                    newDoc = DataConvertService.ConvertShaftAlignment(doc, projName, projId, respPer, dateTime, out bTiltAsPrimaryInput, out tempMissingDatasetElements);
                    var converter = new DataConvertManager(newDoc, "Shaft Alignment");
                    newDoc = converter.ConvertXML();
                }
                catch (Exception)
                {
                    notSuccessful.Add(dir + @"\" + fileName + ".mod");
                    successful = false;
                }
            }
            else if (fixpid == "Gear Faceload Distribution")
            {
                // Gear faceload distribution only gets the legacy conversion, with no version
                // chain.
                try
                {
                    doc.Load(file);
                    newDoc = DataConvertService.ConvertGearFaceloadDistribution(doc);
                }
                catch (Exception)
                {
                    notSuccessful.Add("Gear Faceload Distribution");
                    successful = false;
                }
            }
            else if (fixpid == "Gear Rating")
            {
                try
                {
                    doc.Load(file);
                    newDoc = DataConvertService.ConvertGearRating(doc);
                    var converter = new DataConvertManager(newDoc, "Gear Rating");
                    newDoc = converter.ConvertXML();
                }
                catch (Exception)
                {
                    notSuccessful.Add("Gear Rating");
                    successful = false;
                }
            }
            else if (fixpid == "Torsional Vibrations")
            {
                try
                {
                    // The calculation document is read from file plus .dataset, while file itself
                    // holds the measurements.
                    doc.Load(file + ".dataset");
                    var docTvc = new XmlDocument();
                    docTvc.Load(file);
                    var converter = new DataConvertManager(doc, docTvc, "Torsional Vibrations");
                    newDoc = converter.ConvertXML();
                }
                catch (Exception)
                {
                    notSuccessful.Add("Torsional Vibrations");
                    successful = false;
                }
            }
            else if (fixpid == "Shaft Fatigue")
            {
                // Shaft fatigue is always reported as not converted.
                notSuccessful.Add("Shaft Fatigue");
                successful = false;
            }

            if (newDoc != null)
            {
                // An existing export file is never overwritten. The flag is set and false is
                // returned without adding to notSuccessful, even after a successful conversion.
                if (File.Exists(exportFile))
                {
                    convertedFileExist = true;
                    return false;
                }
                try
                {
                    newDoc.Save(exportFile);
                }
                catch (Exception ex)
                {
                    notSuccessful.Add(ex.Message);
                    successful = false;
                }
            }
            return successful;
        }

        /// <summary>
        /// Updates the version information in the document.
        /// </summary>
        /// <param name="version"></param>
        private void UpdateContentVersion(string version)
        {
            // Any failure, such as a missing version node, is swallowed, so the document stays as
            // it was and construction continues.
            try
            {
                VersionService.UpdateVersionInfo(_doc, version);
            }
            catch (System.Xml.XPath.XPathException)
            {
                // cannot find node, do nothing
            }
            catch (Exception)
            {
                // ignore if any other exception
            }
        }
    }
}
