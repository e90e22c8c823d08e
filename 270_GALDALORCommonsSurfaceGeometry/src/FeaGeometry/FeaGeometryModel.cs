/*
 * Builds finite-element face geometry from reference faces and turns it into script text. The
 * constructors clean the incoming reference faces and merge them into FeaFaces. They mark plane
 * faces that reach past the outer shell as Faulty, then split the faces into hull-form and inner
 * lists, with a box-limited subset kept as the middle inner faces. Callers then run
 * SetupMiddleInnerFaces or SetupGlobalInnerFaces, which trim, split, snap and redefine inner
 * faces, store the script in MiddleInnerFacesJsCode or GlobalInnerFacesJsCode and append to
 * ExportingSummary. GetHullFormFacesCode writes the middle, stern and bow hull-form script, and
 * GetFaceJoiningCode reads the faces left by the last inner-face setup, so it belongs after one.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace GALDALOR.Commons.SurfaceGeometry.FeaGeometry
{
    /// <summary>
    /// Holds the face lists that each export step reads and rewrites; several lists are replaced by
    /// new lists rather than edited, so a reference taken before a setup call may no longer be the
    /// list the model uses afterwards.
    /// </summary>
    public class FeaGeometryModel
    {
        /// <summary>
        /// Every FeaFace produced by SetFeaFaces, before the hull/inner split;
        /// SpotFaceIntersectingHullForm walks this list.
        /// </summary>
        public List<FeaFace> OriginalFeaFaces { get; private set; } = new List<FeaFace>();

        /// <summary>
        /// When true, faces tagged as hull form stay hull form even off the outer shell (see
        /// IsFaceOnHullForm), and SetUpInnerFacesAndGetJsCode writes its result back to
        /// MiddleInnerFaces instead of GlobalInnerFaces.
        /// </summary>
        public bool ExtrudeCrosssection { get; set; }
        public string MiddleInnerFacesJsCode { get; private set; }
        public string GlobalInnerFacesJsCode { get; private set; }
        /// <summary>
        /// Starts null and grows with += in WriteExportingSummary, so running both setup methods
        /// leaves both summaries one after the other.
        /// </summary>
        public string ExportingSummary { get; private set; }

        /// <summary>
        /// X limits of the middle part; the parameterless constructor opens them to ±1e9. MinY to
        /// MaxZ stay 0 unless the eight-limit constructor sets them, and together they bound the
        /// faces selected in SetFeaFaces and trimmed in the setup methods.
        /// </summary>
        public double SternLimit;
        public double BowLimit;
        public double MinY;
        public double MaxY;
        public double MinZ;
        public double MaxZ;

        /// <summary>
        /// Reference face for the middle section; GetHullFormFacesCode, SetUpEndHullFormFaces and
        /// the inner-face setup read its bounding box and curves directly, so it has to be set
        /// before those run.
        /// </summary>
        public FeaFace MiddleHullForm { get; set; }
        /// <summary>
        /// Set by GetHullFormFacesCode only when the middle hull form lies on one side of Y=0.
        /// </summary>
        public FeaFace MiddleHullForm_Mirrored { get; set; }

        public List<FeaFace> MiddleInnerFaces { get; set; } = new List<FeaFace>();
        public List<FeaFace> GlobalInnerFaces { get; set; } = new List<FeaFace>();
        /// <summary>
        /// Result of the latest SetUpInnerFacesAndGetJsCode run; GetFaceJoiningCode reads it.
        /// </summary>
        public List<FeaFace> ProcessedInnerFaces { get; private set; } = new List<FeaFace>();

        public List<FeaFace> GlobalHullFormFaces { get; private set; } = new List<FeaFace>();
        public List<FeaFace> BowHullFormFaces { get; private set; } = new List<FeaFace>();
        public List<FeaFace> MiddleHullFormFaces { get; private set; } = new List<FeaFace>();
        public List<FeaFace> SternHullFormFaces { get; private set; } = new List<FeaFace>();

        /// <summary>
        /// Filled only when setupBC is true, which only SetupMiddleInnerFaces passes; these lists
        /// are appended to and never cleared, so each setup call adds to them.
        /// </summary>
        public List<FeaFace> AftEndBeamFeaFaces { get; private set; } = new List<FeaFace>();
        public List<FeaFace> FwdEndBeamFeaFaces { get; private set; } = new List<FeaFace>();
        public List<FeaFace> AftEndSupportCurveFeaFaces { get; private set; } = new List<FeaFace>();
        public List<FeaFace> FwdEndSupportCurveFeaFaces { get; private set; } = new List<FeaFace>();
        /// <summary>
        /// Filled by SetWetSurfaceDeck on every inner-face setup run and never cleared here.
        /// </summary>
        public List<FeaFace> WetSurfaceDeck { get; private set; } = new List<FeaFace>();

        public List<RefFace> ModelRefFaces { get; private set; } = new List<RefFace>();
        /// <summary>
        /// Surfaces used to build the bow and stern hull-form faces; when the list is empty
        /// GetHullFormFacesCode returns an empty string.
        /// </summary>
        public List<Surface> HullformSurfaces { get; private set; } = new List<Surface>();
        /// <summary>
        /// When true, script blocks are wrapped in the try/catch start and end markers and
        /// GetFeaFaces receives the same flag; only the main constructor can set it.
        /// </summary>
        private bool _isTryCatchSupportedInGeniE;

        /// <summary>
        /// Creates an empty model with X limits opened to ±1e9, so any later X limit test passes
        /// all faces.
        /// </summary>
        public FeaGeometryModel()
        {
            SternLimit = -1e9;
            BowLimit = 1e9;
        }

        /// <summary>
        /// Stores limits and options first, then runs SetFeaFaces, which reads ExtrudeCrosssection,
        /// the try/catch flag, MiddleHullForm and all six limits. A null hullformSurfaces keeps the
        /// empty default list, and a null middle hull form leaves MiddleHullFormFaces empty.
        /// </summary>
        public FeaGeometryModel(List<RefFace> faces, FeaFace MiddleHullForm, double sternLimit, double bowLimit,
            double minY, double maxY, double minZ, double maxZ,
            bool extrudeCrosssection = false, List<Surface> hullformSurfaces = null, bool mergeRefFaces = true,
            bool tryCatchSupportedInGeniE = false)
        {
            // The list is kept as passed; the filtered faces exist only inside SetFeaFaces.
            ModelRefFaces = faces;
            this.MiddleHullForm = MiddleHullForm;
            ExtrudeCrosssection = extrudeCrosssection;
            _isTryCatchSupportedInGeniE = tryCatchSupportedInGeniE;

            if (hullformSurfaces != null)
            {
                HullformSurfaces = hullformSurfaces;
            }

            if (MiddleHullForm != null)
            {
                MiddleHullFormFaces.Add(MiddleHullForm);
            }

            SternLimit = sternLimit;
            BowLimit = bowLimit;
            MinY = minY;
            MaxY = maxY;
            MinZ = minZ;
            MaxZ = maxZ;

            // Must stay last: cross-limit faces are always included in the middle set, and
            // mergeRefFaces chooses the boundary criterion.
            SetFeaFaces(faces, true, mergeRefFaces);
        }

        /// <summary>
        /// Lighter constructor with X limits only: Y and Z limits stay 0, ExtrudeCrosssection and
        /// the try/catch flag stay false, and the merging criterion is always used.
        /// </summary>
        public FeaGeometryModel(List<RefFace> faces, double sternLimit, double bowLimit)
        {
            ModelRefFaces = faces;
            MiddleHullForm = null;
            SternLimit = sternLimit;
            BowLimit = bowLimit;

            SetFeaFaces(faces, true);
        }

        /// <summary>
        /// Steps run in a fixed order: temporary dummy faces and duplicated faces are removed, the
        /// rest are turned into FeaFaces, outside-shell plane faces are marked, and each face is
        /// put in the hull-form or inner list. Intersection flags are then set on inner faces, and
        /// MiddleInnerFaces is picked from GlobalInnerFaces by the six limits with tolerance 0.01.
        /// OriginalFeaFaces is replaced, while the hull-form and inner lists are appended to.
        /// </summary>
        private void SetFeaFaces(List<RefFace> refFaces, bool includeCrossLimitFacesInMiddleHull = false,
            bool mergeRefFaces = true)
        {
            var tryCatchSupportedInGeniE = this._isTryCatchSupportedInGeniE;
            // refFacesTemp holds the result of removing dummies and then duplicates; ModelRefFaces
            // is not reassigned here.
            var refFacesTemp = FeaGeometryHelper.RemoveTempDummyFaces(refFaces);
            refFacesTemp = FeaGeometryHelper.RemovedDuplicatedFaces(refFacesTemp);
            // mergeRefFaces only selects which boundary criterion is passed to GetFeaFaces.
            if (mergeRefFaces)
            {
                OriginalFeaFaces = GetFeaFaceHelper.GetFeaFaces(refFacesTemp, tryCatchSupportedInGeniE, GetFeaFaceHelper.FeaFaceBoundaryCriteria.KnuckleAndRefFaceEdge)
                    .ToList();
            }
            else
            {
                OriginalFeaFaces = GetFeaFaceHelper.GetFeaFaces(refFacesTemp, tryCatchSupportedInGeniE, GetFeaFaceHelper.FeaFaceBoundaryCriteria.NoMergingRefFaces)
                    .ToList();
            }

            // Runs before the split so Faulty faces are already known when
            // SpotFaceIntersectingHullForm skips them.
            MarkFacesOutsideOuterShell(OriginalFeaFaces);

            foreach (var feaFace in OriginalFeaFaces)
            {
                // IsFaceOnHullForm can also demote a face, so this test changes face state as well
                // as sorting it.
                if (IsFaceOnHullForm(feaFace))
                {
                    GlobalHullFormFaces.Add(feaFace);
                }
                else
                {
                    GlobalInnerFaces.Add(feaFace);
                }
            }

            SpotFaceIntersectingHullForm();

            // The include flag comes from the constructors, both of which pass true, so faces
            // crossing the limits stay in the middle set.
            MiddleInnerFaces = FeaGeometryHelper.GetFacesByLimits(GlobalInnerFaces, SternLimit, BowLimit, MinY, MaxY, MinZ,
                MaxZ, includeCrossLimitFacesInMiddleHull, true, 0.01);
        }

        #region OnHullFormCheck

        /// <summary>
        /// A face flagged as hull form keeps that flag only when extruding the cross section or
        /// when its first surface lies on the outer shell. Otherwise it becomes a CoverCurves inner
        /// face, every edge loses the hull-form flag and its script is rebuilt. Only the first
        /// surface of the first reference face is checked.
        /// </summary>
        private bool IsFaceOnHullForm(FeaFace feaFace)
        {
            if (feaFace.IsOnHullForm && !ExtrudeCrosssection && !FeaGeometryHelper.IsFaceOnOuterShell(feaFace.RefFaces.First().Faces.First().Surface))
            {
                feaFace.SetIsHullForm(false);
                feaFace.SetFaceType(EnumFeaFaceType.CoverCurves, String.Empty);
                feaFace.FeaEdges.ForEach(ed => ed.SetIsOnHullForm(false));
                feaFace.ResetJsCode();
            }

            return feaFace.IsOnHullForm;
        }

        // Plane faces with some edges on the hull form that lie outside the outer shell are marked as faulty
        private void MarkFacesOutsideOuterShell(List<FeaFace> feaFaces)
        {
            foreach (var feaFace in feaFaces)
            {
                // Only faces whose first surface is a plane are tested; no other face is marked
                // here.
                if (feaFace.RefFaces.First().Faces.First().IsPlane)
                {
                    var isFaceOutsideOuterShell = false;

                    var edgesOnHullForm = feaFace.FeaEdges.Where(x => x.IsOnHullForm).ToList();
                    // Only faces partly on the hull form qualify: a face with no hull-form edge,
                    // or with every edge on it, is left alone.
                    if (edgesOnHullForm.Count > 0 && edgesOnHullForm.Count < feaFace.FeaEdges.Count)
                    {
                        // Each reference face is tried in turn; the flag is overwritten for each
                        // one and the loop stops at the first found outside.
                        foreach(var refF in feaFace.RefFaces)
                        {
                            var faceSurface = refF.Faces.First().Surface as SurfaceObject;
                            if (faceSurface != null)
                            {
                                // If the surface has an outer-shell limit, the restriction side of
                                // its limits decides; otherwise the edge geometry is judged by
                                // IsGirderFaceOutsideShell.
                                if (faceSurface.LimitSurfaces.Any(ls => ls != null && ls.Surface != null && FeaGeometryHelper.IsFaceOnOuterShell(ls.Surface, true)))
                                {
                                    isFaceOutsideOuterShell = faceSurface.LimitSurfaces.Any(s => IsSurfaceLimitPointingOutside(s));
                                }
                                else
                                {
                                    // This check uses the first reference face of the whole
                                    // FeaFace, not refF.
                                    isFaceOutsideOuterShell = IsGirderFaceOutsideShell(feaFace);
                                }
                            }
                            if (isFaceOutsideOuterShell)
                                break;
                        }
                    }
                    if (isFaceOutsideOuterShell)
                    {
                        // Faulty faces are skipped by most later steps and listed in
                        // ExportingSummary with this note.
                        feaFace.SetFaceType(EnumFeaFaceType.Faulty);
                        feaFace.Note = "Face is outside outershell.";
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first edge whose curve meets an outer-shell face and judges only that meeting,
        /// returning there. Among the other edges not lying on the outer shell, the first one
        /// sharing that edge's first vertex (squared distance under 1e-12, i.e. within 1e-6)
        /// decides. If it leaves the vertex at an angle under 90 to the shell's Outside vector, the
        /// face reaches outside. With no outer-shell meeting the result is false.
        /// </summary>
        private bool IsGirderFaceOutsideShell(FeaFace feaFace)
        {
            var refFace = feaFace.RefFaces.First(); // Knuckle removed face always has 1 ref face
            foreach (var edgeAtFace in refFace.RefEdges)
            {
                var point = edgeAtFace.Vertex1.Point.Point3D;
                if (edgeAtFace.Curve.IntersectionEntries != null)
                {
                    foreach (var intersection in edgeAtFace.Curve.IntersectionEntries)
                    {
                        if (FeaGeometryHelper.IsFaceOnOuterShell(intersection.Face))
                        {
                            bool vertexPointingOutside = false;
                            var outsideVector = intersection.Face.Outside.ToVector3D();
                            foreach (var refEdge in refFace.RefEdges)
                            {
                                if (refEdge == edgeAtFace) continue;
                                else
                                {
                                    if (!refEdge.CoEdges.Any(edCoe => FeaGeometryHelper.IsFaceOnOuterShell(edCoe.SurfaceFace.Surface, true)))
                                    {
                                        if (refEdge.Vertex1.Point.Point3D.DistanceToSquared(point) < 1e-12)
                                        {
                                            // Example: vertex at (0,0,0), other end at (0,2,0) and
                                            // Outside (0,1,0) gives an angle of 0, so outside;
                                            // Outside (0,-1,0) gives 180, so inside.
                                            if (Vector3D.AngleBetween(refEdge.Vertex2.Point.Point3D - point, outsideVector) < 90)
                                            {
                                                vertexPointingOutside = true;
                                            }
                                            // The first edge sharing the vertex ends the search
                                            // whether or not it points outside.
                                            break;
                                        }
                                        else if (refEdge.Vertex2.Point.Point3D.DistanceToSquared(point) < 1e-12)
                                        {
                                            if (Vector3D.AngleBetween(refEdge.Vertex1.Point.Point3D - point, outsideVector) < 90)
                                            {
                                                vertexPointingOutside = true;
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                            return vertexPointingOutside;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This function validate the surfacelimit normal is pointing to the correct side for sufaces from OUTERSHELL
        /// </summary>
        private bool IsSurfaceLimitPointingOutside(SurfaceLimit surlimit)
        {
            // Limits that are not outer shell never count, which lets the caller run Any over
            // every limit surface of a face.
            if (surlimit.Surface == null || !FeaGeometryHelper.IsFaceOnOuterShell(surlimit.Surface, true)) return false;

            // The bounding-box centre of the limit surface is the position used for the side test
            // below.
            var bbox = surlimit.Surface.BoundingBox;
            var point = bbox.GetCentre();

            var outsideVector = surlimit.Surface.Outside.ToVector3D();

            // The face counts as mid-section when its X range overlaps the middle hull form's X
            // range at all. Without a middle hull form no face counts as mid-section.
            bool isFaceOnMiddleSectionOfHull = MiddleHullForm != null && bbox.MaxPoint.X > MiddleHullForm.BoundingBox.MinPoint.X && bbox.MinPoint.X < MiddleHullForm.BoundingBox.MaxPoint.X;

            if (isFaceOnMiddleSectionOfHull)
            {
                bool outsideOnYSide;

                // On the mid-section the larger component of Outside picks the test. Mainly
                // transverse: Outside must point away from the centre line, e.g. centre Y=5 with
                // Outside.Y=0.8 gives 4 > 0. Mainly vertical: Outside must point down. A centre on
                // Y=0 gives a product of 0 and counts as not outward.
                if (Math.Abs(outsideVector.Y) > Math.Abs(outsideVector.Z))
                {
                    outsideOnYSide = point.Y * outsideVector.Y > 0;
                }
                else
                {
                    outsideOnYSide = outsideVector.Z < 0;
                }
                // The limit is wrong-sided when its restriction keeps the outward side: Outside
                // restriction with outward Outside, or Inside restriction with inward Outside.
                return (surlimit.Restriction == GeometryRestrictions.Outside && outsideOnYSide) ||
                    (surlimit.Restriction == GeometryRestrictions.Inside && !outsideOnYSide);
            }

            // Away from the mid-section only an OUTERSHELL surface restricted to Outside counts;
            // other outer-shell surfaces return false.
            return surlimit.Surface.FunctionType == EnumSurfaceFunctionType.OUTERSHELL &&
                surlimit.Restriction == GeometryRestrictions.Outside;
        }

        #endregion OnHullFormCheck

        #region Export

        /// <summary>
        /// Appends script comment lines with the group's face count, its Faulty count and one line
        /// per Faulty face, marked (HullForm) when on the hull form and followed by its note.
        /// </summary>
        private void WriteExportingSummary(List<FeaFace> faces, string facesGroupName)
        {
            var facesNotExported = faces.Where(x => x.FeaFaceType == EnumFeaFaceType.Faulty).ToList();
            var exportingSummarySb = new StringBuilder();
            exportingSummarySb.AppendLine($"// No. of FeaFaces in {facesGroupName}: " + faces.Count);
            exportingSummarySb.AppendLine("// No. of FeaFaces not exported: " + facesNotExported.Count);

            if (facesNotExported.Count > 0)
            {
                foreach (var feaFace in facesNotExported)
                {
                    exportingSummarySb.Append("//    - ");
                    if (feaFace.IsOnHullForm)
                    {
                        exportingSummarySb.Append("(HullForm) ");
                    }

                    exportingSummarySb.Append(feaFace.JsName + ": " + feaFace.Note + "\n");
                }
            }

            ExportingSummary += exportingSummarySb.ToString();
        }

        /// <summary>
        /// Marks each non-faulty face not on the hull form that has at least one hull-form edge as
        /// IntersectingHullForm; the flag is only ever set here, never cleared. GetInnerFaceJsCode
        /// writes these faces first, with extra script.
        /// </summary>
        private void SpotFaceIntersectingHullForm()
        {
            var innerFaces = OriginalFeaFaces.Where(x => !x.IsOnHullForm);
            foreach (var feaFace in innerFaces)
            {
                if (feaFace.FeaFaceType != EnumFeaFaceType.Faulty)
                {
                    if (ExtrudeCrosssection)
                    {
                        if (feaFace.FeaEdges.Any(x => x.IsOnHullForm))
                        {
                            feaFace.IntersectingHullForm = true;
                        }
                    }
                    else
                    {
                        if (feaFace.FeaEdges.Any(x => x.IsOnHullForm))
                        {
                            feaFace.IntersectingHullForm = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prepares the middle inner faces for export using the X limits and with
        /// boundary-condition lists enabled. With includeStartboard false, faces whose box reaches
        /// below Y = -Tolerance.Snap are dropped, leaving faces on the non-negative Y side. An
        /// empty list leaves the script and summary untouched.
        /// </summary>
        public void SetupMiddleInnerFaces(bool includeStartboard)
        {
            if (MiddleInnerFaces.Count == 0)
                return;

            // Remove not inside and intersecting start board
            if (!includeStartboard)
            {
                MiddleInnerFaces = MiddleInnerFaces.Where(x => x.BoundingBoxGet(true).MinPoint.Y > -Tolerance.Snap).ToList();
            }

            // The processed faces are also written back inside the call, to MiddleInnerFaces or
            // GlobalInnerFaces as ExtrudeCrosssection decides.
            MiddleInnerFacesJsCode = SetUpInnerFacesAndGetJsCode(MiddleInnerFaces, SternLimit, BowLimit, true, includeStartboard);
            WriteExportingSummary(MiddleInnerFaces, "middle part inner structure");
        }

        /// <summary>
        /// Same flow as SetupMiddleInnerFaces for all inner faces, but with X limits of ±1e6, no
        /// boundary-condition lists, the looser SnapTolerant for the Y filter and mirror passed as
        /// includeStarboard. Afterwards MiddleInnerFaces and GlobalInnerFaces refer to one and the
        /// same list.
        /// </summary>
        public void SetupGlobalInnerFaces(bool mirror, bool reDefinePnts = true)
        {
            if (GlobalInnerFaces.Count == 0)
                return;

            if (!mirror)
            {
                GlobalInnerFaces = GlobalInnerFaces.Where(x => x.BoundingBoxGet(true).MinPoint.Y > -Tolerance.SnapTolerant).ToList();
            }

            GlobalInnerFacesJsCode = SetUpInnerFacesAndGetJsCode(GlobalInnerFaces, -1000000, 1000000, false, mirror, reDefinePnts);

            MiddleInnerFaces = GlobalInnerFaces;

            WriteExportingSummary(GlobalInnerFaces, "global inner structure");
        }

        /// <summary>
        /// Inner-face pipeline: faces are trimmed to the 3D box, edges split at other faces'
        /// vertices, face ends snapped to major axes, plates meeting the hull form extended to its
        /// top curves, and points snapped, renamed and optionally redefined. Boundary-condition and
        /// wet-deck lists are filled, then script is written in order: helper functions, points,
        /// top curves, edges, faces. Any exception is rethrown wrapped with a general message,
        /// keeping the original as inner exception.
        /// </summary>
        public string SetUpInnerFacesAndGetJsCode(List<FeaFace> innerFaces, double aftLimit, double fwdLimit,
            bool setupBC, bool includeStarboard, bool reDefinePnts = true)
        {
            // Empty input gives empty script and leaves all model state as it was.
            if (innerFaces.Count == 0)
                return string.Empty;

            try
            {
                //Set 3d limits for mid and global innerfaces
                innerFaces = this.TrimFacesBy3dLimits(innerFaces, aftLimit, fwdLimit, MinY, MaxY, MinZ, MaxZ);

                var splitPointsVertices = FeaGeometryHelper.GetPointsWithCoordinateFromFaces(GlobalHullFormFaces, true, false);

                // Edges are split before feaPoints is gathered below, so split vertices are part
                // of the snapped and emitted point list.
                this.SplitEdgeOnInnerVertices(innerFaces);
                RedefinePointCoordinateHelper.SnapFaceEndsToMajorAxis(innerFaces);

                // Top edges of the middle hull form, with or without the starboard side as
                // includeStarboard asks; they are the extension targets here and are emitted
                // later.
                var hullformTopCurves =
                    FeaGeometryHelper.GetHullformTopEdges(this.MiddleHullForm, includeStarboard);
                ProcessedInnerFaces =
                    RedefinePointCoordinateHelper.ExtendInnerPlateIntersectingHullForm(innerFaces, hullformTopCurves);
                var feaPoints = FeaGeometryHelper.GetPointsWithCoordinateFromFaces(ProcessedInnerFaces, false, false);
                // Points of the processed faces are snapped at 0.001 and renamed.
                FeaGeometryHelper.SnapAndRenamePointsAndEdgesForFeaFaces(ProcessedInnerFaces, feaPoints, 0.001, "<\n>");

                if (reDefinePnts)
                {
                    // Coordinates may be rewritten against the X limits; the plane check further
                    // down runs only in this case too.
                    RedefinePointCoordinateHelper.ReDefinePointCoordinates(feaPoints, ProcessedInnerFaces, aftLimit, fwdLimit);
                }

                FeaGeometryHelper.SnapInnerFaceEdges(ProcessedInnerFaces);

                if (reDefinePnts)
                {
                    // Tolerance 4e-06 applies to the spread of point distances from each face
                    // plane.
                    CheckIfPointsOnFaceInOnePlane(ProcessedInnerFaces, feaPoints, 4e-06);
                }

                // Only SetupMiddleInnerFaces passes true, so after a global setup alone the
                // end-beam and support-curve lists stay empty.
                if (setupBC)
                {
                    SetEndBeamFeaFaces(ProcessedInnerFaces);
                    SetSupportCurveFeaFaces(ProcessedInnerFaces);
                }

                SetWetSurfaceDeck(ProcessedInnerFaces);

                var code = new StringBuilder();
                code.Append(FeaGeoModelConstants.GetGenieFunctions_RedefinePoints());
                code.Append(FeaGeometryHelper.GetPointsCode(feaPoints, 8));

                // Only curves whose box centre lies strictly between MinY and MaxY are emitted;
                // with MinY 0 and MaxY 20 a curve centred at Y=-5 is dropped, and with both limits
                // 0 none pass.
                hullformTopCurves = hullformTopCurves.Where(x =>
                    x.BoundingBox.GetCentre().Y > this.MinY && x.BoundingBox.GetCentre().Y < this.MaxY).ToList();
                hullformTopCurves.ForEach(x => code.Append(FeaGeometryHelper.GetJsGeneral(_isTryCatchSupportedInGeniE, x.JsCode)));

                code.Append(FeaGeometryHelper.GetFeaEdgesCode(ProcessedInnerFaces, _isTryCatchSupportedInGeniE));

                // Non-faulty faces with at least three edges are emitted as CoverCurves faces.
                code.Append(GetInnerFaceJsCode(ProcessedInnerFaces, EnumFeaFaceType.CoverCurves, false));

                // The target list depends on ExtrudeCrosssection, not on which setup method
                // called.
                if (ExtrudeCrosssection)
                {
                    MiddleInnerFaces = ProcessedInnerFaces;
                }
                else
                {
                    GlobalInnerFaces = ProcessedInnerFaces;
                }

                return code.ToString();
            }
            catch (Exception exp)
            {
                throw new Exception("Inner structure of the 3d model is not exported sucessfully. Please contact MELVENIX software support for assistance.", exp);
            }
        }

        /// <summary>
        /// Keeps, in input order, the faces for which TrimFaceBy3dLimits returns true.
        /// </summary>
        private List<FeaFace> TrimFacesBy3dLimits(List<FeaFace> faces, double xMin, double xMax, double yMin,
            double yMax, double zMin, double zMax)
        {
            var result = new List<FeaFace>();
            foreach (var face in faces)
            {
                if (face.TrimFaceBy3dLimits(xMin, xMax, yMin, yMax, zMin, zMax))
                {
                    result.Add(face);
                }
            }

            return result;
        }

        public void ResetHullformVCurvesToAvoidInnerStructure()
        {
        }

        /// <summary>
        /// Works on ProcessedInnerFaces, so it belongs after an inner-face setup.
        /// </summary>
        public string GetFaceJoiningCode()
        {
            return FeaGeometryHelper.GetJsCodeJoinFacesInSamePanel(ProcessedInnerFaces, this._isTryCatchSupportedInGeniE);
        }

        /// <summary>
        /// Writes the mirror setup, then the end faces from SetUpEndHullFormFaces, points, the
        /// middle hull form and its Y=0 mirror when needed, curves, non-mirrored end faces, one
        /// mirror command for the mirrored end faces, and X-plane trims for end faces crossing a
        /// limit. The try/catch markers wrap everything after the mirror setup. Each call with
        /// mirroring adds another mirrored face to MiddleHullFormFaces.
        /// </summary>
        public string GetHullFormFacesCode(bool mirror = true, double aftEndLimit = -1e9, double fwdEndLimit = 1e9)
        {
            if (this.HullformSurfaces.Count == 0)
            {
                return string.Empty;
            }

            List<FeaPoint> hullFormPoints;
            List<FeaCurve> hullFormCurves;
            List<FeaFace> endFaces;

            var code = new StringBuilder();

            // Written even when mirror is false.
            code.Append(FeaGeoModelConstants.GenieMirrorModelSetUp);

            this.SetUpEndHullFormFaces(out hullFormPoints, out hullFormCurves, out endFaces, aftEndLimit, fwdEndLimit,
                mirror);

            MiddleHullForm.ResetJsCode();

            if (this._isTryCatchSupportedInGeniE)
            {
                code.Append(FeaGeoModelConstants.GenieTryCatchStart);
            }

            code.Append(FeaGeometryHelper.GetPointsCode(hullFormPoints, Tolerance.FeaDefaultPointAccuracy));

            code.Append(MiddleHullForm.JsCode);
            if (mirror)
            {
                // Mirrors only when the middle hull form does not already pass Snap on both sides
                // of Y=0: a box from Y=0 to 12 is mirrored, one from -12 to 12 is not.
                if (!(this.MiddleHullForm.BoundingBox.MaxPoint.Y > Tolerance.Snap &&
                      this.MiddleHullForm.BoundingBox.MinPoint.Y < -Tolerance.Snap))
                {
                    this.MiddleHullForm_Mirrored = this.MiddleHullForm.GetMirroredFaceAlongY0();
                    MiddleHullFormFaces.Add(MiddleHullForm_Mirrored);
                    code.Append(MiddleHullForm_Mirrored.JsCode);
                }
            }

            // End faces whose names carry the mirrored affix are not written; their base names are
            // collected so a single command mirrors the originals across Y=0.
            if (hullFormCurves.Count > 0)
            {
                this.MiddleHullForm.ResetJsCode();
                hullFormCurves.ForEach(x => code.Append(x.JsCode));

                var mirroredEdgeEndFaceNames = new List<string>();

                foreach (var face in this.SternHullFormFaces)
                {
                    if (face.JsName.Contains(FeaGeoModelConstants.MirroredObjNameAffix))
                    {
                        mirroredEdgeEndFaceNames.Add(face.JsName.Replace(FeaGeoModelConstants.MirroredObjNameAffix, ""));
                    }
                    else
                    {
                        code.Append(face.JsCode);
                    }
                }

                foreach (var face in this.BowHullFormFaces)
                {
                    if (face.JsName.Contains(FeaGeoModelConstants.MirroredObjNameAffix))
                    {
                        mirroredEdgeEndFaceNames.Add(face.JsName.Replace(FeaGeoModelConstants.MirroredObjNameAffix, ""));
                    }
                    else
                    {
                        code.Append(face.JsCode);
                    }
                }

                code.Append(FeaGeometryHelper.GetJsMirrorPlaneY0(mirroredEdgeEndFaceNames));
            }

            // A face is trimmed only when its X range strictly spans a limit; with the default
            // limits of ±1e9 no face qualifies.
            var endFacesCrossAftLimit =
                endFaces.Where(x => x.BoundingBox.MinPoint.X < aftEndLimit && x.BoundingBox.MaxPoint.X > aftEndLimit)
                    .ToList();
            var endFacesCrossFwdLimit =
                endFaces.Where(x => x.BoundingBox.MinPoint.X < fwdEndLimit && x.BoundingBox.MaxPoint.X > fwdEndLimit)
                    .ToList();

            if (endFacesCrossAftLimit.Count > 0 || endFacesCrossFwdLimit.Count > 0)
            {
                // The trim helper function is written once and only when at least one face needs
                // it.
                code.Append(FeaHullformHelper.WriteJsGenieFunction_TrimHullEndFacesByXPlane());
                endFacesCrossAftLimit.ForEach(x =>
                    code.Append(FeaHullformHelper.TrimHullEndFaceByXPlane(x, aftEndLimit, true)));
                endFacesCrossFwdLimit.ForEach(x =>
                    code.Append(FeaHullformHelper.TrimHullEndFaceByXPlane(x, fwdEndLimit, false)));
            }

            if (this._isTryCatchSupportedInGeniE)
            {
                code.Append(FeaGeoModelConstants.GenieTryCatchEnd);
            }

            return code.ToString();
        }

        /// <summary>
        /// Gets split X positions from the hull-form surfaces, middle hull form and middle inner
        /// faces. Stern faces are rebuilt only if aftEndLimit lies before the middle hull form and
        /// bow faces only if fwdEndLimit lies past it, keeping faces that reach the limit. Points
        /// are the middle hull form V-curve points plus snapped end-face points; edges and guide
        /// curves are snapped to the shared curves at 0.001 before optional mirroring. endFaces
        /// holds stern then bow faces, mirrors included.
        /// </summary>
        private void SetUpEndHullFormFaces(out List<FeaPoint> hullFormPoints, out List<FeaCurve> hullFormCurves,
            out List<FeaFace> endFaces, double aftEndLimit, double fwdEndLimit,
            bool mirror)
        {
            double aftSplitX, fwdSplitX;

            FeaHullformHelper.GetHullformEndSplitX(this.HullformSurfaces, MiddleHullForm, this.MiddleInnerFaces,
                out aftSplitX, out fwdSplitX);

            // When false, SternHullFormFaces keeps its earlier contents, which start empty.
            if (aftEndLimit < MiddleHullForm.BoundingBox.MinPoint.X)
            {
                // Keeps faces reaching the limit: with aftEndLimit 2 a face with MaxX 3 stays and
                // one with MaxX 1.5 goes.
                this.SternHullFormFaces =
                    FeaHullformHelper.GetHullformEndFaces(this, aftSplitX, true)
                        .Where(x => x.BoundingBox.MaxPoint.X >= aftEndLimit)
                        .ToList();
            }

            if (fwdEndLimit > MiddleHullForm.BoundingBox.MaxPoint.X)
            {
                this.BowHullFormFaces =
                    FeaHullformHelper.GetHullformEndFaces(this, fwdSplitX, false)
                        .Where(x => x.BoundingBox.MinPoint.X <= fwdEndLimit)
                        .ToList();
            }

            hullFormPoints = new List<FeaPoint>();
            foreach (var curve in this.MiddleHullForm.VCurves)
            {
                hullFormPoints.AddRange(curve.FeaPoints);
            }

            hullFormPoints.AddRange(FeaGeometryHelper.GetSnappedPointsFromFaces(this.SternHullFormFaces, false, true,
                FeaHullformHelper.HullFormConstants.NamePrefixGeneral, null));
            hullFormPoints.AddRange(FeaGeometryHelper.GetSnappedPointsFromFaces(this.BowHullFormFaces, false, true,
                FeaHullformHelper.HullFormConstants.NamePrefixGeneral, null));

            // Snapping runs after all points are gathered, so stern and bow faces share one point
            // list.
            FeaGeometryHelper.SnapAndRenamePointsAndEdgesForFeaFaces(this.SternHullFormFaces, hullFormPoints,
                Tolerance.FeaHullFormSnap, FeaHullformHelper.HullFormConstants.NamePrefixGeneral);
            FeaGeometryHelper.SnapAndRenamePointsAndEdgesForFeaFaces(this.BowHullFormFaces, hullFormPoints,
                Tolerance.FeaHullFormSnap, FeaHullformHelper.HullFormConstants.NamePrefixGeneral);

            hullFormCurves = new List<FeaCurve>();

            hullFormCurves.AddRange(FeaGeometryHelper.GetFeaCurvesFromFaces(this.SternHullFormFaces, true, false));
            hullFormCurves.AddRange(FeaGeometryHelper.GetFeaCurvesFromFaces(this.BowHullFormFaces, true, false));

            FeaGeometryHelper.SnapEdgesAndGuideCurves(this.SternHullFormFaces, hullFormCurves,
                0.001, FeaHullformHelper.HullFormConstants.NamePrefixGeneral);
            FeaGeometryHelper.SnapEdgesAndGuideCurves(this.BowHullFormFaces, hullFormCurves,
                0.001, FeaHullformHelper.HullFormConstants.NamePrefixGeneral);

            // Mirroring runs after snapping, so copies are made from the already snapped faces.
            if (mirror)
            {
                this.MirrorFacesAlongY0(this.SternHullFormFaces);
                this.MirrorFacesAlongY0(this.BowHullFormFaces);
            }

            endFaces = new List<FeaFace>();
            endFaces.AddRange(this.SternHullFormFaces);
            endFaces.AddRange(this.BowHullFormFaces);
        }

        /// <summary>
        /// Copies are collected in a separate list before being appended, so each original is
        /// mirrored once and the list doubles in length.
        /// </summary>
        private void MirrorFacesAlongY0(List<FeaFace> faces)
        {
            var mirroredFaces = new List<FeaFace>();
            faces.ForEach(x => mirroredFaces.Add(x.GetMirroredFaceAlongY0()));
            faces.AddRange(mirroredFaces);
        }

        /// <summary>
        /// Adds feature curves on the middle hull form and its mirror at X positions shared by more
        /// than three points after rounding to 3 decimals, inside the hull form's X range and
        /// strictly between the stern and bow limits. X values already used by a V-curve's first
        /// point are skipped. Example: four points near X=12.3456 round to 12.346 and give one
        /// curve pair unless a V-curve starts there.
        /// </summary>
        private string AddFeatureLinesToHull(List<FeaPoint> points)
        {
            string code = string.Empty;

            if (points.Count == 0 || MiddleHullForm == null)
                return code;

            code = "//Add feature lines to hull\n";
            code += AddGenieFunction_AddFeatureCurve();
            // Invariant culture keeps a dot as decimal separator in the emitted numbers.
            var featureLineXList = points.Where(x => x.X > MiddleHullForm.BoundingBox.MinPoint.X && x.X < MiddleHullForm.BoundingBox.MaxPoint.X).Select(x => Math.Round(x.X, 3)).Where(x => x > SternLimit && x < BowLimit).Select(x => x).GroupBy(x => x).Where(x => x.Count() > 3)
                .Select(x => x.First().ToString(CultureInfo.InvariantCulture)).ToList();

            var existingX = this.MiddleHullForm.VCurves.Select(x => x.FeaPoints.First().X).Select(x => Math.Round(x, 3).ToString(CultureInfo.InvariantCulture)).ToList();

            int featureCurveId = 0;
            foreach (var x in featureLineXList)
            {
                if (!existingX.Contains(x))
                {
                    // Ids rise by one per curve, so each original curve takes an even id and its
                    // mirror the next odd one.
                    code += AddGenieFeatureCurve(MiddleHullForm.JsName, x.ToString() + " m", "featureCurve_" + featureCurveId.ToString());
                    featureCurveId++;
                    code += AddGenieFeatureCurve(MiddleHullForm.GetMirroredFaceAlongY0().JsName, x.ToString() + " m", "featureCurve_" + featureCurveId.ToString());
                    featureCurveId++;
                }
            }

            return code;
        }

        /// <summary>
        /// Script for a helper that intersects a plate with the X plane at refX, renames the first
        /// resulting edge, turns it into a feature edge with the given name and deletes the
        /// temporary curve.
        /// </summary>
        private string AddGenieFunction_AddFeatureCurve()
        {
            var sb = new StringBuilder();

            sb.AppendLine(@"//                                                                                           ");
            sb.AppendLine(@"// Function to add feauture curve                                                            ");
            sb.AppendLine(@"//                                                                                           ");
            sb.AppendLine(@"function AddFeatureCurve(targetPlate, refX, featureCurveName)                                ");
            sb.AppendLine(@"{                                                                                            ");
            sb.AppendLine(@"    tmpArrayOfEdges = IntersectSurfacesWithPlane(Array(targetPlate), XPlane3d(refX));        ");
            sb.AppendLine(@"    Rename(tmpArrayOfEdges[0], 'tmpCurve');                                                  ");
            sb.AppendLine(@"    tmpFeatureCurve = FeatureEdge(tmpCurve);                                                 ");
            sb.AppendLine(@"    Rename(tmpFeatureCurve, featureCurveName);                                               ");
            sb.AppendLine(@"    Delete(tmpCurve);                                                                        ");
            sb.AppendLine(@"}                                                                                            ");

            return sb.ToString();
        }

        /// <summary>
        /// refX is inserted unquoted, as callers pass a value with unit such as 12.346 m, while the
        /// curve name is single-quoted.
        /// </summary>
        private string AddGenieFeatureCurve(string plateName, string refX, string featureCurveName)
        {
            return $@"AddFeatureCurve({plateName}, {refX}, '{featureCurveName}');" + "\n";
        }

        /// <summary>
        /// For each non-faulty face, splits every edge not on the hull form at the vertices of all
        /// faces lying on it. Interior points closer than FeaFaceMinimumEdgeLength to an end point
        /// are removed, and each such pair is recorded once in the returned list. Remaining points
        /// are sorted by distance from the edge's first point and joined into sub-edges that keep
        /// the curve type, coedges and hull-form flag. A face's edges are replaced only when at
        /// least one edge was split.
        /// </summary>
        private List<List<FeaPoint>> SplitEdgeOnInnerVertices(List<FeaFace> faces)
        {
            var vertices = FeaGeometryHelper.GetPointsWithCoordinateFromFaces(faces, true, false);
            var innerFaceSplitEdgeVertices = new List<List<FeaPoint>>();
            foreach (var face in faces)
            {
                if (face.FeaFaceType == EnumFeaFaceType.Faulty)
                {
                    continue;
                }

                List<FeaEdge> newEdges = new List<FeaEdge>();
                bool isEdgesSplitted = false;

                for (int i = 0; i < face.FeaEdges.Count; i++)
                {
                    var edge = face.FeaEdges[i];

                    if (edge.IsOnHullForm)
                    {
                        newEdges.Add(edge);
                        continue;
                    }

                    // vStart and vEnd are the first and last matching vertices in the order of the
                    // vertex list, not in order along the edge.
                    var pntsOnEdge = vertices.Where(v => FeaGeometryHelper.IsPointOnStraightSegment(edge, v, true)).ToList();
                    var vStart = pntsOnEdge.First();
                    var vEnd = pntsOnEdge.Last();
                    for (var j = 1; j < pntsOnEdge.Count - 1; j++)
                    {
                        var vCurrent = pntsOnEdge[j];
                        var distanceToStart = vCurrent.DistanceTo(vStart);
                        var distanceToEnd = vCurrent.DistanceTo(vEnd);

                        // Pairs are matched at 0.001 in either order of lookup, so a close pair is
                        // recorded only the first time it is met across all faces.
                        if (distanceToStart < Tolerance.FeaFaceMinimumEdgeLength &&
                            !innerFaceSplitEdgeVertices.Any(ps =>
                                ps.Any(psp => psp.IsSameFeaPoint(vCurrent, 0.001)) &&
                                ps.Any(psp => psp.IsSameFeaPoint(vStart, 0.001))))
                        {
                            innerFaceSplitEdgeVertices.Add(new List<FeaPoint>() { vCurrent, vStart });
                            pntsOnEdge.RemoveAt(j);
                        }
                        else if (distanceToEnd < Tolerance.FeaFaceMinimumEdgeLength &&
                                 !innerFaceSplitEdgeVertices.Any(ps =>
                                     ps.Any(psp => psp.IsSameFeaPoint(vEnd, 0.001)) &&
                                     ps.Any(psp => psp.IsSameFeaPoint(vCurrent, 0.001))))
                        {
                            innerFaceSplitEdgeVertices.Add(new List<FeaPoint>() { vCurrent, vEnd });
                            pntsOnEdge.RemoveAt(j);
                        }
                    }

                    // More than two points means an interior vertex remains; points at 0, 2 and 5
                    // m along the edge give sub-edges 0 to 2 and 2 to 5.
                    if (pntsOnEdge.Count > 2)
                    {
                        isEdgesSplitted = true;
                        pntsOnEdge = pntsOnEdge.OrderBy(v => v.Point3D.DistanceToSquared(edge.FeaPoints.First().Point3D))
                            .ToList(); // order by ascending
                        for (int j = 0; j < pntsOnEdge.Count - 1; j++)
                        {
                            FeaEdge feaEdge =
                                new FeaEdge(new List<FeaPoint> { pntsOnEdge[j], pntsOnEdge[j + 1] },
                                    edge.FeaCurveType);
                            feaEdge.SetRefCoEdges(edge.RefCoEdges);
                            feaEdge.SetIsOnHullForm(edge.IsOnHullForm);
                            newEdges.Add(feaEdge);
                        }
                    }
                    else
                    {
                        newEdges.Add(edge);
                    }
                }

                if (isEdgesSplitted)
                {
                    face.SetFeaEdges(newEdges);
                }
            }

            return innerFaceSplitEdgeVertices;
        }

        /// <summary>
        /// Orders faces with hull-form intersecting ones first, then by distance of box centre from
        /// Y=0, lowest Z, and X distance from midX, the middle hull form box centre or else the
        /// midpoint of the stern and bow limits. Intersecting faces are written first with their
        /// extra hull-form script, then the rest.
        /// </summary>
        private string GetInnerFaceJsCode(List<FeaFace> faces,
            EnumFeaFaceType defaultFaceType = EnumFeaFaceType.PlanePlate,
            bool isTryCatchSupportedInGeniE = false)
        {
            double midX;
            if (this.MiddleHullForm != null)
            {
                var boundingBoxCenter = this.MiddleHullForm.BoundingBox.GetCentre();
                midX = boundingBoxCenter.X;
            }
            else
            {
                midX = (this.SternLimit + this.BowLimit) / 2;
            }

            faces = faces.OrderByDescending(x => x.IntersectingHullForm)
                .ThenBy(x => Math.Abs(x.BoundingBox.GetCentre().Y))
                .ThenBy(x => x.BoundingBox.MinPoint.Z)
                .ThenBy(x => Math.Abs(x.BoundingBox.GetCentre().X - midX)).ToList();


            var code = new StringBuilder();
            code.Append("//\n" + "//Inner middle faces\n" + "//\n");

            var exportFacesIntersectingHullForm = faces.Where(x => x.IntersectingHullForm).ToList();
            var exportFacesNotIntersectingHullForm = faces.Where(x => !x.IntersectingHullForm).ToList();

            foreach (var face in exportFacesIntersectingHullForm)
            {
                code.Append(this.GetJsCodeSingleFace(face, defaultFaceType));
                code.Append(face.GetExtraJsCodeFaceIntersectingHullForm(this._isTryCatchSupportedInGeniE));
            }

            foreach (var face in exportFacesNotIntersectingHullForm)
            {
                code.Append(GetJsCodeSingleFace(face, defaultFaceType));
            }

            return code.ToString();
        }

        /// <summary>
        /// Faulty faces keep their type and script, faces with fewer than three edges become
        /// Faulty, and the rest take defaultFaceType with rebuilt script. Each block is headed by
        /// the face name and wrapped in try/catch markers when the flag is set.
        /// </summary>
        private string GetJsCodeSingleFace(FeaFace face, EnumFeaFaceType defaultFaceType)
        {
            var code = new StringBuilder();
            code.Append("//\n" + "//" + face.JsName + "\n" + "//\n");
            if (this._isTryCatchSupportedInGeniE)
            {
                code.Append(FeaGeoModelConstants.GenieTryCatchStart);
            }

            if (face.FeaFaceType == EnumFeaFaceType.Faulty)
            {
                code.AppendLine(face.JsCode);
            }
            else if (face.FeaEdges.Count < 3)
            {
                face.SetFaceType(EnumFeaFaceType.Faulty, "Face has less than 3 edges");
                face.ResetJsCode();
                code.AppendLine(face.JsCode);
            }
            else
            {
                face.SetFaceType(defaultFaceType);
                face.ResetJsCode();
                code.Append(face.JsCode);
            }

            if (this._isTryCatchSupportedInGeniE)
            {
                code.Append(FeaGeoModelConstants.GenieTryCatchEnd);
            }

            return code.ToString();
        }

        /// <summary>
        /// For each non-faulty plane face whose plane was redefined, gathers its distinct points by
        /// name, looks up their coordinates in points and measures each one's distance from the
        /// face plane. When the spread max minus min exceeds tol and more than five points were
        /// found, IsConcave is called on the face's edges. Example: distances 1e-6 and 6e-6 give a
        /// spread of 5e-6, above 4e-6.
        /// </summary>
        private void CheckIfPointsOnFaceInOnePlane(List<FeaFace> faces, List<FeaPoint> points, double tol)
        {
            foreach (var face in faces)
            {
                if (face.FeaFaceType != EnumFeaFaceType.Faulty && face.IsPlane && face.FeaPlane.IsRedefined)
                {
                    var pnts = new List<FeaPoint>();
                    foreach (var edge in face.FeaEdges)
                    {
                        foreach (var pnt in edge.FeaPoints)
                        {
                            if (!pnts.Any(x => x.JsName == pnt.JsName))
                                pnts.Add(pnt);
                        }
                    }

                    var pns = points.Where(x => pnts.Any(y => y.JsName == x.JsName)).ToList();
                    var prs = pns.Select(x => x.Point3D).ToList();
                    var ds = new List<double>();
                    foreach (var p in prs)
                    {
                        ds.Add(face.FeaPlane.NhPlane.DistanceTo(p));
                    }

                    if (ds.Max() - ds.Min() > tol)
                    {
                        if (prs.Count > 5)
                        {
                            face.IsConcave(face.FeaEdges);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A face goes to the aft list when one of its edges lies wholly on X=SternLimit and to the
        /// forward list for BowLimit. countedEdges is shared across faces, so an edge shared by two
        /// faces (same curve within 0.001) counts only for the first face met.
        /// </summary>
        private void SetEndBeamFeaFaces(List<FeaFace> faces)
        {
            List<FeaEdge> countedEdges = new List<FeaEdge>();
            foreach (var face in faces)
            {
                if (face.FeaFaceType != EnumFeaFaceType.Faulty)
                {
                    if (IsFaceIntersectingX(face, SternLimit, countedEdges))
                    {
                        AftEndBeamFeaFaces.Add(face);
                    }

                    if (IsFaceIntersectingX(face, BowLimit, countedEdges))
                    {
                        FwdEndBeamFeaFaces.Add(face);
                    }
                }
            }
        }

        /// <summary>
        /// Picks faces by the same rule as SetEndBeamFeaFaces with its own fresh countedEdges list,
        /// so the same faces qualify.
        /// </summary>
        private void SetSupportCurveFeaFaces(List<FeaFace> faces)
        {
            List<FeaEdge> countedEdges = new List<FeaEdge>();
            foreach (var face in faces)
            {
                if (face.FeaFaceType != EnumFeaFaceType.Faulty)
                {
                    if (IsFaceIntersectingX(face, SternLimit, countedEdges))
                    {
                        AftEndSupportCurveFeaFaces.Add(face);
                    }

                    if (IsFaceIntersectingX(face, BowLimit, countedEdges))
                    {
                        FwdEndSupportCurveFeaFaces.Add(face);
                    }
                }
            }
        }

        /// <summary>
        /// The first edge with every point within Snap of refX that matches no edge already counted
        /// is recorded and gives true; a face with no such edge gives false.
        /// </summary>
        private bool IsFaceIntersectingX(FeaFace face, double refX, List<FeaEdge> countedEdges)
        {
            // If faces boundingbox intersected refX plane, no support curve should be defined for the face.
            if (Math.Abs(face.BoundingBox.GetCentre().X - refX) < Tolerance.FeaTransversePlateBoundingXTol)
            {
                return false;
            }

            foreach (var edge in face.FeaEdges)
            {
                if (edge.FeaPoints.All(x => Math.Abs(x.X - refX) < Tolerance.Snap) == true &&
                    countedEdges.Any(y => y.IsSameCurve(edge, 0.001)) == false)
                {
                    countedEdges.Add(edge);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds faces with no reference face and faces whose first surface is STRDECK or
        /// WEATHERDECK; the list is appended to on each call.
        /// </summary>
        private void SetWetSurfaceDeck(List<FeaFace> faces)
        {
            foreach (var face in faces)
            {
                if (face.RefFaces.Count == 0)
                {
                    // Knuckle removed wetsurface deck
                    WetSurfaceDeck.Add(face);
                }
                else
                {
                    var typeOfSurfaceObject = face.RefFaces.First().Faces.First().Surface.FunctionType;
                    if (typeOfSurfaceObject == EnumSurfaceFunctionType.STRDECK ||
                        typeOfSurfaceObject == EnumSurfaceFunctionType.WEATHERDECK)
                    {
                        WetSurfaceDeck.Add(face);
                    }
                }
            }
        }

        #endregion Export
    }
}
