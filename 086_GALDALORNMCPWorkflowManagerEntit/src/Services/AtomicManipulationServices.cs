/*
 * Copies a stored calculation under a new parent. It creates a fresh calculation plus its own
 * attachment, attachment content and design code rows in one short-lived MachineryDataModel.
 * Descriptive fields come from the reference, while status and user fields are reset so the copy
 * starts as an inactive draft in the parent's scope. All four new rows are saved by one
 * SaveChangesAsync call, and any failure is logged and yields null.
 */
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    public class AtomicManipulationServices
    {
        private static readonly ILogger log = new Logger();

        #region IAtomicCalculationServices Members

        public async Task<CalculationEntity> CopyCalculationAsync(TreeObjectEntity parent, string calcName,
            CalculationEntity refCalc)
        {
            // A null reference or a null parent is logged as a warning and returns null before any
            // database context is opened.
            if (refCalc == null)
            {
                log.Warn(typeof(AtomicManipulationServices),
                    $"Reference calculation is null, cannot copy null to {calcName}");
                return null;
            }

            if (parent == null)
            {
                log.Warn(typeof(AtomicManipulationServices), $"Parent tree object is null, cannot copy calculation to a null tree object");
                return null;
            }

            CalculationEntity result = null;
            using (var model = new MachineryDataModel())
            {
                try
                {
                    var newCalc = model.Calculations.Create();
                    newCalc.CalculationName = calcName;
                    newCalc.Status = CalculationStatus.Draft;
                    newCalc.parentTreeObjectID = parent.OID;
                    newCalc.ScopeOID = parent.ScopeOID;
                    newCalc.ToolType = refCalc.ToolType;
                    newCalc.Comments = refCalc.Comments;
                    newCalc.Description = refCalc.Description;
                    newCalc.ToolVersion = refCalc.ToolVersion;
                    newCalc.progID = refCalc.ProgID;
                    newCalc.CalculationIcon = refCalc.CalculationIcon;
                    newCalc.LastModified = DateTime.Now;
                    newCalc.ProductName = refCalc.ProductName;
                    newCalc.ProjectName = refCalc.ProjectName;
                    newCalc.modifiedBy = Environment.UserName?.ToUpper();
                    // The four user fields are cleared to empty strings rather than carried over
                    // from the reference.
                    newCalc.LockedBy = String.Empty;
                    newCalc.ImportedBy = String.Empty;
                    newCalc.OfflineBy = String.Empty;
                    newCalc.OpenedBy = String.Empty;
                    // History starts fresh with only this entry: the local time as year-month-day
                    // hours:minutes:seconds, then " - Copied by " and the uppercased user name.
                    newCalc.History = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " - Copied by " + Environment.UserName?.ToUpper();
                    newCalc.ReadOnly = false;
                    newCalc.IsActive = false;

                    var newAttachment = model.Attachments.Create();
                    // The attachment and its content are both looked up by the reference's
                    // AttachmentOID. When no attachment row exists, the null-conditional reads
                    // leave the copied names and description null.
                    var refAttachment = model.Attachments.Find(refCalc.AttachmentOID);

                    newAttachment.FileName = refAttachment?.FileName;
                    newAttachment.DisplayName = refAttachment?.DisplayName;
                    newAttachment.Description = refAttachment?.Description;
                    newAttachment.ScopeOID = parent.ScopeOID;
                    newAttachment.IsOpen = false;
                    newAttachment.ModifiedBy = Environment.UserName?.ToUpper();
                    var newContent = model.AttachmentContents.Create();
                    var refContent = model.AttachmentContents.Find(refCalc.AttachmentOID);
                    // The new content takes the new attachment's OID, which keeps the shared key
                    // that the reference lookup above relies on.
                    newContent.OID = newAttachment.OID;
                    if (refContent != null && refContent.Contents != null)
                    {
                        // The bytes go into a separately allocated array, so the copy does not
                        // share the reference's buffer. A missing content row or null Contents
                        // gives an empty array instead.
                        newContent.Contents = new byte[(refContent.Contents == null ? 0 : refContent.Contents.Length)];
                        refContent.Contents.CopyTo(newContent.Contents, 0);
                    }
                    else
                    {
                        newContent.Contents = new byte[0];
                    }

                    // Create new design codes
                    var newDc = model.DesignCodes.Create();
                    var refDc = model.DesignCodes.Find(refCalc.DesignCodeOID);
                    // Null or empty design code fields become empty strings, so if DesignCodeOID
                    // matches no row, all three fields are empty.
                    newDc.Chapter = (string.IsNullOrEmpty(refDc?.Chapter) ? string.Empty : refDc.Chapter);
                    newDc.Version = (string.IsNullOrEmpty(refDc?.Version) ? string.Empty : refDc.Version);
                    newDc.Society = (string.IsNullOrEmpty(refDc?.Society) ? string.Empty : refDc.Society);

                    // Link up everything!
                    newCalc.AttachmentOID = newAttachment.OID;
                    newCalc.DesignCodeOID = newDc.OID;

                    // Update the tree objects which the calculation depends on.
                    var parentDb = model.TreeObjects.Find(parent.OID);
                    if (parentDb != null)
                    {
                        // The parent instance tracked by this context is preferred. The caller's
                        // object is used only when no row with that OID is found.
                        parentDb.UpdateReferences(newCalc);
                    }
                    else
                    {
                        parent.UpdateReferences(newCalc);
                    }

                    // Save everything to DB and pray it works out
                    model.Calculations.Add(newCalc);
                    model.Attachments.Add(newAttachment);
                    model.AttachmentContents.Add(newContent);
                    model.DesignCodes.Add(newDc);

                    // All four Add calls above are written in this single save. An exception here
                    // or in any earlier step is caught below and logged with both calculation
                    // names, and result stays null.
                    await model.SaveChangesAsync();
                    result = newCalc;
                }
                catch (Exception e)
                {
                    log.Error(typeof(AtomicManipulationServices), $"Failed to copy calculation {refCalc.CalculationName} to {calcName}", e);
                }
            }

            return result;
        }

        #endregion
    }
}
