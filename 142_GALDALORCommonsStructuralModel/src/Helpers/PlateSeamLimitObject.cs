/*
 * Produces the script command for a seam limit from whichever source the base class holds: a plate
 * seam, a plane at a coordinate on an axis, or a panel boundary. The first branch that matches
 * wins, so a plate seam is checked before the coordinate and the boundary.
 */
using System.Text;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public class PlateSeamLimitObject : ScantlingsLimitObject
    {
        public PlateSeamLimitObject(PlateSeam seam)
            : base(seam)
        {
        }

        public PlateSeamLimitObject(EnumCoordinate axis, string value)
            : base(axis, value)
        {
        }

        public PlateSeamLimitObject(PanelBoundaries panelBoundary)
            : base(panelBoundary)
        {
        }

        public override string GetScriptCommand()
        {
            var sb = new StringBuilder();

            if (_scantlingsObject is PlateSeam)
            {
                sb.Append($"CreateSeamLimit_Seam({_scantlingsObject.ScriptableName})");
            }
            else if (_coordinate != null)
            {
                sb.Append("CreateSeamLimit_Plane");
                // The axis value is appended to the command name, and its text forms the name's
                // suffix before the parentheses.
                sb.Append(_coordinate.Item1);

                sb.Append("(");
                // The coordinate is written as its expression script, not as a raw string.
                sb.Append(_coordinate.Item2.GetExpressionScript());
                sb.Append(")");
            }
            else if (_panelStartEnd != null)
            {
                sb.Append("CreateSeamLimit_Boundary");
                sb.Append("(");
                // The boundary is written through the text form of the nullable's value.
                sb.Append(_panelStartEnd.Value);
                sb.Append(")");
            }
            else
            {
                // With no source set, the literal null is emitted as the argument.
                sb.Append("null");
            }

            return sb.ToString();
        }
    }
}
