/*
 * Maps a workspace object to the scantling category used for it, checking plate, stiffener and
 * stiffener connection in turn and falling back to Undefined for null or any other type.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel.Model
{
   public static class ScantlingTypeResolver
   {
      public static ScantlingType Resolve(WorkspaceObject scantling)
      {
         if (scantling == null) return ScantlingType.Undefined;
         if (scantling is Plate) return ScantlingType.Plate;
         if (scantling is Stiffener stiffener)
         {
            // Stiffeners on a transverse bulkhead part count as ordinary stiffeners even when
            // transverse, because this check runs before the longitudinal and type checks.
            if (stiffener.ParentPart is ITransverseBulkheadPart) return ScantlingType.Stiffener;
            if (stiffener.IsLongitudinal) return ScantlingType.Stiffener;
            if (stiffener.Type == StiffenerType.Transverse)
            {
               if (stiffener.IsMainFrameStiffener)
                  return ScantlingType.MainFrame;
               return ScantlingType.TransverseStiffener;
            }
            return ScantlingType.TransverseStiffener;
         }
         if (scantling is StiffenerConnectionConcept) return ScantlingType.ConnectionOfStiffenerToPSM;
         return ScantlingType.Undefined;
      }
   }
}
