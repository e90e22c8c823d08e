/*
 * Wraps a workflow calculation backed either by a live ITask from the BRUM layer or by an
 * XmlElement, and exposes its metadata, lock state, history and input-file attachments through one
 * set of properties. Most metadata is packed into positional slots of plain task strings: Details
 * parses and rewrites the task Description, Details2 the task Number and LockDetails the
 * implemented task's Comment, so each setter reads the current string, changes one slot and saves
 * it back. Metadata setters end by stamping LastModified, which in task mode also records who made
 * the change. Activate writes input files to temporary folders, returns the paths to watch and may
 * start the external tool. UpdateAttachment, SaveDataFromStream and ReplaceFile bring edited files
 * back into attachments.
 */
using System;
using GALDALOR.BRIX.BRUM;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Data;
using System.Collections.Generic;
using GALDALOR.BRIX.Basis;
using System.Linq;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    /// <summary>
    /// Most members try the task first, then the XML element, and then fall back to an empty or
    /// default value, so an instance built with neither acts as an empty calculation for those
    /// members. Members that use _calculation directly, such as History, Description and the
    /// attachment editors, assume the task-backed form.
    /// </summary>
    public class Calculation : BiznissObject
    {
        /// <summary>
        /// _tracePrefix and _traceSwitch are passed to BxLog when ReplaceFile logs a failure.
        /// </summary>
        private const string _tracePrefix = "GALDALOR.NMCP.WorkflowManager.BL.Calculation";
        private static readonly TraceSwitch _traceSwitch = new TraceSwitch("GALDALOR.NMCP.WorkflowManager.BL", "Client facade tracing for GALDALOR components");
        /// <summary>
        /// Upper bound on child elements kept under Calc by the History setter, which drops the
        /// oldest first, so adding an eleventh entry removes the first.
        /// </summary>
        private const int max_calculation_history_count = 10;
        /// <summary>
        /// Exactly one of _calculation and _xml is set, by the matching constructor, and neither is
        /// reassigned afterwards.
        /// </summary>
        private readonly ITask _calculation;
        private readonly XmlElement _xml;

        /// <summary>
        /// Held only in this object: it is never written to the task or the XML element, and
        /// setting it does not touch LastModified.
        /// </summary>
        public string ProjectName
        {
            get { return _projectName; }
            set { _projectName = value; }
        }
        private string _projectName = "";

        /// <summary>
        /// Activate names the Nauticus input file NauticusCalc_ plus the OID plus .xml in the temp
        /// folder and clears files matching NauticusCalc*.xml there. SaveDataFromStream names a new
        /// attachment the same way, so FindAttachment can later match the file by name.
        /// </summary>
        public const string _nauticusCalculationPrefix = "NauticusCalc_";

        /// <summary>
        /// The constructor chosen fixes the backing store: the ITask form reads and writes the
        /// task, and the XmlElement form reads and writes attributes on that element.
        /// </summary>
        public Calculation(ITask task) { _calculation = task; }
        public Calculation(XmlElement xml) { _xml = xml; }

        /// <summary>
        /// In XML mode the Oid attribute must hold a Guid string. With neither backing, the result
        /// is Guid.Empty.
        /// </summary>
        public Guid OID
        {
            get
            {
                if (_calculation != null)
                    return _calculation.Oid;
                if (_xml != null)
                    return new Guid(_xml.GetAttribute("Oid"));
                return Guid.Empty;
            }
        }

        public string CalculationName
        {
            get
            {
                if (_calculation != null)
                    return _calculation.Name ?? "";
                if (_xml != null)
                    return _xml.GetAttribute("Name");
                return "";
            }
            // Every metadata setter ends by assigning LastModified, so a rename also updates the
            // modification time and, for a task, the stored modifier.
            set
            {
                if (_calculation != null)
                    _calculation.Name = value;
                else if (_xml != null)
                    _xml.SetAttribute("Name", value);
                LastModified = DateTime.Now;
            }
        }

        /// <summary>
        /// Built from slots 0 to 2 of the packed Description fields. It is null only when the
        /// object has neither backing.
        /// </summary>
        public DesignCode RuleEdition
        {
            get
            {
                Details details = null;

                if (_calculation != null)
                    details = new Details(_calculation);
                else if (_xml != null)
                    details = new Details(_xml);

                return details != null ? new DesignCode(details.Society, details.Chapter, details.Version) : null;
            }
            // The setter dereferences value, so value must not be null when a backing exists. It
            // writes all three slots and saves once, leaving the other Description slots as they
            // were.
            set
            {
                Details details = null;

                if (_calculation != null)
                    details = new Details(_calculation);
                else if (_xml != null)
                    details = new Details(_xml);

                if (details != null)
                {
                    details.Society = value.Society;
                    details.Chapter = value.Chapter;
                    details.Version = value.Version;
                    details.Save();
                }
                LastModified = DateTime.Now;
            }
        }

        /// <summary>
        /// In task mode the time lives in ProposedTask.ProposedOn. In XML mode it is parsed from
        /// the LastModified attribute that the setter writes with ToString. With no backing, the
        /// current time is returned.
        /// </summary>
        public DateTime LastModified
        {
            get
            {
                if (_calculation != null)
                {
                    return _calculation.ProposedTask.ProposedOn;
                }
                if (_xml != null)
                    return DateTime.Parse(_xml.GetAttribute("LastModified"));
                return DateTime.Now;
            }
            set
            {
                if (_calculation != null)
                {
                    _calculation.ProposedTask.ProposedOn = value;
                    // Each change of the time also rewrites slot 1 of the packed Number field.
                    // ImportedBy wins when it is set; otherwise the Windows user name is used, so
                    // an imported calculation keeps its importer as modifier.
                    var details2 = new Details2(_calculation) { ModifiedBy = string.IsNullOrEmpty(ImportedBy) ? Environment.UserName : ImportedBy };
                    details2.Save();
                }
                else if (_xml != null)
                    _xml.SetAttribute("LastModified", value.ToString());
            }
        }

        /// <summary>
        /// Scans every attachment for the latest CreatedOn. The fixed early start value comes back
        /// when there are no attachments or none is later. This needs the task-backed form.
        /// </summary>
        private DateTime GetLastModifiedDateForAttachments()
        {
            DateTime maxDateForAttachments = new DateTime(2000, 1, 1); // initialize value to old date
            foreach (GALDALOR.BRIX.BRUM.Attachment attachment in _calculation.Attachments)
            {
                if (attachment.CreatedOn > maxDateForAttachments)
                {
                    maxDateForAttachments = attachment.CreatedOn;
                }
            }

            return maxDateForAttachments;
        }

        /// <summary>
        /// Looks up the signature stored in slot 1 of the Number field. When no employee matches, a
        /// new Employee is built from that string, so callers still get an object. XML-backed
        /// objects return null.
        /// </summary>
        public Employee ModifiedBy
        {
            get
            {
                if (_calculation != null)
                {
                    var details2 = new Details2(_calculation);
                    var emp = Employee.Find(details2.ModifiedBy) ?? new Employee(details2.ModifiedBy);
                    return emp;
                }
                return null;
            }
        }

        /// <summary>
        /// If imported then preserve person who imported the calculation
        /// </summary>
        public string ImportedBy {  get; set; }
        /// <summary>
        /// return last modification by element containing alis or signature
        /// If imported then preserve person who imported the calculation
        /// </summary>
        public string ModifiedBySignature
        {
            // Returns the raw stored signature, not an Employee. In XML mode it reads its own
            // ModifiedBySignature attribute, which the LastModified setter does not write.
            get
            {
                if (_calculation != null)
                {
                    var details2 = new Details2(_calculation);
                    return details2.ModifiedBy;
                }
                if (_xml != null) return _xml.GetAttribute("ModifiedBySignature");
                return "";
            }
        }

        /// <summary>
        /// Slot 5 of the packed Description. ExportToFolder copies this value into the
        /// ProjectReference element of the exported file.
        /// </summary>
        public string ProductName
        {
            get
            {
                if (_calculation != null)
                {
                    var details = new Details(_calculation);
                    return details.ProductName;
                }
                if (_xml != null) return _xml.GetAttribute("ProductName");
                return "";
            }
            set
            {
                if (_calculation != null)
                {
                    var details = new Details(_calculation) { ProductName = value };
                    details.Save();
                }
                else if (_xml != null)
                    _xml.SetAttribute("ProductName", value);
                LastModified = DateTime.Now;
            }
        }

        /// <summary>
        /// Stored on ProposedTask.Comment, apart from the lock data, which the lock properties keep
        /// on ImplementedTask.Comment.
        /// </summary>
        public string Comments
        {
            get
            {
                if (_calculation != null) return _calculation.ProposedTask.Comment;
                if (_xml != null) return _xml.GetAttribute("Comments");
                return "";
            }
            set
            {
                if (_calculation != null)
                    _calculation.ProposedTask.Comment = value;
                else if (_xml != null)
                    _xml.SetAttribute("Comments", value);
                LastModified = DateTime.Now;
            }
        }

        /// <summary>
        /// Kept only in memory and never written to the task or the XML element.
        /// </summary>
        public System.Drawing.Icon CalculationIcon { get; set; }

        /// <summary>
        /// Reloads the task and then its attachment collection, so later reads of BRUMAttachment
        /// and Attachments see stored changes. A NullReferenceException, which an XML-backed object
        /// raises at once because _calculation is null, ends the refresh without effect.
        /// </summary>
        public void Refresh()
        {
            try
            {
                _calculation.Refresh();
                if (_calculation.Attachments != null)
                    _calculation.Attachments.Refresh();
            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Returns null when the object is XML-backed or the task has no attachments. It indexes
        /// Data.Items, while Attachments and both FindAttachment helpers enumerate Data.Values.
        /// </summary>
        private GALDALOR.BRIX.BRUM.Attachment BRUMAttachment
        {
            get
            {
                if (_calculation != null && _calculation.Attachments != null &&
                    _calculation.Attachments.Data != null && _calculation.Attachments.Data.Items.Count > 0)
                {
                    //There should be a way to specify which attachment to use. For now (or forever?) we choose the last attachment.
                    return _calculation.Attachments.Data.Items[_calculation.Attachments.Data.Items.Count - 1];
                }

                return null;
            }
        }

        /// <summary>
        /// Builds a new list of wrappers on each call, so adding to the returned list does not add
        /// to the calculation. The result is empty rather than null when nothing is found.
        /// </summary>
        public List<Attachment> Attachments
        {
            get
            {
                var attachments = new List<Attachment>();
                if (_calculation != null)
                {
                    if (_calculation.Attachments != null && _calculation.Attachments.Data != null && _calculation.Attachments.Data.Values != null)
                    {
                        foreach (GALDALOR.BRIX.BRUM.Attachment attachment in _calculation.Attachments.Data.Values)
                            attachments.Add(new Attachment(attachment));
                    }
                }
                else if (_xml != null)
                {
                    // SelectNodes with a bare name matches only direct children named Attachment.
                    var list = _xml.SelectNodes("Attachment");
                    if (list != null) foreach (XmlElement element in list)
                            attachments.Add(new Attachment(element));
                }
                return attachments;
            }
        }

        /// <summary>
        /// export input file(s) to specified folder
        /// </summary>
        /// <param name="folderName"></param>
        /// <returns></returns>
        public bool ExportToFolder(string folderName, string fileName, out string message)
        {
            bool success=false;
            message = "";
            // Read once, so the count check and the loop work on the same list.
            var attachments = Attachments;

            // With an empty fileName each attachment is written under its own name; an explicit
            // fileName is used for every attachment. Only the file named by fileName, the first
            // attachment's name when none is given, gets the ProjectReference.
            if (attachments.Count > 0)
            {
                try
                {
                    // write to xml to align project ref with production name
                    string givenName = fileName;
                    // With fileName empty and attachments a.xml and b.dat, both are written under
                    // their own names and fileName becomes a.xml, so a.xml gets the
                    // ProjectReference. With fileName x.xml, both are written to x.xml and the
                    // second write replaces the first.
                    foreach (var attachment in attachments)
                    {
                        string targetName = string.IsNullOrEmpty(givenName) ? attachment.FileName : givenName;
                        if (string.IsNullOrEmpty(fileName))
                            fileName = targetName;
                        // The text returned by Utilities.WriteAllBytes is appended to message,
                        // followed by the target name and a line break, so on success message
                        // holds one entry per attachment.
                        message += Utilities.WriteAllBytes(Path.Combine(folderName, targetName), attachment.Data);
                        message += targetName + "\r\n";
                        success = true;
                    }
                    // workflow20120925 make absolutely sure that the file name is the same as it now resides under
                    string doc = Path.Combine(folderName, fileName);
                    XmlDocument myDoc = new XmlDocument();
                    myDoc.Load(doc);
                    if (myDoc.DocumentElement.GetElementsByTagName("ProjectReference").Count > 0)
                        myDoc.DocumentElement.GetElementsByTagName("ProjectReference")[0].InnerText = ProductName;
                    else
                    {
                        XmlElement el = myDoc.CreateElement("ProjectReference");
                        el.InnerText = ProductName;
                        // With no ProjectReference present, a new one goes directly after the
                        // root's first child; if the root has no children, InsertAfter with a null
                        // reference places it first.
                        myDoc.DocumentElement.InsertAfter(el, myDoc.DocumentElement.FirstChild);
                    }
                    myDoc.Save(doc);
                }
                catch (Exception ex)
                {
                    message = ex.Message;
                    success = false;
                }
            }
            else
                message = ToolType == ToolType.Nauticus ?"Empty/new Nauticus calculation, nothing to export" : "No input file(s) to export.";
            return success;
        }

        /// <summary>
        /// Raw access to the task Description, the same string Details splits into six packed
        /// fields, so assigning it replaces all of them at once. This needs the task-backed form.
        /// </summary>
        public string Description
        {
            get { return _calculation.Description; }
            set { _calculation.Description = value; }
        }

        /// <summary>
        /// For a saved task, the getter runs NMWM_CalculationLockedBy, uppercases the lock string,
        /// caches it in ImplementedTask.Comment and returns slot 2. New tasks, a database NULL and
        /// any exception all yield an empty string.
        /// </summary>
        public string OfflineBy
        {
            get
            {
                try
                {
                    if (!_calculation.IsNew)
                    {
                        using (IDbConnection con = _bt.UnitOfWork.MapperRegistry.GetDbConnection())
                        using (IDataReader dr = _bt.UnitOfWork.GetReader(con, "NMWM_CalculationLockedBy", _calculation.Oid))
                        {
                            dr.Read();
                            if (!dr.IsDBNull(0))
                            {
                                string data = dr.GetString(0).ToUpper();
                                _calculation.ImplementedTask.Comment = data;
                                var ld = new LockDetails(data);
                                return ld.OfflineBy;
                            }
                        }
                    }
                }
                catch { }
                return "";
            }
            set
            {
                try
                {
                    // The setter edits the cached Comment rather than rereading the database, so
                    // reading any of OfflineBy, OpenedBy or LockedBy first brings the other two
                    // slots up to date. The packed string goes back through NMWM_LockCalculation
                    // only for saved tasks; new tasks keep it on the task alone.
                    var ld = new LockDetails(_calculation.ImplementedTask.Comment);
                    ld.OfflineBy = value;
                    _calculation.ImplementedTask.Comment = ld.GetData();
                    if (!_calculation.IsNew)
                    {
                        _bt.UnitOfWork.ExecuteNonQuery("NMWM_LockCalculation", _calculation.Oid, _calculation.ImplementedTask.Comment);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Slot 0 of the packed Number field, which StatusShortName maps to a two-letter code.
        /// </summary>
        public string Status
        {
            get
            {
                if (_calculation != null)
                {
                    var details2 = new Details2(_calculation);
                    return details2.Status;
                }
                if (_xml != null)
                    return _xml.GetAttribute("Status");
                return "";
            }
            set
            {
                if (_calculation != null)
                {
                    var details2 = new Details2(_calculation) { Status = value };
                    details2.Save();
                }
                else if (_xml != null)
                    _xml.SetAttribute("Status", value);
                LastModified = DateTime.Now;
            }
        }

        public string StatusShortName
        {
            get
            {
                string status = Status;
                string shortName = "";
                // Matching is exact and case-sensitive. For example, Not OK gives XX, while ok,
                // any unknown text or an empty status gives an empty string.
                switch (status)
                {
                    case "Commented":
                        shortName = "CO";
                        break;
                    case "Draft":
                        shortName = "DR";
                        break;
                    case "Not Applicable":
                        shortName = "NA";
                        break;
                    case "Not OK":
                        shortName = "XX";
                        break;
                    case "OK":
                        shortName = "OK";
                        break;
                }
                return shortName;
            }
        }

        /// <summary>
        /// Null for XML-backed objects. ParentFunction passes it to Utilities.TaskIsFunction.
        /// </summary>
        internal IUnitOfWork UOW
        {
            get
            {
                if (_calculation == null)
                    return null;
                return _calculation.UnitOfWork;
            }
        }

        public ToolType ToolType
        {
            get
            {
                Details details = null;

                if (_calculation != null)
                    details = new Details(_calculation);
                else if (_xml != null)
                    details = new Details(_xml);

                // Reads slot 3 of the packed Description as an enum name. With no backing the
                // result is Undefined. When Enum.Parse fails, for example on an empty slot or a
                // name that differs in case, the result is Attachment.
                try
                {
                    return details != null ? (ToolType)Enum.Parse(typeof(ToolType), details.CalculationType) : ToolType.Undefined;
                }
                catch
                {
                    return ToolType.Attachment;
                }
            }
            set
            {
                Details details = null;

                if (_calculation != null)
                    details = new Details(_calculation);
                else if (_xml != null)
                {
                    details = new Details(_xml);
                    // In XML mode the type is kept twice: in a ToolType attribute and in the
                    // packed Description attribute, which is the one the getter reads.
                    _xml.SetAttribute("ToolType", value.ToString());
                }

                if (details != null)
                {
                    details.CalculationType = value.ToString();
                    details.Save();
                }
                LastModified = DateTime.Now;
            }
        }

        /// <summary>
        /// Slot 2 of the packed Number field. MainVersion and MinVersion split it on dots.
        /// </summary>
        public string ToolVersion
        {
            get
            {
                if (_calculation != null)
                {
                    var details2 = new Details2(_calculation);
                    return details2.ToolVersion;
                }
                if (_xml != null) return _xml.GetAttribute("ToolVersion");
                return "";
            }
            set
            {
                if (_calculation != null)
                {
                    var details2 = new Details2(_calculation) { ToolVersion = value };
                    details2.Save();
                }
                else if (_xml != null)
                    _xml.SetAttribute("ToolVersion", value);
                LastModified = DateTime.Now;
            }
        }

        public int MainVersion
        {
            get
            {
                // Non-numeric parts give 0. For example, 3.2.1 yields 3, while an empty version
                // splits into one empty string and yields 0.
                string[] versionData = this.ToolVersion.Split('.');
                int mainVersion = 0;
                Int32.TryParse(versionData[0], out mainVersion);
                return mainVersion;
            }
        }

        public int MinVersion
        {
            get
            {
                // For example, 3.2.1 yields 2, while 3 has a single part and yields 0.
                string[] versionData = this.ToolVersion.Split('.');
                int minVersion = 0;
                if (versionData.Length >= 2) Int32.TryParse(versionData[1], out minVersion);
                return minVersion;
            }
        }


        /// <summary>
        /// For library tools, ProgID holds a Guid string naming a CalculationTool, and that tool's
        /// name is returned. Other task-backed types return ProgID itself, which for attachments is
        /// only the file name.
        /// </summary>
        public string CalculationProgram
        {
            get
            {
                if (_calculation != null)
                {
                    if (ToolType == ToolType.Library)
                    {
                        CalculationTool tool = new CalculationTool(new Guid(this.ProgID));
                        return tool.Name;
                    }
                    return ProgID;
                }
                else if (_xml != null)
                {
                    return _xml.GetAttribute("CalculationProgram");
                }
                return "";
            }
        }

        public string ProgID
        {
            get
            {
                Details details = null;

                if (_calculation != null)
                    details = new Details(_calculation);
                else if (_xml != null)
                    details = new Details(_xml);

                try
                {
                    // Attachment-type calculations store a full path, of which only the file name
                    // is returned: C:\in\calc.xlsx gives calc.xlsx. A parse failure on the type
                    // slot is ignored and the raw slot is returned. With no backing, the result is
                    // null.
                    if (details != null && (ToolType)Enum.Parse(typeof(ToolType), details.CalculationType) == ToolType.Attachment)
                    {
                        return Path.GetFileName(details.ProgID);
                    }
                }
                catch { }

                if (details != null)
                {
                    return details.ProgID;
                }
                return null;
            }
            set
            {
                Details details = null;

                if (_calculation != null)
                    details = new Details(_calculation);
                else if (_xml != null)
                {
                    details = new Details(_xml);
                    // As with ToolType, XML mode also keeps ProgID as its own attribute besides
                    // the packed Description.
                    _xml.SetAttribute("ProgID", value);
                }

                if (details != null)
                {
                    details.ProgID = value;
                    details.Save();
                }
                LastModified = DateTime.Now;
            }
        }

        /// <summary>
        /// Unlike CalculationProgram, task-backed types other than Attachment, Library and Nauticus
        /// return an empty string here.
        /// </summary>
        public string Tool
        {
            get
            {
                if (_calculation != null)
                {
                    if (ToolType == ToolType.Attachment)
                        return Path.GetFileName(ProgID);  //new work flow explorer work flow
                    if (ToolType == ToolType.Library)
                    {
                        CalculationTool calcTool = new CalculationTool(new Guid(this.ProgID));
                        return calcTool.Name;
                    }
                    if(ToolType == ToolType.Nauticus )
                        return this.ProgID;
                }
                else if (_xml != null)
                    return _xml.GetAttribute("Tool");
                return "";
            }
        }

        /// <summary>
        /// Prepares the input for the calculation's tool and, where it starts a program, returns
        /// that Process. watchfiles receives the temp paths a caller can monitor and pass back to
        /// UpdateAttachment. For Nauticus version 6 or later, embedInWorkflow is set and no process
        /// is started or message set, which leaves the launch to the caller.
        /// </summary>
        public Process Activate(out string[] watchfiles, out string message, out bool embedInWorkflow)
        {
            watchfiles = null;
            message = "";
            embedInWorkflow = false;
            string file = "";
            string command = "";
            // Library and Attachment files go under the data path, and Nauticus files go under the
            // system temp folder.
            string tempPath = PathUtilitiy.GetDataPath() + "\\";


            // This stays 0 outside the Nauticus branch, so Library and Attachment tools always
            // pass the version-below-6 checks at the end.
            int mainCISversion = 0;
            Process process;
            switch (ToolType)
            {
                case ToolType.Nauticus:
                    var cisTempPath = Path.GetTempPath();

                    // An empty ToolVersion counts as version 0. Otherwise the main number comes
                    // from VersionService and is converted with Convert.ToInt32.
                    mainCISversion = ToolVersion == "" ? 0 : Convert.ToInt32(Common.Core.VersionService.GetMainVersion(ToolVersion));

                    if (mainCISversion >= 6)
                        embedInWorkflow = true;
                    string[] addext = PathUtilitiy.GetAdditionalFileExtensions(ProgID);
                    // There is one watch slot for the main XML file plus one per extra extension,
                    // so two extra extensions give three slots.
                    int wfext = 1 + (addext != null ? addext.Length : 0);
                    watchfiles = new string[wfext];
                    // always clear temp dir

                    foreach (var cisfile in Directory.GetFiles(cisTempPath, "NauticusCalc*.xml"))
                    {
                        try
                        {
                            // Removes every NauticusCalc*.xml file left in the temp folder,
                            // whichever calculation wrote it. A file that cannot be deleted is
                            // skipped silently.
                            File.Delete(cisfile);
                        }
                        catch { };
                    }

                    // give CIS some freedom to determine what name does his data have. Inspired by some CIS programs act strange when some of the datafiles are named like calcguid.xml, but lacking counterpart CalcGuid.dataset

                    var NameOfNauticusCalculation = ProgID;
                    // NauticusProfile maps the calculation name held in ProgID to a profile file,
                    // and an empty result means no profile. Shaft Fatigue then retries as Shaft
                    // Vibration, and that name is used for the input file and the extension rules
                    // below.
                    var NauticusFile = CalculationToolLibrary.NauticusProfile(NameOfNauticusCalculation);

                    if (NauticusFile == "" && NameOfNauticusCalculation == "Shaft Fatigue")
                    {
                        NameOfNauticusCalculation = "Shaft Vibration";
                        NauticusFile = CalculationToolLibrary.NauticusProfile(NameOfNauticusCalculation);
                    }

                    // Without a profile, versions below 6 stop here and return null with an empty
                    // message and watchfiles holding only nulls. Version 6 or later goes on, since
                    // the launch step is skipped for it anyway.
                    if (NauticusFile == "" && mainCISversion < 6)
                        return null;


                    var guidtempfileName = _nauticusCalculationPrefix + OID + ".xml";
                    var guidtempFile = cisTempPath + guidtempfileName;
                    watchfiles[0] = guidtempFile;
                    if (addext != null)
                        for (int i = 0; i < addext.Length; i++)
                        {
                          // For OID g and extra extension .dataset, the extra file is
                          // NauticusCalc_g.dataset. Torsional Vibrations keeps the .xml in the
                          // name, giving NauticusCalc_g.xml.dataset.
                          if (NameOfNauticusCalculation != "Torsional Vibrations") 
                            watchfiles[1 + i] = cisTempPath + Path.GetFileNameWithoutExtension(guidtempfileName) + addext[i];
                          else
                            watchfiles[1 + i] = cisTempPath + guidtempfileName + addext[i];
                        }

                    // The stored input is found by file name alone. An attachment copied by
                    // CopyCalculationData, whose name had the source OID replaced by this OID, is
                    // therefore found here.
                    Attachment inputAttachment = FindAttachment(guidtempFile);
                    if (inputAttachment == null)
                    {
                        // For versions below 6, Gear Faceload is written as Gear Faceload
                        // Distribution. The logged-on employee's signature and department short
                        // name fill RespPerson and RespSection, falling back to the uppercased
                        // Windows user and an empty section.
                        var inputfileNameFromProgram = (NameOfNauticusCalculation == "Gear Faceload" && mainCISversion < 6) ? NameOfNauticusCalculation + " Distribution" : NameOfNauticusCalculation; // workaround while still using old entries (gear)
                        Employee sentEmployee = Utilities.LogonUser;
                        string signature = sentEmployee != null ? sentEmployee.Signature : Environment.UserName.ToUpper();
                        string respSection = "";
                        if (sentEmployee != null)
                            respSection = sentEmployee.Department != null ? sentEmployee.Department.ShortName : "";
                        // A calculation without a stored input gets a minimal ProjectInfo
                        // document. Every inserted value goes through EscapeXmlText, so names
                        // containing & or < keep the XML well formed.
                        var inputXMLfileContents = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>\r\n" +
                        "<Project>\r\n" +
                        "<ProjectInfo>\r\n" +
                        "<CalculationProgram>" + EscapeXmlText(inputfileNameFromProgram) + "</CalculationProgram>\r\n" +
                        "<RespPerson>" + EscapeXmlText(signature) + "</RespPerson>\r\n" +
                        "<RespSection>" + EscapeXmlText(respSection) + "</RespSection>\r\n" +
                        "<Date>" + DateTime.Now.ToString("yyyy-MM-dd") + "</Date>\r\n" +
                        "<Description>" + EscapeXmlText(CalculationName) + "</Description>\r\n" +
                        "<Status>" + EscapeXmlText(Status) + "</Status>\r\n" +

                        "</ProjectInfo>" +
                         "</Project>";
                        // Each char is cast straight to a byte, which matches the ISO-8859-1
                        // declaration because the inserted values are XML-escaped and characters
                        // above 255 are written as character references.
                        byte[] bytedata = new byte[inputXMLfileContents.Length];
                        for (int p = 0; p < inputXMLfileContents.Length; ++p)
                            bytedata[p] = (byte)inputXMLfileContents[p];
                        Utilities.WriteAllBytes(guidtempFile, bytedata);

                    }
                    else
                    {
                        Utilities.WriteAllBytes(guidtempFile, inputAttachment.Data);
                    }

                    // write addext arrary
                    if (addext != null)
                    {
                        for (int i = 0; i < addext.Length; i++)
                        {
                            // Each extra file is restored from an attachment with the same file
                            // name, when one exists.
                            Attachment extAttachment = FindAttachment(watchfiles[1 + i]);
                            if (extAttachment != null)
                            {
                                Utilities.WriteAllBytes(watchfiles[1 + i], extAttachment.Data);
                                // For Torsional Vibrations, the restored dataset gets its
                                // mFileName rewritten to the path now in use.
                                if (NameOfNauticusCalculation == "Torsional Vibrations")
                                    ManipulateTorsionalVibrationFile(watchfiles[1 + i]);    // workaround until CIS tools are managing their input container problems
                            }
                            else
                            {
                                // new Torsional Vibrationcalculation ?
                                if (NameOfNauticusCalculation == "Torsional Vibrations" && mainCISversion == 3)
                                {
                                    var datasetfileContents = "<?xml version=\"1.0\" standalone=\"yes\"?>" +
                                                       "<DSMassElasticSystem></DSMassElasticSystem>";
                                    byte[] bytedata = new byte[datasetfileContents.Length];
                                    for (int p = 0; p < datasetfileContents.Length; ++p)
                                        bytedata[p] = (byte)datasetfileContents[p];
                                    Utilities.WriteAllBytes(watchfiles[1 + i], bytedata);
                                }
                            }
                        }
                    }

                    // A profile ending in .xml is opened by the .NET explorer with -f, and any
                    // other profile by the COM explorer with -NoCISLogon -Profile. The profile
                    // path is quoted in both cases.
                    if (Path.GetExtension(NauticusFile) == ".xml")
                    {
                        file = PathUtilitiy.GetBrixExplorerNetPath();
                        command = "-f \"" + Path.Combine(PathUtilitiy.GetBrixExplorerNetProfilePath(), NauticusFile) + "\"";
                    }
                    else
                    {
                        file = PathUtilitiy.GetBrixExplorerComPath();
                        command = "-NoCISLogon -Profile \"" + Path.Combine(PathUtilitiy.GetBrixExplorerComProfilePath(), NauticusFile) + "\"";
                    }
                    break;
                case ToolType.Library:
                    {

                        watchfiles = new string[1];

                        string fileName = "";
                        GALDALOR.BRIX.BRUM.Attachment attachment = BRUMAttachment;
                        // An attachment file name that already contains the task OID is used as
                        // is. Otherwise the OID and an underscore are prefixed, so calc.xlsx
                        // becomes g_calc.xlsx in the data folder.
                        if (attachment != null)
                        {
                            //workaround to (also) export file from Calculation Library ->Sesam as development progresses.
                            if (attachment.FileName.Contains(_calculation.Oid.ToString()))
                            {
                                fileName = tempPath + Path.GetFileName(attachment.FileName);
                            }
                            else
                            {


                                fileName = tempPath + OID + "_" + Path.GetFileName(attachment.FileName);
                            }
                            Utilities.WriteAllBytes(fileName, attachment.BLOB);
                        }
                        else
                        {
                            //Use latest library item as default instead
                            CalculationTool Tool = new CalculationTool(new Guid(this.ProgID));
                            CalculationToolLibrary lib = new CalculationToolLibrary();
                            // With no attachment, the library versions are searched for the one
                            // equal to the tool's VersionLatest. If the list is empty or no
                            // version matches, fileName stays empty.
                            List<CalculationTool> tools = lib.GetVersions(Tool);

                            if (tools.Count > 0)
                            {
                                int latestVersion = Tool.VersionLatest; //get the latest version
                                int index = 0;
                                CalculationTool latestTool = null;
                                //Search until you find the correct version
                                for (; index < tools.Count; index++)
                                {
                                    if (tools[index].Version == latestVersion)
                                    {
                                        latestTool = tools[index];
                                        break;
                                    }
                                }

                                if (latestTool != null)
                                {
                                    fileName = tempPath + OID + "_" + Path.GetFileName(latestTool.OriginalPath);
                                    Utilities.WriteAllBytes(fileName, latestTool.ByteArray);
                                }
                            }
                        }

                        // An empty fileName leaves file empty, so watchfiles[0] stays null and
                        // Activate returns null without a message.
                        if (fileName != "")
                        {
                            file = fileName;
                            watchfiles[0] = fileName;
                        }
                        break;
                    }
                case ToolType.Attachment:
                    {
                        watchfiles = new string[1];
                        GALDALOR.BRIX.BRUM.Attachment attachment = BRUMAttachment;
                        if (attachment != null)
                        {
                            //Use OID as foldername.
                            string tempFolder = tempPath + OID;
                            // Attachment-type files go into a folder named by the OID and keep
                            // their original file name.
                            Directory.CreateDirectory(tempFolder);
                            string fileName = tempFolder + "\\" + Path.GetFileName(attachment.FileName);
                            Utilities.WriteAllBytes(fileName, attachment.BLOB);
                            file = fileName;
                            watchfiles[0] = fileName;
                        }
                        break;
                    }
            }

            process = null;
            if (file != "")
            {

                // Excel and Word files are not started directly. The file becomes a quoted
                // argument, prefixed by /z for .doc, and file becomes the program returned by
                // Utilities.GetToolForExtension.
                string ext = Path.GetExtension(file).ToLower();
                if (ext == ".xls" || ext == ".doc")
                {
                    command = (ext == ".doc" ? "/z \"" : "\"") + file + "\"";
                    file = Utilities.GetToolForExtension(ext);
                }
                // An empty tool path produces the message that the tool may not be installed. A
                // failed Process.Start leaves process null and returns the exception text as the
                // message.
                if (file != "" && mainCISversion<6)
                {
                    try
                    {
                        process = Process.Start(file, command);
                    }
                    catch (Exception e)
                    {
                        message = e.Message;
                    }
                }
                else if(mainCISversion < 6)
                    message = "Required tool may not be installed";
            }
            return process;
        }

        /// <summary>
        /// Loads the dataset, sets DSMassElasticSystem/CCurrentSettings/mFileName to the full path
        /// with .dataset removed, and saves. For example, C:\Temp\NauticusCalc_g.xml.dataset
        /// becomes C:\Temp\NauticusCalc_g.xml. If an element along the way is missing, the content
        /// is unchanged but the file is still saved.
        /// </summary>
        private void ManipulateTorsionalVibrationFile(string file)
        {
            //workaround to set mFileName to the file name without the .dataset extension

            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            XmlElement root = doc.SelectSingleNode("DSMassElasticSystem") as XmlElement;
            if (root != null)
            {
                var currsett = root.SelectSingleNode("CCurrentSettings") as XmlElement;
                if (currsett != null)
                {
                    var mFilename = currsett.SelectSingleNode("mFileName") as XmlElement;
                    if(mFilename != null)
                        mFilename.InnerText = file.Replace(".dataset", "");
                }
            }
            doc.Save(file);
        }

        //helper functions
        private static string EscapeXmlText(string text)
        {
            // SecurityElement.Escape first turns &, <, >, quotes and apostrophes into entities,
            // with null treated as empty. Then each character above 255 becomes a decimal
            // reference, and a surrogate pair becomes one code point: € gives &#8364; and U+1F600
            // gives &#128512;, while é (233) stays a single character.
            string escaped = System.Security.SecurityElement.Escape(text ?? "");
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < escaped.Length; i++)
            {
                if (char.IsSurrogatePair(escaped, i))
                {
                    sb.Append("&#").Append(char.ConvertToUtf32(escaped, i)).Append(';');
                    i++;
                }
                else if (escaped[i] > 255)
                    sb.Append("&#").Append((int)escaped[i]).Append(';');
                else
                    sb.Append(escaped[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// A linear search of the attachment values by Oid, returning null when none matches.
        /// ReplaceFile uses it.
        /// </summary>
        private GALDALOR.BRIX.BRUM.Attachment FindAttachment(Guid oid)
        {
            foreach (GALDALOR.BRIX.BRUM.Attachment attachment in _calculation.Attachments.Data.Values)
            {
                if (attachment.Oid == oid) return attachment;
            }
            return null;
        }

        /// <summary>
        /// Compares only file names, ignoring folders, using ordinal case-sensitive equality. The
        /// first match is wrapped in a new Attachment; otherwise the result is null.
        /// </summary>
        private Attachment FindAttachment(string file)
        {
            file = Path.GetFileName(file);
            GALDALOR.BRIX.BRUM.Attachment attachment = null;
            foreach (GALDALOR.BRIX.BRUM.Attachment att in _calculation.Attachments.Data.Values)
            {
                if (Path.GetFileName(att.FileName) == file)
                {
                    attachment = att;
                    break;
                }
            }
            return attachment == null ? null : new Attachment(attachment);
        }

        /// <summary>
        /// this does NOT update parent
        /// </summary>
        /// <param name="file"></param>
        public void UpdateAttachment(string file)
        {
            // LastModified is stamped before the file is read. Nauticus calculations pick the
            // attachment by file name, so each watched file updates its own attachment; other
            // types overwrite the last attachment when there is one.
            LastModified = DateTime.Now;
            Attachment attachment;
            attachment = (ToolType == ToolType.Nauticus) ? FindAttachment(file) : BRUMAttachment != null ? new Attachment(BRUMAttachment) : null;
            // With no match, a new attachment named after the file is added to the task before its
            // data is read.
            if (attachment == null)
            {
                GALDALOR.BRIX.BRUM.Attachment brumAtt = new GALDALOR.BRIX.BRUM.Attachment(_calculation.UnitOfWork);
                _calculation.AddAttachment(brumAtt);
                attachment = new Attachment(brumAtt);
                attachment.FileName = Path.GetFileName(file);
            }
            try
            {
                attachment.Data = File.ReadAllBytes(file);
                if (attachment.BRUMAttachment != null) // set timestamp for attachment
                    attachment.BRUMAttachment.CreatedOn = DateTime.Now;
            }
            catch
            {
                // Any failure while reading the file or setting the data surfaces as this one
                // exception with a fixed message.
                throw new Exception("Failed to update attachment, is the file in use?");
            }
        }


        /// <summary>
        /// Works on the first attachment in enumeration order and creates one if there are none. A
        /// missing file leaves the old bytes in place, but the file name is still replaced.
        /// </summary>
        public void SetAttachment(string file)
        {
            GALDALOR.BRIX.BRUM.Attachment at = null;
            foreach (GALDALOR.BRIX.BRUM.Attachment att in _calculation.Attachments.Data.Values)
            {
                at = att;
                break; // only support one attachment
            }
            if (at == null)
            {
                at = new GALDALOR.BRIX.BRUM.Attachment(_calculation.UnitOfWork);
                _calculation.AddAttachment(at);
            }

            if (File.Exists(file))
            {
                byte[] crap = File.ReadAllBytes(file);
                at.BLOB = crap;
            }
            at.FileName = Path.GetFileName(file);
        }

        /// <summary>
        /// Creates a new attachment in _bt's unit of work, copying description, extension, path and
        /// bytes. The source OID inside the file name becomes this OID, so NauticusCalc_s.xml
        /// becomes NauticusCalc_t.xml and Activate can find it by name. A null source is skipped.
        /// </summary>
        private void CopyAttachment(GALDALOR.BRIX.BRUM.Attachment src, string srcguid)
        {
            if (src != null)
            {
                GALDALOR.BRIX.BRUM.Attachment att = new GALDALOR.BRIX.BRUM.Attachment(_bt.UnitOfWork);
                att.Description = src.Description;
                att.FileExtension = src.FileExtension;
                att.FileName = src.FileName.Replace(srcguid, _calculation.Oid.ToString());
                att.Path = src.Path;
                att.BLOB = src.BLOB;
                _calculation.AddAttachment(att);
            }
        }

        /// <summary>
        /// Set rule edition, tool type and attachment(s)
        /// </summary>
        /// <param name="src">Calculation from tools with attachment that we want to copy, including history info</param>
        public void ShadowCopyCalculationData(Calculation src)
        {
            // Each setter below rereads the packed Description or Number before saving, so ProgID,
            // RuleEdition and ToolType do not overwrite each other's slots, and each one stamps
            // LastModified again. Attachments are added by passing the source's own BRUMAttachment
            // objects, and no History entry is written.
            Comments = src.Comments;
            ProductName = src.ProductName;
            ProgID = src.ProgID;
            RuleEdition = src.RuleEdition;
            Status = src.Status;
            ToolType = src.ToolType;
            ToolVersion = src.ToolVersion;
            foreach (var attachment in src.Attachments)
            {
                _calculation.AddAttachment(attachment.BRUMAttachment);
            }
        }

        /// <summary>
        /// Deletes through the attachment collection's own Delete call, not one attachment at a
        /// time.
        /// </summary>
        public void ClearAttachment()
        {
            _calculation.Attachments.Delete();
        }


        /// <summary>
        /// Copy rule edition, tool type and attachment(s)
        /// </summary>
        /// <param name="src">Calculation from tools with attachment that we want to copy, including history info</param>
        public void CopyCalculationData(Calculation src, bool updateHistory = true)
        {
            // Copies the same fields as ShadowCopyCalculationData. When updateHistory is true, it
            // also appends a History line made of the time, - Copied by, and the uppercased user,
            // and it gives each attachment a renamed copy through CopyAttachment.
            Comments = src.Comments;
            ProductName = src.ProductName;
            ProgID = src.ProgID;
            RuleEdition = src.RuleEdition;
            Status = src.Status;
            ToolType = src.ToolType;
            ToolVersion = src.ToolVersion;
            if (updateHistory)
                History = DateTime.Now + " - Copied by " + Environment.UserName.ToUpper();
            foreach (Attachment att in src.Attachments)
            {
                CopyAttachment(att.BRUMAttachment, src.OID.ToString());
            }
        }

        public bool IsActive { get; set; }
        /// <summary>
        /// Exposes the backing task, which is null for XML-backed objects.
        /// </summary>
        public ITask Task { get { return _calculation; } }

        /// <summary>
        /// Follows the same read, cache and parse steps as OfflineBy, returning slot 0 of the lock
        /// string.
        /// </summary>
        public string OpenedBy
        {
            get
            {
                try
                {
                    if (!_calculation.IsNew)
                    {
                        using (IDbConnection con = _bt.UnitOfWork.MapperRegistry.GetDbConnection())
                        using (IDataReader dr = _bt.UnitOfWork.GetReader(con, "NMWM_CalculationLockedBy", _calculation.Oid))
                        {
                            dr.Read();
                            if (!dr.IsDBNull(0))
                            {
                                string data = dr.GetString(0).ToUpper();
                                _calculation.ImplementedTask.Comment = data;
                                var ld = new LockDetails(data);
                                return ld.OpenedBy;
                            }
                        }
                    }
                }
                catch { }
                return "";
            }
            set
            {
                try
                {
                    // Builds on the cached Comment, so the other two slots are saved with whatever
                    // values the last read left there.
                    var ld = new LockDetails(_calculation.ImplementedTask.Comment);
                    ld.OpenedBy = value;
                    _calculation.ImplementedTask.Comment = ld.GetData();
                    if (!_calculation.IsNew)
                    {
                        _bt.UnitOfWork.ExecuteNonQuery("NMWM_LockCalculation", _calculation.Oid, _calculation.ImplementedTask.Comment);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Unlike OpenedBy and OfflineBy, this getter checks the result of Read.
        /// </summary>
        public string LockedBy
        {
            // Returns slot 1 of the lock string; caching and error handling are otherwise as in
            // OpenedBy.
            get
            {
                try
                {
                    if (!_calculation.IsNew)
                    {
                        using (IDbConnection con = _bt.UnitOfWork.MapperRegistry.GetDbConnection())
                        {
                            using (IDataReader dr = _bt.UnitOfWork.GetReader(con, "NMWM_CalculationLockedBy", _calculation.Oid))
                            {
                                if (dr.Read() && !dr.IsDBNull(0))
                                {
                                    string data = dr.GetString(0).ToUpper();
                                    _calculation.ImplementedTask.Comment = data;
                                    var ld = new LockDetails(data);
                                    return ld.LockedBy;
                                }
                            }
                        }
                    }
                }
                catch { }
                return "";
            }
            set
            {
                try
                {
                    var ld = new LockDetails(_calculation.ImplementedTask.Comment);
                    ld.LockedBy = value;
                    _calculation.ImplementedTask.Comment = ld.GetData();
                    if (!_calculation.IsNew)
                    {
                        _bt.UnitOfWork.ExecuteNonQuery("NMWM_LockCalculation", _calculation.Oid, _calculation.ImplementedTask.Comment);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Kept only in memory and never written to the task or the XML element.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Stores the file's bytes with its full path and the given display name. FileExtension is
        /// set to the word Attachment rather than the real extension, and CreatedOn is set to now.
        /// </summary>
        public void AddAttachment(string file, string name)
        {
            var attachment = new GALDALOR.BRIX.BRUM.Attachment(_calculation.UnitOfWork);
            attachment.CreatedOn = DateTime.Now;
            attachment.FileExtension = "Attachment";
            attachment.FileName = name;
            attachment.Path = Path.GetFullPath(file);
            attachment.BLOB = File.ReadAllBytes(file);
            _calculation.AddAttachment(attachment);
        }

        /// <summary>
        /// Same as AddAttachment, but for bytes already in memory, so Path is left empty.
        /// </summary>
        public void ImportAttachment(string name, byte[] data)
        {
            var attachment = new GALDALOR.BRIX.BRUM.Attachment(_calculation.UnitOfWork);
            attachment.CreatedOn = DateTime.Now;
            attachment.FileExtension = "Attachment";
            attachment.FileName = name;
            attachment.Path = "";
            attachment.BLOB = data;
            _calculation.AddAttachment(attachment);
        }

        /// <summary>
        /// Opens a new BiznissTransaction, looks the task up through the ITaskFinder finder and
        /// wraps the cast result. If the finder yields null, the Calculation has neither backing.
        /// </summary>
        public static Calculation FindByOID(Guid oid) 
        {
            var biznissTransaction = new BiznissTransaction();
            return new Calculation((ITask) biznissTransaction.Finder("ITaskFinder").Find(oid));
        }

        public MachineryFunction ParentFunction
        {
            get
            {
                // Null unless the parent task counts as a function or a freehand function.
                if (_calculation == null || (!Utilities.TaskIsFunction(_calculation.Parent, UOW)&& !Utilities.TaskIsFreehandFunction(_calculation.Parent)))
                    return null;
                return new MachineryFunction(_calculation.Parent);
            }
        }

        public Component ParentComponent
        {
            get
            {
                // Null unless the parent task counts as a component.
                if (_calculation == null || !Utilities.TaskIsComponent(_calculation.Parent))
                    return null;
                return new Component(_calculation.Parent);
            }
        }

        /// <summary>
        /// Joins the text of every Calc/History element with CRLF, oldest first. The result is an
        /// empty string when Properties is null or holds no entries.
        /// </summary>
        public string History
        {
            get
            {
                string history = "";
                XmlDocument xmldoc = _calculation.Properties;
                if (xmldoc != null)
                {
                    XmlNodeList nodeList = xmldoc.SelectNodes("Calc/History");
                    if (nodeList != null)
                        foreach (XmlElement calcElement in nodeList)
                        {
                            if (history.Length > 0)
                                history += "\r\n";
                            history += calcElement.InnerText;
                        }
                }
                return history;
            }
            set
            {
                // Each assignment appends one History element under Calc, creating Calc if absent,
                // then removes first children until at most ten remain. The count covers every
                // child of Calc, not only History elements.
                XmlDocument xmldoc = _calculation.Properties;
                XmlElement calcElement = (XmlElement)xmldoc.SelectSingleNode("Calc");
                if (calcElement == null)
                {
                    calcElement = xmldoc.CreateElement("Calc");
                    xmldoc.AppendChild(calcElement);
                }
                XmlElement xmlElement = xmldoc.CreateElement("History");
                xmlElement.InnerText = value;
                calcElement.AppendChild(xmlElement);
                while (calcElement.ChildNodes.Count > max_calculation_history_count)
                    calcElement.RemoveChild(calcElement.ChildNodes[0]);
            }
        }

        public void SaveDataFromStream(Stream stream)
        {
            // Overwrites the last attachment with the whole stream, or creates one named
            // NauticusCalc_ plus the OID plus .xml when there is none. It then stamps the
            // attachment time, LastModified and a History line. The stream must support Seek and
            // Length, because it is rewound and sized with them.
            GALDALOR.BRIX.BRUM.Attachment attachment = BRUMAttachment;
            if (attachment == null)
            {
                string inputData = _nauticusCalculationPrefix + _calculation.Oid + ".xml";
                attachment = new GALDALOR.BRIX.BRUM.Attachment(_calculation.UnitOfWork);
                _calculation.AddAttachment(attachment);
                attachment.FileName = inputData;
                attachment.FileExtension = "xml";
                attachment.Description = "Input file for Nauticus Machinery calculation tools implemented after 2007";
            }
            byte[] byteArray = new byte[stream.Length];
            stream.Seek(0, SeekOrigin.Begin);
            stream.Read(byteArray, 0, (int)stream.Length);
            attachment.BLOB = byteArray;
            attachment.CreatedOn = DateTime.Now;
            LastModified = DateTime.Now;
            History = DateTime.Now + " - Changed by " + Environment.UserName.ToUpper();
        }

        /// <summary>
        /// Returns null when there is no attachment; otherwise a MemoryStream over the last
        /// attachment's bytes.
        /// </summary>
        public Stream LoadDataToStream()
        {
            GALDALOR.BRIX.BRUM.Attachment attachment = BRUMAttachment;
            return attachment == null ? null : new MemoryStream(attachment.BLOB);
        }

        public string AttachmentName
        {
            get
            {
                GALDALOR.BRIX.BRUM.Attachment attachment = BRUMAttachment;
                // Uses the file name part of the attachment's Path, not its FileName. Attachments
                // stored by ImportAttachment have an empty Path and give an empty name.
                return (attachment != null) ? Path.GetFileName(attachment.Path) : CalculationName;
            }
        }

        /// <summary>
        /// Writes the file's bytes into the attachment with the given Oid, adding a new unnamed
        /// attachment if none matches, and then deletes the file. A missing file changes nothing
        /// beyond that possible new attachment, and any exception is logged instead of thrown.
        /// </summary>
        public void ReplaceFile(Guid oid, string file)
        {
            try
            {
                GALDALOR.BRIX.BRUM.Attachment attachment = FindAttachment(oid);
                if (attachment == null)
                {
                    attachment = new GALDALOR.BRIX.BRUM.Attachment(_calculation.UnitOfWork);
                    _calculation.AddAttachment(attachment);
                }
                if (File.Exists(file))
                {
                    attachment.BLOB = File.ReadAllBytes(file);
                    File.Delete(file);
                }
            }
            catch (Exception e)
            {
                BxLog.LogException(Calculation._tracePrefix, "Unable to create Workflow Explorer", e, Environment.UserName, Calculation._traceSwitch, true);

            }
        }

        /// <summary>
        /// structure of Number
        /// status;modified by;toolversion
        /// </summary>
        private class Details2 : DetailsBase
        {
            private readonly ITask _calculation;

            public string Status
            {
                get { return GetString(0); }
                set { SetString(0, value); }
            }

            public string ModifiedBy
            {
                get { return GetString(1); }
                set { SetString(1, value); }
            }

            public string ToolVersion
            {
                get { return GetString(2); }
                set { SetString(2, value); }
            }

            /// <summary>
            /// Parses the task Number into three positional slots. Save writes them back, so
            /// changes made through the properties stay local until Save is called.
            /// </summary>
            public Details2(ITask calc)
            {
                _calculation = calc;
                SetItemCount(3); // increase if we add any info worth keeping
                SetData(_calculation.Number);
            }

            public void Save()
            {
                _calculation.Number = GetData();
            }
        }

        /// <summary>
        /// Six positional slots, kept in the task Description or the XML Description attribute:
        /// society, chapter, version, calculation type, ProgID and product name. A new Details is
        /// made for every read and write, so each setter parses the current string, changes its
        /// slots and saves at once.
        /// </summary>
        private class Details : DetailsBase
        {
            private readonly ITask _calculation;

            public string Society
            {
                get { return GetString(0); }
                set { SetString(0, value); }
            }

            public string Chapter
            {
                get { return GetString(1); }
                set { SetString(1, value); }
            }

            public string Version
            {
                get { return GetString(2); }
                set { SetString(2, value); }
            }

            public string CalculationType
            {
                get { return GetString(3); }
                set { SetString(3, value); }
            }

            public string ProgID
            {
                get { return GetString(4); }
                set { SetString(4, value); }
            }

            public string ProductName
            {
                get { return GetString(5); }
                set { SetString(5, value); }
            }

            public Details(ITask calc)
            {
                _calculation = calc;
                SetItemCount(6); // increase if we add any info worth keeping
                SetData(_calculation.Description);
            }

            public Details(XmlElement xml)
            {
                // Here _xml refers to a member of DetailsBase, since an instance field of the
                // enclosing Calculation is not reachable without an instance.
                _xml = xml;
                SetItemCount(6); // increase if we add any info worth keeping
                SetData(xml.GetAttribute("Description"));
            }

            public void Save()
            {
                if (_calculation != null)
                    _calculation.Description = GetData();
                else if (_xml != null)
                {
                    _xml.SetAttribute("Description", GetData());
                }
            }
        }

        /// <summary>
        /// Three slots of the lock string: opened by, locked by and offline by. It has no Save;
        /// callers read the packed text back with GetData.
        /// </summary>
        private class LockDetails : DetailsBase
        {
            public string OpenedBy
            {
                get { return GetString(0); }
                set { SetString(0, value); }
            }

            public string LockedBy
            {
                get { return GetString(1); }
                set { SetString(1, value);  }
            }

            public string OfflineBy
            {
                get { return GetString(2); }
                set { SetString(2, value); }
            }

            public LockDetails(string text)
            {
                SetItemCount(3); // increase if we add any info worth keeping
                SetData(text);
            }
        }
    }
}
