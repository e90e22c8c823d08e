/*
 * Builds snap connections between hull stiffeners exported to a finite element model, and writes
 * the matching JavaScript commands. It also writes weather-deck trim commands and groups faces and
 * stiffeners by structure type. SetupStiffenerSnapping first records, for each exported stiffener
 * whose path has stiffener sources, which source it meets and at which end. It then pairs those
 * records with the exported stiffeners of each source and sets snap data on both sides. Its
 * returned list feeds WriteJsSnappedStiffener, which reads that snap data and writes script in a
 * fixed order. SetFeaStructureTypes rebuilds the shared FeaStructureTypes list from global inner
 * faces and plate stiffeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    public partial class ExportMain
    {
        // SetupStiffenerSnapping is the main funtion in this class
        internal List<FeaStiffener> SetupStiffenerSnapping()
        {
            // Each entry holds the exported stiffener, one hull stiffener its path takes as a
            // source, and whether the intersection with that source lies nearer the first fea
            // point (true) or the last (false).
            var connectionsBetweenStiffeners = new List<Tuple<FeaStiffener, Stiffener, bool>>();

            // Collects every stiffener on either side of a snap, each once, in the order first
            // met; this list is the method's result.
            var stiffAppeared = new List<FeaStiffener>();

            foreach (var plate in FeaPlates)
            {
                // Plates with at least one face on the hull form cut with the web plane normal to
                // the parent and accept only sources on outer shell panels. Other plates skip
                // flange stiffeners and cut with the parent plate's own face plane.
                if (plate.FeaFaces.Any(f => f.IsOnHullForm))
                {
                    // only stiffeners on plates exported as plates should be snaped to another stiffener.
                    foreach (var feaStiff in plate.FeaStiffeners)
                    {
                        // feaStiffener should not be null (FEA_MANAGER_ERROR_009, Warning).
                        if (feaStiff.NhStiffener.Path.GetSources().ToList().Count > 0)
                        {
                            var sources = feaStiff.NhStiffener.Path.GetSources().ToList();
                            // Only the first two path sources are examined and any further ones
                            // are ignored; sources that are not stiffeners fall out at the cast
                            // below.
                            for (int k = 0; k < sources.Count && k < 2; k++)
                            {
                                var snapStiff = sources[k] as Stiffener;

                                if (snapStiff != null && snapStiff.Panel.IsOuterShell)
                                {
                                    bool fromZero = true;

                                    // The source curve is copied before intersecting, and a source
                                    // without a curve is skipped with continue rather than ending
                                    // the loop.
                                    var feaSnappStiffCurve = snapStiff.GetCurve()?.CreateCopy();
                                    if (feaSnappStiffCurve == null)
                                        continue;
                                    var stiffCurve = feaStiff.FeaCurve.NHCurve;
                                    var stiffCurveWebPlane = feaStiff.GetWebPlaneNormalToParent();
                                    var snapStiffWebPlane = stiffCurveWebPlane;
                                    // The cutting plane passes through the first point of the
                                    // stiffener's curve with the web plane normal, so the
                                    // intersection marks where the source crosses the stiffener's
                                    // web at its start.
                                    var plane = new PlaneObject(new PointObject(stiffCurve.CurvePoints.First()), snapStiffWebPlane.PlaneNormal);

                                    // The first fea point is passed as the reference point for the
                                    // intersection; a null result means no crossing was found and
                                    // no connection is recorded.
                                    var intersectionPoint = feaSnappStiffCurve.Intersect(plane, feaStiff.FeaCurve.FeaPoints.First().Point3D);
                                    if (intersectionPoint != null)
                                    {
                                        // since feaStiff.NhStiffener.Path.PathCurvePoints.First() is not correct, IsOverlappingOrTouching is used,
                                        // but this code works if the stiffeners of source and target are the same direction.
                                        // so, if it is not true, both sources must be checked by FeaGeometryHelper.IsTwoCurvesOverlappingOrTouching
                                        if (intersectionPoint.DistanceToSquared(feaStiff.FeaCurve.FeaPoints.First().Point3D) > intersectionPoint.DistanceToSquared(feaStiff.FeaCurve.FeaPoints.Last().Point3D))
                                        {
                                            // Squared distances keep the comparison free of square
                                            // roots; e.g. a point 4 from the first fea point and 1
                                            // from the last compares 16 > 1, so the connection is
                                            // marked at the last end.
                                            fromZero = false;
                                        }
                                        connectionsBetweenStiffeners.Add(new Tuple<FeaStiffener, Stiffener, bool>(feaStiff, snapStiff, fromZero));
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (var feaStiff in plate.FeaStiffeners)
                    {
                        // Flange stiffeners are left out only on these plates; on hull-form plates
                        // every stiffener is checked.
                        if (!feaStiff.IsFlangPlate)
                        {
                            if (feaStiff.NhStiffener.Path.GetSources().ToList().Count > 0)
                            {
                                // i know it is checked previously.
                                var sources = feaStiff.NhStiffener.Path.GetSources().ToList();
                                for (int k = 0; k < sources.Count && k < 2; k++)
                                {
                                    var snapStiff = sources[k] as Stiffener;
                                    // Unlike the hull-form branch, the source here may belong to
                                    // any panel, not only the outer shell.
                                    if (snapStiff != null)
                                    {
                                        bool fromZero = true;

                                        var feaSnappStiffCurve = snapStiff.GetCurve()?.CreateCopy();
                                        if (feaSnappStiffCurve == null)
                                            continue;
                                        var stiffCurve = feaStiff.FeaCurve.NHCurve;

                                        // Only the first face of the parent plate is used, so a
                                        // plate with several faces is cut by that one plane.
                                        var stiffCurveWebPlane = feaStiff.ParentPlate.FeaFaces.First().FeaPlane;
                                        var plane = new PlaneObject(new PointObject(stiffCurveWebPlane.BasePoint), stiffCurveWebPlane.PlaneNormal);


                                        var intersectionPoint = feaSnappStiffCurve.Intersect(plane, feaStiff.FeaCurve.FeaPoints.First().Point3D);
                                        if (intersectionPoint != null)
                                        {
                                            // since feaStiff.NhStiffener.Path.PathCurvePoints.First() is not correct, IsOverlappingOrTouching is used,
                                            // but this code works if the stiffeners of source and target are the same direction.
                                            // so, if it is not true, both sources must be checked by FeaGeometryHelper.IsTwoCurvesOverlappingOrTouching
                                            if (intersectionPoint.DistanceToSquared(feaStiff.FeaCurve.FeaPoints.First().Point3D) > intersectionPoint.DistanceToSquared(feaStiff.FeaCurve.FeaPoints.Last().Point3D))
                                            {
                                                fromZero = false;
                                            }
                                            connectionsBetweenStiffeners.Add(new Tuple<FeaStiffener, Stiffener, bool>(feaStiff, snapStiff, fromZero));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Second pass: each non-flange exported stiffener becomes the snap-from side of every
            // recorded connection that names its hull stiffener as the source.
            foreach (FeaPlate fp in FeaPlates)
            {
                foreach (FeaStiffener feaStiff in fp.FeaStiffeners)
                {
                    // only web stiffeners is considered in this case
                    // OTP 22892 - Stiffener connections in FEM are inconsistent with the connection in design
                    if (feaStiff.IsFlangPlate)
                        continue;

                    // A record matches when its source has the same LongName as this stiffener's
                    // hull stiffener and the recording stiffener's parent plate box overlaps or
                    // touches this plate's box with zero tolerance. Only pieces of the hull
                    // stiffener on plates whose boxes meet the recording plate take part.
                    var signiture = connectionsBetweenStiffeners.Where(x => x.Item2.LongName == feaStiff.NhStiffener.LongName && x.Item1.ParentPlate != null && fp.BoundingBox.IsOverlappingOrTouching(x.Item1.ParentPlate.BoundingBox, 0d));
                    if (signiture.Count() > 0)
                    {
                        foreach (var item in signiture)
                        {
                            var snapToFeaStiffener = item.Item1;
                            var snapFromFeaStiffener = feaStiff;

                            // The snap point is the end of the recording stiffener chosen in the
                            // first pass: its first fea point when the flag is true, its last
                            // otherwise.
                            var snapToPoint = snapToFeaStiffener.FeaCurve.FeaPoints.First();
                            if (!item.Item3)
                            {
                                snapToPoint = snapToFeaStiffener.FeaCurve.FeaPoints.Last();
                            }

                            // The same snap object is handed to both stiffeners, so each side
                            // refers to one shared connection.
                            var fs = new FeaStiffenerSnap(snapToFeaStiffener, snapFromFeaStiffener, item.Item3, snapToPoint);

                            snapToFeaStiffener.SetupSnapToStiffener(fs, snapToPoint);
                            snapFromFeaStiffener.SetupSnapFromStiffener(fs, snapToPoint);

                            // The Contains checks keep each stiffener once, since one stiffener
                            // can take part in several connections.
                            if (!stiffAppeared.Contains(snapToFeaStiffener))
                            {
                                stiffAppeared.Add(snapToFeaStiffener);
                            }
                            if (!stiffAppeared.Contains(snapFromFeaStiffener))
                            {
                                stiffAppeared.Add(snapFromFeaStiffener);
                            }
                        }
                    }
                }
            }

            return stiffAppeared;
        }

        /// <summary>
        /// Writes snap script for the stiffeners returned by SetupStiffenerSnapping, placing each
        /// GetSnapJsCode output between WriteJs_TryCatch_Start and WriteJs_TryCatch_End calls.
        /// </summary>
        public void WriteJsSnappedStiffener(List<FeaStiffener> snappedStiffeners)
        {
            // Keeps stiffeners with at least one snap-to connection whose two stiffeners are not
            // on the same plane; a stiffener whose only snaps are same-plane is left out of the
            // two later loops.
            var healthyList = snappedStiffeners.Where(x =>
                (x.SnapTo1 != null && !x.SnapTo1.AreStiffenersOnSamePlane) ||
                (x.SnapTo2 != null && !x.SnapTo2.AreStiffenersOnSamePlane)
                ).ToList();

            // Splits the kept stiffeners into those with no snap-from connection and those with at
            // least one; the first group is written before the second.
            var startSnappedList = healthyList.Where(x => x.SnapFrom1 == null && x.SnapFrom2 == null).ToList();
            var restSnappedList = healthyList.Where(x => x.SnapFrom1 != null || x.SnapFrom2 != null).ToList();

            // Written first and taken from the full input rather than the filtered list:
            // stiffeners on hull-form plates that snap to a stiffener also on a hull-form plate,
            // whatever the same-plane flag. Such a stiffener can also fall in a later loop, and
            // then its code is written again.
            foreach (var feaStiff in snappedStiffeners.Where(x => x.ParentPlate.IsOnHullform && (
                                                                      (x.SnapTo1 != null &&
                                                                       x.SnapTo1.ToStiffener.ParentPlate
                                                                           .IsOnHullform) ||
                                                                      (x.SnapTo2 != null &&
                                                                       x.SnapTo2.ToStiffener.ParentPlate.IsOnHullform)))
                         .ToList())
            {
                WriteJs_TryCatch_Start();
                WriteJsGeneral(feaStiff.GetSnapJsCode());
                WriteJs_TryCatch_End();
            }

            foreach (var feaStiff in startSnappedList.AsEnumerable())
            {
                WriteJs_TryCatch_Start();
                WriteJsGeneral(feaStiff.GetSnapJsCode());
                WriteJs_TryCatch_End();
            }

            foreach (var feaStiff in restSnappedList.AsEnumerable())
            {
                WriteJs_TryCatch_Start();
                WriteJsGeneral(feaStiff.GetSnapJsCode());
                WriteJs_TryCatch_End();
            }
        }

        /// <summary>
        /// Writes trim commands for near-vertical hull-form stiffeners whose top reaches just past
        /// the underside of a weather deck panel.
        /// </summary>
        private void WriteJsDivideStiffenerByWeatherDecks()
        {
            var wdPlates = FeaPlates.Where(p => p.NhPanel.FunctionTypes.Contains(EnumSurfaceFunctionType.WEATHERDECK))
                .ToList();

            // for generating less js commands, the vertical stiffeners are chosen.
            var strs = FeaPlates.Where(p => p.IsOnHullform).ToList().SelectMany(p => p.FeaStiffeners).ToList();

            // Keeps stiffeners whose box is taller in Z than it is wide in X or in Y. For example,
            // extents X 0.1, Y 0.2, Z 2.5 pass, while X 3.0, Y 0.2, Z 2.5 do not.
            strs = strs.Where(s => s.BoundingBox.MaxPoint.Z - s.BoundingBox.MinPoint.Z >
                                   s.BoundingBox.MaxPoint.Y - s.BoundingBox.MinPoint.Y &&
                                   s.BoundingBox.MaxPoint.Z - s.BoundingBox.MinPoint.Z >
                                   s.BoundingBox.MaxPoint.X - s.BoundingBox.MinPoint.X).ToList();


            foreach (var deck in wdPlates)
            {
                // The overlap test below uses the exported plate's box, but the deck bottom is
                // taken from the hull panel's box.
                var bb = deck.NhPanel.BoundingBox;
                foreach (var stiff in strs)
                {
                    // -0.1 is passed as the tolerance of the overlap test.
                    if (stiff.BoundingBox.IsOverlapping(deck.BoundingBox, -0.1))
                    {
                        var stiffTop = stiff.BoundingBox.MaxPoint.Z;
                        var deckBottom = bb.MinPoint.Z;
                        if (stiffTop > deckBottom)
                        {
                            // A trim is written only when the top is above the deck bottom by less
                            // than 0.3. For example, top 12.2 and bottom 12.0 give 0.2 and a trim,
                            // while top 12.5 gives 0.5 and no trim; a top at or below the bottom
                            // gives none either.
                            if (stiffTop - deckBottom < 0.3)
                            {
                                // The stiffener name is written as a quoted string, while the deck
                                // name is written unquoted.
                                WriteJsGeneral("TrimVerticalStiffenerByDeck('" + stiff.JsName + "', " + deck.JsName + ");");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares two hull stiffeners as straight lines and leaves the overlap test to
        /// FeaGeometryHelper. Each path curve is reduced to a two-point line from its first to its
        /// last point, so intermediate points are ignored and a curved stiffener is judged by its
        /// chord.
        /// </summary>
        public bool AreStraightStiffenersOverLapping(Stiffener stiff1, Stiffener stiff2)
        {
            // correct first and last points of curves of beam are not available
            // OTP 22341 (No feaConstraintes between stiffeners when GeoB is transfered to FEMB. Old plugin had nothing wrong.)

            var allCurvePoints = stiff1.Path.GetCurve().CurvePoints;
            var fp1 = new FeaPoint(allCurvePoints.First());
            var fp2 = new FeaPoint(allCurvePoints.Last());
            var fpCurve = new FeaCurve(fp1, fp2, EnumFeaCurveType.TwoPointsLine);



            // correct first and last points of curves of beam are not available
            // OTP 22341 (No feaConstraintes between stiffeners when GeoB is transfered to FEMB. Old plugin had nothing wrong.)

            var allCurvePoints2 = stiff2.Path.GetCurve().CurvePoints;
            var snapFp1 = new FeaPoint(allCurvePoints2.First());
            var snapFp2 = new FeaPoint(allCurvePoints2.Last());
            var snapFpCurve = new FeaCurve(snapFp1, snapFp2, EnumFeaCurveType.TwoPointsLine);

            return FeaGeometryHelper.AreTwoStraightFeaCurvesOverlapping(fpCurve, snapFpCurve);
        }

        /// <summary>
        /// Rebuilds FeaStructureTypes as one group per structure type found, holding the global
        /// inner faces and plate stiffeners of that type.
        /// </summary>
        public void SetFeaStructureTypes()
        {
            // When structure types are not included, the method returns before clearing, so any
            // existing groups remain.
            if (!_feAnalysis.Extrude.IncludeStructureTypes)
            {
                return;
            }

            FeaStructureTypes.Clear();

            // On an older GeniE version a warning is logged, and the list stays empty after the
            // clear above.
            if (!IsGenieVersionLaterOrEqual(FeaConstants.MinGenieVersion_StructureType))
            {
                string message = "GeniE version v" + FeaConstants.MinGenieVersion_StructureType + " or later is recommended so that StructureType property can be exported.";
                LogService.WarningMessage(Constants.LogServiceFEManagerCategory, message);
                return;
            }

            foreach (var feaFace in GeoModel.GlobalInnerFaces)
            {
                // added OTP 22607 (Wrong structureType in FEMB) check added
                var strTypeEunm = this.GetFeaFaceStructureTypeEnum(feaFace);

                // Faces typed stOther are not grouped.
                if (strTypeEunm != FeaStructureTypeEnum.stOther)
                {
                    // Looks up the group for this type, so faces of one type share a single
                    // FeaStructureType; a new group is created the first time a type is met.
                    var ff = FeaStructureTypes.Where(x => x.FeaStructureTypeEnum == strTypeEunm).ToList();
                    if (ff.Count > 0)
                    {
                        ff.First().FeaFaces.Add(feaFace);
                    }
                    else
                    {
                        var structureType = new FeaStructureType(strTypeEunm);
                        structureType.FeaFaces.Add(feaFace);
                        FeaStructureTypes.Add(structureType);
                    }
                }
            }

            foreach (var feaPlate in FeaPlates)
            {
                foreach (var feaStiff in feaPlate.FeaStiffeners)
                {
                    // added OTP 22607 (Wrong structureType in FEMB) check added
                    var strTypeEunm = this.GetFeaStiffenerStructureTypeEnum(feaStiff);

                    // Stiffeners join the same groups as faces of the same type. Stiffeners typed
                    // stOther are not grouped, and their FeaStrType is left as it was.
                    if (strTypeEunm != FeaStructureTypeEnum.stOther)
                    {
                        var ss = FeaStructureTypes.Where(x => x.FeaStructureTypeEnum == strTypeEunm).ToList();
                        if (ss.Count > 0)
                        {
                            ss.First().FeaStiffeners.Add(feaStiff);
                            // Each grouped stiffener also stores a reference back to its group.
                            feaStiff.FeaStrType = ss.First();
                        }
                        else
                        {
                            var s = new FeaStructureType(strTypeEunm);
                            s.FeaStiffeners.Add(feaStiff);
                            feaStiff.FeaStrType = s;
                            FeaStructureTypes.Add(s);
                        }
                    }
                }
            }
        }
    }
}
