/*
 * Forwards calls to a CalculationRepo built either with the caller's MachineryDataModel or with
 * none, so services given the same model work through it together. Beyond forwarding, the class
 * adds only null checks and the choice of repository call by SavingType.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Annotations;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    public class CalculationServices
    {
        private CalculationRepo repo = null;

        public CalculationServices(MachineryDataModel model = null)
        {
            this.repo = (model == null) ? new CalculationRepo() : new CalculationRepo(model);
        }

        /// <summary>
        /// Chooses the repository call from savingType, which defaults to Edit (update). A null
        /// calculation does nothing, and a value matching none of the three cases falls through
        /// with no call.
        /// </summary>
        public void SaveCalculation(CalculationEntity calculation, SavingType savingType = SavingType.Edit)
        {
            if (calculation == null)
            {
                return;
            }
            switch (savingType)
            {
                case SavingType.Add:
                    repo.AddCalculation(calculation);
                    break;
                case SavingType.Delete:
                    repo.DeleteCalculation(calculation);
                    break;
                case SavingType.Edit:
                    repo.UpdateCalculation(calculation);
                    break;
            }
        }

        /// <summary>
        /// notrack is passed unchanged to GetCalculation.
        /// </summary>
        public CalculationEntity FindCalculation(Guid calcKey, bool notrack = false)
        {
            return this.repo.GetCalculation(calcKey, notrack);
        }

        /// <summary>
        /// The repository fills the three user fields through out parameters alongside the returned
        /// state.
        /// </summary>
        public CalculationState CheckCalculationState(Guid calcKey, DateTime lastModified, [NotNull]string modifiedBy,
            out string openedBy, out string lockedBy, out string offlineBy)
        {
            return this.repo.CheckCalculationState(calcKey, lastModified, modifiedBy, out openedBy, out lockedBy,
                out offlineBy);
        }

        /// <summary>
        /// Returns the argument itself, so a null entity comes back null and nothing is added.
        /// </summary>
        public CalculationEntity AddCalculation(CalculationEntity entity)
        {
            if (entity != null)
            {
                this.repo.AddCalculation(entity);
            }
            return entity;
        }

        public void DeleteCalculation(CalculationEntity entity)
        {
            this.repo.DeleteCalculation(entity);
        }

        public CalculationEntity CreateCalculation()
        {
            return this.repo.CreateCalculation();
        }

        public IList<CalculationEntity> FindCalculationsInScope(Guid scopeId)
        {
            return this.repo.FindCalculationsInScope(scopeId);
        }

        public void ResetModel()
        {
            this.repo.ResetModel();
        }

    }
}
