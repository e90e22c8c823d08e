/*
 * Holds a calculation tool record whose mapped fields describe the tool, and loads its revision
 * list on demand from ToolRevisionServices by the tool's OID. ToolRevisions caches that list,
 * VersionLatest derives the highest revision number from it, and ActivateIdentifier picks which
 * identifier stands for the tool based on its type. SetProperties fills the descriptive fields in
 * one call and logs them, while ToLog and ToShortLog build diagnostic text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class CalculationToolEntity : ILoggable
    {
        /// <summary>
        /// Keeps a given OID, for rebuilding an entity whose key is already known; both
        /// constructors start the type as EngineeringTool.
        /// </summary>
        public CalculationToolEntity(Guid oid)
        {
            OID = oid;
            CalculationToolType = ToolType.EngineeringTool;
        }

        /// <summary>
        /// Generates a fresh OID so a new tool has a unique key before it is stored.
        /// </summary>
        public CalculationToolEntity()
        {
            OID = Guid.NewGuid();
            CalculationToolType = ToolType.EngineeringTool;
        }

        [Key] public Guid OID { get; set; }

        public string Description { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public bool CheckOutStatus { get; set; }
        public string CheckedOutResponsible { get; set; }
        public string VersionNauticusToolLocal { get; set; }
        public string ToolTypeDescription { get; set; }

        public ToolType CalculationToolType { get; set; }

        public string RuleReference { get; set; }
        public string OriginalPath { get; set; }
        public string ResponsibleUnit { get; set; }
        public string RuleEdition { get; set; }
        public string AdditionalData { get; set; }


        /// <summary>
        /// Cache behind ToolRevisions; null or empty means the revisions are not loaded yet, or
        /// none were found.
        /// </summary>
        [NotMapped] private IList<ToolRevisionEntity> toolrevisions { get; set; }

        [NotMapped]
        public IList<ToolRevisionEntity> ToolRevisions
        {
            get
            {
                // An empty list counts as not loaded, so a tool with no revisions is queried again
                // on every read.
                if (toolrevisions == null || toolrevisions.Count == 0)
                {
                    UpdateRevisionsInfo();
                }

                return toolrevisions;
            }
        }


        /// <summary>
        /// Highest Revision among the tool's revisions, or 0 when there are none; revisions 1, 3
        /// and 2 give 3. The setter discards any value, so the result always comes from the loaded
        /// revisions.
        /// </summary>
        [NotMapped]
        public int VersionLatest
        {
            get
            {
                if (ToolRevisions == null || ToolRevisions.Count == 0)
                {
                    return 0;
                }

                return ToolRevisions.Select(t => t.Revision).Max();
            }
            set { }
        }


        /// <summary>
        /// An EngineeringTool yields its Name, a NauticusCalculationTool yields its OID as text,
        /// and any other type yields an empty string.
        /// </summary>
        [NotMapped]
        public string ActivateIdentifier
        {
            get
            {
                switch (CalculationToolType)
                {
                    case ToolType.EngineeringTool:
                        return Name;

                    case ToolType.NauticusCalculationTool:
                        return OID.ToString();
                }

                return string.Empty;
            }
        }


        /// <summary>
        /// Sets the seven descriptive fields and logs them; FullName, OriginalPath,
        /// CalculationToolType and the check-out fields stay unchanged.
        /// </summary>
        public void SetProperties(string name, string ruleReference, string version, string tooltype,
            string description, string responsibleUnit, string ruleEdition)
        {
            Name = name;
            RuleReference = ruleReference;
            VersionNauticusToolLocal = version;
            ToolTypeDescription = tooltype;
            Description = description;
            ResponsibleUnit = responsibleUnit;
            RuleEdition = ruleEdition;

            new Logger().Info(typeof(CalculationToolEntity),
                "Set properties for tool template " + name + ": RuleReference=" + ruleReference + ",RuleEdition=" +
                ruleEdition + ",VersionNauticusToolLocal=" + version + "ToolTypeDescription=" + tooltype +
                ",Description=" + description + ",ResponsibleUnit=" + responsibleUnit);
        }


        public string ToShortLog()
        {
            return $"CalculationToolEntity OID={OID}, " +
                   "Name=" + Name +
                   ", Description=" + Description +
                   ", ToolTypeDescription=" + ToolTypeDescription;
        }


        /// <summary>
        /// Reading VersionLatest and ToolRevisions here can trigger the revision lookup, so logging
        /// a tool may query the store.
        /// </summary>
        public string ToLog()
        {
            return $"CalculationToolEntity OID={OID}, " +
                   "Name=" + Name +
                   ", FullName=" + FullName +
                   ", RuleReference=" + RuleReference +
                   ", VersionNauticusToolLocal=" + VersionNauticusToolLocal +
                   ", ToolTypeDescription=" + ToolTypeDescription +
                   ", Description=" + Description +
                   ", ResponsibleUnit=" + ResponsibleUnit +
                   ", RuleEdition=" + RuleEdition +
                   $", CheckOutStatus={CheckOutStatus}, " +
                   "CheckedOutResponsible=" + CheckedOutResponsible +
                   ", OriginalPath=" + OriginalPath +
                   $", VersionLatest={VersionLatest}, " +
                   $"ToolRevisions={ToolRevisions?.Count}";
        }

        /// <summary>
        /// Repeats the getter's emptiness check, so a direct call never replaces a list that is
        /// already populated.
        /// </summary>
        private void UpdateRevisionsInfo()
        {
            if (toolrevisions == null || toolrevisions.Count == 0)
            {
                toolrevisions = new ToolRevisionServices(null).FindToolRevisions(OID);
            }
        }
    }
}
