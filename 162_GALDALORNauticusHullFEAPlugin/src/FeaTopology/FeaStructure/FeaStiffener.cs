/*
 * Writes the Genie script that creates one stiffener on its parent plate, and separately the
 * script that splits it and moves its ends onto other stiffeners. FeaPlate calls SetJsCode, which
 * records ParentPlate. The plane helpers read ParentPlate, so they, the snap objects built from
 * them and GetSnapJsCode all need SetJsCode to have run first. SetupSnapToStiffener and
 * SetupSnapFromStiffener keep one snap per end slot, and GetSnapJsCode turns those snaps into
 * divide, rename and moveEnd commands.
 */
using System;
using System.Linq;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Commands;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology.FeaProperties;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology.FeaStructure
{
    public class FeaStiffener : IFeaItem
    {
        public FeaStiffener(string jsName, Stiffener nhStiffener, FeaCurve feaCurve, FeaSection feaSection, FeaMaterial material, double nhStiffenerOffsectX = 0.0)
        {
            JsName = jsName;
            NhStiffener = nhStiffener;
            FeaCurve = feaCurve;
            FeaSection = feaSection;
            Material = material;
            NhStiffenerOffsectX = nhStiffenerOffsectX;
        }

        public string JsCode { get; private set; }
        public string JsName { get; private set; }
        public Stiffener NhStiffener { get; private set; }
        public FeaSection FeaSection { get; private set; }
        public FeaCurve FeaCurve { get; private set; }
        public FeaPlate ParentPlate { get; private set; }
        public FeaMaterial Material { get; private set; }
        public FeaStiffenerSnap SnapTo1 { get; set; }
        public FeaStiffenerSnap SnapTo2 { get; set; }
        public FeaStiffenerSnap SnapFrom1 { get; set; }
        public FeaStiffenerSnap SnapFrom2 { get; set; }
        public double NhStiffenerOffsectX { get; private set; }

        public BoundingBox BoundingBox
        {
            get { return NhStiffener.GetBoundingBox() as BoundingBox; }
        }

        /// <summary>
        /// Rebuilds JsCode from scratch on each call. A stiffener whose bounding box is not on an X
        /// plane counts as vertical and is cut from the plate by a plane. Otherwise its curve is
        /// projected onto the plate when an extended end leaves the plate; if not, the curve is
        /// renamed and turned directly into a beam.
        /// </summary>
        public void SetJsCode(FeaPlate parentPlate)
        {
            ParentPlate = parentPlate;
            bool isStiffenerVertical = !FeaModelHelper.IsBoundBoxOnXPlane(NhStiffener.GetBoundingBox());

            JsCode = "//\n// Create stiffener " + JsName + " on plate " + parentPlate.JsName + "\n//\n";
            if (isStiffenerVertical)
            {
                JsCode += GenieJs.GetJsCodeCreateStiffenerByIntersectingPlane(this, parentPlate);
            }
            else
            {
                var isStiffenerProjected = false;
                var feaStartupCurve = GetStiffenerCurve(parentPlate, out isStiffenerProjected);
                if (isStiffenerProjected)
                {
                    JsCode += feaStartupCurve.JsCode;
                    JsCode += "CreateStiffenerByProjectingCurve(" + feaStartupCurve.JsName + ", " + parentPlate.JsName + ", '" + this.JsName + "');\n";
                }
                else
                {
                    this.FeaCurve.AssignNewJsName(FeaModelHelper.GetStiffenerCurveName(this));
                    this.FeaCurve.SetJsCode();
                    JsCode += this.FeaCurve.JsCode;
                    JsCode += this.JsName + " = Beam(" + this.FeaCurve.JsName + ");\n";
                }
            }

            if (Material != null)
            {
                JsCode += JsName + ".material = (" + Material.JsName + ");\n";
            }
            if (FeaSection != null)
            {
                JsCode += JsName + ".section = (" + FeaSection.JsName + ");\n";
            }
            // Hull-form plates and their mirrors always use front orientation and no flange flip.
            // Other plates use front orientation only for stiffeners on both sides and back
            // orientation otherwise. On those plates a negative flange also turns the profile 180
            // degrees about local Z.
            if (parentPlate.JsName == ExportFeaModelBase.ExportConstants.HullFormName || parentPlate.JsName == ExportFeaModelBase.ExportConstants.HullFormName + ExportFeaModelBase.ExportConstants.MirrorNameAffix)
            {
                JsCode += JsName + ".CurveOrientation = PlateFrontCurveOrientation();\n";
            }
            else
            {
                if (NhStiffener.PanelSideValue == PanelSides.BOTH)
                {
                    JsCode += JsName + ".CurveOrientation = PlateFrontCurveOrientation();\n";
                }
                else
                {
                    JsCode += JsName + ".CurveOrientation = PlateBackCurveOrientation();\n";
                }
                if (NhStiffener.FlangeOrientationValue == FlangeOrientations.NEGATIVE)
                {
                    JsCode += JsName + ".rotateLocalZ(180 deg);\n";
                }
            }

            JsCode += JsName + ".CurveOffset = AlignedCurveOffset(frFlushTop, 0 mm);\n";

            // Only the magnitude is compared with the snap tolerance, so a negative offset also
            // moves the stiffener, along negative X. The temporary set holds just this stiffener
            // and is deleted after the unconnected translation.
            if (Math.Abs(NhStiffenerOffsectX) > Tolerance.Snap)
            {
                var moveVec = new FeaVector(NhStiffenerOffsectX, 0.0, 0.0);
                JsCode += "autoMSet = Set();\n";
                JsCode += "autoMSet.add(" + JsName + ");\n";
                JsCode += "autoMSet.moveTranslate(" + moveVec.JsCode + ",geUNCONNECTED);\n";
                JsCode += "Delete(autoMSet);\n";
            }
        }


        /// <summary>
        /// Lengthens each end by 0.1 along the line from its neighbouring point, so the curve needs
        /// at least two points. An end whose extension falls off the plate, edges included, is
        /// replaced by the extended point and sets the out flag. Example: a stiffener that already
        /// ends on the plate boundary gets both ends pushed out. If neither end leaves the plate,
        /// an empty curve is returned and SetJsCode uses the stiffener's own curve instead.
        /// </summary>
        private FeaCurve GetStiffenerCurve(FeaPlate parentPlate, out bool intersectPlateBoundary)
        {
            var toExtendLength = 0.1;
            intersectPlateBoundary = false;
            var tmpPnts = FeaCurve.FeaPoints;
            var tmpCnt = FeaCurve.FeaPoints.Count;
            var tmp1 = FeaGeometryHelper.ExtendTwoPointsByDistance(tmpPnts[1], tmpPnts[0], toExtendLength);
            var tmp2 = FeaGeometryHelper.ExtendTwoPointsByDistance(tmpPnts[tmpCnt - 2], tmpPnts[tmpCnt - 1], toExtendLength);

            if (!parentPlate.IsPointOnPlate(tmp1, true))
            {
                intersectPlateBoundary = true;
                tmpPnts[0] = tmp1;
            }
            if (!parentPlate.IsPointOnPlate(tmp2, true))
            {
                intersectPlateBoundary = true;
                tmpPnts[tmpCnt - 1] = tmp2;
            }

            if (intersectPlateBoundary)
            {
                return new FeaCurve(tmpPnts, EnumFeaCurveType.POLYLINE);
            }
            return new FeaCurve();
        }

        /// <summary>
        /// The plane passes through both curve ends and through a point one plate normal away from
        /// the start, so it holds the stiffener line and the plate normal. The normal comes from
        /// the first face; for a plate with no faces it comes from the first reference surface at
        /// the start point. A curved stiffener is represented only by its chord.
        /// </summary>
        public FeaPlane GetWebPlaneNormalToParent()
        {
            var startPnt = FeaCurve.FeaPoints.First().Point3D;
            var endPnt = FeaCurve.FeaPoints.Last().Point3D;

            OBBEBEX.One.Geometry.Vector3D parentPlateNormal;
            if (ParentPlate.FeaFaces.Count == 0)
            {
                parentPlateNormal = ParentPlate.NhPanelRefSurfaces.First().Surface.GetSurfaceNormal(startPnt);
            }
            else
            {
                parentPlateNormal = ParentPlate.FeaFaces.First().PlaneNormal;
            }

            var tmpPnt = startPnt + parentPlateNormal;

            return new FeaPlane(new OBBEBEX.One.Geometry.Plane(startPnt, endPnt, tmpPnt));
        }
        /// <summary>
        /// Uses the web plane's normal in place of the plate normal. The result is a plane through
        /// the chord that lies along the parent plate rather than across it.
        /// </summary>
        public FeaPlane GetParentPlatePlane()
        {
            var startPnt = FeaCurve.FeaPoints.First().Point3D;
            var endPnt = FeaCurve.FeaPoints.Last().Point3D;

            FeaPlane webPlaneUsedAsRef = this.GetWebPlaneNormalToParent();
            var tmpPnt = startPnt + webPlaneUsedAsRef.NhPlane.Normal;

            return new FeaPlane(new OBBEBEX.One.Geometry.Plane(startPnt, endPnt, tmpPnt));
        }

        /// <summary>
        /// An end snap whose reference point is within 0.001 of the first curve point goes to
        /// SnapTo1, and any other goes to SnapTo2. A later call for the same end replaces the
        /// earlier snap.
        /// </summary>
        public void SetupSnapToStiffener(FeaStiffenerSnap snap, FeaPoint refPnt)
        {
            if (FeaCurve.FeaPoints.First().IsSameFeaPoint(refPnt, 0.001))
            {
                SnapTo1 = snap;
            }
            else
            {
                SnapTo2 = snap;
            }
        }

        /// <summary>
        /// Keeps in SnapFrom1 the snap whose reference point is nearest the first curve point, and
        /// in SnapFrom2 the one nearest the last point. The first call fills both slots. Example:
        /// snap A, 3 from the start and 1 from the end, fills both; snap B, 1 from the start and 4
        /// from the end, then takes SnapFrom1 (9 &gt; 1) while A keeps SnapFrom2 (1 &lt; 16). Ties
        /// keep the earlier snap.
        /// </summary>
        public void SetupSnapFromStiffener(FeaStiffenerSnap snap, FeaPoint fromStiffenerRefPnt)
        {
            if (SnapFrom1 == null)
            {
                SnapFrom1 = snap;
            }
            else
            {
                var tmpPnt = FeaCurve.FeaPoints.First();
                if (SnapFrom1.FromStiffenerRefPoint.DistanceToSquared(tmpPnt) > fromStiffenerRefPnt.DistanceToSquared(tmpPnt))
                {
                    SnapFrom1 = snap;
                }
            }
            if (SnapFrom2 == null)
            {
                SnapFrom2 = snap;
            }
            else
            {
                var tmpPnt = FeaCurve.FeaPoints.Last();
                if (SnapFrom2.FromStiffenerRefPoint.DistanceToSquared(tmpPnt) > fromStiffenerRefPnt.DistanceToSquared(tmpPnt))
                {
                    SnapFrom2 = snap;
                }
            }
        }

        /// <summary>
        /// With nothing snapping onto this stiffener, only its own end snaps are written. Otherwise
        /// output is produced only when an own end snap exists and crosses planes. The stiffener is
        /// then divided at the incoming snap and the named piece is moved. Both SnapFrom slots are
        /// non-null in that branch, because the first registration fills both.
        /// </summary>
        public string GetSnapJsCode()
        {
            var retJsCode = string.Empty;
            if (SnapFrom1 == null && SnapFrom2 == null)
            {
                retJsCode += GetSnapToJsCode(SnapTo1);
                retJsCode += GetSnapToJsCode(SnapTo2);
            }
            else
            {
                var snapTo1SplitOnSamePlane = !(SnapTo1?.AreStiffenersOnSamePlane ?? true);
                var snapTo2SplitOnSamePlane = !(SnapTo2?.AreStiffenersOnSamePlane ?? true);

                if (snapTo1SplitOnSamePlane || snapTo2SplitOnSamePlane) //stiff lies on top of another and should be split
                {
                    var split1NewName = JsName + "_sub1";
                    var split2NewName = JsName + "_sub2";
                    var split3NewName = JsName + "_sub3";

                    // Dividing by SnapFrom1 gives pieces _sub1 and _sub2, and the first-end move
                    // is applied to _sub1.
                    if (snapTo1SplitOnSamePlane && !snapTo2SplitOnSamePlane) //only splitting the first snapping point
                    {
                        retJsCode += SplitStiffenerBySnapFromStiffener(SnapFrom1, split1NewName, split2NewName);
                        SnapTo1.FromStiffenerNewName = split1NewName;

                        retJsCode += GetSnapToJsCode(SnapTo1);
                    }
                    else if (!snapTo1SplitOnSamePlane && snapTo2SplitOnSamePlane) //only splitting the second snapping point
                    {
                        // Here the second-end move is applied to the _sub2 piece.
                        retJsCode += SplitStiffenerBySnapFromStiffener(SnapFrom2, split1NewName, split2NewName);
                        SnapTo2.FromStiffenerNewName = split2NewName;

                        retJsCode += GetSnapToJsCode(SnapTo2);
                    }
                    else //splitting both
                    {
                        // One source stiffener needs a single division. Two sources need two
                        // divisions. The SnapFrom2 cut keeps the original name and creates _sub2.
                        // The SnapFrom1 cut then splits the original-named piece into _sub1 and
                        // _sub3. The end moves go to _sub1 and _sub2.
                        if (SnapFrom1.FromStiffener.JsName == SnapFrom2.FromStiffener.JsName)
                        {
                            retJsCode += SplitStiffenerBySnapFromStiffener(SnapFrom1, split1NewName, split2NewName);
                        }
                        else
                        {
                            retJsCode += SplitStiffenerBySnapFromStiffener(SnapFrom2, JsName, split2NewName);
                            retJsCode += SplitStiffenerBySnapFromStiffener(SnapFrom1, split1NewName, split3NewName);
                        }
                        SnapTo1.FromStiffenerNewName = split1NewName;
                        SnapTo2.FromStiffenerNewName = split2NewName;

                        retJsCode += GetSnapToJsCode(SnapTo1);
                        retJsCode += GetSnapToJsCode(SnapTo2);
                    }
                }
            }
            return retJsCode;
        }

        /// <summary>
        /// Cuts along the source stiffener's web plane when the two lie on the same plane, and
        /// along its parent plate plane otherwise. The divided stiffener is renamed newName1. The
        /// split-off part, held in the reused tmpStiffener variable, is renamed newName2.
        /// </summary>
        private string SplitStiffenerBySnapFromStiffener(FeaStiffenerSnap snap, string newName1, string newName2)
        {
            var retJsCode = string.Empty;
            FeaPlane splitByPlane;
            if (snap.AreStiffenersOnSamePlane)
            {
                splitByPlane = snap.FromStiffener.GetWebPlaneNormalToParent();
            }
            else
            {
                splitByPlane = snap.FromStiffener.GetParentPlatePlane();
            }
            retJsCode += splitByPlane.JsCode;
            retJsCode += "tmpStiffener = " + JsName + ".divide(" + splitByPlane.JsName + ");\n";
            retJsCode += "Rename(" + JsName + ", '" + newName1 + "'); Rename(tmpStiffener, '" + newName2 + "');\n";

            return retJsCode;
        }

        /// <summary>
        /// Skipped for a missing snap or for stiffeners on the same plane. The target's curve is
        /// copied by a zero translation and the copy is divided by the source's parent plate plane.
        /// The copy is then deleted. Of tmpCurve's two ends, the one closer to the chosen end of
        /// the source piece is used, and that end is moved onto it. The current
        /// FromStiffenerNewName is used, so a renamed split piece is the one moved.
        /// </summary>
        private string GetSnapToJsCode(FeaStiffenerSnap snap)
        {
            var retJsCode = string.Empty;
            if (snap == null || snap.AreStiffenersOnSamePlane)
            {
                return retJsCode;
            }

            var useParentPlatePlane = snap.FromStiffener.GetParentPlatePlane();
            retJsCode += "// Snap " + snap.FromStiffenerNewName + " to " + snap.ToStiffener.JsName + ":\n";

            var tmpCurveName = FeaModelHelper.GetStiffenerCurveName(snap.ToStiffener) + "Copy";
            retJsCode += tmpCurveName + " = " + FeaModelHelper.GetStiffenerCurveName(snap.ToStiffener) + ".copyTranslate(Vector3d(0 m, 0 m, 0 m));\n";
            retJsCode += useParentPlatePlane.JsCode;
            retJsCode += "tmpCurve = " + tmpCurveName + ".divide(" + useParentPlatePlane.JsName + ");\n";
            retJsCode += "Delete(" + tmpCurveName + ");\n";
            var fromEnd = "1";
            if (!snap.IsFromStiffenerPoint1)
                fromEnd = "2";

            var fromEndPhysObj = snap.FromStiffenerNewName + ".end" + fromEnd;
            retJsCode += "tmpPnt = FindCloserPntToPnt(tmpCurve.end1, tmpCurve.end2, " + fromEndPhysObj + ");\n";
            retJsCode += "tmpVector = Vector3d(" + fromEndPhysObj + ", tmpPnt);\n";

            retJsCode += snap.FromStiffenerNewName + ".moveEnd(" + fromEnd + ", tmpVector);\n";

            return retJsCode;
        }
    }
}
