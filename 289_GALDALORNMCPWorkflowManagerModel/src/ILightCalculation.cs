/*
 * Describes a light record of a calculation or an attachment. Each is exposed both as an object
 * and as an XmlElement, and the IsCalculation and IsAttachment flags tell which is present. The
 * record carries display data such as tool, tool version, status, rule edition, icon and scope. It
 * can attach drawings, detach them and test whether it owns one. Reload and CheckCalculationState
 * work against the stored calculation.
 */
using System;
using System.Drawing;
using System.Xml;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface ILightCalculation
    {
        ICalculation Calculation { get; }
        IAttachment Attachment { get; }
        XmlElement XmlCalculation { get; }
        XmlElement XmlAttachment { get; }
        bool IsCalculation { get; }
        bool IsAttachment { get; }
        string Name { get; set; }

        string ProductName { get; set; }
        string FileName { get; set; }
        DateTime LastModified { get; set; }
        /// <summary>
        /// ModifiedBy has no setter while LastModified has one, so only the date can be changed
        /// through this interface.
        /// </summary>
        string ModifiedBy { get; }

        IDesignCode RuleEdition { get; set; }

        string Comments { get; set; }
        CalculationStatus Status { get; set; }
        ToolType ToolType { get; set; }
        string Tool { get; set; } // NauticusTool or attachmentFile

        string ToolVersion { get; set; }
        string ProgID { get; set; }
        string Description { get; set; }
        Icon Icon { get; set; }

        IScope Scope { get; set; }
        bool IsOffline { get; }
        void SetAttachment(string file);
        bool IsOwner(IDrawing drawing);
        void Detach(IDrawing drawing);
        void Attach(IDrawing drawing);
        bool IsActive { get; set; }
        /// <summary>
        /// Reads the calculation again from the store.
        /// </summary>
        void Reload();
        /// <summary>
        /// The stored calculation's state against this copy, with who has it opened, locked or offline.
        /// </summary>
        CalculationState CheckCalculationState(out string openedBy, out string lockedBy, out string offlineBy);
    }
}
