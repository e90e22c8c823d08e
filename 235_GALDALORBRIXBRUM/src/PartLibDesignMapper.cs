/*
 * Maps PartLibDesign objects onto CItem2 rows, using the columns with suffix 1 (C_OID1, mNumber1,
 * rType1, mTypeCode1 and others), while the same row's C_OID2 side may hold a product. Finders
 * search the loaded data set first and fill it from the data source on a miss, walking a function
 * type's subtypes recursively. Insert and Delete share rows with products: a design takes an
 * existing product row that has no design yet, and deleting a design that has a product only
 * clears its C_OID1 link. DoLoad and Save copy fields between object and row and load or rewrite
 * the instances, parts and wholes associations.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary desciption for PartLibDesignMapper.
	/// </summary>
	#region PartLibDesignMapper
	public class PartLibDesignMapper : AbstractItemMapper, IPartLibDesignFinder
	{
		#region overridden
		public override string TypeCode 
		{
			get 
			{
				return TYPE_CODE;
			}
		}
		#endregion
		#region members
		public const string TYPE_CODE = "p";
		#endregion

		#region constructor
    public PartLibDesignMapper(Pmod2DataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) 
		{
		}
		#endregion
		
		#region properties
		#region C_OIDColumn
		/// <summary>
		/// Designs are keyed by C_OID1 rather than C_OID; Save fills C_OID with a separate row id.
		/// </summary>
		public override string C_OIDColumn
		{
			get
			{
				return "C_OID1";
			}
		}
		#endregion

		protected override DataTable Table 
		{
			get
			{
				return DataSetHolder.DataSet.Tables["CItem2"];
			}
		}
		protected Pmod2DataSetHolder Pmod2DataSetHolder 
		{
			get
			{
				return (Pmod2DataSetHolder) DataSetHolder; 
			}
		}

		#endregion
		#region public methods

		#region find methods
		public PartLibDesign Find(Guid oid) 
		{
			return (PartLibDesign) AbstractFind(oid);
		}

		/// <summary>
		/// Depth-first search: the given type's own rows are checked first, then each subtype in
		/// turn, and the first id found wins. Example: with no match under type T but one under its
		/// subtype S, the call on T recurses into S and returns that row's C_OID1. A null type, or
		/// no match anywhere, gives Guid.Empty.
		/// </summary>
		protected Guid DoFind(string number, FunctionType type)
		{
			if (type==null) return Guid.Empty;

			// Only the number has its single quotes doubled for the Select expression; the type id
			// and TypeCode are inserted as they are.
			string[] param = { type.Oid.ToString(), number == null ? null : number.Replace("'", "''"), TypeCode};
			string whereClause = String.Format("rType1='{0}' and mNumber1='{1}' and mTypeCode1='{2}'",param); 
			DataRow[] rows = Table.Select(whereClause);
			
			if (rows.Length != 0) return (Guid) rows[0]["C_OID1"];
			else
			{
				foreach (FunctionType type2 in type.OtherSubTypes.Data.Values) 
				{
					Guid tmp = DoFind(number, type2);
					if (tmp!=Guid.Empty) return tmp;
				}
				return Guid.Empty;
			}
		}

		/// <summary>
		/// Looks in the loaded rows first; on a miss, FillByNumber loads rows with that number and
		/// the search is repeated once, returning null if it still finds nothing.
		/// </summary>
		public PartLibDesign Find(string number, FunctionType type)
		{
			// look within the dataset
			
			Guid oid = FindInDataSet(number, type);
			if (oid != Guid.Empty) return this.AbstractFind(oid) as PartLibDesign;
			else
			{
				// if the part was not in the dataset, load the part from the database

				Pmod2DataSetHolder.FillByNumber(number);
				
				// if the part is in the database, look in the dataset
				oid = FindInDataSet(number, type);
				if (oid != Guid.Empty) return this.AbstractFind(oid) as PartLibDesign;
				return null;

			}

		}

		protected Guid FindInDataSet(string number, FunctionType type)
		{
			
			if (type==null)return Guid.Empty;
			return DoFind(number, type);

		}

		/// <summary>
		/// Post-order walk: a subtype's own subtypes are added before the subtype itself. Example:
		/// root R with child A and grandchild B gives R's designs, then B's, then A's.
		/// </summary>
		private void SearchInSubType(FunctionType root, Designs result)
		{
			foreach (FunctionType type in root.OtherSubTypes.Data.Values) 
			{
				SearchInSubType(type, result);
				result.Add(DoFind(type));
			}
		}

		/// <summary>
		/// Returns an empty Designs when the function type mapper finds no type by this name.
		/// </summary>
		protected Designs FindInDataSet(string type)
		{
			
			FunctionTypeMapper funcTypeMapper = MapperRegistry.FunctionType();
			FunctionType root = funcTypeMapper.Find(type);
			Designs result = new Designs();
			if (root==null)return result;

			result = DoFind(root);
			SearchInSubType(root,result);
			return result;


		}

		/// <summary>
		/// Fills the data set by the type's name before selecting, so each call may reach the data
		/// source; rows are matched on the type's id and this mapper's type code.
		/// </summary>
		private Designs DoFind(FunctionType type)
		{
			Designs result = new Designs();
			if (type !=null) 
			{
				Pmod2DataSetHolder.Fill(type.Name);
				string[] param = { type.Oid.ToString(), TypeCode };
				string whereClause = String.Format("rType1='{0}' and mTypeCode1='{1}'",param); 
				DataRow[] rows = Table.Select(whereClause);
				foreach (DataRow row in rows) 
				{
					result.Add((Design) AbstractFind((Guid)row["C_OID1"]));
				}

			}
			return result;
		}

		public Designs Find(string type)
		{
			Designs result = FindInDataSet(type);
			return result;
		}
		#endregion find methods
		
		/// <summary>
		/// Only builds the object; its fields are set afterwards by DoLoad.
		/// </summary>
		public override IBusinessObject CreateBusinessObject(Guid oid) 
		{
			
			return new PartLibDesign(oid, MapperRegistry.UnitOfWork);
		}

		/// <summary>
		/// A product can have several CItem2 rows; the first one with a null C_OID1 has no design
		/// and can take a new one.
		/// </summary>
		protected DataRow FindNullRowFromProductGuid(Guid oid) 
		{
			DataRowView[] rows = Pmod2DataSetHolder.ProductView.FindRows(oid);
			foreach	(DataRowView row in rows) 
			{
				if (row.Row.IsNull("C_OID1"))
					return row.Row;
			}
			return null;
		}

		/// <summary>
		/// DataView.Find returns -1 when no row has the key, which is turned into null.
		/// </summary>
		protected override DataRow FindRowInDataSet(Guid oid) 
		{
			int rowNum = Pmod2DataSetHolder.PartLibDesignView.Find(oid);
			return rowNum == -1 ? null : Pmod2DataSetHolder.PartLibDesignView[rowNum].Row;
		}

		/// <summary>
		/// The object is created from C_OID1, and DoLoad and LoadAttachments fill it between
		/// MarkLoading and MarkLoaded.
		/// </summary>
		protected override IBusinessObject Find(DataRow row) 
		{
			BusinessObject obj = CreateBusinessObject((Guid)row["C_OID1"]) as BusinessObject;
			obj.MarkLoading();
			DoLoad(obj, row);
			LoadAttachments(obj);
			obj.MarkLoaded();
			return obj;
		}

		/// <summary>
		/// A design with a product takes that product's free row through Save instead of adding a
		/// new one. It falls back to the base insert when the design has no product or the product
		/// has no free row.
		/// </summary>
		public override Guid Insert(IBusinessObject obj) 
		{
			PartLibDesign design = obj as PartLibDesign;
			if (design.Product == null) 
				base.Insert(obj);
			else 
			{
				DataRow row = FindNullRowFromProductGuid(design.Product.Oid);
				if (row == null) 
					base.Insert(obj);
				else 
					Save(obj, row);
			}
			return obj.Oid;
		}	

		/// <summary>
		/// Load runs first so that Product reflects stored data. With a product, the row is kept
		/// and only C_OID1 is cleared, which also frees the row for a later Insert.
		/// </summary>
		public override void Delete(IBusinessObject obj) 
		{
			Load(obj);
			PartLibDesign design = obj as PartLibDesign;
			if (design.Product == null)
				base.Delete(obj);
			else 
			{
				DataRow row = FindRow(obj.Oid);
				if (row != null)
					row["C_OID1"] = DBNull.Value;
			}
		}
		#endregion

		#region Protected new and overridden methods
		public override void DoLoad(IBusinessObject obj, DataRow row) 
		{
			base.DoLoad(obj, row);
			Pmod2Data.CItem2 itemRow = row as Pmod2Data.CItem2;
			PartLibDesign partLibDesign = (PartLibDesign) obj;
			partLibDesign.Name = itemRow.mName1;
			partLibDesign.Code = itemRow.mCode1;
			partLibDesign.ShortName = itemRow.mShortName1;
			partLibDesign.Description = itemRow.mDescription1;
			partLibDesign.Number = itemRow.mNumber1;
			partLibDesign.Content = itemRow.mContent;
			partLibDesign.Condition = new Condition(itemRow.mCondition);
			// An empty status is written back into the row as OK before parsing, so loading
			// changes the row itself.
			if(itemRow.mStatus=="")itemRow.mStatus="OK";
			// Enum.Parse accepts the numeric text that Save writes with ToString("d"), so a status
			// whose value is 2 is stored as "2" and read back as the same member; AggregateRule
			// makes the same round trip.
			partLibDesign.Status = (Item.StatusValue) Enum.Parse(typeof(Item.StatusValue), itemRow.mStatus);
			partLibDesign.PosX = itemRow.mPosX;
			partLibDesign.PosY = itemRow.mPosY;
			partLibDesign.PosZ = itemRow.mPosZ;
			partLibDesign.BoundingBox = new BoundingBox(itemRow.mBoundingBox);
			partLibDesign.Volume = itemRow.mVolume;
			partLibDesign.Area = itemRow.mArea;
			partLibDesign.AggregateRule = (Item.AggregationRule) Enum.Parse(typeof(Item.AggregationRule), itemRow.mAggregateRule);
			partLibDesign.NumberOfChildren = itemRow.mNChildren1;
			// The main task and the product are loaded only when their columns are set; the
			// function type is read from rType1 with no null check.
			if (!itemRow.IsrTaskNull()) 
				partLibDesign.MainTask = MapperRegistry.TaskCore().Find(itemRow.rTask);
			if (!itemRow.IsC_OID2Null())
			{
				ProductMapper mapper = MapperRegistry.Product();
				partLibDesign.Product = mapper.Find(itemRow.C_OID2);
			}
			FunctionTypeMapper mapper1 = MapperRegistry.FunctionType();
			partLibDesign.FunctionType = mapper1.Find(itemRow.rType1);
			// The association loaders are attached only after all the scalar fields are set.
			LoadInstances(partLibDesign);
			LoadParts(partLibDesign);
			LoadWholes(partLibDesign);
		}
		
		protected virtual void LoadParts(Design design) 
		{
			// Parts are resolved through this mapper itself, with the links kept in
			// R_Item2Part_whole.
			AssociationTableLoader<Item> partLoader = new AssociationTableLoader<Item>(DataSetHolder, this, Cache);
			partLoader.Table = Pmod2DataSetHolder.Pmod2Data.R_Item2Part_wholeTable;
			partLoader.StoredProcedure = "SPXBMR_Item2Parts";
			partLoader.Reference = design.Oid;
			partLoader.CollectionSort = "rWhole";
			partLoader.Attach(design.Parts);
		}

        protected virtual void LoadWholes(PartLibDesign design) 
		{
			// Wholes use the same association table but are resolved through the registry's
			// IDesignFinder, not through this mapper.
			AssociationTableLoader<Design> partLoader =
				new AssociationTableLoader<Design>(DataSetHolder, DataSetHolder, MapperRegistry.Finder("IDesignFinder"), Cache);
			partLoader.Table = Pmod2DataSetHolder.Pmod2Data.R_Item2Part_wholeTable;
			partLoader.StoredProcedure = "SPXBMR_Item2Wholes";
			partLoader.Reference = design.Oid;
			partLoader.CollectionSort = "rPart";
			partLoader.Attach(design.Wholes);
		}

		public void LoadInstances(Design design) 
		{
			// Instances are functions held in the function mapper's own data set, in its
			// CItemTable, and linked to this design by rFunctionClassifier.
			CollectionLoader<Function> instancesLoader = new CollectionLoader<Function>(MapperRegistry.Function(), Cache);
			instancesLoader.StoredProcedure =  "SPXBMR_FunctionsByClassifier";
			instancesLoader.Reference = design.Oid; 
			instancesLoader.Table = ((PmodDataSetHolder)(MapperRegistry.Function().DataSetHolder)).PmodData.CItemTable;
			instancesLoader.CollectionSort = "rFunctionClassifier";
			instancesLoader.Attach(design.Instances);
		}

		public override void Save(IBusinessObject obj, DataRow row) 
		{
			// C_OID is a row id separate from the design's id in C_OID1 and is generated only for
			// a row without one; C_UID is overwritten on every save.
			if (row.IsNull("C_OID"))
				row["C_OID"] = GuidGenerator.GetUniqueInstance().GetNextGuid();
			row["C_OID1"] = obj.Oid;
			row["C_UID"] = MapperRegistry.User;
			// The initial timestamp bytes are set only on a row that has none, so an existing
			// timestamp is kept.
			if (row.IsNull("C_TSTAMP"))
				row["C_TSTAMP"] = new byte[] { 255, 255, 255, 255, 255, 255, 255, 255 };
			DataSetHolder.MarkDirty();
			PartLibDesign partLibDesign = (PartLibDesign) obj;
			Pmod2Data.CItem2 itemRow = row as Pmod2Data.CItem2;
			itemRow.mName1 = partLibDesign.Name;
			itemRow.mCode1 = partLibDesign.Code;
			itemRow.mShortName1 = partLibDesign.ShortName;
			itemRow.mNumber1 = partLibDesign.Number;
			itemRow.mDescription1 = partLibDesign.Description;
			itemRow.mContent = partLibDesign.Content;
			itemRow.mCondition = partLibDesign.Condition.ToString();
			itemRow.mStatus = partLibDesign.Status.ToString("d");
			itemRow.mPosX = partLibDesign.PosX;
			itemRow.mPosY = partLibDesign.PosY;
			itemRow.mPosZ = partLibDesign.PosZ;
			itemRow.mBoundingBox = partLibDesign.BoundingBox.ToString();
			itemRow.mVolume = partLibDesign.Volume;
			itemRow.mArea = partLibDesign.Area;
			itemRow.mNChildren1 = partLibDesign.NumberOfChildren;
			itemRow.mAggregateRule = partLibDesign.AggregateRule.ToString("d");
			// mTypeCode1 is always this mapper's code, which the finders filter on.
			itemRow.mTypeCode1 = TypeCode;
			// With no function type, rType1 keeps its earlier value, whereas rTask is cleared when
			// there is no main task.
			if (partLibDesign.FunctionType != null) itemRow.rType1 = partLibDesign.FunctionType.Oid;
			if (partLibDesign.MainTask != null) 
				itemRow.rTask = partLibDesign.MainTask.Oid;
			else itemRow.SetrTaskNull();
			// Part links are rewritten only if the parts collection was loaded, so saving a design
			// whose parts were never read keeps its association rows.
			if (partLibDesign.Parts.IsLoaded) 
			{
				DeleteParts(partLibDesign);
				AddParts(partLibDesign);
			}
		}
		/// <summary>
		/// Marks every association row whose rWhole is this design as deleted; AddParts then
		/// restores the ones still wanted.
		/// </summary>
		private void DeleteParts(PartLibDesign partLibDesign)
		{
			DataRow[] rows = PartRows(partLibDesign.Oid);
			foreach (DataRow row in rows) row.Delete();
		}
		private DataRow[] PartRows(Guid oid) 
		{
			return this.FindRows(oid, "rWhole", Pmod2DataSetHolder.Pmod2Data.R_Item2Part_wholeTable);
		}
		/// <summary>
		/// Example: stored parts A and B, current parts B and C. DeleteParts marks A and B deleted,
		/// B's row is restored by RejectChanges, a new row is added for C, and only A stays
		/// deleted.
		/// </summary>
		private void AddParts(PartLibDesign partLibDesign) 
		{
			foreach (PartLibDesign part in partLibDesign.Parts.Data.Values) 
			{
				DataRow row = this.FindDeletedRow(partLibDesign.Oid, "rWhole", part.Oid, "rPart", Pmod2DataSetHolder.Pmod2Data.R_Item2Part_wholeTable);
				if(row != null) 
				{
					row.RejectChanges();
				}
				else 
				{
					Pmod2Data.R_Item2Part_whole associationRow = Pmod2DataSetHolder.Pmod2Data.R_Item2Part_wholeTable.NewR_Item2Part_whole();
					associationRow.rWhole = partLibDesign.Oid;
					associationRow.rPart = part.Oid;
					Pmod2DataSetHolder.Pmod2Data.R_Item2Part_wholeTable.AddR_Item2Part_whole(associationRow);
				}
			}
		}
		#endregion
	}
	#endregion
}
