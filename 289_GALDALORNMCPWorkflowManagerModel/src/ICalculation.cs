/*
 * Contract for a calculation record with metadata, status, version numbers, lock and ownership
 * fields, a parent component and function, and a list of attachments. Data moves in and out
 * through streams or by copying from another calculation. Activate returns a started Process along
 * with watch file paths, a message, and a flag for embedding it in the workflow.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface ICalculation
    {
        string AttachmentName { get; }
        IList<IAttachment> Attachments { get; }
        Icon CalculationIcon { get; set; }
        string CalculationName { get; set; }
        string CalculationProgram { get; }
        string Comments { get; set; }
        string Description { get; set; }
        string History { get; set; }
        string ImportedBy { get; set; }
        bool IsActive { get; set; }
        DateTime LastModified { get; set; }
        string LockedBy { get; set; }
        int MainVersion { get; }
        int MinVersion { get; }
        IEmployee ModifiedBy { get; }
        string ModifiedBySignature { get; }
        string OfflineBy { get; set; }
        Guid OID { get; }
        string OpenedBy { get; set; }
        IComponent ParentComponent { get; }
        IMachineryFunction ParentFunction { get; }
        string ProductName { get; set; }
        string ProgID { get; set; }
        string ProjectName { get; set; }
        bool ReadOnly { get; set; }
        IDesignCode RuleEdition { get; set; }
        /// <summary>
        /// Only the numbers 1 to 7 are named, so a cast from any other int gives a status with no
        /// name.
        /// </summary>
        CalculationStatus Status { get; set; }
        string StatusShortName { get; }
        string Tool { get; }
        ToolType ToolType { get; set; }
        string ToolVersion { get; set; }

        void SetAttachment(string file);
        void Refresh();
        Stream LoadDataToStream();
        void SaveDataFromStream(Stream stream);
        /// <summary>
        /// Callers that omit updateHistory pass true, because optional defaults are compiled into
        /// each call site.
        /// </summary>
        void CopyCalculationData(ICalculation calculation, bool updateHistory = true);
        Process Activate(out string[] watchfiles, out string message, out bool embedInWorkflow);
        /// <summary>
        /// Prepares the calculation's files as Activate does but starts nothing: the command and arguments let the caller open them.
        /// </summary>
        void PreActivate(out string[] watchfiles, out string message, out bool embedInWorkflow, out string command, out string arguments);
        void AddAttachment(string file, string name);
        void UpdateAttachment(string file);
        /// <summary>
        /// The bool result comes together with a message out value, which the caller receives in
        /// either case.
        /// </summary>
        bool ExportToFolder(string folderName, string fileName, out string message);
        void ChangeCalculationActiviate();
    }
}
