/*
 * Helpers for panels. GetPointInSurface returns the first vertex of the first face of the first
 * reference surface, and First() throws if any of those is empty. IsTransverseBulkhead returns
 * true when the panel's function type is one of six listed values. A null panel or null function
 * type gives false.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.StructuralModel.Model;
using System.Linq;

namespace OcxImport.ExtensionMethods
{
    public static class PanelExtensionMethods
    {
        public static Point3D GetPointInSurface(this Panel panel)
        {
            return panel.RefSurfaces.First().Surface.Faces.First().GetVertices().First().Point.Point3D;
        }

        public static bool IsTransverseBulkhead(this OcxReader.OcxConceptModel.Panel panel)
        {
            if (panel?.FunctionType == null)
            {
                return false;
            }

            var functionType = panel.FunctionType;
            return functionType.EnumValue == OCX_Schema.ocx.functionTypeType.EnumValues.TransverseBulkhead ||
                   functionType.EnumValue == OCX_Schema.ocx.functionTypeType.EnumValues.Longitudinal ||
                   functionType.EnumValue == OCX_Schema.ocx.functionTypeType.EnumValues.Middle ||
                   functionType.EnumValue == OCX_Schema.ocx.functionTypeType.EnumValues.LongitudinalBean ||
                   functionType.EnumValue == OCX_Schema.ocx.functionTypeType.EnumValues.Hold ||
                   functionType.EnumValue == OCX_Schema.ocx.functionTypeType.EnumValues.HoldingCenterline;
        }
    }
}
