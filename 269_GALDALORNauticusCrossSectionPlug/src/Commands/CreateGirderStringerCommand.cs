/*
 * Builds a single-skin girder in a cross-section part. It creates the girder, copies the caller's
 * dimension expressions into its parameters and lays out web and flange nodes. It then builds
 * geometry and deletes the whole girder if the web or the flange overlaps existing panels.
 * Otherwise it adds one plate strake, with material, to each of web and flange and creates
 * stiffener spans. Regeneration clears every node and reruns the same layout in SetNodes, which
 * must place the web before the flange because the flange nodes take the web's last nodes as
 * masters.
 */
using System;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using EnumCoordinate = GALDALOR.Commons.SurfaceGeometry.EnumCoordinate;
using EnumSurfaceFunctionType = GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionType;
using EnumSurfaceFunctionTypeLevel2 = GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionTypeLevel2;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using PanelSides = GALDALOR.Commons.StructuralModel.Model.PanelSides;
using FlangeOrientations = GALDALOR.Commons.StructuralModel.Model.FlangeOrientations;
using ResultItem = GALDALOR.Commons.StructuralModel.Model.ResultItem;
using ResultStatus = GALDALOR.Commons.StructuralModel.Model.ResultStatus;
using EnumDistRef = GALDALOR.Commons.StructuralModel.Model.EnumDistRef;
using Panel = GALDALOR.Commons.StructuralModel.Model.Panel;
using EnumMaterialSides = GALDALOR.Commons.StructuralModel.Model.EnumMaterialSides;
using GALDALOR.Commons.SurfaceGeometry.Model;
using WebOrientations = GALDALOR.Commons.StructuralModel.Model.WebOrientations;
using PlateStrake = GALDALOR.Commons.StructuralModel.Model.PlateStrake;
using Plate = GALDALOR.Commons.StructuralModel.Model.Plate;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    public static class CreateGirderStringerCommand
    {
        /// <summary>
        /// Dimension arguments are expression strings stored on the parameters, not parsed here,
        /// and yPosition/zPosition become the U/V expressions of the web start nodes. Ship data and
        /// frame table come from FirstOrDefault, so either may be null when handed to
        /// SetPlateMaterial.
        /// </summary>
        public static void CreateGirderStringer(CrossSectionPart part, string name, SurfaceConceptBase snapPanel, UVSegment snapSegment, EnumCoordinate snapCoordinate, string yPosition, string zPosition, string webHeight, string flangeBreadth, string webThickness, string flangeThickness, bool isTBar, WebOrientations webOrientation, FlangeOrientations flangeOrientation,
            PanelSides panelSide, int materialID)
        {
            var workspace = part.GetAncestor<PluginWorkspace>();

            var shipData = workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();

            var frameTable = workspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();

            GirderStringer3D panel;


            // All model changes happen inside this scope. An overlap return leaves it with the
            // girder already deleted, so the view switch, selection and undo action are skipped.
            using (new InitializationScope(false, false))
            {
                // The suffix is the girder count before creation, so a part that already holds two
                // girders produces "SingleSkinGirder2" and "Single-Skin Girder 2".
                var count = part.GirderStringers.Count;

                panel = part.CreateSingleSkinGirderForCrossSection("SingleSkinGirder" + count);
                panel.Name = "Single-Skin Girder " + count;

                panel.GirderStringerParameters.WebHeight.Expression = webHeight;
                panel.GirderStringerParameters.FlangeBreadth.Expression = flangeBreadth;
                panel.GirderStringerParameters.WebThickness.Expression = webThickness;
                panel.GirderStringerParameters.FlangeThickness.Expression = flangeThickness;
                panel.GirderStringerParameters.IsTBar.Value = isTBar;
                panel.GirderStringerParameters.WebOrientation.Value = webOrientation;
                panel.GirderStringerParameters.FlangeOrientation.Value = flangeOrientation;
                panel.GirderStringerParameters.PanelSide.Value = panelSide;
                panel.GirderStringerParameters.MaterialID = materialID;

                // Both panels must exist before SetNodes, which indexes the web's general panels 0
                // and 1 and the flange's panel 0.
                panel.CreateWebPanel(true);
                panel.CreateFlangePanel(true);

                SetNodes(panel, snapPanel, snapSegment, snapCoordinate, yPosition, zPosition);
                // Geometry is built before the overlap checks so they test the positioned web and
                // flange.
                panel.BuildGeometry(GeometryAsyncService.Service);

                // The web is tested before the flange, and either overlap removes the entire
                // girder, not just the offending panel, and reports only to the console.
                if (panel.WebPanel.DoesPanelOverlapExistingPanels())
                {
                    part.DeleteMultiGeneralPanel(panel);

                    Console.WriteLine( "Not able to create girder. Girder web is partly overlapping existing segment.");
                    return;
                }

                if (panel.FlangePanel.DoesPanelOverlapExistingPanels())
                {
                    part.DeleteMultiGeneralPanel(panel);

                    Console.WriteLine("Not able to create girder. Girder flange is partly overlapping existing segment.");
                    return;
                }

                var webScantlingPanel = panel.WebPanel.CreateScantlingsPanel(null, true) ;
                // The strake is centred and twice the web height wide in metres, with thickness in
                // millimetres; a 0.8 m web gives a 1.6 m strake.
                var webResults = CreatePlatesHelper.AddPlateStrake(webScantlingPanel, EnumDistRef.Center, new LengthParameter(panel.GirderStringerParameters.WebHeight.ValueInMeter * 2), panel.GirderStringerParameters.WebThickness.ValueInMillimeter, EnumMaterialSides.BothSides, 1);
                CreatePlatesHelper.RegenStrakes(webScantlingPanel);
                // Material is set only on results whose status is Created and whose created object
                // is a PlateStrake; any other result is ignored.
                foreach (ResultItem result in webResults)
                {
                    if (result.Status == ResultStatus.Created)
                    {
                        PlateStrake plateStrake = result.ObjectCreated as PlateStrake;
                        if (plateStrake != null)
                        {
                            foreach (Plate plate in plateStrake.Plates)
                            {
                                MaterialUtilities.SetPlateMaterial(plate, shipData, part, frameTable, panel.GirderStringerParameters.MaterialID);
                            }
                        }
                    }
                }

                var flangeScantlingPanel = panel.FlangePanel.CreateScantlingsPanel(null, true);
                // The flange strake uses four times the flange breadth, so a 0.2 m flange gives a
                // 0.8 m strake.
                var flangeResults = CreatePlatesHelper.AddPlateStrake(flangeScantlingPanel, EnumDistRef.Center, new LengthParameter(panel.GirderStringerParameters.FlangeBreadth.ValueInMeter * 4), panel.GirderStringerParameters.FlangeThickness.ValueInMillimeter, EnumMaterialSides.BothSides, 1);
                CreatePlatesHelper.RegenStrakes(flangeScantlingPanel);
                foreach (ResultItem result in flangeResults)
                {
                    if (result.Status == ResultStatus.Created)
                    {
                        PlateStrake plateStrake = result.ObjectCreated as PlateStrake;
                        if (plateStrake != null)
                        {
                            foreach (Plate plate in plateStrake.Plates)
                            {
                                MaterialUtilities.SetPlateMaterial(plate, shipData, part, frameTable, panel.GirderStringerParameters.MaterialID);
                            }
                        }
                    }
                }

                // Spans are created for both new panels in one call, after both have plates.
                StiffenerSpansCreator.CreateSpansWhenGeometryAddedOrChanged(part, new SurfaceConceptBase[] { panel.WebPanel, panel.FlangePanel });
            }

            // This runs after the initialization scope has closed, and only when no overlap was
            // found.
            SetScantlingsView();

            panel.SetObjectAsSelected();
            panel.CreateNewInstanceUndoRedoAction();
        }

        /// <summary>
        /// A failure to switch the view is logged rather than rethrown, so the girder that was just
        /// created stays in the model.
        /// </summary>
        private static void SetScantlingsView()
        {
            try
            {
                GlobalCommands.PerformSetViewCase2D(PanelViewModeEnum.AllScantlings);
            }
            catch (Exception ex)
            {
                LogService.Error(Constants.LogServiceModellingCategory, "Failed to set the correct view mode when adding scantlings.", ex, true, true);
            }
        }

        /// <summary>
        /// Removes every UV node of every general panel in the girder, then lays the nodes out
        /// again from the new snap and position values. Unlike creation, it repeats no overlap
        /// check and adds no strakes or material.
        /// </summary>
        public static void RegenerateFromParameters(GirderStringer3D panel, SurfaceConceptBase snapPanel, UVSegment snapSegment, EnumCoordinate snapCoordinate, string yPos, string zPos)
        {
            //dont update parametric strouter graphics for parametric editor
            using (new SuspendDataFlowServiceScope(true, false))
            {
                foreach (var mgp in panel.Panels)
                {
                    foreach (var gp in mgp.GeneralPanels)
                    {
                        // Removing from the end keeps each remaining index valid as the collection
                        // shrinks.
                        for (var n = gp.UVNodes.Count - 1; n >= 0; n--)
                        {
                            gp.UVNodes.RemoveAt(n);
                        }
                    }
                }

                SetNodes(panel, snapPanel, snapSegment, snapCoordinate, yPos, zPos);
            }

            // Geometry is rebuilt once, outside the suspended scope, after all nodes are in place.
            panel.BuildGeometry(GeometryAsyncService.Service);
        }

        private static void SetNodes(GirderStringer3D panel, SurfaceConceptBase snapPanel, UVSegment snapSegment, EnumCoordinate snapCoordinate, string yPos, string zPos)
        {
            InitializeGeneralPanelWeb(panel, snapPanel, snapSegment, snapCoordinate, yPos, zPos);
            InitializeGeneralPanelFlange(panel);
        }

        private static void InitializeGeneralPanelWeb(GirderStringer3D panel, SurfaceConceptBase snapPanel, UVSegment snapSegment, EnumCoordinate snapCoordinate, string yPos, string zPos)
        {
            // If the parent part is not a CrossSectionPart, no web nodes are placed; the flange
            // method makes the same check.
            if (!(panel.GirderStringerParameters.ParentPart is CrossSectionPart part))
                return;

            var generalPanel1 = panel.WebPanel.GeneralPanels[0];
            var generalPanel2 = panel.WebPanel.GeneralPanels[1];
            // The first NewNode starts the web on general panel 0, and the last node of general
            // panel 1 is treated as its counterpart; both get the same position expressions.
            generalPanel1.NewNode(true, out var segment, null);

            var node1 = generalPanel1.UVNodes.Last();
            var node2 = generalPanel2.UVNodes.Last();

            node1.UPos.Expression = yPos;
            node1.VPos.Expression = zPos;
            node2.UPos.Expression = yPos;
            node2.VPos.Expression = zPos;

            // The snap axis picks which coordinate follows the snap panel: Y ties U, Z ties V, X
            // throws ArgumentException and any other value throws ArgumentOutOfRangeException.
            switch (snapCoordinate)
            {
                case EnumCoordinate.X:
                    throw new ArgumentException("EnumCoordinate.X not a valid input");
                case EnumCoordinate.Y:
                    node1.SnapPanelU = snapPanel.ScriptableName;
                    node2.SnapPanelU = snapPanel.ScriptableName;
                    break;
                case EnumCoordinate.Z:
                    node1.SnapPanelV = snapPanel.ScriptableName;
                    node2.SnapPanelV = snapPanel.ScriptableName;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The second node closes the web; only this end pair is locked, while the start pair
            // keeps its editable mode.
            generalPanel1.NewNode(true, out segment, null);

            node1 = generalPanel1.UVNodes.Last();
            node2 = node1.OtherNodes[0];
            node1.EditableMode = EditModeEnum.EditOff;
            node2.EditableMode = EditModeEnum.EditOff;

            // Without a segment, neither the snap segment reference nor the segment properties are
            // set.
            if (segment == null)
            {
                return;
            }

            panel.WebPanel.SnapSegmentReference = (Reference<UVSegment>)snapSegment;

            // Function types
            panel.GetFunctionTypes(out EnumSurfaceFunctionType webFunctionType, out EnumSurfaceFunctionTypeLevel2 webFunctionTypeLevel2);

            // The web segment is made straight using the function types the girder reports.
            CrossSectionCommandBase.SetStraightSegmentProperties(segment, webFunctionType, webFunctionTypeLevel2, new BoolParameter(value: true));
        }

        /// <summary>
        /// Lays out the flange on its single general panel. In a T-bar the web end becomes the
        /// middle node of three, so the flange runs on both sides of the web; otherwise the web end
        /// is the first of two nodes.
        /// </summary>
        private static void InitializeGeneralPanelFlange(GirderStringer3D panel)
        {
            var girderStringerParameters = panel.GirderStringerParameters;    
            var generalPanel1 = panel.FlangePanel.GeneralPanels[0];
            if (!(girderStringerParameters.ParentPart is CrossSectionPart part))
                return;

            generalPanel1.NewNode(true, out var segment, null);

            var node1 = generalPanel1.UVNodes.Last();
            var node2 = node1.OtherNodes[0];
            node1.EditableMode = EditModeEnum.EditOff;
            node2.EditableMode = EditModeEnum.EditOff;

            if (girderStringerParameters.IsTBar.Value)
            {
                generalPanel1.NewNode(true, out segment, null);

                node1 = generalPanel1.UVNodes.Last();
                node2 = node1.OtherNodes[0];
                node1.EditableMode = EditModeEnum.EditOff;
                node2.EditableMode = EditModeEnum.EditOff;
                // In the T-bar case, the second flange pair is mastered to the web's end nodes, so
                // the first flange segment ends where the web ends.
                node1.MasterNode = (Reference<UVNode>)panel.WebPanel.GeneralPanels[0].UVNodes.Last();
                node2.MasterNode = (Reference<UVNode>)panel.WebPanel.GeneralPanels[1].UVNodes.Last();

                // The flange segment takes its function type from the first segment of the web's
                // first general panel and its level-2 type fixed to
                // StressCarryingHorizontalBottom.
                CrossSectionCommandBase.SetStraightSegmentProperties(segment, panel.WebPanel.GeneralPanels.First().UVSegments.First().FunctionType.Value, 
                    EnumSurfaceFunctionTypeLevel2.StressCarryingHorizontalBottom, new BoolParameter(true));
            }
            else
            {
                // Without a T-bar, the first flange pair is mastered to the web end, so the flange
                // starts at the web.
                node1.MasterNode = (Reference<UVNode>)panel.WebPanel.GeneralPanels[0].UVNodes.Last();
                node2.MasterNode = (Reference<UVNode>)panel.WebPanel.GeneralPanels[1].UVNodes.Last();
            }

            // This final pair ends the flange and, like every flange node, is locked against
            // editing.
            generalPanel1.NewNode(true, out segment, null);

            node1 = generalPanel1.UVNodes.Last();
            node2 = node1.OtherNodes[0];
            node1.EditableMode = EditModeEnum.EditOff;
            node2.EditableMode = EditModeEnum.EditOff;

            // A null segment leaves the last flange segment without straight-segment properties.
            if (segment == null)
            {
                return;
            }

            CrossSectionCommandBase.SetStraightSegmentProperties(segment, panel.WebPanel.GeneralPanels.First().UVSegments.First().FunctionType.Value,
                EnumSurfaceFunctionTypeLevel2.StressCarryingHorizontalBottom, new BoolParameter(true));
        }
    }
}
