/*
 * Builds a single plane surface at Position on the chosen axis and names its script call after the
 * plane that the axis is normal to.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts.Commands;
/// <summary>
///     Wizard input class for a plane surface
/// </summary>
public class Global3DModelPlanarSurfaceWizardInput : Global3DModelSurfaceWizardInput
{
    public EnumCoordinate Axis { get; set; }
    public string Position { get; set; }

    private protected override Global3DModelOwnerSurface CreateUntrimmedOwnerGeometry()
    {
        var plane = CreatePlaneCommand.CreatePlane(Part, GetUntrimmedOwnerName(), Axis,
            Position, true);
        return Global3DModelOwnerSurface.CreateIndependentOwner(plane);
    }

    protected override string ScriptMethodName
    {
        get
        {
            // The axis is the plane's normal: X gives the YZ plane, Y the XZ plane and Z the XY
            // plane. Any other value, such as Undefined, throws.
            switch (Axis)
            {
                case EnumCoordinate.X:
                    return "CreateYZPlane";
                case EnumCoordinate.Y:
                    return "CreateXZPlane";
                case EnumCoordinate.Z:
                    return "CreateXYPlane";
            }

            throw new ArgumentOutOfRangeException();
        }
    }

    protected override List<object> GetGeometryScriptParameters()
    {
        // Wrapped in a LengthParameter so that the script writer does not send the position
        // through its quoted string branch.
        return new() { new LengthParameter(Position) };
    }

    /// <summary>
    /// Falls back to object.ToString when no name is set.
    /// </summary>
    public override string ToString() => Name != null ? "Wizard input: " + Name : base.ToString();
}
