/*
 * Moves recording concepts between business objects and the CRecordingConcept table, plus the link
 * tables that relate concepts to super types and start functions. Save writes scalar columns, then
 * rewrites a link table only when the matching collection is loaded. DoLoad copies columns back
 * and attaches a loader to each related collection. Connect walks the same collections and
 * re-attaches each loader, and Disconnect walks them again. Start-function links sit in a separate
 * holder taken from the registry, which is filled on demand.
 */
using System;
using System.Data;
using System.Collections.Generic;
using GALDALOR.BRIX.BRUM.DA;
using CRecordingConcept = GALDALOR.BRIX.BRUM.DA.RecordingKnownledgeData.CRecordingConcept;

namespace GALDALOR.BRIX.BRUM{
  public abstract class AbstractRecordingConceptMapper:Mapper{

    public AbstractRecordingConceptMapper(RecordingKnownledgeDataSetHolder dataSetHolder,MapperRegistry mapperRegistry)
      :base(dataSetHolder,mapperRegistry){
    }

    /// <summary>
    /// The holder passed to the constructor must be a RecordingKnownledgeDataSetHolder; any other
    /// holder makes this cast throw.
    /// </summary>
    protected override DataTable Table {
      get {
        RecordingKnownledgeDataSetHolder recordingKnownledgeDataSetHolder=(RecordingKnownledgeDataSetHolder) dataSetHolder;
        return recordingKnownledgeDataSetHolder.RecordingKnownledgeData.CRecordingConceptTable;
      }
    }

    protected RecordingKnownledgeDataSetHolder RecordingKnownledgeDataSetHolder{
      get { return (RecordingKnownledgeDataSetHolder) DataSetHolder; }
    }


    #region save

    /// <summary>
    /// base.Save runs first, then the concept's own columns are written; rSupertype is set to null
    /// when there is no super type.
    /// </summary>
    public override void Save(IBusinessObject obj, DataRow row) {
      base.Save(obj, row);
      row["mSeverity"]=(obj as RecordingConcept).Severity;
      RecordingConcept r=(RecordingConcept) obj;
      CRecordingConcept rm=(CRecordingConcept) row;
      rm.mName=r.Name;
      rm.mDescription=r.Description;
      rm.mTypeCode=TypeCode;
      rm.mSeverity=r.Severity;
      rm.mNC=r.NC;
      rm.mAffectsCondition=r.AffectsCondition;
      if(r.SuperType!=null) rm.rSupertype=r.SuperType.Oid;
      else rm.SetrSupertypeNull();

      // Links are replaced only for loaded collections: all existing link rows are deleted, then
      // one is added per current member. An unloaded collection leaves the stored links untouched.
      if(r.StartFunctions.IsLoaded) {
        DeleteStartFunctionReference(r);
        AddStartFunctionReference(r);
      }
      if(r.OtherSuperTypes.IsLoaded) {
        DeleteSuperType(r);
        AddSuperType(r);
      }
    }

    /// <summary>
    /// Delete marks each row as deleted, or removes it at once if it was added and never accepted,
    /// so the removal is carried by the data set's pending changes.
    /// </summary>
    private void DeleteSuperType(RecordingConcept recordingConcept) {
      DataRow[] rows=RecordingConcept_superTypeRows(recordingConcept.Oid);
      foreach(DataRow row in rows)
        row.Delete();
    }

    /// <summary>
    /// Selects link rows where this concept is the sub type, the same column AddSuperType writes
    /// and LoadOtherSuperTypes reads.
    /// </summary>
    private DataRow[] RecordingConcept_superTypeRows(Guid oid) {
      return FindRows(oid,"rSubType"
        ,DataSetHolder.DataSet.Tables["RRecordingConcept_superType"]);
    }

    /// <summary>
    /// Each super type gives one row pairing its oid with this concept's oid; an empty collection
    /// adds nothing.
    /// </summary>
    private void AddSuperType(RecordingConcept recordingConcept) {
      foreach(RecordingConcept superType in recordingConcept.OtherSuperTypes.Data.Values){
        DataRow row=DataSetHolder.DataSet.Tables["RRecordingConcept_superType"].NewRow();
        row["rSuperType"]=superType.Oid;
        row["rSubType"]=recordingConcept.Oid;
        DataSetHolder.DataSet.Tables["RRecordingConcept_superType"].Rows.Add(row);
      }
    }

    private void DeleteStartFunctionReference(RecordingConcept recordingConcept) {
      DataRow[] rows=StartFunction_recordingConceptRows(

        recordingConcept.Oid);
      foreach(DataRow row in rows)
        row.Delete();
    }
    private DataRow[] StartFunction_recordingConceptRows(Guid oid){
      DataSetHolder holder=MapperRegistry.StartFunctionDataSetHolder;
      return FindRows(oid,"rRecordingConcept"
        ,holder.DataSet.Tables["R_StartFunction_recordingConcept"]);
    }


  private void AddStartFunctionReference(RecordingConcept recordingConcept) {
      DataSetHolder holder=MapperRegistry.StartFunctionDataSetHolder;
      foreach(StartFunction startFunction in recordingConcept.StartFunctions.Data.Values){
        // Fills both the start-function table and its link table from stored procedures the first
        // time a link is added while the holder is unfilled; with no start functions nothing is
        // filled.
        if(!holder.Filled) {
          holder.FillFromReference("StartFunction","SPXBMR_StartFunctions",Guid.NewGuid(),false);
          holder.FillFromReference("R_StartFunction_recordingConcept","SPXBMR_StartFunction_recordingConcept",Guid.NewGuid(),false);
        }
        DataRow row=holder.DataSet.Tables["R_StartFunction_recordingConcept"].NewRow();
        row["rReferencedStartFunction"]=startFunction.Oid;
        row["rRecordingConcept"]=recordingConcept.Oid;
        holder.DataSet.Tables["R_StartFunction_recordingConcept"].Rows.Add(row);
      }
    }

    /// <summary>
    /// Severity is set only when the column holds a value, so a null leaves the object's current
    /// severity. The super type is resolved through the registry's concept mapper.
    /// </summary>
    public override void DoLoad(IBusinessObject obj, DataRow row) {
      RecordingConcept recordingConcept=(RecordingConcept)obj;
      CRecordingConcept r=(CRecordingConcept) row;
      recordingConcept.Name=r.mName;
      recordingConcept.Description=r.mDescription;
      recordingConcept.NC=r.mNC;
      recordingConcept.AffectsCondition=r.mAffectsCondition;
      if(!r.IsmSeverityNull()) recordingConcept.Severity=r.mSeverity;
      if(!r.IsrSupertypeNull()) recordingConcept.SuperType=MapperRegistry.RecordingConcept().Find(r.rSupertype);
      LoadSubTypes(recordingConcept);
      LoadOtherSubTypes(recordingConcept);
      LoadOtherSuperTypes(recordingConcept);
      LoadArgumentAssociativeFunctions(recordingConcept);
      LoadProductAssociativeFunctions(recordingConcept);
      LoadStartFunctions(recordingConcept);
    }

    public void LoadSubTypes(GALDALOR.BRIX.BRUM.RecordingConcept recordingConcept) {
      CollectionLoader<RecordingConcept> loader=new CollectionLoader<RecordingConcept>(MapperRegistry.RecordingConcept(),Cache);
      loader.Table=(DataSetHolder.DataSet as RecordingKnownledgeData).CRecordingConceptTable;
      loader.Reference=recordingConcept.Oid;
      // Uses rSupertype, the column Save writes from SuperType, so the concept table itself serves
      // for the reverse link.
      loader.CollectionSort="rSupertype";
      loader.Attach(recordingConcept.SubTypes);
    }

    public void LoadOtherSubTypes(GALDALOR.BRIX.BRUM.RecordingConcept recordingConcept) {
      AssociationTableLoader<RecordingConcept> loader=new AssociationTableLoader<RecordingConcept>(
        DataSetHolder,MapperRegistry.RecordingConcept(),Cache);
      loader.Table=(DataSetHolder.DataSet as RecordingKnownledgeData).RRecordingConcept_superTypeTable;
      loader.Reference=recordingConcept.Oid;
      // OtherSubTypes and OtherSuperTypes share one link table and differ only in the column used:
      // rSuperType here and rSubType for super types, matching what AddSuperType writes.
      loader.CollectionSort="rSuperType";
      loader.Attach(recordingConcept.OtherSubTypes);
    }

    public void LoadOtherSuperTypes(GALDALOR.BRIX.BRUM.RecordingConcept recordingConcept) {
      AssociationTableLoader<RecordingConcept> loader=new AssociationTableLoader<RecordingConcept>(
        DataSetHolder,MapperRegistry.RecordingConcept(),Cache);
      loader.Table=(DataSetHolder.DataSet as RecordingKnownledgeData).RRecordingConcept_superTypeTable;
      loader.Reference=recordingConcept.Oid;
      loader.CollectionSort="rSubType";
      loader.Attach(recordingConcept.OtherSuperTypes);
    }

    public void LoadProductAssociativeFunctions(RecordingConcept recordingConcept) {
      AssociationTableLoader<AssociativeFunction> loader=new AssociationTableLoader<AssociativeFunction>(
        DataSetHolder,MapperRegistry.AssociativeFunction(),Cache);
      // Reads the arguments link table through its rArguments column, while
      // ArgumentAssociativeFunctions reads the function table's rProduct column.
      loader.Table=(DataSetHolder.DataSet as RecordingKnownledgeData).RAssociativeFunction_argumentsTable;
      loader.Reference=recordingConcept.Oid;
      loader.CollectionSort="rArguments";
      loader.Attach(recordingConcept.ProductAssociativeFunctions);
    }

    public void LoadArgumentAssociativeFunctions(RecordingConcept recordingConcept) {
      CollectionLoader<AssociativeFunction> loader=new CollectionLoader<AssociativeFunction>(
        MapperRegistry.AssociativeFunction(),Cache);
      loader.Reference=recordingConcept.Oid;
      loader.Table=RecordingKnownledgeDataSetHolder.RecordingKnownledgeData.CAssociativeFunctionTable;
      loader.CollectionSort="rProduct";
      loader.Attach(recordingConcept.ArgumentAssociativeFunctions);
    }

    public void LoadStartFunctions(RecordingConcept recordingConcept) {
      AssociationTableLoader<StartFunction> loader=new AssociationTableLoader<StartFunction>(
        MapperRegistry.StartFunctionDataSetHolder,MapperRegistry.StartFunction(),Cache);
      // Gives a table name and stored procedure instead of a table object, and uses the registry's
      // start-function holder rather than this mapper's.
      loader.TableName="R_StartFunction_recordingConcept";
      loader.StoredProcedure="SPXBMR_StartFunction_recordingConcept";
      loader.Reference=recordingConcept.Oid;
      loader.CollectionSort="rRecordingConcept";
      loader.Attach(recordingConcept.StartFunctions);
    }


    /// <summary>
    /// Linear scan of the unit of work's new objects; returns the first concept whose Name is equal
    /// by ordinal, case-sensitive comparison, or null.
    /// </summary>
    protected RecordingConcept FindInNewObjects(string name) {
      IdentityMap newObjects=MapperRegistry.UnitOfWork.NewObjects;
      foreach(object obj in newObjects.Values) {
        if(obj is RecordingConcept) {
          RecordingConcept r=(RecordingConcept)obj;
          if(r.Name==name) return r;
        }
      }
      return null;
    }

    /// <summary>
    /// DataView.Find searches on the view's sort key and returns -1 when nothing matches, which
    /// becomes null.
    /// </summary>
    protected DataRowView FindInDataSet(string name) {
      DataView dataView=RecordingKnownledgeDataSetHolder.RecordingConceptNameView;
      int index=dataView.Find(name);
      return index==-1?null:dataView[index];
    }

    #endregion

    #region Find

    /// <summary>
    /// Fills the holder first, then resolves each row's C_OID through AbstractFind, so the list
    /// follows table row order; an empty table gives an empty list.
    /// </summary>
    public override ItemList<IBusinessObject> Find() {
      ItemList<IBusinessObject> businessObjects=new ItemList<IBusinessObject>();
      RecordingKnownledgeDataSetHolder dataSetHolder=(RecordingKnownledgeDataSetHolder)DataSetHolder;
      dataSetHolder.Fill();
      foreach(DataRow row in Table.Rows) {
        businessObjects.Add(AbstractFind((Guid)row["C_OID"]));
      }
      return businessObjects;
    }

    #endregion


    #region connect

    public override void Connect(IBusinessObject obj) {
      base.Connect(obj);
      RecordingConcept recordingConcept=obj as RecordingConcept;
      IUnitOfWork u=obj.UnitOfWork;
      // Without a unit of work only base.Connect runs and no collection is reconnected.
      if(u==null) return;
      if(recordingConcept.SuperType!=null) {
        // A loaded super type is reconnected in place; an unloaded one is replaced by a fresh Find
        // on the same oid.
        if(recordingConcept.SuperType.IsLoaded) recordingConcept.SuperType.Connect(u);
        else recordingConcept.SuperType=MapperRegistry.RecordingConcept().Find(recordingConcept.SuperType.Oid);        
      }
      // Each collection is connected before its loader is re-attached, in the same order DoLoad
      // attaches them.
      recordingConcept.SubTypes.Connect(u);LoadSubTypes(recordingConcept);
      recordingConcept.OtherSubTypes.Connect(u);LoadOtherSubTypes(recordingConcept);
      recordingConcept.OtherSuperTypes.Connect(u);LoadOtherSuperTypes(recordingConcept);
      recordingConcept.ArgumentAssociativeFunctions.Connect(u);LoadArgumentAssociativeFunctions(recordingConcept);
      recordingConcept.ProductAssociativeFunctions.Connect(u);LoadProductAssociativeFunctions(recordingConcept);
      recordingConcept.StartFunctions.Connect(u);LoadStartFunctions(recordingConcept);
    }

    public override void Disconnect(IBusinessObject obj) {
      base.Disconnect(obj);
      RecordingConcept recordingConcept=obj as RecordingConcept;
      if(recordingConcept.SuperType!=null) recordingConcept.SuperType.Disconnect();
      recordingConcept.SubTypes.Disconnect();
      recordingConcept.OtherSubTypes.Disconnect();
      recordingConcept.OtherSuperTypes.Disconnect();
      recordingConcept.ArgumentAssociativeFunctions.Disconnect();
      recordingConcept.ProductAssociativeFunctions.Disconnect();
      recordingConcept.StartFunctions.Disconnect();
    }

    #endregion
  }
}
