/*
 * Maps qualitative recording protocols, which carry a set of possible recording concepts held in a
 * separate association table. DoLoad and Connect attach an association loader that reads rows of
 * that table keyed on the protocol's Oid and builds each concept through the recording-concept
 * mapper. Save rewrites the association rows only when the collection has been loaded, by deleting
 * every existing row for the protocol and adding one row per concept.
 */
namespace GALDALOR.BRIX.BRUM
{
	using System;
	using System.Data;
	using GALDALOR.BRIX.BRUM.DA;

	/// <summary>
	/// Summary description for QualitativeRecordingProtocolMapper.
	/// </summary>
	public class QualitativeRecordingProtocolMapper : AbstractRecordingProtocolMapper, IQualitativeRecordingProtocolFinder
	{
		private const string TYPE_CODE = "q";
		public override string TypeCode
		{
			get
			{
				return TYPE_CODE;
			}
		}

		public QualitativeRecordingProtocolMapper(RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
			: base(dataSetHolder, mapperRegistry)
		{
		}

		public QualitativeRecordingProtocol Find(System.Guid oid)
		{
			return (QualitativeRecordingProtocol)AbstractFind(oid);
		}

		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			return new QualitativeRecordingProtocol(oid, this.MapperRegistry.UnitOfWork);
		}

		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
			base.DoLoad(obj, row);
			RecordingKnownledgeData.CRecordingProtocol rprow = (RecordingKnownledgeData.CRecordingProtocol) row;
			QualitativeRecordingProtocol aProtocol = (QualitativeRecordingProtocol) obj;

			// The concepts are attached lazily through the loader rather than read here.
			LoadPossibleRecordingConcepts(aProtocol);

		}


		public void LoadPossibleRecordingConcepts(QualitativeRecordingProtocol recordingProtocol)
		{
			// The loader resolves each association row's concept through the registry's
			// recording-concept mapper and shares this mapper's cache.
			AssociationTableLoader<RecordingConcept> assocLoader = new AssociationTableLoader<RecordingConcept>(DataSetHolder, MapperRegistry.RecordingConcept(), Cache);
			assocLoader.Table = this.RecordingKnownledgeDataSetHolder.RecordingKnownledgeData.RQualitativeRecordingProtocol_possibleRecordingConceptTable;
			assocLoader.Reference = recordingProtocol.Oid;
			assocLoader.CollectionSort = "rQualitativeRecordingProtocol";
			assocLoader.Attach(recordingProtocol.PossibleRecordingConcepts);
		}

		public override void Save(IBusinessObject obj, DataRow row)
		{
			base.Save(obj, row);
			RecordingKnownledgeData.CRecordingProtocol rprow = (RecordingKnownledgeData.CRecordingProtocol) row;
			QualitativeRecordingProtocol aProtocol = (QualitativeRecordingProtocol) obj;

			// An unloaded collection is skipped, since rewriting from its empty contents would
			// delete every stored association.
			if (aProtocol.PossibleRecordingConcepts.IsLoaded)
			{
				// Delete then add replaces the whole set: if the rows held A and B and the
				// collection now holds B and C, both old rows are marked deleted and rows for B
				// and C are added.
				this.DeletePossibleRecordingConcept(aProtocol);
				this.AddPossibleRecordingConcept(aProtocol);
			}

		}

		private void DeletePossibleRecordingConcept(QualitativeRecordingProtocol recordingProtocol)
		{
			foreach (DataRow row in this.QualitativeRecordingProtocol_possibleRecordingConceptRows(recordingProtocol.Oid))
				row.Delete();
		}

		private DataRow[] QualitativeRecordingProtocol_possibleRecordingConceptRows(Guid oid)
		{
			// Finds all association rows whose rQualitativeRecordingProtocol column equals the
			// given Oid.
			return this.FindRows(oid, "rQualitativeRecordingProtocol", this.DataSetHolder.DataSet.Tables["RQualitativeRecordingProtocol_possibleRecordingConcept"]);
		}

		private void AddPossibleRecordingConcept(QualitativeRecordingProtocol recordingProtocol)
		{
			foreach(RecordingConcept concept in recordingProtocol.PossibleRecordingConcepts.Data.Values)
			{
				// One new row per concept in the collection, linking the protocol Oid to the
				// concept Oid.
				DataRow row = this.DataSetHolder.DataSet.Tables["RQualitativeRecordingProtocol_possibleRecordingConcept"].NewRow();
				row["rQualitativeRecordingProtocol"] = recordingProtocol.Oid;
				row["rPossibleRecordingConcept"] = concept.Oid;
				this.DataSetHolder.DataSet.Tables["RQualitativeRecordingProtocol_possibleRecordingConcept"].Rows.Add(row);
			}
		}


		public override void Connect(IBusinessObject obj)
		{
			base.Connect(obj);

			QualitativeRecordingProtocol qrp = obj as QualitativeRecordingProtocol;

			IUnitOfWork workX = obj.UnitOfWork;

			if (workX == null)
				return;

			// The collection is connected to the unit of work before the loader is attached again.
			qrp.PossibleRecordingConcepts.Connect(workX);
			LoadPossibleRecordingConcepts(qrp);
		}

		public override void Disconnect(IBusinessObject obj)
		{
			base.Disconnect (obj);

			QualitativeRecordingProtocol qrp = obj as QualitativeRecordingProtocol;

			qrp.PossibleRecordingConcepts.Disconnect();
		}

	}
}
