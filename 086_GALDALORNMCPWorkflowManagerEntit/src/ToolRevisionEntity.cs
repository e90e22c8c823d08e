/*
 * Records one revision of a calculation tool: its revision number, date, responsible person,
 * action and an attachment holding the tool file's bytes. Most tool-level properties are not
 * stored on the revision. They are forwarded to a CalculationToolEntity, which is loaded by ToolID
 * on first use, or created when ToolID is empty. The file bytes are kept apart from the revision
 * and are read and saved through AttachmentContentServices by AttachmentOID. CheckOut marks the
 * tool as held by the current logon user. CheckIn reads a file, records a new revision through
 * ToolRevisionServices, increments Revision, saves the bytes and clears the check-out.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Utilities;
using Logger = GALDALOR.NMCP.Common.Logger.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class ToolRevisionEntity : SimpleNotifyPropertyChangeBase, ICalculationTool
    {
        #region Constructor
        public ToolRevisionEntity(Guid toolID)
            : this()
        {
            this.ToolID = toolID;
        }

        #endregion

        [NotMapped]
        private ILogger log = new Logger();

        /// <summary>
        /// Each new revision gets a fresh OID. The ToolID constructor calls this one first, so it
        /// gets an OID too.
        /// </summary>
        public ToolRevisionEntity()
        {
            this.OID = Guid.NewGuid();
        }

        #region Properties

        [Key]
        public Guid OID { get; set; }

        public Guid ToolID { get; set; }
        public int Revision { get; set; }
        public string RevisionDateString { get; set; }

        private string _revisionResponsible;
        public string RevisionResponsible
        {
            get
            {
                return _revisionResponsible;
            }
            set
            {
                SetValue(ref _revisionResponsible, value, "RevisionResponsible");
            }
        }

        private string _revisionDescription;
        public string RevisionDescription
        {
            get
            {
                return _revisionDescription;
            }
            set
            {
                SetValue(ref _revisionDescription, value, "RevisionDescription");
            }
        }
        public string ActionString { get; set; }
        public Guid AttachmentOID { get; set; }
        /// <summary>
        /// This and the other forwarding properties go through the CalculationTool getter. Reading
        /// any of them can therefore load a tool from the services, or create one when ToolID is
        /// empty.
        /// </summary>
        public string Description 
        { 
            get
            {
                return this.CalculationTool.Description;
            }
            set
            {
                CalculationTool.Description = value;
                OnPropertyChanged("Description");
            }
        }
        public string Name
        {
            get
            {
                return this.CalculationTool.Name;
            }
            set
            {
                CalculationTool.Name = value;
                OnPropertyChanged("Name");
            }
        }
        public string FullName
        {
            get
            {
                return this.CalculationTool.FullName;
            }
            set
            {
                CalculationTool.FullName = value;
            }
        }

        public string RevisionActionString { get; set; }
        public string AdditionalData { get; set; }

        [NotMapped]
        private CalculationToolEntity calculationtool { get; set; }

        /// <summary>
        /// On first access an empty ToolID causes a new tool to be created and ToolID to be set to
        /// its OID. Otherwise the tool with that ToolID is looked up. The result is cached in the
        /// private field; if it is null, later reads repeat the lookup.
        /// </summary>
        [NotMapped]
        public CalculationToolEntity CalculationTool
        {
            get
            {
                if (calculationtool == null)
                {
                    if (ToolID == Guid.Empty)
                    {
                        CalculationToolServices services = new CalculationToolServices();
                        this.calculationtool = services.CreateCalculationTool();
                        ToolID = this.calculationtool.OID;
                    }
                    else
                    {
                        CalculationToolServices services = new CalculationToolServices();
                        this.calculationtool = services.FindCalculationTool(ToolID);
                    }
                }

                return this.calculationtool;
            }
            // Assigning a tool also copies its OID into ToolID. Assigning null clears the cache
            // but leaves ToolID as it was.
            internal set
            {
                this.calculationtool = value;
                if (value != null)
                {
                    this.ToolID = value.OID;
                }
            }
        }


        /// <summary>
        /// Converts to and from the stored RevisionDateString through DateTimeConverter, so only
        /// the string form is persisted.
        /// </summary>
        [NotMapped]
        public DateTime RevisionDateSort
        {
            get
            {
                return DateTimeConverter.ToDateTime(this.RevisionDateString);
            }
            set
            {
                RevisionDateString = DateTimeConverter.FromDateTime(value);
            }
        }

        public string RevisionDate
        {
            get
            {
                // A date that is DateTime.MinValue in UTC is shown as an empty string. Any other
                // date uses DateTime.ToString with the current culture.
                if (RevisionDateSort.ToUniversalTime() == DateTime.MinValue)
                {
                    return string.Empty;
                }

                return RevisionDateSort.ToString();
            }
        }

        [NotMapped]
        public ActionType Action
        {
            // Text that Enum.TryParse cannot read, including null, makes the action CheckedIn.
            // Setting the action stores the enum name.
            get
            {
                ActionType act;
                if (Enum.TryParse(ActionString, out act))
                {
                    return act;
                }

                return ActionType.CheckedIn;
            }
            set
            {
                ActionString = value.ToString();
            }
        }


        [NotMapped]
        public byte[] ByteArray
        {
            // Each read makes a new database lookup by AttachmentOID, and returns null when
            // nothing is stored there.
            get
            {
                AttachmentContentEntity file = new AttachmentContentServices().FindData(AttachmentOID);
                if (file != null)
                {
                    return file.Contents;
                }

                return null;
            }
            // The first save assigns a new AttachmentOID, and later saves reuse it. The new OID is
            // only on this object until the revision itself is saved.
            set
            {
                if (AttachmentOID == Guid.Empty)
                {
                    AttachmentOID = Guid.NewGuid();
                }
                new AttachmentContentServices().SaveData(AttachmentOID, value);
            }
        }

        [NotMapped]
        public bool CheckOutStatus
        {
            get
            {
                return this.CalculationTool.CheckOutStatus;
            }
            set
            {
                CalculationTool.CheckOutStatus = value;
                OnPropertyChanged("CheckOutStatus");
            }
        }

        [NotMapped]
        public string CheckedOutResponsible
        {
            get
            {
                return this.CalculationTool.CheckedOutResponsible;
            }
            set
            {
                CalculationTool.CheckedOutResponsible = value;
            } 
        }

        [NotMapped]
        public string VersionNauticusToolLocal
        {
            get
            { 
                return this.CalculationTool.VersionNauticusToolLocal;
            }

            set
            {
                CalculationTool.VersionNauticusToolLocal = value;
                OnPropertyChanged("VersionNauticusToolLocal");
            }
        }

        /// <summary>
        /// Version is the same value as Revision. VersionLatest comes from the tool.
        /// </summary>
        [NotMapped]
        public int Version
        {
            get
            {
                return this.Revision;
            }
        }

        [NotMapped]
        public int VersionLatest
        {
            get
            { 
                return this.CalculationTool.VersionLatest;
            }
        }

        [NotMapped]
        public string ToolTypeDescription
        {
            get 
            { 
                return this.CalculationTool.ToolTypeDescription;
            }
            set
            {
                CalculationTool.ToolTypeDescription = value;
                OnPropertyChanged("ToolTypeDescription");
            }
        }

        [NotMapped]
        public string ActivateIdentifier
        {
            get
            {
                return this.CalculationTool.ActivateIdentifier;
            }
        }

        [NotMapped]
        public string RuleReference
        {
            get
            {
                return this.CalculationTool.RuleReference;
            }
            set
            {
                CalculationTool.RuleReference = value;
                OnPropertyChanged("RuleReference");
            }
        }
        [NotMapped]
        public ActionType RevisionAction
        {
            get
            {
                ActionType act;
                if (Enum.TryParse(RevisionActionString, out act))
                {
                    return act;
                }

                return ActionType.CheckedIn;
            }
            set
            {
                RevisionActionString = value.ToString();
                OnPropertyChanged("RevisionAction");
            }
        }

        [NotMapped]
        public string OriginalPath
        {
            get
            {
                return this.CalculationTool.OriginalPath;
            }
            set
            {
                CalculationTool.OriginalPath = value;
            }
        }

        [NotMapped]
        public string ResponsibleUnit
        {
            get
            {
                return this.CalculationTool.ResponsibleUnit;
            }
            set
            {
                CalculationTool.ResponsibleUnit = value;
                OnPropertyChanged("ResponsibleUnit");
            }
        }

        [NotMapped]
        public string RuleEdition
        {
            get
            {
                return this.CalculationTool.RuleEdition;
            }
            set
            {
                CalculationTool.RuleEdition = value;
                OnPropertyChanged("RuleEdition");
            }
        }

        #endregion

        /// <summary>
        /// An empty or null tool type becomes "Nauticus". Without a cached tool, the method looks
        /// one up by name and type and creates it if none is found. It assigns the tool through the
        /// CalculationTool setter, which also updates ToolID, and then passes all the values to the
        /// tool.
        /// </summary>
        public void SetProperties(string name, string ruleReference, string version, string tooltype, string description, string responsibleUnit, string ruleEdition)
        {
            if (string.IsNullOrEmpty(tooltype))
            {
                tooltype = "Nauticus";
            }

            if (calculationtool == null)
            {
                CalculationToolServices svc = new CalculationToolServices();
                CalculationTool = svc.FindCalculationTool(name, tooltype);
            }

            if (calculationtool == null)
            {
                CalculationToolServices svc = new CalculationToolServices();
                CalculationTool = svc.CreateCalculationTool(name, tooltype);
            }
            calculationtool.SetProperties (name, ruleReference, version, tooltype, description, responsibleUnit, ruleEdition);
        }

        /// <summary>
        /// Check-in goes ahead only when the tool is checked out and CheckedOutResponsible matches
        /// Environment.UserName, ignoring case. Any other state gives false with a message and a
        /// warning in the log.
        /// </summary>
        public bool CheckIn(string filename, out string message)
        {
            message = string.Empty;
            if (this.CheckOutStatus && this.CheckedOutResponsible.Equals(Environment.UserName, StringComparison.OrdinalIgnoreCase))
            {
                Exception ex;
                byte[] fileCon = IOHelper.FileToByteArray(filename, out ex);
                if (ex != null)
                {
                    message = ex.Message;
                    log.Warn(typeof(ToolRevisionEntity), $"Failed to check in {filename}", ex);
                    return false;
                }

                // An empty file is refused, so a revision is never created without content.
                if (fileCon.Length == 0)
                {
                    message = "Unable to check in [" + this.ToShortLog() + "] as the file is empty.";
                    log.Warn(typeof(ToolRevisionEntity), message);
                    return false;
                }

                // CreateRevision runs while Revision still has its old number. The number is then
                // raised and the new bytes saved. For example, Revision 3 is passed to
                // CreateRevision, becomes 4, and the log reports "revision 3" from Revision - 1.
                // Clearing the check-out comes last, so a failed file read leaves the tool checked
                // out.
                ToolRevisionServices services1 = new ToolRevisionServices();
                // Add new revision and make it latest
                services1.CreateRevision(this);
                Revision++;
                ByteArray = fileCon;
                CheckOutStatus = false;
                CheckedOutResponsible = string.Empty;
                log.Info(typeof(ToolRevisionEntity), $"{filename} is checked in successfully as revision {Revision - 1}");
                return true;
            }

            message = "Unable to check in as the tool [" + this.ToShortLog() + "] is checked out by user '" + this.CheckedOutResponsible?.ToUpper() + "'";
            log.Warn(typeof(ToolRevisionEntity), message);
            return false;
        }

        /// <summary>
        /// Refuses when another user already holds the check out; otherwise checks the tool out
        /// for the current logon user and returns true.
        /// </summary>
        public bool CheckOut(out string message)
        {
            // Refuses only when the tool is checked out and the holder is a different, non-empty
            // signature. A repeat check-out by the same user, or a check-out flag with no holder,
            // goes ahead and is overwritten.
            if (this.CheckOutStatus && !string.IsNullOrEmpty(this.CheckedOutResponsible) &&
                !this.CheckedOutResponsible.Equals(Utility.LogonUser.Signature, StringComparison.OrdinalIgnoreCase))
            {
                message = "The tool [" + this.ToShortLog() + "] is already checked out by user '" + this.CheckedOutResponsible.ToUpper() + "'.";
                log.Warn(typeof(ToolRevisionEntity), message);
                return false;
            }
            // The status and holder are written to the tool, so every revision of that tool sees
            // the same check-out.
            this.CheckOutStatus = true;
            CheckedOutResponsible = Utility.LogonUser.Signature;

            message = "The tool [" + this.ToShortLog() + "] is checked out by user '" + this.CheckedOutResponsible?.ToUpper() + "'.";
            log.Info(typeof(ToolRevisionEntity), message);
            return true;
        }

        /// <summary>
        /// Building the log text reads Name, Description and FullName, so it can trigger the lazy
        /// tool load.
        /// </summary>
        public string ToLog()
        {
            return $"ToolRevisionEntity: OID={this.OID}, " + "Name=" + this.Name + ", " + 
                $"ToolID={this.ToolID}, " + $"Revision={this.Revision}, " + "RevisionDate=" + this.RevisionDate +
                ", RevisionResponsible=" + this.RevisionResponsible + ", RevisionDescription=" + this.RevisionDescription + 
                ", " + $"Action={this.Action}, " + $"AttachmentOID={this.AttachmentOID}, " + "Description=" + this.Description +
                ", FullName=" + this.FullName + ", " + $"RevisionAction={this.RevisionAction}";
        }

        public string ToShortLog()
        {
            return $"ToolRevisionEntity: OID={this.OID}, " + "Name=" + this.Name + ", " +
                $"Revision={this.Revision}";
        }

        public void InitialMissingAttributes() {}

        public void ForceUpdate()
        {
        }
    }
}
