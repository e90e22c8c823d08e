/*
 * Extends FunctionMapper's CItem mapping with type code "a" and one extra link: a Reference to
 * another function, kept in rDesignation. DoLoad resolves the Reference through the Function
 * mapper when the column is not null. Save writes the Reference's Oid. With no Reference, Save
 * leaves rDesignation alone and sets mTypeCode1 to "f", FunctionMapper's type code.
 */
using GALDALOR.BRIX.BRUM.DA;
using System;
namespace GALDALOR.BRIX.BRUM
{
   public class FunctionAspectMapper : FunctionMapper
   {
      private const string TYPE_CODE = "a";
      public override string TypeCode
      {
         get
         {
            return TYPE_CODE;
         }
      }
      public FunctionAspectMapper(PmodDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
         : base(dataSetHolder, mapperRegistry)
      {
      }

      #region IFunctionAspectFinder Members

      public new FunctionAspect Find(Guid oid)
      {
         return (FunctionAspect)AbstractFind(oid);
      }

      #endregion

      public override IBusinessObject CreateBusinessObject(Guid oid)
      {
         return new FunctionAspect(oid, MapperRegistry.UnitOfWork);
      }

      public override void DoLoad(IBusinessObject obj, System.Data.DataRow row)
      {
         base.DoLoad(obj, row);
         PmodData.CItem cItem = (PmodData.CItem)row;
         FunctionAspect functionAspect = (FunctionAspect)obj;
         if (!cItem.IsrDesignationNull())
            functionAspect.Reference = MapperRegistry.Function().Find(cItem.rDesignation);
      }

      public override void Save(IBusinessObject obj, System.Data.DataRow row)
      {
         // base.Save has already written mTypeCode1 as "a"; the else branch below overwrites it.
         base.Save(obj, row);
         FunctionAspect functionAspect = (FunctionAspect)obj;
         PmodData.CItem cItem = (PmodData.CItem)row;
         if (functionAspect.Reference != null)
            cItem.rDesignation = functionAspect.Reference.Oid;
         else
            cItem.mTypeCode1 = "f";
      }
   }
}
