using System;
using System.Collections.Generic;
using System.Windows;
using System.Data;
using System.ComponentModel;
using System.Linq;

using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    /// <summary>
    /// Implements the ICalculationTool for Tools from Nauticus DB
    /// </summary>
    public class CalculationTool : SimpleNotifyPropertyChangeBase, ICalculationTool
    {
        // These members only exists for NMCT-tools
        private readonly Guid _oid;
        /// <summary>
        /// Zero means not yet read from the database; VersionLatest queries again on each get while
        /// it stays zero.
        /// </summary>
        private int _latestVersion;

        // These members shall be used by both NauticusTools and Library Tools (For the Library-Tools they are private)

        // Shall be persisted
        private string _description;
        private string _name; // NMT=>VersionNauticusToolLocal, LIB=>Enter name by user
        private string _fullname; // NMT=>VersionNauticusToolLocal, LIB=>calulationtool-filename
        private bool _checkOutStatus; // NMT=>always false
        private string _toolTypeDescription; // NMT=>WF-Type, LIB=>"Application/dll" || "Template/zip" ++
        // Used only for Library-Tools
        private string _ruleReference;
        private ActionType _revisionAction;
        private string _revisionDescription;
        private string _revisionResponsible;

        // Shall not be persisted
        // CheckedOutResponsible is currently fetched by search-query on distributed persistency based on CheckOutStatus == true. Hence will be always empty when CheckOutStatus == false ;-) Always empty for NMCT and thereby irellevant for these.
        private string _responsibleUnit;  // NMT=>Always empty for NMCT and thereby irellevant for these.
        private string _ruleEdition;  // NMT=>Always empty for NMCT and thereby irellevant for these.

        /// <summary>
        /// New tools start at version 1 with a fresh OID; CalculationToolType stays Nauticus until
        /// a caller sets it, so OID reads as Guid.Empty until then.
        /// </summary>
        public CalculationTool()
        {
            this._oid = Guid.NewGuid();
            this.CalculationToolType = ToolType.Nauticus;
            Version = 1;
        }

        /// <summary>
        /// Used when loading stored rows, so the OID matches the database key; Version is left at 0
        /// for the caller to fill in.
        /// </summary>
        public CalculationTool(Guid oid)
        {
            this._oid = oid;
            this.CalculationToolType = ToolType.Nauticus;
        }

        #region ICalculationTool members

        public string Description
        {
            get { return _description; }
            set { SetValue(ref _description, value, "Description"); }
        }

        public string Name
        {
            get { return _name; }
            set { SetValue(ref _name, value, "Name"); }
        }

        public string FullName
        {
            get { return _fullname; }
            set { SetValue (ref _fullname, value, "FullName"); }
        }


        public bool CheckOutStatus
        {
            get { return _checkOutStatus; }
            set { SetValue(ref _checkOutStatus, value, "CheckOutStatus"); }
        }


        public string CheckedOutResponsible { get; internal set; }



        #endregion ICalculationTool members



        #region ISITool members

        /// <summary>
        /// The Oid is only relevant for LibTools
        /// </summary>
        public Guid OID
        {
            // Nauticus tools always report Guid.Empty, so any lookup by OID for them matches no
            // library row.
            get
            {
                if (CalculationToolType == ToolType.User)
                    return this._oid;
                else
                    return Guid.Empty;
            }
        }


        public string VersionNauticusToolLocal { get; private set; }
            // Version-string from Main-toolboks... Example: "Version 5.0"
            // Only relevant for NauticusTools - Not persisted in LibTools

        public int Version { get; internal set; }
            // Tool-version - Used both by NauticusTools and LibTools


        /// <summary>
        /// Find the actual latest version of a library tool from the database
        /// </summary>
        public int VersionLatest
        {
            get
            {
                // Only relevant for LibTools... Not relevant for NMTs

                if (_latestVersion == 0)
                {
                    try
                    {
                        var parameters = new Dictionary<string, object> { { "@ToolID", OID.ToString() } };
                        // MAX over no rows gives NULL; the conversion failing lands in the catch
                        // and keeps 0.
                        _latestVersion = SqliteDataAccess.ExecuteScalar<int>(	@"SELECT Max(Version) FROM ToolContent WHERE ToolID = @ToolID;",
                                                                                null, parameters);
                    }
                    catch
                    {
                        _latestVersion = 0;
                    }
                }
                return _latestVersion;
            }
        }

        /// <summary>
        /// NMT-tools can be: SubWf or ??? ("Toolloader"?)
        /// Will return "???" if not matching above
        /// </summary>
        public string ToolTypeDescription
        {
            get { return _toolTypeDescription; }
            set { SetValue(ref _toolTypeDescription, value, "ToolTypeDescription"); }
        }


        /// <summary>
        /// Returns which identifier to use as key in an WorkflowSurvey.ActivateTools
        /// If LibTool will return OID.ToString()
        /// </summary>
        public string ActivateIdentifier
        {
            get
            {
                // The key differs by type: Nauticus tools are keyed by Name, library tools by OID,
                // anything else by an empty string.
                switch (CalculationToolType)
                {
                    case ToolType.Nauticus:
                        return Name; // NMT.Name == NMT.VersionNauticusToolLocal
                    case ToolType.User:
                        return OID.ToString();
                    default:
                        return string.Empty;
                }
            }
        }


        public string RuleReference
        {
            get { return _ruleReference; }
            set { SetValue(ref _ruleReference, value, "RuleReference"); }
        }


        public ActionType RevisionAction
        {
            get { return _revisionAction; }
            set { SetValue(ref _revisionAction, value, "RevisionAction"); }
        }


        public string RevisionDescription
        {
            get { return _revisionDescription; }
            set { SetValue(ref _revisionDescription, value, "RevisionDescription"); }
        }

        public string OriginalPath { get; set;}

        public DateTime RevisionDateSort
        {
            // Throws FormatException if RevisionDate is null or not a parseable date, so
            // RevisionDate must be set before sorting on this.
            get { return DateTime.Parse(RevisionDate); }
            set
            {
                // Stored in the same text form the database uses, for example 2024-03-05 14:07:09,
                // so the value reparses through RevisionDateSort.
                RevisionDate = value.ToString("yyyy-MM-dd HH:mm:ss");
                OnPropertyChanged("RevisionDate");
            }
        }

        public string RevisionResponsible
        {
            get { return _revisionResponsible; }
            set { SetValue(ref _revisionResponsible, value, "RevisionResponsible"); }
        }

        public string RevisionDate
        {
            get;
            internal set;
        }


        public byte[] ByteArray { get; internal set; }

        internal ToolType CalculationToolType { get; set;}


        public void SetProperties(string name, string ruleReference, string version, string tooltype, string description, string responsibleUnit, string ruleEdition)
        {
            Name = name;
            RuleReference = ruleReference;
            VersionNauticusToolLocal = version;
            ToolTypeDescription = tooltype;
            Description = description;
            ResponsibleUnit = responsibleUnit;
            RuleEdition = ruleEdition;
        }


        /// <summary>
        /// Checks in the given file as a new revision of the library tool.
        /// </summary>
        /// <param name="filename">The file to save as a new revision to library tool</param>
        /// <param name="message">Any message that might occur when executing the operation.</param>
        /// <returns></returns>
        public bool CheckIn(string filename, out string message)
        {
            message = string.Empty;

            // Check-in is allowed only for the user holding the checkout, compared
            // case-insensitively; CheckedOutResponsible must not be null here or this throws.
            if (CheckOutStatus && CheckedOutResponsible.Equals(Environment.UserName, StringComparison.OrdinalIgnoreCase))
            {
                // Commit changes to tool.
                Exception error;
                // The file is read before any state changes, so a read error leaves version and
                // checkout untouched.
                ByteArray = IOHelper.FileToByteArray(filename, out error);

                if (error != null)
                {
                    message = error.Message;
                    return false;
                }

                // The cached latest version follows the local increment, for example 3 becomes 4,
                // without asking the database again.
                this.Version++;
                _latestVersion = this.Version;

                // Check tool back in.
                CheckOutStatus = false;
                CheckedOutResponsible = string.Empty;
                return true;
            }

            // Also reached when the tool is not checked out at all; the message still names the
            // current holder, which may be empty.
            message =
                "Unable to check in as the tool is checked out by user '" + (CheckedOutResponsible ?? string.Empty).ToUpper() + "'";
            return false;
        }

        public bool CheckOut(out string message)
        {
            // Refuses when another user already holds the checkout; otherwise sets it and
            // reports success.
            if (this.CheckOutStatus && !string.IsNullOrEmpty(this.CheckedOutResponsible) &&
                !this.CheckedOutResponsible.Equals(Utility.LogonUser.Signature, StringComparison.OrdinalIgnoreCase))
            {
                message = "The tool is already checked out by user '" + CheckedOutResponsible.ToUpper() + "'.";
                return false;
            }
            this.CheckOutStatus = true;
            this.CheckedOutResponsible = Utility.LogonUser.Signature;

            message = "The tool is checked out by user '" + CheckedOutResponsible.ToUpper() + "'.";
            return true;
        }

        public string ResponsibleUnit
        {
            get { return _responsibleUnit; }
            set { SetValue(ref _responsibleUnit, value, "ResponsibleUnit"); }
        }

        public string RuleEdition
        {
            get { return _ruleEdition; }
            set { SetValue(ref _ruleEdition, value, "RuleEdition"); }
        }

        public void InitialMissingAttributes()
        {
            // Defaults to Contribute unless this tool appears among the tools that have a
            // responsible-unit row.
            var isResponsible = false;
            try
            {
                // Get all responsible units for all tools where the tool version file in ToolContent is the latest added.
                using (var toolResponsibles = SqliteDataAccess.ExecuteTable(                    @"SELECT tr.ToolID as ToolID ,tr.ResponsibleUnit AS ResponsibleUnit, tr.RuleEdition AS RuleEdition
                                                                                                    FROM ToolResponsible AS tr
                                                                                                    LEFT JOIN ToolContent AS tc
                                                                                                    ON tr.ToolID = tc.ToolID
                                                                                                    GROUP BY tc.ToolID
                                                                                                    HAVING tc.Version = MAX(tc.Version);"))
                {
                    // Throws if a ToolID value is not a valid Guid; that lands in the catch and
                    // grants Revise.
                    if (toolResponsibles.Rows.Cast<DataRow>().Select(row => new Guid(row["ToolID"].ToString())).Any(oid => oid == OID))
                    {
                        isResponsible = true;
                    }
                }
            }
            catch
            {
                // Any failure in the lookup grants Revise rather than Contribute.
                isResponsible = true;
            }

            RevisionAction = isResponsible ? ActionType.Revise : ActionType.Contribute;
        }


        #endregion ISITool members

        public void ForceUpdate()
        {
            // Not to be invoked at localWfProject level.
        }
    }
}
