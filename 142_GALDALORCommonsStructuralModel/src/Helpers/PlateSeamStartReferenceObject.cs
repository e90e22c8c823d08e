/*
 * Produces the script command for a seam start reference from the source held by the base class: a
 * plate seam, a surface, or a plane at a coordinate on an axis. The branches are checked in that
 * order and the first match decides the command, so a plate seam outranks a surface, and a surface
 * outranks a coordinate.
 */
using System.Text;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public class PlateSeamStartReferenceObject : ScantlingsLimitObject
    {
        public PlateSeamStartReferenceObject(PlateSeam seam)
            : base(seam)
        {
        }

        public PlateSeamStartReferenceObject(SurfaceConceptBase surface)
            : base(surface)
        {
        }

        public PlateSeamStartReferenceObject(EnumCoordinate axis, string value)
            : base(axis, value)
        {
        }

        public override string GetScriptCommand()
        {
            var sb = new StringBuilder();

            if (_scantlingsObject is PlateSeam)
            {
                sb.Append($"CreateSeamStartRef_Seam({_scantlingsObject.ScriptableName})");
            }
            else if (_surface != null)
            {
                // A surface reference uses the surface's scriptable name as its only argument.
                sb.Append($"CreateSeamStartRef_Surface({_surface.ScriptableName})");
            }
            else if (_coordinate != null)
            {
                sb.Append("CreateSeamStartRef_Plane");
                // The axis value's text is appended directly to the command name, followed by the
                // coordinate's expression script in parentheses.
                sb.Append(_coordinate.Item1);

                sb.Append("(");
                sb.Append(_coordinate.Item2.GetExpressionScript());
                sb.Append(")");
            }
            else
            {
                // With none of the three sources set, the literal null stands in for the command.
                sb.Append("null");
            }

            return sb.ToString();
        }
    }
}
