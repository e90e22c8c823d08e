/*
 * Maps Design objects to and from rows of the CDesign table and finds designs by number or by
 * function type. Lookups first search rows already in the data set with DataTable.Select, ask
 * PmodDataSetHolder to fill only on a miss, and then turn the row's C_OID into an object through
 * AbstractFind. Function types form a tree through OtherSubTypes, and both kinds of search walk it
 * depth first. DoLoad copies the columns into a Design and then attaches its instances and parts.
 * Save writes the fields back and stamps the row with TypeCode, so subclasses such as the
 * design-aspect mapper can share the table.
 */
using System;
using System.Data;
using static GALDALOR.BRIX.BRUM.DA.PmodData;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
   public class DesignMapper : AbstractItemMapper
   {
      private const string TYPE_CODE = "d";
      public override string TypeCode
      {
         get
         {
            return TYPE_CODE;
         }
      }
      public DesignMapper(PmodDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
         : base(dataSetHolder, mapperRegistry)
      {
      }

      protected override DataTable Table
      {
         get
         {
            return DataSetHolder.DataSet.Tables["CDesign"];
         }
      }

      protected PmodDataSetHolder PmodDataSetHolder
      {
         get
         {
            return (PmodDataSetHolder)DataSetHolder;
         }
      }

      public override string C_OIDColumn
      {
         get
         {
            return "C_OID1";
         }
      }

      #region IDesignFinder Members

      public Design Find(Guid oid)
      {
         return (Design)AbstractFind(oid);
      }

      /// <summary>
      /// Returns the C_OID of the first row whose rType, mNumber and mTypeCode all match, or
      /// Guid.Empty. A quote in number is doubled to keep the Select filter valid, so "A'1" is
      /// matched as mNumber='A''1'. A null number is formatted as empty text and matches
      /// mNumber=''. On a miss, each other subtype is searched recursively and the first hit wins.
      /// </summary>
      protected Guid DoFind(string number, FunctionType type)
      {
         if (type == null) return Guid.Empty;
         string[] dummies = { type.Oid.ToString(), number == null ? null : number.Replace("'", "''"), TypeCode};
         string filter = String.Format("rType='{0}' and mNumber='{1}' and mTypeCode='{2}'", dummies);
         DataRow[] arr = this.Table.Select(filter);
         if (arr.Length != 0) return (Guid)(arr[0]["C_OID"]);
         foreach (FunctionType subType in type.OtherSubTypes.Data.Values)
         {
            Guid sOid = DoFind(number, subType);
            if (sOid != Guid.Empty)
               return sOid;
         }
         return Guid.Empty;
      }
      private Design SearchInSubType(string number, FunctionType root)
      {
         foreach (FunctionType subType in root.OtherSubTypes.Data.Values)
         {
            SearchInSubType(number, subType);
            Guid oid = DoFind(number, subType);
            if (oid != Guid.Empty)
               return AbstractFind(oid) as Design;
         }
         return null;

      }
      /// <summary>
      /// Runs two passes: the rows already in the data set, then FillByNumber(number) and the same
      /// search again. Returns null if both passes miss.
      /// </summary>
      public Design Find(string number, FunctionType type)
      {
         Guid oid = FindInDataSet(number, type);
         if (oid != Guid.Empty)
            return AbstractFind(oid) as Design;

         PmodDataSetHolder.FillByNumber(number);
         oid = FindInDataSet(number, type);
         if (oid != Guid.Empty)
            return AbstractFind(oid) as Design;
         return null;
      }
      protected Guid FindInDataSet(string number, FunctionType type)
      {

         if (type == null) return Guid.Empty;
         return DoFind(number, type);


      }
      public Designs Find(string type)
      {
         PmodDataSetHolder.Fill(type);
         Designs designs = FindInDataSet(type);

         return designs;
      }
      /// <summary>
      /// Walks depth first, adding the designs of a subtype's own descendants before those of the
      /// subtype itself.
      /// </summary>
      private void SearchInSubType(FunctionType root, Designs result)
      {
         foreach (FunctionType subType in root.OtherSubTypes.Data.Values)
         {
            SearchInSubType(subType, result);
            Designs dsgn = DoFind(subType);
            result.Add(dsgn);
         }


      }
      /// <summary>
      /// The type's own designs come first, followed by those of its subtypes from SearchInSubType.
      /// An unknown type name gives an empty Designs.
      /// </summary>
      protected Designs FindInDataSet(string type)
      {
         FunctionTypeMapper ftm = MapperRegistry.FunctionType();
         FunctionType functionType = ftm.Find(type);
         Designs result = new Designs();
         if (functionType == null) return result; //not found
         // find as main subtype
         result = DoFind(functionType);
         // find in one of its ohter subtypes

         SearchInSubType(functionType, result);


         return result;
      }

      /// <summary>
      /// Fills the data set for the type's name on every call, then wraps each CDesign row that has
      /// this type's Oid and this mapper's TypeCode. A null type gives an empty Designs.
      /// </summary>
      private Designs DoFind(FunctionType type)
      {
         Designs result = new Designs();
         if (type != null)
         {
            PmodDataSetHolder.Fill(type.Name);
            string[] dummies = { type.Oid.ToString(),  TypeCode };
            string filter = String.Format("rType='{0}' and mTypeCode='{1}'", dummies);
            DataRow[] dataRows = Table.Select(filter);
            foreach (DataRow dataRow in dataRows)
               result.Add((Design)AbstractFind((Guid)dataRow["C_OID"]));
         }
         return result;
      }




      #endregion
      #region Abstract Methods

      public override IBusinessObject CreateBusinessObject(Guid oid)
      {
         return new Design(oid, MapperRegistry.UnitOfWork);
      }

      protected override void Fill(Guid oid)
      {
         dataSetHolder.FillFromReference("CDesign", "SPXBMR_Design", oid, false);
      }

      public override void DoLoad(IBusinessObject obj, DataRow row)
      {
         base.DoLoad(obj, row);
         CDesign cDesign = (CDesign)row;
         Design design = (Design)obj;

         design.Name = cDesign.mName;
         design.Code = cDesign.mCode;
         design.ShortName = cDesign.mShortName;
         design.Description = cDesign.mDescription;

         design.Number = cDesign.mNumber;
         design.Number2 = cDesign.mNumber2;
         design.PmodRef = cDesign.mPmodRef;
         design.Content = cDesign.mContent;

         design.NumberOfChildren = cDesign.mNChildren;
         design.PosX = cDesign.mPosX;
         design.PosY = cDesign.mPosY;
         design.PosZ = cDesign.mPosZ;
         // mBoundingBox holds text; Save writes it back from BoundingBox.ToString().
         design.BoundingBox = new BoundingBox(cDesign.mBoundingBox);
         design.Volume = cDesign.mVolume;
         design.Area = cDesign.mArea;
         design.Level = cDesign.mLevel;
         design.Location = cDesign.mLocation;
         design.PropertiesXml = cDesign.mProperties;
         design.NumberOfChildren = cDesign.mNChildren;
         if (!cDesign.IsrProductNull())
         {
            ProductMapper pm = MapperRegistry.Product();
            design.Product = pm.Find(cDesign.rProduct);
         }
         FunctionTypeMapper ftm = MapperRegistry.FunctionType();
         // rType is read without a null check, unlike rProduct above.
         design.FunctionType = ftm.Find(cDesign.rType);

         // Instances and parts are attached after the design's own fields are set. LoadInstances
         // is virtual, and the design-aspect mapper overrides it to use function aspects.
         LoadInstances(design);
         LoadParts(design);
      }

      protected virtual void LoadParts(Design design)
      {
         CollectionLoader<Item> cl =
             new CollectionLoader<Item>(MapperRegistry.ItemDesign(), Cache);
         cl.StoredProcedure = "SPXBMR_DesignParts";
         cl.Reference = design.Oid;
         // Parts are CDesign rows linked through rWhole, the column Save fills from Whole, and
         // they are built by the ItemDesign mapper.
         cl.Table = Table;
         cl.CollectionSort = "rWhole";
         cl.Attach(design.Parts);
      }

      public virtual void LoadInstances(Design design)
      {
         CollectionLoader<Function> cl =
             new CollectionLoader<Function>(MapperRegistry.Function(), Cache);
         cl.StoredProcedure = "SPXBMR_FunctionsByClassifier";
         cl.Reference = design.Oid;
         // Instances live in the CItem table. They are linked by rFunctionClassifier, the column
         // FunctionMapper.Save fills from a function's FunctionClassifier.
         cl.Table = PmodDataSetHolder.PmodData.CItemTable;
         cl.CollectionSort = "rFunctionClassifier";
         cl.Attach(design.Instances);
      }

      public override void Save(IBusinessObject obj, DataRow row)
      {
         base.Save(obj, row);
         Design design = (Design)obj;
         CDesign cDesign = (CDesign)row;

         cDesign.mName = design.Name;
         cDesign.mCode = design.Code;
         cDesign.mShortName = design.ShortName;
         cDesign.mNumber = design.Number;
         // This writes Number2 into mNumber2, matching DoLoad, which reads mNumber2 into Number2.
         cDesign.mNumber2 = design.Number2;
         cDesign.mDescription = design.Description;
         cDesign.mPmodRef = design.PmodRef;
         cDesign.mContent = design.Content;

         cDesign.mNChildren = design.NumberOfChildren;
         cDesign.mPosX = design.PosX;
         cDesign.mPosY = design.PosY;
         cDesign.mPosZ = design.PosZ;
         cDesign.mBoundingBox = design.BoundingBox.ToString();
         cDesign.mVolume = design.Volume;
         cDesign.mArea = design.Area;
         cDesign.mLocation = design.Location;
         cDesign.mLevel = design.Level;
         cDesign.mProperties = design.PropertiesXml;

         // mPath is always written as an empty byte array. mTypeCode is written as this mapper's
         // code, so a subclass row gets its own letter.
         cDesign.mPath = new byte[0];
         cDesign.mTypeCode = TypeCode;

         // rWhole, rType and rProduct are set only when the reference exists; a null reference
         // leaves the column's previous value in place.
         if (design.Whole != null)
            cDesign.rWhole = design.Whole.Oid;
         if (design.FunctionType != null)
            cDesign.rType = design.FunctionType.Oid;
         if (design.Product != null)
            cDesign.rProduct = design.Product.Oid;

      }
      #endregion
   }
}
