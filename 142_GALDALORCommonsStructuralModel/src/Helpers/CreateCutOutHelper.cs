/*
 * Creates openings (cutouts) in plate panels and keeps the panel's watertightness flags consistent
 * with them. Each creation entry point builds or copies the cutout's boundary curve and passes it
 * through PrepareCutOut, which checks placement and overlap and adds the curve to the panel's
 * plate topology; most entry points then run one of the UpdateWatertight overloads. Simplified
 * cutouts get a closed five-point cubic curve centred on a point derived from a reference segment,
 * node or stiffener; general cutouts build their own curve from a path. Watertight state lives on
 * surface concepts or, for general panel concepts, on the UV segments of the first general panel,
 * and is only written when it actually changes. RegenCutoutFaces later finds which reference faces
 * lie inside each cutout by following the topology edges on curves tagged with the cutout's name.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel.UndoRedo;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using LengthParameter = GALDALOR.Commons.Plugin.Service.Model.LengthParameter;
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using BoundingBox = GALDALOR.Commons.SurfaceGeometry.BoundingBox;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// Every member is static and there are no mutable fields, so all state lives on the panels,
    /// cutouts, surface concepts and topology objects passed in.
    /// </summary>
    public static class CreateCutOutHelper
    {
        /// <summary>
        /// Offset applied to the fixed tangent angles of the simplified cutout's curve points. Each
        /// point's in and out angles straddle a quarter-turn direction by plus and minus this
        /// value, for example 90.9 and 89.1 around 90 at the first point, so the two tangents at
        /// one point differ by twice the offset.
        /// </summary>
        private const double deltaAngle = 0.9;

        /// <summary>
        /// Adds a simplified opening positioned along a segment as one undoable step. Control runs
        /// from the script command string into an undo scope owned by the panel's
        /// StructuralPartModel ancestor. Cutout creation and PrepareCutOut run inside an
        /// initialization scope, followed by watertight syncing and an undo/redo action. The
        /// returned ResultItem is the one from PrepareCutOut; on error the undo scope is disposed
        /// without Complete being called.
        /// </summary>
        public static ResultItem AddSimplifiedCutout(Panel panel, UVSegment segment, LengthParameter breadth, LengthParameter referenceDistance, OpeningMode mode, UVNode nodeReference, Stiffener stiffenerReference, bool isCutoutWatertight = false)
        {
            // Data flow is suspended around the whole operation, including the undo scope, and
            // resumes when this outer using block is disposed on either return path.
            using(new SuspendDataFlowServiceScope())
            {
                var scopeOwner = panel.GetAncestor<StructuralPartModel>();
                ResultItem result;
                // The script text is built from the raw expressions rather than evaluated values,
                // so the recorded command repeats exactly what was entered for breadth and
                // distance.
                string scriptCommand = CreateCutoutCommandString(panel, segment, breadth.Expression, referenceDistance.Expression, mode, nodeReference, stiffenerReference);

                // The undo scope is taken from the part model, not the panel, and is labelled with
                // the script command.
                using (var scope = scopeOwner.BeginUndoScope(scriptCommand))
                {
                    SimplifiedCutout cutout;

                    // Creation and preparation run inside the initialization scope, which ends
                    // before the watertight update and the undo/redo action below.
                    using (new InitializationScope())
                    {
                        // Relations are refreshed only when the panel geometry has changed, before
                        // the reference segment, node and stiffener are used to build the curve in
                        // PrepareCutOut.
                        if (panel.HasPanelGeometryChanged())
                        {
                            panel.UpdateRelations();
                        }
                        // The name is "Opening" followed by the current cutout count, for example
                        // "Opening3" when the panel already holds three cutouts; the count is read
                        // before the creation call runs.
                        cutout = panel.CreateSimplifiedCutout("Opening" + panel.CutOuts.Count);
                        cutout.Parent = panel;
                        cutout.OpeningMode.Value = mode;
                        cutout.Breadth.Expression = breadth.Expression;
                        cutout.ReferenceSegment = segment;
                    cutout.ReferenceNode = nodeReference;
                        cutout.ReferenceStiffener = stiffenerReference;
                        cutout.DistanceFromReference.Expression = referenceDistance.Expression;
                    cutout.IsWaterTight = isCutoutWatertight;
                        // All three PrepareCutOut flags are on: a patch mesh is generated, the
                        // topology is rebuilt, and the cutout is removed from panel.CutOuts if its
                        // curve fails or it is misplaced or overlapping.
                        result = PrepareCutOut(panel, cutout, true, true, true);
                    }

                    if (result.Status == ResultStatus.Error)
                    {
                        return result;
                    }

                    // Runs only after success, when the cutout's boundary is part of the topology
                    // and the watertight logic can read its faces and bounding box.
                    UpdateWatertight(panel, cutout);

                    // The undo/redo action receives the original parameter objects, not just their
                    // expressions, together with the single successful result.
                    panel.CreateAddSimplifiedCutOutsUndoRedoAction(new List<ResultItem> { result }, segment, breadth, referenceDistance, mode, nodeReference, stiffenerReference);

                    // Complete is reached only on the success path; the early return above leaves
                    // the scope uncompleted.
                    scope.Complete();
                }

                return result;
            }
        }

        /// <summary>
        /// Sets the watertight flag on a batch of cutouts and resyncs every panel they belong to,
        /// all inside one undo scope taken from the first cutout's ParentPart. A null or empty list
        /// does nothing. The first cutout's part is used for the whole batch, both for the undo
        /// scope and for the change message.
        /// </summary>
        public static void SetWatertightOnCutouts(List<CutOut> cutouts, bool isWatertight)
        {
            if (cutouts == null || cutouts.Count == 0)
            {
                return;
            }

            using (var scope = cutouts[0].ParentPart.BeginUndoScope())
            {
                foreach (var cutout in cutouts)
                {
                    cutout.IsWaterTight = isWatertight;
                }

                // Distinct collapses cutouts on the same panel, so each panel's watertight state
                // is recomputed once from all of its cutouts rather than once per changed cutout.
                var affectedPanels = cutouts.Select(c => c.Parent).Distinct();
                foreach (var panel in affectedPanels)
                {
                    UpdateWatertight(panel);
                }

                scope.Complete();
            }

            // Publishing happens outside the undo scope, after it has been completed and disposed.
            cutouts[0].ParentPart.PublishMessageOnModelChanges();

        }

        /// <summary>
        /// Builds the script text recorded with the undo scope, for example
        /// PanelA.CreateOpening("Seg1", "0.5", "1.0", "SegmentCentered", "", ""); a null node or
        /// stiffener becomes an empty quoted string because null concatenates as an empty string.
        /// </summary>
        private static string CreateCutoutCommandString(Panel panel, UVSegment segment, string breadth, string referenceDistance, OpeningMode mode, UVNode nodeReference, Stiffener stiffenerReference)
        {
            return panel.ScriptableName + ".CreateOpening(\"" + segment.ScriptableName + "\", " + "\"" + breadth
                + "\", " + "\"" + referenceDistance + "\", " + "\"" + mode.ToString() + "\", " + "\"" + nodeReference?.ScriptableName + "\", " + "\"" + stiffenerReference?.ScriptableName + "\");";
        }

        /// <summary>
        /// Recomputes watertight state from all cutouts on the panel. A panel whose first general
        /// panel concept holds general panels gets its UV segment flags synced and, if any flag
        /// changed, its geometry rebuilt. Any other panel falls back to its first surface concept,
        /// which may be null and is then ignored by the list overload.
        /// </summary>
        public static void UpdateWatertight(Panel panel)
        {
            var geoPanel = panel.GetGeneralPanelConceptsOnPanel().FirstOrDefault();
            if (geoPanel == null || !geoPanel.GeneralPanels.Any())
            {
                UpdateWatertight(panel.GetSurfaceConceptsOnPanel()?.FirstOrDefault(), panel.CutOuts.ToList());
            }
            else
            {
                // The geometry rebuild is skipped when no segment flag changed.
                if (DidUpdateWatertight(geoPanel, panel.CutOuts.ToList()))
                {
                    geoPanel.BuildGeometryWithoutModifyNow(GeometryAsyncService.Service);
                }
            }
        }


        // If a cutout is not watertight, set the plane to be nonwatertight as well
        private static void UpdateWatertight(SurfaceConceptBase surfaceConcept, CutOut cutout)
        {
            // Handles one newly added cutout and only ever lowers watertightness: a watertight
            // cutout returns straight away, so this overload never marks a surface watertight,
            // unlike the list overload below.
            if (surfaceConcept == null || cutout == null)
            {
                return;
            }

            if (cutout.IsWaterTight)
            {
                return;
            }

            // On a combined surface only the subsurfaces this cutout lies on are lowered, then the
            // combined surface itself, so unaffected subsurfaces keep their flags.
            if (surfaceConcept.IsCombined())
            {
                // if new cutout is not watertight, set affected subsurfaces and the combined
                // surface to be not watertight as well
                if (!cutout.IsWaterTight)
                {
                    foreach (var subSurface in GetSubSurfacesOnCutout(cutout))
                    {
                        SetNonWaterTight(subSurface);
                    }

                    SetNonWaterTight(surfaceConcept);
                }
            }
            else
            {
                if (!cutout.IsWaterTight)
                {
                    SetNonWaterTight(surfaceConcept);
                }
            }
        }

        /// <summary>
        /// Recomputes watertight state from the full cutout list, so it can raise flags as well as
        /// lower them. For a plain surface, one non-watertight cutout makes it non-watertight,
        /// otherwise it becomes watertight. For a combined surface each subsurface is judged only
        /// by the cutouts lying on it, and the combined surface by its subsurfaces. A null surface,
        /// null list or empty list changes nothing.
        /// </summary>
        private static void UpdateWatertight(SurfaceConceptBase surfaceConcept, List<CutOut> cutouts)
        {
            if (surfaceConcept == null || cutouts == null || !cutouts.Any())
            {
                return;
            }

            List<SurfaceConceptBase> subSurfaces;
            if (surfaceConcept.IsCombined(out subSurfaces))
            {
                // Groups cutouts by the subsurface they lie on; a cutout spanning two subsurfaces
                // appears in both lists. Example: cutout A (watertight) and cutout B (not
                // watertight) both on subsurface S1 give S1 -> [A, B], and S1 is marked
                // non-watertight.
                Dictionary<SurfaceConceptBase, List<CutOut>> surfaceCutoutDictionary = new Dictionary<SurfaceConceptBase, List<CutOut>>();

                foreach (var c in cutouts)
                {
                    foreach (var surfOnCutout in GetSubSurfacesOnCutout(c))
                    {
                        if (surfOnCutout != null)
                        {
                            List<CutOut> cList;
                            if (surfaceCutoutDictionary.TryGetValue(surfOnCutout, out cList))
                            {
                                cList.Add(c);
                            }
                            else
                            {
                                surfaceCutoutDictionary.Add(surfOnCutout, new List<CutOut>() { c });
                            }
                        }
                    }
                }

                foreach (var kvp in surfaceCutoutDictionary)
                {
                    if (kvp.Value.Any((c) => !c.IsWaterTight))
                    {
                        SetNonWaterTight(kvp.Key);
                        continue;
                    }
                    // Every list in the dictionary holds at least one cutout, so a subsurface
                    // reaching this point has only watertight cutouts and is raised to watertight.
                    if (kvp.Value.Any())
                    {
                        SetWaterTight(kvp.Key);
                    }
                }

                // The final state of the combined surface comes from the check below, which reads
                // all subsurfaces, including ones with no cutouts. For example, if S1 keeps a
                // non-watertight flag, the combined surface ends non-watertight even when every
                // cutout on S2 is watertight.
                if (cutouts.Any((c) => !c.IsWaterTight))
                {
                    SetNonWaterTight(surfaceConcept);
                }

                // if all subsurface are watertight, set the combined surface to be watertight as well
                if (subSurfaces.All((s) => s.IsWaterTight.Value))
                {
                    SetWaterTight(surfaceConcept);
                }
                else
                {
                    SetNonWaterTight(surfaceConcept);
                }
            }
            else
            {
                if (cutouts.Any((c) => !c.IsWaterTight))
                {
                    SetNonWaterTight(surfaceConcept);
                }
                else
                {
                    if (cutouts.Any())
                    {
                        SetWaterTight(surfaceConcept);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the distinct subsurface concepts a cutout lies on. The cutout's own Faces are
        /// used when there are any; otherwise the single reference face whose internal boundary
        /// carries the cutout's curve name. Callers that build the dictionary skip null entries.
        /// </summary>
        private static List<SurfaceConceptBase> GetSubSurfacesOnCutout(CutOut cutout)
        {
            var panel = cutout.Panel;

            return (cutout.Faces?.Count > 0 ? cutout.Faces : GetRefFaceWithCutoutAsInnerBoundary(cutout))
                .Select(f => Utilities.GetSubSurfaceConcept(panel, panel.PlateTopology, new List<RefFace>() { f }))
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Scans the plate topology for the first reference face that has a face whose internal
        /// boundary curve name equals the cutout's boundary name; this covers cutouts whose Faces
        /// list is still empty. It returns an empty list when nothing matches, so callers get no
        /// subsurfaces.
        /// </summary>
        private static List<RefFace> GetRefFaceWithCutoutAsInnerBoundary(CutOut cutout)
        {
            foreach (var refFace in cutout.Panel.PlateTopology.Faces)
            {
                if (refFace.Faces.Any((face) => face.InternalBoundaries?.Count > 0 && face.InternalBoundaries.Any((ib) => ib.CurveName == cutout.InternalBoundary.Name)))
                {
                    return new List<RefFace>() { refFace };
                }
            }

            return new List<RefFace>();
        }

        /// <summary>
        /// Raises a surface concept to watertight by writing both the concept parameter and the
        /// underlying surface flag so the two stay in step. It returns early when the concept is
        /// null or already watertight, so repeated calls cause no writes; data flow is suspended
        /// during the two writes.
        /// </summary>
        private static void SetWaterTight(SurfaceConceptBase surfaceConcept)
        {
            if (surfaceConcept == null || surfaceConcept.IsWaterTight.Value)
            {
                return;
            }

            using (new SuspendDataFlowServiceScope())
            {
                surfaceConcept.IsWaterTight.Value = true;
                surfaceConcept.Surface.IsWaterTight = true;
            }
        }

        /// <summary>
        /// Mirror of SetWaterTight that lowers both flags; it does nothing for null or for a
        /// concept that is already non-watertight.
        /// </summary>
        private static void SetNonWaterTight(SurfaceConceptBase surfaceConcept)
        {
            if (surfaceConcept == null || !surfaceConcept.IsWaterTight.Value)
            {
                return;
            }

            using (new SuspendDataFlowServiceScope())
            {
                surfaceConcept.IsWaterTight.Value = false;
                surfaceConcept.Surface.IsWaterTight = false;
            }
        }

        // When directly adding watertight cutout to plane without any cutouts on the plane, we need to
        // set the plane watertight flag to true
        // If a cutout is not watertight, set the plane to be nonwatertight as well
        private static void UpdateWatertight(GeneralPanel3DBase geoPanel, CutOut cutOut)
        {
            // Wraps the single cutout in a list so the segment sync sees only this cutout;
            // segments it does not touch keep their flags, and geometry is rebuilt only when some
            // segment changed.
            if (DidUpdateWatertight(geoPanel, new List<CutOut>() { cutOut }))
            {
                geoPanel.BuildGeometryWithoutModifyNow(GeometryAsyncService.Service);
            }
        }

        // When directly adding watertight cutout to plane without any cutouts on the plane, we need to
        // set the plane watertight flag to true
        // If a cutout is not watertight, set the plane to be nonwatertight as well
        private static void UpdateWatertight(Panel panel, CutOut cutOut)
        {
            // Only the first surface concept on the panel is considered. When it is a general
            // panel concept the segment-based path is used; otherwise the surface-concept path
            // runs, which may receive null and then does nothing.
            var surfaceConcept = panel.GetSurfaceConceptsOnPanel().FirstOrDefault();
            var geoPanel = surfaceConcept as GeneralPanel3DBase;
            if (geoPanel != null)
            {
                UpdateWatertight(geoPanel, cutOut);
                return;
            }

            UpdateWatertight(surfaceConcept, cutOut);
        }

        // Returns if there's any update on geoPanel
        private static bool DidUpdateWatertight(GeneralPanel3DBase geoPanel, List<CutOut> cutOuts)
        {
            // Without general panels there are no UV segments to update, so nothing changes and
            // false is returned.
            if (geoPanel == null || !geoPanel.GeneralPanels.Any())
            {
                return false;
            }

            using (new SuspendDataFlowServiceScope(true))
            {
                // Only the first general panel's UV segments are examined; other general panels in
                // the concept are not touched here.
                var bottomGeneralPanel = geoPanel.GeneralPanels[0];

                bool ret = false;
                // Each segment touched by a cutout takes that cutout's watertightness through
                // IsWaterTightGUIExpression, but only when it differs from the current value.
                // Example: a segment with IsWaterTight true under a non-watertight cutout is set
                // false and ret becomes true; a segment that already matches is left alone and
                // does not trigger a rebuild.
                foreach (var segment in bottomGeneralPanel.UVSegments)
                {
                    bool segmentIsWaterTight;
                    if (!IsCutoutOnSegment(segment, cutOuts, out segmentIsWaterTight))
                    {
                        continue;
                    }

                    if (!segmentIsWaterTight && segment.IsWaterTight.Value == true)
                    {
                        segment.IsWaterTightGUIExpression = false;
                        ret = true;
                    }
                    else if (segmentIsWaterTight && segment.IsWaterTight.Value == false)
                    {
                        segment.IsWaterTightGUIExpression = true;
                        ret = true;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Reports whether any cutout's extent falls within the segment's face bounding box, within
        /// the plate-seam snap tolerance, and which watertightness the segment should take.
        /// Non-watertight cutouts are checked first, so a segment touched by both a watertight and
        /// a non-watertight cutout becomes non-watertight. With no matching cutout it returns false
        /// with the out value true, which the caller ignores.
        /// </summary>
        private static bool IsCutoutOnSegment(UVSegment segment, ICollection<CutOut> allCutoutsOnPanel, out bool waterTight)
        {
            foreach (var co in allCutoutsOnPanel.Where(c => !c.IsWaterTight))
            {
                // The extent is the boundary's box widened by every face assigned to the cutout,
                // so the segment test covers the faces as well as the curve.
                var boundingBox = co.InternalBoundary.BoundingBox;
                foreach (var refFace in co.Faces)
                {
                    boundingBox.Update(refFace.GetBoundingBox());
                }
                if (segment.BoundingBoxSegmentFace.IncludesGentle(boundingBox, Tolerance.SnapPlateSeam))
                {
                    waterTight = false;
                    return true;
                }
            }

            foreach (var co in allCutoutsOnPanel.Where(c => c.IsWaterTight))
            {
                var boundingBox = co.InternalBoundary.BoundingBox;
                foreach (var refFace in co.Faces)
                {
                    boundingBox.Update(refFace.GetBoundingBox());
                }
                if (segment.BoundingBoxSegmentFace.IncludesGentle(boundingBox, Tolerance.SnapPlateSeam))
                {
                    waterTight = true;
                    return true;
                }
            }

            waterTight = true;
            return false;
        }

        /// <summary>
        /// Builds a general cutout whose path is a curve through the given points, inside an
        /// initialization scope. Points are added in list order as non-relational points, and
        /// naming follows GetSuggestedGeneralCutoutName. The cutout is not prepared or added to the
        /// topology here.
        /// </summary>
        public static GeneralCutOut CreateGeneralCutOutConcept(Panel panel, List<CurvePoint>  curvePoints, string cutoutName = null)
        {
            using (new InitializationScope())
            {
                GeneralCutOut cutOut = CreateGeneralCutOutConcept(panel, cutoutName);

                CurvePath function = cutOut.CreatePath<CurvePath>();

                cutOut.Path = function;

                foreach (var curvePoint in curvePoints)
                {
                    function.CreateNonRelationalCurvePoint(curvePoint);
                }

                return cutOut;
            }
        }

        /// <summary>
        /// Creates a general cutout with no path yet; its name and suffix flag come from
        /// GetSuggestedGeneralCutoutName, and the caller must assign the path.
        /// </summary>
        public static GeneralCutOut CreateGeneralCutOutConcept(Panel panel, string cutoutName = null)
        {
            bool needToAddSuffix;
            string name = GetSuggestedGeneralCutoutName(panel, out needToAddSuffix, cutoutName);

            GeneralCutOut cutOut = panel.CreateGeneralCutOut(name, needToAddSuffix);
            return cutOut;
        }

        /// <summary>
        /// Creates a general cutout whose path is a closed-loop template placed by a reference
        /// point type, U and V insert coordinates, U and V offsets and a rotation in degrees. The
        /// cutout itself is created outside the initialization scope, and only the path setup runs
        /// inside it.
        /// </summary>
        private static GeneralCutOut CreateGeneralCutOutConcept(Panel panel, OpeningTemplate template, OpeningReferencePointTypes referenceType, LengthParameter referenceU, LengthParameter referenceV,
            LengthParameter offsetU, LengthParameter offsetV, double rotation)
        {
            GeneralCutOut cutOut = CreateGeneralCutOutConcept(panel);

            using (new InitializationScope())
            {
                ClosedLoopTemplateAndReferencePointPath function = new ClosedLoopTemplateAndReferencePointPath();
                function.SetShape(template);
                function.ReferencePointType = referenceType;
                function.InsertPointU = referenceU;
                function.InsertPointV = referenceV;
                function.OffsetU = offsetU;
                function.OffsetV = offsetV;
                function.RotationInDegrees = rotation;

                cutOut.Path = function;
            }

            return cutOut;
        }

        /// <summary>
        /// Chooses the cutout name. For cross-section parts the suffix flag is set, and the given
        /// name or a generated "Opening_n" name is returned unchanged. For other parts the flag is
        /// cleared and a given name gets the panel name appended, for example "Hatch" on panel "P1"
        /// becomes "Hatch_P1"; a blank or null name falls back to the utility's suggestion.
        /// </summary>
        private static string GetSuggestedGeneralCutoutName(Panel panel, out bool needToAddSuffix,  string cutoutName = null)
        {
            if (panel.StructuralPart is ICrossSectionPart)
            {
                needToAddSuffix = true;

                if(!string.IsNullOrWhiteSpace(cutoutName))
                {
                    return cutoutName;
                }

                return CreateCutOutName(panel, typeof(GeneralCutOut));
            }

            needToAddSuffix = false;

            if (!string.IsNullOrWhiteSpace(cutoutName))
            {
                return cutoutName + "_" + panel.Name;
            }

           return Utilities.GetSuggestedCutoutScriptableName(panel, null);
        }

        /// <summary>
        /// Creates a general cutout from curve points and prepares it with PrepareCutOut's default
        /// flags, all inside one initialization scope. Unlike the template and UV variants, it
        /// neither maps faces to concepts nor updates watertightness nor opens an undo scope. Any
        /// exception is logged and turned into an error result that names the cutout if it was
        /// created.
        /// </summary>
        public static ResultItem CreateGeneralCutOut(Panel panel, List<CurvePoint> curvePoints)
        {
            GeneralCutOut cutOut = null;
            try
            {
                using (new InitializationScope())
                {
                    if (panel.HasPanelGeometryChanged())
                    {
                        panel.UpdateRelations();
                    }

                    cutOut = CreateGeneralCutOutConcept(panel, curvePoints);

                    ResultItem result = PrepareCutOut(panel, cutOut);

                    return result;
                }
            }
            catch (Exception e)
            {
                LogService.Error("Failed to add cutout" + cutOut?.Name, e);

                return new ResultItem
                {
                    Message = "Failed to add cutout" + cutOut?.Name,
                    Status = ResultStatus.Error
                };
            }
        }

        /// <summary>
        /// Creates a general cutout by copying an existing UV path onto it. It then prepares the
        /// cutout, maps faces to concepts, syncs watertightness and notifies the panel without
        /// rebuilding topology. The name is generated from the count of "Opening"-prefixed cutouts,
        /// with the suffix flag set. Exceptions anywhere are logged and returned as an error
        /// result.
        /// </summary>
        public static ResultItem CreateGeneralUVCutOut(Panel panel, GeneralUVPath path)
        {
            GeneralCutOut cutOut = null;
            try
            {
                using (new InitializationScope())
                {
                    if (panel.HasPanelGeometryChanged())
                    {
                        panel.UpdateRelations();
                    }

                    using (new InitializationScope())
                    {
                        var cutOutName = CreateCutOutName(panel, typeof(GeneralCutOut));
                        cutOut = panel.CreateGeneralCutOut(cutOutName, true);

                        path.CreatePathCopy(cutOut, null, null);
                    }

                    var result = PrepareCutOut(panel, cutOut);

                    // Faces are mapped to concepts before the watertight update, which reads the
                    // cutout's faces and the subsurface concepts on them.
                    panel.MapFacesToConcepts(new List<ResultItem>());
                    UpdateWatertight(panel, cutOut);

                    panel.NotifyUpdatedWithoutBuildingTopology();

                    return result;
                }
            }
            catch (Exception e)
            {
                LogService.Error("Failed to add cutout" + cutOut?.Name, e);

                return new ResultItem
                {
                    Message = "Failed to add cutout" + cutOut?.Name,
                    Status = ResultStatus.Error
                };
            }
        }

        /// <summary>
        /// Creates a template-shaped general cutout as one undoable scantlings change. Relations
        /// are refreshed in their own initialization scope before the undo scope opens. Inside the
        /// undo scope the cutout is built and prepared and its faces mapped. Only a Completed
        /// result goes on to watertight sync, notifications and patch meshing before the scope is
        /// completed; any other status returns early with the scope uncompleted.
        /// </summary>
        public static ResultItem CreateGeneralTemplate(Panel panel, OpeningTemplate template, OpeningReferencePointTypes referenceType, LengthParameter referenceU, LengthParameter referenceV,
           LengthParameter offsetU, LengthParameter offsetV, double rotation)
        {
            GeneralCutOut cutOut = null;
            try
            {
                using (new InitializationScope())
                {
                    if (panel.HasPanelGeometryChanged())
                    {
                        panel.UpdateRelations();
                    }
                }

                using (var undoScope = GetUndoScope(panel, template, referenceType, referenceU, referenceV, offsetU, offsetV, rotation))
                {
                    cutOut = CreateGeneralCutOutConcept(panel, template, referenceType, referenceU, referenceV, offsetU, offsetV, rotation);

                    ResultItem result = PrepareCutOut(panel, cutOut);

                    panel.MapFacesToConcepts(new List<ResultItem>());
                    // Face mapping has already run even for a failed result; the status check
                    // guards only the later steps.
                    if (result.Status != ResultStatus.Completed)
                    {
                        return result;
                    }

                    UpdateWatertight(panel, cutOut);

                    panel.NotifyStructurePropertiesChanged();
                    panel.NotifyUpdatedWithoutBuildingTopology();

                    // The patch mesh is generated again here, after the notifications, in addition
                    // to the one PrepareCutOut produced with its default flags.
                    Utilities.GeneratePatchMesh(panel, panel.PlateTopology);

                    undoScope.Complete();
                    return result;
                }
            }
            catch (Exception e)
            {
                LogService.Error("Failed to add cutout" + cutOut?.Name, e);

                return new ResultItem
                {
                    Message = "Failed to add cutout" + cutOut?.Name,
                    Status = ResultStatus.Error
                };
            }
        }

        /// <summary>
        /// Opens a scantlings undo scope limited to plates, with the BuildTopology update type,
        /// labelled by the CreateOpening script command for these inputs.
        /// </summary>
        private static ScantlingsUndoTransactionScope GetUndoScope(Panel panel, OpeningTemplate template, OpeningReferencePointTypes referenceType, LengthParameter referenceU, LengthParameter referenceV,
            LengthParameter offsetU, LengthParameter offsetV, double rotation)
        {
            var scriptCommand = GetCutoutScriptCommand(panel, template, referenceType, referenceU, referenceV, offsetU, offsetV, rotation);
            return panel.BeginScantlingsUndoScope(scriptCommand, ScantlingsChange.PlatesOnly, PanelUpdateTypeInUndoTransaction.BuildTopology);
        }

        /// <summary>
        /// Builds the CreateOpening script command from the panel's script input object, the
        /// template's mName and the placement parameters, in the same order as the template
        /// creation arguments.
        /// </summary>
        private static string GetCutoutScriptCommand(Panel panel, OpeningTemplate template, OpeningReferencePointTypes referenceType, LengthParameter referenceU, LengthParameter referenceV,
            LengthParameter offsetU, LengthParameter offsetV, double rotation)
        {
            return GeometryScriptCommandsBase.GetScriptCommand("CreateOpening", null,
                Utilities.GetPanelObjectForScriptCommandInput(panel), template.mName, referenceType, referenceU, referenceV, offsetU, offsetV, rotation);
        }

        /// <summary>
        /// Tests a cutout against a given list without adding anything to the topology. Its curve
        /// is built first if missing, and if that fails the method answers false, so a cutout
        /// without a usable curve is reported as not overlapping. No panel is passed and the error
        /// result is discarded.
        /// </summary>
        public static bool IsOverlappingExisting(CutOut newCutout, List<CutOut> existingCutouts)
        {
            var curveResult = CreateCutOutCurveIfNeeded(newCutout.Panel, newCutout);
            if (curveResult.Status == ResultStatus.Error)
            {
                return false;
            }

            ResultItem errorResult;
            return IsCutoutOverlappingExisting(null, newCutout, existingCutouts, out errorResult);
        }

        /// <summary>
        /// Checks a cutout and inserts its boundary into the panel's plate topology in a fixed
        /// order: make sure a curve exists, check that it lies inside the panel and on its plane,
        /// check that it does not overlap other cutouts, tag the curve with the cutout's seam name,
        /// then split the topology. Only the curve, placement and overlap failures honour
        /// deleteFailing; topology failures return an error with the cutout still in panel.CutOuts.
        /// Patch meshing needs both createPlanePatchMesh and rebuildGeometry.
        /// </summary>
        public static ResultItem PrepareCutOut(Panel panel, CutOut cutOut, bool createPlanePatchMesh = true, bool deleteFailing = true, bool rebuildGeometry = true)
        {
            var creatingCurveResult = CreateCutOutCurveIfNeeded(panel, cutOut);
            if (creatingCurveResult.Status == ResultStatus.Error)
            {
                if (deleteFailing)
                {
                    panel.CutOuts.Remove(cutOut);
                }

                GetDetailedErrorMessage(panel, creatingCurveResult.Message);
                return creatingCurveResult;
            }

            ResultItem errorResult;
            bool doProjection;
            if (!IsCutoutInsidePanelAndPlane(panel, cutOut, out errorResult, out doProjection)
                || IsCutoutOverlappingExisting(panel, cutOut, out errorResult))
            {
                if (deleteFailing)
                {
                    panel.CutOuts.Remove(cutOut);
                }
                return errorResult;
            }

            // The seam name is added before the topology split; RegenCutoutFaces later selects
            // curve references by their seam names.
            cutOut.InternalBoundary.SeamNames.Add(cutOut.GetSeamName());
            cutOut.Parent = panel; // needed for surface mapping


            try
            {
                // Simplified cutouts go straight to TryAddCurveAndSplit; general cutouts may first
                // be projected onto the panel and then use TryAddCurveAndEvaluateSplit.
                if (cutOut is SimplifiedCutout)
                {
                    bool doNotSplit = cutOut is SimplifiedCutout;
                    // Simplified cutouts are always disconnected and always elliptical - no need for this
                    if (!panel.PlateTopology.TryAddCurveAndSplit(cutOut.InternalBoundary, rebuildGeometry, false))
                    {
                        return new ResultItem()
                        {
                            Status = ResultStatus.Error,
                            ObjectCreated = cutOut,
                            Message = GetDetailedErrorMessage(panel, "Cut out was not added to the topology. Check input.")
                        };
                    }
                }
                else
                {
                    // Projection runs only when IsCutoutInsidePanelAndPlane found a projection
                    // plane on the curve but matched it to no panel plane.
                    if (doProjection && !panel.ProjectCurveToPanel(cutOut.InternalBoundary))
                    {
                        string message = "Cut out is not placed inside panel. Check input.";

                        return new ResultItem()
                        {
                            Status = ResultStatus.Error,
                            Message = GetDetailedErrorMessage(panel, message)
                        };
                    }

                    if (!panel.PlateTopology.TryAddCurveAndEvaluateSplit(cutOut.InternalBoundary, rebuildGeometry, false))
                    {
                        return new ResultItem()
                        {
                            Status = ResultStatus.Error,
                            ObjectCreated = cutOut,
                            Message = GetDetailedErrorMessage(panel, "Cut out was not added to the topology. Check input.")
                        };
                    }
                }

                if (createPlanePatchMesh && rebuildGeometry)
                {
                    Utilities.GeneratePatchMesh(panel, panel.PlateTopology);
                }
            }
            catch(Exception e)
            {
                return new ResultItem()
                {
                    Status = ResultStatus.Error,
                    Message = GetDetailedErrorMessage(panel, "Error occured while adding cut out to the topology: " + e.Message)
                };
            }

            return new ResultItem()
            {
                Status = ResultStatus.Completed,
                Message = "Cut out prepared successfully.",
                ObjectCreated = cutOut
            };
        }

        /// <summary>
        /// Reports the first existing cutout that collides with the new one. The new cutout itself
        /// and cutouts without a boundary are skipped; this matters because the list usually comes
        /// from panel.CutOuts, which already holds the new cutout. A bounding-box overlap test
        /// filters candidates. When the two boxes are equal the boundaries are also tested for
        /// equality, so an identical copy placed on top of another cutout is caught even if the
        /// curves are not reported as crossing.
        /// </summary>
        private static bool IsCutoutOverlappingExisting(Panel panel, CutOut cutOut, List<CutOut> existing, out ResultItem errorResult)
        {
            bool equal;
            foreach (var co in existing)
            {
                if (co == cutOut || co.InternalBoundary == null)
                {
                    continue;
                }

                if (!AreBoundingBoxesOverlapping(co, cutOut, out equal))
                {
                    continue;
                }

                if ((!equal && AreInternalBoundariesIntersecting(cutOut, co)) ||
                   (equal && (AreInternalBoundariesEqual(cutOut, co) || AreInternalBoundariesIntersecting(cutOut, co))))
                {
                    errorResult = new ResultItem()
                    {
                        Status = ResultStatus.Error,
                        Message = GetDetailedErrorMessage(panel, "Cut out is placed on other cutout within the same panel: " + co.Name)
                    };

                    return true;
                }
            }

            errorResult = null;
            return false;
        }

        /// <summary>
        /// Works on a snapshot list of the panel's cutouts taken by ToList.
        /// </summary>
        private static bool IsCutoutOverlappingExisting(Panel panel, CutOut cutOut, out ResultItem errorResult)
        {
            var existing = panel.CutOuts.ToList();
            return IsCutoutOverlappingExisting(panel, cutOut, existing, out errorResult);
        }

        /// <summary>
        /// Builds the boundary curve only when the cutout has none or it has no points. In that
        /// case it replaces the curve with a new empty one named after the cutout's scriptable name
        /// plus "_Curve". An existing curve with points is kept as it is and counts as success.
        /// </summary>
        private static ResultItem CreateCutOutCurveIfNeeded(Panel panel, CutOut cutOut)
        {
            if (cutOut.InternalBoundary?.CurvePoints == null || cutOut.InternalBoundary.CurvePoints.Count == 0)
            {
                cutOut.InternalBoundary = new Commons.SurfaceGeometry.Curve { Name = cutOut.ScriptableName + "_Curve" };
                return CreateCutOutCurve(panel, cutOut);
            }

            return new ResultItem() { Status = ResultStatus.Completed };
        }

        /// <summary>
        /// Overlap is tested with Tolerance.Snap and, only for overlapping boxes, equality with
        /// Tolerance.Snap1D; equal is false whenever the boxes do not overlap.
        /// </summary>
        private static bool AreBoundingBoxesOverlapping(CutOut co, CutOut cutOut, out bool equal)
        {
            var boundingBox1 = co.InternalBoundary.BoundingBoxGet();
            var boundingBox2 = cutOut.InternalBoundary.BoundingBoxGet();

            if (boundingBox1.IsOverlapping(boundingBox2, Tolerance.Snap))
            {
                equal = boundingBox1.IsEqualTo(boundingBox2, Tolerance.Snap1D);
                return true;
            }

            equal = false;
            return false;
        }

        /// <summary>
        /// Two boundaries collide when the curves cross, meaning the intersection result is
        /// non-null, or when stretches of them run along each other within the plate-seam snap
        /// tolerance.
        /// </summary>
        private static bool AreInternalBoundariesIntersecting(CutOut cutOut, CutOut co)
        {
            var t = co.InternalBoundary.IntersectCurveCurve(cutOut.InternalBoundary);
            if (t != null)
            {
                return true;
            }

            List<Tuple<Point3D, Point3D>> parallelSegments;
            bool sameParamDirection;
            double lengthOfOverlap;
            return co.InternalBoundary.IsOverlapping(cutOut.InternalBoundary, Tolerance.SnapPlateSeam, Tolerance.SnapPlateSeam, out parallelSegments, out sameParamDirection, out lengthOfOverlap);
        }

        private static bool AreInternalBoundariesEqual(CutOut cutOut, CutOut co)
        {
            return co.InternalBoundary.IsEqualTo(cutOut.InternalBoundary, Tolerance.SnapPlateSeam);
        }

        /// <summary>
        /// Appends the utility's panel-name text to the message, so error messages built here
        /// identify the panel involved.
        /// </summary>
        private static string GetDetailedErrorMessage(Panel panel, string error)
        {
            return error + Utilities.GeneratePanelNameForErrorMessages(panel);
        }

        /// <summary>
        /// Recomputes the faces inside each cutout whose validity is not Error and flags them as
        /// cut cutout faces. The middle point is set first because GetAllFaces uses it to choose
        /// among candidate faces.
        /// </summary>
        public static void RegenCutoutFaces(Panel panel)
        {
            var validCutouts = panel.CutOuts.Where(co => co.Validity != EnumValidation.Error);
            foreach (var cutout in validCutouts)
            {
                SetMiddlePoint(cutout);
                cutout.Faces = GetCutOutFaces(panel, cutout);

                foreach (var face in cutout.Faces)
                {
                    face.IsCutCutoutFace = true;
                }
            }
        }

        /// <summary>
        /// Collects the topology edges that lie on curve references tagged with the cutout's
        /// scriptable name, across all surfaces of the plate geometry, then resolves them to faces.
        /// With no such edges the cutout gets an empty face list.
        /// </summary>
        private static List<RefFace> GetCutOutFaces(Panel panel, CutOut cutout)
        {
            var cutoutCurvesFound = new List<CurveReference>();
            var resultFaces = new List<RefFace>();
            var edgesFound = new List<Edge>();

            foreach (var surface in panel.PlateTopology.GeometryPart.Surfaces)
            {
                cutoutCurvesFound.AddRange(GetCutoutCurveReferences(cutout, surface));
                edgesFound.AddRange(cutoutCurvesFound.SelectMany(curve => curve.Edges).ToList());
            }

            if (edgesFound.Count > 0)
            {
                resultFaces = GetAllFaces(panel.PlateTopology.Faces, edgesFound, cutout.MiddlePoint);
            }
            return resultFaces;
        }

        /// <summary>
        /// A null cutout or surface yields an empty list; otherwise the result is a lazy sequence
        /// that reads the surface's curve references when it is enumerated.
        /// </summary>
        private static IEnumerable<CurveReference> GetCutoutCurveReferences(CutOut cutout, Surface surfaceInPlateTopology)
        {
            if(cutout == null || surfaceInPlateTopology == null)
            {
                return new List<CurveReference>();
            }

            return surfaceInPlateTopology.CurveReferences.Where(crv=> crv.Curve.SeamNames.Contains(cutout.ScriptableName));
        }

        /// <summary>
        /// Selects the reference faces that form the inside of a cutout from the faces that border
        /// its edges. For each edge it gathers the bordering reference faces where the edge is
        /// shared or is a single-faced interior edge. An edge found on only one face while having
        /// two faces is skipped. A single-faced interior edge adds its face together with a
        /// neighbour across a shared boundary edge, but only if that neighbour also touches a
        /// shared cutout edge. Otherwise the candidate nearest the cutout middle point is kept, and
        /// the rest go into tempFound so they are never added later.
        /// </summary>
        private static List<RefFace> GetAllFaces(List<RefFace> allRefFaces, IEnumerable<Edge> edgesToFind, Point3D middlePoint)
        {
            var result = new List<RefFace>();
            var tempFound = new List<RefFace>();
            var cutoutEdges = new List<Edge>(edgesToFind);

            foreach (var edgeToFind in cutoutEdges)
            {
                var resultingCurveFaces = new List<RefFace>();

                foreach (var refFace in allRefFaces)
                {
                    foreach (var face in refFace.Faces)
                    {
                        foreach (var edge in face.Edges)
                        {
                            if (edge == edgeToFind)
                            {
                                // A single-faced edge counts only when its curve reference is not
                                // on the boundary; edges with two or more faces always count.
                                if (edge.NumberOfFaces > 1 ||
                                    (edge.NumberOfFaces == 1 && !edge.CurveReference.OnBoundary))
                                {
                                    resultingCurveFaces.Add(refFace);
                                }
                            }
                        }
                    }
                }

                if (resultingCurveFaces.Count == 1 && edgeToFind.NumberOfFaces == 2)
                {
                    continue;
                }

                if (edgeToFind.NumberOfFaces == 1 && resultingCurveFaces.Count == 1 && !edgeToFind.CurveReference.OnBoundary)
                {
                    var res = resultingCurveFaces[0];

                    foreach (var face in res.Faces)
                    {
                        foreach (var edge in face.Edges.Where(e => e != edgeToFind && e.NumberOfFaces == 2 && e.CurveReference.OnBoundary))
                        {
                            var otherFace = edge.Faces.FirstOrDefault(f => f != face);
                            if (otherFace != null)
                            {
                                if (otherFace.Edges.Any(e => e.NumberOfFaces > 1 && cutoutEdges.Contains(e)))
                                {
                                    if (!result.Contains(otherFace.RefFace))
                                    {
                                        result.Add(otherFace.RefFace);
                                    }
                                    if (!result.Contains(res))
                                    {
                                        result.Add(res);
                                    }
                                }
                            }
                        }
                    }
                    continue;
                }

                // If any candidate for this edge is already in the result, the edge adds nothing
                // more.
                bool alreadyFound = false;
                foreach (var face in resultingCurveFaces)
                {
                    if (result.Contains(face))
                    {
                        alreadyFound = true;
                    }
                }
                if (!alreadyFound)
                {
                    // Example: an edge bordered by faces A and B, with A's box centre 0.2 from the
                    // cutout middle and B's 0.9, keeps A and puts B in tempFound, so a later edge
                    // cannot add B.
                    var refFace = CheckMidPoint(resultingCurveFaces, middlePoint);
                    if (refFace != null && !result.Contains(refFace) && !tempFound.Contains(refFace))
                    {
                        result.Add(refFace);
                    }
                    tempFound.AddRange(resultingCurveFaces.Where(f => f != refFace));
                }
            }

            return result;
        }


        /// <summary>
        /// Returns the sole candidate directly; otherwise the candidate whose bounding-box centre
        /// is nearest the middle point, with ties going to the earlier one because the comparison
        /// is strict. An empty list returns null.
        /// </summary>
        private static RefFace CheckMidPoint(List<RefFace> candidates, Point3D middlePoint)
        {
            if (candidates.Count == 1)
            {
                return candidates[0];
            }

            double closestDistance = double.MaxValue;
            RefFace closestFace = null;

            foreach (var cand in candidates)
            {
                var currDistance = (GetMiddlePoint(cand.GetBoundingBox()) - middlePoint).Length;
                if (currDistance < closestDistance)
                {
                    closestDistance = currDistance;
                    closestFace = cand;
                }
            }

            return closestFace;
        }

        /// <summary>
        /// Rebuilds the curve of a cutout read from a file by delegating to CreateCutOutCurve.
        /// </summary>
        public static ResultItem CreateCutOutCurveOpenedFromFile(Panel panel, Surface surface, CutOut cutOut)
        {
            var result = CreateCutOutCurve(panel, cutOut);

            return result;
        }

        /// <summary>
        /// Dispatches on the runtime type: simplified cutouts get a computed five-point curve,
        /// general cutouts build their own curve from their path, and any other type yields an
        /// error result without touching the curve.
        /// </summary>
        public static ResultItem CreateCutOutCurve(Panel panel, CutOut cutOut)
        {
            var simplifiedCutout = cutOut as SimplifiedCutout;
            if (simplifiedCutout != null)
            {
                return CreateCurveSimplified(panel, simplifiedCutout);
            }

            var generalCutOut = cutOut as GeneralCutOut;
            if (generalCutOut != null)
            {
                return CreateCurveGeneral(generalCutOut);
            }

            return new ResultItem()
            {
                Status = ResultStatus.Error,
                Message = "Cut out type is not supported."
            };
        }

        /// <summary>
        /// Builds the simplified cutout's closed curve. After validation it finds the middle point
        /// from the opening mode and replaces its X with the panel's X centre. It then finds a
        /// planar face along the reference segment to set the curve plane and reads U and V from
        /// that plane's two coordinates. Any failure returns an error before curve points are
        /// created.
        /// </summary>
        private static ResultItem CreateCurveSimplified(Panel panel, SimplifiedCutout cutout)
        {
            var inputValidation = ValidateInputSimplified(cutout);
            if (inputValidation.Status == ResultStatus.Error)
            {
                return inputValidation;
            }

            Point3D? middlePoint = null;

            // An opening mode outside these three leaves the middle point null, which ends in the
            // "Could not find middle point" error below.
            switch (cutout.OpeningMode.Value)
            {
                case OpeningMode.SegmentCentered:
                    middlePoint = cutout.ReferenceSegment.Value.GetMidPoint();
                    break;
                case OpeningMode.DistanceFromNode:
                    middlePoint = FindMiddlePointWithNodeReference(cutout.Breadth, cutout.ReferenceSegment.Value, cutout.ReferenceNode.Value, cutout.DistanceFromReference);
                    break;
                case OpeningMode.DistanceFromStiffener:
                    middlePoint = FindMiddlePointWithStiffenerReference(cutout.Breadth, cutout.ReferenceSegment.Value, cutout.ReferenceStiffener.Value, cutout.DistanceFromReference);
                    break;
            }

            // The X coordinate is forced to the panel's bounding-box centre while Y and Z come
            // from the reference; a null point stays null.
            middlePoint = MoveCutoutMidPointToTheMiddleOfThePanel(panel, middlePoint);

            if (!middlePoint.HasValue)
            {
                return new ResultItem
                {
                    Status = ResultStatus.Error,
                    ObjectCreated = cutout,
                    Message = "Could not create " + cutout.Name + " on panel " + cutout.Parent?.Name + ". Could not find middle point."
                };
            }

            var face = FindFaceOnSegment(panel, cutout.ReferenceSegment.Value);

            if (face == null)
            {
                return new ResultItem
                {
                    Status = ResultStatus.Error,
                    Message = "Could not create " + cutout.Name + " on panel " + cutout.Parent?.Name + ". Face for projection not found."
                };
            }

            // The curve plane must be set before U and V are read, because
            // GetMidPointCoordinatesBasedOnProjectionEnum chooses the coordinate pair from it.
            SetLocationAndCurvePlaneOnCutoutCurve(cutout.InternalBoundary, face);

            double u;
            double v;
            GetMidPointCoordinatesBasedOnProjectionEnum(cutout, middlePoint.Value, out u, out v);

            // add first corner point
            var list = new List<double> { u - cutout.Breadth.ValueInMeter / 2.0, v};
            // The five points run left, top, right, bottom and back to left around (u, v), each
            // half the breadth from the centre. Example: breadth 0.4 m and centre (2.0, 1.0) give
            // (1.8, 1.0), (2.0, 1.2), (2.2, 1.0), (2.0, 0.8) and (1.8, 1.0). The fixed in and out
            // angles, turned by about 90 between neighbouring points, shape the cubic spline into
            // a closed rounded loop.
            var cp1 = cutout.InternalBoundary.CreateCurvePoint(list);
            cp1.AngleInCode = EnumAngleCode.Fixed;
            cp1.AngleIn = deltaAngle + 90;
            cp1.AngleOutCode = EnumAngleCode.Fixed;
            cp1.AngleOut = -deltaAngle + 90;

            // add second corner point
            list.Clear();
            list.Add(u);
            list.Add(v + cutout.Breadth.ValueInMeter / 2.0);
            var cp2 = cutout.InternalBoundary.CreateCurvePoint(list);
            cp2.AngleInCode = EnumAngleCode.Fixed;
            cp2.AngleIn = deltaAngle;
            cp2.AngleOutCode = EnumAngleCode.Fixed;
            cp2.AngleOut = -deltaAngle;

            // add third corner point
            list.Clear();
            list.Add(u + cutout.Breadth.ValueInMeter / 2.0);
            list.Add(v);
            var cp3 = cutout.InternalBoundary.CreateCurvePoint(list);
            cp3.AngleInCode = EnumAngleCode.Fixed;
            cp3.AngleIn = deltaAngle - 90;
            cp3.AngleOutCode = EnumAngleCode.Fixed;
            cp3.AngleOut = -deltaAngle - 90;

            // add fourth corner point
            list.Clear();
            list.Add(u);
            list.Add(v - cutout.Breadth.ValueInMeter / 2.0);
            var cp4 = cutout.InternalBoundary.CreateCurvePoint(list);
            cp4.AngleInCode = EnumAngleCode.Fixed;
            cp4.AngleIn = deltaAngle - 180;
            cp4.AngleOutCode = EnumAngleCode.Fixed;
            cp4.AngleOut = 180 - deltaAngle;

            // add back to starting point
            list.Clear();
            list.Add(u - cutout.Breadth.ValueInMeter / 2.0);
            list.Add(v);
            var cp5 = cutout.InternalBoundary.CreateCurvePoint(list);
            cp5.AngleInCode = EnumAngleCode.Fixed;
            // The closing point repeats the first point's coordinates and angles (90.9 in, 89.1
            // out), so the loop ends where and how it started.
            cp5.AngleIn = 90 + deltaAngle;
            cp5.AngleOutCode = EnumAngleCode.Fixed;
            cp5.AngleOut = 90 - deltaAngle;

            // Segments are created only after all five points exist and the spline type is set to
            // cubic.
            cutout.InternalBoundary.SplineType = EnumSplineType.Cubic;
            cutout.InternalBoundary.CreateCurveSegments();

            return new ResultItem
            {
                Status = ResultStatus.Completed,
            };
        }

        /// <summary>
        /// Maps the 3D middle point to the curve plane's U and V: XY takes X and Y, XZ takes X and
        /// Z, and YZ or any other plane takes Y and Z.
        /// </summary>
        private static void GetMidPointCoordinatesBasedOnProjectionEnum(SimplifiedCutout cutout, Point3D middlePoint, out double U, out double V)
        {
            switch (cutout.InternalBoundary.CurvePlane)
            {
                case EnumProjection.XY:
                    U = middlePoint.X;
                    V = middlePoint.Y;
                    break;
                case EnumProjection.XZ:
                    U = middlePoint.X;
                    V = middlePoint.Z;
                    break;
                case EnumProjection.YZ:
                    U = middlePoint.Y;
                    V = middlePoint.Z;
                    break;
                default:
                    U = middlePoint.Y;
                    V = middlePoint.Z;
                    break;
            }
        }

        /// <summary>
        /// Sets the curve's projection and plane from the face before any curve point exists, and
        /// turns off point sorting so the points keep the order in which they are created.
        /// </summary>
        private static void SetLocationAndCurvePlaneOnCutoutCurve(Curve cutoutCurve, Face face)
        {
            cutoutCurve.SetProjectionAndCurvePlaneFromFace(face);
            cutoutCurve.DoInsertVertexAtEachSegmentChange = true;
            cutoutCurve.DoSortCurvePoints = false;
        }

        /// <summary>
        /// Returns the point on the node's curve whose arc length lies the given distance plus half
        /// the breadth inward from the reference node, toward the segment's other end. Example:
        /// start at arc length 3.0, end at 5.0, node at the start, distance 0.5 m and breadth 0.4 m
        /// give 3.0 + 0.5 + 0.2 = 3.7; with the node at the end the result is 5.0 - 0.5 - 0.2 =
        /// 4.3. A null segment or node, or a node on a different curve from either segment end,
        /// gives null.
        /// </summary>
        private static Point3D? FindMiddlePointWithNodeReference(LengthParameter cutoutBreadth, UVSegment segment, UVNode node, LengthParameter distance)
        {
            if (segment == null)
            {
                return null;
            }

            if (node == null)
            {
                return null;
            }

            var curve = node.CurvePoint.Curve;
            if (curve != segment.StartNode.Value.CurvePoint.Curve)
            {
                return null;
            }

            if (curve != segment.EndNode.Value.CurvePoint.Curve)
            {
                return null;
            }

            double startParam = curve.GetArcLengthAtPoint(segment.StartNode.Value.CurvePoint.Point3D);
            double endParam = curve.GetArcLengthAtPoint(segment.EndNode.Value.CurvePoint.Point3D);
            // direction tells whether arc length grows from the start node to the end node, so the
            // same rule also works when the end node has the smaller arc length.
            var direction = endParam > startParam;

            double midPointParam;
            if (segment.StartNode.Value == node)
            {
                if (direction)
                {
                    midPointParam = startParam + distance.ValueInMeter + cutoutBreadth.ValueInMeter / 2.0;
                }
                else
                {
                    midPointParam = startParam - distance.ValueInMeter - cutoutBreadth.ValueInMeter / 2.0;
                }
            }
            else
            {
                if (direction)
                {
                    midPointParam = endParam - distance.ValueInMeter - cutoutBreadth.ValueInMeter / 2.0;
                }
                else
                {
                    midPointParam = endParam + distance.ValueInMeter + cutoutBreadth.ValueInMeter / 2.0;
                }
            }

            return curve.GetPointAtArcLength(midPointParam);
        }

        /// <summary>
        /// Example: panel X running from 10.0 to 14.0 and reference point (11.0, 2.0, 3.0) give
        /// (12.0, 2.0, 3.0).
        /// </summary>
        private static Point3D? MoveCutoutMidPointToTheMiddleOfThePanel(Panel panel, Point3D? middlePoint)
        {
            if (!middlePoint.HasValue)
            {
                return null;
            }

            return new Point3D((panel.BoundingBox.MaxPoint.X + panel.BoundingBox.MinPoint.X) / 2.0, middlePoint.Value.Y, middlePoint.Value.Z);
        }

        /// <summary>
        /// Places the middle point at the distance plus half the breadth past the stiffener's start
        /// point along the segment's curve, in the direction from segment start to segment end.
        /// Example: stiffener at arc length 4.0, distance 0.5 m and breadth 0.4 m give 4.7 when arc
        /// length increases and 3.3 when it decreases. A negative arc length for the stiffener
        /// start point, which validation also rejects, returns null.
        /// </summary>
        private static Point3D? FindMiddlePointWithStiffenerReference(LengthParameter cutoutBreadth, UVSegment segment, Stiffener stiffener, LengthParameter distance)
        {
            if (segment == null)
            {
                return null;
            }

            if (stiffener == null)
            {
                return null;
            }

            var curve = segment.StartNode.Value.CurvePoint.Curve;
            double stiffenerParam = curve.GetArcLengthAtPoint(stiffener.Path.StartPoint);

            if (stiffenerParam < 0)
            {
                return null;
            }

            double startParam = curve.GetArcLengthAtPoint(segment.StartNode.Value.CurvePoint.Point3D);
            double endParam = curve.GetArcLengthAtPoint(segment.EndNode.Value.CurvePoint.Point3D);
            var direction = endParam > startParam;

            double midPointParam;
            if (direction)
            {
                midPointParam = stiffenerParam + distance.ValueInMeter + cutoutBreadth.ValueInMeter / 2.0;
            }
            else
            {
                midPointParam = stiffenerParam - distance.ValueInMeter - cutoutBreadth.ValueInMeter / 2.0;
            }

            return curve.GetPointAtArcLength(midPointParam);
        }

        /// <summary>
        /// Checks the inputs each mode needs and returns the first failure as an error result that
        /// carries the cutout. Breadth must reach Tolerance.Snap and a segment is needed in every
        /// mode. Node mode needs a node that is the segment's start or end. Stiffener mode needs a
        /// stiffener whose start point gives a non-negative arc length on the segment's curve.
        /// </summary>
        private static ResultItem ValidateInputSimplified(SimplifiedCutout cutOut)
        {
            if (cutOut.Breadth.ValueInMeter < Tolerance.Snap)
            {
                return new ResultItem
                {
                    Status = ResultStatus.Error,
                    ObjectCreated = cutOut,
                    Message = "Could not create " + cutOut.Name + " on panel " + cutOut.Parent?.Name + ". Breadth is too small."
                };
            }

            if (!cutOut.ReferenceSegment.HasValue)
            {
                return new ResultItem
                {
                    Status = ResultStatus.Error,
                    ObjectCreated = cutOut,
                    Message = "Could not create " + cutOut.Name + " on panel " + cutOut.Parent?.Name + ". Missing reference to segment."
                };
            }

            if (cutOut.OpeningMode.Value == OpeningMode.DistanceFromNode)
            {
                if (!cutOut.ReferenceNode.HasValue)
                {
                    return new ResultItem
                    {
                        Status = ResultStatus.Error,
                        ObjectCreated = cutOut,
                        Message = "Could not create " + cutOut.Name + " on panel " + cutOut.Parent?.Name + ". Missing reference to node."
                    };
                }

                if (cutOut.ReferenceSegment.Value.StartNode.Value != cutOut.ReferenceNode.Value && cutOut.ReferenceSegment.Value.EndNode.Value != cutOut.ReferenceNode.Value)
                {
                    return new ResultItem
                    {
                        Status = ResultStatus.Error,
                        ObjectCreated = cutOut,
                        Message = "Could not create " + cutOut.Name + " on panel " + cutOut.Parent?.Name + ". Selected node doesn't belong to selected segment."
                    };  
                }

            }

            if (cutOut.OpeningMode.Value == OpeningMode.DistanceFromStiffener)
            {
                if (!cutOut.ReferenceStiffener.HasValue)
                {
                    return new ResultItem
                    {
                        Status = ResultStatus.Error,
                        ObjectCreated = cutOut,
                        Message = "Could not create " + cutOut.Name + " on panel " + cutOut.Parent?.Name + ". Missing reference to stiffener."
                    };
                }

                if (cutOut.ReferenceSegment.Value.StartNode.Value.CurvePoint.Curve.GetArcLengthAtPoint(cutOut.ReferenceStiffener.Value.Path.StartPoint) < 0)
                {
                    return new ResultItem
                    {
                        Status = ResultStatus.Error,
                        ObjectCreated = cutOut,
                        Message = "Could not create " + cutOut.Name + " on panel " + cutOut.Parent?.Name + ". Selected stiffener doesn't belong to selected segment."
                    };
                }
            }

            return new ResultItem
            {
                Status = ResultStatus.Completed
            };
        }

        /// <summary>
        /// Lets the general cutout build its own curve from its path and turns the boolean outcome
        /// into a result, carrying the builder's message on failure.
        /// </summary>
        private static ResultItem CreateCurveGeneral(GeneralCutOut cutOut)
        {
            var result = new ResultItem();

            string message;
            if (cutOut.BuildCurve(out message))
            {
                result.Status = ResultStatus.Completed;
            }
            else
            {
                result.Status = ResultStatus.Error;
                result.Message = message;
            }

            return result;
        }

        /// <summary>
        /// Finds the planar face lying along the segment. Both end nodes are resolved to topology
        /// vertices, and a curve reference shared by the two vertices is picked. The closest pair
        /// of their edges on that curve bounds the run of edges between them. The first face of
        /// each edge in the run must be planar and parallel to the others, and the first face is
        /// returned. A missing vertex, shared curve or edge, or an invalid face, gives null.
        /// </summary>
        private static Face FindFaceOnSegment(Panel panel, UVSegment segment)
        {
            var startVertRef = IntersectionHelper.FindVertexReferenceForPosition(panel.PlateTopology, segment.StartNode);
            var endVertRef = IntersectionHelper.FindVertexReferenceForPosition(panel.PlateTopology, segment.EndNode);

            if (startVertRef == null || endVertRef == null)
            {
                return null;
            }

            var startCurveRefs = startVertRef.Vertex.VertexReferences.Select(v => v.CurveReference).ToList();
            var endCurveRefs = endVertRef.Vertex.VertexReferences.Select(v => v.CurveReference).ToList();

            if (!startCurveRefs.Any() || !endCurveRefs.Any())
            {
                return null;
            }

            // When the vertices share several curve references, the first one from the start
            // vertex that the end vertex also has is used.
            CurveReference commonCurveRef = startCurveRefs.FirstOrDefault(curve => endCurveRefs.Contains(curve));
            if (commonCurveRef == null)
            {
                return null;
            }

            var startEdges = startVertRef.Vertex.Edges.Where(e => e.CurveReference == commonCurveRef).ToList();
            var endEdges = endVertRef.Vertex.Edges.Where(e => e.CurveReference == commonCurveRef).ToList();

            Edge firstEdge;
            Edge lastEdge;
            FindClosestEdges(startEdges, commonCurveRef, endEdges, out firstEdge, out lastEdge);

            if (firstEdge == null || lastEdge == null)
            {
                return null;
            }

            var startIndex = commonCurveRef.Edges.IndexOf(firstEdge);
            var endIndex = commonCurveRef.Edges.IndexOf(lastEdge);

            // Edges are taken by index from startIndex up to endIndex, so the run is collected
            // only when the start edge does not come after the end edge; otherwise the list is
            // empty and ValidateFaces rejects it.
            var faces = commonCurveRef.Edges
                .Where((t, i) => i >= startIndex && i <= endIndex)
                .Select(t => t.Faces.FirstOrDefault())
                .ToList();

            if (!ValidateFaces(faces))
            {
                return null;
            }

            return faces.FirstOrDefault();
        }

        /// <summary>
        /// Requires a non-empty list of planar faces whose normals all lie within Tolerance.Snap of
        /// the first face's normal, as measured by Vector3D.AngleBetween.
        /// </summary>
        private static bool ValidateFaces(IReadOnlyList<Face> faces)
        {
            if (!faces.Any())
            {
                return false;
            }

            var firstFace = faces.First();
            if (!firstFace.IsPlane)
            {
                return false;
            }

            var planeNormal = firstFace.GetPlaneNormal();

            for (int i = 1; i < faces.Count; i++)
            {
                if (!faces[i].IsPlane)
                {
                    return false;
                }

                if (Vector3D.AngleBetween(planeNormal, faces[i].GetPlaneNormal()) > Tolerance.Snap)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Picks the start and end edges whose positions in the curve reference's edge list are
        /// closest. Example: start edges at indices 2 and 5 and an end edge at 7 give the pair (5,
        /// 7) with a gap of 2. Ties keep the first pair found; empty inputs leave both edges null.
        /// </summary>
        private static void FindClosestEdges(IEnumerable<Edge> startEdges, CurveReference commonCurveRef,
            List<Edge> endEdges, out Edge firstEdge, out Edge lastEdge)
        {

            int length = int.MaxValue;
            firstEdge = null;
            lastEdge = null;

            foreach (var startEdge in startEdges)
            {
                int startIndex = commonCurveRef.Edges.IndexOf(startEdge);
                foreach (var endEdge in endEdges)
                {
                    int endIndex = commonCurveRef.Edges.IndexOf(endEdge);

                    if (Math.Abs(endIndex - startIndex) < length)
                    {
                        length = Math.Abs(endIndex - startIndex);
                        firstEdge = startEdge;
                        lastEdge = endEdge;
                    }
                }
            }
        }

        /// <summary>
        /// Generates "Opening_" plus the number of cutouts whose name starts with "Opening", for
        /// example "Opening_2" when two such cutouts exist. Other cutout types get an empty string.
        /// </summary>
        private static string CreateCutOutName(Panel panel, Type cutoutType)
        {
            if (cutoutType == typeof(GeneralCutOut))
            {
                var cutOuts = panel.CutOuts.Count(c => c.Name.StartsWith("Opening"));
                return "Opening_" + cutOuts;
            }
            return string.Empty;
        }

        /// <summary>
        /// Stores the centre of the cutout boundary's bounding box as its middle point; a cutout
        /// without a boundary keeps its previous value.
        /// </summary>
        public static void SetMiddlePoint(CutOut cutout)
        {
            if (cutout.InternalBoundary == null)
            {
                return;
            }

            var boundingBox = cutout.InternalBoundary.BoundingBoxGet();
            cutout.MiddlePoint = GetMiddlePoint(boundingBox);
        }

        /// <summary>
        /// Example: a box from (0, 2, 4) to (2, 4, 8) gives (1, 3, 6).
        /// </summary>
        private static Point3D GetMiddlePoint(BoundingBox bb)
        {
            return new Point3D(
                bb.MinPoint.X + (bb.MaxPoint.X - bb.MinPoint.X) / 2,
                bb.MinPoint.Y + (bb.MaxPoint.Y - bb.MinPoint.Y) / 2,
                bb.MinPoint.Z + (bb.MaxPoint.Z - bb.MinPoint.Z) / 2);
        }

        /// <summary>
        /// Checks that the cutout lies within the panel and decides whether it must be projected. A
        /// first bounding-box test uses a tolerance of 1. When the curve has a three-point
        /// projection plane, the panel surfaces are searched for an equal plane that holds at least
        /// two curve points. Finding one means no projection is needed, after a tighter box check
        /// with Tolerance.Snap. If none is found, or the curve has no projection plane, the cutout
        /// passes, with projection requested only in the first case.
        /// </summary>
        private static bool IsCutoutInsidePanelAndPlane(Panel panel, CutOut cutOut, out ResultItem errorResult, out bool doProjectionToPanel)
        {
            doProjectionToPanel = false;

            if (!panel.PlateTopology.GeometryPart.BoundingBox.IsOverlappingOrTouching(cutOut.InternalBoundary.BoundingBoxGet(), 1))
            {
                errorResult = new ResultItem
                {
                    Status = ResultStatus.Error,
                    Message = GetDetailedErrorMessage(panel, "Cut out is not placed inside panel. Check input.")
                };

                return false;
            }

            if (cutOut.InternalBoundary.ProjectionPlane3Point != null)
            {
                doProjectionToPanel = true;

                var boundingBox = cutOut.InternalBoundary.BoundingBoxGet();
                var possiblePlanes = panel.GetSurfacesToCheckIfPointIsOnPanel();

                foreach (var surface in possiblePlanes)
                {
                    var panelPlanes = surface.CreateIntersectionPlanesFromFaces(boundingBox);

                    foreach (var plane in panelPlanes)
                    {
                        if (plane == null)
                        {
                            continue;
                        }

                        if (!cutOut.InternalBoundary.ProjectionPlane3Point.IsSamePlaneAs(plane))
                        {
                            continue;
                        }

                        if (!Has2PointsInsidePlaneBoundary(cutOut.InternalBoundary, plane))
                        {
                            continue;
                        }

                        if (!panel.PlateTopology.GeometryPart.BoundingBox.IsOverlappingOrTouching(boundingBox, Tolerance.Snap))
                        {
                            errorResult = new ResultItem
                            {
                                Status = ResultStatus.Error,
                                Message = GetDetailedErrorMessage(panel, "Cut out is not placed inside panel. Check input.")
                            };

                            return false;
                        }

                        doProjectionToPanel = false;
                        errorResult = null;
                        return true;
                    }
                }
            }

            errorResult = null;
            return true;
        }

        /// <summary>
        /// Counts curve points inside the plane's boundary within Tolerance.Snap and stops as soon
        /// as two are found; fewer than two, including an empty curve, gives false.
        /// </summary>
        private static bool Has2PointsInsidePlaneBoundary(Curve cutoutCurve, PlaneObject plane)
        {
            int count = 0;
            foreach (var point in cutoutCurve.CurvePoints)
            {
                if (plane.IsPointWithinBoundary(point.Point3D, Tolerance.Snap))
                {
                    count++;
                }

                if (count >= 2)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
