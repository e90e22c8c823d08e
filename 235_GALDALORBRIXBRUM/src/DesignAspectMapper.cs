/*
 * Extends DesignMapper's loading and saving of designs with one extra link: a Reference to another
 * design, held in the rDesignation column. Rows written by this mapper carry the type code "e".
 * DoLoad and Save run the base mapping first and then handle rDesignation. Instance loading is
 * overridden so that a design aspect's instances are built by the FunctionAspect mapper.
 */
using GALDALOR.BRIX.BRUM.DA;
using System;
namespace GALDALOR.BRIX.BRUM
{
   public class DesignAspectMapper : DesignMapper
   {

      private const string TYPE_CODE = "e";

      public override string TypeCode
      {
         get
         {
            return TYPE_CODE;
         }
      }

      public DesignAspectMapper(PmodDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
         : base(dataSetHolder, mapperRegistry)
      {
      }

      #region IDesignAspectFinder Members

      public new DesignAspect Find(Guid oid)
      {
         return (DesignAspect)AbstractFind(oid);
      }

      #endregion

      #region Abstract methods

      public override IBusinessObject CreateBusinessObject(Guid oid)
      {
         return new DesignAspect(oid, MapperRegistry.UnitOfWork);
      }

      public override void DoLoad(IBusinessObject obj, System.Data.DataRow row)
      {
         base.DoLoad(obj, row);
         PmodData.CItem cItem = (PmodData.CItem)row;
         DesignAspect designAspect = (DesignAspect)obj;
         // Reference stays unset when rDesignation is null; otherwise it is resolved through the
         // Design mapper's Find.
         if (!cItem.IsrDesignationNull())
            designAspect.Reference = MapperRegistry.Design().Find(cItem.rDesignation);
      }

      public override void LoadInstances(Design design)
      {
         CollectionLoader<Function> cl =
             new CollectionLoader<Function>(MapperRegistry.FunctionAspect(), Cache);
         cl.StoredProcedure = "SPXBMR_FunctionsByClassifier";
         cl.Reference = design.Oid;
         cl.Table = PmodDataSetHolder.PmodData.CItemTable;
         cl.CollectionSort = "rFunctionClassifier";
         cl.Attach(design.Instances);
      }

      public override void Save(IBusinessObject obj, System.Data.DataRow row)
      {
         base.Save(obj, row);
         DesignAspect designAspect = (DesignAspect)obj;
         PmodData.CItem cItem = (PmodData.CItem)row;
         // With no Reference, rDesignation is left as it was and mTypeCode1 is set to "d", the
         // letter DesignMapper uses as its type code.
         if (designAspect.Reference != null)
            cItem.rDesignation = designAspect.Reference.Oid;
         else
            cItem.mTypeCode1 = "d";
      }

      #endregion
   }
}
