/*
 * Builds the untrimmed owner for an extruded surface. Each pair of consecutive input points gives
 * one piecewise plane cylinder between StartPosition and EndPosition on the chosen base-curve
 * plane. Two points give a single independent owner. More points are either grouped under one
 * combined surface or kept as independent surfaces, depending on SplitAtKnuckleLines. The class
 * also supplies the geometry arguments of the CreateExtrudedSurface script call.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Commands;
/// <summary>
///     Wizard input class for an extruded surface
/// </summary>
public class Global3DModelExtrudedSurfaceWizardInput : Global3DModelSurfaceWizardInput
{
    public Global3DModelExtrudedSurfaceWizardInput()
    {
        // Free edges are allowed by default here, while the base class default is false.
        AllowFreeEdges = true;
    }

    public EnumCoordinate BaseCurveLocationPlane { get; set; }
    public string StartPosition { get; set; }
    public string EndPosition { get; set; }
    public List<PointInput> InputPoints { get; set; }
    public bool ExtendBaseCurveAtStart { get; set; }
    public bool ExtendBaseCurveAtEnd { get; set; }

    private protected override Global3DModelOwnerSurface
        CreateUntrimmedOwnerGeometry()
    {
        // Exactly two points make one segment, so no splitting or combining is needed, whatever
        // SplitAtKnuckleLines holds.
        if (InputPoints.Count == 2)
        {
            var cyl = CreateCylinderCommand.CreatePiecewisePlaneCylinder(Part, GetUntrimmedOwnerName(), BaseCurveLocationPlane, StartPosition, EndPosition, InputPoints, true);
            return Global3DModelOwnerSurface.CreateIndependentOwner(cyl);
        }
        if (SplitAtKnuckleLines == SplitOptions.SplitToSubSurfaces)
        {
            var untrimmedOwnerCylinders = new List<SurfaceConceptBase>();
            // GetRange(i, 2) takes overlapping pairs: with 4 points the segments use points 0-1,
            // 1-2 and 2-3, named with the suffixes " 0", " 1" and " 2".
            for (var i = 0; i < InputPoints.Count - 1; i++)
            {
                var cyl = CreateCylinderCommand.CreatePiecewisePlaneCylinder(Part,
                    GetUntrimmedOwnerName() + " " + i, BaseCurveLocationPlane, StartPosition,
                    EndPosition, InputPoints.GetRange(i, 2), buildGeometry: false);
                untrimmedOwnerCylinders.Add(cyl);
            }

            // In this branch the segments and the combined surface are both created with
            // buildGeometry false, unlike the independent branch below, which builds each segment.
            var combinedOwner = CreateCombinedSurfaceCommand.Create(Part,
                GetUntrimmedOwnerName(), untrimmedOwnerCylinders,
                buildGeometry: false, enableScantlingsModelling: false);

            SurfaceGeometryConceptsCommands.OnIndependentSurfacesCreated(Part, untrimmedOwnerCylinders, true);

            return Global3DModelOwnerSurface.CreateCombinedOwner(combinedOwner);
        }

        if(SplitAtKnuckleLines == SplitOptions.SplitToIndependentSurfaces)
        {
            var untrimmedOwnerCylinders = new List<SurfaceConceptBase>();
            for (var i = 0; i < InputPoints.Count - 1; i++)
            {
                var cyl = CreateCylinderCommand.CreatePiecewisePlaneCylinder(Part,
                    GetUntrimmedOwnerName() + " " + i, BaseCurveLocationPlane, StartPosition,
                    EndPosition, InputPoints.GetRange(i, 2), buildGeometry: true);
                untrimmedOwnerCylinders.Add(cyl);
            }

            SurfaceGeometryConceptsCommands.OnIndependentSurfacesCreated(Part, untrimmedOwnerCylinders, true);

            return Global3DModelOwnerSurface.CreateIndependentOwners(untrimmedOwnerCylinders);
        }

        // Reached for any other split option when there are not exactly two points.
        throw new Exception("Error on " + Name + " - Not able to create owner surface");
    }

    protected override string ScriptMethodName => "CreateExtrudedSurface";

    protected override List<object> GetGeometryScriptParameters()
    {
        // The plane goes in as its enum name string, so the script writer quotes it (X becomes
        // "X"). The point list becomes a bracketed list. These arguments follow the name argument
        // that the base class adds first.
        return new()
        {
            BaseCurveLocationPlane.ToString(), StartPosition, EndPosition, ExtendBaseCurveAtStart,
            ExtendBaseCurveAtEnd, InputPoints
        };
    }
}
