/*
 * Maps TaskReference objects to rows of the RTask_accountability table in the accountability
 * dataset. Each object links a task to an accountability, with planned, implemented and estimated
 * remaining fractions and an optional status. Load is overridden: an object that is already loaded
 * comes back unchanged, and a missing row yields null without filling the dataset. Otherwise the
 * row is copied into the object between MarkLoading and MarkLoaded. DoLoad resolves the task and
 * the accountability through their registry mappers, and Save writes the same fields back by oid.
 */
using System;
using System.Data;
using static GALDALOR.BRIX.BRUM.Accountability;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
    public class TaskReferenceMapper : Mapper
    {
        public const string TYPE_CODE = "t";
        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }

        public TaskReferenceMapper(AccountabilityDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry)
        {
        }

        protected override DataTable Table
        {
            get
            {
                AccountabilityDataSetHolder accountabilityDataSetHolder  = (AccountabilityDataSetHolder) DataSetHolder;
                return accountabilityDataSetHolder.AccountabilityData.RTask_accountabilityTable;
            }
        }

        protected AccountabilityDataSetHolder AccountabilityDataSetHolder
        {
            get { return (AccountabilityDataSetHolder) DataSetHolder; }
        }

        public TaskReference Find(Guid oid)
        {
            return (TaskReference)AbstractFind(oid);
        }

        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            return new TaskReference(oid, MapperRegistry.UnitOfWork);
        }

        public override IBusinessObject Load(IBusinessObject obj)
        {
            // Ghost checks and load marking apply only to BusinessObject instances; any other
            // IBusinessObject is loaded by DoLoad alone, with no attachment loading.
            BusinessObject businessObject = obj as BusinessObject;
            if (businessObject != null)
                if (!businessObject.IsGhost)
                    return businessObject;

            // Now load it.
            DataRow row = FindRow(obj.Oid);
            if (row == null)
            {
                obj = null;
                return obj;
            }

            if (businessObject != null) businessObject.MarkLoading();
            DoLoad(obj, row);

            if (businessObject != null)
            {
                // LoadAttachments runs after DoLoad and before MarkLoaded, so attachments are
                // loaded while the object still counts as loading.
                LoadAttachments(businessObject);
                businessObject.MarkLoaded();
            }

            return obj;
        }


        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            GALDALOR.BRIX.BRUM.DA.AccountabilityData.RTask_accountability taskReferenceRow = (GALDALOR.BRIX.BRUM.DA.AccountabilityData.RTask_accountability) row;
            TaskReference taskReference = (TaskReference) obj;

            taskReference.ReferredTask = MapperRegistry.TaskCore().Find(taskReferenceRow.rTask);
            taskReference.Accountability = MapperRegistry.Accountability().Find(taskReferenceRow.rAccountability);
            taskReference.ProposedFraction = taskReferenceRow.mPlannedFraction;
            taskReference.ImplementedFraction = taskReferenceRow.mImplementedFraction;
            taskReference.EstimatedRemainingFraction = taskReferenceRow.mEstimatedRemainingFraction;
            // A null mStatus leaves Status unassigned.
            if (!taskReferenceRow.IsmStatusNull())
                taskReference.Status = taskReferenceRow.mStatus;
        }

        public override void Save(IBusinessObject obj, DataRow row)
        {
            base.Save(obj, row);
            GALDALOR.BRIX.BRUM.DA.AccountabilityData.RTask_accountability taskReferenceRow = (GALDALOR.BRIX.BRUM.DA.AccountabilityData.RTask_accountability) row;
            TaskReference taskReference = (TaskReference) obj;

            // ReferredTask and Accountability are dereferenced directly, so both must be set.
            // mStatus is always written from Status, while DoLoad reads it only when the column is
            // not null.
            taskReferenceRow.rTask = taskReference.ReferredTask.Oid;
            taskReferenceRow.rAccountability = taskReference.Accountability.Oid;
            taskReferenceRow.mPlannedFraction = taskReference.ProposedFraction;
            taskReferenceRow.mImplementedFraction = taskReference.ImplementedFraction;
            taskReferenceRow.mEstimatedRemainingFraction = taskReference.EstimatedRemainingFraction;
            taskReferenceRow.mStatus = taskReference.Status;
		}
    }
}
