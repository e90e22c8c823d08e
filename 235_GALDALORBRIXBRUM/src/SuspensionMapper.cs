/*
 * Maps suspension objects to and from rows of the CSuspension table. On load it links each
 * suspension to its task through the task core mapper, and on save it stores the task's Oid.
 */
using System.Data;

using BO = GALDALOR.BRIX.BRUM;
using DS = GALDALOR.BRIX.BRUM.DA;
using PlanningData = GALDALOR.BRIX.BRUM.DA.PlanningData;

namespace GALDALOR.BRIX.BRUM
{
	public class SuspensionMapper : Mapper
	{
		public const string TYPE_CODE = "s";
		public override string TypeCode { get { return TYPE_CODE; } }

		public SuspensionMapper(DS.PlanningDataSetHolder dataSetHolder,
			MapperRegistry mapperRegistry)
			: base(dataSetHolder, mapperRegistry) { }

		private DS.PlanningDataSetHolder PlanningDataSetHolder { get { return (DS.PlanningDataSetHolder)DataSetHolder; } }
		protected override DataTable Table { get { return PlanningDataSetHolder.PlanningData.CSuspensionTable; } }

		public BO.Suspension Find(System.Guid oid) { return (BO.Suspension)AbstractFind(oid); }

		public override IBusinessObject CreateBusinessObject(System.Guid oid)
		{
			return new BO.Suspension(oid, MapperRegistry.UnitOfWork);
		}

		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
            PlanningData.CSuspension suspension = (PlanningData.CSuspension)row;
            BO.Suspension suspensionObj = (BO.Suspension)obj;
            // The task is resolved through the task core mapper, whose Find returns the core even
            // when the Oid belongs to a task role.
            suspensionObj.Task = MapperRegistry.TaskCore().Find(suspension.rTask);
            suspensionObj.Name = suspension.mName;
            suspensionObj.SuspendedOn = suspension.mSuspendedOn;
            // A null lifted-on column leaves the property at its default, which Save treats as not
            // lifted.
            if (!suspension.IsmSuspensionLiftedOnNull()) 
                suspensionObj.SuspensionLiftedOn = suspension.mSuspensionLiftedOn;
		}

		public override void Save(IBusinessObject obj, DataRow row)
		{
			base.Save(obj, row);
            BO.Suspension suspensionObj = (BO.Suspension)obj;
            PlanningData.CSuspension suspension = (PlanningData.CSuspension)row;

			suspension.rTask = suspensionObj.Task.Oid;
			suspension.mName = suspensionObj.Name;
            suspension.mSuspendedOn = suspensionObj.SuspendedOn;
            // DateTime.MinValue stands for a suspension not yet lifted; in that case the column is
            // left unchanged instead of being written.
            if (suspensionObj.SuspensionLiftedOn > System.DateTime.MinValue)
                suspension.mSuspensionLiftedOn = suspensionObj.SuspensionLiftedOn;
		}
	}
}
