/*
 * Describes one calculation tool held in a library: its names, version numbers, check-out state,
 * raw content as a byte array, and the history fields of one revision. Callers change it through
 * the settable properties, SetProperties, and the CheckOut and CheckIn pair. CheckOut and CheckIn
 * report success as a bool and pass a message back through an out parameter.
 */
using System;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface ICalculationTool
    {
        string Description { get; set; }
        string Name { get; set; }
        string FullName { get; set; }
        bool CheckOutStatus { get; }
        string CheckedOutResponsible { get; }
        System.Guid OID { get; }
        string VersionNauticusToolLocal { get; }
        int Version { get; }
        int VersionLatest { get; }
        string ToolTypeDescription { get; set; }
        string ActivateIdentifier { get; }
        string RuleReference { get; set; }
        byte[] ByteArray { get; }

        //History
        ActionType RevisionAction { get; set; }
        string RevisionDescription { get; set; }
        string OriginalPath { get; set; }
        DateTime RevisionDateSort { get; set; }
        string RevisionResponsible { get; set; }
        string RevisionDate { get; }

        /// <summary>
        /// Takes the version as a string, while Version and VersionLatest are exposed as integers.
        /// </summary>
        void SetProperties(string name, string ruleReference, string version, string tooltype, string description, string responsibleUnit, string ruleEdition);
        bool CheckIn(string filename, out string message);
        bool CheckOut(out string message);
        string ResponsibleUnit { get; set; }
        string RuleEdition { get; set; }
        void InitialMissingAttributes();
        void ForceUpdate();
    }
}
