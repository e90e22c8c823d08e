using OBBEBEX.One.Geometry;
using GALDALOR.Commons.StructuralModel.Model;
using System.Linq;

namespace OcxImport.ExtensionMethods
{
    public static class PanelExtensionMethods
    {
        /// <summary>
        /// Throws when there is no ref surface, face or vertex, because each step uses First.
        /// </summary>
        public static Point3D GetPointInSurface(this Panel panel)
        {
            return panel.RefSurfaces.First().Surface.Faces.First().GetVertices().First().Point.Point3D;
        }

        /// <summary>
        /// Also returns true for several non-transverse function types listed below; a null panel
        /// or null FunctionType gives false.
        /// </summary>
        public static bool IsTransverseBulkhead(this OcxConceptModel.OcxConceptModel.Panel panel)
        {
            if (panel?.FunctionType == null)
            {
                return false;
            }

            var functionType = panel.FunctionType;
            return functionType.EnumValue == OcxConceptModel.OcxConceptModel.Enums.FunctionTypeEnum.TransverseBulkhead ||
                   functionType.EnumValue == OcxConceptModel.OcxConceptModel.Enums.FunctionTypeEnum.Longitudinal ||
                   functionType.EnumValue == OcxConceptModel.OcxConceptModel.Enums.FunctionTypeEnum.Middle ||
                   functionType.EnumValue == OcxConceptModel.OcxConceptModel.Enums.FunctionTypeEnum.LongitudinalBean ||
                   functionType.EnumValue == OcxConceptModel.OcxConceptModel.Enums.FunctionTypeEnum.Hold ||
                   functionType.EnumValue == OcxConceptModel.OcxConceptModel.Enums.FunctionTypeEnum.HoldingCenterline;
        }
    }
}
