/*
 * Copies or moves scantlings objects (stiffeners, plate seams and general cutouts) by a
 * translation vector, in two modes. The 3D mode shifts path positions along the dominant global
 * axis, or rebuilds curve paths by cutting the panel surfaces with planes placed at translated
 * points. The 2D mode shifts UV node or in-plane coordinates and then reassigns each object to one
 * of a set of candidate panels. Both public CopyTranslate entry points suspend the data flow
 * service, open an optional undo transaction, and create one set of copies per copy index with the
 * vector scaled by that index. They drop objects that land on existing ones, rebuild the affected
 * panel topologies and report a status per object. A post-undo/redo flag is switched on before the
 * work and off after it, and any exception becomes a process-aborted result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel.UndoRedo;
using GALDALOR.Nauticus.FrameTable.Plugin;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// Holds no state of its own: every intermediate value travels through parameters, out
    /// parameters and the copy mapping, and all changes are made on the panels and objects passed
    /// in.
    /// </summary>
    public static class CopyTranslateHelper
    {
        #region Copy

        /// <summary>
        /// Makes one copy per stiffener and returns the copies in input order. Each copy gets its
        /// own new stiffener group and a unique name on the target panel. Each original-to-copy
        /// pair is added to the shared mapping, so later CopyFrom calls in the same batch and the
        /// copy-to-original lookup used by the 3D translation can resolve it.
        /// </summary>
        private static IEnumerable<Stiffener> CreateStiffenerCopies(IEnumerable<Stiffener> stiffeners, ICopyMappings mapping, List<Panel> possiblePanels)
        {
            List<Stiffener> result = new List<Stiffener>();
            foreach (Stiffener stiffener in stiffeners)
            {
                // When candidate panels are given, every copy starts on the first candidate; the
                // 2D translate later moves it with FindBestPanel/MoveToBestPanel. Without
                // candidates the copy stays on the original's panel.
                Panel panel = possiblePanels != null && possiblePanels.Any() ? possiblePanels[0] : stiffener.Panel;
                string stiffenerGroupName = Utilities.GetSuggestedStiffenerGroupName(panel);
                // A fresh group is created for each stiffener, so two stiffeners from one original
                // group end up in two separate groups. DeleteScantlingsObjects relies on this when
                // it drops a whole group that holds a single stiffener.
                StiffenerGroup stiffenerGroup = panel.CreateStiffenerGroup(stiffenerGroupName);
                string uniqueStiffenerName = Utilities.GetUniqueName(new Stiffener(), panel);
                Stiffener stiffenerCopy = stiffenerGroup.CreateStiffener(uniqueStiffenerName);
                using (new InitializationScope())
                {
                    // CopyFrom runs inside an InitializationScope so the copied property values
                    // are applied as initialization. It takes the mapping so references to objects
                    // already copied in this batch can point to their copies.
                    stiffenerCopy.CopyFrom(stiffener, null, mapping, true, true); //call only after updating of panel has been performed!
                }
                result.Add(stiffenerCopy);

                // The pair is registered only after CopyFrom, so objects copied later in the loop
                // (and in the seam and cutout loops) can find this copy, while this copy cannot
                // look itself up during its own CopyFrom.
                mapping.AddNewMapping(stiffener, stiffenerCopy); //Map Stiffener
            }
            return result;
        }

        /// <summary>
        /// Same pattern as the stiffener copies. The seam shell comes from the general plate seam
        /// initializer for the target panel instead of from a new group, and each pair is recorded
        /// in the mapping.
        /// </summary>
        private static IEnumerable<PlateSeam> CreateSeamCopies(IEnumerable<PlateSeam> seams, ICopyMappings mapping, List<Panel> possiblePanels)
        {
            List<PlateSeam> result = new List<PlateSeam>();
            foreach (PlateSeam seam in seams)
            {
                Panel panel = possiblePanels != null && possiblePanels.Any() ? possiblePanels[0] : seam.Panel;
                PlateSeam seamCopy = CreateGeneralPlateGroupHelper.InitializeGeneralPlateSeam(panel);
                using (new InitializationScope())
                {
                    seamCopy.CopyFrom(seam, null, mapping);
                }
                result.Add(seamCopy);

                mapping.AddNewMapping(seam, seamCopy); //Map GeneralPlateSeam
            }

            return result;
        }

        /// <summary>
        /// Same pattern for general cutouts. The shell comes from the cutout concept creator for
        /// the target panel.
        /// </summary>
        private static IEnumerable<GeneralCutOut> CreateCutoutCopies(IEnumerable<GeneralCutOut> cutouts, ICopyMappings mapping, List<Panel> possiblePanels)
        {
            List<GeneralCutOut> result = new List<GeneralCutOut>();
            foreach (GeneralCutOut cutOut in cutouts)
            {
                Panel panel = possiblePanels != null && possiblePanels.Any() ? possiblePanels[0] : cutOut.Panel;
                GeneralCutOut cutoutCopy = CreateCutOutHelper.CreateGeneralCutOutConcept(panel);
                using (new InitializationScope())
                {
                    cutoutCopy.CopyFrom(cutOut, null, mapping);
                    // MiddlePoint is set explicitly after CopyFrom. Both FindBestPanel, which
                    // tests the cutout by its middle point alone, and the 2D coordinate shift,
                    // which moves the middle point, read it.
                    cutoutCopy.MiddlePoint = cutOut.MiddlePoint;
                }
                result.Add(cutoutCopy);

                mapping.AddNewMapping(cutOut, cutoutCopy); //Map Cutout
            }
            return result;
        }

        #endregion

        #region CopyTranslate

        /// <summary>
        /// 2D convenience overload: always runs inside an undo scope and copies the given plates,
        /// with no extra panels or copy map.
        /// </summary>
        public static CopyTranslateResult CopyTranslate(IEnumerable<IScantlingsObjectWithPathDefinition> scantlingsObjects, ICopyTranslate2DInput input, IEnumerable<Plate> platesToCopy)
        {
            return CopyTranslate(scantlingsObjects, input, true, platesToCopy);
        }

        /// <summary>
        /// 3D copy: the originals never move. For copy i (1-based) the vector is multiplied by i;
        /// with vector (0, 2, 0) and 3 copies the copies land 2, 4 and 6 m along Y. Copies that
        /// overlap existing objects are removed and reported as OverlappingExisting. An empty
        /// selection returns an empty result, and any exception returns an aborted error.
        /// </summary>
        public static CopyTranslateResult CopyTranslate(IEnumerable<IScantlingsObjectWithPathDefinition> scantlingsObjects, ICopyTranslate3DInput input, bool useUndoScope = true)
        {
            CopyTranslateResult copyTranslateResult = new CopyTranslateResult();
            HashSet<Panel> allAffectedPanels = new HashSet<Panel>();
            try
            {
                var scantlingsObjectsList = scantlingsObjects.ToList();

                // Returns before a script or undo transaction is created, so an empty selection
                // leaves no trace in the undo history.
                if (scantlingsObjectsList.Count <= 0)
                    return copyTranslateResult;

                // The script command is built from the selection before anything is changed, and
                // it is handed to the undo transaction below.
                var script = input.GetCopyTranslateScriptCommand(scantlingsObjectsList);
                
                using (new SuspendDataFlowServiceScope())
                {
                    // The original parents are passed to UpdateTopologies, which adds them to the
                    // rebuild set only when the input is not in copy mode.
                    var distinctParents = new HashSet<Panel>(scantlingsObjectsList.Select(o => o.Panel));
                    var distinctParentPanelsList = distinctParents.ToList();

                    // The undo transaction is anchored on the first selected object's panel, even
                    // when the selection spans several panels.
                    Panel panel = scantlingsObjectsList.FirstOrDefault()?.Panel;
                    var undoScope = useUndoScope
                        ? new ScantlingsUndoTransactionScope(panel, script, ScantlingsChange.Undefined,
                            PanelUpdateTypeInUndoTransaction.BuildTopology)
                        : null;

                    // A null undoScope is allowed in a using statement; nothing is disposed and
                    // the Complete call below is skipped through the null-conditional.
                    using (undoScope)
                    {
                        // Switched on before any copy is made and off again after all copies and
                        // topology updates, so it brackets the whole batch.
                        SetPostUndoRedoCopyAction(true);
                        var allOverlappingObjects = new List<IScantlingsObjectWithPathDefinition>();

                        // Starts at 1 so the scale factor equals the copy number. A NumberOfCopies
                        // of zero or less creates nothing, and an empty result skips the topology
                        // rebuild.
                        for (int i = 1; i <= input.NumberOfCopies; i++)
                        {
                            Vector3D translationVector = input.TranslationVector;
                            translationVector *= i; //factor of current copy loop
                            // Null candidate panels keep each copy on its original's panel. The
                            // mapping from CreateCopies gives Translate the copy-to-original
                            // lookup it needs to rebuild PathPositions copies from the original
                            // curve.
                            var copyResults = Translate(
                                CreateCopies(scantlingsObjectsList, null, out ICopyMappings mapping),
                                translationVector, true, mapping).ToList();

                            var copies = copyResults.Select(r => r.Object).OfType<IScantlingsObjectWithPathDefinition>().ToList();
                            var resultItems = new List<ResultItem>();
                            // Pairs each copy with the curve it will have after splitting, so the
                            // overlap test runs on the copy's final geometry.
                            var splitDataWithCurves = CreateScantlingsObjectsIn3DModelHelper.GetScantlingsSplitDataWithCurves(copies, resultItems, false);

                            //Remove copies overlapping existing scantlings objects
                            var overlappingCopies = new List<IScantlingsObjectWithPathDefinition>();
                            foreach (var splitData in splitDataWithCurves)
                            {
                                var curve = splitData.Item2.Curve;
                                // Copies without a curve or segment list are not tested and stay
                                // in the results.
                                if (curve?.Segments == null)
                                    continue;

                                // Segments are created on demand because the overlap test works on
                                // them.
                                if (!curve.Segments.Any())
                                    curve.CreateCurveSegments();

                                // An overlapping seam is removed through the static
                                // Panel.RemoveSeam; an overlapping stiffener is removed through
                                // its own panel.
                                if (splitData.Item1 is PlateSeam seam)
                                {
                                    if (Utilities.IsOverlappingExisting(seam, curve, null, null))
                                    {
                                        overlappingCopies.Add(seam);
                                        Panel.RemoveSeam(seam, null);
                                    }
                                }
                                else if (splitData.Item1 is Stiffener stiffener &&
                                         Utilities.IsOverlappingExisting(stiffener, curve, null, null))
                                {
                                    overlappingCopies.Add(stiffener);
                                    stiffener.Panel.RemoveStiffener(stiffener);
                                }
                            }

                            // Overlapping copies are taken out of this round's results so they are
                            // not reported as Completed. They are reported later with the
                            // OverlappingExisting status.
                            foreach (var overlappingCopy in overlappingCopies)
                            {
                                var copyResult = copyResults.FirstOrDefault(r => r.Object.Equals(overlappingCopy));
                                if (copyResult != null)
                                    copyResults.Remove(copyResult);
                            }

                            allOverlappingObjects.AddRange(overlappingCopies);
                            copyTranslateResult.ObjectResults.AddRange(copyResults); //Add Copy to result
                        }

                        //Update Topology panels affected
                        UpdateTopologies(input, copyTranslateResult, distinctParents, out HashSet<Panel> updatedAffectedPanels);
                        allAffectedPanels.UnionWith(updatedAffectedPanels);

                        SetPostUndoRedoCopyAction(false);

                        // The transaction is completed only when some panel was rebuilt; otherwise
                        // the scope is disposed without Complete.
                        if (allAffectedPanels.Count > 0)
                            undoScope?.Complete(allAffectedPanels);

                        // Added after the topology update so removed overlapping copies play no
                        // part in choosing what to rebuild.
                        copyTranslateResult.ObjectResults.AddRange(allOverlappingObjects.Select(o =>
                            new CopyTranslateResultObject(o as Concept, CopyTranslateResultStatus.OverlappingExisting)));
                    }
                }

                return copyTranslateResult;
            }
            catch (Exception)
            {
                // Every exception, including one raised inside the undo scope, ends in the same
                // generic aborted result, and the caller gets no detail.
                return CopyTranslateResult.CreateProcessAbortedError("An unexpected error occured.");
            }
        }

        /// <summary>
        /// Shifts a list of 3D objects. It first detaches node links to objects outside the list,
        /// then shifts the paths; when copying, the shift runs inside an InitializationScope.
        /// Objects whose path cannot be shifted get no entry in the results.
        /// </summary>
        private static IEnumerable<CopyTranslateResultObject> Translate(List<IScantlingsObjectWithPathDefinition> scantlingsObjects,
            Vector3D translationVector, bool isCopy, ICopyMappings mapping)
        {
            if (scantlingsObjects == null || scantlingsObjects.Count <= 0)
                return new List<CopyTranslateResultObject>();

            var results = new List<CopyTranslateResultObject>();

            using (new SuspendDataFlowServiceScope())
            {
                // Runs before any coordinates change, so a moved object does not stay tied as
                // master or slave to an object that stays where it was.
                ReleaseMasterSlaveNodeConnections(scantlingsObjects);

                using (CreateScopeIfNecessary(isCopy))
                {
                    results.AddRange(TranslatePathCoordinates(scantlingsObjects, translationVector, mapping));
                }
            }

            return results;
        }

        /// <summary>
        /// Picks the dominant global axis of the vector and returns its signed component. Example:
        /// (0.5, -3, 1) gives GLOBALY and -3. When no component is strictly largest, for example
        /// (2, 2, 0) or a zero vector, it returns UNDEFINED and 0.
        /// </summary>
        public static void GetDistRef(Vector3D translationVector, out EnumDistRef distRef, out double value)
        {
            distRef = EnumDistRef.UNDEFINED;
            value = 0d;

            var absX = Math.Abs(translationVector.X);
            var absY = Math.Abs(translationVector.Y);
            var absZ = Math.Abs(translationVector.Z);

            if (absX > absY && absX > absZ)
            {
                distRef = EnumDistRef.GLOBALX;
                value = translationVector.X;
                return;
            }

            if (absY > absX && absY > absZ)
            {
                distRef = EnumDistRef.GLOBALY;
                value = translationVector.Y;
                return;
            }

            if (absZ > absX && absZ > absY)
            {
                distRef = EnumDistRef.GLOBALZ;
                value = translationVector.Z;
            }
        }

        /// <summary>
        /// Shifts each object's 3D path. PathPositions that reference the dominant axis get the
        /// dominant component added in place; other components are not applied to them, so (3, 0.5,
        /// 0) adds 3 m. PathPositions that cannot be shifted that way are turned into a CurvePath
        /// built from the original's translated curve. CurvePaths are rebuilt by re-intersection.
        /// Each object that succeeds is reported as Completed.
        /// </summary>
        private static IEnumerable<CopyTranslateResultObject> TranslatePathCoordinates(IEnumerable<IScantlingsObjectWithPathDefinition> scantlingsObjects,
            Vector3D translationVector, ICopyMappings mapping)
        {
            var results = new List<CopyTranslateResultObject>();
            GetDistRef(translationVector, out EnumDistRef distRef, out double distance);
            // Inverts the mapping so each copy can be traced back to its original. The
            // PathPositions fallback needs the original's curve because the copy's own path is
            // position-based.
            ICopyMappings copyToOriginalMapping = mapping.GetCopyToOriginalMapping();

            foreach (var scantlingsObject in scantlingsObjects)
            {
                if (scantlingsObject.Path is PathPositions pathPositions)
                {
                    if (CanTranslatePathPositions(pathPositions, distRef))
                    {
                        foreach (Position position in pathPositions.Positions)
                        {
                            // A position can be shifted twice: once through its own distance value
                            // when its reference is the dominant axis, and once through its
                            // structure reference coordinate when that reference is a global
                            // position on the same axis.
                            if (position.DistanceReferenceValue == distRef)
                                position.DistanceValue.ValueInMeter += distance;

                            if (position.StructureReference.ReferenceType == StructureReferenceType.Position &&
                                distRef.IsGlobalCoordinate(position.StructureReference.PositionAxis))
                                position.StructureReference.PositionCoordinate.ValueInMeter += distance;
                        }

                        results.Add(new CopyTranslateResultObject(scantlingsObject as Concept, CopyTranslateResultStatus.Completed));
                    }
                    else if (TranslateAndConvertToCurvePath(scantlingsObject.Panel, pathPositions, translationVector, copyToOriginalMapping))
                    {
                        results.Add(new CopyTranslateResultObject(scantlingsObject as Concept, CopyTranslateResultStatus.Completed));
                    }
                }
                else if (scantlingsObject.Path is CurvePath curvePath && Translate(scantlingsObject.Panel, curvePath, translationVector))
                {
                    results.Add(new CopyTranslateResultObject(scantlingsObject as Concept, CopyTranslateResultStatus.Completed));
                }
            }

            return results;
        }

        /// <summary>
        /// True when every position's distance reference is the translation axis, or when every
        /// position references a global position structure on that axis; one mismatching position
        /// sends the object to the curve fallback.
        /// </summary>
        private static bool CanTranslatePathPositions(PathPositions pathPositions, EnumDistRef translationDistRef)
        {
            if (pathPositions.Positions.All(p => p.DistanceReference.Value == translationDistRef))
                return true;

            return pathPositions.Positions.All(p =>
                p.StructureReference.ReferenceType == StructureReferenceType.Position &&
                translationDistRef.IsGlobalCoordinate(p.StructureReference.PositionAxis));
        }

        /// <summary>
        /// Resamples long curves to at most 21 points. A curve with fewer than 21 points is
        /// returned as is. Otherwise the result keeps the first and last points and adds 19 points
        /// at T = 0.05, 0.10 … 0.95, which bounds how many segments the translation builds.
        /// </summary>
        private static List<Point3D> ReducePointsOnCurve(Curve curve)
        {
            int numberOfPoints = 21;
            if (curve.CurvePoints.Count < numberOfPoints)
                return curve.CurvePoints.Select(c => c.Point3D).ToList();

            var points = new List<Point3D> { curve.CurvePoints.First().Point3D };
            double step = 1d / (numberOfPoints - 1);
            for (int i = 1; i < numberOfPoints - 1; i++)
            {
                points.Add(curve.GetPointAtT(i * step));
            }
            points.Add(curve.CurvePoints.Last().Point3D);
            return points;
        }

        /// <summary>
        /// Replaces the copy's position-based path with a CurvePath made from the original's curve
        /// translated across the panel. It fails, leaving the copy unchanged, when no mapping is
        /// given, the path's parent is not a scantlings object, the copy is not in the mapping, or
        /// the curve translation fails.
        /// </summary>
        private static bool TranslateAndConvertToCurvePath(Panel panel, PathPositions pathOnCopy, Vector3D translationVector, ICopyMappings copyToOriginalMapping)
        {
            if (copyToOriginalMapping == null)
                return false;

            if (pathOnCopy.GetParent() is IScantlingsObjectWithPathDefinition copy &&
                copyToOriginalMapping.TryGetCopy(copy, out IScantlingsObjectWithPathDefinition original) &&
                Translate(panel, original.GetCurve(), translationVector, out Curve translatedCurve))
            {
                // The path is replaced first. Its other settings are then copied from the old
                // PathPositions, and last the translated geometry is set without an undo action.
                CurvePath curvePath = copy.CreatePath<CurvePath>();
                curvePath.CopyPropertiesFrom(pathOnCopy);
                curvePath.Curve.SetFromCurve(translatedCurve, false);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Public entry for translating a CurvePath, optionally onto another panel. The path's
        /// curve is replaced only when the translation succeeds, and the undo action is recorded
        /// only when asked for.
        /// </summary>
        public static bool Translate(Panel panelToCopyFrom, CurvePath curvePath, Vector3D translationVector, Panel panelToCopyTo = null, bool addUndoRedoAction = false)
        {
            if (Translate(panelToCopyFrom, curvePath.Curve.Curve, translationVector, out Curve translatedCurve, panelToCopyTo))
            {
                curvePath.Curve.SetFromCurve(translatedCurve, addUndoRedoAction);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the translated curve piece by piece. The points are reduced and resampled, each
        /// consecutive pair becomes a translated segment cut from the target surfaces, neighbouring
        /// segments are joined at their midpoints, and the joined curve is reduced again. It fails
        /// on a null panel or curve, on fewer than 2 points, when every segment fails, or when the
        /// join fails.
        /// </summary>
        private static bool Translate(Panel panelToCopyFrom, Curve originalCurve, Vector3D translationVector, out Curve newCurve, Panel panelToCopyTo = null)
        {
            newCurve = null;
            if (panelToCopyFrom == null || originalCurve == null || originalCurve.CurvePoints.Count < 2)
                return false;

            if (panelToCopyTo == null)
                panelToCopyTo = panelToCopyFrom;

            // Worked out once from the whole curve's end points and reused for every segment, so
            // all segments build their cutting planes in the same way.
            bool translateInDirection = IsTranslationInDirectionOfCurve(translationVector, originalCurve);
            var translatedSegments = new List<Curve>();

            var firstPoint = originalCurve.CurvePoints[0];
            var secondPoint = originalCurve.CurvePoints[1];
            // The first start direction comes from the first two points of the unreduced original
            // curve, not from the resampled points.
            Vector3D directionAtStart = new Vector3D(secondPoint.X - firstPoint.X, secondPoint.Y - firstPoint.Y, secondPoint.Z - firstPoint.Z).Normalized();

            // The curve is copied before reduction so the original's points stay unchanged.
            Curve reducedCurve = originalCurve.CreateCopy();
            reducedCurve.ReduceCurvePoints(Tolerance.CurvePointReductionTolerance);
            List<Point3D> points = ReducePointsOnCurve(reducedCurve);

            for (int i = 0; i < points.Count - 1; i++)
            {
                Vector3D segmentDirection = new Vector3D(points[i + 1].X - points[i].X, points[i + 1].Y - points[i].Y, points[i + 1].Z - points[i].Z).Normalized();
                Vector3D directionAtEnd = segmentDirection;
                // At interior points the end direction is the normalized average of this segment
                // and the next one, so both segments use the same limiting plane there. Example:
                // (1,0,0) and (0,1,0) give about (0.707, 0.707, 0).
                if (i < points.Count - 2)
                {
                    Vector3D nextDirection = new Vector3D(points[i + 2].X - points[i + 1].X, points[i + 2].Y - points[i + 1].Y, points[i + 2].Z - points[i + 1].Z).Normalized();
                    directionAtEnd = (0.5 * (segmentDirection + nextDirection)).Normalized();
                }

                Curve translatedSegment = Translate(panelToCopyFrom, points[i], directionAtStart, points[i + 1], directionAtEnd, translationVector, translateInDirection, panelToCopyTo);
                // Null or invalid segments are dropped without notice. The neighbours of a dropped
                // segment are then joined directly at the midpoint of their ends.
                if (translatedSegment != null && translatedSegment.IsValid())
                    translatedSegments.Add(translatedSegment);

                // Each segment's end direction becomes the next segment's start direction, so
                // adjoining limiting planes match.
                directionAtStart = directionAtEnd;
            }

            if (!translatedSegments.Any())
                return false;

            //Join neighbouring segments in their common middle point
            for (int i = 0; i < translatedSegments.Count - 1; i++)
            {
                Point3D segmentEnd = translatedSegments[i].CurvePoints.Last().Point3D;
                Point3D nextSegmentStart = translatedSegments[i + 1].CurvePoints.First().Point3D;
                var middlePoint = new Point3D(
                    (segmentEnd.X + nextSegmentStart.X) / 2d,
                    (segmentEnd.Y + nextSegmentStart.Y) / 2d,
                    (segmentEnd.Z + nextSegmentStart.Z) / 2d);
                translatedSegments[i].CurvePoints.Last().Point3D = middlePoint;
                translatedSegments[i + 1].CurvePoints.First().Point3D = middlePoint;
            }

            newCurve = CurveListExtensions.Join(translatedSegments);
            if (newCurve == null)
                return false;

            newCurve.ReduceCurvePoints(Tolerance.CurvePointReductionTolerance);
            return true;
        }

        /// <summary>
        /// Compares the translation with the chord from the curve's first point to its last;
        /// intermediate points are ignored.
        /// </summary>
        private static bool IsTranslationInDirectionOfCurve(Vector3D translationVector, Curve curve)
        {
            Point3D start = curve.CurvePoints.First().Point3D;
            Point3D end = curve.CurvePoints.Last().Point3D;
            return IsTranslationInDirectionOfCurve(translationVector, start, end);
        }

        /// <summary>
        /// True only when the dominant axis of the translation is also the strictly dominant axis
        /// of the chord direction. Example: a move of (5, 0, 0) with a chord to (10, 1, 0) is in
        /// direction, but with a chord to (1, 10, 0) it is not. An UNDEFINED axis always gives
        /// false.
        /// </summary>
        private static bool IsTranslationInDirectionOfCurve(Vector3D translationVector, Point3D start, Point3D end)
        {
            GetDistRef(translationVector, out EnumDistRef distRef, out _);
            Vector3D direction = new Vector3D(end.X - start.X, end.Y - start.Y, end.Z - start.Z).Normalized();

            return distRef == EnumDistRef.GLOBALX && Math.Abs(direction.X) > Math.Max(Math.Abs(direction.Y), Math.Abs(direction.Z))
                   || distRef == EnumDistRef.GLOBALY && Math.Abs(direction.Y) > Math.Max(Math.Abs(direction.X), Math.Abs(direction.Z))
                   || distRef == EnumDistRef.GLOBALZ && Math.Abs(direction.Z) > Math.Max(Math.Abs(direction.X), Math.Abs(direction.Y));
        }

        /// <summary>
        /// Translates one segment. It takes the split plane and the moved end points from
        /// GetTranslatedIntersectionPlane, cuts the target panel's surfaces with that plane between
        /// two limiting planes through the new end points, and orients the result from the new
        /// start point. It returns null unless the plane is of the three-point type.
        /// </summary>
        private static Curve Translate(Panel panelToCopyFrom, Point3D sp, Vector3D directionAtStartPoint, Point3D ep, Vector3D directionAtEndPoint,
            Vector3D translationVector, bool? translateInDirection, Panel panelToCopyTo = null)
        {
            if (panelToCopyTo == null)
                panelToCopyTo = panelToCopyFrom;

            PlaneObject plane = GetTranslatedIntersectionPlane(panelToCopyFrom, sp, directionAtStartPoint, ep, directionAtEndPoint, translationVector,
                translateInDirection, out Point3D newStartPoint, out Point3D newEndPoint, EnumCoordinate.Undefined, panelToCopyTo);
            if (plane == null || plane.PlaneType != EnumPlaneType.ThreePoint)
                return null;

            Curve curve = Curve.CreateIntersectionCurve();
            var points = new List<Point3D> { newStartPoint, newEndPoint };
            IntersectHelper.IntersectPlaneSurfaces(curve, plane, points, panelToCopyTo.GetSurfaces(), EnumSortCriterion.Undefined,
                new PlaneObject(new PointObject(newStartPoint), directionAtStartPoint),
                new PlaneObject(new PointObject(newEndPoint), directionAtEndPoint), 8);

            // The intersection may come back in either order; it is reversed when its first point
            // is farther from the new start point than its last, so every segment runs the same
            // way as the original.
            if (curve.CurvePoints.Count > 1 &&
                newStartPoint.DistanceToSquared(curve.CurvePoints.First().Point3D) > newStartPoint.DistanceToSquared(curve.CurvePoints.Last().Point3D))
            {
                curve.ReverseCurvePoints();
            }

            // Segments are created when missing, which the validity check and the later join use.
            if (curve.Segments.Count < 1)
                curve.CreateCurveSegments();

            return curve;
        }

        /// <summary>
        /// Finds where a segment's end points land on the target panel and the plane that cuts
        /// between them. Each point is moved by the vector, and the target surfaces are cut with
        /// two planes through the moved point; the hit nearest the moved point is kept. The split
        /// plane is then built from the two new points and the panel normals. The method returns
        /// null when either point finds no hit or the plane is not of the three-point type.
        /// </summary>
        public static PlaneObject GetTranslatedIntersectionPlane(Panel panelToCopyFrom, Point3D startPoint, Vector3D directionAtStartPoint, Point3D endPoint,
            Vector3D directionAtEndPoint, Vector3D translationVector, bool? translateInDirection, out Point3D newStartPoint, out Point3D newEndPoint,
            EnumCoordinate stiffenerCoordinatePlane = EnumCoordinate.Undefined, Panel panelToCopyTo = null)
        {
            if (panelToCopyTo == null)
                panelToCopyTo = panelToCopyFrom;

            newStartPoint = default(Point3D);
            newEndPoint = default(Point3D);

            // Callers that pass null let the in-direction test use this segment's own end points
            // instead of the whole curve.
            if (!translateInDirection.HasValue)
                translateInDirection = IsTranslationInDirectionOfCurve(translationVector, startPoint, endPoint);

            // Gives the in-panel direction across the curve. A stiffener coordinate plane, when
            // given, replaces the cross product of the direction with the panel normal.
            Vector3D GetCrossDirection(Vector3D direction, Point3D point)
            {
                return stiffenerCoordinatePlane != EnumCoordinate.Undefined
                    ? stiffenerCoordinatePlane.ToUnitVector()
                    : Vector3D.CrossProduct(direction, panelToCopyFrom.GetPanelNormal(point));
            }

            // Sideways move: the first plane stays normal to the curve and the second is normal to
            // the move. When moving along the curve, the first plane is normal to the move, which
            // fixes how far along the point lands, and the second runs across the curve.
            Vector3D startPlaneNormal = directionAtStartPoint;
            Vector3D startCrossPlaneNormal = translationVector.Normalized();
            // A near-zero vector cannot give a plane normal, so the sideways cross direction is
            // used for the second plane.
            if (translationVector.LengthSquared < Tolerance.SnapSquared)
                startCrossPlaneNormal = GetCrossDirection(startPlaneNormal, startPoint);
            if (translateInDirection.Value)
            {
                startCrossPlaneNormal = GetCrossDirection(startPlaneNormal, startPoint);
                startPlaneNormal = translationVector.Normalized();
            }

            Vector3D endPlaneNormal = directionAtEndPoint;
            Vector3D endCrossPlaneNormal = translationVector.Normalized();
            if (translationVector.LengthSquared < Tolerance.SnapSquared)
                endCrossPlaneNormal = GetCrossDirection(endPlaneNormal, endPoint);
            if (translateInDirection.Value)
            {
                endCrossPlaneNormal = GetCrossDirection(endPlaneNormal, endPoint);
                endPlaneNormal = translationVector.Normalized();
            }

            Point3D translatedStartPoint = startPoint + translationVector;
            Point3D translatedEndPoint = endPoint + translationVector;

            var intersectionPoints = IntersectHelper.IntersectSurfacesWithTwoPlanes(panelToCopyTo.GetSurfaces(),
                new PlaneObject(new PointObject(translatedStartPoint), startPlaneNormal),
                new PlaneObject(new PointObject(translatedStartPoint), startCrossPlaneNormal));
            if (!intersectionPoints.Any())
                return null;
            // The two planes can meet the surfaces at several points; the one closest to the moved
            // point is used.
            newStartPoint = intersectionPoints.GetPointNearestPoint(translatedStartPoint).Point3D;

            intersectionPoints = IntersectHelper.IntersectSurfacesWithTwoPlanes(panelToCopyTo.GetSurfaces(),
                new PlaneObject(new PointObject(translatedEndPoint), endPlaneNormal),
                new PlaneObject(new PointObject(translatedEndPoint), endCrossPlaneNormal));
            if (!intersectionPoints.Any())
                return null;
            newEndPoint = intersectionPoints.GetPointNearestPoint(translatedEndPoint).Point3D;

            PlaneObject splitPlane = IntersectionUtilities.GetSplitPlane(newStartPoint, panelToCopyTo.GetPanelNormal(newStartPoint),
                newEndPoint, panelToCopyTo.GetPanelNormal(newEndPoint), EnumSortCriterion.Undefined);

            return splitPlane.PlaneType == EnumPlaneType.ThreePoint ? splitPlane : null;
        }

        /// <summary>
        /// 2D copy or move over candidate panels. For each position given by the input that has
        /// candidate panels, copy mode makes NumberOfCopies copies shifted by i times the in-plane
        /// vector, and move mode shifts the originals once. The affected topologies are then
        /// rebuilt and any plates are copied. Panel geometry can be copied first. A null selection
        /// returns an empty result, and any exception returns an aborted error.
        /// </summary>
        public static CopyTranslateResult CopyTranslate(IEnumerable<IScantlingsObjectWithPathDefinition> scantlingsObjects, ICopyTranslate2DInput input, bool useUndoScope = true,
            IEnumerable<Plate> platesToCopy = null, IEnumerable<Panel> panelsToCopy = null, ICopyMappings copyMap = null)
        {
            CopyTranslateResult copyTranslateResult = new CopyTranslateResult();
            HashSet<Panel> allAffectedPanels = new HashSet<Panel>();
            try
            {
                if (scantlingsObjects == null)
                    return copyTranslateResult;

                var scantlingsObjectsList = scantlingsObjects.ToList();
                var platesToCopyList = platesToCopy != null ? platesToCopy.ToList() : new List<Plate>();
                var panelsToCopyList = panelsToCopy?.ToList();

                // The call still proceeds with no objects and no plates when geometry copying is
                // requested.
                if (scantlingsObjectsList.Count <= 0 && platesToCopyList.Count <= 0 && !input.CopyGeometry)
                    return copyTranslateResult;

                var script = input.GetCopyTranslateScriptCommand(scantlingsObjectsList);

                using (new SuspendDataFlowServiceScope())
                {
                    // The undo anchor falls back to the first panel to copy when there are no
                    // objects, and it may end up null.
                    Panel panel = scantlingsObjectsList.FirstOrDefault()?.Panel;
                    if (panel == null)
                        panel = panelsToCopyList?.FirstOrDefault();

                    var undoScope = useUndoScope
                        ? new ScantlingsUndoTransactionScope(panel, script, ScantlingsChange.Undefined,
                            PanelUpdateTypeInUndoTransaction.BuildTopology)
                        : null;

                    using (undoScope)
                    {
                        SetPostUndoRedoCopyAction(true);
                        if (input.CopyGeometry)
                        {
                            //copies the geometry to be able to edit the plate copies, to better allow plate tool usage on plates copied over boundaries
                            CopyPanelGeometry(input, scantlingsObjectsList, platesToCopyList, panelsToCopyList, copyMap);
                            // Objects and plates on single-skin outer-shell girders taken along by
                            // the geometry copy are dropped from the lists here, so they take no
                            // part in the scantlings or plate copy below.
                            SplitListIntoGirdersOnOuterShellAndOtherPanels(panelsToCopyList, out _, out List<GirderToCopy> girders);
                            RemoveScantlingsOnGirders(scantlingsObjectsList, platesToCopyList, girders.Select(g => g.Girder).ToList());
                        }

                        var positionWithPossiblePanels = input.GetPossiblePanelsByPosition(scantlingsObjectsList, panelsToCopyList);
                        foreach (var position in positionWithPossiblePanels)
                        {
                            List<Panel> possiblePanels = position.PossiblePanels;
                            // Built from the originals' panels before anything moves. In move mode
                            // UpdateTopologies adds these panels so the panels that lost objects
                            // are rebuilt too.
                            var affectedPanels =
                                new HashSet<Panel>(scantlingsObjectsList
                                    .Select(o => o.Panel));

                            if (possiblePanels.Count > 0)
                            {
                                //CopyTranslate
                                HashSet<Panel> updatedAffectedPanels;
                                if (input.Copy)
                                {
                                    for (int i = 1; i <= input.NumberOfCopies; i++)
                                    {
                                        // The 2D vector is scaled by the copy number, as in the 3D
                                        // mode.
                                        GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Vector2D translationVector = input.TranslationVector;
                                        translationVector *= i; //factor of current copy loop
                                        // Candidate panels put every copy on the first candidate
                                        // at first; the 2D Translate then moves each one to the
                                        // panel that contains it. The mapping is not needed here.
                                        var copyResults = Translate(
                                            CreateCopies(scantlingsObjectsList, possiblePanels,
                                                out ICopyMappings _), position.Position, translationVector,
                                            possiblePanels, true);
                                        copyTranslateResult.ObjectResults.AddRange(copyResults); //Add Copy to result
                                    }
                                }
                                else
                                {
                                    //only Translate
                                    var translateResults = Translate(scantlingsObjectsList, position.Position,
                                        input.TranslationVector, possiblePanels, false);
                                    copyTranslateResult.ObjectResults.AddRange(translateResults); //Add Translate to result
                                }

                                //Update Topology panels affected
                                UpdateTopologies(input, copyTranslateResult, affectedPanels, out updatedAffectedPanels);
                                allAffectedPanels.UnionWith(updatedAffectedPanels);

                                if (platesToCopyList.Count > 0)
                                {
                                    // The plate mapping axis comes from the position when there is
                                    // one, and from the position's fallback axis otherwise.
                                    var axis = position.Position?.Axis ?? position.FallbackAxis;
                                    // Plates are copied once per position with the unscaled
                                    // vector, independent of NumberOfCopies.
                                    CopyPlates(platesToCopyList, possiblePanels, axis, input.TranslationVector, out updatedAffectedPanels);
                                    allAffectedPanels.UnionWith(updatedAffectedPanels);
                                }
                            }
                        }

                        SetPostUndoRedoCopyAction(false);

                        // With geometry copying, the panels to copy are added to the affected set
                        // so the undo transaction covers them.
                        if (panelsToCopyList != null && input.CopyGeometry)
                            allAffectedPanels.UnionWith(panelsToCopyList);

                        if (allAffectedPanels.Count > 0)
                            undoScope?.Complete(allAffectedPanels);
                    }
                }

                return copyTranslateResult;
            }
            catch (Exception)
            {
                return CopyTranslateResult.CreateProcessAbortedError("An unexpected error occured.");
            }
        }

        /// <summary>
        /// Sets the undo/redo service's flag for clearing the data flow after an undo or redo; the
        /// copy methods turn it on at the start of their work and off at the end.
        /// </summary>
        private static void SetPostUndoRedoCopyAction(bool doAfterUndo)
        {
            NauticusHullUndoRedoService.SetPostUndoRedoClearDataFlowAction(doAfterUndo);
        }

        /// <summary>
        /// Gathers every panel involved: the panels of the objects and plates plus the extra
        /// panels. For each 3D copy input produced by the 2D input, it copies all surface concepts
        /// on those panels with the shared copy map.
        /// </summary>
        private static void CopyPanelGeometry(ICopyTranslate2DInput input, List<IScantlingsObjectWithPathDefinition> scantlingsObjectsList, List<Plate> platesToCopy, IEnumerable<Panel> panelsToCopy, ICopyMappings copyMap)
        {           
            var distinctParents = new HashSet<Panel>(scantlingsObjectsList.Select(s => s.Panel));
            distinctParents.UnionWith(platesToCopy.Select(p => p.Panel));
            if (panelsToCopy != null)
                distinctParents.UnionWith(panelsToCopy);
            foreach (var copyTranslate3D in input.CreateCopySurfaceInput(distinctParents))
            {
                // The concept list is rebuilt from the same panels for every 3D input, so each
                // input copies the same set of concepts.
                var concepts = distinctParents.SelectMany(p => p.GetSurfaceConceptsOnPanel()).ToList();
                CopySurfaceObjectsIn3DModelCommand.CopySurfaces(concepts, copyTranslate3D, copyMap, true);
            }
        }

        /// <summary>
        /// Rebuilds the topology of the panels that hold results. Nothing is rebuilt when no result
        /// is Completed, which includes an empty result list because All is true for an empty
        /// sequence. The rebuild is limited to stiffeners when every result is a stiffener, and to
        /// plates when every result is a seam or cutout.
        /// </summary>
        private static void UpdateTopologies(ICopyTranslateInput input, CopyTranslateResult results, HashSet<Panel> originalPanels, out HashSet<Panel> affectedPanels)
        {
            if (results.ObjectResults.All(r => r.Status != CopyTranslateResultStatus.Completed))
            {
                //none of the objects were finally completed
                affectedPanels = new HashSet<Panel>();
                return;
            }
            var scantlingsChange = ScantlingsChange.Undefined;
            if (results.ObjectResults.All(so => so.Object is Stiffener))
                scantlingsChange = ScantlingsChange.StiffenersOnly;
            else if (results.ObjectResults.All(so => so.Object is PlateSeam || so.Object is CutOut))
                scantlingsChange = ScantlingsChange.PlatesOnly;
            // Built from every result object's nearest Panel ancestor, whatever its status;
            // objects with no panel ancestor are skipped.
            affectedPanels = new HashSet<Panel>(results.ObjectResults.Select(r => r.Object).OfType<IScantlingsObjectWithPathDefinition>().Select(o => o.GetAncestor<Panel>(false)).Where(p => p != null));
            // Captured before the rebuild so watertightness can be checked on these panels once
            // their topology is new.
            var panelsWithCutOuts = affectedPanels.Where(p => p.CutOuts.Count > 0).ToList();

            if (!input.Copy)
            {
                //in translate mode we need to also update panels without scantlings
                affectedPanels.UnionWith(originalPanels);
            }

            // Plates may be split and merged only for copies made of seams and cutouts alone;
            // moves and mixed copies keep the existing plates.
            BuildTopologyOptions options = new BuildTopologyOptions
            {
                DeleteFailingObjects = true, //Delete any Failing new position
                ScantlingsChange = scantlingsChange,
                AllowSplittingAndMergingPlates = scantlingsChange == ScantlingsChange.PlatesOnly && input.Copy,
                RecreateScantlingsPaths = false
            };
            //Update Topology
            affectedPanels.UpdateTopologies(options);
            
            //Apply special handling to panels with cutouts
            //(Will update if the cutouts are watertight after updating panel topologies)
            panelsWithCutOuts.ForEach(CreateCutOutHelper.UpdateWatertight);
        }

        /// <summary>
        /// Shifts 2D objects and settles where they end up. It shifts them, finds a containing
        /// candidate panel for each, handles objects with no panel and objects that overlap, moves
        /// the rest to their panels, renames snap references, re-snaps nodes and trims to panel
        /// boundaries. Copy mode deletes failures; move mode puts them back. The results are
        /// Completed for the objects kept, OverlappingExisting for the first-found overlaps and
        /// OutsidePanel for failures.
        /// </summary>
        private static IEnumerable<CopyTranslateResultObject> Translate(List<IScantlingsObjectWithPathDefinition> scantlingsObjects,
            CopyTranslatePosition newLocation, GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Vector2D translationVector, List<Panel> possiblePanels, bool isCopy)
        {
            bool isTranslate = !isCopy;
            if (scantlingsObjects == null || scantlingsObjects.Count <= 0)
                return new List<CopyTranslateResultObject>();

            var results = new List<CopyTranslateResultObject>();

            using (new SuspendDataFlowServiceScope())
            {
                ReleaseMasterSlaveNodeConnections(scantlingsObjects);

                // The scope is null in move mode. It is disposed in finally so an exception while
                // shifting does not leave it open.
                var initScope = CreateScopeIfNecessary(isCopy);
                try
                {
                    TranslatePathCoordinates(scantlingsObjects, newLocation, translationVector);
                }
                finally
                {
                    initScope?.Dispose();
                }

                // An object fails when none of its sample points lies on any candidate panel, or
                // when it is a cutout whose rebuilt curve lies outside the found panel.
                var objectsWithNewPanels = FindBestPanel(scantlingsObjects, possiblePanels, out List<IScantlingsObjectWithPathDefinition> failedObjects);

                if (isTranslate)
                {
                    //move object back to give chance to restore it if needed, 
                    //and move geometry moved outside panel back inside to be able to attempt to snap etc
                    GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Vector2D translationMinusVector = translationVector * -1;
                    // A null position leaves each UV path's location plane and each cutout's third
                    // coordinate as they are; only the in-plane shift is undone.
                    TranslatePathCoordinates(failedObjects, null, translationMinusVector);
                    failedObjects.ForEach(o => { scantlingsObjects.Remove(o); });
                }
                else
                {
                    //failed objects will be removed from scantlings objects
                    DeleteScantlingsObjects(scantlingsObjects, failedObjects);
                }

                // Checks the objects that remain against the objects already on their new panels.
                var overlappingObjects = Utilities.GetObjectsOverlappingExisting(scantlingsObjects, objectsWithNewPanels);

                if (isTranslate)
                {
                    GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Vector2D translationMinusVector = translationVector * -1;
                    var overlappingCopies = overlappingObjects.ToList();
                    overlappingCopies.ForEach(o => { scantlingsObjects.Remove(o); });
                    // Each round moves the overlapping objects back and checks the remaining
                    // objects again, because a move back can create a new overlap. It ends when a
                    // check finds no overlap; every object found is removed from the list.
                    while (overlappingCopies.Any())
                    {
                        //move object back to give chance to restore it if needed
                        TranslatePathCoordinates(overlappingCopies, null, translationMinusVector);
                        overlappingCopies = Utilities.GetObjectsOverlappingExisting(scantlingsObjects, objectsWithNewPanels);
                        overlappingCopies.ForEach(o => { scantlingsObjects.Remove(o); });
                    }
                }
                else
                {
                    //Overlapping objects will be removed from scantlings objects
                    DeleteScantlingsObjects(scantlingsObjects, overlappingObjects);
                }
              
                //This must be done if paneles changed name!
                MoveToBestPanel(scantlingsObjects, objectsWithNewPanels, out Dictionary<string, IScantlingsObjectWithPathDefinition> scriptableNameChanges);

                //Update all node snappanel references, for scripable names of cutouts
                UpdateSnapPanelsAfterScriptableNameChanges(scantlingsObjects, scriptableNameChanges);

                // A second initialization scope, again only in copy mode, wraps the snapping and
                // trimming.
                initScope = CreateScopeIfNecessary(isCopy);
                try
                {

                    //Search for snap objects
                    FindSnapObjects(scantlingsObjects, translationVector, out IObjectSnappingContext snappingContext);

                    // Objects whose paths were changed by the trim at the panel boundary come back
                    // in objectsToRebuild, and their geometry is rebuilt here.
                    GeneralUVPathHelper.TrimScantlingsObjectsOnPanelBoundary(scantlingsObjects, snappingContext, out _, out ICollection<GeneralUVPath> objectsToRebuild, false);
                    foreach (var path in objectsToRebuild)
                    {
                        path.BuildGeometry();
                    }
                }
                finally
                {
                    initScope?.Dispose();
                }

                results.AddRange(scantlingsObjects
                    .Select(s => new CopyTranslateResultObject(s as Concept, CopyTranslateResultStatus.Completed)));
                results.AddRange(overlappingObjects.Select(o =>
                    new CopyTranslateResultObject(o as Concept, CopyTranslateResultStatus.OverlappingExisting)));
                results.AddRange(failedObjects.Select(o =>
                    new CopyTranslateResultObject(o as Concept, CopyTranslateResultStatus.OutsidePanel)));
            }

            return results;
        }

        /// <summary>
        /// Copy mode returns a new InitializationScope(false, false); move mode returns null, which
        /// both using and ?.Dispose accept.
        /// </summary>
        private static InitializationScope CreateScopeIfNecessary(bool isCopy)
        {
            return isCopy ? new InitializationScope(false, false) : null;
        }

        /// <summary>
        /// Points node snap references from old scriptable names to new ones. A reference is
        /// rewritten only when the renamed object now sits on the same panel as the object that
        /// owns the node; other references are left alone.
        /// </summary>
        private static void UpdateSnapPanelsAfterScriptableNameChanges(List<IScantlingsObjectWithPathDefinition> scantlingsObjects,
            Dictionary<string, IScantlingsObjectWithPathDefinition> scriptableNameChanges)
        {
            foreach (var scantlingsObject in scantlingsObjects)
            {
                if (scantlingsObject.Path is GeneralUVPath path)
                {
                    foreach (var node in path.GeneralPanel.UVNodes)
                    {
                        if (node.SnapPanelU != null && scriptableNameChanges.TryGetValue(node.SnapPanelU, out var newObject))
                        {
                            if (newObject.Panel == scantlingsObject.Panel)
                                node.SnapPanelU = newObject.ScriptableName;
                        }

                        // SnapPanelV is checked for null because a null dictionary key would
                        // throw; SnapPanelU is checked the same way.
                        if (node.SnapPanelV != null && scriptableNameChanges.TryGetValue(node.SnapPanelV, out var newObject2))
                        {
                            if (newObject2.Panel == scantlingsObject.Panel)
                                node.SnapPanelV = newObject2.ScriptableName;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a panel for each object that fits and collects the rest in failedObjects. For
        /// cutouts, the cutout curve is rebuilt on the found panel first so the outside test uses
        /// the new location.
        /// </summary>
        private static Dictionary<IScantlingsObjectWithPathDefinition, Panel> FindBestPanel(List<IScantlingsObjectWithPathDefinition> scantlingsObjects, List<Panel> possiblePanels, out List<IScantlingsObjectWithPathDefinition> failedObjects)
        {
            //Find best panel based on location of middle point object
            failedObjects = new List<IScantlingsObjectWithPathDefinition>();
            Dictionary<IScantlingsObjectWithPathDefinition, Panel> newPanelsDictionary = new Dictionary<IScantlingsObjectWithPathDefinition, Panel>();
            foreach (IScantlingsObjectWithPathDefinition scantlingsObject in scantlingsObjects)
            {
                Panel panelForScantlingsObject = FindBestPanel(scantlingsObject, possiblePanels);

                if (panelForScantlingsObject != null)
                {
                    //If cutout, make sure it is not outside of panel
                    if (scantlingsObject is GeneralCutOut cutout)
                    {
                        CreateCutOutHelper.CreateCutOutCurve(panelForScantlingsObject, cutout);
                        if (Utilities.IsCutoutOutsidePanel(cutout))
                        {
                            failedObjects.Add(cutout);
                        }
                        else
                        {
                            newPanelsDictionary.Add(scantlingsObject, panelForScantlingsObject);
                        }
                    }
                    else
                    {
                        newPanelsDictionary.Add(scantlingsObject, panelForScantlingsObject);
                    }
                }
                else
                {
                    failedObjects.Add(scantlingsObject);
                }
            }
            return newPanelsDictionary;
        }

        /// <summary>
        /// Moves each object's path onto its chosen panel and records old name to object wherever
        /// the move changed the scriptable name. The caller uses this to fix snap references.
        /// </summary>
        private static void MoveToBestPanel(List<IScantlingsObjectWithPathDefinition> scantlingsObjects,
            Dictionary<IScantlingsObjectWithPathDefinition, Panel> objectsWithNewPanels,
            out Dictionary<string, IScantlingsObjectWithPathDefinition> scriptableNameChanges)
        {
            scriptableNameChanges = new Dictionary<string, IScantlingsObjectWithPathDefinition>();
            foreach (var scantlingsObject in scantlingsObjects)
            {
                // Read before the move, because the move can rename the object.
                var scriptableName = scantlingsObject.ScriptableName;
                Panel panel = objectsWithNewPanels[scantlingsObject];
                FindBestPanelForGeneralUVPathHelper.MoveGeneralUVPath(scantlingsObject.Path, panel, false);

                //check ScriptableName changed - For snap updating later
                var currentScriptableName = scantlingsObject.ScriptableName;
                if (scriptableName != currentScriptableName)
                {
                    //find snap panels with old scriptable name and update ScriptableName
                    scriptableNameChanges.Add(scriptableName, scantlingsObject);
                }
            }
        }

        /// <summary>
        /// Tests up to three sample points, then the first candidate panel that truly contains a
        /// point. Cutouts use only their middle point. A straight path uses 50%, 10% and 90% of its
        /// chord; from (0,0,0) to (10,0,0) that gives (5,0,0), (1,0,0) and (9,0,0). Curves use T =
        /// 0.5, 0.1 and 0.9. The midpoint is tried against every panel before the 10% point, and
        /// null means no panel fits.
        /// </summary>
        private static Panel FindBestPanel(IScantlingsObjectWithPathDefinition scantlingsObject, List<Panel> possiblePanels)
        {
            List<Point3D> points = new List<Point3D>();
            if (scantlingsObject is CutOut cutout)
            {
                points.Add(cutout.MiddlePoint);
            }
            else if (IsPathStraight(scantlingsObject.Path))
            {
                // Find points along the object path to test for nearest panel
                var vectorBetweenPoints = scantlingsObject.Path.EndPoint - scantlingsObject.Path.StartPoint;
                points.Add(scantlingsObject.Path.StartPoint + vectorBetweenPoints * 0.5);
                points.Add(scantlingsObject.Path.StartPoint + vectorBetweenPoints * 0.1);
                points.Add(scantlingsObject.Path.StartPoint + vectorBetweenPoints * 0.9);
            }
            else
            {
                //For curve we find points along the curve to find correct panel
                Curve curve = scantlingsObject.GetCurve();
                points.Add(curve.GetPointAtT(0.5));
                points.Add(curve.GetPointAtT(0.1));
                points.Add(curve.GetPointAtT(0.9));
            }

            //Find correct panel
            foreach (Point3D p in points)
            {
                foreach (var panel in possiblePanels)
                {
                    // The bounding box check with snap tolerance rejects panels cheaply before the
                    // exact on-panel test.
                    if (panel.BoundingBox.Includes(p, Tolerance.Snap))
                    {
                        if (panel.IsPointOnPanel(p))
                        {
                            return panel;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A UV path counts as straight only with exactly two nodes, and a CurvePath only when its
        /// curve reports itself straight; every other path kind falls back to curve sampling.
        /// </summary>
        private static bool IsPathStraight(PathDefinition scantlingsObjectPath)
        {
            if (scantlingsObjectPath is GeneralUVPath uVPath && uVPath.GeneralPanel.UVNodes.Count == 2)
            {
                //Straight UVPath
                return true;
            }
            if (scantlingsObjectPath is CurvePath cPath && cPath.Curve.Curve.IsStraight(false))
            {
                //Straight CurvePath
                return true;
            }
            return false; //Return false for all other cases
        }

        /// <summary>
        /// Copies stiffeners first, then seams, then cutouts, all recorded in one new mapping that
        /// is handed back to the caller. Objects of any other type are not copied.
        /// </summary>
        private static List<IScantlingsObjectWithPathDefinition> CreateCopies(IReadOnlyCollection<IScantlingsObjectWithPathDefinition> originalObjects, List<Panel> possiblePanels, out ICopyMappings mapping)
        {
            List<IScantlingsObjectWithPathDefinition> allCopies = new List<IScantlingsObjectWithPathDefinition>();
            mapping = new CopyMapping();
            allCopies.AddRange(CreateStiffenerCopies(originalObjects.OfType<Stiffener>(), mapping, possiblePanels));
            allCopies.AddRange(CreateSeamCopies(originalObjects.OfType<PlateSeam>(), mapping, possiblePanels));
            allCopies.AddRange(CreateCutoutCopies(originalObjects.OfType<GeneralCutOut>(), mapping, possiblePanels));
            return allCopies;
        }

        #endregion

        #region Delete

        /// <summary>
        /// Takes each object out of its owner and out of the caller's list. The whole stiffener
        /// group is removed when the stiffener is its only member. Seams without a parent group are
        /// only removed from the list.
        /// </summary>
        private static void DeleteScantlingsObjects(ICollection<IScantlingsObjectWithPathDefinition> localListOfAllObjects,
            IEnumerable<IScantlingsObjectWithPathDefinition> objectsToRemove)
        {
            foreach (var scantlingsObject in objectsToRemove)
            {
                if (scantlingsObject is Stiffener stiffenerObject)
                {
                    var stiffenerGroup = stiffenerObject.ParentGroup;
                    if (stiffenerGroup.Stiffeners.Count == 1)
                        stiffenerGroup.ParentPanel.StiffenerGroups.Remove(stiffenerGroup);
                    else
                        stiffenerGroup.Stiffeners.Remove(stiffenerObject);
                }
                else if (scantlingsObject is PlateSeam plateSeamObject)
                {
                    var plateGroup = plateSeamObject.ParentGroup;
                    plateGroup?.Seams.Remove(plateSeamObject);
                }
                else if (scantlingsObject is GeneralCutOut cutout)
                {
                    cutout.Panel.CutOuts.Remove(cutout);
                }

                localListOfAllObjects.Remove(scantlingsObject);
            }
        }

        #endregion

        #region UVNodes

        /// <summary>
        /// Cuts node links that cross the edge of the selection. A node whose master lies outside
        /// the set loses its master. Any other node keeps its master and loses only the slaves
        /// owned by objects outside the set.
        /// </summary>
        private static void ReleaseMasterSlaveNodeConnections(List<IScantlingsObjectWithPathDefinition> scantlingsObjects)
        {
            HashSet<IScantlingsObjectWithPathDefinition> objectsInSelectionSet = new HashSet<IScantlingsObjectWithPathDefinition>(scantlingsObjects);

            foreach (var scantlingsObject in scantlingsObjects)
            {
                if (scantlingsObject.Path is GeneralUVPath generalUVPath)
                {
                    foreach (var uvNode in generalUVPath.GeneralPanel.UVNodes)
                    {
                        if (uvNode.MasterNode.HasValue &&
                            !objectsInSelectionSet.Contains(uvNode.MasterNode.Value.SnappableAncestor as IScantlingsObjectWithPathDefinition))
                            uvNode.ClearMaster();
                        else
                        {
                            var slavesInOtherScantlingsObject = uvNode.GetSlaves().Where(s => (!objectsInSelectionSet.Contains(s.SnappableAncestor as IScantlingsObjectWithPathDefinition))).ToList();
                            uvNode.ClearSlaves(slavesInOtherScantlingsObject);
                        }

                    }
                }
            }
        }

        #endregion

        #region 3DCurve - Translate and TranslatePath

        /// <summary>
        /// Shifts 2D objects by kind. UV paths take the position's location plane expression, when
        /// one is given, and then shift their nodes. CurvePaths are moved only when a position is
        /// given. Cutouts with a template path shift their insert point and their middle point;
        /// other objects are left as they are.
        /// </summary>
        private static void TranslatePathCoordinates(IEnumerable<IScantlingsObjectWithPathDefinition> scantlingsObjects, CopyTranslatePosition copyTranslatePosition, GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Vector2D translationVector)
        {
            var projection = default(Projection2D?);

            foreach (var scantlingsObject in scantlingsObjects)
            {
                if (scantlingsObject.Path is GeneralUVPath generalUVPath)
                {
                    if (copyTranslatePosition?.Value != null)
                    {
                        generalUVPath.GeneralPanel.LocationPlaneValue.Expression = copyTranslatePosition.Value.Expression;
                    }

                    TranslateUVNodeCoordinates(generalUVPath.GeneralPanel, translationVector);
                }
                else if (copyTranslatePosition != null && scantlingsObject.Path is CurvePath curvePath)
                {
                    Translate3DCoordinates(curvePath, copyTranslatePosition, translationVector);
                }
                else if (scantlingsObject is GeneralCutOut cutout && cutout.Path is ClosedLoopTemplateAndReferencePointPath pathDefinition)
                {
                    // The projection is looked up from the first cutout that reaches here and
                    // reused for later cutouts in the same call.
                    if (projection == null)
                        cutout.Panel.TryGetDefaultProjection(out projection);

                    // Only non-zero components are written, so an axis with no shift keeps its
                    // existing parameter.
                    if (Math.Abs(translationVector.X) > 0)
                        pathDefinition.InsertPointU = new LengthParameter(pathDefinition.InsertPointU.ValueInMeter + translationVector.X);

                    if (Math.Abs(translationVector.Y) > 0)
                        pathDefinition.InsertPointV = new LengthParameter(pathDefinition.InsertPointV.ValueInMeter + translationVector.Y);

                    // The middle point is moved only when the projection gives both in-plane axes;
                    // otherwise only the insert point is shifted.
                    if (projection != null && projection.TryGetCoordinateAxisU(out var coordinateAxisU) && projection.TryGetCoordinateAxisV(out var coordinateAxisV))
                    {
                        // The third axis is the one normal to the panel's UV plane; for U = Y and
                        // V = Z it is X. It takes the position's value when one is given and keeps
                        // its current value otherwise.
                        var thirdCoordinate = GetThirdCoordinate(coordinateAxisU, coordinateAxisV);
                        Point3DS newMiddlepointInPanel = new Point3DS();

                        var newCoordinateU = cutout.MiddlePoint.GetCoordinate(coordinateAxisU) + translationVector.X;
                        var newCoordinateV = cutout.MiddlePoint.GetCoordinate(coordinateAxisV) + translationVector.Y;

                        newMiddlepointInPanel.SetCoordinate(coordinateAxisU, newCoordinateU);
                        newMiddlepointInPanel.SetCoordinate(coordinateAxisV, newCoordinateV);

                        if (copyTranslatePosition?.Value != null)
                            newMiddlepointInPanel.SetCoordinate(thirdCoordinate, copyTranslatePosition.Value.ValueInMeter);
                        else
                            newMiddlepointInPanel.SetCoordinate(thirdCoordinate, cutout.MiddlePoint.GetCoordinate(thirdCoordinate));

                        cutout.MiddlePoint = newMiddlepointInPanel;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first of X, Y and Z not among the two inputs. With only two inputs one axis
        /// is always free, so (X, X) returns Y.
        /// </summary>
        private static EnumCoordinate GetThirdCoordinate(EnumCoordinate coordinate1, EnumCoordinate coordinate2)
        {
            var coords = new[] {coordinate1, coordinate2};

            if (!coords.Contains(EnumCoordinate.X))
                return EnumCoordinate.X;
            if (!coords.Contains(EnumCoordinate.Y))
                return EnumCoordinate.Y;
            if (!coords.Contains(EnumCoordinate.Z))
                return EnumCoordinate.Z;

            return EnumCoordinate.Undefined;
        }

        /// <summary>
        /// Rewrites each UV node's position expressions and then rebuilds the panel once. A
        /// coordinate is rewritten when its shift is non-zero, or when the stored value differs
        /// from the node's actual curve point by more than Snap1D. The new value comes from the
        /// curve point plus the shift. On a panel whose first coordinate is X, with a frame table
        /// present, U is written as a frame expression.
        /// </summary>
        private static void TranslateUVNodeCoordinates(GeneralPanel panel, GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Vector2D translationVector)
        {
            if (panel == null)
                return;

            using (new InitializationScope(false, false))
            {
                panel.TryGetCoordinateAxisU(out EnumIntersectPlane uvN);
                panel.TryGetCoordinateAxisV(out EnumIntersectPlane uvO);

                var isTransversalFrame = panel.IsFirstCoordinateX();
                var aft = default(FrameTable);
                var frameTable = isTransversalFrame && TryGetFrameTable(out aft) ? aft : null;

                foreach (var uvNode in panel.UVNodes)
                {
                    var translateU = translationVector.X;

                    if (Math.Abs(translateU) > 0 ||
                        Math.Abs(uvNode.UPos.ValueInMeter - uvNode.CurvePoint.GetCoordinate(uvN.ToEnumCoordinate())) >
                        Tolerance.Snap1D)
                    {
                        if (isTransversalFrame && frameTable != null)
                        {
                            // The frame lookup takes the shifted X times 1000; for X = 12.3 m and
                            // a shift of 0.6 m it receives 12900.
                            var dcm = (uvNode.CurvePoint.X + translateU) * 1000;
                            var frameNoAtPos = frameTable.GetFrameNoAtPos(dcm);
                            uvNode.UPos.Expression = FrameUtils.FrameToFrameExpression(frameNoAtPos);
                        }
                        else
                        {
                            // With no U axis the stored U value is used as the base instead of the
                            // curve point.
                            var initialU = uvN != EnumIntersectPlane.Undefined
                                ? uvNode.CurvePoint.GetCoordinate(uvN.ToEnumCoordinate())
                                : uvNode.UPos.ValueInMeter;
                            // Written with the invariant culture so the decimal separator is
                            // always a point: a base of 2.5 and a shift of 0.75 give "3.25 m".
                            uvNode.UPos.Expression = (initialU + translateU).ToString(CultureInfo.InvariantCulture) + " m";
                        }
                    }

                    var translateV = translationVector.Y;

                    if (Math.Abs(translateV) > 0 ||
                        Math.Abs(uvNode.VPos.ValueInMeter - uvNode.CurvePoint.GetCoordinate(uvO.ToEnumCoordinate())) >
                        Tolerance.Snap1D)
                    {
                        var initialV = uvO != EnumIntersectPlane.Undefined
                            ? uvNode.CurvePoint.GetCoordinate(uvO.ToEnumCoordinate())
                            : uvNode.VPos.ValueInMeter;
                        uvNode.VPos.Expression = (initialV + translateV).ToString(CultureInfo.InvariantCulture) + " m";
                    }
                }

                panel.BuildGeometry(false);
            }
        }

        /// <summary>
        /// Sets the position's axis on every curve point to the position value and shifts the other
        /// two coordinates by the in-plane vector, in X, Y, Z order. Example: axis Z = 5 with uv
        /// (1, 2) turns (0, 0, 3) into (1, 2, 5). Any other axis value leaves the points unchanged,
        /// but the path is still rebuilt.
        /// </summary>
        private static void Translate3DCoordinates(CurvePath curvePath, CopyTranslatePosition copyTranslatePosition,
            GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Vector2D uvVector)
        {
            if (curvePath == null || copyTranslatePosition == null)
                return;

            using (new SuspendDataFlowServiceScope())
            {
                var point3Ds = curvePath.GetCurvePoints();

                foreach (CurvePointNonRelational curvePoint in point3Ds)
                {
                    switch (copyTranslatePosition.Axis)
                    {
                        case EnumCoordinate.X:
                            curvePoint.X = copyTranslatePosition.Value.ValueInMeter;
                            curvePoint.Y += uvVector.X;
                            curvePoint.Z += uvVector.Y;
                            break;
                        case EnumCoordinate.Y:
                            curvePoint.X += uvVector.X;
                            curvePoint.Y = copyTranslatePosition.Value.ValueInMeter;
                            curvePoint.Z += uvVector.Y;
                            break;
                        case EnumCoordinate.Z:
                            curvePoint.X += uvVector.X;
                            curvePoint.Y += uvVector.Y;
                            curvePoint.Z = copyTranslatePosition.Value.ValueInMeter;
                            break;
                    }
                }

                curvePath.BuildGeometry();
            }
        }

        /// <summary>
        /// Uses the first frame table among the current workspace's children; false when there is
        /// no workspace or no table.
        /// </summary>
        private static bool TryGetFrameTable(out FrameTable frameTable)
        {
            PluginWorkspace workspace = PluginWorkspace.CurrentInstance();

            frameTable = workspace?.Children.OfType<FrameTable>().FirstOrDefault();

            return frameTable != null;
        }

        /// <summary>
        /// Re-snaps the moved UV nodes. The snapping context comes from the first object's panel
        /// and only when that object has a UV path; otherwise it stays null and the finders get
        /// null. For each UV object, only nodes not tied to another object in the set are tried,
        /// and the snap is kept along any direction that did not move.
        /// </summary>
        private static void FindSnapObjects(IReadOnlyCollection<IScantlingsObjectWithPathDefinition> scantlingsObjects, GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Vector2D translationVector,
            out IObjectSnappingContext snappingContext)
        {
            snappingContext = null;

            if (scantlingsObjects == null)
                return;

            var firstObject = scantlingsObjects.FirstOrDefault();

            if (firstObject?.Path is GeneralUVPath path)
            {
                snappingContext = path.Panel?.StructuralPart.GetSnapContext(scantlingsObjects);
            }

            foreach (IScantlingsObjectWithPathDefinition scantlingsObject in scantlingsObjects)
            {
                if (scantlingsObject.Path is GeneralUVPath generalUVPath)
                {
                    var finder = new GeneralUVPathNodeSnapObjectFinder(generalUVPath.GeneralPanel, snappingContext);
                    var allUvNodes = generalUVPath.GeneralPanel.UVNodes.ToList();
                    var uvNodes = GetNodesToTrySnap(allUvNodes, scantlingsObjects).ToList();

                    GetCoordinateToKeepSnapObject(translationVector, out var keepU, out var keepV);

                    finder.TryFindAndSetSnapObjects(uvNodes, keepU, keepV);
                }
            }
        }

        /// <summary>
        /// A direction keeps its snap when its shift is below Snap1D: (0, 0.4) keeps U and releases
        /// V.
        /// </summary>
        private static void GetCoordinateToKeepSnapObject(GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Vector2D translationVector,
            out bool keepU, out bool keepV)
        {
            keepU = Math.Abs(translationVector.X) < Tolerance.Snap1D;
            keepV = Math.Abs(translationVector.Y) < Tolerance.Snap1D;
        }

        /// <summary>
        /// Leaves out nodes snapped to, or slaved to, an object that is being processed, since
        /// those targets moved too. A null list gives an empty result.
        /// </summary>
        private static IEnumerable<UVNode> GetNodesToTrySnap(List<UVNode> allNodes, IEnumerable<IScantlingsObjectWithPathDefinition> scantlingsObjectsInProcess)
        {
            if (allNodes == null)
                return new List<UVNode>();

            var set = new HashSet<IScantlingsObjectWithPathDefinition>(scantlingsObjectsInProcess);
            var remainingNodes = new List<UVNode>();

            foreach (var node in allNodes)
            {
                var snapUVObject = node.GetSnapUVObject() as IScantlingsObjectWithPathDefinition
                                   ?? node.MasterNode.Value?.ParentPanel.AncestorSnappableTo as IScantlingsObjectWithPathDefinition;

                if (snapUVObject == null || !set.Contains(snapUVObject))
                    remainingNodes.Add(node);
            }

            return remainingNodes;
        }

        #endregion

        #region Plates

        /// <summary>
        /// Tries each candidate panel in turn to map the plates onto that panel's plate topology
        /// with the axis and in-plane shift, collecting plate-panel-face triples. It then creates
        /// plates for the mapped faces and returns the panels touched. Null plates or no candidates
        /// leave the set empty.
        /// </summary>
        private static void CopyPlates(IEnumerable<Plate> plates, IEnumerable<Panel> possiblePanels, EnumCoordinate axis, GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Vector2D uvTranslationVector, out HashSet<Panel> affectedPanels)
        {
            affectedPanels = new HashSet<Panel>();

            if (plates == null)
                return;

            var possiblePanelsList = possiblePanels?.ToList();

            if (possiblePanelsList == null || possiblePanelsList.Count <= 0)
                return;

            var mappedPlates =
                new List<Tuple<Plate, Panel, Face>>();
            var platesWithoutPanels = plates.ToList();
            foreach (Panel panel in possiblePanelsList)
            {
                CreateGeneralPlatesHelper.TryMapPlateToPlateTopologyOfPanel(panel, platesWithoutPanels, axis, uvTranslationVector, mappedPlates);
            }

            CreateGeneralPlatesHelper.CreatePlatesForMappedFaces(mappedPlates, affectedPanels);
        }

        #endregion

        #region CopyTranslateAlongVector

        /// <summary>
        /// Scales the axis unit vector by the offset, so Y with 2.5 gives (0, 2.5, 0). Any other
        /// axis value uses Z.
        /// </summary>
        public static CopyTranslateAlongVectorInput GetCopyTranslateAlongVectorInput(EnumCoordinate coordinate, double offsetvalue)
        {
            Vector3D vector = coordinate switch
            {
                EnumCoordinate.X => Vector3D.UnitX,
                EnumCoordinate.Y => Vector3D.UnitY,
                EnumCoordinate.Z => Vector3D.UnitZ,
                _ => Vector3D.UnitZ
            };

            return new CopyTranslateAlongVectorInput(
                new LengthParameter(vector.X * offsetvalue),
                new LengthParameter(vector.Y * offsetvalue),
                new LengthParameter(vector.Z * offsetvalue));
        }

        /// <summary>
        /// Sorts panels by their first surface concept. Panels whose concept is a single-skin
        /// girder on the outer shell are grouped by their girder wizard properties object, and all
        /// others become regular panels. Panels with no concept, and girder panels whose properties
        /// are not girder wizard properties, appear in neither list. Null input gives empty lists.
        /// </summary>
        public static void SplitListIntoGirdersOnOuterShellAndOtherPanels(
            IEnumerable<Panel> panels,
            out List<Panel> regularPanels, 
            out List<GirderToCopy> girders)
        {
            regularPanels = new List<Panel>();
            var girderTemp = new Dictionary<ISingleSkinGirderWizardProperties, List<Panel>>();
            var panelsTemp = panels?.ToList() ?? new List<Panel>();

            foreach (var panel in panelsTemp)
            {
                var surfaceConcept = panel.GetSurfaceConceptsOnPanel().FirstOrDefault();

                if (surfaceConcept == null)
                    continue;

                if (surfaceConcept.IsSingleSkinGirderOnOuterShell())
                {
                    if (surfaceConcept.WizardProperties.Value is ISingleSkinGirderWizardProperties ssg)
                    {
                        if (girderTemp.TryGetValue(ssg, out var existing))
                        {
                            existing.Add(panel);
                        }
                        else
                        {
                            girderTemp.Add(ssg, new List<Panel> { panel });
                        }
                    }
                }
                else
                {
                    regularPanels.Add(panel);
                }
            }

            girders = girderTemp.Select(g => new GirderToCopy(g.Key, g.Value)).ToList();
        }

        /// <summary>
        /// Both loops run backwards so RemoveAt does not shift the items still to be checked.
        /// </summary>
        private static void RemoveScantlingsOnGirders(List<IScantlingsObjectWithPathDefinition> scantlingsObjectsList,
            List<Plate> platesToCopyList, List<ISingleSkinGirderWizardProperties> girdersToCopy)
        {
            for (int i = scantlingsObjectsList.Count - 1; i >= 0; i--)
            {
                if (IsOnGirder(scantlingsObjectsList[i].Panel, girdersToCopy))
                {
                    scantlingsObjectsList.RemoveAt(i);
                }
            }

            for (int i = platesToCopyList.Count - 1; i >= 0; i--)
            {
                if (IsOnGirder(platesToCopyList[i].Panel, girdersToCopy))
                {
                    platesToCopyList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// True when any surface concept on the panel has wizard properties equal to one of the
        /// girders; a null panel or girder list gives false.
        /// </summary>
        private static bool IsOnGirder(Panel panel, List<ISingleSkinGirderWizardProperties> girdersToCopy)
        {
            if (panel == null || girdersToCopy == null)
                return false;

            return panel.GetSurfaceConceptsOnPanel()
                .Any(s => girdersToCopy.Any(g => g == s.WizardProperties.Value));
        }

        #endregion
    }
}
