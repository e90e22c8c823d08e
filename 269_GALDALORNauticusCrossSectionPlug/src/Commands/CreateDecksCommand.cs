/*
 * Builds deck and inner-bottom panels in a cross-section part by plugging deck-specific rules into
 * the shared plane-panel creation command. Create and CreateInnerBottom construct a command and
 * pass it a list of deck entries, and the base command calls back into CreatePanel, the range
 * getters and InitializeGeneralPanel. InitializeGeneralPanel lays out the deck's nodes and
 * straight segments at the deck height. It attaches them to inner structure or outer shell
 * intersections, or to the side limit surfaces when both exist. RegenerateFromParameters rebuilds
 * an existing deck from its stored parameters after validating them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    using static CrossSectionCommandBase;
    public class CreateDecksCommand : CreateListOfPlanePanelsCommandBase
    {
        /// <summary>
        /// Bounding box of the part, captured at construction; its Z extent bounds the allowed deck
        /// heights.
        /// </summary>
        private readonly BoundingBox partBoundingBox;
        /// <summary>
        /// True only for commands made by CreateInnerBottom; it caps the height range and makes a
        /// missing intersection fatal.
        /// </summary>
        private readonly bool         isInnerBottom;

        /// <summary>
        /// Starts with all decks already in the part as the existing panels of the same type;
        /// RegenerateFromParameters replaces this list afterwards.
        /// </summary>
        private CreateDecksCommand(CrossSectionPart csPart, bool ib) : base(csPart)
        {
            existingPanelsOfSameType = part.Decks.OfType<GeneralParameterPanel3D>().ToList();
            ScriptCommandBase = $"CreateDeck";
            partBoundingBox = csPart.BoundingBox;
            isInnerBottom = ib;
        }

        public static bool Create(CrossSectionPart part, List<DeckEntry> positions)
        {
            var cmd = new CreateDecksCommand(part, false);
            return cmd.Create(positions);
        }

        public static bool CreateInnerBottom(CrossSectionPart part, DeckEntry entry)
        {
            // The caller's entry is changed in place, so its function type stays INNERBOTT after
            // this call returns.
            entry.FunctionType = EnumSurfaceFunctionType.INNERBOTT;
            var positions = new List<DeckEntry> { entry };
            var cmd = new CreateDecksCommand(part, true);
            return cmd.Create(positions);
        }

        protected override double GetRangeMinValue()
        {
            return partBoundingBox.MinPoint.Z;
        }

        /// <summary>
        /// An ordinary deck has no upper limit, while an inner bottom must lie within the part's Z
        /// extent, from the bounding box minimum to its maximum.
        /// </summary>
        protected override double GetRangeMaxValue()
        {
            if (isInnerBottom)
            {
                return partBoundingBox.MaxPoint.Z;
            }
            return double.MaxValue;
        }

        protected override GeneralParameterPanel3D CreatePanel<T>(T entry)
        {
            // The part is asked for panels from a one-entry list, so the first result is the only
            // one, and null comes back when none was made.
            return part.CreatePanel<T, Parameters.Deck, Parameters.Deck3D>([entry]).FirstOrDefault();
        }

        protected override void InitializeGeneralPanel(GeneralParameterPanel3D panel3D,
                                                       List<GeneralPanel3DBase>  existingSurfaces,
                                                       HashSet<GeneralPanel3DBase>    changedSurfaces)
        {
            // The deck parameter set supplies the position, split flag and function type; without
            // it no nodes can be placed.
            var paneldeck = panel3D.Parameters.OfType<Parameters.Deck>().FirstOrDefault();

            if(paneldeck == null) 
            {
                // this should not be possible.
                throw new Exception("Could not add deck");
            }

            LengthParameter position = paneldeck.ZPos;
            GeneralPanel generalPanel = panel3D.GeneralPanels[0];
            bool splitAtInner = paneldeck.SplitAtInnerStructure.Value;
            EnumSurfaceFunctionType functionType = paneldeck.FunctionType;
            // Side limits count only when reference surfaces exist at both the start X and the end
            // X of the part; with them, the deck is closed against these surfaces instead of the
            // shell.
            var sideLimitFrontRefSurf = part.GetOuterShellSideLimitReferenceSurface(part.XStart.ValueInMeter);
            var sideLimitBackRefSurf  = part.GetOuterShellSideLimitReferenceSurface(part.XEnd.ValueInMeter);
            bool existSideLimits = sideLimitFrontRefSurf != null && sideLimitBackRefSurf != null;

            // Collects where the deck plane at this Z meets inner structure and outer panels,
            // using the X-and-Y sort criterion; the returned flag tells whether any intersecting
            // panels were found.
            bool AddNewPositionToU = GetIntersectingPanels(part, existingSurfaces, changedSurfaces,
                                        splitAtInner,
                                        position, EnumCoordinate.Z, EnumSortCriterion.XandY,
                                        out List<UVNode> InnerStructureIntersections,
                                        out List<Tuple<Point3D, UVSegment>> OuterPanelIntersections);

            // An inner bottom needs something to end on: with no intersecting panels and no side
            // limits it cannot be placed, so creation fails here.
            if(isInnerBottom && !AddNewPositionToU && !existSideLimits)
            {
                throw new Exception($"Could not add inner bottom at z = {paneldeck.ZPos.ValueInMillimeter} - No intersecting panels found.");
            }

            int index_start = 0;
            string mbhbScriptingExpr = paneldeck.ZPos.Expression;
            using (new InitializationScope(false, false))
            {
                // The first node starts the deck line. If the first inner structure intersection
                // lies at Y = 0 within snap tolerance, the node is tied to it and the loop below
                // skips that intersection. If the first outer intersection has Y below the
                // tolerance, the node refers to that outer panel. Otherwise it is a free node at
                // "0 m".
                UVNode newNode = generalPanel.NewNode(true, out _);
                if (!existSideLimits && splitAtInner && InnerStructureIntersections.Count > 0 
                    && Math.Abs(InnerStructureIntersections.First().CurvePoint.Y) < Tolerance.Snap1D)
                {
                    index_start = 1;
                    newNode.SetMasterNode(InnerStructureIntersections.First(), true, true);
                }
                else if (!existSideLimits && !splitAtInner && OuterPanelIntersections.Count > 0 
                    && OuterPanelIntersections.First().Item1.Y < Tolerance.Snap1D)
                {
                    SetNodeProperties(newNode, "0 m", 
                        mbhbScriptingExpr, OuterPanelIntersections.First().Item2.ParentPanel3D.ScriptableName, true);
                }
                else
                {
                    SetNodeProperties(newNode, "0 m", mbhbScriptingExpr);
                }

                // When splitting, every remaining inner intersection gets its own node and
                // segment; without splitting, only the last outer intersection ends the single
                // segment. Example: inner intersections at Y = 0, 3 and 6 give index_start 1 and
                // two more nodes, so three nodes and two segments. Two outer intersections give
                // one segment from the first node to the node at the second.
                int lastSegment = splitAtInner ? InnerStructureIntersections.Count : OuterPanelIntersections.Count;
                for (int ix = index_start; ix < lastSegment; ix++)
                {
                    if (splitAtInner || ix == lastSegment - 1)
                    {
                        newNode = generalPanel.NewNode(true, out var newSegment);
                        if (!splitAtInner && !existSideLimits && ix == lastSegment - 1)
                        {
                            SetNodeProperties(newNode, "0 m", 
                                mbhbScriptingExpr, OuterPanelIntersections[ix].Item2.ParentPanel3D.ScriptableName, true);
                        }
                        else if (splitAtInner)
                        {
                            newNode.SetMasterNode(InnerStructureIntersections[ix], true, true);
                        }
                        SetStraightSegmentProperties(newSegment, functionType);
                    }
                }

                // The loop added nothing, for instance with zero intersections or only the one
                // used by the first node, so the deck runs out to ShipHalfBreadth.
                if (lastSegment <= index_start)
                {
                    newNode = generalPanel.NewNode(true, out var newSegment);
                    SetNodeProperties(newNode, ShipHalfBreadth, mbhbScriptingExpr);
                    SetStraightSegmentProperties(newSegment, functionType);
                }

                // if there are side limits, and position is within both, add the side limit ref surfaces
                if (sideLimitFrontRefSurf != null && sideLimitBackRefSurf != null)
                {
                    BoundingBox bbSlFront = sideLimitFrontRefSurf.Surface.BoundingBox;
                    BoundingBox bbSlBack = sideLimitBackRefSurf.Surface.BoundingBox;
                    // The deck height must lie within the Z extent of both side limit surfaces;
                    // outside either, the deck cannot be closed and the command fails.
                    if (bbSlFront.MinPoint.Z > position.ValueInMeter || bbSlFront.MaxPoint.Z < position.ValueInMeter ||
                        bbSlBack.MinPoint.Z > position.ValueInMeter || bbSlBack.MaxPoint.Z < position.ValueInMeter)
                    {
                        throw new Exception($"Could not add deck at z = {paneldeck.ZPos.ValueInMillimeter}");
                    }

                    // The closing node refers to both side limit surfaces, front first and then
                    // back.
                    newNode = generalPanel.NewNode(true, out var newSegment);
                    SetNodeProperties(newNode, "0 m", mbhbScriptingExpr, 
                        sideLimitFrontRefSurf.ScriptableName, sideLimitBackRefSurf.ScriptableName, true);
                    SetStraightSegmentProperties(newSegment, functionType);
                }
            }
        }

        public static void RegenerateFromParameters(Parameters.Deck3D panel)
        {
            // The command is built as an ordinary deck, and nothing is regenerated when it has no
            // part.
            var cmd = new CreateDecksCommand(panel.ParentPart as CrossSectionPart, false);
            if (cmd.part == null)
            {
                return;
            }
            // The deck being regenerated is left out of the existing decks so that it does not
            // count as another deck of the same type.
            cmd.existingPanelsOfSameType = cmd.part.Decks.OfType<GeneralParameterPanel3D>().Where(p => p != panel).ToList();

            // The entry is rebuilt from the panel's stored parameters: the start and end Z
            // expressions come from its first and second deck parameter sets, and the split flag
            // and function type come from the first.
            DeckEntry de = new DeckEntry 
            { 
                Axis = EnumIntersectPlane.XaxisSymmetryPlane, 
                ID = panel.Name,
                PositionStartParameter = new DatagridLengthParameter
                {
                    Expression = panel.DeckParameters[0].ZPos.Expression
                },
                PositionEndParameter = new DatagridLengthParameter
                {
                    Expression = panel.DeckParameters[1].ZPos.Expression
                },
                SplitAtInnerStructure = new BoolParameter(panel.DeckParameters[0].SplitAtInnerStructure.Value),
                FunctionType = panel.DeckParameters[0].FunctionType
            };

            List<PlaneTwoPointsAxis> positionsList = [de];

            // Regeneration goes ahead only if the single entry passes validation; otherwise the
            // method returns without regenerating.
            var validated = cmd.InputValidation(positionsList);
            if (validated.Count != 1)
            {
                return;
            }

            cmd.RegenerateFromParametersCore(panel);
        }
    }
}
