/*
 * Keeps calculation rows in a MachineryDataModel context held in a static field shared by all
 * instances, which the model-taking constructor and ResetModel replace for everyone. Not every
 * writer saves: AddCalculation only stages the entity in the context, while DeleteCalculation and
 * UpdateCalculation call SaveChanges, which also writes anything else pending. Reads return either
 * snapshots the context does not track or tracked entities reloaded from the database.
 * CheckCalculationState compares a caller's last-known modification time and signature with the
 * stored row to report whether the caller is up to date.
 */
using System.Collections.Generic;

using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.Common.Logger;
using System;
using System.Linq;
using System.Data.Entity;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository
{
    public class CalculationRepo
    {
        private static MachineryDataModel model;

        private readonly ILogger log = new Logger();

        public CalculationRepo()
        {
            if (model == null)
            {
                model = MachineryDataModel.Register();
            }
        }

        public CalculationRepo(MachineryDataModel model1)
        {
            model = model1;
        }

        public void AddCalculation(CalculationEntity entity)
        {
            if (entity == null)
            {
                log.Warn(typeof(CalculationRepo), "Cannot add calculation: entity is null.");
                return;
            }

            // An OID that is already known is skipped without a log entry; a new entity is only
            // added to the context and reaches the database at the next SaveChanges.
            CalculationEntity existedCalc = model.Calculations.Find(entity.OID);
            if (existedCalc == null)
            {
                model.Calculations.Add(entity);

                log.Info(typeof(CalculationRepo), entity.ToLog() + " is added in database.");
            }
        }

        public void DeleteCalculation(CalculationEntity entity)
        {
            if (entity == null)
            {
                log.Warn(typeof(CalculationRepo), "Cannot delate calculation: entity is null.");
                return;
            }

            // Delegates to the OID overload, which does nothing when no row has that OID.
            this.DeleteCalculation(entity.OID);
        }

        public void DeleteCalculation(Guid oid)
        {
            CalculationEntity existedCalc = model.Calculations.Find(oid);
            if (existedCalc != null)
            {
                model.Calculations.Remove(existedCalc);
                model.SaveChanges();

                log.Info(typeof(CalculationRepo), string.Format("Delete calculation {0} in database.", oid));	
            }
        }

        public void UpdateCalculation(CalculationEntity entity)
        {
            CalculationEntity existedCalc = model.Calculations.Find(entity.OID);

            if (existedCalc != null)
            {
                existedCalc.CalculationName = entity.CalculationName;
                existedCalc.Comments = entity.Comments;
                existedCalc.Description = entity.Description;
                existedCalc.ToolVersion = entity.ToolVersion;
                existedCalc.ProgID = entity.ProgID;
                existedCalc.CalculationIcon = entity.CalculationIcon;
                existedCalc.ProductName = entity.ProductName;
                existedCalc.ProjectName = entity.ProjectName;
                existedCalc.Status = entity.Status;
                existedCalc.RuleEdition = entity.RuleEdition;
                existedCalc.ParentTreeObject = entity.ParentTreeObject;
                // An empty AttachmentOID in the input keeps the stored link instead of clearing
                // it; every other listed field is overwritten, including with null.
                if (entity.AttachmentOID != Guid.Empty)
                {
                    existedCalc.AttachmentOID = entity.AttachmentOID;
                }
                existedCalc.LockedBy = entity.LockedBy;
                existedCalc.OfflineBy = entity.OfflineBy;
                existedCalc.OpenedBy = entity.OpenedBy;
                existedCalc.ImportedBy = entity.ImportedBy;
                existedCalc.LastModified = entity.LastModified;
                existedCalc.ModifiedBy = entity.ModifiedBy;
                model.SaveChanges();

                log.Info(typeof(CalculationRepo), existedCalc.ToLog() + " is updated in database.");
            }
        }

        public CalculationEntity GetCalculation(Guid calcKey, bool notrack = false)
        {
            if (notrack)
            {
                // This snapshot is not tracked, so edits to it are not saved by this context.
                return model.Calculations.AsNoTracking().FirstOrDefault(c=>c.OID==calcKey);
            }
            else
            {
                CalculationEntity calc = model.Calculations.Find(calcKey);
                if (calc != null)
                {
                    // Reload overwrites the tracked instance with database values, discarding any
                    // unsaved edits to it in the shared context.
                    model.Entry(calc).Reload();
                }
                return calc;
            }
        }

        public CalculationState CheckCalculationState(Guid calcKey, DateTime lastModified, string modifiedBy, out string openedBy, out string lockedBy, out string offlineBy)
        {
            // All outputs start as empty strings, so on Not_Found the caller gets empty names
            // rather than null.
            openedBy = string.Empty;
            lockedBy = string.Empty;
            offlineBy = string.Empty;

            CalculationEntity ct = model.Calculations.AsNoTracking().FirstOrDefault(c => c.OID == calcKey);
            if (ct == null)
            {
                return CalculationState.Not_Found;
            }

            CalculationState state = CalculationState.None;

            string lm = ct.ModifiedBySignature ?? string.Empty;
            string lb = ct.LockedBy ?? string.Empty;
            string ob = ct.OfflineBy ?? string.Empty;
            string mb = modifiedBy ?? string.Empty;
            // OpenedBy is passed through as stored and may be null, unlike the locked and offline
            // names, which are coalesced to empty.
            openedBy = ct.OpenedBy;
            lockedBy = lb;
            offlineBy = ob;
            // Up to date needs exactly the same LastModified and a signature equal when case is
            // ignored. A stored signature ABC with the caller's abc and the same time gives
            // Up_To_Date, while one tick of difference gives Out_Of_Date. A null on either side
            // counts as empty.
            if (ct.LastModified == lastModified && string.Equals(lm, mb, StringComparison.OrdinalIgnoreCase))
            {
                state |= CalculationState.Up_To_Date;
            }
            else
            {
                state |= CalculationState.Out_Of_Date;                
            }

            return state;
        }

        public CalculationEntity CreateCalculation()
        {
            // The new instance is not added to the context; pass it to AddCalculation to store it.
            CalculationEntity newCalc = model.Calculations.Create();
            return newCalc;
        }

        public IList<CalculationEntity> FindCalculationsInScope(Guid scopeId)
        {
            // The cast cannot fail, since ToList returns a List.
            var coll = model.Calculations.Where(c => c.ScopeOID == scopeId).ToList() as IList<CalculationEntity>;
            return coll;
        }

        public void ResetModel()
        {
            if (model != null)
            {
                 MachineryDataModel.Unregister(model);
            }
            model = MachineryDataModel.Register();
        }
    }
}
