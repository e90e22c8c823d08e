/*
 * Maps Function objects onto the CItem table. One row there can carry both a component, keyed by
 * C_OID2, and the function it fulfils, keyed by C_OID1, under the row's own key C_OID. Insert and
 * Delete therefore reuse or release a shared component row instead of always adding or removing
 * one. DoLoad copies the function columns and resolves task, classifier, component, whole and type
 * through other mappers from MapperRegistry. Save mirrors DoLoad and sets the key and audit
 * columns itself.
 */
using System;
using System.Data;
using static GALDALOR.BRIX.BRUM.DA.PmodData;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
   public class FunctionMapper : AbstractItemMapper
   {
      #region properties
      private const string TYPE_CODE = "f";
      public override string TypeCode
      {
         get
         {
            return TYPE_CODE;
         }
      }
      public override string C_OIDColumn
      {
         get
         {
            return "C_OID1";
         }
      }
      protected override DataTable Table
      {
         get
         {
            return DataSetHolder.DataSet.Tables["CItem"];
         }
      }
      protected PmodDataSetHolder PmodDataSetHolder
      {
         get
         {
            return (PmodDataSetHolder)DataSetHolder;
         }
      }
      #endregion

      #region Constructor
      public FunctionMapper(PmodDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
         : base(dataSetHolder, mapperRegistry)
      {
      }
      #endregion

      #region IFunctionFinder Members

      public Function Find(Guid oid)
      {
         return (Function)AbstractFind(oid);
      }

      #endregion

      #region abstract members

      public override IBusinessObject CreateBusinessObject(Guid oid)
      {
         return new Function(oid, MapperRegistry.UnitOfWork);
      }

      protected DataRow FindNullRowFromComponentGuid(Guid oid)
      {
         // Returns the first of the component's rows that has no function yet, so that a
         // fulfilling function can be written into it. Returns null when every such row is taken
         // or none exists.
         DataRowView[] drvs = PmodDataSetHolder.ComponentView.FindRows(oid);
         foreach (DataRowView drv in drvs)
            if (drv.Row.IsNull(C_OIDColumn))
               return drv.Row;
         return null;
      }

      protected override DataRow FindRowInDataSet(Guid oid)
      {
         // DataView.Find gives -1 when no row has this function Oid.
         int index = PmodDataSetHolder.FunctionView.Find(oid);
         return index == -1 ? null : PmodDataSetHolder.FunctionView[index].Row;
      }

      public override Guid Insert(IBusinessObject obj)
      {
         Function f = obj as Function;
         // A function fulfilled by a component is saved into that component's free row when one
         // exists; otherwise a new row is inserted as for any other function.
         if (f.FulfilledBy == null)
            base.Insert(obj);
         else
         {
            DataRow dr = FindNullRowFromComponentGuid(f.FulfilledBy.Oid);
            if (dr == null)
               base.Insert(obj);
            else
               this.Save(obj, dr);
         }
         return obj.Oid;
      }

      public override void Delete(IBusinessObject obj)
      {
         // Load runs first so that FulfilledBy is known from the stored row. A fulfilled
         // function's row also holds its component, so only C_OID1 is cleared and the row stays.
         Load(obj);
         Function f = obj as Function;
         if (f.FulfilledBy == null)
            base.Delete(obj);
         else
         {
            DataRow dr = FindRow(obj.Oid);
            if (dr != null)
               dr[C_OIDColumn] = DBNull.Value; // disconnec from component
         }
      }

      public override void DoLoad(IBusinessObject obj, DataRow row)
      {
         base.DoLoad(obj, row);
         CItem cItem = (CItem)row;
         Function function = (Function)obj;
         function.Code = cItem.mCode1;
         function.Name = cItem.mName1;
         function.ShortName = cItem.mShortName1;
         function.Description = cItem.mDescription1;
         function.Number = cItem.mNumber1;
         function.PmodRef = cItem.mPmodRef;
         function.Content = cItem.mContent;

         function.Condition = new Condition(cItem.mCondition);
         // An empty status is changed to "OK" in the row itself before parsing. Any other text
         // must name or number a StatusValue member, or Enum.Parse throws. Save writes the numeric
         // form, which Enum.Parse also accepts.
         if (cItem.mStatus == "") cItem.mStatus = "OK";
         function.Status =
            (Item.StatusValue)Enum.Parse(typeof(Item.StatusValue), cItem.mStatus);

         function.PosX = cItem.mPosX;
         function.PosY = cItem.mPosY;
         function.PosZ = cItem.mPosZ;
         function.BoundingBox = new BoundingBox(cItem.mBoundingBox);
         function.Volume = cItem.mVolume;
         function.Area = cItem.mArea;
         // mAggregateRule is parsed the same way, but it gets no default for empty text.
         function.AggregateRule = (Item.AggregationRule)Enum.Parse(typeof(Item.AggregationRule), cItem.mAggregateRule);
         function.NumberOfChildren = cItem.mNChildren1;
         function.Level = cItem.mLevel1;
         if (!cItem.IsmProperties1Null())
            function.PropertiesXml = cItem.mProperties1;
         if (!cItem.IsrTaskNull())
            function.MainTask = MapperRegistry.TaskCore().Find(cItem.rTask);

         if (!cItem.IsrFunctionClassifierNull())
         {
            // The stored type code chooses the mapper: the part-library code goes to
            // PartLibDesign, and any other code goes to ItemDesign.FindByTypeCode. Save writes the
            // code with the same split.
            if (cItem.mFunctionClassifierTypeCode == MapperRegistry.PartLibDesign().TypeCode)
               function.FunctionClassifier =
                  MapperRegistry.PartLibDesign().Find(cItem.rFunctionClassifier);
            else
               function.FunctionClassifier =
                  MapperRegistry.ItemDesign().FindByTypeCode(
                     cItem.rFunctionClassifier, cItem.mFunctionClassifierTypeCode)
                        as Design;
         }
         if (!cItem.IsC_OID2Null())
         {
            ComponentMapper cm = MapperRegistry.Component();
            Component c = cm.Find(cItem.C_OID2);
            function.FulfilledBy = c;
         }
         if (!cItem.IsrWhole1Null())
            function.Whole = MapperRegistry.Function().Find(cItem.rWhole1);
         FunctionTypeMapper ftm = MapperRegistry.FunctionType();
         function.FunctionType = ftm.Find(cItem.rType1);
         // Parts are CItem rows linked through rWhole1, the column Save fills from Whole, and they
         // are built by the Function mapper.
         LoadParts(function);
      }

      public void LoadParts(Function function)
      {
         CollectionLoader<Item> cl =
             new CollectionLoader<Item>(MapperRegistry.Function(), Cache);
         cl.StoredProcedure = "SPXBMR_FunctionParts";
         cl.Reference = function.Oid;
         cl.Table = Table;
         cl.CollectionSort = "rWhole1";
         cl.Attach(function.Parts);
      }

      public override void Save(IBusinessObject obj, DataRow row)
      {
         // Key and audit columns are set here rather than by base.Save. An existing C_OID is kept,
         // so a reused component row keeps its key while C_OID1 takes the function's Oid. A null
         // C_TSTAMP gets a fixed eight-byte value.
         if (row.IsNull("C_OID")) row["C_OID"] = GuidGenerator.GetUniqueInstance().GetNextGuid();
         row["C_OID1"] = obj.Oid;
         row["C_UID"] = MapperRegistry.User;
         if (row.IsNull("C_TSTAMP"))
            row["C_TSTAMP"] = new byte[] { 255, 255, 255, 255, 255, 255, 255, 255 };
         DataSetHolder.MarkDirty();
         Function function = (Function)obj;
         CItem cItem = (CItem)row;
         cItem.mCode1 = function.Code;
         cItem.mName1 = function.Name;
         cItem.mShortName1 = function.ShortName;
         cItem.mNumber1 = function.Number;
         cItem.mDescription1 = function.Description;
         cItem.mPmodRef = function.PmodRef;
         cItem.mContent = function.Content;
         cItem.mCondition = function.Condition.ToString();
         cItem.mStatus = function.Status.ToString("d");
         cItem.mPosX = function.PosX;
         cItem.mPosY = function.PosY;
         cItem.mPosZ = function.PosZ;
         cItem.mBoundingBox = function.BoundingBox.ToString();
         cItem.mVolume = function.Volume;
         cItem.mArea = function.Area;
         cItem.mNChildren1 = function.NumberOfChildren;
         cItem.mLevel1 = function.Level;
         cItem.mAggregateRule = function.AggregateRule.ToString("d");

         // Null Properties, Whole and MainTask clear their columns. A null Type or
         // FunctionClassifier leaves rType1 and the classifier columns unchanged.
         if (function.Properties != null)
            cItem.mProperties1 = function.PropertiesXml;
         else
            cItem.SetmProperties1Null();
         cItem.mTypeCode1 = TypeCode;

         if (function.Whole != null) cItem.rWhole1 = function.Whole.Oid;
         else cItem.SetrWhole1Null();
         if (function.Type != null) cItem.rType1 = function.Type.Oid;
         if (function.FunctionClassifier != null)
         {
            cItem.rFunctionClassifier = function.FunctionClassifier.Oid;
            cItem.mFunctionClassifierTypeCode =
                  function.FunctionClassifier is PartLibDesign ?
                      MapperRegistry.PartLibDesign().TypeCode :
                      MapperRegistry.ItemDesign().MapperFor(function.FunctionClassifier).TypeCode;
         }
         if (function.MainTask != null) cItem.rTask = function.MainTask.Oid;
         else cItem.SetrTaskNull();

      }
      #endregion
   }
}
