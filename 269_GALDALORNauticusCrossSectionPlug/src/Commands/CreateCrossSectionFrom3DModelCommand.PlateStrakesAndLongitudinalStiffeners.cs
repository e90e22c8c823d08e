/*
 * Builds plate strakes and longitudinal stiffeners on a cross-section panel from the 2D
 * intersections of a 3D global model, and creates spans on the global model's intersected
 * stiffeners. For plates, intersections are filtered against the panel's bounding box and the list
 * may be reversed. Each plate then gets a distance reference and a Value, which CreatePlateStrakes
 * reads back to place a strake carrying the global plate's material data. For stiffeners,
 * intersections at the same point are reduced to the one with the taller web. Each survivor is
 * copied into an input stiffener positioned on the cross section and turned into a stiffener
 * concept. StiffenerNew and the copy map record that concept, while calculation parts also keep
 * references back to the global-model objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    /// <summary>
    /// The command to create a cross section using 3D-model
    /// </summary>
    public static partial class CreateCrossSectionFrom3DModelCommand
    {
        /// <summary>
        /// Creates spans and connections in a global model
        /// </summary>
        /// <param name="parentInt2D">The parent int2 d.</param>
        /// <param name="csPart">The csPart part.</param>
        /// <param name="structuralObject">The structuralObject.</param>
        /// <param name="surface3DToPanel2DMap">The surface3DToPanel2DMap.</param>
        private static void CreateSpansAndConnectionsGlobalModel(
            IIntersection2D parentInt2D,
            CrossSectionPart csPart,
            StructuralObject structuralObject,
            Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap)
        {
            var panelIntersections2DGlobalModel = GetPanelIntersections(
                parentInt2D,
                structuralObject,
                surface3DToPanel2DMap);

            // Longitudinal stiffeners of each intersection get spans at the cross-section part's
            // position, while transverse stiffeners get spans with a null length parameter and a
            // different pair of flags.
            foreach (var panelIntersection2DGlobalModel in panelIntersections2DGlobalModel)
            {
                StiffenerSpansCreator.CreateSpansWithInitializationScopeAtXPosition(
                    panelIntersection2DGlobalModel.Stiffeners.OfType<Stiffener2DIntersect>().Select(s => s.Stiffener),
                    true,
                    false,
                    csPart.Position);

                StiffenerSpansCreator.CreateSpansWithInitializationScope(
                    panelIntersection2DGlobalModel.TrvStiffeners.OfType<TrvStiffener2DIntersect>().Select(s => s.Stiffener),
                    true,
                    true,
                    (LengthParameter)null);
            }
        }

        /// <summary>
        /// One strake is created per plate from GetPlatesWithDistRefFromPanel2DIntersection, so the
        /// order of plates and their distance references come from that method and its reversal
        /// logic.
        /// </summary>
        private static void CreatePlateStrakes(PanelIntersection panelIntersection3D,
            Panel crossSectionPanel,
            CrossSectionPart csPart,
            ShipData.Plugin.Model.ShipData shipData,
            FrameTable.Plugin.Model.FrameTable frameTable)
        {
            var plateIntersections2DandDistRefs =
                GetPlatesWithDistRefFromPanel2DIntersection(panelIntersection3D, crossSectionPanel);

            foreach (var plateInter2DandDistRef in plateIntersections2DandDistRefs)
            {
                var plateInter2D = plateInter2DandDistRef.Item1;
                var distRef = plateInter2DandDistRef.Item2;
                if (plateInter2D == null)
                {
                    continue;
                }
                // Value holds either the X or Y coordinate of the plate end, or the fixed value
                // 10000 for a last plate that reaches the panel end with a RightEdge reference.
                var position = new LengthParameter(plateInter2D.Value);
                var plateStrake = CreatePlatesHelper.InitializePlateStrakeConcept(
                    crossSectionPanel,
                    distRef,
                    position,
                    plateInter2D.Plate.T.ValueInMillimeter,
                    plateInter2D.Plate.MaterialSide);
                // When no strake is returned, nothing is copied for that plate and the loop moves
                // on.
                if (plateStrake != null)
                {
                    foreach (var plate in plateStrake.Plates)
                    {
                        plate.ExternalReference = plateInter2D.Plate.ExternalReference;
                        // Material is resolved from the global plate's material id together with
                        // the ship data, frame table and part, for every plate in the strake.
                        MaterialUtilities.SetPlateMaterial(plate, shipData, csPart, frameTable, plateInter2D.Plate.MaterialId);
                        plate.BendingEffectivenessOverride = plateInter2D.Plate.BendingEffectivenessOverride;
                        plate.ShearEffectivenessOverride = plateInter2D.Plate.ShearEffectivenessOverride;

                        // Only calculation parts keep a link to the global-model plate and a
                        // separate list copy of its graphic tags.
                        if (csPart is CrossSectionCalculationPart)
                        {
                            plate.GlobalModelReference = plateInter2D.Plate;
                            plate.TagForGraphicModel = plateInter2D.Plate.TagForGraphicModel?.ToList();
                        }
                    }
                    plateStrake.ExternalReference = plateInter2D.Plate.ExternalReference;
                }
            }
        }

        /// <summary>
        /// Pairs each valid plate with a distance reference and writes its position into
        /// plate.Value, using the plate end that lies in the direction of the possibly reversed
        /// order.
        /// </summary>
        private static List<Tuple<Plate2DIntersect, EnumDistRef>> GetPlatesWithDistRefFromPanel2DIntersection(PanelIntersection panelIntersection3D, Panel crossSectionPanel)  
        {
            var listOfPlatesAndDistRef = new List<Tuple<Plate2DIntersect, EnumDistRef>>();
            var validPlates = GetValidPlatesFromPanel2DIntersection(panelIntersection3D, crossSectionPanel);
            // With no valid plates the result is empty and SortPlates is never reached.
            if (validPlates.Count <= 0)
            {
                return listOfPlatesAndDistRef;
            }

            SortPlates(validPlates, out var isReversed);
            // The last plate counts as reaching the panel end when its outer end lies within snap
            // tolerance of the matching end of the whole panel intersection. That end is the start
            // of the first segment when reversed and the end of the last segment otherwise.
            var lastStrakeExceedsPanel = isReversed
                ? (validPlates.Last().Segments.First().GetStartPoint().DistanceToSquared(panelIntersection3D.Segments.First().GetStartPoint()) < Tolerance.SnapSquared)
                : (validPlates.Last().Segments.Last().GetEndPoint().DistanceToSquared(panelIntersection3D.Segments.Last().GetEndPoint()) < Tolerance.SnapSquared);
            for (var i = 0; i < validPlates.Count; i++)
            {
                var plate = validPlates[i];
                // A null point comes back when the chosen segment is not a Segment2D, and the X
                // and Y reads below depend on it being set.
                GetPlateStartAndEnd(plate, isReversed, out var plateAbsolutePosition, out var projSegment);
                double xPos = plateAbsolutePosition.X;
                double yPos = plateAbsolutePosition.Y;
                // Only the last plate can get the RightEdge reference, and only when it reaches
                // the panel end.
                if ((i == validPlates.Count - 1) && lastStrakeExceedsPanel)
                {
                    listOfPlatesAndDistRef.Add(new Tuple<Plate2DIntersect, EnumDistRef>(plate, EnumDistRef.RightEdge));
                    plate.Value = 10000;
                }
                else
                {
                    // The reference follows the dominant direction of the end segment at the plate
                    // end. For example, a derivative of (1.0, 0.2) gives GLOBALX with the end X as
                    // Value, while (0.3, 0.3) falls to GLOBALY because ties are not greater.
                    var der = projSegment.GetDerivative(plateAbsolutePosition, false);
                    var absDerX = Math.Abs(der.X);
                    var absDerY = Math.Abs(der.Y);
                    if (absDerX > absDerY)
                    {
                        listOfPlatesAndDistRef.Add(new Tuple<Plate2DIntersect, EnumDistRef>(plate, EnumDistRef.GLOBALX));
                        plate.Value = xPos;
                    }
                    else
                    {
                        listOfPlatesAndDistRef.Add(new Tuple<Plate2DIntersect, EnumDistRef>(plate, EnumDistRef.GLOBALY));
                        plate.Value = yPos;
                    }
                }
            }

            return listOfPlatesAndDistRef;
        }

        /// <summary>
        /// Despite the name, only one end is returned: the start of the first segment when
        /// reversed, otherwise the end of the last segment.
        /// </summary>
        private static void GetPlateStartAndEnd(Plate2DIntersect plateIntersection, bool isReversed,
            out IPoint2D plateEnd,
            out Segment2D plateEndSegment)
        {
            if (isReversed)
            {
                plateEndSegment = plateIntersection.Segments[0] as Segment2D;
                plateEnd = plateEndSegment != null ? plateEndSegment.GetStartPoint() : null;
            }
            else
            {
                plateEndSegment = plateIntersection.Segments[plateIntersection.Segments.Count - 1] as Segment2D;
                plateEnd = plateEndSegment != null ? plateEndSegment.GetEndPoint() : null;
            }
        }

        /// <summary>
        /// Keeps plates whose first or last point lies inside the cross-section panel's bounding
        /// box, taking the first accepted intersection for each distinct global plate.
        /// </summary>
        private static List<Plate2DIntersect> GetValidPlatesFromPanel2DIntersection(PanelIntersection panelIntersection3D, Panel crossSectionPanel)
        {
            var validPlates =  new List<Plate2DIntersect>();
            var bBox = crossSectionPanel.BoundingBox;
            // The 2D intersection has no X, so points are tested at the box's mid X.
            double averageX = (bBox.MinPoint.X + bBox.MaxPoint.X) / 2;
            foreach(var element in panelIntersection3D.Plates)
            {
                if(element == null)
                {
                    continue;
                }
                if (element.Segments.Count > 0)
                {
                    var plate2D = element as Plate2DIntersect;
                    if (plate2D != null)
                    {
                        // Duplicates are matched by the underlying plate, so a later intersection
                        // of the same plate is only added if an earlier one was rejected by the
                        // box test.
                        if(!validPlates.Any(vp => vp.Plate == plate2D.Plate))
                        {
                            var point1 = element.Segments[0].GetStartPoint();
                            var point2 = element.Segments[element.Segments.Count - 1].GetEndPoint();
                            // The 2D X and Y map to the 3D Y and Z coordinates, and a plate passes
                            // if either end is inside the box within the tolerant snap.
                            if(bBox.Includes(new Point3D(averageX, point1.X, point1.Y), Tolerance.SnapTolerant) 
                                || bBox.Includes(new Point3D(averageX, point2.X, point2.Y), Tolerance.SnapTolerant))
                            {
                                validPlates.Add(plate2D);
                            }
                        }
                    }
                }
            }

            return validPlates;
        }

        /// <summary>
        /// This does not sort element by element. It only compares the first and last plates and
        /// reverses the whole list when needed, reporting that through reversed.
        /// </summary>
        private static void SortPlates(List<Plate2DIntersect> validPlates, out bool reversed)
        {
            reversed = false;
            // With zero or one plate the order is kept and reversed stays false.
            if (validPlates.Count < 2)
            {
                return;
            }

            var firstPlate = validPlates.First();
            var lastPlate = validPlates.Last();

            // End X values are compared as magnitudes, so a plate ending at X = -5 counts as
            // farther out than one ending at X = 2.
            var firstPlateEndX = Math.Abs(firstPlate.Segments[firstPlate.Segments.Count - 1].GetEndPoint().X);
            var lastPlateEndX = Math.Abs(lastPlate.Segments[lastPlate.Segments.Count - 1].GetEndPoint().X);
            var firstPlateEndY = firstPlate.Segments[firstPlate.Segments.Count - 1].GetEndPoint().Y;
            var lastPlateEndY = lastPlate.Segments[lastPlate.Segments.Count - 1].GetEndPoint().Y;

            // For example, a first plate ending at |X| = 5 and a last at |X| = 2 gives a reversal.
            // If both |X| values agree within tolerance, the list is reversed only when the first
            // plate's end Y is higher.
            if (firstPlateEndX > lastPlateEndX + Tolerance.Default)
            {
                validPlates.Reverse();
                reversed = true;       
            }
            else if ((Math.Abs(firstPlateEndX - lastPlateEndX) < Tolerance.Default) && (firstPlateEndY > lastPlateEndY + Tolerance.Default))
            {
                validPlates.Reverse();
                reversed = true;
            }
        }

        /// <summary>
        /// Returns one stiffener intersection per position. When two positions lie within snap
        /// distance, the one with the larger first-entry web height is kept.
        /// </summary>
        private static List<Stiffener2DIntersect> GetNonOverlappingStiffeners(
            PanelIntersection panelIntersection, CrossSectionPart csPart)
        {
            var stiffenerPositionDictionary = new List<Tuple<Point2D, Stiffener2DIntersect>>();
            var isCalculationCrossSection = csPart is CrossSectionCalculationPart;
            foreach (var element in panelIntersection.Stiffeners)
            {
                var stiff2DIntersect = element as Stiffener2DIntersect;
                if (stiff2DIntersect?.Stiffener == null)
                {
                    continue;
                }

                // Never create 2D LongStiffs on cs-strength calcs if cross section curve is at longStiff end in global model
                if (isCalculationCrossSection && IsXAtStiffenerFwdEndAndSpanKiller(stiff2DIntersect, csPart.Position.ValueInMeter))
                {
                    continue;
                }

                var positionPoint = new Point2D(stiff2DIntersect.Position.X, stiff2DIntersect.Position.Y);
                var isOverlapping = false;
                // Only the first stored entry within snap distance is considered, because the loop
                // breaks after handling it.
                for (var i = 0; i < stiffenerPositionDictionary.Count; ++i)
                {
                    var (point2D, existingStiffener2DIntersect) = stiffenerPositionDictionary[i];
                    if (point2D.DistanceToSquared(positionPoint) < Tolerance.SnapSquared)
                    {
                        // The new stiffener replaces the stored one only when it has a strictly
                        // taller web, so on equal web heights the stiffener found first is kept.
                        if (HasSmallerProfile(existingStiffener2DIntersect.Stiffener, stiff2DIntersect.Stiffener))
                        {
                            stiffenerPositionDictionary.RemoveAt(i);
                        }
                        else
                        {
                            isOverlapping = true;
                        }

                        break;
                    }
                }

                if (!isOverlapping)
                {
                    // A replacement is appended at the end, so the result follows the order in
                    // which entries were last added.
                    stiffenerPositionDictionary.Add(new Tuple<Point2D, Stiffener2DIntersect>(positionPoint, stiff2DIntersect));
                }
            }

            return stiffenerPositionDictionary.Select(s => s.Item2).ToList();
        }

        /// <summary>
        /// True when x lies at the end of the stiffener path with the larger X, and that end is
        /// also where the outermost span ends. A stiffener without spans always gives false.
        /// </summary>
        private static bool IsXAtStiffenerFwdEndAndSpanKiller(
            Stiffener2DIntersect stiffener2D, double x)
        {
            if (!stiffener2D.Stiffener.Spans.Any())
            {
                return false;
            }

            var startPoint = stiffener2D.Stiffener.Path.StartPoint;
            var endPoint = stiffener2D.Stiffener.Path.EndPoint;
            // A path running toward decreasing X has its larger-X end at the start point, checked
            // against the first span's start. Otherwise, including equal X, the end point is
            // checked against the last span's end.
            if (startPoint.X > endPoint.X)
            {
                if (Math.Abs(startPoint.X - x) < Tolerance.Snap1D)
                {
                    if (Math.Abs(startPoint.X - stiffener2D.Stiffener.Spans.First().StartPoint.X) < Tolerance.Snap1D)
                    {
                        return true;
                    }
                }
            }
            else
            {
                if (Math.Abs(endPoint.X - x) < Tolerance.Snap1D)
                {
                    if (Math.Abs(endPoint.X - stiffener2D.Stiffener.Spans.Last().EndPoint.X) < Tolerance.Snap1D)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Compares only the first profile property entry of each stiffener, so both need at least
        /// one entry.
        /// </summary>
        private static bool HasSmallerProfile(Stiffener stiff1, Stiffener stiff2)
        {
            return stiff1.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter <
                    stiff2.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;
        }

        /// <summary>
        /// Creates the stiffeners.
        /// </summary>
        /// <param name="panelIntersection">The panel intersection.</param>
        /// <param name="crossSectionPanel">The cross section panel.</param>
        /// <param name="globalModelWithWebPlanes">The global model with web planes.</param>
        /// <param name="csPart">The current part</param>
        private static void CreateLongitudinalStiffeners(
            PanelIntersection panelIntersection,
            Panel crossSectionPanel,
            Projection2D globalModelWithWebPlanes,
            CrossSectionPart csPart,
            ICopyMappings copyMap)
        {
            // The list is already free of coincident positions, and for calculation parts it
            // excludes stiffeners cut off at their end.
            foreach (var stiff2D in GetNonOverlappingStiffeners(panelIntersection, csPart))
            {
                if (stiff2D?.Stiffener == null)
                {
                    continue;
                }

                // The position on the cross section is computed once and reused for the panel
                // side, the click point and every path position.
                var spanPosition = GetStiffenerPointOnCrossSection(stiff2D, crossSectionPanel,
                    globalModelWithWebPlanes);
                var inputStiffener = CreateInputStiffener(stiff2D.Stiffener);
                inputStiffener.Type = StiffenerType.Longitudinal;
                StructuralModelCommands.CreateDefaultPathPositions(inputStiffener);
                // Side and distance reference are needed before the profile positions and path
                // positions below can be filled in.
                GetPanelSideAndDistRefForCrossSectionStiffener(stiff2D, crossSectionPanel, spanPosition,
                    out var side, out var distRef);
                inputStiffener.PanelSide.Value = side;

                IdealizeLongitudinalStiffenerWebOrientation(inputStiffener);

                foreach (var ppProp in inputStiffener.ProfilePropertyEntries)
                {
                    ppProp.Position.DistanceReference.Value = distRef;
                }

                UpdateConnections(csPart, stiff2D.Stiffener, inputStiffener);

                // Each path position gets the span point's coordinate along the axis named by
                // distRef, for example its Y value when distRef is GLOBALY.
                if (inputStiffener.Path is PathPositions pathPositions)
                {
                    pathPositions.ClickPoint = new ClickPoint(spanPosition);
                    foreach (var position in pathPositions.Positions)
                    {
                        position.DistanceValue.ValueInMeter =
                            spanPosition.GetCoordinate(distRef.ToEnumCoordinate());
                        position.DistanceReference.Value = distRef;
                    }
                }

                // For parts other than calculation parts, a global stiffener whose path runs
                // toward decreasing X beyond snap tolerance has a Left or Right flange swapped.
                // Other orientations are left as they are.
                if (!(csPart is CrossSectionCalculationPart))
                {
                    if (stiff2D.Stiffener.Path.EndPoint.X <
                        stiff2D.Stiffener.Path.StartPoint.X - Tolerance.Snap)
                    {
                        if (inputStiffener.FlangeOrientationValue == FlangeOrientations.Left)
                        {
                            inputStiffener.FlangeOrientationValue = FlangeOrientations.Right;
                        }
                        else if (inputStiffener.FlangeOrientationValue == FlangeOrientations.Right)
                        {
                            inputStiffener.FlangeOrientationValue = FlangeOrientations.Left;
                        }
                    }
                }             

                // The input stiffener serves only as a template, so every change to it has to
                // happen before this call, and the global stiffener's id number is passed along.
                var stiffenerList = CreateStiffenerHelper.CreateStiffenersConcepts(
                    crossSectionPanel,
                    new List<Stiffener>() { inputStiffener },
                    stiff2D.Stiffener.IdNo,
                    true,
                    StiffenerGroupingOptions.DontGroup,
                    true);
                // Mapping, references and StiffenerNew are set only when exactly one stiffener
                // comes back, otherwise the intersection is left unchanged.
                if (stiffenerList is { Count: 1 })
                {
                    var stiffener = stiffenerList[0];
                    copyMap.AddNewMapping(stiff2D.Stiffener, stiffener);
                    if (csPart is CrossSectionCalculationPart)
                    {
                        stiffener.GlobalModelReference = stiff2D.Stiffener;
                        stiffener.TagForGraphicModel = stiff2D.Stiffener.TagForGraphicModel?.ToList();
                    }
                    else if (csPart.UseGen2ConnectionsOnLongitudinalStiffeners)
                    {
                        // Gen2 connections are copied only for parts that are not calculation
                        // parts.
                        SetConnections(csPart, stiffener, stiff2D);
                    }

                    stiff2D.StiffenerNew = stiffener;
                }
            }
        }

        /// <summary>
        /// Four connection concepts are created in order. Only the second and third are filled,
        /// with 3D connection data taken at the part's start and end X.
        /// </summary>
        private static void SetConnections(CrossSectionPart csPart, Stiffener crossSectionStiffener, Stiffener2DIntersect stiffener2D)
        {
            csPart.CreateStiffenerConnectionConcept(crossSectionStiffener); // ensures there is at least one connection on stiffener before copying properties. 
            var aftConn = csPart.CreateStiffenerConnectionConcept(crossSectionStiffener);
            var fwdConn = csPart.CreateStiffenerConnectionConcept(crossSectionStiffener);
            csPart.CreateStiffenerConnectionConcept(crossSectionStiffener);
            // The second concept takes data from the 3D connection at XStart, and the third from
            // the one at XEnd.
            CopyConnectionDataFrom3DModel(stiffener2D, aftConn, csPart.XStart.ValueInMeter);
            CopyConnectionDataFrom3DModel(stiffener2D, fwdConn, csPart.XEnd.ValueInMeter);
            crossSectionStiffener.ConnectionConfigurations.Clear(); // Don't create configurations
            // Both distribution strings are cleared along with the configurations, after the
            // copied data is in place.
            crossSectionStiffener.Connections.Value.EndConnectionDistributionString = null;
            crossSectionStiffener.Connections.Value.SlotsAndLugsDistributionString = null;
        }

        private static void CopyConnectionDataFrom3DModel(
            Stiffener2DIntersect stiffener2D,
            StiffenerConnectionConcept connection2D,
            double x)
        {
            // Takes the first 3D connection whose logical X is within snap tolerance of x. When
            // none matches, null is passed on to the copy.
            var connection3D = stiffener2D.Stiffener.StiffenerConnectionConcepts.FirstOrDefault(c =>
                Math.Abs(c.LogicalPosition.X - x) < Tolerance.Snap);
            CopyPropertiesFrom3DConnection(connection2D, connection3D);
        }
    }
}
