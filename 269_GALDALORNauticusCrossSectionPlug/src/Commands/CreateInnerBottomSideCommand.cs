/*
 * Builds the inner bottom hopper and inner bottom side skins of a cross-section part from a few
 * length parameters, and rebuilds them later from the stored parameters. Each public Create method
 * validates its input and opens a geometry undo scope labelled with a script command string.
 * Inside it, with data flow suspended, it stores the parameters, lays out the node polylines of
 * two general panels and builds geometry. It then completes the undo scope and starts a "Geometry"
 * data-flow update. The Regenerate methods validate the stored parameters, clear the nodes and run
 * the same geometry path. Hopper and side code run in parallel overloads that share the split,
 * snap and post-processing helpers.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using System;
using System.Linq;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.SurfaceGeometry.Services;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    public class CreateInnerBottomSideCommand
    {
        /// <summary>
        /// Creates the inner bottom side on the part and gives both of its parameter sets, indices
        /// 0 and 1, identical inputs. Later code reads layout values from set 0 and the split flag
        /// from set 1, so the two must agree.
        /// </summary>
        private static void InitializeInnerSkin(CrossSectionPart part, string panelName, LengthParameter heightCentreline, LengthParameter yKnuckle1, LengthParameter zKnuckle1, LengthParameter yKnuckle2, LengthParameter zKnuckle2, bool split)
        {
            // Instantiate
            var ibs = part.CreateInnerBottomSide(panelName);
            // set height on both outer edges
            ibs.Name = panelName;
            var panelIBSOuter = ibs.InnerBottomSideParameters[0];
            panelIBSOuter.SetInput(panelIBSOuter.ScriptableName, heightCentreline, yKnuckle1, zKnuckle1, yKnuckle2, zKnuckle2, split);
            var panelIBSInner = ibs.InnerBottomSideParameters[1];
            panelIBSInner.SetInput(panelIBSInner.ScriptableName, heightCentreline, yKnuckle1, zKnuckle1, yKnuckle2, zKnuckle2, split);
        }
        /// <summary>
        /// Hopper counterpart of the overload above: it has no yKnuckle2, because the hopper's
        /// upper node lies at height zKnuckle2 and takes its breadth position from the outer shell.
        /// </summary>
        private static void InitializeInnerSkin(CrossSectionPart part, string panelName, LengthParameter heightCentreline, LengthParameter yKnuckle1, LengthParameter zKnuckle1, LengthParameter zKnuckle2, bool split)
        {
            // Instantiate
            var ibh = part.CreateInnerBottomHopper(panelName);
            // set height on both outer edges
            ibh.Name = panelName;
            var panelIBHOuter = ibh.InnerBottomHopperParameters[0];
            panelIBHOuter.SetInput(panelIBHOuter.ScriptableName, heightCentreline, yKnuckle1, zKnuckle1, zKnuckle2, split);
            var panelIBHInner = ibh.InnerBottomHopperParameters[1];
            panelIBHInner.SetInput(panelIBHInner.ScriptableName, heightCentreline, yKnuckle1, zKnuckle1, zKnuckle2, split);
        }
        private static void CreateInnerBottomHopperGeometry(InnerBottomHopper3D ibh, bool split)
        {
            // Node layout runs inside an InitializationScope with both flags false. Splitting and
            // the geometry build run only after that scope is disposed.
            using (new InitializationScope(false, false))
            {
                InitializeGeneralPanel(ibh, split);
            }
            // With split, the panel is first split where other panels cross it. BuildGeometry runs
            // in both cases.
            if (split) CrossSectionCommandBase.SplitAtIntersectingPanelsAndBuildGeometry(ibh, GeometryAsyncService.Service);
            ibh.BuildGeometry(GeometryAsyncService.Service);

        }
        private static void CreateInnerBottomSideGeometry(InnerBottomSide3D ibs, bool split)
        {
            using (new InitializationScope(false, false))
            {
                InitializeGeneralPanel(ibs, split);
            }
            if (split) CrossSectionCommandBase.SplitAtIntersectingPanelsAndBuildGeometry(ibs, GeometryAsyncService.Service);
            ibs.BuildGeometry(GeometryAsyncService.Service);
        }
        public static void CreateInnerBottomHopper(CrossSectionPart part, string panelName, LengthParameter heightCentreline, LengthParameter yKnuckle1, LengthParameter zKnuckle1, LengthParameter zKnuckle2, bool split = true)
        {
            // Validation runs before the undo scope is opened, so bad input throws without
            // starting a transaction.
            InputValidation(heightCentreline, yKnuckle1, zKnuckle1, zKnuckle2, part);

            // The undo scope is labelled with the script form of this call, built by
            // GetCommandString from the same arguments.
            using (GeometryUndoTransactionScope undoScope = part.BeginGeometryUndoScope(
                                   GetCommandString(part, panelName, heightCentreline, yKnuckle1, zKnuckle1, zKnuckle2, split)))
            {
                using (new SuspendDataFlowServiceScope(false, false))
                {
                    InitializeInnerSkin(part, panelName, heightCentreline, yKnuckle1, zKnuckle1, zKnuckle2, split);
                    // tell all to create what needs to be created... inner bottom hopper skin
                    part.InnerBottomHopper.CreateNewInstanceUndoRedoAction();
                    CreateInnerBottomHopperGeometry(part.InnerBottomHopper, split);

                    part.InnerBottomHopper.Name = panelName;

                    CrossSectionCommandBase.PostProcessNewPanels(part.InnerBottomHopper);
                }
                // Complete is reached only if every step above succeeded. An exception skips it,
                // and the scope is disposed uncompleted.
                undoScope.Complete();
            }
            // The data-flow update starts after both scopes have closed, so it runs on the
            // finished panel.
            DataFlowService.Service.BeginUpdate("Geometry");
        }
        private static string GetCommandString(CrossSectionPart part, string panelName, LengthParameter heightCentreline, LengthParameter yKnuckle1, LengthParameter zKnuckle1, LengthParameter zKnuckle2, bool split)
        {
            // The split flag is appended only when false. A call with the default split=true
            // records six arguments and relies on the default when replayed.
            var argsList = new System.Collections.Generic.List<object> { part, panelName, heightCentreline, yKnuckle1, zKnuckle1, zKnuckle2 };
            if(!split)
            {
                argsList.Add(false);
            }
            return GeometryScriptCommandsBase.GetScriptCommand(nameof(CreateInnerBottomHopper),$"{part.ScriptableName}_InnerBottomHopper", argsList.ToArray());
        }                
        /// <summary>
        /// Side counterpart of the overload above, with yKnuckle2 added. The command label ends in
        /// _InnerBottomSide.
        /// </summary>
        private static string GetCommandString(CrossSectionPart part, string panelName, LengthParameter heightCentreline, LengthParameter yKnuckle1, LengthParameter zKnuckle1, LengthParameter yKnuckle2, LengthParameter zKnuckle2, bool split)
        {
            var argsList = new System.Collections.Generic.List<object> { part, panelName, heightCentreline, yKnuckle1, zKnuckle1, yKnuckle2, zKnuckle2 };
            if (!split)
            {
                argsList.Add(false);
            }
            return GeometryScriptCommandsBase.GetScriptCommand(nameof(CreateInnerBottomSide), $"{part.ScriptableName}_InnerBottomSide", argsList.ToArray());
        }
        public static void CreateInnerBottomSide(CrossSectionPart part, string panelName, LengthParameter heightCentreline, LengthParameter yKnuckle1, LengthParameter zKnuckle1, LengthParameter yKnuckle2, LengthParameter zKnuckle2, bool split = true)
        {
            InputValidation(heightCentreline, yKnuckle1, zKnuckle1, yKnuckle2, zKnuckle2, part);
            using (GeometryUndoTransactionScope undoScope = part.BeginGeometryUndoScope(
                                GetCommandString(part, panelName, heightCentreline, yKnuckle1, zKnuckle1, yKnuckle2, zKnuckle2, split)))
            {
                using (new SuspendDataFlowServiceScope(false, false))
                {
                    InitializeInnerSkin(part, panelName, heightCentreline, yKnuckle1, zKnuckle1, yKnuckle2, zKnuckle2, split);
                    // tell all to create what needs to be created... inner bottom side skin
                    part.InnerBottomSide.CreateNewInstanceUndoRedoAction();
                    CreateInnerBottomSideGeometry(part.InnerBottomSide, split);

                    CrossSectionCommandBase.PostProcessNewPanels(part.InnerBottomSide);

                    part.InnerBottomSide.Name = panelName;
                }
                undoScope.Complete();
            }
            DataFlowService.Service.BeginUpdate("Geometry");
        }
        private static void InitializeGeneralPanel(InnerBottomHopper3D ibh, bool split)
        {			
			GeneralPanel panel1 = ibh.GeneralPanels[0]; // Needs to be initialized in Undo/Redo model
			GeneralPanel panel2 = ibh.GeneralPanels[1];
			// Only parameter set 0 is read here. Both panels take its values, relying on
			// InitializeInnerSkin having given both sets the same inputs.
			InnerBottomHopper panelIBH = ibh.InnerBottomHopperParameters[0];			
			CrossSectionPart part = ibh.CrossSectionPart;
			// The reference surface is the outer-shell limit surface at the part's XStart if there
			// is one, else the OUTERSHELL surface concept; with neither, the method throws.
			SurfaceConceptBase outerShellPanel = part.GetOuterShellSideLimitReferenceSurface(part.XStart.ValueInMeter);
            GeneralPanel3DBase owtPanel = part.FindSurfaceConcept(EnumSurfaceFunctionType.OUTERSHELL, EnumSurfaceFunctionTypeLevel2.Ignore) as GeneralPanel3DBase;
			string outerSkinPanelName;
            SurfaceConceptBase panel;
            if (outerShellPanel != null)
			{
				outerSkinPanelName = outerShellPanel.ScriptableName;
                panel = outerShellPanel;
            }
			else if (owtPanel != null)
			{
				outerSkinPanelName = owtPanel.ScriptableName;
                panel = owtPanel;
            }
			else
            {
                throw new Exception("No outer shell found");
            }
			//Y is 0 on the centerline so first vertical segment is along the centeline.
			UVSegment segment;
			panel1.NewNode(true, out segment);
			var node = panel1.UVNodes.Last();
			// U carries the breadth position and V the height, as the knuckle values assigned
			// below show. Both panels get the same coordinates on their last node.
			node.UPos.ValueInMeter = 0;
			node.VPos.ValueInMeter = panelIBH.HeightCentreline.ValueInMeter;
			node = panel2.UVNodes.Last();
			node.UPos.ValueInMeter = 0;
			node.VPos.ValueInMeter = panelIBH.HeightCentreline.ValueInMeter;

			panel1.NewNode(true, out segment);
			node = panel1.UVNodes.Last();
			node.UPos.ValueInMeter = panelIBH.YKnuckle1.ValueInMeter;
			node.VPos.ValueInMeter = panelIBH.ZKnuckle1.ValueInMeter;
			node = panel2.UVNodes.Last();
			node.UPos.ValueInMeter = panelIBH.YKnuckle1.ValueInMeter;
			node.VPos.ValueInMeter = panelIBH.ZKnuckle1.ValueInMeter;
			// This segment, returned by the second NewNode, runs from the centreline node to
			// knuckle 1 and is typed as the lowest hopper segment. The segment from the first
			// NewNode keeps whatever properties NewNode gave it.
			CrossSectionCommandBase.SetStraightSegmentProperties(segment, EnumSurfaceFunctionType.InnerBottomHopperTank_InBetweenLowest, EnumSurfaceFunctionTypeLevel2.Ignore);

            // Without split, the upper node starts at the ship half-breadth value and is snapped
            // onto the outer shell by name. With split, an intersection replaces that value.
            var newUpper = new LengthParameter(CrossSectionCommandBase.ShipHalfBreadth).ValueInMeter;
            var newUpperPort = newUpper;

            if (split)
            {
                var curve = Curve.CreateIntersectionCurve();
                // Cuts the reference surface with the horizontal plane Z = zKnuckle2. The first
                // curve point's Y goes to panel1 and the last point's Y to panel2. Fewer than two
                // points means the plane misses the shell, and the method throws.
                panel.Surface.IntersectPlane(curve, new PlaneObject(EnumIntersectPlane.Z, panelIBH.ZKnuckle2.ValueInMeter), 16);
                if (curve.CurvePoints.Count < 2)
                {
                    throw new Exception("Unable to intersect inner hopper with outer shell");
                }
                newUpper = curve.CurvePoints.First().Y;
                newUpperPort = curve.CurvePoints.Last().Y;
            }

            panel1.NewNode(true, out segment);
            node = panel1.UVNodes.Last();
            node.UPos.ValueInMeter = newUpper;
            node.VPos.ValueInMeter = panelIBH.ZKnuckle2.ValueInMeter;
            if(!split)
            {
                // A snap is set only when not split, because with split the U value already comes
                // from the shell intersection.
                node.SnapPanelU = outerSkinPanelName;
            }
            node = panel2.UVNodes.Last();
            node.UPos.ValueInMeter = newUpperPort;
            node.VPos.ValueInMeter = panelIBH.ZKnuckle2.ValueInMeter;
            if (!split)
            {
                node.SnapPanelU = outerSkinPanelName;
            }
            CrossSectionCommandBase.SetStraightSegmentProperties(segment, EnumSurfaceFunctionType.InnerBottomHopperTank_InBetweenTransition, EnumSurfaceFunctionTypeLevel2.Ignore);
        }
        private static void InitializeGeneralPanel(InnerBottomSide3D ibs, bool split)
        {
            GeneralPanel panel1 = ibs.GeneralPanels[0]; // Needs to be initialized in Undo/Redo model
            GeneralPanel panel2 = ibs.GeneralPanels[1];
            InnerBottomSide panelIBS = ibs.InnerBottomSideParameters[0];
            CrossSectionPart part = ibs.CrossSectionPart;
            // The chosen surface here is a Surface, not a surface concept, so a split surface of
            // the top wing can be used directly.
            SurfaceConceptBase weatherDeck = part.GetDeckLimitReferenceSurface(part.XStart.ValueInMeter);
            GeneralPanel3DBase topWingTankPanel = part.FindSurfaceConcept(EnumSurfaceFunctionType.TOPWING, GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionTypeLevel2.Ignore) as GeneralPanel3DBase;
            Surface panel = null;
            string deckName = "";
            var twtnSide = part.FindSurfaceConcept(EnumSurfaceFunctionType.TopWingTank_InnerSide, EnumSurfaceFunctionTypeLevel2.Ignore) as SurfaceConceptBase;
            var twtnBB = CrossSectionCommandBase.GetBoundingBoxOfPanel(part, EnumSurfaceFunctionType.TopWingTank_InnerSide);

            // Example: if the top wing tank inner side's bounding box has a minimum Y of 12 m,
            // yKnuckle2 = 10 m selects the weather deck or top wing, while yKnuckle2 = 13 m
            // selects the inner side surface. A missing inner side or bounding box also selects
            // the deck path.
            if (twtnSide == null || twtnBB == null || panelIBS.YKnuckle2.ValueInMeter < twtnBB.MinPoint.Y)
            {
                if(weatherDeck != null)
                {
                    deckName = weatherDeck.ScriptableName;
                    panel = weatherDeck.Surface;
                }
                else if(topWingTankPanel != null)
                {
                    deckName = topWingTankPanel.ScriptableName;
                    // When the top wing has split surfaces, the one typed TOPWING is used. If none
                    // is typed so, FirstOrDefault gives null and the check below throws.
                    panel = topWingTankPanel.SplitSurfaces.Any()
                        ? topWingTankPanel.SplitSurfaces.FirstOrDefault(s=>s.FunctionType == EnumSurfaceFunctionType.TOPWING)
                        : topWingTankPanel.Surface;
                }
            }
            else
            {
                deckName = twtnSide.ScriptableName;                
                panel = twtnSide.Surface;
            }            
            if (panel == null)
            {
                throw new Exception("No outer shell or top wing tank found");
            }

            //Y is 0 on the centerline so first vertical segment is along the centeline.
            UVSegment segment;
            panel1.NewNode(true, out segment);
            var node = panel1.UVNodes.Last();
            node.UPos.ValueInMeter = 0;
            node.VPos.ValueInMeter = panelIBS.HeightCentreline.ValueInMeter;
            node = panel2.UVNodes.Last();
            node.UPos.ValueInMeter = 0;
            node.VPos.ValueInMeter = panelIBS.HeightCentreline.ValueInMeter;

            panel1.NewNode(true, out segment);
            node = panel1.UVNodes.Last();
            node.UPos.ValueInMeter = panelIBS.YKnuckle1.ValueInMeter;
            node.VPos.ValueInMeter = panelIBS.ZKnuckle1.ValueInMeter;
            node = panel2.UVNodes.Last();
            node.UPos.ValueInMeter = panelIBS.YKnuckle1.ValueInMeter;
            node.VPos.ValueInMeter = panelIBS.ZKnuckle1.ValueInMeter;
            // The segment from centreline to knuckle 1 is typed as the lower in-between segment.
            CrossSectionCommandBase.SetStraightSegmentProperties(segment, EnumSurfaceFunctionType.InnerBottomSideTank_InBetweenLower, EnumSurfaceFunctionTypeLevel2.Ignore);

            bool intersectNeeded = false;
            // The second knuckle node is added only when both yKnuckle2 and zKnuckle2 exceed the
            // snap tolerance. Example: yKnuckle2 = 0, which validation allows, adds no node. The
            // top node then sits straight above knuckle 1, and the intersection plane is at
            // yKnuckle1.
            if (Math.Abs(panelIBS.YKnuckle2.ValueInMeter) > Tolerance.Snap1D && Math.Abs(panelIBS.ZKnuckle2.ValueInMeter) > Tolerance.Snap1D)
            {
                intersectNeeded = true;
                panel1.NewNode(true, out segment);
                node = panel1.UVNodes.Last();
                node.UPos.ValueInMeter = panelIBS.YKnuckle2.ValueInMeter;
                node.VPos.ValueInMeter = panelIBS.ZKnuckle2.ValueInMeter;
                node = panel2.UVNodes.Last();
                node.UPos.ValueInMeter = panelIBS.YKnuckle2.ValueInMeter;
                node.VPos.ValueInMeter = panelIBS.ZKnuckle2.ValueInMeter;
                CrossSectionCommandBase.SetStraightSegmentProperties(segment, EnumSurfaceFunctionType.InnerBottomSideTank_InBetweenTransition, GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionTypeLevel2.Ignore);
            }

            // Without split, the upper height is the value of the parameter named "D"; with split,
            // the intersection below replaces it.
            var newUpper = new LengthParameter("D").ValueInMeter;
            var newUpperPort = newUpper;
            if (split)
            {
                var curve = Curve.CreateIntersectionCurve();
                // Cuts the reference surface with the vertical plane Y = the top node's breadth
                // position. The first and last curve points' Z give the top heights of panel1 and
                // panel2.
                panel.IntersectPlane(curve, new
                    
                    PlaneObject(EnumIntersectPlane.Y, intersectNeeded ? panelIBS.YKnuckle2.ValueInMeter : panelIBS.YKnuckle1.ValueInMeter), 16);
                if (curve.CurvePoints.Count < 2)
                {
                    throw new Exception("Unable to intersect inner hopper with deck or top wing");
                }
                newUpper = curve.CurvePoints.First().Z;
                newUpperPort = curve.CurvePoints.Last().Z;
            }

            panel1.NewNode(true, out segment);
            node = panel1.UVNodes.Last();
            node.UPos.ValueInMeter = intersectNeeded? panelIBS.YKnuckle2.ValueInMeter: panelIBS.YKnuckle1.ValueInMeter;
            node.VPos.ValueInMeter = newUpper;
            // Unlike the hopper, the top node is snapped to the reference surface in both split
            // modes.
            node.SnapPanelU = deckName;
            node = panel2.UVNodes.Last();
            node.UPos.ValueInMeter = intersectNeeded ? panelIBS.YKnuckle2.ValueInMeter : panelIBS.YKnuckle1.ValueInMeter;
            node.VPos.ValueInMeter = newUpperPort;
            node.SnapPanelU = deckName;
            CrossSectionCommandBase.SetStraightSegmentProperties(segment, EnumSurfaceFunctionType.InnerBottomSideTank_InBetweenUpper, EnumSurfaceFunctionTypeLevel2.Ignore);
        }
        /// <summary>
        /// Hopper validation: first null checks, with the part checked last, then range checks.
        /// These throw a plain Exception, not an ArgumentException.
        /// </summary>
        private static void InputValidation(LengthParameter heightCentreline, LengthParameter yKnuckle1, LengthParameter zKnuckle1, LengthParameter zKnuckle2, CrossSectionPart part)
        {
            if (heightCentreline == null)
            {
                throw new ArgumentNullException(nameof(heightCentreline));
            }
            if (yKnuckle1 == null)
            {
                throw new ArgumentNullException(nameof(yKnuckle1));
            }
            if (zKnuckle1 == null)
            {
                throw new ArgumentNullException(nameof(zKnuckle1));
            }
            if (zKnuckle2 == null)
            {
                throw new ArgumentNullException(nameof(zKnuckle2));
            }
            if (part == null)
            {
                throw new ArgumentNullException(nameof(part));
            }


			// Every value must be strictly positive. yKnuckle1 is capped at half the hull breadth
			// and each height at the hull depth. Example: with a breadth of 32 m and a depth of 20
			// m, yKnuckle1 must lie in (0, 16] and each z in (0, 20].
			if (yKnuckle1.ValueInMeter <= 0 || yKnuckle1.ValueInMeter > (part.HullBreadth.ValueInMeter / 2) ||
				zKnuckle1.ValueInMeter <= 0 || zKnuckle1.ValueInMeter > part.HullDepth.ValueInMeter ||
				zKnuckle2.ValueInMeter <= 0 || zKnuckle2.ValueInMeter > part.HullDepth.ValueInMeter ||
				heightCentreline.ValueInMeter <= 0 || heightCentreline.ValueInMeter > part.HullDepth.ValueInMeter)
			{
				throw new Exception("Inner bottom hopper not created - values not in domain");
			}
        }
        /// <summary>
        /// Side validation adds yKnuckle2 to the null and range checks.
        /// </summary>
        private static void InputValidation(LengthParameter heightCentreline, LengthParameter yKnuckle1, LengthParameter zKnuckle1, LengthParameter yKnuckle2, LengthParameter zKnuckle2, CrossSectionPart part)
        {
            if (heightCentreline == null)
            {
                throw new ArgumentNullException(nameof(heightCentreline));
            }
            if (yKnuckle1 == null)
            {
                throw new ArgumentNullException(nameof(yKnuckle1));
            }
            if (zKnuckle1 == null)
            {
                throw new ArgumentNullException(nameof(zKnuckle1));
            }
            if (yKnuckle2 == null)
            {
                throw new ArgumentNullException(nameof(yKnuckle2));
            }
            if (zKnuckle2 == null)
            {
                throw new ArgumentNullException(nameof(zKnuckle2));
            }
            if (part == null)
            {
                throw new ArgumentNullException(nameof(part));
            }
            
			// yKnuckle2 and zKnuckle2 may be zero, unlike the other values. A zero in either one
			// is how the second knuckle is left out, as the tolerance check in
			// InitializeGeneralPanel shows.
			if (yKnuckle1.ValueInMeter <= 0 || yKnuckle1.ValueInMeter > (part.HullBreadth.ValueInMeter / 2) ||
				yKnuckle2.ValueInMeter < 0 || yKnuckle2.ValueInMeter > (part.HullBreadth.ValueInMeter / 2) ||
				zKnuckle1.ValueInMeter <= 0 || zKnuckle1.ValueInMeter > part.HullDepth.ValueInMeter ||
				zKnuckle2.ValueInMeter < 0 || zKnuckle2.ValueInMeter > part.HullDepth.ValueInMeter ||
				heightCentreline.ValueInMeter <= 0 || heightCentreline.ValueInMeter > part.HullDepth.ValueInMeter)
			{
				throw new Exception("Inner bottom side not created - values not in domain");
			}
        }

        /// <summary>
        /// Rebuilds an existing hopper's geometry from its stored parameters. No undo scope is
        /// opened and no data-flow update is started here, unlike on creation.
        /// </summary>
        public static void RegenerateFromParameters(InnerBottomHopper3D panel)
        {
            // If the panel has no CrossSectionPart ancestor, part is null and InputValidation
            // throws ArgumentNullException for it.
            var part = panel.GetAncestor<CrossSectionPart>(false);
          
            var ibhInner = panel.InnerBottomHopperParameters[0];
            InputValidation(ibhInner.HeightCentreline, ibhInner.YKnuckle1, ibhInner.ZKnuckle1, ibhInner.ZKnuckle2, part);
            var ibhOuter = panel.InnerBottomHopperParameters[1];
            InputValidation(ibhOuter.HeightCentreline, ibhOuter.YKnuckle1, ibhOuter.ZKnuckle1, ibhOuter.ZKnuckle2, part);

            using (new SuspendDataFlowServiceScope(false, false))
			{
                panel.DeleteAllNodes(true); // Before delete all objects

                // The split flag is taken from parameter set 1, while the node layout in
                // InitializeGeneralPanel reads set 0.
                CreateInnerBottomHopperGeometry(panel, ibhOuter.SplitAtInnerStructure.Value);

                // The rebuilt panel is made the part's selected object, while data flow is still
                // suspended.
                part.SetObjectAsSelected(panel);
            }
        }
        /// <summary>
        /// Side counterpart of the hopper regeneration above, with the same validate, clear,
        /// rebuild and select order.
        /// </summary>
        public static void RegenerateFromParameters(InnerBottomSide3D panel)
        {
            var part = panel.GetAncestor<CrossSectionPart>(false);

            var ibsInner = panel.InnerBottomSideParameters[0];
            // The fourth argument is YKnuckle2, so the range check here follows the same rules
            // as on creation.
            InputValidation(ibsInner.HeightCentreline, ibsInner.YKnuckle1, ibsInner.ZKnuckle1, ibsInner.YKnuckle2, ibsInner.ZKnuckle2, part);
            var ibsOuter = panel.InnerBottomSideParameters[1];
			InputValidation(ibsOuter.HeightCentreline, ibsOuter.YKnuckle1, ibsOuter.ZKnuckle1, ibsOuter.YKnuckle2, ibsOuter.ZKnuckle2, part);

			using (new SuspendDataFlowServiceScope(false, false))
            {
                panel.DeleteAllNodes(true); // Before delete all objects

                // As for the hopper, split comes from set 1 and the node layout from set 0.
                CreateInnerBottomSideGeometry(panel, ibsOuter.SplitAtInnerStructure.Value);

                part.SetObjectAsSelected(panel);
            }
        }
    }
}
