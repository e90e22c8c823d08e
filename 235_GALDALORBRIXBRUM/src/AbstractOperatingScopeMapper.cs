/*
 * Maps operating scope objects to and from rows of the operating-scope table, with their item
 * references kept in the R_OperatingScope_ItemReferences association table. Save writes the scalar
 * columns after the base Mapper.Save has set the identity and timestamp columns, and it rebuilds
 * the association rows only when the Items collection is loaded. DoLoad reads the row back and
 * fills Items either from the encoded mReferences column or, when that column is empty, from the
 * association table. Item mappers are looked up first in the Item registry and then in ItemDesign.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;


namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Base mapper for operating scopes.
	/// </summary>
	public abstract class AbstractOperatingScopeMapper : Mapper
	{
		/// <summary>
		/// AbstractOperatingScopeMapper
		/// </summary>
		public AbstractOperatingScopeMapper( OperatingScopeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder,mapperRegistry)
		{}

		/// <summary>
		/// Used default value identity Table
		/// </summary>
		protected override DataTable Table
		{
			get
			{
				// The cast relies on the holder passed to the constructor, which is typed as an
				// OperatingScopeDataSetHolder.
				OperatingScopeDataSetHolder dataSetHolder = (OperatingScopeDataSetHolder)base.dataSetHolder;
				return dataSetHolder.OperatingScopeData.COperatingScopeTable;	
			}
		}

		public override void Save(IBusinessObject obj, DataRow row)
		{
			// The base Save sets C_OID, C_UID and C_TSTAMP and marks the holder dirty before the
			// subclass columns are written.
			base.Save (obj, row);

			OperatingScope operatingscope = (OperatingScope)obj;
			DA.OperatingScopeData.COperatingScope operatingscoperow = (DA.OperatingScopeData.COperatingScope)row;

			operatingscoperow.mName = operatingscope.Name;
			// Accountability is read without a null check, so a scope must have one to be saved.
			operatingscoperow.rAccountability = operatingscope.Accountability.Oid;
			// Clearing mReferences makes the next DoLoad skip the encoded list and read the
			// association table instead.
			operatingscoperow.mReferences = string.Empty;

			if ( operatingscope.Item!=null )
			{
				Mapper mapper = this.MapperRegistry.Item().MapperFor(operatingscope.Item) ?? this.MapperRegistry.ItemDesign().MapperFor(operatingscope.Item);
				if ( mapper==null)
				{
					// The error is only logged, and rItem and mItemTypeCode keep whatever values
					// the row held before.
					log.ErrorFormat("No mapper found for {0}", operatingscope.Item);
				}
				else
				{
					operatingscoperow.rItem = operatingscope.Item.Oid;
					operatingscoperow.mItemTypeCode = mapper.TypeCode;
				}
				
				//Delete/insert if loaded
				if ( operatingscope.Items.IsLoaded )
				{
					// The rows must be deleted first so that AddItemReferences can restore those
					// still wanted. For example, with items {A,B} stored and {B,C} now, the rows
					// for A and B are deleted, B's row is restored, a row for C is added, and A
					// stays deleted.
					DeleteItemReferences(operatingscope);
					AddItemReferences(operatingscope);
					operatingscoperow.mReferences = string.Empty;
				}
			}
			else
			{
				// Without an Item, the association rows are left untouched.
				operatingscoperow.SetrItemNull();
			}

			operatingscoperow.mTypeCode = this.TypeCode;
			operatingscoperow.mRights = operatingscope.Rights;
			operatingscoperow.mWeight = operatingscope.Weight;

			if ( operatingscope.StartedOn.HasValue )
				operatingscoperow.mStartedOn = operatingscope.StartedOn.Value;
			else
				operatingscoperow.SetmStartedOnNull();

			if ( operatingscope.EndedOn.HasValue )
				operatingscoperow.mEndedOn = operatingscope.EndedOn.Value;
			else
				operatingscoperow.SetmEndedOnNull();
		}

		/// <summary>
		/// DeleteItemReferences
		/// </summary>
		/// <param name="operatingscope"></param>
		private void DeleteItemReferences(OperatingScope operatingscope)
		{
			//Find all rows
			DataRow[] rows = ItemReferenceRows(operatingscope.Oid);
			
			//Set deletedflag
            foreach (DataRow row in rows)
                row.Delete();
		}

		/// <summary>
		/// ItemReferenceRows
		/// </summary>
		/// <param name="oid"></param>
		/// <returns></returns>
		private DataRow[] ItemReferenceRows(Guid oid)
		{
			// FindRows skips rows that are already in the Deleted state, so this returns only live
			// references.
			return FindRows(oid,"rOperatingScope",DataSet.Tables["R_OperatingScope_ItemReferences"]);
		}



		/// <summary>
		/// AddItemReferences
		/// </summary>
		/// <param name="operatingscope"></param>
		private void AddItemReferences(OperatingScope operatingscope)
		{ 
			// This mapper supplies the fallback type code for items whose own mapper is in neither
			// registry.
			Mapper itemmapper = this.MapperRegistry.Item().MapperFor(operatingscope.Item) ?? this.MapperRegistry.ItemDesign().MapperFor(operatingscope.Item);

			foreach (Item item in operatingscope.Items)
			{
				//Search for deleted row and in case undelete row
				//else create new.
				DataRow deletedrow = FindDeletedRow(operatingscope.Oid,"rOperatingScope",item.Oid,"rItem",DataSet.Tables["R_OperatingScope_ItemReferences"]);
				if ( deletedrow != null )
				{
					// RejectChanges undoes the pending delete, so an unchanged reference keeps its
					// original row instead of being written as a delete plus an insert.
					deletedrow.RejectChanges();
				}
				else
				{	//Else create new
					DataRow row = DataSet.Tables["R_OperatingScope_ItemReferences"].NewRow();
					row["rOperatingScope"] = operatingscope.Oid;
					row["mOperatingScopeTypeCode"] = this.TypeCode;
					row["rItem"] = item.Oid;
					row["mItemTypeCode"] = (this.MapperRegistry.Item().MapperFor(item) ?? this.MapperRegistry.ItemDesign().MapperFor(item) ?? itemmapper).TypeCode;
					DataSet.Tables["R_OperatingScope_ItemReferences"].Rows.Add(row);
				}
			}
		}


		/// <summary>
		/// DoLoad
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="row"></param>
		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
			OperatingScope operatingscope = (OperatingScope)obj;
			DA.OperatingScopeData.COperatingScope operatingscoperow = (DA.OperatingScopeData.COperatingScope)row;

			operatingscope.Name = operatingscoperow.mName;
			operatingscope.Accountability = this.MapperRegistry.Accountability().Find(operatingscoperow.rAccountability);
			if ( ! operatingscoperow.IsrItemNull() )
			{
				AbstractItemMapper itemmapper = this.MapperRegistry.Item().MapperBy(operatingscoperow.mItemTypeCode) ?? this.MapperRegistry.ItemDesign().MapperBy(operatingscoperow.mItemTypeCode);

				if (itemmapper!=null)
					operatingscope.Item = itemmapper.Find(operatingscoperow.rItem) as Item;
				else
					log.ErrorFormat("Can't find mapper for {0}",operatingscoperow.mItemTypeCode);
				
				// mReferences holds oid and type-code pairs separated by ';'. For example,
				// "g1;T1;g2;T2;" splits into five parts, and the loop reads the pairs at i=0 and
				// i=2. It stops at i=4, so a trailing single entry is ignored.
				if ( operatingscoperow.mReferences.Length>0 )
				{
					operatingscope.Items.MarkLoading();
					String referencesString = operatingscoperow.mReferences;
					String[] references = referencesString.Split(';');
					for(int i = 0;i<references.Length-1;i+=2)
					{
						itemmapper = this.MapperRegistry.Item().MapperBy(references[i+1]) ?? this.MapperRegistry.ItemDesign().MapperBy(references[i+1]);
						operatingscope.Items.Add(itemmapper.Find(new Guid(references[i])) as Item);
					}

					operatingscope.Items.MarkLoaded();

				}
				else
				{
					LoadItemReferences(operatingscope);
				}

			}
			else
			{
				// With no Item, Items is still marked loaded, and it stays empty.
				operatingscope.Items.MarkLoaded();
			}

			operatingscope.Rights = operatingscoperow.mRights;
			operatingscope.Weight = operatingscoperow.mWeight;
			
			// Null date columns leave the object's existing StartedOn and EndedOn values
			// unchanged.
			if ( !operatingscoperow.IsmStartedOnNull() )
				operatingscope.StartedOn = operatingscoperow.mStartedOn;
			if ( !operatingscoperow.IsmEndedOnNull() )
				operatingscope.EndedOn = operatingscoperow.mEndedOn;
		}




		#region Load
		/// <summary>
		/// Attaches a loader to Items that reads the association rows for this scope's Oid through
		/// the stored procedure into the association table. The scope's own Item mapper is used for
		/// every referenced item.
		/// </summary>
		public void LoadItemReferences(OperatingScope operatingScope)
		{
			Mapper itemmapper = this.MapperRegistry.Item().MapperFor(operatingScope.Item) ?? this.MapperRegistry.ItemDesign().MapperFor(operatingScope.Item);

			AssociationTableLoader<Item> itemscopeloader =  new AssociationTableLoader< Item>(DataSetHolder,itemmapper,this.Cache);
			itemscopeloader.Table = DataSet.Tables["R_OperatingScope_ItemReferences"];
			itemscopeloader.StoredProcedure = "SPXBMR_OperatingScope_ItemReferences";
			itemscopeloader.Reference = operatingScope.Oid;
			itemscopeloader.CollectionSort  = "rOperatingScope";

			itemscopeloader.Attach(operatingScope.Items);
		}

		#endregion



	}
}
