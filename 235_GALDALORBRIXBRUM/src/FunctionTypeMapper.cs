/*
 * Maps FunctionType objects onto the CItemType table of the knowledge data set and keeps the type
 * hierarchy. Each type has one main supertype in rSuper, plus any number of other supertypes and
 * subtypes in AItemType_Hierarchy rows that pair rSuper with rSub. Name lookups search unsaved
 * objects in the unit of work first, then the loaded rows, and fill the whole knowledge data set
 * only on a miss. DoLoad and Connect both attach the three hierarchy collections. Save rewrites
 * the association rows only when OtherSubTypes was loaded.
 */
using System;
using System.Data;
using static GALDALOR.BRIX.BRUM.DA.PmodKnownledgeData;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
   public class FunctionTypeMapper : Mapper, IFunctionTypeFinder
   {
      public const string TYPE_CODE = "f";
      public override string TypeCode
      {
         get
         {
            return TYPE_CODE;
         }
      }
      #region Constructors
      public FunctionTypeMapper(PmodKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
         : base(dataSetHolder, mapperRegistry)
      {
      }
      #endregion
      private PmodKnownledgeDataSetHolder PmodKnownledgeDataSetHolder
      {
         get
         {
            return (PmodKnownledgeDataSetHolder)DataSetHolder;
         }
      }
      protected override global::System.Data.DataTable Table
      {
         get
         {
            return PmodKnownledgeDataSetHolder.PmodKnownledgeData.CItemTypeTable;
         }
      }
      #region IFunctionTypeFinder Members

      public FunctionType Find(Guid oid)
      {
         return (FunctionType)AbstractFind(oid);
      }

      #endregion
      private FunctionType FindInNewObjects(string name)
      {
         // Types created in this unit of work are not yet in the table, so they are checked first.
         // Only loaded ones are compared, using a case-sensitive String.Compare on Name.
         IdentityMap newObjects = MapperRegistry.UnitOfWork.NewObjects;
         foreach (IBusinessObject bo in newObjects.Values)
            if (bo is FunctionType)
            {
               FunctionType functionType = (FunctionType)bo;
               if (functionType.IsLoaded)
                  if (String.Compare(functionType.Name, name) == 0)
                     return functionType;
            }
         return null;
      }
      private FunctionType FindInDataSet(string name)
      {
         // Doubling quotes keeps the Select filter valid, so "A'B" is matched as mName='A''B'. The
         // first matching row wins, and the result is null when none match.
         string filter = String.Format("mName='{0}' and mTypecode='{1}'", name == null ? null : name.Replace("'", "''"), TypeCode);
         DataRow[] dataRows = Table.Select(filter);
         if (dataRows.Length != 0)
         {
            return Find((Guid)dataRows[0]["C_OID"]);
         }
         return null;
      }
      public FunctionType Find(string name)
      {
         FunctionType functionType = FindInNewObjects(name);
         if (functionType != null) return functionType;
         functionType = FindInDataSet(name);
         if (functionType != null) return functionType;
         // A full fill is done only when Filled is false; the search is then repeated, and null is
         // returned if it still misses.
         if (!PmodKnownledgeDataSetHolder.Filled)
         {
            PmodKnownledgeDataSetHolder.Fill();

         }
         functionType = FindInDataSet(name);
         return functionType;
      }

      public override ItemList<IBusinessObject> Find()
      {
         ItemList<IBusinessObject> functionTypes = new ItemList<IBusinessObject>();
         if (!PmodKnownledgeDataSetHolder.Filled)
         {
            PmodKnownledgeDataSetHolder.Fill();
         }
         foreach (DataRow row in Table.Rows)
         {
            // Only rows with this mapper's type code are considered, and only types with no other
            // supertypes are returned, so the list holds the roots of the AItemType_Hierarchy
            // links. A type that has only a MainSuperType is still listed. Each candidate is
            // loaded in order to check this.
            if ((string)row["mTypeCode"] == TypeCode)
            {
               FunctionType ft = Find((Guid)row["C_OID"]);
               if (ft.OtherSuperTypes.Data.Count == 0) functionTypes.Add(ft);
            }
         }
         return functionTypes;
      }

      #region abstract members
      public override IBusinessObject CreateBusinessObject(Guid oid)
      {
         return new FunctionType(oid, MapperRegistry.UnitOfWork);
      }

      public override void DoLoad(IBusinessObject obj, DataRow row)
      {
         // There is no base.DoLoad call; the fields are set directly. The main supertype is
         // resolved recursively through the FunctionType mapper.
         CItemType cItemType = (CItemType)row;
         FunctionType functionType = (FunctionType)obj;
         functionType.Code = cItemType.mCode;
         functionType.Name = cItemType.mName;
         if (!cItemType.IsrSuperNull())
            functionType.MainSuperType =
               MapperRegistry.FunctionType().Find(cItemType.rSuper);
         LoadMainSubTypes(functionType);
         LoadOtherSuperTypes(functionType);
         LoadOtherSubTypes(functionType);
      }

      public void LoadMainSubTypes(FunctionType functionType)
      {
         CollectionLoader<FunctionType> cl =
             new CollectionLoader<FunctionType>(this, Cache);
         // Main subtypes are other CItemType rows whose rSuper names this type, the column Save
         // fills from MainSuperType.
         cl.CollectionSort = "rSuper";
         cl.Table = PmodKnownledgeDataSetHolder.PmodKnownledgeData.CItemTypeTable;
         cl.Reference = functionType.Oid;
         cl.Attach(functionType.MainSubTypes);
      }

      public void LoadOtherSuperTypes(FunctionType functionType)
      {
         AssociationTableLoader<FunctionType> cl =
             new AssociationTableLoader<FunctionType>(
             DataSetHolder, MapperRegistry.FunctionType(), Cache);
         cl.Table = PmodKnownledgeDataSetHolder.PmodKnownledgeData.AItemType_HierarchyTable;
         cl.Reference = functionType.Oid;
         // This loader keys on rSub, so rows naming this type as the sub give its other
         // supertypes. LoadOtherSubTypes keys on rSuper for the reverse direction, matching how
         // AddSubTypes fills the rows.
         cl.CollectionSort = "rSub";
         cl.loadanyway = false;
         cl.Attach(functionType.OtherSuperTypes);
      }

      public void LoadOtherSubTypes(FunctionType functionType)
      {
         AssociationTableLoader<FunctionType> cl =
             new AssociationTableLoader<FunctionType>(
             DataSetHolder, MapperRegistry.FunctionType(), Cache);
         cl.Table = PmodKnownledgeDataSetHolder.PmodKnownledgeData.AItemType_HierarchyTable;
         cl.Reference = functionType.Oid;
         cl.CollectionSort = "rSuper";
         cl.loadanyway = false;
         cl.Attach(functionType.OtherSubTypes);
      }

      public override void Save(IBusinessObject obj, DataRow row)
      {
         base.Save(obj, row);
         FunctionType functionType = (FunctionType)obj;
         CItemType cItemType = (CItemType)row;
         cItemType.mName = functionType.Name;
         cItemType.mTypeCode = TypeCode;
         cItemType.mCode = functionType.Code;
         // A missing main supertype is written as DBNull, so any old link is removed.
         if (functionType.MainSuperType != null)
            cItemType.rSuper = functionType.MainSuperType.Oid;
         else
            cItemType["rSuper"] = DBNull.Value;
         // Save other subtypes:
         // There is no "add" and "remove" for dictionary so
         // delete all and then insert the new ones
         if (functionType.OtherSubTypes.IsLoaded)
         {
            // Checking IsLoaded keeps an unloaded collection from deleting every stored link.
            // DeleteSubTypes must run first, because AddSubTypes looks for deleted rows to
            // restore. For example, when links {A,B} change to {B,C}, rows A and B are deleted, B
            // is restored with RejectChanges, and a new row is added for C, so only A ends up
            // deleted.
            DeleteSubTypes(functionType);
            AddSubTypes(functionType);
         }
      }


      private void DeleteSubTypes(FunctionType functionType)
      {

         DataRow[] drs = SubTypeRows(functionType.Oid);
         foreach (DataRow dr in drs)
            dr.Delete();
      }

      private DataRow[] SubTypeRows(Guid oid)
      {
         return FindRows(oid, "rSuper",
             PmodKnownledgeDataSetHolder.PmodKnownledgeData.AItemType_HierarchyTable);
      }
      private void AddSubTypes(FunctionType functionType)
      {
         foreach (FunctionType subType in functionType.OtherSubTypes.Data.Values)
         {
            DataRow dr =
               FindDeletedRow(functionType.Oid, "rSuper", subType.Oid, "rSub",
                  PmodKnownledgeDataSetHolder.PmodKnownledgeData.AItemType_HierarchyTable);
            // RejectChanges undoes the pending delete of the same rSuper/rSub pair instead of
            // adding a duplicate row.
            if (dr != null) dr.RejectChanges();
            else
            {

               AItemType_Hierarchy aItemType_Hierarchy =
               PmodKnownledgeDataSetHolder.PmodKnownledgeData.AItemType_HierarchyTable.
               NewAItemType_Hierarchy();
               aItemType_Hierarchy.rSuper = functionType.Oid;
               aItemType_Hierarchy.rSub = subType.Oid;
               PmodKnownledgeDataSetHolder.PmodKnownledgeData.AItemType_HierarchyTable.Rows.Add(
                  aItemType_Hierarchy);
            }
         }

      }
      #endregion

      public void Fill(string type)
      {
         ((PmodKnownledgeDataSetHolder)DataSetHolder).Fill(type);
      }

      #region  Operations

      public override void Connect(IBusinessObject obj)
      {
         base.Connect(obj);
         FunctionType ft = obj as FunctionType;
         IUnitOfWork server = obj.UnitOfWork;
         // Without a unit of work, only base.Connect runs.
         if (server == null)
            return;

         if (ft.MainSuperType != null)
         {
            // An unloaded main supertype is replaced by the instance the mapper finds for its Oid.
            if (ft.MainSuperType.IsLoaded)
               ft.MainSuperType.Connect(server);
            else
               ft.MainSuperType =
                  MapperRegistry.FunctionType().Find(ft.MainSuperType.Oid);
         }
         // Each collection is connected to the unit of work, and then its loader is attached
         // again.
         ft.MainSubTypes.Connect(server);
         LoadMainSubTypes(ft);
         ft.OtherSuperTypes.Connect(server);
         LoadOtherSuperTypes(ft);
         ft.OtherSubTypes.Connect(server);
         LoadOtherSubTypes(ft);
      }

      public override void Disconnect(IBusinessObject obj)
      {
         base.Disconnect(obj);
         FunctionType ft = obj as FunctionType;
         if (ft.MainSuperType != null)
            ft.MainSuperType.Disconnect();
         ft.MainSubTypes.Disconnect();
         ft.OtherSubTypes.Disconnect();
         ft.OtherSuperTypes.Disconnect();
      }

      #endregion
   }
}
