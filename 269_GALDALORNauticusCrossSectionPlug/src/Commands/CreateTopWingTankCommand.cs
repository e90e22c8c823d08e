using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    /// <summary>
    /// Command for creating a top wing tank in the crosssection
    /// </summary>
    public class CreateTopWingTankCommand
    {
        /// <summary>
        /// Creates a top wing tank
        /// </summary>
        /// <param name="part">the parent</param>
        /// <param name="panelName">name of the general panel to create</param>
        /// <param name="isSquare">if the top wing tank is square</param>
        /// <param name="distToCentreline">distance to the creating panel</param>
        /// <param name="heightVerticalPart">height of the vertical part of the top wing tank</param>
        /// <param name="heightAboveBaseline">height above baseline for the top wing tank</param>
        /// <param name="breadthTankBottom">distance from the end of the bottom part of the top wing tank and how much it sloshes down</param>
        /// <param name="split">if geometry should be split to inner structure</param>
        public static void CreateTopWingTank(CrossSectionPart part, string panelName, BoolParameter isSquare, LengthParameter distToCentreline,
            LengthParameter heightVerticalPart, LengthParameter heightAboveBaseline, LengthParameter breadthTankBottom, bool split = true)
        {
            InputValidation(distToCentreline, heightAboveBaseline, heightVerticalPart, breadthTankBottom, part);
            // The script line is created before any geometry is built so the undo step records the
            // call exactly as it was given.
            using (GeometryUndoTransactionScope newScope = part.BeginGeometryUndoScope(GetCommandString(part, panelName, isSquare, distToCentreline, heightVerticalPart, heightAboveBaseline, breadthTankBottom, split), null))
            {
                // Data flow updates stay suspended while nodes are built, so no half-built tank is
                // ever updated.
                using (new SuspendDataFlowServiceScope())
                {
                    Initialize(panelName, part, isSquare, distToCentreline, heightVerticalPart, heightAboveBaseline, breadthTankBottom, split);

                    part.TopWingTank.CreateNewInstanceUndoRedoAction();
                    CreateTopWingTankGeometry(part.TopWingTank, split);
                    CrossSectionCommandBase.PostProcessNewPanels(part.TopWingTank);
                    part.TopWingTank.Name = panelName;
                }
                newScope.Complete();
            }
            // The geometry update starts only after the undo scope has been completed.
            DataFlowService.Service.BeginUpdate("Geometry");
            return;
        }

        
        /// <summary>
        /// Gets the command string
        /// </summary>
        /// <param name="part">the crosssectionpart</param>
        /// <param name="panelName">name of the panel to create</param>
        /// <param name="isSquare">if the top wing tank is square</param>
        /// <param name="distToCentreline">distance to the creating panel</param>
        /// <param name="heightVerticalPart">height of the vertical part of the top wing tank</param>
        /// <param name="heightAboveBaseline">height above baseline for the top wing tank</param>
        /// <param name="breadthTankBottom">distance from the end of the bottom part of the top wing tank and how much it sloshes down</param>
        /// <param name="split">if geometry should be split to inner structure</param>
        /// <returns>the command string</returns>
        private static string GetCommandString(CrossSectionPart part, string panelName, BoolParameter isSquare, LengthParameter distToCentreline, LengthParameter heightVerticalPart,
            LengthParameter heightAboveBaseline, LengthParameter breadthTankBottom, bool split)
        {
            // The split argument is written only when it is false, so the default call stays
            // short.
            string splitString = split == false ? ", false" : "";
            // Booleans are written in lower case to match the script syntax.
            return part.ScriptableName + "_TopWingTank = CreateTopWingTank(" + part.ScriptableName + ", \"" + panelName + "\", " + isSquare.Value.ToString().ToLower()
                + ", \"" + distToCentreline.Expression + "\", \"" +heightVerticalPart.Expression +
                          "\", \"" + heightAboveBaseline.Expression + "\", \"" + breadthTankBottom.Expression + "\"" + splitString + ");";
        }

        private static void CreateTopWingTankGeometry(TopWingTank3D panel, bool split)
        {
            InitializeGeneralPanel(panel, split);
            panel.BuildGeometry(GeometryAsyncService.Service);
        }

        private static void Initialize(string panelName, CrossSectionPart part, BoolParameter isSquare, LengthParameter distToCentreline, LengthParameter heightVerticalPart,
                        LengthParameter heightAboveBaseline, LengthParameter breadthTankBottom, bool split)
        {
            // The tank has two parameter sets, one for each of its two general panels, and both
            // get the same input.
            TopWingTank3D topWingTankPanel = part.CreateTopWingTank(panelName);

            TopWingTank topWingTankParameter = topWingTankPanel.TopWingTankParameters[0];
            topWingTankParameter.SetInput(topWingTankParameter.ScriptableName,  isSquare, distToCentreline, heightVerticalPart, heightAboveBaseline, breadthTankBottom, split);
            topWingTankParameter = topWingTankPanel.TopWingTankParameters[1];
            topWingTankParameter.SetInput(topWingTankParameter.ScriptableName,  isSquare, distToCentreline, heightVerticalPart, heightAboveBaseline, breadthTankBottom, split);
        }

        /// <summary>
        /// Initialize the topwingtank panel with uv nodes
        /// </summary>
        /// <param name="panel">the top wing tank panel to initialize</param>
        /// <param name="split">if geometry should be split to inner structure</param>
        private static void InitializeGeneralPanel(TopWingTank3D panel, bool split)
        {
            GeneralPanel topWingTankStraight = panel.GeneralPanels[0];
            GeneralPanel topWingTankAngled = panel.GeneralPanels[1];
            TopWingTank topWingTankParameter = panel.TopWingTankParameters[0];

            CrossSectionPart part = panel.CrossSectionPart;
            SurfaceConceptBase outerShellSide = part.GetOuterShellSideLimitReferenceSurface(part.XStart.ValueInMeter);
            GeneralPanel3DBase part1 = part.FindSurfaceConcept(EnumSurfaceFunctionType.Part1) as GeneralPanel3DBase;
            Surface outerShellSideSurface = null;
            string outerShellSideName = "";

            // A shell limit reference surface wins over the Part1 panel; if neither gives a
            // surface the command stops.
            if (outerShellSide != null)
            {
                outerShellSideName = outerShellSide.ScriptableName;
                outerShellSideSurface = outerShellSide.Surface;
            }
            else if (part1 != null)
            {
                outerShellSideName = part1.ScriptableName;
                outerShellSideSurface = part1.Surface;
            }
            if (outerShellSideSurface == null)
            {
                throw new Exception("No outer shell side found");
            }

            SurfaceConceptBase deckLimit = part.GetDeckLimitReferenceSurface(part.XStart.ValueInMeter);
            GeneralPanel3DBase firstDeck = part.FindSurfaceConcept(EnumSurfaceFunctionType.DeckStart) as GeneralPanel3DBase;
            Surface deckSurface = null;
            string deckName = "";

            if (deckLimit != null)
            {
                deckName = deckLimit.ScriptableName;
                deckSurface = deckLimit.Surface;
            }
            else if (firstDeck != null)
            {
                deckName = firstDeck.ScriptableName;
                // A split deck uses its DeckStart piece; if no piece has that type the surface is
                // null and the check below throws.
                deckSurface = firstDeck.SplitSurfaces.Any() ? firstDeck.SplitSurfaces.FirstOrDefault(s => s.FunctionType == EnumSurfaceFunctionType.DeckStart) : firstDeck.Surface;
            }

            if(deckSurface == null)
            {
                throw new Exception("No deck found");
            }

            UVNode firstUVNode, secondUVNode;
            using (new InitializationScope())
            {
                UVSegment uvSegment;
                double inputX = new LengthParameter(CrossSectionCommandBase.ShipHalfBreadth).ValueInMeter;
                double inputX1 = inputX;
                if (split)
                {
                    // Get the where the line should be put in xpos
                    Curve outerShellCurve = Curve.CreateIntersectionCurve();
                    // When splitting, the shell X is taken from the real shell cut at the tank's
                    // height; the first and last curve points give separate start values for the
                    // straight and angled panels.
                    outerShellSideSurface.IntersectPlane(outerShellCurve, new PlaneObject(EnumIntersectPlane.Z, topWingTankParameter.HeightAboveBaseLine.ValueInMeter), 16);

                    if (outerShellCurve.CurvePoints.Count < 2)
                    {
                        throw new Exception("Unable to intersect top wing tank with outer shell side");
                    }
                    // These points are read as Y because the shell is cut by a Z plane and the
                    // cross-section's U runs along Y.
                    inputX = outerShellCurve.CurvePoints.First().Y;
                    inputX1 = outerShellCurve.CurvePoints.Last().Y;
                }

                //Create the straight part of the top wing tank - starting point
                topWingTankStraight.NewNode(true, out uvSegment);
                firstUVNode = topWingTankStraight.UVNodes[0];
                firstUVNode.UPos.ValueInMeter = inputX;
                firstUVNode.VPos.Expression = topWingTankParameter.HeightAboveBaseLine.Expression;
                // Snapping to the shell is used only when not splitting, because splitting works
                // with the intersected coordinates.
                if (!split)
                {
                    firstUVNode.SnapPanelU = outerShellSideName;
                }
                secondUVNode = topWingTankAngled.UVNodes[0];
                secondUVNode.UPos.ValueInMeter = inputX1;
                secondUVNode.VPos.Expression = topWingTankParameter.HeightAboveBaseLine.Expression;
                if (!split)
                {
                    secondUVNode.SnapPanelU = outerShellSideName;
                }

                // A sloped tank gets a bottom segment only when the breadth is above zero; with
                // zero the angled part starts right at the shell point.
                if (topWingTankParameter.IsSquare.Value == false && topWingTankParameter.BreadthTankBottom.ValueInMeter > 0)
                {
                    //Create the straight part of the top wing tank - to overlap
                    topWingTankStraight.NewNode(true, out uvSegment);
                    firstUVNode = topWingTankStraight.UVNodes[1];
                    // The U offset is negative and relative to the previous node, so the bottom
                    // runs inboard from the shell by the tank bottom breadth; for example a
                    // breadth of 2 m moves 2 m towards the centreline.
                    firstUVNode.UPos.Expression = "(-1) * (" + topWingTankParameter.BreadthTankBottom.Expression + ")";
                    firstUVNode.VPos.Expression = topWingTankParameter.HeightAboveBaseLine.Expression;
                    firstUVNode.CoordinateTypeU = EnumCoordinateType.RelativeGlobal;
                    secondUVNode = topWingTankAngled.UVNodes[1];
                    secondUVNode.UPos.Expression = "(-1) * (" + topWingTankParameter.BreadthTankBottom.Expression + ")";
                    secondUVNode.VPos.Expression = topWingTankParameter.HeightAboveBaseLine.Expression;
                    secondUVNode.CoordinateTypeU = EnumCoordinateType.RelativeGlobal;

                    CrossSectionCommandBase.SetStraightSegmentProperties(uvSegment, EnumSurfaceFunctionType.TwBhd);
                }
                else if (topWingTankParameter.IsSquare.Value == true)
                {
                    //Create the straight part of the top wing tank - to side
                    topWingTankStraight.NewNode(true, out uvSegment);
                    firstUVNode = topWingTankStraight.UVNodes[1];
                    firstUVNode.UPos.Expression = topWingTankParameter.DistToCentreLine.Expression;
                    firstUVNode.VPos.Expression = topWingTankParameter.HeightAboveBaseLine.Expression;
                    secondUVNode = topWingTankAngled.UVNodes[1];
                    secondUVNode.UPos.Expression = topWingTankParameter.DistToCentreLine.Expression;
                    secondUVNode.VPos.Expression = topWingTankParameter.HeightAboveBaseLine.Expression;
                    CrossSectionCommandBase.SetStraightSegmentProperties(uvSegment, EnumSurfaceFunctionType.TwBhd);
                }

                // A zero vertical height adds no node, so the next segment runs straight from the
                // bottom towards the deck.
                if (topWingTankParameter.IsSquare.Value == false && topWingTankParameter.HeightVerticalPart.ValueInMeter > 0)
                {
                    //Create new vertical part of the top wingtank to side
                    topWingTankStraight.NewNode(true, out uvSegment);
                    CrossSectionCommandBase.SetStraightSegmentProperties(uvSegment, EnumSurfaceFunctionType.TwBhd);
                    firstUVNode = topWingTankStraight.UVNodes.Last();
                    firstUVNode.UPos.Expression = topWingTankParameter.DistToCentreLine.Expression;
                    // V is relative to the previous node and negated, so the vertical part drops
                    // below the tank bottom level by its height; for example a height of 1.5 m at
                    // 10 m ends at 8.5 m.
                    firstUVNode.VPos.Expression = "(-1) * (" + topWingTankParameter.HeightVerticalPart.Expression + ")";
                    firstUVNode.CoordinateTypeV = EnumCoordinateType.RelativeLocal;
                    secondUVNode = topWingTankAngled.UVNodes.Last();
                    secondUVNode.UPos.Expression = topWingTankParameter.DistToCentreLine.Expression;
                    secondUVNode.VPos.Expression = "(-1) * (" + topWingTankParameter.HeightVerticalPart.Expression + ")";
                    secondUVNode.CoordinateTypeV = EnumCoordinateType.RelativeLocal;
                }

                //Create the last part of the wing tank - to innerstructure
                topWingTankStraight.NewNode(true, out uvSegment);
                CrossSectionCommandBase.SetStraightSegmentProperties(uvSegment, EnumSurfaceFunctionType.TwBhd);
                //Needs a begin and end xpos for the right panel names to be generated
                double deckInputX = new LengthParameter("D").ValueInMeter;
                double deckInputX1 = deckInputX;
                if (split)
                {
                    // Get the input point for the y pos
                    Curve deckCurve = Curve.CreateIntersectionCurve();
                    deckSurface.IntersectPlane(deckCurve, new PlaneObject(EnumIntersectPlane.Y, topWingTankParameter.DistToCentreLine.ValueInMeter), 16);

                    if (deckCurve.CurvePoints.Count < 2)
                    {
                        throw new Exception("Unable to intersect top wing tank with deck");
                    }
                    // The deck is cut by a Y plane at the centreline distance, and the Z values
                    // give the end heights of the two panels.
                    deckInputX = deckCurve.CurvePoints.First().Z;
                    deckInputX1 = deckCurve.CurvePoints.Last().Z;
                }

                firstUVNode = topWingTankStraight.UVNodes[topWingTankStraight.UVNodes.Count - 1];
                firstUVNode.UPos.Expression = topWingTankParameter.DistToCentreLine.Expression;
                firstUVNode.VPos.ValueInMeter = deckInputX;
                if (!split)
                {
                    firstUVNode.SnapPanelV = deckName;
                }
                // The angled panel's node is picked with the straight panel's count, so both
                // panels must always gain nodes in step; adding a node to only one shifts this
                // index.
                secondUVNode = topWingTankAngled.UVNodes[topWingTankStraight.UVNodes.Count - 1];
                secondUVNode.UPos.Expression = topWingTankParameter.DistToCentreLine.Expression;
                secondUVNode.VPos.ValueInMeter = deckInputX1;
                if (!split)
                {
                    secondUVNode.SnapPanelV = deckName;
                }

                panel.FunctionType = EnumSurfaceFunctionType.TwBhd;
            }
            //Split the panel
            if (split)
            {
                //This is done after the initialization scope because we don't want it to do weird stuff
                firstUVNode.SetProperties();
                secondUVNode.SetProperties();
                // The segment list is copied first because splitting adds segments to the straight
                // panel while it is being walked.
                foreach (UVSegment segment in topWingTankStraight.UVSegments.ToList())
                {
                    HashSet<GeneralPanel3DBase> splittedSegment = topWingTankStraight.SplitNewSegmentAtIntersectingPanels(segment);
                    //build new uv nodes
                    part.BuildAllGeometry(splittedSegment.Cast<SurfaceConceptBase>().ToList(), GeometryAsyncService.Service);
                }
            }
        }

        /// <summary>
        /// Check so the input are correct
        /// </summary>
        /// <param name="disttocentreline">the distance from the side of the crosssectionpart of the top wing tank</param>
        /// <param name="heightabovebaseline">the height above base of the top wing tank</param>
        /// <param name="heightverticalpart">the height of the vertical part of the top wing tank</param>
        /// <param name="breadthtankbottom">the distance from the top bottom of the top wing tank</param>
        /// <param name="part">crosssection part</param>
        private static void InputValidation(LengthParameter disttocentreline, LengthParameter heightabovebaseline, LengthParameter heightverticalpart, LengthParameter breadthtankbottom,
            CrossSectionPart part)
        {
            if (disttocentreline == null)
                throw new ArgumentNullException(nameof(disttocentreline));
            if (heightabovebaseline == null)
                throw new ArgumentNullException(nameof(heightabovebaseline));
            if (heightverticalpart == null)
                throw new ArgumentNullException(nameof(heightverticalpart));
            if (breadthtankbottom == null)
                throw new ArgumentNullException(nameof(breadthtankbottom));
            if (part == null)
                throw new ArgumentNullException(nameof(part));

            // Widths are limited to half the hull breadth and heights to the hull depth; a
            // vertical part or tank bottom of zero is allowed, the centreline distance and height
            // are not.
            if (disttocentreline.ValueInMeter <= 0 || disttocentreline.ValueInMeter > part.HullBreadth.ValueInMeter / 2 ||
                heightabovebaseline.ValueInMeter <= 0 || heightabovebaseline.ValueInMeter > part.HullDepth.ValueInMeter ||
                heightverticalpart.ValueInMeter < 0 || heightverticalpart.ValueInMeter > part.HullDepth.ValueInMeter
                || breadthtankbottom.ValueInMeter < 0 || breadthtankbottom.ValueInMeter > part.HullBreadth.ValueInMeter / 2)
            {
                throw new Exception("Top wing tank not created - values not in domain");
            }
        }

        /// <summary>
        /// Recreate topwingtank graphic
        /// </summary>
        /// <param name="panel">the top wing tank to be updated</param>
        public static void RegenerateFromParameters(TopWingTank3D panel)
        {
            CrossSectionPart part = panel.GetAncestor<CrossSectionPart>();
            TopWingTank topWingTankParameter = panel.TopWingTankParameters[0];
            // Both parameter sets are checked, but only the split flag of the second one is used
            // to rebuild.
            InputValidation(topWingTankParameter.DistToCentreLine, topWingTankParameter.HeightAboveBaseLine, topWingTankParameter.HeightVerticalPart
                , topWingTankParameter.BreadthTankBottom, part);
            topWingTankParameter = panel.TopWingTankParameters[1];
            InputValidation(topWingTankParameter.DistToCentreLine, topWingTankParameter.HeightAboveBaseLine, topWingTankParameter.HeightVerticalPart
                , topWingTankParameter.BreadthTankBottom, part);
            using (new SuspendDataFlowServiceScope())
            {
                // All nodes are removed first because building the geometry adds nodes to whatever
                // is already there.
                panel.DeleteAllNodes(true);
                CreateTopWingTankGeometry(panel, topWingTankParameter.SplitAtInnerStructure.Value);
                part.SetObjectAsSelected(panel);
            }
        }
    }
}
