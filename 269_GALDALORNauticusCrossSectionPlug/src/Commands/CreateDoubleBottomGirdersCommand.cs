/*
 * Builds longitudinal girder panels in the double bottom of a cross-section part, and rebuilds an
 * existing girder from its stored parameters. The static Create wraps a private instance whose
 * constructor sets the script command name and the list of existing girders, and the base class
 * then drives creation through the overrides here. InitializeGeneralPanel gives each girder two
 * nodes: a lower one tied to the outer shell bottom or to both side reference surfaces, and an
 * upper one tied to the inner double bottom. It then sets the properties of the segment between
 * them. RegenerateFromParameters keeps the end position equal to the start position, rebuilds an
 * entry, validates it and regenerates the panel in place.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    using static CrossSectionCommandBase;
    public class CreateDoubleBottomGirdersCommand : CreateListOfPlanePanelsCommandBase
    {
        public static bool Create(CrossSectionPart part, List<GirderEntry> entries)
        {
            CreateDoubleBottomGirdersCommand command = new CreateDoubleBottomGirdersCommand(part);
            return command.Create(entries);
        }

        private CreateDoubleBottomGirdersCommand(CrossSectionPart csPart) : base(csPart)
        {
            ScriptCommandBase = "CreateGirder";
            // Girders already in the part, of the same panel type; RegenerateFromParameters
            // replaces this list so it leaves out the panel being rebuilt.
            existingPanelsOfSameType = part.DoubleBottomGirders.OfType<GeneralParameterPanel3D>().ToList();
            includeWatertightInScript = true;
        }

        protected override GeneralParameterPanel3D CreatePanel<T>(T entry)
        {
            // Wraps the single entry in a list; FirstOrDefault gives null when the part creates no
            // panel.
            return part.CreatePanel<T, LongGirder, LongGirder3D>(new List<T> { entry }).FirstOrDefault();
        }

        protected override double GetRangeMinValue()
        {
            // The allowed girder Y range runs from the minimum Y to the maximum Y of the double
            // bottom panel's bounding box.
            return GetBoundingBoxOfPanel(part, GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionType.DoubleBottom).MinPoint.Y;
        }

        protected override double GetRangeMaxValue()
        {
            return GetBoundingBoxOfPanel(part, GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionType.DoubleBottom).MaxPoint.Y;
        }

        protected override void InitializeGeneralPanel(GeneralParameterPanel3D panel3D, List<GeneralPanel3DBase> existingSurfaces, HashSet<GeneralPanel3DBase> changedSurfaces)
        {
            var params3D = panel3D.Parameters.OfType<LongGirder>().FirstOrDefault();
            if (params3D == null) return;

            var position = params3D.YPosition;
            var generalPanel = panel3D.GeneralPanels[0];


            var masterExpression = ((ParameterWithScriptingExpression)params3D.YPosition).Expression;
            var functionType = params3D.FunctionType;
            var functionType2 = params3D.FunctionType2;

            //When including.InnerStructuralMembers or other complex geometry, we want to split at these details
            var includeInnerStructuralMember = params3D.SplitAtInnerStructure.Value;

            // Side limit reference surfaces are looked up at the part's start X and end X; only
            // when both exist does the girder hang between two sides.
            var firstSideReferenceNode = part.GetOuterShellSideLimitReferenceSurface(part.XStart.ValueInMeter);
            var secondSideReferenceNode = part.GetOuterShellSideLimitReferenceSurface(part.XEnd.ValueInMeter);
            var hasTwoSides = firstSideReferenceNode != null && secondSideReferenceNode != null;

            var outerShellBottom = GetOuterShellBottomSurface(part, position) as GeneralPanel3DBase;
            // A missing outer shell bottom is only fatal when there are not two side references to
            // fall back on.
            if (outerShellBottom == null && !hasTwoSides)
            {
                throw new Exception("No outer shell!");
            }
            var innerDoubleBottom = GetSurfaceOfTypeAtY(part, position, GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionType.DoubleBottom) as GeneralPanel3DBase;
            if (innerDoubleBottom == null)
            {
                throw new Exception("No inner bottom found!");
            }
            List<UVNode> outerIntersectingSurfacesNodes;
            List<Tuple<OBBEBEX.One.Geometry.Point3D, UVSegment>> outerIntersectingSurfacesTuples;

            var range = part.GetBoundingBox(GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionType.DoubleBottom);
            // The outer shell intersection search is limited to this adjusted double-bottom box;
            // the inner bottom search below passes no domain.
            range.Update(0, 0, -10);

            // Intersections are taken at the girder's Y position and sorted by X; as above, a
            // failed search only throws without two sides.
            if (!GetIntersectingPanels(part, new List<GeneralPanel3DBase> { outerShellBottom }, changedSurfaces, includeInnerStructuralMember, position, GALDALOR.Commons.SurfaceGeometry.EnumCoordinate.Y, GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion.XForLines, out outerIntersectingSurfacesNodes, out outerIntersectingSurfacesTuples, feasibleDomain: range) && !hasTwoSides)
            {
                throw new Exception("Failed to create girder - No outer shell found");
            }

            List<UVNode> innerIntersectingSurfacesNodes;
            List<Tuple<OBBEBEX.One.Geometry.Point3D, UVSegment>> innerIntersectingSurfacesTuples;
            if (!GetIntersectingPanels(part, new List<GeneralPanel3DBase> { innerDoubleBottom }, changedSurfaces, includeInnerStructuralMember, position, GALDALOR.Commons.SurfaceGeometry.EnumCoordinate.Y, GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion.XForLines, out innerIntersectingSurfacesNodes, out innerIntersectingSurfacesTuples))
            {
                throw new Exception("Failed to create girder - No inner side found");
            }

            UVSegment dummy;
            UVNode uvNode;

            // NewNode appends a node, so the last node in UVNodes is the one just created, here
            // the lower end.
            generalPanel.NewNode(true, out dummy);
            uvNode = generalPanel.UVNodes.Last(); 



            // With inner structure splitting, the lower node follows the first outer intersection
            // node; otherwise it gets the girder's Y expression with a "0 m" offset, referenced to
            // the first outer intersecting panel or to both side surfaces.
            if (!hasTwoSides && includeInnerStructuralMember)
            {
                uvNode.SetMasterNode(outerIntersectingSurfacesNodes.First(), true, true);
            }
            else if (!hasTwoSides)
            {
                SetNodeProperties(generalPanel.UVNodes.Last(), masterExpression, "0 m", outerIntersectingSurfacesTuples.First().Item2.ParentPanel3D.ScriptableName, false);
            }
            else
            {
                SetNodeProperties(uvNode, masterExpression, "0 m", firstSideReferenceNode.ScriptableName, secondSideReferenceNode.ScriptableName, false);
            }

            // The segment returned by this second NewNode call stays in dummy and is the one whose
            // properties are set at the end.
            generalPanel.NewNode(true, out dummy);
            uvNode = generalPanel.UVNodes.Last();

            // The upper node uses the same choice against the inner double bottom intersections.
            if (includeInnerStructuralMember)
            {
                uvNode.SetMasterNode(innerIntersectingSurfacesNodes.First(), true, true);
            }
            else
            {
                SetNodeProperties(generalPanel.UVNodes.Last(), masterExpression, "0 m", innerIntersectingSurfacesTuples.First().Item2.ParentPanel3D.ScriptableName, false);
            }



            // Applies both function types and the watertight flag to the girder segment.
            SetStraightSegmentProperties(dummy, functionType, functionType2, params3D.WaterTight);
        }

        public static void RegenerateFromParameters(LongGirder3D panel)
        {
            // When the two parameter sets do not share one YPosition object, the end expression is
            // overwritten with the start expression, so the rebuilt girder has one Y.
            if (!ReferenceEquals(panel.GirderParameters[0].YPosition, panel.GirderParameters[1].YPosition))
            {
                ((ParameterWithScriptingExpression)panel.GirderParameters[1].YPosition).Expression = ((ParameterWithScriptingExpression)panel.GirderParameters[0].YPosition).Expression;
            }
            var command = new CreateDoubleBottomGirdersCommand(panel.ParentPart as CrossSectionPart);
            // Without a part there is nothing to rebuild against, so the method returns.
            if (command.part == null) return;

            // The panel being rebuilt is left out of the existing girders.
            command.existingPanelsOfSameType = command.part.DoubleBottomGirders.OfType<GeneralParameterPanel3D>().Where(p => p != panel).ToList();
            var entry =  new GirderEntry()
            {
                Axis = GALDALOR.Commons.SurfaceGeometry.EnumIntersectPlane.YZ,
                ID = panel.Name,
                PositionStartParameter = new DatagridLengthParameter() { Expression = ((ParameterWithScriptingExpression)panel.GirderParameters[0].YPosition).Expression },
                PositionEndParameter = new DatagridLengthParameter() { Expression = ((ParameterWithScriptingExpression)panel.GirderParameters[1].YPosition).Expression },
                SplitAtInnerStructure = new BoolParameter(panel.GirderParameters[0].SplitAtInnerStructure.Value),
                FunctionType = panel.GirderParameters[0].FunctionType,
                FunctionType2 = panel.GirderParameters[1].FunctionType2
            };

            // Validation must keep exactly this one entry; otherwise the panel is left unchanged
            // without an error.
            if(command.InputValidation(new List<PlaneTwoPointsAxis> { entry }).Count != 1)
            {
                return;
            }

            command.RegenerateFromParametersCore(panel);
        }
    }
}
