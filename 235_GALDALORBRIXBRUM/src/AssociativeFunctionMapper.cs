/*
 * Maps associative functions between CAssociativeFunctionTable rows and AssociativeFunction
 * objects. The arguments are kept in the separate RAssociativeFunction_arguments table and keyed
 * by rAssociativeFunction. Loading reads the scalar columns, resolves the product through the
 * recording-concept mapper and then loads the arguments eagerly. Saving writes the columns back
 * under type code "a", marks the function's existing argument rows deleted and adds one row for
 * each current argument.
 */
using System;
using System.Data;

namespace GALDALOR.BRIX.BRUM 
{
    public class AssociativeFunctionMapper : Mapper, IAssociativeFunctionFinder
    {
        public const string TYPE_CODE = "a";
        
        public override string TypeCode
        {
            get { return AssociativeFunctionMapper.TYPE_CODE; }
        }

        public AssociativeFunctionMapper(DA.RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) 
        {
        }

        protected override DataTable Table 
		{
            get 
			{
                DA.RecordingKnownledgeDataSetHolder holder = dataSetHolder as DA.RecordingKnownledgeDataSetHolder;
                return holder.RecordingKnownledgeData.CAssociativeFunctionTable;
            }
        }

        public override IBusinessObject CreateBusinessObject(System.Guid oid)
        {
            return new AssociativeFunction(oid, MapperRegistry.UnitOfWork);
        }

        public AssociativeFunction Find(System.Guid oid) 
		{
            AssociativeFunction af = (AssociativeFunction) AbstractFind(oid);
            return af;
        }

        /// <summary>
        /// Fills the whole knowledge dataset first, then maps every row of the function table
        /// through the base Find(row). An empty table gives an empty list.
        /// </summary>
        public override ItemList<IBusinessObject> Find()
        {
            ItemList<IBusinessObject> result = new ItemList<IBusinessObject>();
            (DataSetHolder as DA.RecordingKnownledgeDataSetHolder).Fill();
            foreach (System.Data.DataRow row in Table.Rows)
                result.Add(Find(row) as AssociativeFunction);
            return result;
        }

        /// <summary>
        /// After the base fields are written, this writes the name, this mapper's type code, the
        /// nonconformity flag and the product oid. Product must be set, because its Oid is read
        /// without a null check. The argument rows are rewritten last.
        /// </summary>
        public override void Save(IBusinessObject obj, System.Data.DataRow row)
        {
            base.Save(obj, row);
            AssociativeFunction associativeFunction = (AssociativeFunction) obj;
            DA.RecordingKnownledgeData.CAssociativeFunction associativeFunctionRow = (DA.RecordingKnownledgeData.CAssociativeFunction) row;
            associativeFunctionRow.mName = associativeFunction.Name;
            associativeFunctionRow.mTypeCode = TypeCode;
            associativeFunctionRow.mNc = associativeFunction.NonConformity;
            associativeFunctionRow.rProduct = associativeFunction.Product.Oid;
            DeleteAssociativeFunctionReference(associativeFunction);
            AddAssociativeFunctionReference(associativeFunction);
        }

        private void DeleteAssociativeFunctionReference(AssociativeFunction associativeFunction) {
            System.Data.DataRow[] rows = RAssociativeFunction_argumentsRows(associativeFunction.Oid);
            foreach (System.Data.DataRow row in rows) {
                row.Delete();
            }
        }

        private System.Data.DataRow[] RAssociativeFunction_argumentsRows(Guid oid) 
		{            
            DA.RecordingKnownledgeDataSetHolder holder = dataSetHolder as DA.RecordingKnownledgeDataSetHolder;
            return FindRows(oid, "rAssociativeFunction", holder.RecordingKnownledgeData.RAssociativeFunction_argumentsTable);
        }

        /// <summary>
        /// Each new row pairs this function's oid with one argument concept's oid. A function with
        /// no arguments gets no rows.
        /// </summary>
        private void AddAssociativeFunctionReference(AssociativeFunction associativeFunction) 
		{
            DA.RecordingKnownledgeDataSetHolder holder = dataSetHolder as DA.RecordingKnownledgeDataSetHolder;
            
            foreach (RecordingConcept rc in associativeFunction.Arguments.Data.Values) 
			{
                DA.RecordingKnownledgeData.RAssociativeFunction_arguments associativeFunctionArguments = holder.RecordingKnownledgeData.RAssociativeFunction_argumentsTable.NewRAssociativeFunction_arguments();
                associativeFunctionArguments.rAssociativeFunction = associativeFunction.Oid;
                associativeFunctionArguments.rArguments = rc.Oid;
                holder.RecordingKnownledgeData.RAssociativeFunction_argumentsTable.Rows.Add(associativeFunctionArguments);
            }
        }

        /// <summary>
        /// Product is resolved by oid through the recording-concept mapper. LoadArguments then
        /// fills the Arguments collection right away, not lazily.
        /// </summary>
        public override void DoLoad(IBusinessObject obj, System.Data.DataRow row) 
		{
            AssociativeFunction associativeFunction = (AssociativeFunction) obj;
            DA.RecordingKnownledgeData.CAssociativeFunction associativeFunctionRow = (DA.RecordingKnownledgeData.CAssociativeFunction) row;
            associativeFunction.Name = associativeFunctionRow.mName;
            associativeFunction.NonConformity = associativeFunctionRow.mNc;
            associativeFunction.Product = MapperRegistry.RecordingConcept().Find(associativeFunctionRow.rProduct);
            LoadArguments(associativeFunction);
        }

        /// <summary>
        /// Brackets the read with MarkLoading and MarkLoaded on Arguments. First, this function's
        /// rows are pulled into the local RAssociativeFunction_arguments table through the named
        /// stored procedure. They are then read back from that table, and each rArguments oid is
        /// resolved to a RecordingConcept and added.
        /// </summary>
        public void LoadArguments(AssociativeFunction associativeFunction) 
		{
            associativeFunction.Arguments.MarkLoading();
            DA.RecordingKnownledgeDataSetHolder holder = dataSetHolder as DA.RecordingKnownledgeDataSetHolder;
            holder.FillFromReference("RAssociativeFunction_arguments", "SPXBMR_AssociativeFunctionArguments", associativeFunction.Oid, false);
            System.Data.DataRow[] rows = RAssociativeFunction_argumentsRows(associativeFunction.Oid);

            foreach (System.Data.DataRow row in rows) 
			{                
                RecordingConcept recordingConcept = MapperRegistry.RecordingConcept().Find((Guid) row["rArguments"]);
                associativeFunction.Arguments.Add(recordingConcept);
            }
            associativeFunction.Arguments.MarkLoaded();
        }
    }
}
