/*
 * Creates plane transverse bulkheads at given X positions in a cross-section part and rebuilds one
 * when its parameters change. Create filters the entries, has the part add bulkheads for the
 * accepted ones, gives each new bulkhead a vertical two-node outline with its limits, builds their
 * geometry in parallel and then adds a scantlings panel to each. It then selects the last bulkhead
 * and starts a "Geometry" data-flow update. RegenerateFromParameters reruns the outline step for a
 * single existing bulkhead while the data-flow service is suspended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using DynamicGeometry;


namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    public class CreatePlaneTransversalBulkheads
    {
        public static bool Create(CrossSectionPart part, List<TransversePlane> positions)
        {
            var numberOfNewBulkheads = InitializeBulkheads(part, positions);
            // Returns false without touching selection or data flow when every entry was rejected.
            if (numberOfNewBulkheads == 0)
            {
                return false;
            }

            int start;
            using (var scope = new InitializationScope(false))
            {
                // Initialize the General Panels
                start = part.PlaneTransverseBulkheads.Count - numberOfNewBulkheads;
                for (int i = start; i < part.PlaneTransverseBulkheads.Count; i++)
                {
                    InitializeGeneralPanel(part.PlaneTransverseBulkheads[i]);
                }
            }

            // Only geometry building runs in parallel, one bulkhead per iteration; outlines are
            // set up before it and scantlings panels are created serially after it.
            Parallel.For(start,
                part.PlaneTransverseBulkheads.Count,
                delegate (int i)
                {
                    part.PlaneTransverseBulkheads[i].BuildGeometry(GeometryAsyncService.Service);
                });

            for (int i = start; i < part.PlaneTransverseBulkheads.Count; i++)
            {
                CreateScantlingsPanel(part.PlaneTransverseBulkheads[i]);
            }

            part.SetObjectAsSelected(part.PlaneTransverseBulkheads.Last());

            DataFlowService.Service.BeginUpdate("Geometry");

            return true;
        }

        private static void CreateScantlingsPanel(GeneralPanel3DBase genPan3D)
        {
            using (new InitializationScope(false))
            {
                var strucPartModel = genPan3D.GetAncestor<StructuralPartModel>(false);
                // Bulkheads that have no StructuralPartModel ancestor get no scantlings panel.
                if (strucPartModel == null)
                {
                    return;
                }

                // The panel goes into the first structural object, on the bulkhead's surface, with
                // its location given as an expression bound to the general panel's
                // LocationPlaneValue, so it follows later changes to the plane.
                var panel = CreatePanelHelper.CreatePanel(strucPartModel, strucPartModel.StructuralObjects[0], genPan3D.Surface,
                    new List<LengthParameter>() { new LengthParameter(genPan3D.GeneralPanels[0].ScriptableName + ".LocationPlaneValue") }, 
                    EnumStrakeDirection.TBD);
                panel.AddReference(genPan3D);
            }

        }

        private static void InitializeGeneralPanel(PlaneTransverseBulkhead3D bulkhead)
        {
            var bulkheadParameters = bulkhead.BulkheadParameters;
            // A bulkhead whose parameters do not belong to a CrossSectionPart is left without
            // nodes or limits.
            if (!(bulkheadParameters.ParentPart is CrossSectionPart part))
            {
                return;
            }

            var generalPanel = bulkhead.GeneralPanels[0];
            var deck = part.GetOuterShellDeckLimit(bulkheadParameters.XPos.ValueInMeter);

            UVSegment segment;
            generalPanel.NewNode(false, out segment);
            // Both nodes take their U from the XPos expression, so they stay in the bulkhead plane
            // when XPos changes; the upper node is at deck height "D" and snaps to the deck limit
            // found at that X.
            var upperNode = generalPanel.UVNodes[generalPanel.UVNodes.Count - 1];
            upperNode.UPos.Expression = bulkheadParameters.ScriptableName + ".XPos";
            upperNode.VPos.Expression = "D";
            upperNode.SnapPanelV = deck;

            generalPanel.NewNode(false, out segment);
            var lowerNode = generalPanel.UVNodes[generalPanel.UVNodes.Count - 1];
            lowerNode.UPos.Expression = bulkheadParameters.ScriptableName + ".XPos";
            lowerNode.VPos.Expression = "0m";
            // The second NewNode returns the segment joining the two nodes, which is made a
            // straight transverse-bulkhead edge.
            if (segment != null)
            {
                segment.IsStraight.Value = true;
                segment.FunctionType.Value = EnumSurfaceFunctionType.TRANSVBHD;
            }

            // The outline is limited by a coordinate of zero, by the outer shell and by the centre
            // line.
            bulkhead.CreateGeneralPanelLimit(GeometryRestrictions.Coordinate, EnumIntersectPlane.Horizontal, new LengthParameter(0));
            bulkhead.CreateGeneralPanelLimit(part.FindSurfaceConcept(EnumSurfaceFunctionType.OUTERSHELL, EnumSurfaceFunctionTypeLevel2.UNDEFINED) as SurfaceConceptBase,
                GeometryRestrictions.Surface, EnumIntersectPlane.Horizontal);
            bulkhead.CreateGeneralPanelLimit(part.FindSurfaceConcept(EnumSurfaceFunctionType.CenterLine, EnumSurfaceFunctionTypeLevel2.UNDEFINED) as SurfaceConceptBase,
                GeometryRestrictions.Surface, EnumIntersectPlane.Longitudinal);

            ((SurfaceConceptBase) bulkhead).FunctionType = EnumSurfaceFunctionType.TRANSVBHD;
        }

        private static int InitializeBulkheads(CrossSectionPart part, List<TransversePlane> entries)
        {
            var initializedBulkheads = InputValidation(entries, part);
            part.CreatePlaneTransverseBulkheads(initializedBulkheads);
            return initializedBulkheads.Count;
        }

        private static List<TransversePlane> InputValidation(List<TransversePlane> inputEntries, CrossSectionPart part)
        {
            var initializedBulkheads= new List<TransversePlane>();

            foreach (var item in inputEntries)
            {
                var xValue = item.XPositionParameter.ValueInMeter;

                // The domain check is inclusive, so an X equal to XStart or XEnd is accepted.
                if (part.XStart.ValueInMeter > xValue || part.XEnd.ValueInMeter < xValue)
                {
                    Console.WriteLine(" Bulkhead not created - X value out of domain");
                    continue;
                }

                var bulkheadAtSamePosExists = false;

                if (part.PlaneTransverseBulkheads.Count > 0)
                {
                    bulkheadAtSamePosExists = part.PlaneTransverseBulkheads.Any(
                        bhead => Math.Abs(bhead.BulkheadParameters.XPos.ValueInMeter - xValue) < Tolerance.Snap1D);
                }

                // Duplicates are also checked against entries accepted earlier in the same batch;
                // two entries at 10.0 m produce only one bulkhead.
                bulkheadAtSamePosExists = bulkheadAtSamePosExists || initializedBulkheads.Any(
                                              bhead => Math.Abs(bhead.XPositionParameter.ValueInMeter - xValue) <
                                              Tolerance.Snap1D);
                if (bulkheadAtSamePosExists)
                {
                    Console.WriteLine(" Bulkhead not created - A bulkhead already exists at the given position");
                    continue;
                }

                initializedBulkheads.Add(item);
            }

            return initializedBulkheads;
        }

        public static void RegenerateFromParameters(PlaneTransverseBulkhead3D panel)
        {
            var part = panel.GetAncestor<CrossSectionPart>();
            var entry = new TransversePlane()
            {
                XPositionParameter = new DatagridLengthParameter() {Expression = panel.BulkheadParameters.XPos.Expression},
                SplitAtInnerStructure = new BoolParameter() {Expression = panel.BulkheadParameters.SplitAtInnerStructure.Expression}
            };

            InputValidation(new List<TransversePlane>() {entry}, part);

            using (new SuspendDataFlowServiceScope())
            {
                // Nodes are cleared before rebuilding so that InitializeGeneralPanel starts from
                // an empty panel, as it does when a bulkhead is first created.
                panel.DeleteAllNodes(true);
                InitializeGeneralPanel(panel);
                panel.BuildGeometry(GeometryAsyncService.Service);
                part.SetObjectAsSelected(panel);
            }
        }
    }
}
