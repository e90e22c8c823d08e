/*
 * A task-role mapper whose members do no persistence work. Save and the DataRow DoLoad are empty,
 * CreateBusinessObject returns null, and the reader DoLoad throws. Only TypeCode carries a value,
 * "tr", which callers can read without any loading taking place.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
    public class TaskRoleMappergggg : AbstractTaskMapper
    {
        public const string TYPE_CODE = "tr";

        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }

        public TaskRoleMappergggg(PlanningDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
            : base(dataSetHolder, mapperRegistry)
        {
        }

        public override void Save(IBusinessObject obj, DataRow row)
        {
        }

        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            return null;
        }

        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
        }

        public override void DoLoad(BusinessObject bo, IDataReader reader)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
