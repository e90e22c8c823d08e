/*
 * Builds side stringers of a cross-section part as plane panels, and can rebuild an existing one
 * from its stored parameters. Create and RegenerateFromParameters both bind a command to the part
 * and hand the work to the base class. Per panel, InitializeGeneralPanel reads the Stringer
 * parameters and finds the outer shell side and inner side surfaces at the stringer's Z. It then
 * adds an inner side node and an outer shell node to the first general panel, and styles the
 * resulting segment. The allowed Z range runs from the inner side's bounding box, capped below the
 * top wing tank top plating when that tank exists.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    using static CrossSectionCommandBase;
    public class CreateSideStringersCommand : CreateListOfPlanePanelsCommandBase
    {
        public static bool Create(CrossSectionPart part, List<StringerEntry> entries)
        {
            var command = new CreateSideStringersCommand(part);
            return command.Create(entries);
        }

        CreateSideStringersCommand(CrossSectionPart csPart)
            : base(csPart)
        {
            ScriptCommandBase = "CreateStringer";
            // Starts from the part's side stringers that are GeneralParameterPanel3D;
            // RegenerateFromParameters replaces this list to leave out the panel being rebuilt.
            existingPanelsOfSameType = part.SideStringers.OfType<GeneralParameterPanel3D>().ToList();
            includeWatertightInScript = true;
        }

        protected override GeneralParameterPanel3D CreatePanel<T>(T entry)
        {
            // Wraps the single entry in a one-element list and returns the first created panel, or
            // null if none was created.
            return part.CreatePanel<T, Stringer, Stringer3D>(new List<T> { entry }).FirstOrDefault();
        }

        protected override void InitializeGeneralPanel(GeneralParameterPanel3D panel3D
            , List<GeneralPanel3DBase> existingSurfaces, HashSet<GeneralPanel3DBase> changedSurfaces)
        {
            var stringer = panel3D.Parameters.OfType<Stringer>().FirstOrDefault();
            if (stringer == null)
            {
                // A panel without a Stringer parameter cannot give a Z position or a split flag,
                // so it is rejected here.
                throw new Exception("Failed to create stringer - parameters are null.");
            }

            LengthParameter zPos = stringer.ZPosition;
            string zPosString = stringer.ZPosition.Expression;
            var gpAft = panel3D.GeneralPanels[0];

            var split = stringer.SplitAtInnerStructure.Value;
            var type = stringer.FunctionType;
            var subType = stringer.FunctionType2;
            SurfaceConceptBase outerShellStart = part.GetOuterShellSideLimitReferenceSurface(part.XStart.ValueInMeter);
            SurfaceConceptBase outerShellEnd = part.GetOuterShellSideLimitReferenceSurface(part.XEnd.ValueInMeter);

            // True only when reference surfaces exist at both XStart and XEnd. In that case a
            // missing outer shell, or no intersection with it, is tolerated, because the node can
            // instead be placed against those two references.
            bool hasRef = outerShellStart != null && outerShellEnd != null;

            var outerShell = GetOuterShellSideSurface(part, zPos) as GeneralPanel3DBase;
            if (outerShell == null && !hasRef)
            {
                throw new Exception("Failed to create stringer - No outer shell found");
            }

            var innerSide = GetSurfaceOfTypeAtZ(part, zPos, EnumSurfaceFunctionType.INNERSIDE) as GeneralPanel3DBase;
            if (innerSide == null)
            {
                throw new Exception("Failed to create stringer - No inner side found");
            }

            List<UVNode> snappingOuterShellNodesSorted;
            List<Tuple<Point3D, UVSegment>> intersectingOuterShellSegmentsSorted;
            if (!GetIntersectingPanels(part, new List<GeneralPanel3DBase> { outerShell }, changedSurfaces, split, zPos, EnumCoordinate.X, EnumSortCriterion.YAxisPoint, out snappingOuterShellNodesSorted, out intersectingOuterShellSegmentsSorted) && !hasRef)
            {
                throw new Exception("Failed to create stringer - no intersection with outer shell found");
            }

            List<UVNode> snappingInnerSideNodesSorted;
            List<Tuple<Point3D, UVSegment>> intersectingInnerSideSegmentsSorted;
            // Unlike the outer shell, the inner side has no reference fallback, so a missing
            // intersection always aborts.
            if (!GetIntersectingPanels(part, new List<GeneralPanel3DBase> { innerSide }, changedSurfaces, split, zPos, EnumCoordinate.X, EnumSortCriterion.YAxisPoint, out snappingInnerSideNodesSorted, out intersectingInnerSideSegmentsSorted))
            {
                throw new Exception("Failed to create stringer - no intersection with inner side found");
            }

            UVSegment innerSideSeg;
            // The inner side node is added first, then the outer shell node, so the segment runs
            // between the two.
            CreateInnerSideNode(gpAft, split, snappingInnerSideNodesSorted, zPosString, intersectingInnerSideSegmentsSorted, out innerSideSeg);
            // The out argument reuses innerSideSeg, so after this call it holds the segment
            // returned when the outer shell node was added; that segment receives the straight
            // segment properties.
            CreateOuterShellSideNode(gpAft, hasRef, split, snappingOuterShellNodesSorted, zPosString, intersectingOuterShellSegmentsSorted, outerShellStart, outerShellEnd, out innerSideSeg);
            SetStraightSegmentProperties(innerSideSeg, type, subType, stringer.WaterTight);
        }

        private static void CreateOuterShellSideNode(GeneralPanel gpAft, bool hasRefHull, bool split,
            List<UVNode> snappingOuterShellNodesSorted, string zPosString,
            List<Tuple<Point3D, UVSegment>> intersectingOuterShellSegmentsSorted,
            SurfaceConceptBase outerShellStart,
            SurfaceConceptBase outerShellEnd, out UVSegment seg)
        {
            seg = null;
            gpAft.NewNode(true, out seg);
            var outerShellSideUVNode = gpAft.UVNodes.Last();
            // Three cases. Without reference surfaces and with split, the node is slaved to the
            // nearest snapping node. Without references and without split, it is placed at
            // ShipHalfBreadth and the stringer's Z on the first intersected panel. With
            // references, it is placed between the start and end reference surfaces.
            if (!hasRefHull & split)
            {
                // First() throws if no snapping node was found, so the split case relies on the
                // earlier intersection search returning nodes.
                outerShellSideUVNode.SetMasterNode(snappingOuterShellNodesSorted.First(), true, true);
            }
            else if (!hasRefHull)
            {
                SetNodeProperties(gpAft.UVNodes.Last(), ShipHalfBreadth, zPosString, intersectingOuterShellSegmentsSorted.First().Item2.ParentPanel3D.ScriptableName,true);
            }
            else
            {
                SetNodeProperties(outerShellSideUVNode, ShipHalfBreadth, zPosString, outerShellStart.ScriptableName, outerShellEnd.ScriptableName, true);
            }
        }

        private static void CreateInnerSideNode(GeneralPanel gpAft, bool split,
            List<UVNode> snappingInnerSideNodesSorted, string zPosString,
            List<Tuple<Point3D, UVSegment>> intersectingInnerSideSegmentsSorted, out UVSegment seg)
        {
            seg = null;
            gpAft.NewNode(true, out seg);
            var innerSideNode = gpAft.UVNodes.Last();
            if (split)
            {
                // When split, the node follows the first snapping node on the inner side instead
                // of getting its own coordinates.
                innerSideNode.SetMasterNode(snappingInnerSideNodesSorted.First(), true, true);
            }
            else
            {
                SetNodeProperties(gpAft.UVNodes.Last(), ShipHalfBreadth, zPosString, intersectingInnerSideSegmentsSorted.First().Item2.ParentPanel3D.ScriptableName, true);
            }
        }

        protected override double GetRangeMinValue()
        {
            return GetBoundingBoxOfPanel(part, EnumSurfaceFunctionType.INNERSIDE).MinPoint.Z;
        }

        protected override double GetRangeMaxValue()
        {
            BoundingBox boundingBoxOfPanel = null;
            // With a top wing tank, the stringer must stay below its top plating.
            if (part.TopWingTank != null)
            {
                boundingBoxOfPanel = GetBoundingBoxOfPanel(part, EnumSurfaceFunctionType.TopWingTankTopPlating);
            }
            var zMax = GetBoundingBoxOfPanel(part, EnumSurfaceFunctionType.INNERSIDE).MaxPoint.Z;
            if (boundingBoxOfPanel != null)
            {
                // Example: the inner side spans Z 2 to 18 and the plating's lowest Z is 14, so the
                // maximum becomes 14. The plating minimum is used even when it lies above the
                // inner side's top.
                zMax = boundingBoxOfPanel.MinPoint.Z;
            }
            return zMax;
        }

        public static void RegenerateFromParameters(Stringer3D panel)
        {
            var command = new CreateSideStringersCommand(panel.ParentPart as CrossSectionPart);
            // The panel's parent is not a CrossSectionPart, so there is nothing to regenerate
            // against.
            if (command.part == null)
            {
                return;
            }
            // Every other side stringer stays in the list, but the panel being rebuilt is left
            // out.
            command.existingPanelsOfSameType = command.part.SideStringers.OfType<GeneralParameterPanel3D>().Where(p => p != panel).ToList();
            var entry = new StringerEntry() { Axis = EnumIntersectPlane.XY, ID = panel.Name };
            // The start Z comes from the first stored parameter set and the end Z from the second,
            // so the panel must carry at least two sets.
            entry.PositionStartParameter = new DatagridLengthParameter { Expression = panel.StringerParameters[0].ZPosition.Expression };
            entry.PositionEndParameter = new DatagridLengthParameter { Expression = panel.StringerParameters[1].ZPosition.Expression };
            entry.SplitAtInnerStructure = new BoolParameter(panel.StringerParameters[0].SplitAtInnerStructure.Value);
            entry.FunctionType = panel.StringerParameters[0].FunctionType;
            entry.FunctionType2 = panel.StringerParameters[1].FunctionType2;
            // Regeneration stops unless validation of the single rebuilt entry yields exactly one
            // result.
            if (command.InputValidation(new List<PlaneTwoPointsAxis> { entry }).Count != 1)
            {
                return;
            }
            command.RegenerateFromParametersCore(panel);
        }
    }
}
