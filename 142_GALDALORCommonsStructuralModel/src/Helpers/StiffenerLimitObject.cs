/*
 * Represents a limit that bounds a stiffener, built from a stiffener, a surface, an axis plus a
 * value, a plane, or a panel boundary, and rendered as text for a script. GetScriptCommand checks
 * the stored base-class fields in a fixed priority: surface, then stiffener, then coordinate
 * plane, then panel boundary. It writes the matching CreateStiffenerLimit_ call and falls back to
 * the literal null. Because the checks are ordered, a limit that has a surface is written as a
 * surface limit, whatever else is set.
 */
using System.Text;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers;

public class StiffenerLimitObject : ScantlingsLimitObject
{
    public StiffenerLimitObject(Stiffener stiffener) : base(stiffener)
    {
    }

    public StiffenerLimitObject(SurfaceConceptBase surface) : base(surface)
    {
    }

    public StiffenerLimitObject(EnumCoordinate axis, LengthParameter value) : base(axis, value)
    {
    }

    public StiffenerLimitObject(EnumCoordinate axis, string value) : base(axis, value)
    {
    }

    public StiffenerLimitObject(PlaneObject plane) : base(plane)
    {
    }

    public StiffenerLimitObject(PanelBoundaries panelBoundary) : base(panelBoundary)
    {
    }

    public override string GetScriptCommand()
    {
        var sb = new StringBuilder();

        if (_surface != null)
        {
            sb.Append("CreateStiffenerLimit_Surface(" + _surface.ScriptableName + ")");
        }
        else if (_scantlingsObject is Stiffener)
        {
            sb.Append("CreateStiffenerLimit_Stiffener(" + _scantlingsObject.ScriptableName + ")");
        }
        else if (_coordinate != null)
        {
            // The axis is appended straight onto the name, so an X plane gives
            // CreateStiffenerLimit_PlaneX(...) with the value's expression script inside the
            // parentheses.
            sb.Append("CreateStiffenerLimit_Plane");
            sb.Append(_coordinate.Item1);
            sb.Append("(");
            sb.Append(_coordinate.Item2.GetExpressionScript());
            sb.Append(")");
        }
        else if (_panelStartEnd != null)
        {
            sb.Append("CreateStiffenerLimit_Boundary");
            sb.Append("(");
            sb.Append(_panelStartEnd.Value);
            sb.Append(")");
        }
        else
        {
            // A limit that matches none of the checks yields null, the same text callers write for
            // an absent limit.
            sb.Append("null"); 
        }
        
        return sb.ToString();
    }
}
