/*
 * Maps reference objects to and from rows of the CReference table in the planning data set. Load
 * returns an object that is already loaded unchanged, fetches a missing row through the data set
 * holder, and fills the object with DoLoad. DoLoad resolves the plan and proposed task through the
 * task core mapper and decodes the dependency links. Save does the reverse: each dependency
 * becomes a 19-byte record (16-byte GUID, two-byte lag, one type byte) in a binary column, and
 * each Info string goes, in the same order, into a semicolon-terminated text column.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using System.IO;
using GALDALOR.BRIX.BRUM.DA;
using RefObj = GALDALOR.BRIX.BRUM.Plan.Reference;

namespace GALDALOR.BRIX.BRUM
{
	public class ReferenceMapper : Mapper
	{
		public const string TYPE_CODE = "r";
		public override string TypeCode { get { return TYPE_CODE; } }

		public ReferenceMapper(PlanningDataSetHolder dataSetHolder,
			MapperRegistry mapperRegistry)
			: base(dataSetHolder, mapperRegistry) { }

		protected override DataTable Table { get { return PlanningDataSetHolder.PlanningData.CReferenceTable; } }
		protected PlanningDataSetHolder PlanningDataSetHolder { get { return (PlanningDataSetHolder)DataSetHolder; } }

		public RefObj Find(Guid oid) { return (RefObj)AbstractFind(oid); }

		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			return new RefObj(oid, MapperRegistry.UnitOfWork);
		}

		public override IBusinessObject Load(IBusinessObject obj)
		{
			BusinessObject busObj = obj as BusinessObject;
			// An object that is not a ghost is already filled, so it is returned without touching
			// the data set.
			if (busObj != null)
				if (!busObj.IsGhost) return busObj;

			try
			{
				DataRow row = FindRow(obj.Oid);
				if (row == null)
				{
					// One or more rows are missing. Load the object from database
					PlanningDataSetHolder.FillReference(obj.Oid);
                    row = FindRow(obj.Oid);
					// If the fill still yields no row, the null object and null row make DoLoad
					// throw, so the catch below turns this case into a null return as well.
					if (row == null)
						obj = null;
				}
				// MarkLoading before DoLoad and MarkLoaded after the attachments bracket the whole
				// fill of the object.
				if (busObj != null)
					busObj.MarkLoading();

				DoLoad(obj, row);

				if (busObj != null)
				{
					LoadAttachments(busObj);
					busObj.MarkLoaded();
				}
			}
			catch
			{
				obj = null; // Signal failure to load
			}
			return obj;
		}

		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
			DA.PlanningData.CReference reference = (DA.PlanningData.CReference)row;
			RefObj referenceObj = (RefObj)obj;
            // Plan and proposed task are not mapped directly; both are read from the task core
            // found by the row's references.
            referenceObj.Plan = MapperRegistry.TaskCore().Find(reference.rPlan).Plan;
			referenceObj.ProposedTask = MapperRegistry.TaskCore().Find(reference.rReferencedTask).ProposedTask;

			if (!reference.IsmDependentsNull()) referenceObj.Dependents.AddRange(BytesToDep(referenceObj, reference.mDependents));
			if (!reference.IsmConsequentsNull()) referenceObj.Consequents.AddRange(BytesToCons(referenceObj, reference.mConsequents));
			
			string[] infos;
			if (!reference.IsmDependentInfoNull())
			{
                // Save ends every Info with ';', so two dependents stored as "a;b;" split into
                // "a", "b" and a trailing empty entry. Entries are matched to dependents by
                // position, so both columns must keep the same order.
                infos = reference.mDependentInfo.Split(';');
				for (int i = 0; i < referenceObj.Dependents.Count; i++)
				{
					referenceObj.Dependents[i].Info = infos[i];
				}
			}
			if (!reference.IsmConsequentInfoNull())
			{
                infos = reference.mConsequentInfo.Split(';');
				for (int i = 0; i < referenceObj.Consequents.Count; i++)
				{
					referenceObj.Consequents[i].Info = infos[i];
				}
			}
		}

		/// <summary>
		/// Decodes consecutive 19-byte records, so 38 bytes give two dependencies. The GUID names
		/// the other reference, which is loaded with Find.
		/// </summary>
		private List<RefObj.Dependency> BytesToDep(RefObj consequent, byte[] depbytes)
		{
			List<RefObj.Dependency> deplist = new List<RefObj.Dependency>();

			// Normalize bytes [16=guid, 2=int16, 1=byte]
			depbytes = NormalizeBytes(depbytes, 19);
			using (MemoryStream memoryStream = new MemoryStream(depbytes, false))
			{
				BinaryReader binarStream = new BinaryReader(memoryStream);
				for (int i = 0; i < memoryStream.Length / 19; i++)
				{
					byte[] gbytes = binarStream.ReadBytes(16);
					Guid goid = new Guid(gbytes);
					RefObj del = Find(goid);
					// If the other reference already yields the matching dependency, that object
					// is reused rather than duplicated. The lag and type bytes are still read so
					// the next record starts on the 19-byte boundary.
					RefObj.Dependency dep = del.GetConsequent(consequent);
					if (dep != null)
					{
						// The dependency already exists.
						deplist.Add(dep);
						// Ignore the rest.
						binarStream.ReadInt16();
						binarStream.ReadByte();
					}
					else
					{
						short lag = binarStream.ReadInt16();
						RefObj.Dependency.DType type = (RefObj.Dependency.DType)binarStream.ReadByte();
						deplist.Add(new RefObj.Dependency(consequent, del, lag, type));
					}
				}
			}
			return deplist;
		}

		/// <summary>
		/// Mirror of BytesToDep for the consequent side: the GUID is looked up, and the dependency
		/// from GetDependent is reused when present.
		/// </summary>
		private List<RefObj.Dependency> BytesToCons(RefObj dependent, byte[] consbytes)
		{
			List<RefObj.Dependency> conslist = new List<RefObj.Dependency>();

			// Normalize bytes [16=guid, 2=int16, 1=byte]
			consbytes = NormalizeBytes(consbytes, 19);
			using (MemoryStream memoryStream = new MemoryStream(consbytes, false))
			{
				BinaryReader binarStream = new BinaryReader(memoryStream);
				for (int i = 0; i < memoryStream.Length / 19; i++)
				{
					byte[] gbytes = binarStream.ReadBytes(16);
					Guid goid = new Guid(gbytes);
					RefObj cons = Find(goid);
					RefObj.Dependency dep = cons.GetDependent(dependent);
					if (dep != null)
					{
						// The dependency already exists.
						conslist.Add(dep);
						// Ignore the rest.
						binarStream.ReadInt16();
						binarStream.ReadByte();
					}
					else
					{
						short lag = binarStream.ReadInt16();
						RefObj.Dependency.DType type = (RefObj.Dependency.DType)binarStream.ReadByte();
						conslist.Add(new RefObj.Dependency(cons, dependent, lag, type));
					}
				}
			}
			return conslist;
		}

		public override void Save(IBusinessObject obj, DataRow row)
		{
			base.Save(obj, row);
			RefObj refObj = (RefObj)obj;
			DA.PlanningData.CReference referenceRow = (DA.PlanningData.CReference)row;

            referenceRow.rReferencedTask = refObj.ProposedTask.Oid;
            referenceRow.rPlan = refObj.Plan.Oid;

			// The ArrayList collects the boxed bytes of every record, and ToArray(typeof(byte))
			// turns them back into the byte[] the column stores. With no dependents this gives an
			// empty array and an empty info string.
			ArrayList dependents = new ArrayList();
			System.Text.StringBuilder depInfo = new System.Text.StringBuilder();
			foreach (RefObj.Dependency dep in refObj.Dependents)
			{
				dependents.AddRange(DepToBytes(dep));
				depInfo.Append(dep.Info);
				depInfo.Append(";");
			}
			ArrayList consequents = new ArrayList();
			System.Text.StringBuilder consInfo = new System.Text.StringBuilder();
			foreach (RefObj.Dependency cons in refObj.Consequents)
			{
				consequents.AddRange(ConsToBytes(cons));
				consInfo.Append(cons.Info);
				consInfo.Append(";");
			}
			referenceRow.mDependents = (byte[])dependents.ToArray(typeof(byte));
			referenceRow.mConsequents = (byte[])consequents.ToArray(typeof(byte));
			referenceRow.mDependentInfo = depInfo.ToString();
			referenceRow.mConsequentInfo = consInfo.ToString();
		}

		/// <summary>
		/// Writes the record layout BytesToDep reads: GUID bytes, lag, then type byte. The stream
		/// is rewound and read back in full to return the bytes.
		/// </summary>
		private byte[] DepToBytes(RefObj.Dependency dep)
		{
			using (MemoryStream memStream = new MemoryStream())
			{
				BinaryWriter writeStream = new BinaryWriter(memStream);
				writeStream.Write(dep.Dependent.Oid.ToByteArray());
				writeStream.Write(dep.Lag);
				writeStream.Write((byte)dep.Type);
				writeStream.Flush();

				memStream.Position = 0;

				BinaryReader readStream = new BinaryReader(memStream);
				return readStream.ReadBytes((int)memStream.Length);
			}
		}

		/// <summary>
		/// Same layout as DepToBytes but with the consequent's GUID. Exactly 19 bytes are read
		/// back, the record size BytesToCons steps by.
		/// </summary>
		private byte[] ConsToBytes(RefObj.Dependency dep)
		{
			using (MemoryStream memStream = new MemoryStream())
			{
				BinaryWriter writeStream = new BinaryWriter(memStream);
				writeStream.Write(dep.Consequent.Oid.ToByteArray());
				writeStream.Write(dep.Lag);
				writeStream.Write((byte)dep.Type);
				writeStream.Flush();

				memStream.Position = 0;

				BinaryReader readStream = new BinaryReader(writeStream.BaseStream);
				return readStream.ReadBytes(19);
			}
		}
	}
}
