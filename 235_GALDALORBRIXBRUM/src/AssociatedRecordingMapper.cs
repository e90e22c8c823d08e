/*
 * Maps associated recordings between CRecording rows and AssociatedRecording objects, on top of
 * the recording-role mapping done by the base class. Loading and saving each run the base step
 * first. They then handle the optional rAssociativeFunction reference and the basis collection,
 * which is kept in the RRecording_assessment table and keyed by rAssessment. On save, this
 * recording's basis rows are marked deleted and one new row is added for each current basis item,
 * so the table follows the collection.
 */
using System;

namespace GALDALOR.BRIX.BRUM 
{
    public class AssociatedRecordingMapper : RecordingRoleMapper
    {
        public const string TYPE_CODE = "ar";
        public AssociatedRecordingMapper(DA.RecordingDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) 
        {
        }

        public override string TypeCode 
		{
            get { return TYPE_CODE; }
        }

        /// <summary>
        /// Builds a new object instead of reusing one and marks it loading. The caller's core is
        /// attached before DoLoad reads the row found by FindRow. The object is marked loaded only
        /// after the fields and the basis loader are set up.
        /// </summary>
        public AssociatedRecording Find(Guid oid, RecordingCore core)
        {
            AssociatedRecording recording = (AssociatedRecording) CreateBusinessObject(oid);
            recording.MarkLoading();
            recording.Core = core;
            DoLoad(recording, FindRow(oid));
            recording.MarkLoaded();
            return recording;
        }

        public override IBusinessObject CreateBusinessObject(System.Guid oid)
        {
            return new AssociatedRecording(oid, MapperRegistry.UnitOfWork);
        }

        public override void DoLoad(IBusinessObject obj, System.Data.DataRow row)
        {
            base.DoLoad(obj, row);
            AssociatedRecording associatedRecording = (AssociatedRecording) obj;
            DA.RecordingData.CRecording associatedRecordingRow = (DA.RecordingData.CRecording) row;
            // A null rAssociativeFunction column leaves AssociativeFunction untouched. Otherwise
            // the function is resolved by oid through the registry's associative-function mapper.
            if (!associatedRecordingRow.IsrAssociativeFunctionNull())
                associatedRecording.AssociativeFunction = MapperRegistry.AssociativeFunction().Find(associatedRecordingRow.rAssociativeFunction);           
            LoadBasis((AssociatedRecording) obj);
        }

        public override void Save(IBusinessObject obj, System.Data.DataRow row)
        {
            base.Save(obj, row);
            AssociatedRecording recording = (AssociatedRecording) obj;
            DA.RecordingData.CRecording associatedRecordingRow = (DA.RecordingData.CRecording) row;
            associatedRecordingRow.mIsAssociatedRecording = true;
            // A null function clears the column value in the row.
            if (recording.AssociativeFunction != null)
                associatedRecordingRow.rAssociativeFunction = recording.AssociativeFunction.Oid;        
            else
                associatedRecordingRow.SetrAssociativeFunctionNull();
            // Deletion comes before addition. For example, with basis items X and Y, the old rows
            // for this oid become deleted and two new rows are added, (X, this oid) and (Y, this
            // oid).
            DeleteBasis(recording);
            AddBasis(recording);
        }

        public void LoadBasis(AssociatedRecording a) 
		{
            // Binds a lazy association loader to Basis. Rows come into RRecording_assessment
            // through the named stored procedure and are filtered by this recording's oid in
            // rAssessment. Elements are resolved through the recording-core mapper and the shared
            // cache.
            AssociationTableLoader<IRecording> assLoader = new AssociationTableLoader<IRecording>(
                DataSetHolder, MapperRegistry.RecordingCore(), Cache);
                assLoader.TableName = "RRecording_assessment";                
                assLoader.StoredProcedure = "SPXBMR_RecordingBasis";
                assLoader.Reference = a.Oid;
                assLoader.CollectionSort = "rAssessment";
                assLoader.Attach(a.Basis);
        }

        private void DeleteBasis(AssociatedRecording assessment) 
		{
            System.Data.DataRow[] rows = BasisRows(assessment.Oid);
            foreach (System.Data.DataRow row in rows) 
			{
                row.Delete();
            }
        }

        private System.Data.DataRow[] BasisRows(Guid oid) 
		{            
            DA.RecordingDataSetHolder holder = dataSetHolder as DA.RecordingDataSetHolder;
            return FindRows(oid, "rAssessment", holder.RecordingData.RRecording_assessmentTable);
        }

        /// <summary>
        /// Each new row pairs a basis item's oid in rBasis with this recording's oid in
        /// rAssessment. An empty Basis adds no rows.
        /// </summary>
        private void AddBasis(AssociatedRecording ar) 
		{
            DA.RecordingDataSetHolder holder = dataSetHolder as DA.RecordingDataSetHolder;
            
            foreach (IRecording basis in ar.Basis.Data.Values) 
			{
                DA.RecordingData.RRecording_assessment recording = holder.RecordingData.RRecording_assessmentTable.NewRRecording_assessment();
                recording.rBasis = basis.Oid;
                recording.rAssessment = ar.Oid;
                holder.RecordingData.RRecording_assessmentTable.Rows.Add(recording);
            }
        }
    }
}
