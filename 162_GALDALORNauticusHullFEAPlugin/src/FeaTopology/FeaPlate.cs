/*
 * Turns one panel's mapped faces, seams, scantling segments, stiffeners and openings into script
 * text held in JsCode. A constructor stores the inputs and derives IsOnHullform from the faces.
 * SetJsCode then starts JsCode with face joining, plate type, optional flattening and set
 * membership, and the setup methods append seam, scantling, stiffener and opening commands to the
 * same string, so call order decides command order. Seams on all-planar plates become cutting
 * planes or trimmed lines; on curved plates they are grouped by plane and connection and added by
 * intersection or projection. BoundingBox is built from the faces on first read and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology
{
    public class FeaPlate : IFeaItem
    {
        #region Fields
        /// <summary>
        /// Cache behind BoundingBox. It is null until the first read and this class never clears
        /// it, so later edits to FeaFaces do not change the returned box.
        /// </summary>
        BoundingBox _boundingbox;

        #endregion Fields

        #region Properties

        /// Gets the NhPanel
        public Panel NhPanel { get; private set; }

        /// Gets the NhUVsegments
        public List<UVSegment> NhUvsegments { get; private set; }

        /// Gets the JsCode
        public string JsCode { get; private set; }

        /// Gets the JsName
        public string JsName { get; private set; }

        /// Gets a value indicating whether IsUVExtrusion
        public bool IsUVExtrusion { get; private set; }

        /// Gets a value indicating whether IsOnHullform
        public bool IsOnHullform { get; private set; }

        /// Gets or sets the FeaFaces
        public List<FeaFace> FeaFaces { get; set; } = new List<FeaFace>();

        /// Gets or sets the FeaSeams
        public List<FeaCurve> FeaSeams { get; set; } = new List<FeaCurve>();

        /// Gets or sets the FeaSets
        public List<FeaSet> FeaSets { get; set; } = new List<FeaSet>();

        /// Gets or sets the FeaStiffeners
        public List<FeaStiffener> FeaStiffeners { get; set; } = new List<FeaStiffener>();

        /// Gets or sets the FeaOpenings
        public List<FeaOpening> FeaOpenings { get; set; } = new List<FeaOpening>();

        /// Gets or sets the FeaSegments
        public List<FeaSegment> FeaSegments { get; set; } = new List<FeaSegment>();

        /// Gets or sets the NhPanelRefSurfaces
        public List<RefSurface> NhPanelRefSurfaces { get; set; } = new List<RefSurface>();

        /// <summary>
        /// Union of every face's box from GetNhFacesBoundingBox. First() throws when FeaFaces is
        /// empty, so nothing that reads this may run on a plate without faces.
        /// </summary>
        public BoundingBox BoundingBox
        {
            get
            {
                if (this._boundingbox == null)
                {
                    // Starts from the first face's box, and the loop from index 1 grows that same
                    // object with each remaining face's box.
                    this._boundingbox = this.FeaFaces.First().GetNhFacesBoundingBox();
                    for (int i = 1; i < this.FeaFaces.Count; i++)
                    {
                        this._boundingbox.Update(this.FeaFaces[i].GetNhFacesBoundingBox());
                    }
                }
                return this._boundingbox;
            }
        }

        #endregion Properties

        #region Constructors

        /// Initializes a new instance of the <see cref="FeaPlate" /> class.
        public FeaPlate()
        {
        }

        /// Initializes a new instance of the <see cref="FeaPlate" /> class.
        /// <param name="nhPanel">The nhpanel</param>
        /// <param name="jsName">The jsname</param>
        /// <param name="feaFaces">The feafaces</param>
        /// <param name="nhPanelRefSurfaces">The nhpanelrefsurfaces</param>
        /// <param name="seams">The seams</param>
        /// <param name="stiffeners">The stiffeners</param>
        /// <param name="segments">The segments</param>
        /// <param name="feaSets">The feasets</param>
        /// <param name="feaOpenings">The feaopenings</param>
        /// <param name="isUVExtrusion">The isuvextrusion</param>
        public FeaPlate(Panel nhPanel, string jsName, List<FeaFace> feaFaces, List<RefSurface> nhPanelRefSurfaces,
            List<FeaCurve> seams, List<FeaStiffener> stiffeners, List<FeaSegment> segments, List<FeaSet> feaSets, List<FeaOpening> feaOpenings = null,
            bool isUVExtrusion = false, List<FeaPlate> allInnerPlates = null)
        {
            // Plain assignments come first because SetJsCode and the setup methods read these
            // members.
            this.NhPanel = nhPanel;
            this.JsName = jsName;
            this.FeaSegments = segments;
            this.FeaSeams = seams;
            this.FeaStiffeners = stiffeners;
            // feaOpenings defaults to null and replaces the empty list set by the initializer;
            // SetupOpenings tests for null before use.
            this.FeaOpenings = feaOpenings;
            this.NhPanelRefSurfaces = nhPanelRefSurfaces;
            this.FeaFaces = feaFaces;
            this.FeaSets = feaSets;
            this.IsUVExtrusion = isUVExtrusion;
            // True when any face reports IsOnHullForm; false for an empty face list.
            this.IsOnHullform = this.SetIfOnHullform();
            // SetJsCode resets JsCode to empty, so it must run before the setup calls, whose
            // output is appended and would otherwise be lost.
            this.SetJsCode();
            // Order here is seams and scantlings, then stiffeners (given allInnerPlates), then
            // openings, and JsCode receives their script in that order.
            this.SetupFeaSeamsByIntersections();
            this.SetupStiffeners(allInnerPlates);
            this.SetupOpenings();
        }

        /// Initializes a new instance of the <see cref="FeaPlate" /> class.
        /// <param name="nhPanel">The nhpanel</param>
        /// <param name="uvSegments">The uvsegments</param>
        /// <param name="nhPanelRefSurfaces">The nhpanelrefsurfaces</param>
        /// <param name="jsName">The jsname</param>
        /// <param name="feaFaces">The feafaces</param>
        /// <param name="seams">The seams</param>
        /// <param name="stiffeners">The stiffeners</param>
        /// <param name="segments">The segments</param>
        /// <param name="feaSets">The feasets</param>
        /// <param name="feaOpenings">The feaopenings</param>
        /// <param name="isUVExtrusion">The isuvextrusion</param>
        public FeaPlate(Panel nhPanel, List<UVSegment> uvSegments, List<RefSurface> nhPanelRefSurfaces, string jsName, List<FeaFace> feaFaces,
            List<FeaCurve> seams, List<FeaStiffener> stiffeners, List<FeaSegment> segments, List<FeaSet> feaSets, List<FeaOpening> feaOpenings = null,
            bool isUVExtrusion = false)
        {
            this.NhPanel = nhPanel;
            this.JsName = jsName;
            // Only this constructor sets NhUvsegments; the other one leaves it null.
            this.NhUvsegments = uvSegments;
            this.FeaSegments = segments;
            this.FeaSeams = seams;
            this.FeaStiffeners = stiffeners;
            this.FeaOpenings = feaOpenings;
            this.NhPanelRefSurfaces = nhPanelRefSurfaces;
            this.FeaFaces = feaFaces;
            this.FeaSets = feaSets;
            this.IsUVExtrusion = isUVExtrusion;
            this.IsOnHullform = this.SetIfOnHullform();
            this.SetJsCode();
            // Stiffeners and openings are set up before seams here, so the seam and scantling
            // script follows them in JsCode, and SetupStiffeners gets no list of inner plates.
            this.SetupStiffeners();
            this.SetupOpenings();
            this.SetupFeaSeamsByIntersections();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Rebuilds the opening part of JsCode from scratch: joining faces, plate type, optional
        /// flattening, then set membership.
        /// </summary>
        public void SetJsCode()
        {
            this.JsCode = string.Empty;
            // A plate without faces gets only an error comment and no set membership, unless its
            // name is the hull form name or that name plus the mirror affix; those names continue
            // to the normal path.
            if (this.FeaFaces.Count == 0 && 
                this.JsName != FeaConstants.HullFormName && 
                this.JsName != FeaConstants.HullFormName + FeaConstants.MirrorNameAffix)
            {
                this.JsCode = "// Error: No genie plate mapped with pannel " + this.JsName + "\n";
                return;
            }
            // Join, plate type and flattening share one try/catch pair; set membership gets its
            // own pair in GetJsCodeAddPlateToSets.
            this.JsCode += FeaGeoModelConstants.GenieTryCatchStart;
            this.JsCode += this.GetJsCodeJoinPlanarFaces(this.JsName, this.FeaFaces);

            // The plate type line is emitted only when the helper classes the panel as a
            // non-structural type.
            if (FeaModelHelper.IsPannelNonStrType(this.NhPanel))
            {
                this.JsCode += this.JsName + ".plateType = " + FeaConstants.NonStrTypeName + ";\n";
            }

            // Flattening is emitted only for a UV extrusion whose box lies on an X plane by the
            // helper's test, whose faces all lie off the hull form and are all planar. The &&
            // short-circuit means BoundingBox is only built for UV extrusions.
            if (this.IsUVExtrusion && FeaModelHelper.IsBoundBoxOnXPlane(this.BoundingBox))
            {
                if (this.FeaFaces.All(f => !f.IsOnHullForm))
                {
                    if (this.FeaFaces.All(f => f.IsPlane))
                    {
                        this.JsCode += this.JsName + ".ConvertCurvedShellToFlatPlate();\n";
                    }
                }
            }
            this.JsCode += FeaGeoModelConstants.GenieTryCatchEnd;
            this.JsCode += this.GetJsCodeAddPlateToSets();
        }

        /// <summary>
        /// Returns an empty string when there are no sets. Otherwise it emits one Add line per set
        /// inside a single try/catch pair; for sets A and B on plate P the lines are A.Add(P); and
        /// B.Add(P);.
        /// </summary>
        private string GetJsCodeAddPlateToSets()
        {
            StringBuilder sb = new StringBuilder();
            if (this.FeaSets.Count > 0)
            {
                sb.Append(FeaGeoModelConstants.GenieTryCatchStart);
                foreach (FeaSet set in this.FeaSets)
                {
                    sb.AppendLine(set.JsName + ".Add(" + this.JsName + ");");
                }
                sb.Append(FeaGeoModelConstants.GenieTryCatchEnd);
            }
            return sb.ToString();
        }

        /// Gets the js code that joins the faces into one plate
        /// <param name="panelName">The panelname</param>
        /// <param name="faces">The faces</param>
        /// <returns>The string</returns>
        private string GetJsCodeJoinPlanarFaces(string panelName, List<FeaFace> faces)
        {
            // The flip text is always written with AppendLine, so the result starts with a line
            // that may be empty.
            StringBuilder result = new StringBuilder();

            // Flip over flange side panels and top panel.
            result.AppendLine(this.GetFlipFlangeString());
            // With one face, the only step is renaming it to the panel name, skipped when the
            // names already match. With no faces, nothing follows the flip line.
            if (faces.Count == 1)
            {
                if (faces.First().JsName != panelName)
                    result.AppendLine("Rename(" + faces.First().JsName + ",'" + panelName + "');");
            }
            else if (faces.Count > 1)
            {
                // Faulty faces are listed as comments only; the rename and join commands below are
                // still written for every face.
                var errorFaces = faces.Where(x => x.FeaFaceType == EnumFeaFaceType.Faulty).ToList();
                if (errorFaces.Count > 0)
                {
                    result.AppendLine("//" + panelName + " is not joined. Because the following faces contain error: ");
                    errorFaces.ToList().ForEach(x => { result.AppendLine("// - " + x.JsName); });
                }
                // ResetBoundingBox is called on every face before the join commands are built.
                faces.ForEach(x => { x.ResetBoundingBox(); });
                // The first face takes the panel name and the rest are joined into it. For faces
                // F1, F2, F3 and panel P this gives Rename(F1,'P'); P.join(F2); P.join(F3);
                // P.simplifyTopology();.
                result.AppendLine("Rename(" + faces.First().JsName + ",'" + panelName + "');");
                for (int i = 1; i < faces.Count; i++)
                {
                    result.AppendLine(panelName + ".join(" + faces[i].JsName + ");");
                }
                result.AppendLine(panelName + ".simplifyTopology();");
            }
            return result.ToString();
        }

        /// Gets the flipflangestring
        /// <returns>The string</returns>
        private string GetFlipFlangeString()
        {
            // Applies only to plates whose JsName contains the flange key; every other plate gets
            // an empty string.
            string cmdStr = string.Empty;
            if (this.JsName.Contains(FeaConstants.FlangePlateNameKey))
            {
                // Target point uses the X of the first face's box centre with Y 0 and Z 5. Every
                // face is flipped toward it, and the commands are joined with no line breaks.
                FeaPoint centerPnt = new FeaPoint(this.FeaFaces.First().BoundingBox.GetCentre().X, 0, 5);
                // Need to flip the normal over. Flange side panel normal should be pointing outside.
                foreach (FeaFace face in this.FeaFaces)
                {
                    cmdStr += face.JsName + ".flipNormalTowardsPoint(" + centerPnt.JsCode + ");";
                }
            }
            return cmdStr;
        }

        /// Sets the ifonhullform
        private bool SetIfOnHullform()
        {
            // Returns the flag rather than setting it; the constructors assign the result to
            // IsOnHullform.
            return this.FeaFaces.Any(ff => ff.IsOnHullForm);
        }

        /// Gets the seamandsegmentjscode
        public string GetSeamAndSegmentJsCode()
        {
            // Collects the seams that end up as seam curves; at the end it replaces FeaSeams.
            // Seams written as cutting planes are not added, so they drop out of FeaSeams.
            List<FeaCurve> fixedSeams = new List<FeaCurve>();
            string jsCode = string.Empty;
            if (this.FeaSeams.Count > 0)
            {
                // All-planar plates use the straight-cut path below; any curved face sends all
                // seams to GetSeamJsCode_CurvedSurface.
                if (this.FeaFaces.All(x => x.IsPlane))
                {
                    var newSeams = new List<FeaCurve>();
                    var sameLineSeams = new List<FeaCurve>();
                    foreach (var seam in this.FeaSeams)
                    {
                        OBBEBEX.One.Geometry.Plane plane = default;
                        // A seam becomes a cutting plane when the plate is not a UV extrusion and
                        // the seam has exactly two points or its points define a plane.
                        if (!this.IsUVExtrusion &&
                            (seam.FeaPoints.Count == 2 ||
                             FeaPlane.GetFeaPlaneFromPoint3ds(seam.FeaPoints.Select(p => p.Point3D).ToList(), out plane)))
                        {
                            // A seam on the same straight line as one already written is skipped,
                            // so each line yields one cut.
                            if (sameLineSeams.Any(ss => FeaGeometryHelper.AreTwoStraightCurveOnSameLine(ss, seam)))
                            {
                                continue;
                            }
                            // The plane runs through the seam's first and last points and through
                            // the first point moved along the first face's normal, so it contains
                            // the chord and stands square to the plate. For p1 (0,0,0), p2 (2,0,0)
                            // and normal (0,0,1), p3 is (0,0,1) and the plane is y = 0.
                            var p1 = seam.FeaPoints.First();
                            var p2 = seam.FeaPoints.Last();
                            var norm = this.FeaFaces.First().PlaneNormal;
                            var p3 = new FeaPoint(p1.X + norm.X, p1.Y + norm.Y, p1.Z + norm.Z);
                            jsCode += FeaGeoModelConstants.GenieTryCatchStart;
                            jsCode += this.JsName + ".AddSeams(Plane3d(" + p1.JsCode + "," + p2.JsCode + ", " + p3.JsCode + "));\n";
                            jsCode += FeaGeoModelConstants.GenieTryCatchEnd;
                            sameLineSeams.Add(seam);
                            continue;
                        }

                        // Other seams are cut down to 12 points in place, trimmed to the plate
                        // box, made into a two-point line and passed to
                        // ExtendFeaCurveEndByDistanceIfOB with 0.2 at each end.
                        seam.ReduceFeaPointsNo(12);
                        var newSeam = new FeaCurve(FeaModelHelper.TrimCurveByBoundingBox(seam.NHCurve, this.BoundingBox), EnumFeaCurveType.TwoPointsLine);
                        newSeam = FeaModelHelper.ExtendFeaCurveEndByDistanceIfOB(newSeam, 0.2, 0.2, this, out bool isAdjusted, false);
                        newSeams.Add(newSeam);
                    }
                    // Each trimmed seam writes its own definition and then AddSeam, in a separate
                    // try/catch pair, and is recorded as a kept seam.
                    foreach (var newSeam in newSeams)
                    {
                        jsCode += FeaGeoModelConstants.GenieTryCatchStart;
                        jsCode += newSeam.JsCode;
                        jsCode += this.JsName + ".AddSeam(" + newSeam.JsName + ");\n";
                        jsCode += FeaGeoModelConstants.GenieTryCatchEnd;
                        fixedSeams.Add(newSeam);
                    }
                }
                else
                {
                    // The curved path appends its kept seams to fixedSeams through the list
                    // parameter.
                    jsCode += this.GetSeamJsCode_CurvedSurface(this.FeaSeams, fixedSeams);
                }
            }
            // From here on FeaSeams holds only the kept seams, which the single-segment test below
            // reads.
            this.FeaSeams = fixedSeams;

            /* Open try...catch block */
            jsCode += FeaGeoModelConstants.GenieTryCatchStart;
            // Segments are sorted by CoG X, with ties broken by the CoG point's name, so the
            // script order follows geometry rather than input order.
            if (this.FeaSegments.Count > 0)
            {
                List<FeaSegment> segmentOrderedByCoGxCoords = this.FeaSegments.OrderBy(x => x.CoG.X).ThenBy(x => x.CoG.JsName).ToList();
                // UV extrusions get one assignment call per segment, located by the segment's CoG.
                if (this.IsUVExtrusion)
                {
                    foreach (var seg in segmentOrderedByCoGxCoords)
                    {
                        jsCode += "AssignScantlingPropertiesToUVObject(" + this.JsName + ", " + seg.CoG.JsCode + ", " + seg.FeaMaterial.JsName + ", " + seg.FeaThickness.JsName + ");\n";
                    }
                }
                else
                {
                    /* Assign scantling properties */
                    bool panelShouldUpdateMaterialInCurrentGenieSessionOnly = true;
                    // scantlingArray is a flat list of triples: a point loop, a material and a
                    // thickness for each reference-face boundary.
                    jsCode += "scantlingArray = new Array();\n";
                    foreach (var seg in segmentOrderedByCoGxCoords)
                    {
                        List<List<Curve>> refFacesList = new List<List<Curve>>();
                        // Each segment's reference faces are converted without merging. Boundary
                        // curves come from the face's FeaEdges, or from the edges of its first
                        // reference face's first face when it has none, and are then broken into
                        // short straight segments.
                        foreach (FeaFace refFace in GetFeaFaceHelper.GetFeaFaces(seg.RefFaces, true, GetFeaFaceHelper.FeaFaceBoundaryCriteria.NoMergingRefFaces))
                        {
                            List<Curve> curveList = new List<Curve>();
                            if (refFace.FeaEdges.Count == 0)
                            {
                                curveList = refFace.RefFaces.First().Faces.First().Edges.Select(x => x.Curve).ToList();
                            }
                            else
                            {
                                curveList = refFace.FeaEdges.Select(x => x.NHCurve).ToList();
                            }
                            refFacesList.Add(FeaGeometryHelper.GetBoundaryShortStraightSegments(curveList));
                        }
                        
                        // With one segment and no kept seams, the material and thickness are set
                        // on the plate directly, and the scantling array stays empty.
                        if (this.FeaSegments.Count == 1 && this.FeaSeams.Count == 0)
                        {
                            // Only one material and one thicknesss
                            var point = this.FeaFaces.First().InPlaneRefPoint;
                            // The reference point is the first face's InPlaneRefPoint, or that
                            // face's box centre when the point has no JsName.
                            if (point.JsName is null)
                            {
                                point = new FeaPoint(this.FeaFaces.First().BoundingBox.GetCentre());
                            }

                            // The test box is the union of all boundary boxes. The first list is
                            // included twice, which does not change the union.
                            BoundingBox bb = CurveListExtensions.GetBoundingBox(refFacesList.First());
                            foreach (List<Curve> fList in refFacesList)
                            {
                                bb.Update(CurveListExtensions.GetBoundingBox(fList));
                            }
                            // If the reference point lies outside the box within Tolerance.Snap,
                            // nothing is assigned here and the flag stays true, so the batch call
                            // below gets the empty array.
                            if (bb.Includes(point.Point3D, Tolerance.Snap))
                            {
                                jsCode += this.JsName + ".Material = " + seg.FeaMaterial.JsName + ";\n";
                                jsCode += this.JsName + ".Thickness = " + seg.FeaThickness.JsName + ";\n";
                                panelShouldUpdateMaterialInCurrentGenieSessionOnly = false;
                            }
                        }
                        else
                        {
                            // Each boundary adds its loop of unique curve end points and the
                            // segment's material and thickness. A square face gives new Array(a,
                            // b, c, d).
                            foreach (List<Curve> refface in refFacesList)
                            {
                                List<FeaPoint> refFaceUniquePointsList = FeaGeometryHelper.GetUniqueFeaPointsFromCurvesEnds(refface);

                                jsCode += "TempPntLoop = new Array(";
                                refFaceUniquePointsList.ForEach(x => { jsCode += x.JsCode + ", "; });
                                if (refFaceUniquePointsList.Count > 0)
                                {
                                    // Cuts the trailing ", " left after the last point. The count
                                    // check keeps an empty loop from losing the "(" of new Array(.
                                    jsCode = jsCode.Remove(jsCode.Length - 2);
                                }
                                jsCode += ");\n";
                                jsCode += "scantlingArray.Add(TempPntLoop);\n";
                                // This line has no newline, so the material and thickness adds
                                // share one script line.
                                jsCode += "scantlingArray.Add(" + seg.FeaMaterial.JsName + ");";
                                jsCode += "scantlingArray.Add(" + seg.FeaThickness.JsName + ");\n";
                            }
                        }
                    }
                    // IndexOf == 0 means the name starts with the hull form name, which also
                    // covers the mirrored name. Such plates get the batch call only if no direct
                    // assignment was made; every other plate always gets the 3D call.
                    if (this.JsName.IndexOf(FeaConstants.HullFormName) == 0)
                    {
                        if (panelShouldUpdateMaterialInCurrentGenieSessionOnly)
                        {
                            // Assign Hull properties in batch,  if name is like "HULL..."
                            jsCode += "AssignScantlingPropertiesToHull(" + this.JsName + ", scantlingArray);";
                        }
                    }
                    else
                    {
                        jsCode += "AssignScantlingPropertiesTo3DObject(" + this.JsName + ", scantlingArray);";
                    }
                }
            }
            else
            {
                // A plate without segments gets the dummy material and the dummy 10 mm thickness
                // names.
                jsCode += this.JsName + ".Material = " + FeaConstants.DummyMaterialName_NS + ";\n";
                jsCode += this.JsName + ".Thickness = " + FeaConstants.Dummy10mmThicknessName + ";\n";
            }

            /* Close try...catch block */
            jsCode += FeaGeoModelConstants.GenieTryCatchEnd;

            return jsCode;
        }

        /// Gets the seamjscode curvedsurface
        /// <param name="seams">The seams</param>
        /// <param name="newSeams">The newseams</param>
        /// <returns>The string</returns>
        private string GetSeamJsCode_CurvedSurface(
            List<FeaCurve> seams,
            List<FeaCurve> newSeams)
        {
            // Appends the new seam curves it creates to newSeams, which is the caller's
            // fixedSeams.
            string jsCode = string.Empty;
            List<FeaCurve> curvesInOnePlane = new List<FeaCurve>();
            List<FeaCurve> curvesIn3Dplane = new List<FeaCurve>();
            // Seams whose curve yields a plane object go to the planar group; the rest are treated
            // as 3D curves.
            for (int i = 0; i < seams.Count; ++i)
            {
                if (seams[i].NHCurve.TryGetPlaneObjectFromCurve() != null)
                {
                    curvesInOnePlane.Add(seams[i]);
                }
                else
                {
                    curvesIn3Dplane.Add(seams[i]);
                }
            }
            var newSeamsJs = new List<string>();
            // Each 3D seam is worked on as a copy with zero offset, so the input seam stays
            // unchanged.
            foreach (var seam in curvesIn3Dplane)
            {
                FeaCurve adjustedSeam = new FeaCurve();
                adjustedSeam.CopyFrom(seam, new Vector3D(0, 0, 0));
                double xLength = adjustedSeam.BoundingBox.MaxPoint.X - adjustedSeam.BoundingBox.MinPoint.X;
                double yLength = adjustedSeam.BoundingBox.MaxPoint.Y - adjustedSeam.BoundingBox.MinPoint.Y;
                double zLength = adjustedSeam.BoundingBox.MaxPoint.Z - adjustedSeam.BoundingBox.MinPoint.Z;
                // When the seam's box is longest in X, the seam is cut to the plate's X range. A
                // box of 10 by 1 by 0.5 is trimmed; one of 1 by 10 by 0.5 is not.
                if (xLength > yLength && xLength > zLength)
                {
                    adjustedSeam.TrimCurveByXLimits(this.BoundingBox.MinPoint.X, this.BoundingBox.MaxPoint.X, false);
                }
                adjustedSeam.ReduceFeaPointsNo(12);
                // A seam whose 12 reduced points now define a plane joins the planar group.
                // Otherwise it is extended 0.1 at each end, written as a curve and queued for
                // projection.
                if (FeaGeometryHelper.GetPlaneObjectFromPoints(adjustedSeam.FeaPoints) != null)
                {
                    curvesInOnePlane.Add(adjustedSeam);
                }
                else
                {
                    FeaCurve newSeam = FeaModelHelper.ExtendFeaCurveEndByDistanceIfOB(adjustedSeam, 0.1, 0.1, this, out bool IsAdjustedInIf, true);
                    jsCode += newSeam.JsCode;
                    newSeamsJs.Add(newSeam.JsName);
                    newSeams.Add(newSeam);
                }
            }

            // Planar seams are written before the projection block, and that call also appends its
            // seams to newSeams.
            jsCode += this.GetSeamJsCode_CurvedSurface_SeamOnOnePlane(curvesInOnePlane, newSeams);

            // All non-planar seams are sent in one AddSeamsByProjection call through an array of
            // their names; the block is skipped when there are none.
            if (newSeamsJs.Count > 0)
            {
                jsCode += FeaGeoModelConstants.GenieTryCatchStart;
                jsCode += " var seamCurveArray = new Array();\n";
                foreach (string s in newSeamsJs)
                {
                    jsCode += " seamCurveArray.Add(" + s + ");\n";
                }
                jsCode += " AddSeamsByProjection(seamCurveArray, '" + this.JsName + "');\n";
                jsCode += FeaGeoModelConstants.GenieTryCatchEnd;
            }
            return jsCode;
        }

        /// Gets the seamjscode curvedsurfaceseamononeplane
        /// <param name="seams">The seams</param>
        /// <param name="newSeams">The newseams</param>
        /// <returns>The string</returns>
        private string GetSeamJsCode_CurvedSurface_SeamOnOnePlane(List<FeaCurve> seams, List<FeaCurve> newSeams)
        {
            // Writes one intersection command per merged seam chain, using a cutting plane and a
            // limiting box.
            string jsCode = string.Empty;
            // Seams are first grouped by shared ends and common plane or direction, then each
            // group is merged into one spline.
            var planarSeamsGroupedByConnectionAndDirection = this.GroupSeamsByPlaneAndConnection(seams);
            var planarSeams = this.GetConnectedSeams(planarSeamsGroupedByConnectionAndDirection);

            // Extension is 0.2 when JsName equals the hull form name exactly and 0.5 otherwise; a
            // mirrored hull name gets 0.5.
            double extensionDistance = (this.JsName == FeaGeoModelConstants.HullFormName) ? 0.2 : 0.5;
            List<FeaPoint> allEndPoints = new List<FeaPoint>();
            // End points of all merged seams are pooled so that an end found only once, meaning no
            // other seam shares it, can be treated as free.
            planarSeams.ForEach(es => { allEndPoints.AddRange(es.EndPoints); });
            foreach (FeaCurve es in planarSeams)
            {
                try
                {
                    jsCode += "// Add seam " + es.JsName + " to plate " + this.JsName + ": \n";
                    FeaPoint seamPlanePnt = es.FeaPoints.First();
                    // The seam plane comes from the curve, or from its points when the curve gives
                    // none.
                    PlaneObject seamPlaneObj = es.NHCurve.TryGetPlaneObjectFromCurve();
                    if (seamPlaneObj == null)
                    {
                        // This curve contain only two end points. Let's get the plane from the curve points.
                        seamPlaneObj = FeaGeometryHelper.GetPlaneObjectFromPoints(es.FeaPoints);
                    }
                    Vector3D referenceNormal = seamPlaneObj.GetNormal();
                    // Get surface normal at mid point of seam
                    List<Surface> adjacentRefSurfaces = this.NhPanelRefSurfaces.Select(s => s.Surface).Distinct().ToList();
                    // The surface normal is sampled at the seam point with index Count / 2, for
                    // example index 2 of 5 points.
                    Vector3D adjacentSurfaceNormal = this.GetSurfaceNormalAtPoint(
                        adjacentRefSurfaces,
                        es.FeaPoints[es.FeaPoints.Count / 2].Point3D);

                    // A seam plane within 10 degrees of the surface, or of its reverse, would lie
                    // almost in the surface. Its normal is replaced by the seam direction crossed
                    // with the surface normal: direction (1,0,0) and surface normal (0,0,1) give
                    // (0,-1,0), a plane that holds the seam and stands square to the surface.
                    double refAndAdjAngle = Vector3D.AngleBetween(adjacentSurfaceNormal, referenceNormal);
                    if (refAndAdjAngle < 10 || refAndAdjAngle > 170)
                    {
                        // Get cross product of seam direction and adjacent surface normal, should be the plane normal
                        Vector3D dir = es.EndPoints.First().Point3D - es.EndPoints.Last().Point3D;
                        dir /= dir.Length;
                        referenceNormal = Vector3D.CrossProduct(dir, adjacentSurfaceNormal);
                    }

                    // The limit box is the seam box grown by the extension on every side. Only its
                    // upper Z, held in y, may be raised further.
                    var bb = es.BoundingBox;

                    var furthestPoint = bb.MaxPoint;
                    var y = furthestPoint.Z + extensionDistance;
                    // projectY is the angle between the X axis and the plane normal. When it lies
                    // within 30 degrees of either direction and the first face has more than 3
                    // VCurves, the two VCurves nearest in X to the seam's first point are checked.
                    var projectY = Vector3D.AngleBetween(new Vector3D(1.0,0,0), referenceNormal);
                    if (this.FeaFaces.First().VCurves.Count > 3 && (projectY < 30 || projectY > 150))
                    {
                        var ofcs = this.FeaFaces.First().VCurves.OrderBy(c => Math.Abs(c.FeaPoints.First().X - seamPlanePnt.X)).ToList();
                        var z1 = ofcs[0].FeaPoints.Last().Z;
                        var z2 = ofcs[1].FeaPoints.Last().Z;
                        var maxZ = Math.Max(z2, z1);
                        var minZ = Math.Min(z1, z2);
                        // If the upper limit falls between the Z ends of those two curves, it is
                        // moved above the higher one. With extension 0.5, max Z 8 and curve ends
                        // at 8.2 and 9.0, y goes from 8.5 to 9.5.
                        if (y > minZ && y < maxZ)
                        {
                            y = maxZ + extensionDistance;
                        }
                    }
                    var pnt1 = new FeaPoint(bb.MinPoint.X - extensionDistance, bb.MinPoint.Y - extensionDistance, bb.MinPoint.Z - extensionDistance);
                    var pnt2 = new FeaPoint(bb.MaxPoint.X + extensionDistance, bb.MaxPoint.Y + extensionDistance, y);
                    double adjusterForBoundingBox1 = 0.0;
                    double adjusterForBoundingBox2 = 0.0;
                    // n1 and n2 are true when that end occurs once in the pooled end points within
                    // 0.001, i.e. the end is free.
                    var n1 = allEndPoints.Count(x => x.IsSameFeaPoint(es.FeaPoints.First(), 0.001)) == 1;
                    var n2 = allEndPoints.Count(x => x.IsSameFeaPoint(es.FeaPoints.Last(), 0.001)) == 1;
                    bool isOnHullForm1 = FeaGeometryHelper.IsPointWithinHullformFaces(es.FeaPoints.First(), this.FeaFaces, 0.1);
                    bool isOnHullForm2 = FeaGeometryHelper.IsPointWithinHullformFaces(es.FeaPoints.Last(), this.FeaFaces, 0.1);
                    // A free end that also lies within the hull form faces, within 0.1, is
                    // extended by the extension distance.
                    if (n1 && isOnHullForm1)
                    {
                        adjusterForBoundingBox1 = extensionDistance;
                    }
                    if (n2 && isOnHullForm2)
                    {
                        adjusterForBoundingBox2 = extensionDistance;
                    }
                    // ttLimit is "false" only when both ends are free and neither lies on the hull
                    // form; every other case writes "true".
                    string ttLimit = (n1 && !isOnHullForm1) && n2 && !isOnHullForm2 ? "false" : "true" ;
                    // The extended seam is recorded in newSeams, but the command itself uses the
                    // plane point and box taken from the seam before extension.
                    FeaCurve newSeam = FeaModelHelper.ExtendFeaCurveEndByDistanceIfOB(es, adjusterForBoundingBox1, adjusterForBoundingBox2, this, out bool IsAdjustedInIf, false);
                    newSeams.Add(newSeam);
                    jsCode += FeaGeoModelConstants.GenieTryCatchStart;
                    jsCode += "AddSeamsByIntersection(" + this.JsName + ", " + seamPlanePnt.JsCode + ", " + new FeaVector(referenceNormal).JsCode + ", " + pnt1.JsCode + ", " + pnt2.JsCode + ", " + ttLimit + ", '" + es.JsName + "_on_" + this.JsName + "');\n";
                    jsCode += FeaGeoModelConstants.GenieTryCatchEnd;
                }
                catch
                {
                    jsCode += "// Error: Seam at curve " + es.JsName + " on plate " + this.JsName + " is not exported.\n";
                }
            }
            return jsCode;
        }

        /// Gets the surfacenormalatpoint
        /// <param name="surfaces">The surfaces</param>
        /// <param name="pnt">The pnt</param>
        /// <returns>The vector</returns>
        private Vector3D GetSurfaceNormalAtPoint(List<Surface> surfaces, Point3D pnt)
        {
            // Picks the surface whose normal is used. With several surfaces it prefers the
            // smallest box that overlaps the point.
            List<Surface> validSurfaces = new List<Surface>();
            // A single surface is used as is, without checking that it contains the point.
            if (surfaces.Count == 1)
            {
                validSurfaces = surfaces;
            }
            else
            {
                // The search box starts as the point itself and, when any face is on the hull
                // form, is widened by FeaHullFormSnap in Y and Z only.
                BoundingBox b = new BoundingBox(new List<Point3D>() { pnt });
                if (this.FeaFaces.Any(x => x.IsOnHullForm))
                {
                    b.Update(
                        pnt.X, pnt.Y - Tolerance.FeaHullFormSnap, pnt.Z - Tolerance.FeaHullFormSnap,
                        pnt.X, pnt.Y + Tolerance.FeaHullFormSnap, pnt.Z + Tolerance.FeaHullFormSnap);
                }

                foreach (Surface s in surfaces)
                {
                    BoundingBox sBb = s.BoundingBox;
                    // Surfaces whose cached box has min Y at or above 0 get their box from
                    // GetBoundingBox() instead.
                    if (sBb.MinPoint.Y >= 0)
                    {
                        sBb = s.GetBoundingBox();
                    }
                    // For UV extrusions the box is stretched to plus and minus 1e6 in X at its
                    // centre Y and Z, so only Y and Z decide overlap.
                    if (this.IsUVExtrusion)
                    {
                        Point3D centerOfSegment = sBb.GetCentre();
                        sBb.Update(-1e6, centerOfSegment.Y, centerOfSegment.Z);
                        sBb.Update(1e6, centerOfSegment.Y, centerOfSegment.Z);
                    }
                    if (sBb.IsOverlapping(b, 0))
                    {
                        // A surface replaces the current pick when none is chosen yet or when the
                        // pick's BoundingBox volume is larger than this surface's box volume.
                        if (validSurfaces.Count == 0 || validSurfaces.First().BoundingBox.Volume > sBb.Volume)
                        {
                            validSurfaces = new List<Surface> { s };
                        }
                    }
                }
            }
            // When no surface overlaps, First() throws; the caller's catch turns that into an
            // error comment for the seam.
            return validSurfaces.First().GetSurfaceNormal(pnt);
        }

        /// Gets the connectedseams
        /// <param name="groupedSeams">The groupedseams</param>
        /// <returns>The list</returns>
        private List<FeaCurve> GetConnectedSeams(List<List<FeaCurve>> groupedSeams)
        {
            // Produces one spline per group.
            List<FeaCurve> connectedSeams = new List<FeaCurve>();
            foreach (var seams in groupedSeams)
            {
                /* This following function groups the seams which have the same endpoint and with the same direction */
                List<FeaCurve> connectedFeaCurves = FeaGeometryHelper.GetConnectedFeaCurves(seams);
                List<FeaPoint> connectedFeaCurvesPoints = new List<FeaPoint>();
                for (int i = 0; i < connectedFeaCurves.Count; ++i)
                {
                    if (i == 0)
                    {
                        // Points are chained by taking all points of the first curve and then each
                        // later curve without its first point. For A (p0,p1,p2) and B (p2,p3) this
                        // gives p0,p1,p2,p3, which relies on the helper returning curves ordered
                        // end to start.
                        connectedFeaCurvesPoints.AddRange(connectedFeaCurves[i].FeaPoints);
                    }
                    else
                    {
                        connectedFeaCurvesPoints.AddRange(connectedFeaCurves[i].FeaPoints.GetRange(1, connectedFeaCurves[i].FeaPoints.Count - 1));
                    }
                }
                FeaCurve connectedSeam = new FeaCurve(connectedFeaCurvesPoints, EnumFeaCurveType.ShapePreservingCubicSpline);
                connectedSeams.Add(connectedSeam);
            }
            return connectedSeams;
        }

        /// Groups the seamsbyplaneandconnection
        /// <param name="seams">The seams</param>
        /// <returns>The list</returns>
        private List<List<FeaCurve>> GroupSeamsByPlaneAndConnection(List<FeaCurve> seams)
        {
            // The result depends on input order.
            List<List<FeaCurve>> groupedSeams = new List<List<FeaCurve>>();
            foreach (FeaCurve seam in seams)
            {
                bool added = false;
                foreach (List<FeaCurve> list in groupedSeams)
                {
                    // A seam is added to every existing group holding a matching member, so it can
                    // sit in more than one group; groups are never merged. With A and B
                    // unconnected and C matching both, C appears in both groups.
                    if (list.Any(x => this.AreTwoCurvesConnectedAndInOnePlane(seam, x)))
                    {
                        added = true;
                        list.Add(seam);
                    }
                }

                if (added == false)
                {
                    groupedSeams.Add(new List<FeaCurve>() { seam });
                }
            }

            return groupedSeams;
        }

        /// Checks if twocurvesconnectedandinoneplane
        /// <param name="curve1">The curve1</param>
        /// <param name="curve2">The curve2</param>
        /// <returns>The bool</returns>
        private bool AreTwoCurvesConnectedAndInOnePlane(FeaCurve curve1, FeaCurve curve2)
        {
            // Both tolerances are 0.001: fPntTolerance for end matching, and also as the angle
            // limit in degrees for plane normals; angleTolerance for direction checks.
            double fPntTolerance = 0.001;
            double angleTolerance = 0.001;
                // Curves with no end within 0.001 of an end of the other curve are never grouped.
                List<FeaPoint> connectedEndPoints = curve1.EndPoints.Where(x => curve2.EndPoints.Any(y => x.IsSameFeaPoint(y, fPntTolerance))).ToList();
                if (connectedEndPoints.Count == 0)
                {
                    return false;
                }

                PlaneObject curve1Plane = this.GetCurvePlane(curve1);
                PlaneObject curve2Plane = this.GetCurvePlane(curve2);

                // Matching plane normals within 0.001 degrees count as one plane. Reversed
                // normals, about 180 degrees, do not match here.
                if(!(curve1Plane is null) && !(curve2Plane is null))
                {
                    Vector3DS curve1PlaneNormal = curve1Plane.Normal;
                    Vector3DS curve2PlaneNormal = curve2Plane.Normal;
                    if (Vector3D.AngleBetween((Vector3D)curve1PlaneNormal, (Vector3D)curve2PlaneNormal) < fPntTolerance)
                    {
                        return true;
                    }
                }


                // Otherwise a curve straight within 0.1 is compared, by its chord, with the other
                // curve's first or last segment at the shared end. Parallel or opposite within
                // 0.001 degrees counts as connected. Indexing [1] needs at least two points.
                if (curve1.IsStraight(0.1))
                {
                    Vector3D curve1PlaneDirection = curve1.FeaPoints.First().Point3D - curve1.FeaPoints.Last().Point3D;
                    Vector3D curve2PlaneDirection;
                    if (curve2.FeaPoints.First().IsSameFeaPoint(connectedEndPoints.First(), fPntTolerance))
                    {
                        curve2PlaneDirection = curve2.FeaPoints.First().Point3D - curve2.FeaPoints[1].Point3D;
                    }
                    else
                    {
                        curve2PlaneDirection = curve2.FeaPoints.Last().Point3D - curve2.FeaPoints[curve2.FeaPoints.Count - 2].Point3D;
                    }

                    double ang = Vector3D.AngleBetween(curve2PlaneDirection, curve1PlaneDirection);

                    if(ang < angleTolerance || ang > 180 - angleTolerance)
                    {
                        return true;
                    }
                }
                else if(curve2.IsStraight(0.1))
                {
                    Vector3D curve2PlaneDirection = curve2.FeaPoints.First().Point3D - curve2.FeaPoints.Last().Point3D;
                    Vector3D curve1PlaneDirection;
                    if (curve1.FeaPoints.First().IsSameFeaPoint(connectedEndPoints.First(), fPntTolerance))
                    {
                        curve1PlaneDirection = curve1.FeaPoints.First().Point3D - curve1.FeaPoints[1].Point3D;
                    }
                    else
                    {
                        curve1PlaneDirection = curve1.FeaPoints.Last().Point3D - curve1.FeaPoints[curve1.FeaPoints.Count - 2].Point3D;
                    }

                    double ang = Vector3D.AngleBetween(curve1PlaneDirection, curve2PlaneDirection);

                    if (ang < angleTolerance || ang > 180 - angleTolerance)
                    {
                        return true;
                    }
                }

            return false;
        }

        /// Gets the curveplane
        /// <param name="curve">The curve</param>
        /// <returns>The planeobject</returns>
        private PlaneObject GetCurvePlane(FeaCurve curve)
        {
            // Returns null when neither the curve nor its points give a plane; callers check for
            // null.
            PlaneObject curveplane = curve.NHCurve.TryGetPlaneObjectFromCurve();
            if (curveplane == null)
            {
                return FeaGeometryHelper.GetPlaneObjectFromPoints(curve.FeaPoints);
            }
            return curveplane;
        }

        /// Sets the FeaSeams by intersections
        private void SetupFeaSeamsByIntersections()
        {
            // Seams are split at their crossings before the seam and segment script is appended to
            // JsCode.
            this.ResetFeaSeams();
            this.JsCode += this.GetSeamAndSegmentJsCode();
        }

        /// Resets the feaseams
        private void ResetFeaSeams()
        {
            // With fewer than two seams there is nothing to intersect, and the list is kept
            // unchanged.
            if (this.FeaSeams.Count < 2)
            {
                return;
            }

            // Split tolerance is 0.001. The result replaces FeaSeams before
            // GetSeamAndSegmentJsCode reads it.
            this.FeaSeams = FeaModelHelper.SplitFeaCurvesAtIntersection(this.FeaSeams, 0.001);
        }

        /// Sets the feastiffeners
        private void SetupStiffeners(List<FeaPlate> allInnerPlates = null)
        {
            // Every stiffener gets the name StiffenerNameKey, with a suffix counting earlier
            // stiffeners of the same JsName. Three stiffeners named S get the key, key1 and key2,
            // while stiffeners with different JsNames all get the bare key.
            List<string> stiffenerNames = new List<string>();
            foreach (var stiff in this.FeaStiffeners)
            {
                var number = stiffenerNames.Where(n => n == stiff.JsName).Count();
                string stiffName = string.Empty;
                stiffenerNames.Add(stiff.JsName);
                stiffName = FeaConstants.StiffenerNameKey;
                if (number > 0)
                {
                    stiffName += number.ToString();
                }
                // SetJsCode runs for every stiffener, including those whose script is then left
                // out.
                stiff.SetJsCode(this, this.IsUVExtrusion, stiffName, allInnerPlates);
                // Stiffeners flagged IsHullSideBeamLimitedBySlantedInnerPlate add nothing to
                // JsCode; each other one gets its own try/catch pair.
                if (!stiff.IsHullSideBeamLimitedBySlantedInnerPlate)
                {
                    this.JsCode += FeaGeoModelConstants.GenieTryCatchStart;
                    this.JsCode += stiff.JsCode;
                    this.JsCode += FeaGeoModelConstants.GenieTryCatchEnd;
                }
            }
        }

        
        /// <summary>
        /// If any reference surface is not a plane, only a coarse test is made: the point's box
        /// against BoundingBox with tolerance 0.02. Otherwise the point must lie on one of the
        /// planar reference surfaces, with includeEdges passed through.
        /// </summary>
        public bool IsPointOnPlate(FeaPoint pnt, bool includeEdges)
        {
            if (NhPanelRefSurfaces.Any(x => !x.Surface.IsPlane()))
            {
                BoundingBox bb = new BoundingBox(new List<Point3D>() { pnt.Point3D });
                return BoundingBox.IsOverlappingOrTouching(bb, 0.02);
            }

            return NhPanelRefSurfaces.Any(x => FeaGeometryHelper.IsPointOnPlaneRefSurface(pnt, x, includeEdges));
        }

        private void SetupOpenings()
        {
            // A null or empty opening list adds nothing.
            if (this.FeaOpenings is null || this.FeaOpenings.Count == 0)
            {
                return;
            }
            var index = 1;
            foreach (FeaOpening open in this.FeaOpenings)
            {
                // Only openings whose centre lies on the plate, edges excluded, are written. The
                // index counts written openings only, from 1, so skipped ones leave no gap.
                if (!this.IsPointOnPlate(open.CenterPoint, false))
                {
                    continue;
                }

                open.SetJsCode(this, index);
                // The header comment puts the opening name right after "openings", with no space
                // between them.
                this.JsCode += "\n// Export openings" + open.JsName + "\n";
                this.JsCode += FeaGeoModelConstants.GenieTryCatchStart;
                this.JsCode += open.JsCode;
                this.JsCode += FeaGeoModelConstants.GenieTryCatchEnd;
                ++index;
            }
        }
        #endregion Methods
    }
}
