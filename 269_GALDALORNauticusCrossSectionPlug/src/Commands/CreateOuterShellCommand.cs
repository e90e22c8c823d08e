/*
 * Builds and rebuilds the outer shell and strength deck panels of a cross-section part from length
 * inputs such as bilge radius, deck camber and rise of floor. The create methods validate the
 * inputs and record a script command in a geometry undo scope. They then create the panel, copy
 * the inputs into its two parameter sets, lay out its UV nodes and segments, and build its
 * geometry. Outer shell node positions are read off a front-view definition curve, whose rounded
 * corners are found by small index helpers. Strength deck nodes end by snapping to a reference,
 * splitting at inner structure or following a side-limit profile. The create paths finish by
 * asking the data flow service to begin a geometry update, while the Regenerate methods rerun the
 * node layout on an existing panel inside a suspended data flow scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using static GALDALOR.Commons.SurfaceConcepts.Commands.GeometryScriptCommandsBase;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    using static CrossSectionCommandBase;

    public static class CreateOuterShellCommand
    {
        /// <summary>
        /// Expression token for hull depth; node V positions are written as expressions on it, so
        /// 0.3 m of camber becomes "D + 300 mm".
        /// </summary>
        private const string Depth = "D";
        /// <summary>
        /// Half-breadth expression for port nodes; BreadthHalfSB below is its starboard
        /// counterpart, chosen wherever onStarboard is true.
        /// </summary>
        private static string BreadthHalfPort = ShipHalfBreadth;
        private static string BreadthHalfSB = ShipHalfBreadthSB;

        /// <summary>
        /// Creates scantlings panels over XStart to XEnd from the first bottom-side reference and
        /// the first deck reference. A part with no references of a kind skips that step, and any
        /// further references are not used.
        /// </summary>
        public static void CreateOuterShell(CrossSectionPart part)
        {
            if (part.BottomSideReferences.Count > 0)
            {
                var bottomReference = part.BottomSideReferences[0];
                part.CreateScantlingsPanel(bottomReference.Value, part.XStart, part.XEnd);
            }

            if (part.DeckReferences.Count > 0)
            {
                var deckReference = part.DeckReferences[0];
                part.CreateScantlingsPanel(deckReference.Value, part.XStart, part.XEnd);
            }

            DataFlowService.Service.BeginUpdate("Geometry");
        }

        /// <summary>
        /// Creates a strength deck panel in its own undo transaction, with a replayable script
        /// command. Only camber and camber knuckle are checked, the other inputs being zero
        /// placeholders. Validation runs with the default port rule, so a negative knuckle throws
        /// here.
        /// </summary>
        public static void CreateStrengthDeck(CrossSectionPart part, string panelName,
                LengthParameter deckCamber,
                LengthParameter deckCamberKnuckle,
                bool splitAtIntersectingPanels)
        {
            InputValidation(new LengthParameter(0), deckCamber, deckCamberKnuckle, new LengthParameter(0),
                new LengthParameter(0), new LengthParameter(0), new LengthParameter(0), part);
            string script = GetScriptCommand("CreateStrengthDeck",
                                             $"{part.ScriptableName}_StrengthDeck",
                                             part,
                                             panelName,
                                             deckCamber,
                                             deckCamberKnuckle);
            // Complete is reached only when every step inside succeeds; data flow stays suspended
            // while the deck's nodes and geometry are built.
            using (GeometryUndoTransactionScope transaction = part.BeginGeometryUndoScope(script, "Create strength deck"))
            {
                using (new SuspendDataFlowServiceScope())
                {
                    var strengthDeck = part.CreateStrengthDeck(panelName);
                    strengthDeck.CreateNewInstanceUndoRedoAction();
                    strengthDeck.Name = panelName;
                    strengthDeck.FunctionType = EnumSurfaceFunctionType.STRDECK;
                    // Both parameter sets receive the same inputs, and index 0 is the set that
                    // SetNodesStrengthDeck later reads.
                    strengthDeck.StrengthDeckParameters[0].SetInput(deckCamber, deckCamberKnuckle, splitAtIntersectingPanels);
                    strengthDeck.StrengthDeckParameters[1].SetInput(deckCamber, deckCamberKnuckle, splitAtIntersectingPanels);
                    SetNodesAndUpdateGeometryStrengthDeck(strengthDeck);
                    part.SetObjectAsSelected(strengthDeck);
                }
                transaction.Complete();
            }
            DataFlowService.Service.BeginUpdate("Geometry");
        }

        /// <summary>
        /// Names the deck panel "Strength Deck" and passes a default LengthParameter as deck
        /// overstand, then goes through the overload that takes two panel names.
        /// </summary>
        public static void CreateOuterShell(CrossSectionPart part, string panelName,
                LengthParameter bilgeRadius,
                LengthParameter deckCamber,
                LengthParameter deckCamberKnuckle,
                LengthParameter deckCornerRadius,
                LengthParameter riseOfFloor,
                LengthParameter riseOfFloorKnuckle,
                bool createTwoPanels = true)
        {
            CreateOuterShell(part, panelName, "Strength Deck", bilgeRadius, deckCamber, deckCamberKnuckle, deckCornerRadius, riseOfFloor, riseOfFloorKnuckle, new LengthParameter(), createTwoPanels);
        }

        public static void CreateOuterShell(CrossSectionPart part, string panelNameBottomSide, string panelNameDeck,
                LengthParameter bilgeRadius,
                LengthParameter deckCamber,
                LengthParameter deckCamberKnuckle,
                LengthParameter deckCornerRadius,
                LengthParameter riseOfFloor,
                LengthParameter riseOfFloorKnuckle,
                LengthParameter deckOverstand,
                bool createTwoPanels = true)
        {
            string script;
            // With two panels the script holds the outer shell command and the strength deck
            // command separated by CRLF. Otherwise a single combined command with the camber
            // inputs is recorded.
            if (createTwoPanels)
            {
                script = GetScriptCommand("CreateOuterShell",
                    $"{part.ScriptableName}_OuterShell",
                    part,
                    panelNameBottomSide,
                    bilgeRadius,
                    deckCornerRadius,
                    riseOfFloor,
                    riseOfFloorKnuckle,
                    deckOverstand);

                script += "\r\n";
                script += GetScriptCommand("CreateStrengthDeck",
                            $"{part.ScriptableName}_StrengthDeck",
                            part,
                            panelNameDeck,
                            deckCamber,
                            deckCamberKnuckle);
            }
            else
            {
                script = GetScriptCommand("CreateOuterShellAndStrengthDeck",
                    $"{part.ScriptableName}_OuterShell",
                    part,
                    panelNameBottomSide,
                    bilgeRadius,
                    deckCamber,
                    deckCamberKnuckle,
                    deckCornerRadius,
                    riseOfFloor,
                    riseOfFloorKnuckle);
            }

            // This transaction is opened before both creations, so the strength deck's own undo
            // scope opens inside it.
            using (GeometryUndoTransactionScope transaction = part.BeginGeometryUndoScope(script))
            {
                // Resolves to the overload that takes deckOverstand. createTwoPanels becomes
                // createSeparateDeckPanel, which stops the shell node layout at the deck edge when
                // true.
                CreateOuterShell(part, panelNameBottomSide, bilgeRadius, deckCamber, deckCamberKnuckle, deckCornerRadius, riseOfFloor,
                    riseOfFloorKnuckle, deckOverstand, createTwoPanels);
                if (createTwoPanels)
                {
                    // The separate deck is always created with splitting at intersecting panels
                    // switched on.
                    CreateStrengthDeck(part, panelNameDeck, deckCamber, deckCamberKnuckle, true);
                }
                transaction.Complete();
            }
        }

        /// <summary>
        /// Validates all seven inputs, then creates the panel inside an InitializationScope, copies
        /// the inputs into both parameter sets, lays out nodes, builds geometry and selects the
        /// panel. The undo action for the new instance is created only after that scope closes.
        /// </summary>
        public static void CreateOuterShell(CrossSectionPart part, string panelName, 
                LengthParameter bilgeRadius, 
                LengthParameter deckCamber, 
                LengthParameter deckCamberKnuckle, 
                LengthParameter deckCornerRadius,
                LengthParameter riseOfFloor, 
                LengthParameter riseOfFloorKnuckle,
                LengthParameter deckOverstand,
                bool createSeparateDeckPanel = true)
        {
            InputValidation(bilgeRadius, deckCamber, deckCamberKnuckle, deckCornerRadius, riseOfFloor,
                riseOfFloorKnuckle, deckOverstand, part);
            OuterShell3D outerShell;
            using (new InitializationScope())
            {
                outerShell = part.CreateOuterShell(panelName);
                outerShell.OuterShellParameters[0].SetInput(bilgeRadius, deckCamber, deckCamberKnuckle,
                    deckCornerRadius, riseOfFloor, riseOfFloorKnuckle, deckOverstand, createSeparateDeckPanel);
                outerShell.OuterShellParameters[1].SetInput(bilgeRadius, deckCamber, deckCamberKnuckle,
                    deckCornerRadius, riseOfFloor, riseOfFloorKnuckle, deckOverstand, createSeparateDeckPanel);

                SetNodesAndUpdateGeometry(outerShell);
                
                part.SetObjectAsSelected(outerShell);
            }

            outerShell.CreateNewInstanceUndoRedoAction();

            DataFlowService.Service.BeginUpdate("Geometry");
        }

        /// <summary>
        /// Rebuilds an existing outer shell from the OuterShell values in Parameters[0]. It logs
        /// and returns if the panel is not a GeneralPanel3D or holds no such parameters. A panel
        /// with no CrossSectionPart ancestor ends in an ArgumentNullException from InputValidation.
        /// </summary>
        public static void RegenerateOuterShellFromParameters(GeneralPanel3DBase panel)
        {
            if (!(panel is GeneralPanel3D outerShell))
            {
                LogService.Error(
                    "Attempted to regenerate outer shell panel not defined as GeneralPanel3D");
                return;
            }

            var part = outerShell.GetAncestor<CrossSectionPart>();
            if (!(outerShell.Parameters[0] is OuterShell osParam))
            {
                LogService.Error(
                    "Attempted to regenerate outer shell panel with no outer shell parameters");
                return;
            }
            // Starboard panels are checked with the mirrored knuckle rule, where knuckle offsets
            // must be zero or negative.
            InputValidation(osParam.BilgeRadius, osParam.DeckCamber, osParam.DeckCamberKnuckle,
                osParam.DeckCornerRadius, osParam.RiseOfFloor, osParam.RiseOfFloorKnuckle,
                osParam.DeckOverstand, part, outerShell.Symmetry.Value == EnumSymmetry.S);

            using (new SuspendDataFlowServiceScope())
            {
                // Every node is deleted first because SetNodes only appends, starting again from
                // the keel node.
                outerShell.DeleteAllNodes();
                SetNodes(outerShell);
                outerShell.BuildGeometry(GeometryAsyncService.Service);
                
                part.SetObjectAsSelected(panel);
            }
        }

        /// <summary>
        /// Rebuilds a strength deck from its StrengthDeck parameters. Unlike the outer shell path,
        /// a parent that is not a CrossSectionPart returns without logging. Geometry concepts are
        /// cleared with the nodes, and with splitting on, the panels cut by the new deck segments
        /// are rebuilt before the deck itself.
        /// </summary>
        public static void RegenerateStrengthDeckFromParameters(GeneralPanel3DBase panel)
        {
            if (!(panel is GeneralPanel3D strDeck))
            {
                LogService.Error(
                    "Attempted to regenerate outer shell panel not defined as GeneralPanel3D");
                return;
            }

            if (!(strDeck.ParentPart is CrossSectionPart part))
            {
                return;
            }

            if (!(strDeck.Parameters[0] is StrengthDeck strDeckParam))
            {
                LogService.Error(
                    "Attempted to regenerate strength deck panel with no strength deck parameters");
                return;
            }
            // Only camber and camber knuckle are validated; the zero placeholders always pass the
            // range checks.
            InputValidation(new LengthParameter(0), strDeckParam.DeckCamber, strDeckParam.DeckCamberKnuckle,
                new LengthParameter(0), new LengthParameter(0), new LengthParameter(0),
                new LengthParameter(0), part, strDeck.Symmetry.Value == EnumSymmetry.S);

            using (new SuspendDataFlowServiceScope())
            {
                strDeck.DeleteAllNodes();
                strDeck.DeleteGeometryConcepts();
                var changedSurfaces = new HashSet<GeneralPanel3DBase>();
                SetNodesStrengthDeck(strDeck, changedSurfaces);
                if (strDeckParam.SplitAtInnerStructure.Value) // Changes on panels due to new node at strength deck
                {
                    strDeck.ParentPart.BuildAllGeometry(changedSurfaces.Cast<SurfaceConceptBase>().ToList(),
                        GeometryAsyncService.Service);
                }
                strDeck.BuildGeometry(GeometryAsyncService.Service);
                part.SetObjectAsSelected(panel);
            }
        }

        /// <summary>
        /// Lays out the deck nodes, then rebuilds any panels the deck was split against when the
        /// first StrengthDeck parameter asks for splitting. Splitting counts as off when there is
        /// no such parameter. Finally it builds the deck geometry and its scantlings panel.
        /// </summary>
        private static void SetNodesAndUpdateGeometryStrengthDeck(GeneralPanel3D strDeck)
        {
            HashSet<GeneralPanel3DBase> changedSurfaces = new();
            SetNodesStrengthDeck(strDeck, changedSurfaces);

            bool split = strDeck.Parameters.OfType<StrengthDeck>().FirstOrDefault()?.SplitAtInnerStructure.Value ?? false;

            if (split) // Changes on panels due to new node at strength deck
            {
                strDeck.ParentPart.BuildAllGeometry(changedSurfaces.Cast<SurfaceConceptBase>().ToList(), 
                    GeometryAsyncService.Service);
            }

            strDeck.BuildGeometry(GeometryAsyncService.Service);
            strDeck.CreateScantlingsPanel();
        }

        /// <summary>
        /// Appends deck nodes running outward from the centreline: a first node at U 0 and depth
        /// plus camber, an optional knuckle node at the same height, and an end node placed by
        /// whichever snap references the part offers. changedSurfaces collects every panel a deck
        /// segment was split against, so the caller can rebuild them.
        /// </summary>
        private static void SetNodesStrengthDeck(GeneralPanel3D os, HashSet<GeneralPanel3DBase> changedSurfaces)
        {
            var forwardPanel = os.GeneralPanels[0];
            var afterPanel = os.GeneralPanels[1];
            // A panel whose first parameter set is not StrengthDeck gets no nodes at all.
            var param = os.Parameters[0] as StrengthDeck;
            if (param == null)
            {
                return;
            }

            // The ParentPart was null in some gld This is to avoid a NRE and we las that the connection has been observed 
            if (!(os.ParentPart is CrossSectionPart part))
            {
                return;
            }

            bool onStarboard = os.Symmetry.Value == EnumSymmetry.S;

            // Add nodes first
            // First node
            UVNode forwardNode = forwardPanel.NewNode(true, out UVSegment startSegment);
            SetNodeProperties(forwardNode, 0, $"{Depth} + {param.DeckCamber.ValueInMillimeter} mm");
            // Second node
            if (Math.Abs(param.DeckCamberKnuckle.ValueInMeter) > 0)
            {
                forwardNode = forwardPanel.NewNode(true, out startSegment);
                SetNodeProperties(forwardNode, param.DeckCamberKnuckle.ValueInMillimeter,
                    $"{Depth} + {param.DeckCamber.ValueInMillimeter} mm");

                SetStraightSegmentProperties(startSegment, EnumSurfaceFunctionType.STRDECK);
                // A deck segment is split at intersecting panels only when SplitAtInnerStructure
                // is set, and the panels it cuts are added for rebuilding.
                if (param.SplitAtInnerStructure.Value)
                {
                    changedSurfaces.UnionWith(forwardPanel.SplitNewSegmentAtIntersectingPanels(startSegment));
                }
            }

            // Straight deck to the end of the panel
            // get start and end as snap nodes and add to the last node of forward panel
            forwardNode = forwardPanel.NewNode(true, out startSegment);
            SetStraightSegmentProperties(startSegment, EnumSurfaceFunctionType.STRDECK);
            // Side-limit reference surfaces are looked up at both ends of the part. When both
            // exist, neither of the first two branches applies and the end node follows the
            // side-limit profile.
            var snapNodeForward = part.GetOuterShellSideLimitReferenceSurface(part.XStart.ValueInMeter, onStarboard);
            var snapNodeAft = part.GetOuterShellSideLimitReferenceSurface(part.XEnd.ValueInMeter, onStarboard);
            bool hasSnapNodes = snapNodeForward is not null && snapNodeAft is not null;
            var snapNodeNoIntersectingPanels = part.GetStrengthDeckSnapNodeAft(onStarboard);

            // Without both end references, an aft snap node becomes the master of the end node
            // when the part has one, and the node is placed at half breadth and depth.
            if (!hasSnapNodes && snapNodeNoIntersectingPanels is not null)
            {
                forwardNode.SetMasterNode(snapNodeNoIntersectingPanels);
                SetNodeProperties(forwardNode, onStarboard ? BreadthHalfSB : BreadthHalfPort, Depth);
            }
            else if (!hasSnapNodes && param.SplitAtInnerStructure.Value)
            {
                SetNodeProperties(forwardNode, onStarboard ? BreadthHalfSB : BreadthHalfPort, Depth);
                HashSet<GeneralPanel3DBase> intersectedSurfaces = null;
                if (!forwardPanel.SplitNewSegmentAtIntersectingPanels(startSegment, out intersectedSurfaces))
                {
                    throw new Exception("Unable to intersect strength deck with outer shell");
                }
                changedSurfaces.UnionWith(intersectedSurfaces);
                // If using snap node, then the panel should be fixed to the last two nodes
                if (!forwardPanel.UVNodes.Last().MasterNode.HasValue)
                {
                    // If we are not fixing by the master node, then we can remove the extra node and segment
                    int count = forwardPanel.UVNodes.Count;
                    // When the last node has no master node, the half-breadth node is dropped.
                    // With count nodes there are count - 1 segments, so the last segment index is
                    // count - 2; for example, count 4 removes node 3 and segment 2. Each removal
                    // is guarded by a length check on its own list.
                    forwardPanel.UVNodes.RemoveAt(count - 1);
                    if (afterPanel.UVNodes.Count == count)
                    {
                        afterPanel.UVNodes.RemoveAt(count - 1);
                    }
                    if (forwardPanel.UVSegments.Count == count - 1)
                    {
                        forwardPanel.UVSegments.RemoveAt(count - 2);
                    }
                    if (afterPanel.UVSegments.Count == count - 1)
                    {
                        afterPanel.UVSegments.RemoveAt(count - 2);
                    }
                }
            }
            else
            {   // Use the omegaLimit profile if we can't snap to the inner structure
                // This also covers the case where both end references exist. The end node follows
                // the side limit found at XStart, and the starboard U expression is the
                // half-breadth string with a leading minus.
                string omegaLimitSide = part.GetOuterShellSideLimit(part.XStart.ValueInMeter, onStarboard);
                SetNodeProperties(forwardNode, onStarboard ? $" -{ShipHalfBreadth}" : ShipHalfBreadth, Depth, omegaLimitSide, omegaLimitSide);
            }
        }

        /// <summary>
        /// Lays out the outer shell nodes, then builds the shell geometry and its scantlings panel.
        /// </summary>
        private static void SetNodesAndUpdateGeometry(GeneralPanel3D os)
        {
            SetNodes(os);

            os.BuildGeometry(GeometryAsyncService.Service);
            GeneralPanel3DExtensionMethods.CreateScantlingsPanel(os);
        }

        /// <summary>
        /// Appends outer shell nodes from the keel outward and upward: keel, optional rise-of-floor
        /// knuckle, bilge start, optional bilge end and deck corner start. Next comes a deck corner
        /// end or an overstand node. When the deck is not a separate panel, an optional camber
        /// knuckle and a centreline deck node follow. Each forward node's after-panel partner is
        /// set right after it, mostly as expressions on the half-breadth and depth tokens.
        /// </summary>
        private static void SetNodes(GeneralPanel3D os)
        {
            var forwardPanel = os.GeneralPanels[0];
            var afterPanel = os.GeneralPanels[1];
            var forwardParam = os.Parameters[0] as OuterShell;
            var aftParam = os.Parameters[0] as OuterShell;
            // A panel whose first parameter set is not OuterShell gets no nodes.
            if (forwardParam == null)
            {
                return;
            }

            // The ParentPart was null in some glds This is to avoid a NRE and we las that the connection has been observed 
            if (!(os.ParentPart is CrossSectionPart part))
            {
                return;
            }

            bool onStarboard = os.Symmetry.Value == EnumSymmetry.S;
            
            // Add nodes first
            var curve = CreateOuterShellDefinitionCurve(part, forwardParam, part.XStart.ValueInMeter);
            // Node at the keel with origo in combined curve
            forwardPanel.NewNode(true, out UVSegment startSegment);
            // The code takes the node just added as the last one in each panel's list and edits
            // index Count - 1.
            var forwardNode = forwardPanel.UVNodes[forwardPanel.UVNodes.Count - 1];

            forwardNode.UPos.ValueInMeter = 0;
            forwardNode.VPos.ValueInMeter = 0;

            var afterNode = afterPanel.UVNodes[afterPanel.UVNodes.Count - 1];
            afterNode.UPos.ValueInMeter = 0;
            afterNode.VPos.ValueInMeter = 0;

            // Node at rise of floor knuckle in combined curve
            if (forwardParam.RiseOfFloorKnuckle.ValueInMeter > 0)
            {
                forwardPanel.NewNode(true, out startSegment);

                SetStraightSegmentProperties(startSegment, EnumSurfaceFunctionType.MiddleOfBuildUpMember);
                forwardNode = forwardPanel.UVNodes[forwardPanel.UVNodes.Count - 1];
                forwardNode.UPos.ValueInMeter = forwardParam.RiseOfFloorKnuckle.ValueInMeter;
                forwardNode.VPos.ValueInMeter = 0;

                afterNode = afterPanel.UVNodes[afterPanel.UVNodes.Count - 1];
                afterNode.UPos.ValueInMeter = aftParam.RiseOfFloorKnuckle.ValueInMeter;
                afterNode.VPos.ValueInMeter = 0;
            }

            // Create end node in bilge start
            var bilgeStartPoint = curve.CurvePoints[GetBilgeStart(forwardParam)];
            forwardPanel.NewNode(true, out startSegment);

            SetStraightSegmentProperties(startSegment, EnumSurfaceFunctionType.MiddleOfBuildUpMember);
            forwardNode = forwardPanel.UVNodes[forwardPanel.UVNodes.Count - 1];
            double rofOffset = part.HullBreadth.ValueInMeter / 2 - Math.Abs(bilgeStartPoint.Y);
            forwardNode.UPos.Expression = GetOffsetFromBreadthExpression(rofOffset, onStarboard);
            forwardNode.VPos.ValueInMeter = bilgeStartPoint.Z;

            bilgeStartPoint = curve.CurvePoints[GetBilgeStart(aftParam)];
            afterNode = afterPanel.UVNodes[afterPanel.UVNodes.Count - 1];
            rofOffset = part.HullBreadth.ValueInMeter / 2 - Math.Abs(bilgeStartPoint.Y);
            afterNode.UPos.Expression = GetOffsetFromBreadthExpression(rofOffset, onStarboard);
            afterNode.VPos.ValueInMeter = bilgeStartPoint.Z;

            // The bilge end exists only with a positive bilge radius. Its circular segment takes
            // the radius expression, and the node sits at half breadth at the height where the arc
            // meets the side.
            if (forwardParam.BilgeRadius.ValueInMeter > 0)
            {
                var bilgeEndPoint = curve.CurvePoints[GetBilgeEnd(forwardParam)];
                forwardPanel.NewNode(true, out startSegment);

                SetCircularSegmentProperties(startSegment, forwardParam.BilgeRadius.Expression,
                    EnumSurfaceFunctionType.TrianglePanel, onStarboard);
                forwardNode = forwardPanel.UVNodes[forwardPanel.UVNodes.Count - 1];
                forwardNode.UPos.Expression = onStarboard ? BreadthHalfSB : BreadthHalfPort;
                forwardNode.VPos.ValueInMeter = bilgeEndPoint.Z;

                bilgeEndPoint = curve.CurvePoints[GetBilgeEnd(aftParam)];
                afterNode = afterPanel.UVNodes[afterPanel.UVNodes.Count - 1];
                afterNode.UPos.Expression = onStarboard ? BreadthHalfSB : BreadthHalfPort;
                afterNode.VPos.ValueInMeter = bilgeEndPoint.Z;
            }

            // The deck corner start sits on the side at depth minus the drop to the point. With
            // depth 25 m and the point at Z 23 m, V becomes an expression of D with -2.
            var deckCornerStartPoint = curve.CurvePoints[GetDeckCornerStart(forwardParam)];
            forwardPanel.NewNode(true, out startSegment);

            SetStraightSegmentProperties(startSegment, EnumSurfaceFunctionType.UpperLimitShellPanel);
            forwardNode = forwardPanel.UVNodes[forwardPanel.UVNodes.Count - 1];
            forwardNode.UPos.Expression = onStarboard ? BreadthHalfSB : BreadthHalfPort;
            double deckOffset = part.HullDepth.ValueInMeter - deckCornerStartPoint.Z;
            forwardNode.VPos.Expression = GetExpression(Depth, -deckOffset);

            deckCornerStartPoint = curve.CurvePoints[GetDeckCornerStart(aftParam)];
            afterNode = afterPanel.UVNodes[afterPanel.UVNodes.Count - 1];
            afterNode.UPos.Expression = onStarboard ? BreadthHalfSB : BreadthHalfPort;
            deckOffset = part.HullDepth.ValueInMeter - deckCornerStartPoint.Z;
            afterNode.VPos.Expression = GetExpression(Depth, -deckOffset);

            // A rounded deck corner ends inboard of the side. U is offset from half breadth by the
            // gap to the point's Y, and V adds the absolute height difference to D.
            if (forwardParam.DeckCornerRadius.ValueInMeter > 0)
            {
                var deckCornerEndPoint = curve.CurvePoints[GetDeckCornerEnd(forwardParam)];
                forwardPanel.NewNode(true, out startSegment);
                SetCircularSegmentProperties(startSegment, forwardParam.DeckCornerRadius.Expression,
                    EnumSurfaceFunctionType.SHEER, onStarboard);
                forwardNode = forwardPanel.UVNodes[forwardPanel.UVNodes.Count - 1];
                double width = part.HullBreadth.ValueInMeter / 2 - Math.Abs(deckCornerEndPoint.Y);
                forwardNode.UPos.Expression = GetOffsetFromBreadthExpression(width, onStarboard);
                deckOffset = Math.Abs(part.HullDepth.ValueInMeter - deckCornerEndPoint.Z);
                forwardNode.VPos.Expression = GetExpression(Depth, deckOffset);

                deckCornerEndPoint = curve.CurvePoints[GetDeckCornerEnd(aftParam)];
                afterNode = afterPanel.UVNodes[afterPanel.UVNodes.Count - 1];
                width = part.HullBreadth.ValueInMeter / 2 - Math.Abs(deckCornerEndPoint.Y);
                deckOffset = Math.Abs(part.HullDepth.ValueInMeter - deckCornerEndPoint.Z);
                afterNode.UPos.Expression = GetOffsetFromBreadthExpression(width, onStarboard);
                afterNode.VPos.Expression = GetExpression(Depth, deckOffset);
            }
            else
            {
                // Validation rejects overstand together with a corner radius, so this branch is
                // the only place the overstand node appears. It is placed on the side at D plus
                // the overstand expression.
                if (forwardParam.DeckOverstand.ValueInMeter > 0)
                {
                    forwardPanel.NewNode(true, out startSegment);
                    SetStraightSegmentProperties(startSegment, EnumSurfaceFunctionType.UpperLimitShellPanel);
                    forwardNode = forwardPanel.UVNodes[forwardPanel.UVNodes.Count - 1];
                    forwardNode.UPos.Expression = onStarboard ? BreadthHalfSB : BreadthHalfPort;
                    forwardNode.VPos.Expression = $"{Depth} + " + forwardParam.DeckOverstand.Expression;

                    afterNode = afterPanel.UVNodes[afterPanel.UVNodes.Count - 1];
                    afterNode.UPos.Expression = onStarboard ? BreadthHalfSB : BreadthHalfPort;
                    afterNode.VPos.Expression = $"{Depth} + " + forwardParam.DeckOverstand.Expression;
                }
            }

            // When set, the shell stops at the deck edge and the deck comes from
            // CreateStrengthDeck as its own panel.
            if (forwardParam.CreateSeparateDeckPanel) // In case of strength deck panel in the outer shell panel
            {
                return;
            }

            // Create end node in deck camber knuckle
            if (forwardParam.DeckCamberKnuckle.ValueInMeter > 0)
            {
                // The camber knuckle node sits at the knuckle distance and at depth plus camber;
                // for example, 0.15 m camber gives "D + 150 mm".
                forwardPanel.NewNode(true, out startSegment);
                
                SetStraightSegmentProperties(startSegment, EnumSurfaceFunctionType.STRDECK);
                forwardNode = forwardPanel.UVNodes[forwardPanel.UVNodes.Count - 1];
                forwardNode.UPos.ValueInMeter = forwardParam.DeckCamberKnuckle.ValueInMeter;
                forwardNode.VPos.Expression = $"{Depth} + {forwardParam.DeckCamber.ValueInMillimeter} mm";

                afterNode = afterPanel.UVNodes[afterPanel.UVNodes.Count - 1];
                afterNode.UPos.ValueInMeter = aftParam.DeckCamberKnuckle.ValueInMeter;
                afterNode.VPos.Expression = $"{Depth} + {aftParam.DeckCamber.ValueInMillimeter} mm";
            }

            // Straight deck to the end of the panel
            forwardPanel.NewNode(true, out startSegment);
            // The closing deck node lies on the centreline at U 0, at the same cambered height.
            SetStraightSegmentProperties(startSegment, EnumSurfaceFunctionType.STRDECK);
            forwardNode = forwardPanel.UVNodes[forwardPanel.UVNodes.Count - 1];
            forwardNode.UPos.ValueInMeter = 0;
            forwardNode.VPos.Expression = $"{Depth} + {forwardParam.DeckCamber.ValueInMillimeter} mm";

            afterNode = afterPanel.UVNodes[afterPanel.UVNodes.Count - 1];
            afterNode.UPos.ValueInMeter = 0;
            afterNode.VPos.Expression = $"{Depth} + {aftParam.DeckCamber.ValueInMillimeter} mm";
        }

        /// <summary>
        /// Index of the bilge start among the definition curve points. Point 0 is the keel, and a
        /// positive rise-of-floor knuckle takes index 1, pushing the bilge start to 2.
        /// </summary>
        private static int GetBilgeStart(OuterShell outerShell)
        {
            return outerShell.RiseOfFloorKnuckle.ValueInMeter > 0
                ? 2
                : 1;
        }

        /// <summary>
        /// A positive bilge radius gives the rounded corner a separate end point one index later;
        /// with no radius, start and end share the same index.
        /// </summary>
        private static int GetBilgeEnd(OuterShell outerShell)
        {
            int index = GetBilgeStart(outerShell);
            return outerShell.BilgeRadius.ValueInMeter > 0
                ? index + 1
                : index;
        }

        /// <summary>
        /// The deck corner start follows the bilge end. For example, no knuckle and a 1.5 m bilge
        /// radius give bilge indices 1 and 2 and a deck corner start of 3.
        /// </summary>
        private static int GetDeckCornerStart(OuterShell outerShell)
        {
            return GetBilgeEnd(outerShell) + 1;
        }

        /// <summary>
        /// A positive deck corner radius moves the end one index past the start (4 in the example
        /// above); with none, both are 3.
        /// </summary>
        private static int GetDeckCornerEnd(OuterShell outerShell)
        {
            int index = GetDeckCornerStart(outerShell);
            return outerShell.DeckCornerRadius.ValueInMeter > 0
                ? index + 1
                : index;
        }

        /// <summary>
        /// Builds the front-view section at xPos, with Y as breadth and Z as height. It runs from
        /// the keel at the origin through an optional rise-of-floor knuckle to the bilge corner at
        /// half breadth and rise of floor. It then goes to the deck corner at half breadth and
        /// depth, an optional camber knuckle, and the deck centreline at depth plus camber.
        /// </summary>
        private static Curve CreateOuterShellDefinitionCurve(CrossSectionPart part, OuterShell osParam, double xPos)
        {
            // Sorting is off so the points keep the order they were added in, which the Get index
            // helpers rely on.
            var curve = new Curve
            {
                ProjectionPlane = EnumProjection.Front,
                CurvePlane = EnumProjection.Undefined,
                DoSortCurvePoints = false
            };

            var zeroPoint = new CurvePoint(new OBBEBEX.One.Geometry.Point3D(xPos, 0, 0));
            curve.AddProjectionPoint(zeroPoint);

            var midPoint = new CurvePoint(new OBBEBEX.One.Geometry.Point3D(xPos, 0, 0));
            curve.AddCurvePoint(midPoint);
            midPoint.AngleOutCode = EnumAngleCode.StraightLine;
            midPoint.AngleInCode = EnumAngleCode.StraightLine;

            if (osParam.RiseOfFloorKnuckle.ValueInMeter > 0)
            {
                midPoint = new CurvePoint(new OBBEBEX.One.Geometry.Point3D(xPos, osParam.RiseOfFloorKnuckle.ValueInMeter, 0));
                curve.AddCurvePoint(midPoint);
                midPoint.AngleOutCode = EnumAngleCode.StraightLine;
                midPoint.AngleInCode = EnumAngleCode.StraightLine;
            }
            midPoint = new CurvePoint(
                new OBBEBEX.One.Geometry.Point3D(xPos, part.HullBreadth.ValueInMeter / 2, osParam.RiseOfFloor.ValueInMeter));
            curve.AddCurvePoint(midPoint);
            midPoint.AngleOutCode = EnumAngleCode.StraightLine;
            midPoint.AngleInCode = EnumAngleCode.StraightLine;
            // The bilge corner is rounded with a fixed bilge radius; the index helpers expect a
            // positive radius to yield a start and an end point.
            midPoint.RoundTypeIn = EnumRoundCode.Radius;
            midPoint.RoundRadius = osParam.BilgeRadius.ValueInMeter;
            midPoint.IsRadiusFixed = true;

            midPoint = new CurvePoint(
                new OBBEBEX.One.Geometry.Point3D(xPos, part.HullBreadth.ValueInMeter / 2, part.HullDepth.ValueInMeter));
            curve.AddCurvePoint(midPoint);
            midPoint.AngleOutCode = EnumAngleCode.StraightLine;
            midPoint.AngleInCode = EnumAngleCode.StraightLine;
            // The deck corner is rounded the same way with the deck corner radius.
            midPoint.RoundTypeIn = EnumRoundCode.Radius;
            midPoint.RoundRadius = osParam.DeckCornerRadius.ValueInMeter;
            midPoint.IsRadiusFixed = true;

            if (osParam.DeckCamberKnuckle.ValueInMeter > 0)
            {
                midPoint = new CurvePoint(new OBBEBEX.One.Geometry.Point3D(xPos,
                    osParam.DeckCamberKnuckle.ValueInMeter,
                    part.HullDepth.ValueInMeter + osParam.DeckCamber.ValueInMeter));
                curve.AddCurvePoint(midPoint);
                midPoint.AngleOutCode = EnumAngleCode.StraightLine;
                midPoint.AngleInCode = EnumAngleCode.StraightLine;
            }

            midPoint = new CurvePoint(new OBBEBEX.One.Geometry.Point3D(xPos,
                0, part.HullDepth.ValueInMeter + osParam.DeckCamber.ValueInMeter));
            curve.AddCurvePoint(midPoint);
            midPoint.AngleOutCode = EnumAngleCode.StraightLine;
            midPoint.AngleInCode = EnumAngleCode.StraightLine;

            curve.CreateCurveSegments();
            return curve;
        }

        /// <summary>
        /// Throws ArgumentNullException for any null input, then a plain Exception for out-of-range
        /// values. Radii, camber and rise of floor must be at least zero, and rise of floor at most
        /// depth. Both knuckles must lie within half breadth, at least zero on port and at most
        /// zero on starboard; a 20 m hull allows up to 10 m, so 12 m throws.
        /// </summary>
        private static void InputValidation(LengthParameter bilgeRadius, LengthParameter deckCamber,
            LengthParameter deckCamberKnuckle, LengthParameter deckCornerRadius,
            LengthParameter riseOfFloor, LengthParameter riseOfFloorKnuckle, LengthParameter deckOverstand, 
            CrossSectionPart part, bool onStarboard = false)
        {
            if (bilgeRadius == null)
            {
                throw new ArgumentNullException(nameof(bilgeRadius));
            }
            if (deckCamber == null)
            {
                throw new ArgumentNullException(nameof(deckCamber));
            }
            if (deckCamberKnuckle == null)
            {
                throw new ArgumentNullException(nameof(deckCamberKnuckle));
            }
            if (deckCornerRadius == null)
            {
                throw new ArgumentNullException(nameof(deckCornerRadius));
            }
            if (riseOfFloor == null)
            {
                throw new ArgumentNullException(nameof(riseOfFloor));
            }
            if (riseOfFloorKnuckle == null)
            {
                throw new ArgumentNullException(nameof(riseOfFloorKnuckle));
            }
            if (deckOverstand == null)
            {
                throw new ArgumentNullException(nameof(deckOverstand));
            }
            if (part == null)
            {
                throw new ArgumentNullException(nameof(part));
            }

            if (bilgeRadius.ValueInMeter < 0 ||
                deckCamber.ValueInMeter < 0 ||
                (!onStarboard && deckCamberKnuckle.ValueInMeter < 0) ||
                (onStarboard && deckCamberKnuckle.ValueInMeter > 0) ||
                deckCamberKnuckle.ValueInMeter > part.HullBreadth.ValueInMeter / 2 ||
                deckCamberKnuckle.ValueInMeter < -part.HullBreadth.ValueInMeter / 2 ||
                deckCornerRadius.ValueInMeter < 0 ||
                riseOfFloor.ValueInMeter < 0 ||
                riseOfFloor.ValueInMeter > part.HullDepth.ValueInMeter ||
                (!onStarboard && riseOfFloorKnuckle.ValueInMeter < 0) ||
                (onStarboard && riseOfFloorKnuckle.ValueInMeter > 0) ||
                riseOfFloorKnuckle.ValueInMeter > part.HullBreadth.ValueInMeter / 2 ||
                riseOfFloorKnuckle.ValueInMeter < -part.HullBreadth.ValueInMeter / 2
                )
            {
                throw new Exception("Outer shell not created - values out of domain");
            }
            // Overstand and deck corner radius cannot both be positive, because SetNodes places
            // the overstand node only when the deck corner has no radius.
            if (deckOverstand.ValueInMeter > 0 && deckCornerRadius.ValueInMeter > 0)
            {
                throw new Exception("Outer shell not created - cannot specify both deck overstand and deck corner radius");
            }
        }
    }
}
