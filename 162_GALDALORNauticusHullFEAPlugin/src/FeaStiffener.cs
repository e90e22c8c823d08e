/*
 * Turns one stiffener from the structural model into script text that builds beams on a parent
 * plate of the FE model. SetJsCode is the entry point. It stores the parent plate, renames the
 * stiffener and then takes one of four paths: the flange-plate edges, a UV-extrusion projection or
 * intersection, a stiffener-wizard call for hull-form plates, or a shell-plane intersection for
 * other plates. GetJsDefStrings builds the positional argument list used by the wizard. It is also
 * the only place that sets _intersectingPlaneNormal, which GetSnapToJsCode reads later. The
 * SetupSnap methods record up to two snap-to and two snap-from relations, and GetSnapJsCode turns
 * them into split, rename and snap commands that rely on the names SetJsCode produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Commons.StructuralModel.Helpers;

namespace GALDALOR.Nauticus.Hull.FEAPlugin
{
    namespace FeaTopology
    {
        /// <summary>
        /// Holds the link between a model stiffener and its FE curve, section and material, and
        /// accumulates the script that creates and snaps its beams; most private members read
        /// ParentPlate, so they are only usable after SetJsCode has assigned it.
        /// </summary>
        public class FeaStiffener : IFeaItem
        {
            /// <summary>
            /// Unit axis vector chosen in each branch of GetJsDefStrings; for same-plane snaps,
            /// GetSnapToJsCode uses it as the normal of the snap plane, so it only carries a chosen
            /// value once GetJsDefStrings has run.
            /// </summary>
            private Vector3D _intersectingPlaneNormal;

            /// <summary>
            /// Set by SetJsCode: the flange path overwrites it entirely, while the other paths
            /// start with a comment header and append to it.
            /// </summary>
            public string JsCode { get; private set; }
            /// <summary>
            /// ResetJsNameWithParentPlateName rewrites this to the text before the first
            /// underscore, plus "_at_", the plate name and an affix; all generated script embeds
            /// the result.
            /// </summary>
            public string JsName { get; private set; }
            public Stiffener NhStiffener { get; private set; }
            public FeaSection FeaSection { get; private set; }
            public FeaCurve FeaCurve { get; private set; }
            /// <summary>
            /// Assigned only by SetJsCode; until then the bounding-box, set and name lookups in the
            /// private methods have no plate to read.
            /// </summary>
            public FeaPlate ParentPlate { get; private set; }
            public FeaMaterial FeaMaterial { get; private set; }
            /// <summary>
            /// SetupSnapToStiffener fills SnapTo1 when the snap's reference point matches the first
            /// curve point, and SnapTo2 otherwise.
            /// </summary>
            public FeaStiffenerSnap SnapTo1 { get; set; }
            public FeaStiffenerSnap SnapTo2 { get; set; }
            /// <summary>
            /// SetupSnapFromStiffener keeps in each slot the snap whose from-stiffener reference
            /// point lies closest to the first (SnapFrom1) or last (SnapFrom2) curve point.
            /// </summary>
            public FeaStiffenerSnap SnapFrom1 { get; set; }
            public FeaStiffenerSnap SnapFrom2 { get; set; }
            /// <summary>
            /// Routes SetJsCode to the flange-plate path; SetJsCodeForFlangePlate clears it when it
            /// builds the beam from the stiffener curve itself.
            /// </summary>
            public bool IsFlangPlate { get; private set; }
            public FeaStructureType FeaStrType { get; set; }
            /// <summary>
            /// Set to true by GetHullSideBeamAdjusts when a beam end is limited by a slanted inner
            /// plate surface instead of a coordinate plane.
            /// </summary>
            public bool IsHullSideBeamLimitedBySlantedInnerPlate { get; set; }

            /// <summary>
            /// Offset along X; SetJsCodeForUVExtension translates the created beam by this amount
            /// when its magnitude exceeds Tolerance.Snap.
            /// </summary>
            public double NhStiffenerOffsectX { get; private set; }

            /// <summary>
            /// Only stores the given references; ParentPlate, JsCode, the snaps and FeaStrType stay
            /// unset until later calls assign them.
            /// </summary>
            public FeaStiffener(string jsName, Stiffener nhStiffener, FeaCurve feaCurve, FeaSection feaSection,
                FeaMaterial material, bool isFlangePlate = false, double nhStiffenerOffsectX = 0)
            {
                JsName = jsName;
                NhStiffener = nhStiffener;
                FeaCurve = feaCurve;
                FeaSection = feaSection;
                FeaMaterial = material;
                IsFlangPlate = isFlangePlate;
                NhStiffenerOffsectX = nhStiffenerOffsectX;
            }

            public BoundingBox BoundingBox
            {
                get
                {
                    // Taken from the model stiffener rather than from FeaCurve, so trimming
                    // FeaCurve does not change it; the 'as' cast gives null if the returned box is
                    // of another type.
                    return NhStiffener.GetBoundingBox() as BoundingBox;
                }
            }

            /// <summary>
            /// The order matters: the parent plate must be stored before the rename, because the
            /// new name embeds the plate name, and the rename must come before any script is built,
            /// because every path writes JsName into its script.
            /// </summary>
            public void SetJsCode(FeaPlate parentPlate, bool IsUVExtrusion, string nameAffix, List<FeaPlate> allInnerPlates)
            {
                ParentPlate = parentPlate;
                string parentPlateName = parentPlate.JsName;
                ResetJsNameWithParentPlateName(nameAffix);
                if (IsFlangPlate)
                {
                    // The flange path writes its own header and replaces JsCode, so the comment
                    // header below is never added for flange plates.
                    SetJsCodeForFlangePlate();
                    return;
                }
                JsCode = "//\n// Create stiffener " + JsName + " on plate " + parentPlateName + "\n//\n";
                if (IsUVExtrusion)
                {
                    // The UV path appends to the header set just above.
                    SetJsCodeForUVExtension();
                    return;
                }
                // Any hull-form face on the parent plate sends the stiffener to the wizard path,
                // which works from the model curve trimmed to the plate; other plates go through a
                // plane intersection instead.
                if (ParentPlate.FeaFaces.Any(x => x.IsOnHullForm))
                {
                    //the curves created by US is not accurately enough, which may lead to creation fail
                    double distTol = 0.1;
                    // Passing false keeps the trimmed model curve as a shape-preserving spline
                    // instead of reducing it to a straight line between its end points.
                    TrimFeaCurveByParentPlateBoundingBox(distTol, false);
                    bool isExtended;
                    // Both ends are passed with distTol; the returned curve, not the FeaCurve
                    // property, is what GetJsDefStrings receives, and the isExtended flag is not
                    // read on this path.
                    var extFeaCurve = FeaModelHelper.ExtendFeaCurveEndByDistanceIfOB(FeaCurve, distTol, distTol, ParentPlate, out isExtended, false);
                    // The list passed along is positional (plate, frame position, creator
                    // function, local-system arguments, range, offset, material, section,
                    // rotation, name, and two trim-surface entries), and the wizard reads it by
                    // index.
                    var stiffJsStrings = GetJsDefStrings(extFeaCurve, allInnerPlates);
                    JsCode += GetJsCreateStiffenerWizard(stiffJsStrings);
                }
                else
                {
                    // Passes this instance and the plate explicitly, although the helper also
                    // reads ParentPlate and JsName directly.
                    JsCode += GetJsCreateStiffenerByShellPlaneIntersection(this, parentPlate);
                }
            }

            /// <summary>
            /// Compares the model curve against the plate box one axis side at a time and trims
            /// only when the curve passes a bound by more than distTol. The cut is made exactly at
            /// the bound. For example, with plate max X 10.0 and distTol 0.1, a curve ending at
            /// 10.05 is left alone, while one ending at 10.2 is cut back to 10.0.
            /// </summary>
            private void TrimFeaCurveByParentPlateBoundingBox(double distTol, bool forceStraight = true)
            {
                BoundingBox ppBbx = ParentPlate.BoundingBox;
                var nhCurve = NhStiffener.GetCurveCopy();
                // Each check reads the curve's bounding box again, so it sees the result of the
                // trims made before it.
                if (nhCurve.BoundingBox.MinPoint.X < ppBbx.MinPoint.X - distTol)
                {
                    nhCurve.Trim(EnumIntersectPlane.X, ppBbx.MinPoint.X, GeometryRestrictions.GreaterThan, false);
                }
                if (nhCurve.BoundingBox.MaxPoint.X > ppBbx.MaxPoint.X + distTol)
                {
                    nhCurve.Trim(EnumIntersectPlane.X, ppBbx.MaxPoint.X, GeometryRestrictions.LessThan, false);
                }
                if (nhCurve.BoundingBox.MinPoint.Y < ppBbx.MinPoint.Y - distTol)
                {
                    nhCurve.Trim(EnumIntersectPlane.Y, ppBbx.MinPoint.Y, GeometryRestrictions.GreaterThan, false);
                }
                if (nhCurve.BoundingBox.MaxPoint.Y > ppBbx.MaxPoint.Y + distTol)
                {
                    nhCurve.Trim(EnumIntersectPlane.Y, ppBbx.MaxPoint.Y, GeometryRestrictions.LessThan, false);
                }
                if (nhCurve.BoundingBox.MinPoint.Z < ppBbx.MinPoint.Z - distTol)
                {
                    nhCurve.Trim(EnumIntersectPlane.Z, ppBbx.MinPoint.Z, GeometryRestrictions.GreaterThan, false);
                }
                if (nhCurve.BoundingBox.MaxPoint.Z > ppBbx.MaxPoint.Z + distTol)
                {
                    nhCurve.Trim(EnumIntersectPlane.Z, ppBbx.MaxPoint.Z, GeometryRestrictions.LessThan, false);
                }
                // Only the first and last curve points are kept for the straight-line case;
                // intermediate shape is lost when forceStraight is true.
                var feaPnts = new List<FeaPoint>() { new FeaPoint(nhCurve.CurvePoints.First()), new FeaPoint(nhCurve.CurvePoints.Last()) };
                if (forceStraight)
                {
                    this.FeaCurve = new FeaCurve(feaPnts, EnumFeaCurveType.TwoPointsLine);
                }
                else
                {
                    // The spline keeps every point of the trimmed curve, which is the form used on
                    // the hull-form path.
                    this.FeaCurve = new FeaCurve(nhCurve, EnumFeaCurveType.ShapePreservingCubicSpline);
                }                
            }

            /// <summary>
            /// Emits a block that calls the creator function named in entry 2 with the parent
            /// shell, the frame position from entry 1 and the range from entry 4. It then sets
            /// offset, material, section, orientation, sets, structure type and name on each
            /// returned beam, and applies the optional end trims from entries 10 and 11.
            /// </summary>
            private string GetJsCreateStiffenerWizard(List<string> stiffJsStrings)
            {
                StringBuilder jsCode = new StringBuilder();
                jsCode.AppendLine("   tmpArrayOfShells = Array();                                                          ");
                jsCode.AppendLine("   tmpArrayOfShells.push(" + stiffJsStrings[0] + ");                                    ");
                jsCode.AppendLine("   tmpArrayOfFramePositions = Array();                                                  ");
                jsCode.AppendLine("   tmpArrayOfFramePositions.push(" + stiffJsStrings[1] + ");                            ");
                jsCode.AppendLine("   DefaultName(typeStraightBeam,'Bm',0,'');                                             ");
                // The creator may return several beams, so all per-beam settings below are written
                // inside a loop over the returned array.
                jsCode.AppendLine("   tmpArrayOfBeams = " + stiffJsStrings[2] + "(" + "tmpArrayOfShells, "                 //create beam
                                                                                    + "tmpArrayOfFramePositions, "        //define beam location (ydim, 'zdim')
                                                                                    + stiffJsStrings[4] + ");");          //Local X direction
                // Entry 3 holds the flange direction and the signed web offset, and it defines the
                // temporary local system that is deleted at the end of the block.
                jsCode.AppendLine("   tmpLocalSystem = LocalSystem(" + stiffJsStrings[3] + ");                             ");    //create a local coordinate system
                jsCode.AppendLine("   for (tmpBmi = 0; tmpBmi < tmpArrayOfBeams.length; tmpBmi++) {                        ");
                jsCode.AppendLine("     tmpArrayOfBeams[tmpBmi].CurveOffset = AlignedCurveOffset(frFlushTop, 0 mm);        ");
                jsCode.AppendLine("     tmpArrayOfBeams[tmpBmi].material = " + stiffJsStrings[6] + ";                      ");    // define material
                // GetJsDefStrings writes an empty string here when there is no section, so the
                // section line is skipped, whereas a missing material is written as the literal
                // null.
                if (stiffJsStrings[7] != string.Empty)
                {
                    jsCode.AppendLine("     tmpArrayOfBeams[tmpBmi].section = " + stiffJsStrings[7] + ";                   ");   // define section
                }
                // The local system is assigned directly only when the start end is not trimmed;
                // otherwise TrimHullSideBeam receives tmpLocalSystem itself.
                if (stiffJsStrings[10] == string.Empty)
                {
                    jsCode.AppendLine("     tmpArrayOfBeams[tmpBmi].localSystem = tmpLocalSystem;                          ");   // define beam direction
                }
                jsCode.AppendLine("     tmpArrayOfBeams[tmpBmi].rotateLocalZ(" + stiffJsStrings[8] + ");                   ");   // define beam orientation (web thickness vs. flange width in parallell with plate)
                // The set list is computed once per script, but the add calls sit inside the loop,
                // so every returned beam joins every set.
                foreach (FeaSet set1 in this.GetStiffenerFeaSets())
                {
                    jsCode.AppendLine("     " + set1.JsName + ".add(tmpArrayOfBeams[tmpBmi]);                               ");
                }
                // FeaStrType is a settable property with no default, so the structure-type line
                // only appears when a caller has assigned one.
                if (this.FeaStrType != null)
                {
                    jsCode.AppendLine("    tmpArrayOfBeams[tmpBmi].StructureType = " + FeaStrType.JsName + ";              ");
                }
                // The first beam gets the plain name and later ones get the index appended; for
                // the name S1_at_P the beams become S1_at_P, S1_at_P1, S1_at_P2 and so on.
                jsCode.AppendLine("     if(tmpBmi == 0) {Rename(tmpArrayOfBeams[tmpBmi], '" + stiffJsStrings[9] + "');}    ");
                jsCode.AppendLine("     else {Rename(tmpArrayOfBeams[tmpBmi], '" + stiffJsStrings[9] + "' + tmpBmi);}      ");
                if (stiffJsStrings[10] != string.Empty)
                {
                    // The start trim returns a beam handle, and that handle, not the original
                    // array element, is trimmed at the other end when both entries are present.
                    jsCode.AppendLine("     var newBm = TrimHullSideBeam(tmpArrayOfBeams[tmpBmi], " + GetHullSideBeamLimitString(stiffJsStrings[10]) + ", tmpLocalSystem, true); ");
                    if (stiffJsStrings[11] != string.Empty)
                    {
                        jsCode.AppendLine("     TrimHullSideBeam(newBm, " + GetHullSideBeamLimitString(stiffJsStrings[11]) + ", tmpLocalSystem, false); ");
                    }
                }
                else if (stiffJsStrings[11] != string.Empty) 
                {
                    // Only the far end is limited here, so the original beam is trimmed directly.
                    jsCode.AppendLine("     TrimHullSideBeam(tmpArrayOfBeams[tmpBmi], " + GetHullSideBeamLimitString(stiffJsStrings[11]) + ", tmpLocalSystem, false); ");
                }
                jsCode.AppendLine("   }                                                                                    ");
                // The local system is needed only while the loop runs, so it is deleted right
                // after.
                jsCode.AppendLine("   Delete(tmpLocalSystem);                                                              ");    //delete local coordinate system
                return jsCode.ToString();
            }

            /// <summary>
            /// Converts a trim entry into the argument tail for TrimHullSideBeam. A Y-plane entry
            /// becomes its numeric remainder in metres followed by true; a Z-plane entry ends with
            /// false; any other entry is quoted as a surface name followed by true. For example,
            /// the Y prefix plus "4.5" yields 4.5m, true.
            /// </summary>
            private string GetHullSideBeamLimitString(string trimSurfaceEntry)
            {
                if (trimSurfaceEntry.Contains(FeaConstants.YPlane3dPrefix))
                {
                    // Replace removes every occurrence of the prefix, not just a leading one.
                    return trimSurfaceEntry.Replace(FeaConstants.YPlane3dPrefix, string.Empty) + "m, true";
                }
                if (trimSurfaceEntry.Contains(FeaConstants.ZPlane3dPrefix))
                {
                    return trimSurfaceEntry.Replace(FeaConstants.ZPlane3dPrefix, string.Empty) + "m, false";
                }
                return "'" + trimSurfaceEntry + "', true";
            }

            /// <summary>
            /// Copies the parent plate's sets in order, dropping the Hgla_Hgbe set in every case
            /// and the Hgla_Hgse set when the stiffener's X extent is below Tolerance.Snap.
            /// </summary>
            private List<FeaSet> GetStiffenerFeaSets()
            {
                List<FeaSet> results = new List<FeaSet>();
                foreach (var set in ParentPlate.FeaSets)
                {
                    if (set.JsName == FeaConstants.FeaSetName_Hgla_Hgbe)
                    { continue; }
                    if (set.JsName == FeaConstants.FeaSetName_Hgla_Hgse)
                    {
                        // An X extent under Tolerance.Snap means the stiffener lies in a plane of
                        // constant X.
                        if (Math.Abs(BoundingBox.MaxPoint.X - BoundingBox.MinPoint.X) < Tolerance.Snap)
                        {
                            //This is a hgla_hgse at bhd, and they cannot go into fem model          
                            continue;
                        }
                    }
                    results.Add(set);
                }
                return results;
            }

            /// <summary>
            /// Builds a plane that contains the stiffener curve and its axis-snapped web direction,
            /// and works out two far-apart limit points. It then emits a script that intersects the
            /// parent shell with that plane between those points. The result is empty when the
            /// stiffener lies outside the plate along its longest axis.
            /// </summary>
            private string GetJsCreateStiffenerByShellPlaneIntersection(FeaStiffener feaStiff, FeaPlate feaPlate)
            {
                string jsCode = string.Empty;
                double disT = 0.001;
                BoundingBox bbx = feaStiff.BoundingBox;
                double dimX = bbx.MaxPoint.X - bbx.MinPoint.X;
                double dimY = bbx.MaxPoint.Y - bbx.MinPoint.Y;
                double dimZ = bbx.MaxPoint.Z - bbx.MinPoint.Z;
                // Only entry 3, the local-system arguments, is used here; the call also sets
                // _intersectingPlaneNormal, and with no inner plates passed, the inner-plate
                // checks in the adjust helpers are skipped.
                var stiffAttrs = GetJsDefStrings(feaStiff.FeaCurve);
                Vector3D webDirection = feaStiff.NhStiffener.GetStiffenerWebDirection();
                Vector3D webDirectionExt = new Vector3D();
                // The web direction is snapped to the signed axis of its strictly largest
                // component; ties between X and Y fall through to the Z branch. For example, (0.6,
                // 0.6, 0.2) becomes (0, 0, 1), and (0.1, 0.1, -0.1) becomes (0, 0, -1).
                if (Math.Abs(webDirection.X) > Math.Abs(webDirection.Y) && Math.Abs(webDirection.X) > Math.Abs(webDirection.Z))
                {
                    if (webDirection.X > 0)
                    {
                        webDirectionExt = new Vector3D(1, 0, 0);
                    }
                    else
                    {
                        webDirectionExt = new Vector3D(-1, 0, 0);
                    }
                }
                else if (Math.Abs(webDirection.Y) > Math.Abs(webDirection.X) && Math.Abs(webDirection.Y) > Math.Abs(webDirection.Z))
                {
                    if (webDirection.Y > 0)
                    {
                        webDirectionExt = new Vector3D(0, 1, 0);
                    }
                    else
                    {
                        webDirectionExt = new Vector3D(0, -1, 0);
                    }
                }
                else
                {
                    if (webDirection.Z > 0)
                    {
                        webDirectionExt = new Vector3D(0, 0, 1);
                    }
                    else
                    {
                        webDirectionExt = new Vector3D(0, 0, -1);
                    }
                }
                // The plane passes through both curve ends and through the first end moved one
                // unit along the snapped web axis.
                FeaPoint p1 = feaStiff.FeaCurve.FeaPoints.First();
                FeaPoint p2 = feaStiff.FeaCurve.FeaPoints.Last();
                FeaPoint p3 = new FeaPoint(p1.Point3D + webDirectionExt);
                FeaPlane plane1 = new FeaPlane(new Plane(p1.Point3D, p2.Point3D, p3.Point3D), p1);
                // The same three points also build a PlaneObject, which IsPointOnPlateBoundary
                // intersects with the plate edges.
                PlaneObject feaPlaneObj = new PlaneObject(p1.Point3D, p2.Point3D, p3.Point3D);

                BoundingBox feaPlateBbx = feaPlate.BoundingBox;
                //The two points to create curve later is set to very far away, to make sure that the created
                //curve longger than the length to intersect shell (in case of that Js may return a shorter length).
                var pntMin = new FeaPoint(-1000000, -1000000, -1000000);
                // Both points start at about one million units on every axis; only the coordinate
                // of the longest axis may be replaced below.
                var pntMax = new FeaPoint(1000000, 1000000, 1000000);
                // The longest extent of the stiffener box selects the axis; ties send the code to
                // the Z branch.
                if (dimX > dimY && dimX > dimZ)
                {
                    // The stiffener is skipped when its whole range lies beyond the plate range,
                    // with disT as the margin; an empty string then comes back and nothing is
                    // appended to JsCode.
                    if (bbx.MinPoint.X > feaPlateBbx.MaxPoint.X - disT || bbx.MaxPoint.X < feaPlateBbx.MinPoint.X + disT)
                    {
                        //no curve will be created for the intersecting plane is not within the 2D plate's Bounding box.
                        return jsCode;
                    }
                    // An end that coincides with the plate boundary along the plane keeps the far
                    // value, so the intersection runs to the plate edge; otherwise the limit is
                    // pinned to the stiffener end. For example, with a stiffener X range of 2 to 8
                    // and a plate edge at X 2.05, the min stays far, while pntMax X becomes 8.
                    if (!IsPointOnPlateBoundary(bbx.MinPoint.X, feaPlate, feaPlaneObj, EnumCoordinate.X, true))
                    {
                        pntMin.SetPoint3D(EnumCoordinate.X, bbx.MinPoint.X);
                    }
                    if (!IsPointOnPlateBoundary(bbx.MaxPoint.X, feaPlate, feaPlaneObj, EnumCoordinate.X, false))
                    {
                        pntMax.SetPoint3D(EnumCoordinate.X, bbx.MaxPoint.X);
                    }
                }
                else if (dimY > dimX && dimY > dimZ)
                {
                    if (bbx.MinPoint.Y > feaPlateBbx.MaxPoint.Y - disT
                        || bbx.MaxPoint.Y < feaPlateBbx.MinPoint.Y + disT)
                    {
                        return jsCode;
                    }
                    if (!IsPointOnPlateBoundary(bbx.MinPoint.Y, feaPlate, feaPlaneObj, EnumCoordinate.Y, true))
                    {
                        pntMin.SetPoint3D(EnumCoordinate.Y, bbx.MinPoint.Y);
                    }
                    if (!IsPointOnPlateBoundary(bbx.MaxPoint.Y, feaPlate, feaPlaneObj, EnumCoordinate.Y, false))
                    {
                        pntMax.SetPoint3D(EnumCoordinate.Y, bbx.MaxPoint.Y);
                    }
                }
                else
                {
                    if (bbx.MinPoint.Z > feaPlateBbx.MaxPoint.Z - disT
                        || bbx.MaxPoint.Z < feaPlateBbx.MinPoint.Z + disT)
                    {
                        return jsCode;
                    }
                    if (!IsPointOnPlateBoundary(bbx.MinPoint.Z, feaPlate, feaPlaneObj, EnumCoordinate.Z, true))
                    {
                        pntMin.SetPoint3D(EnumCoordinate.Z, bbx.MinPoint.Z);
                    }
                    if (!IsPointOnPlateBoundary(bbx.MaxPoint.Z, feaPlate, feaPlaneObj, EnumCoordinate.Z, false))
                    {
                        pntMax.SetPoint3D(EnumCoordinate.Z, bbx.MaxPoint.Z);
                    }
                }

                // Plane, points and local system are emitted as script objects so the script
                // computes the limits at run time; all three temporaries are deleted after the
                // creation call.
                StringBuilder stiffenerScript = new StringBuilder();
                //We will create the required points only when js is running , because the values may be trimed in the js process.
                stiffenerScript.AppendLine(plane1.JsCode);
                stiffenerScript.AppendLine("pntMin = " + pntMin.JsCode + ";");
                stiffenerScript.AppendLine("pntMax = " + pntMax.JsCode + ";");
                stiffenerScript.AppendLine("tmpLocalSystem = LocalSystem(" + stiffAttrs[3] + ");");
                stiffenerScript.AppendLine("setArray = new Array();");
                foreach (var set in GetStiffenerFeaSets())
                {
                    stiffenerScript.AppendLine("setArray.add(" + set.JsName + ");");
                }
                string materialVal, sectionVal;
                // A missing material or section is passed to the script as the literal null.
                if (feaStiff.FeaMaterial != null)
                {
                    materialVal = feaStiff.FeaMaterial.JsName;
                }
                else
                {
                    materialVal = "null";
                }
                if (feaStiff.FeaSection != null)
                {
                    sectionVal = feaStiff.FeaSection.JsName;
                }
                else
                {
                    sectionVal = "null";
                }
                // The beam name is passed as a quoted string, together with the array of target
                // sets built above.
                stiffenerScript.AppendLine("CreateBeamsByIntersectingShellWithPlane(" + plane1.JsName + ", " + ParentPlate.JsName
                    + ", " + materialVal + ", " + sectionVal + ", pntMin, pntMax, tmpLocalSystem,"
                    + " '" + JsName + "', setArray);");
                stiffenerScript.AppendLine("Delete(pntMin);");
                stiffenerScript.AppendLine("Delete(pntMax);");
                stiffenerScript.AppendLine("Delete(tmpLocalSystem);");

                return stiffenerScript.ToString();
            }

            /// <summary>
            /// Check if the cut point(if < refVal) or the intersection point is on the plate boundary.
            /// This decides whether the new curve should be extended.
            /// </summary>
            /// <param name="refVal">The cut point.</param>
            /// <param name="plate"></param>
            /// <param name="refPlane">The plane to cut or intersect the plate with.</param>
            /// <param name="checkPlane">The plane perpendicular to which the min or max point should be found and compared to refVal.</param>
            /// <param name="checkMinSide">If true, it checks the min point, otherwise, it check the max point of all the intersecting points of the plate with refPlane. 
            /// The refPlane is perpendicular to the plane defined by checkPlane. </param>
            /// <returns></returns>
            private bool IsPointOnPlateBoundary(double refVal, FeaPlate plate, PlaneObject refPlane, EnumCoordinate checkPlane, bool checkMinSide)
            {
                // Gathers the plate's edge curves, preferring the edges recorded before extension
                // on faces that have them. It intersects these curves with refPlane, takes the
                // smallest or largest coordinate of the hits along checkPlane, and reports whether
                // refVal lies within 0.1 of it.
                double tol = 0.1;
                List<Curve> edgeCurves = new List<Curve>();
                foreach (var face in plate.FeaFaces)
                {
                    // Faces with a non-empty pre-extension edge list use it, so extensions added
                    // to the plate do not move the boundary being compared.
                    if (face.FeaEdgesBeforeExtension.Count > 0)
                    {
                        edgeCurves.AddRange(face.FeaEdgesBeforeExtension.Select(fe => fe.NHCurve).ToList());
                    }
                    else
                    {
                        edgeCurves.AddRange(face.FeaEdges.Select(fe => fe.NHCurve).ToList());
                    }
                }
                List<CurvePoint> intersectedPnts = new List<CurvePoint>();
                foreach (var item in edgeCurves)
                {
                    intersectedPnts.AddRange(item.Intersect(refPlane));
                }
                // With no intersections the answer is false, which makes the caller pin the limit
                // point to the stiffener end.
                if (intersectedPnts.Count == 0)
                {
                    return false;
                }
                double tmpPntVal;
                switch (checkPlane)
                {
                    case EnumCoordinate.X:
                        if (checkMinSide)
                        {
                            tmpPntVal = intersectedPnts.Min(p => p.X);
                        }
                        else
                        {
                            tmpPntVal = intersectedPnts.Max(p => p.X);
                        }
                        break;
                    case EnumCoordinate.Y:
                        if (checkMinSide)
                        {
                            tmpPntVal = intersectedPnts.Min(p => p.Y);
                        }
                        else
                        {
                            tmpPntVal = intersectedPnts.Max(p => p.Y);
                        }
                        break;
                    // Any coordinate other than X or Y is treated as Z.
                    default:
                        if (checkMinSide)
                        {
                            tmpPntVal = intersectedPnts.Min(p => p.Z);
                        }
                        else
                        {
                            tmpPntVal = intersectedPnts.Max(p => p.Z);
                        }
                        break;
                }
                // For example, a plate edge hit at X 2.05 with refVal 2.0 gives a difference of
                // 0.05, below 0.1, so it counts as being on the boundary.
                return Math.Abs(refVal - tmpPntVal) < tol;
            }

            /// <summary>
            /// When creating FEA stiffener on plates, the curve of stiffener may extend
            /// outside the plate in cover of all intercepting planes. For flange plates, the stiffener
            /// should only match the original plates, thus  its extended part  should
            /// be removed.
            /// </summary>
            private void SetJsCodeForFlangePlate()
            {
                // Replaces JsCode entirely, with a flange-specific header.
                StringBuilder stiffenerJsCode = new StringBuilder();
                stiffenerJsCode.AppendLine("//\n// Create flange plate: " + JsName + " on plate "
                    + ParentPlate.JsName + "\n//");
                // Edges on the hull form are skipped, and the remaining edges are filtered so that
                // only those matching the stiffener curve produce beams.
                List<FeaEdge> edges = FeaGeometryHelper.GetFeaEdgesFromFaces(ParentPlate.FeaFaces, false);
                int plateNum = 0;
                foreach (var edge in edges)
                {
                    if (edge.IsOnHullForm)
                    {
                        continue;
                    }
                    //if the curve has more than one ref coedge, it is caused by split.
                    //In this case, we only need the edge contained by the center curve , where y = 0.
                    if (edge.RefCoEdges.Count > 1)
                    {
                        // A split edge is kept only when the stiffener box centre has Y within
                        // Tolerance.Snap of zero, or when the edge overlaps the stiffener curve.
                        if (Math.Abs(BoundingBox.GetCentre().Y) > Tolerance.Snap
                            && !FeaGeometryHelper.AreTwoStraightFeaCurvesOverlapping(edge, FeaCurve))
                        {
                            continue;
                        }
                    }
                    // A pair of straight two-point curves goes on only if they overlap; when
                    // either side has more points, the overlap test is not required here.
                    if (edge.FeaPoints.Count != 2 || FeaCurve.FeaPoints.Count != 2
                        || FeaGeometryHelper.AreTwoStraightFeaCurvesOverlapping(edge, FeaCurve))
                    {
                        var tmpCurve = FeaCurve.NHCurve.CreateCopy();
                        // A straight edge against a curved stiffener is kept only if both edge end
                        // points lie on the curve, with the squared distance compared directly to
                        // Tolerance.Snap.
                        if (edge.FeaPoints.Count == 2 && FeaCurve.FeaPoints.Count > 2
                            && !(edge.FeaPoints.All(edgePnt => tmpCurve.GetDistanceSquaredToPoint(edgePnt.Point3D) < Tolerance.Snap)))
                        {
                            continue;
                        }

                        // True when the edge has no referenced coedges, or when the first
                        // referenced edge is shared by more than one coedge; the port-side offset
                        // choice below depends on it.
                        bool edgeOnSameSurface = edge.RefCoEdges.Count == 0 || edge.RefCoEdges.First().Edge.CoEdges.Count > 1;

                        // The bounding-box overlap check with the 0.1 and 0.001 arguments decides
                        // whether this edge actually produces a beam.
                        if (FeaGeometryHelper.TwoBoundingBoxOverlappingMinDist(FeaCurve.BoundingBox, edge.BoundingBox, 0.1, 0.001))
                        {
                            // The first beam created uses the plain name and later ones get _1, _2
                            // and so on. Because plateNum is incremented at the end of every edge
                            // that reaches this block, even one that fails the overlap test, the
                            // suffixes can skip numbers.
                            string creStiffenerName = (plateNum > 0) ? JsName + "_" + plateNum.ToString(): JsName;
                            var stiffJsStrings = GetJsDefStrings(edge);
                            FeaCurve newFeaCurve = new FeaCurve();
                            // A two-point stiffener curve lying exactly on y = 0, whose box fits
                            // inside the edge box within Tolerance.Snap, is used directly; this
                            // also clears IsFlangPlate for the instance.
                            if (FeaCurve.FeaPoints.Count == 2
                                //in this case, the curve represents the stiffener effect plate and also be aligned with y=0
                                && FeaCurve.BoundingBox.MaxPoint.Y == 0 && FeaCurve.BoundingBox.MinPoint.Y == 0
                                && edge.BoundingBox.IncludesGentle(FeaCurve.BoundingBox,Tolerance.Snap))
                            {
                                newFeaCurve = FeaCurve;
                                IsFlangPlate = false;
                            }
                            else
                            {
                                newFeaCurve = edge;
                            }

                            // The chosen curve is first written out with explicit point
                            // coordinates so the Beam call can refer to it by name.
                            stiffenerJsCode.AppendLine(newFeaCurve.GetJsCodeWithPointCoordinates());
                            stiffenerJsCode.AppendLine(creStiffenerName + " = Beam(" + newFeaCurve.JsName + ");");

                            //set local coordinate
                            stiffenerJsCode.AppendLine("tmpLocalSystem = LocalSystem(" + stiffJsStrings[3] + ");");
                            stiffenerJsCode.AppendLine(creStiffenerName + ".localSystem = tmpLocalSystem;");
                            stiffenerJsCode.AppendLine("Delete(tmpLocalSystem);");

                            //set material and section
                            if (this.FeaMaterial != null)
                            {
                                stiffenerJsCode.AppendLine(creStiffenerName + ".material = "
                                    + this.FeaMaterial.JsName + ";");
                            }
                            if (this.FeaSection != null)
                            {
                                stiffenerJsCode.AppendLine(creStiffenerName + ".section = "
                                    + this.FeaSection.JsName + ";");
                            }
                            // Only a port-side stiffener on an edge not shared with another
                            // surface gets the no-flush offset; every other case is flush to the
                            // top.
                            if (!edgeOnSameSurface && NhStiffener.PanelSideValue == PanelSides.Port)
                            {
                                stiffenerJsCode.AppendLine(creStiffenerName + ".CurveOffset = AlignedCurveOffset(frNoFlush, 0 mm);");
                            }
                            else
                            {
                                stiffenerJsCode.AppendLine(creStiffenerName + ".CurveOffset = AlignedCurveOffset(frFlushTop, 0 mm);");
                            }

                            foreach (var set in GetStiffenerFeaSets())
                            {
                                stiffenerJsCode.AppendLine(set.JsName + ".add(" + creStiffenerName + ");");
                            }

                            // End points recorded as extended out of the shell are written as
                            // script points and passed to RemoveExtendedPartFromStiffener, so the
                            // beam is cut back to the original plate.
                            if (edge.EndPointIndexExtendedOutOfShell.Count > 0)
                            {
                                stiffenerJsCode.AppendLine("var tempPntArray = new Array();");
                                foreach (int i in edge.EndPointIndexExtendedOutOfShell)
                                {
                                    stiffenerJsCode.AppendLine(edge.EndPoints[i].FullJsCodeInclName);
                                    stiffenerJsCode.AppendLine("tempPntArray.Add(" + edge.EndPoints[i].JsName + ");");
                                }
                                stiffenerJsCode.AppendLine("RemoveExtendedPartFromStiffener(" + creStiffenerName
                                    + ", " + "tempPntArray);");
                            }
                        }
                        plateNum++;
                    }
                }
                JsCode = stiffenerJsCode.ToString();
            }

            /// <summary>
            /// Creates the beam either by intersecting a plane with the plate or straight from the
            /// stiffener curve. It then adds material, section, curve orientation, rotation, offset
            /// and sets, and optionally translates the beam along X. Everything is appended to the
            /// header already in JsCode.
            /// </summary>
            private void SetJsCodeForUVExtension()
            {
                StringBuilder stiffenerJsCode = new StringBuilder();

                // A stiffener whose box is not on an X plane is built by a plane intersection; a
                // stiffener on an X plane is built from its own curve.
                if (!FeaModelHelper.IsBoundBoxOnXPlane(NhStiffener.GetBoundingBox()))
                {
                    stiffenerJsCode.AppendLine(GetJsCodeCreateStiffenerByIntersectingPlane(this, ParentPlate));
                }
                else
                {
                    bool isExtended;
                    // When the curve had to be extended by 0.01 at either end, the extended curve
                    // is projected onto the plate; otherwise the stored curve is used as the beam
                    // geometry.
                    var extFeaCurve = FeaModelHelper.ExtendFeaCurveEndByDistanceIfOB(FeaCurve, 0.01, 0.01, ParentPlate, out isExtended, false);
                    if (isExtended)
                    {
                        stiffenerJsCode.AppendLine(extFeaCurve.JsCode);
                        stiffenerJsCode.AppendLine("CreateStiffenerByProjectingCurve(" + extFeaCurve.JsName + ", " + ParentPlate.JsName + ", '" + JsName + "');");
                    }
                    else
                    {
                        // The curve is renamed and its script rebuilt first, so that the Beam call
                        // and the following Delete refer to the new name.
                        FeaCurve.AssignNewJsName(FeaModelHelper.GetStiffenerCurveName(this));
                        FeaCurve.SetJsCode("");
                        stiffenerJsCode.AppendLine(FeaCurve.JsCode);
                        stiffenerJsCode.AppendLine(JsName + " = Beam(" + FeaCurve.JsName + ");");
                        // The curve object is deleted once the beam exists, because the beam keeps
                        // its own geometry.
                        stiffenerJsCode.AppendLine("Delete(" + FeaCurve.JsName + ");");
                    }
                }

                // set material and section
                if (this.FeaMaterial != null)
                {
                    stiffenerJsCode.AppendLine(JsName + ".material = " + this.FeaMaterial.JsName + ";");
                }
                if (this.FeaSection != null)
                {
                    stiffenerJsCode.AppendLine(JsName + ".section = " + this.FeaSection.JsName + ";");
                }

                // set beam curve orientation
                stiffenerJsCode.AppendLine(JsName + ".CurveOrientation = " + GetCurveOrientationString() + ";");
                stiffenerJsCode.AppendLine(JsName + ".rotateLocalZ(" + GetRotateLocalZString() + ");");

                // set stiffener offset
                stiffenerJsCode.AppendLine(JsName + ".CurveOffset = AlignedCurveOffset(frFlushTop, 0 mm);");

                // set stiffener to feaset
                foreach (var set in GetStiffenerFeaSets())
                {
                    stiffenerJsCode.AppendLine(set.JsName + ".add(" + this.JsName + ");");
                }

                //move the stiffener by its x offset
                if (Math.Abs(NhStiffenerOffsectX) > Tolerance.Snap)
                {
                    FeaVector offsetPoint = new FeaVector(NhStiffenerOffsectX, 0, 0);
                    stiffenerJsCode.AppendLine("autoMSet = Set();");
                    stiffenerJsCode.AppendLine("autoMSet.add(" + this.JsName + ");");
                    stiffenerJsCode.AppendLine("autoMSet.moveTranslate(" + offsetPoint.JsCode
                        + ",geUNCONNECTED);");
                    stiffenerJsCode.AppendLine("Delete(autoMSet);");
                }
                JsCode += stiffenerJsCode.ToString();
            }

            /// <summary>
            /// The result is 180 deg only when the flange points forward and the plate is either
            /// the mirrored hull form or not the hull form at all; the unmirrored hull form and all
            /// other flange orientations give 0 deg.
            /// </summary>
            private string GetRotateLocalZString()
            {
                string val = "0 deg";

                if (ParentPlate.JsName == FeaConstants.HullFormName + FeaConstants.MirrorNameAffix
                    && this.NhStiffener.FlangeOrientationValue == FlangeOrientations.Forward)
                {
                    val = "180 deg";
                }
                else if (ParentPlate.JsName != FeaConstants.HullFormName
                    && ParentPlate.JsName != FeaConstants.HullFormName + FeaConstants.MirrorNameAffix
                    && this.NhStiffener.FlangeOrientationValue == FlangeOrientations.Forward)
                {
                    val = "180 deg";
                }
                return val;
            }

            /// <summary>
            /// Both hull-form names and fore-side panels get the front orientation, and every other
            /// case gets the back orientation.
            /// </summary>
            private string GetCurveOrientationString()
            {
                string val;
                if (ParentPlate.JsName == FeaConstants.HullFormName
                    || ParentPlate.JsName == FeaConstants.HullFormName + FeaConstants.MirrorNameAffix)
                {
                    val = "PlateFrontCurveOrientation()";
                }
                else if (NhStiffener.PanelSideValue == PanelSides.Fore)
                {
                    val = "PlateFrontCurveOrientation()";
                }
                else
                {
                    val = "PlateBackCurveOrientation()";
                }
                return val;
            }

            /// <summary>
            /// Returns twelve positional strings: plate name, frame position, creator constant,
            /// flange direction with offset, range, offset, material, section, rotation, name and
            /// two trim entries. The intersecting plane from GetIntersectingPlane and the longer
            /// in-plane extent pick one of six branches, and each branch also sets
            /// _intersectingPlaneNormal. Range bounds replace the infinity tokens only where the
            /// stiffener stops short of the plate.
            /// </summary>
            private List<string> GetJsDefStrings(FeaCurve stiffCurve, List<FeaPlate> allInnerPlates = null)
            {
                List<string> results = new List<string>();
                // Two empty trim slots that only the transverse branches can fill, through the
                // adjust helpers; they are appended last as entries 10 and 11.
                List<string> stiffAttrs = new List<string>() { string.Empty, string.Empty };
                //parent plate pos
                results.Add(ParentPlate.JsName);
                string offset;
                string flangeDirection;
                string createStiffenerRangeString = FeaConstants.CreateStiffener_Infinity_Negtive + ", "
                    + FeaConstants.CreateStiffener_Infinity_Positive;
                Vector3D webDirection = GetAverageWebDirection();
                List<CurvePoint> crvPntsOnStiffener = GetCurvePointsOnStiffener(stiffCurve);
                // The box is seeded with the first point and then grown point by point, so it
                // needs at least one point on the stiffener.
                BoundingBox feaCurveBbx = new BoundingBox(new List<Point3D>() { crvPntsOnStiffener.First().Point3D });
                //Because the plate has variable thickness and curve of which is represented in points, the boundingbox of
                //the nhcurve can not be used, which will fail if the stiffener and the plate are in the same plane. Hense, we
                //get the bbox by finding the max and min
                crvPntsOnStiffener.ForEach(x => feaCurveBbx.Update(x.Point3D));

                double dimX = feaCurveBbx.MaxPoint.X - feaCurveBbx.MinPoint.X;
                double dimY = feaCurveBbx.MaxPoint.Y - feaCurveBbx.MinPoint.Y;
                double dimZ = feaCurveBbx.MaxPoint.Z - feaCurveBbx.MinPoint.Z;
                bool hasTransverseFlatEnd;
                //sign indicates whether stiffener location is reserved. Here, in default settings, it should be positive.
                int sign = 1;
                if (NhStiffener.PanelSideValue == PanelSides.Aft)
                {
                    sign = sign * -1;
                }

                hasTransverseFlatEnd = OnSideHullAndHasTransverseFlatEnd(dimX, dimY, dimZ);

                var intersectPlane = GetIntersectingPlane(webDirection, hasTransverseFlatEnd);
                var webDirWithSign = new FeaVector(webDirection.X * sign, webDirection.Y * sign, webDirection.Z * sign);
                offset = webDirWithSign.JsCode;
                // The frame position is taken from the centre of the whole model curve box, not
                // from the trimmed or extended curve.
                Point3D pnt = NhStiffener.GetCurve().BoundingBox.GetCentre();
                // In the yz case the beam lies in a plane of constant Z when it spans more in Y
                // than in Z, and in a plane of constant Y otherwise.
                if (intersectPlane == "yz")
                {
                    if (dimY > dimZ)
                    {
                        this._intersectingPlaneNormal = new Vector3D(0, 0, 1);                        
                        // Create curved beam                      
                        results.Add(DoubleInMToJsString(pnt.Z));
                        results.Add(FeaConstants.CreateStiffener_YZ_Horizontal);
                        flangeDirection = "Vector3d(0 m, 1 m, 0 m)";
                        results.Add(flangeDirection + "," + offset);
                        // The test uses the box of the points on the stiffener, while the value
                        // written comes from FeaCurve's own box. Positions become whole
                        // millimetres; for example, 2.0 m is written as 2000 mm.
                        if (feaCurveBbx.MinPoint.Y > ParentPlate.BoundingBox.MinPoint.Y + Tolerance.Snap)
                        {
                            createStiffenerRangeString = createStiffenerRangeString.Replace(
                                FeaConstants.CreateStiffener_Infinity_Negtive,
                                DoubleInMToJsString(FeaCurve.BoundingBox.MinPoint.Y));
                        }
                        if (feaCurveBbx.MaxPoint.Y < ParentPlate.BoundingBox.MaxPoint.Y - Tolerance.Snap)
                        {
                            createStiffenerRangeString = createStiffenerRangeString.Replace(
                                FeaConstants.CreateStiffener_Infinity_Positive,
                                DoubleInMToJsString(FeaCurve.BoundingBox.MaxPoint.Y));
                        }
                        results.Add(createStiffenerRangeString);
                    }
                    else
                    {
                        this._intersectingPlaneNormal = new Vector3D(0, 1, 0);                        
                        // Create bent beam                       
                        results.Add(DoubleInMToJsString(pnt.Y));
                        results.Add(FeaConstants.CreateStiffener_YZ_Vertical);
                        flangeDirection = "Vector3d(0 m, 0 m, 1 m)";                       
                        results.Add(flangeDirection + "," + offset);
                        if (feaCurveBbx.MinPoint.Z > ParentPlate.BoundingBox.MinPoint.Z + Tolerance.Snap)
                        {
                            createStiffenerRangeString = createStiffenerRangeString.Replace(
                                FeaConstants.CreateStiffener_Infinity_Negtive,
                                DoubleInMToJsString(FeaCurve.BoundingBox.MinPoint.Z));
                        }
                        if (feaCurveBbx.MaxPoint.Z < ParentPlate.BoundingBox.MaxPoint.Z - Tolerance.Snap)
                        {
                            createStiffenerRangeString = createStiffenerRangeString.Replace(
                                FeaConstants.CreateStiffener_Infinity_Positive,
                                DoubleInMToJsString(FeaCurve.BoundingBox.MaxPoint.Z));
                        }
                        results.Add(createStiffenerRangeString);
                    }
                }
                else if (intersectPlane == "xz")
                {
                    if (dimX > dimZ)
                    {
                        this._intersectingPlaneNormal = new Vector3D(0, 0, 1);
                        // Create curved beam                    
                        results.Add(DoubleInMToJsString(pnt.Z));
                        results.Add(FeaConstants.CreateStiffener_XZ_Longitudinal);
                        flangeDirection = "Vector3d(1 m, 0 m, 0 m)";
                        results.Add(flangeDirection + "," + offset);
                        if (feaCurveBbx.MinPoint.X > ParentPlate.BoundingBox.MinPoint.X + Tolerance.Snap)
                        {
                            createStiffenerRangeString = createStiffenerRangeString.Replace(
                                FeaConstants.CreateStiffener_Infinity_Negtive,
                                DoubleInMToJsString(FeaCurve.BoundingBox.MinPoint.X));
                        }
                        if (feaCurveBbx.MaxPoint.X < ParentPlate.BoundingBox.MaxPoint.X - Tolerance.Snap)
                        {
                            createStiffenerRangeString = createStiffenerRangeString.Replace(
                                FeaConstants.CreateStiffener_Infinity_Positive,
                                DoubleInMToJsString(FeaCurve.BoundingBox.MaxPoint.X));
                        }
                        results.Add(createStiffenerRangeString);
                    }
                    else
                    {
                        this._intersectingPlaneNormal = new Vector3D(1, 0, 0);
                        // Create curved beam                       
                        results.Add(DoubleInMToJsString(pnt.X));
                        results.Add(FeaConstants.CreateStiffener_XZ_Transverse);
                        flangeDirection = "Vector3d(0 m, 0 m, 1 m)";
                        results.Add(flangeDirection + "," + offset);
                        // Must run before the range is built, because it fills the trim slots and
                        // returns extra lengths ordered low Z first, then high Z.
                        List<double> trimAdjusts = GetHullSideBeamAdjusts(
                            hasTransverseFlatEnd, stiffAttrs, allInnerPlates);                       
                        if (feaCurveBbx.MinPoint.Z > ParentPlate.BoundingBox.MinPoint.Z + Tolerance.Snap)
                        {
                            createStiffenerRangeString = createStiffenerRangeString.Replace(
                                FeaConstants.CreateStiffener_Infinity_Negtive,
                                DoubleInMToJsString(FeaCurve.BoundingBox.MinPoint.Z - trimAdjusts.First()));
                        }
                        if (feaCurveBbx.MaxPoint.Z < ParentPlate.BoundingBox.MaxPoint.Z - Tolerance.Snap)
                        {
                            createStiffenerRangeString = createStiffenerRangeString.Replace(
                                FeaConstants.CreateStiffener_Infinity_Positive,
                                DoubleInMToJsString(FeaCurve.BoundingBox.MaxPoint.Z + trimAdjusts.Last()));
                        }
                        results.Add(createStiffenerRangeString);
                    }
                }
                else
                {
                    if (dimX > dimY)
                    {
                        this._intersectingPlaneNormal = new Vector3D(0, 1, 0);
                        // Create curved beam                       
                        results.Add(DoubleInMToJsString(pnt.Y));
                        results.Add(FeaConstants.CreateStiffener_XY_Longitudinal);
                        flangeDirection = "Vector3d(1 m, 0 m, 0 m)";
                        results.Add(flangeDirection + "," + offset);
                        if (feaCurveBbx.MinPoint.X > ParentPlate.BoundingBox.MinPoint.X + Tolerance.Snap)
                        {
                            createStiffenerRangeString = createStiffenerRangeString.Replace(
                                FeaConstants.CreateStiffener_Infinity_Negtive,
                                DoubleInMToJsString(FeaCurve.BoundingBox.MinPoint.X));
                        }
                        if (feaCurveBbx.MaxPoint.X < ParentPlate.BoundingBox.MaxPoint.X - Tolerance.Snap)
                        {
                            createStiffenerRangeString = createStiffenerRangeString.Replace(
                                FeaConstants.CreateStiffener_Infinity_Positive,
                                DoubleInMToJsString(FeaCurve.BoundingBox.MaxPoint.X));
                        }
                        results.Add(createStiffenerRangeString);
                    }
                    else
                    {
                        this._intersectingPlaneNormal = new Vector3D(1, 0, 0);
                        // Create bent beam                        
                        results.Add(DoubleInMToJsString(pnt.X));
                        results.Add(FeaConstants.CreateStiffener_XY_Transverse);
                        flangeDirection = "Vector3d(0 m, 1 m, 0 m)";
                        results.Add(flangeDirection + "," + offset);
                        // The returned pair is ordered by Z, like the side-beam pair, but here it
                        // widens the Y bounds.
                        List<double> trimAdjusts = GetHullBottomBeamAdjusts(stiffAttrs, allInnerPlates);                       
                        if (feaCurveBbx.MinPoint.Y > ParentPlate.BoundingBox.MinPoint.Y + Tolerance.Snap)
                        {
                            createStiffenerRangeString = createStiffenerRangeString.Replace(
                                FeaConstants.CreateStiffener_Infinity_Negtive,
                                DoubleInMToJsString(FeaCurve.BoundingBox.MinPoint.Y - trimAdjusts.First()));
                        }
                        if (feaCurveBbx.MaxPoint.Y < ParentPlate.BoundingBox.MaxPoint.Y - Tolerance.Snap)
                        {
                            createStiffenerRangeString = createStiffenerRangeString.Replace(
                                FeaConstants.CreateStiffener_Infinity_Positive,
                                DoubleInMToJsString(FeaCurve.BoundingBox.MaxPoint.Y + trimAdjusts.Last()));
                        }
                        results.Add(createStiffenerRangeString);
                    }
                }
                // Entries 5 to 11 follow: offset, material, section (empty if missing), rotation,
                // name, and the two trim entries.
                results.Add(offset);
                results.Add((this.FeaMaterial == null) ? "null" : this.FeaMaterial.JsName);
                //it is possible that the attribute is null
                string fSJsName = (this.FeaSection == null) ? string.Empty : this.FeaSection.JsName;
                results.Add(fSJsName);
                results.Add(GetRotateLocalZString());
                results.Add(JsName);
                //names of the surfaces limiting the two beam ends, empty if not limited
                results.AddRange(stiffAttrs);

                return results;
            }

            /// <summary>
            /// Get hull bottom beam bottom(x,y,z_min end) and top end trim adjusts.
            /// Return type has two values, the second item is always considered having greater z value, 
            /// if the item on hull bottom has greater z value, the two items and also the prefix name ordering
            /// will be switched.
            /// </summary>
            /// <param name="trimSufaceNames"></param>
            /// <param name="allInnerPlates"></param>
            /// <returns></returns>
            private List<double> GetHullBottomBeamAdjusts(List<string> trimSufaceNames, List<FeaPlate> allInnerPlates)
            {
                // Both ends start with no adjust and no trim name. An end whose path position
                // references the Z axis gets an adjust of 0.1 and a Z-plane trim name built from
                // that end's Z coordinate. The pair is then ordered so that the lower-Z end comes
                // first.
                double pos1Adjust = 0d, pos2Adjust = 0d;
                // A path that is not a PathPositions leaves both adjusts at zero and the names
                // empty.
                PathPositions pathPos = NhStiffener.Path as PathPositions;
                if (pathPos != null)
                {
                   
                    if (pathPos.StartPosition.StructureReference.PositionAxis == EnumCoordinate.Z)
                    {
                        pos1Adjust = 0.1;
                        // Without a format string, the coordinate is written with the default
                        // invariant-culture text, unlike the six-decimal format used for side
                        // beams.
                        trimSufaceNames[0] = FeaConstants.ZPlane3dPrefix + NhStiffener.Path.StartPoint.Z.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (pathPos.EndPosition.StructureReference.PositionAxis == EnumCoordinate.Z)
                    {
                        pos2Adjust = 0.1;
                        trimSufaceNames[1] = FeaConstants.ZPlane3dPrefix + NhStiffener.Path.EndPoint.Z.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                List<double> results = new List<double>();
                // When the end point is not higher than the start, both the adjusts and the trim
                // names are swapped; equal Z counts as not higher.
                if (NhStiffener.Path.EndPoint.Z > NhStiffener.Path.StartPoint.Z)
                {
                    results.Add(pos1Adjust);
                    results.Add(pos2Adjust);
                }
                else
                {
                    results.Add(pos2Adjust);
                    results.Add(pos1Adjust);
                    trimSufaceNames.Reverse();
                }
                return results;
            }

            /// <summary>
            /// Get hull side beam bottom(x,y,z_min end) and top end trim adjusts.
            /// Return type has two values, the second item is always considered having greater z value, 
            /// if the item on hull bottom has greater z value, the two items and also the prefix name ordering
            /// will be switched.
            /// </summary>
            /// <param name="hasTransverseFlatEnd"></param>
            /// <param name="trimSufaceNames"></param>
            /// <param name="allInnerPlates"></param>
            /// <returns></returns>
            private List<double> GetHullSideBeamAdjusts(bool hasTransverseFlatEnd, List<string> trimSufaceNames, List<FeaPlate> allInnerPlates)
            {
                // Fills the start and end trim slots and extra lengths for a side beam. A Y-axis
                // path position, or a flat end, limits the first or last end by a Y plane. Surface
                // references can instead limit an empty end by a slanted inner plate, or by a Y
                // plane where no matching inner plate contains that end. The result is ordered low
                // Z first, like the bottom-beam helper.
                double pos1Adjust = 0d, pos2Adjust = 0d;
                PathPositions pathPos = NhStiffener.Path as PathPositions;
                if (pathPos != null)
                {
                    // Because of the else-if below, at most one end is limited by a Y plane here,
                    // and the first position is preferred.
                    if (pathPos.Positions.Any(p => p.StructureReference.PositionAxis == EnumCoordinate.Y) || hasTransverseFlatEnd)
                    {
                        //if it is a flat end, it MUST has y position, too.
                        if (pathPos.Positions.First().StructureReference.PositionAxis == EnumCoordinate.Y)
                        {
                            pos1Adjust = 0.1;
                            // The Y coordinate is written with up to six decimals in invariant
                            // culture; for example, 3.25 becomes 3.25 and 0.1234567 becomes
                            // 0.123457.
                            trimSufaceNames[0] = FeaConstants.YPlane3dPrefix + NhStiffener.Path.StartPoint.Y.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else if (pathPos.Positions.Last().StructureReference.PositionAxis == EnumCoordinate.Y)
                        {
                            pos2Adjust = 0.1;
                            trimSufaceNames[1] = FeaConstants.YPlane3dPrefix + NhStiffener.Path.EndPoint.Y.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                    // Every surface reference is checked, but each slot is filled only while it is
                    // still empty, so the first surface that fills a slot wins.
                    foreach (var pos in pathPos.Positions)
                    {
                        if (pos.StructureReference.ReferenceType == StructureReferenceType.Surface)
                        {
                            //For slanted tank top, we need change the name of the bhd to the slanted inner plate (if there is one)
                            //to limit the hull side beams.  No need to check the two ends, because inner plates slant away from hull surface
                            //at one end only in 3D or 2d.
                            if (allInnerPlates!=null)
                            {
                                var surface = pos.StructureReference.ReferenceSurface.Value.Surface;
                                List<Face> innerPlates = surface.Faces;
                                var startPosInnerPlates = innerPlates.Where(x => x.BoundingBox.Includes(this.NhStiffener.Path.StartPoint)).ToList();
                                var endPosInnerPlates = innerPlates.Where(x => x.BoundingBox.Includes(this.NhStiffener.Path.EndPoint)).ToList();
                                if (string.IsNullOrEmpty(trimSufaceNames[0]))
                                {
                                    // An end is treated as meeting a slanted face when any face of
                                    // the surface whose box contains that end has a normal X or Y
                                    // component above Tolerance.Snap.
                                    if (startPosInnerPlates.Any(f => f.GetPlaneNormal().X > Tolerance.Snap ||
                                        f.GetPlaneNormal().Y > Tolerance.Snap))
                                    {
                                        // An inner plate matches when its name begins with the
                                        // surface name and its box contains the start point; a
                                        // match limits the beam by the surface name, and otherwise
                                        // by a Y plane through the start point.
                                        if (allInnerPlates.Where(pl => pl.JsName.IndexOf(surface.Name) == 0).
                                            Where(pl => pl.BoundingBox.Includes(this.NhStiffener.Path.StartPoint)).ToList().Count > 0)
                                        {
                                            pos1Adjust = 0.1;
                                            trimSufaceNames[0] = surface.Name;
                                            IsHullSideBeamLimitedBySlantedInnerPlate = true;
                                        }
                                        else
                                        {
                                            trimSufaceNames[0] = FeaConstants.YPlane3dPrefix + NhStiffener.Path.StartPoint.Y.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                    }
                                }
                                if (string.IsNullOrEmpty(trimSufaceNames[1]))
                                {
                                    if (endPosInnerPlates.Any(f => f.GetPlaneNormal().X > Tolerance.Snap ||
                                        f.GetPlaneNormal().Y > Tolerance.Snap))
                                    {
                                        if (allInnerPlates.Where(pl => pl.JsName.IndexOf(surface.Name) == 0).
                                            Where(pl => pl.BoundingBox.Includes(this.NhStiffener.Path.EndPoint)).ToList().Count > 0)
                                        {
                                            pos2Adjust = 0.1;
                                            trimSufaceNames[1] = surface.Name;
                                            IsHullSideBeamLimitedBySlantedInnerPlate = true;
                                        }
                                        else 
                                        { 
                                            trimSufaceNames[1] = FeaConstants.YPlane3dPrefix + NhStiffener.Path.EndPoint.Y.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                List<double> results = new List<double>();
                // This is the same reordering as for bottom beams, so the first adjust and name
                // always belong to the lower-Z end.
                if (NhStiffener.Path.EndPoint.Z > NhStiffener.Path.StartPoint.Z)
                {
                    results.Add(pos1Adjust);
                    results.Add(pos2Adjust);
                }
                else
                {
                    results.Add(pos2Adjust);
                    results.Add(pos1Adjust);
                    trimSufaceNames.Reverse();
                }
                return results;
            }

            /// <summary>
            /// Keeps only the text before the first underscore, so repeated calls do not pile up
            /// suffixes; for example, S12_at_P1 becomes S12 and then S12_at_P2. A base name that
            /// contains an underscore is cut at that underscore.
            /// </summary>
            internal void ResetJsNameWithParentPlateName(string nameAffix)
            {
                string name = JsName.Split('_').First();
                JsName = name + "_at_" + this.ParentPlate.JsName + nameAffix;
            }

            /// <summary>
            /// Splits the model path curve at the first and last points of the given FE curve and
            /// returns the piece whose two ends both lie within 1 mm of those points. If no piece
            /// matches, it returns the points of the whole path curve.
            /// </summary>
            private List<CurvePoint> GetCurvePointsOnStiffener(FeaCurve feaCurve)
            {
                //get a curve to locate the stiffener relative directions in the parent plate surface          
                {
                    List<Point3D> pnts = new List<Point3D>() { feaCurve.FeaPoints.First().Point3D, feaCurve.FeaPoints.Last().Point3D };
                    Curve crv = this.NhStiffener.Path.GetCurve()?.CreateCopy();
                    //touchTol:1mm should be enough
                    foreach (var crvCpy in crv.Split(pnts, true, false))
                    {
                        if (pnts.Any(x => x.DistanceTo(crvCpy.CurvePoints.First().Point3D) < 0.001) &&
                            pnts.Any(x => x.DistanceTo(crvCpy.CurvePoints.Last().Point3D) < 0.001))
                        {
                            return crvCpy.CurvePoints;
                        }
                    }
                    return crv.CurvePoints;
                }
            }

            /// <summary>
            /// Get the plane normal to which the stiffener is cut.
            /// </summary>
            /// <param name="webDir"></param>
            /// <param name="atBilge"></param>
            /// <returns></returns>
            private string GetIntersectingPlane(Vector3D webDir, bool atBilge)
            {
                Vector3D webDirOnPlane;
                Curve crv = this.NhStiffener.Path.GetCurve().CreateCopy();
                FeaCurve curve = new FeaCurve(crv, EnumFeaCurveType.ShapePreservingCubicSpline);
                if (!curve.IsStraight(0.1))
                {
                    var ppnts = crv.CurvePoints.Select(x => x.Point3D).ToList();
                    var pln = GetPlaneObjectFromOrderedPoints(ppnts);
                    if (pln != null)
                    {
                        // Projecting the origin and the web-vector tip and subtracting the two
                        // results gives the in-plane part of the web direction.
                        var p1 = pln.ProjectPoint(new Point3D(0,0,0));
                        webDirOnPlane = pln.ProjectPoint(new Point3D(webDir.X, webDir.Y, webDir.Z)) - p1;
                        // A web direction almost normal to the curve plane projects to nearly zero
                        // length, so the raw direction is used instead.
                        if(webDirOnPlane.Length < 0.001)
                        {
                            webDirOnPlane = webDir;
                        }                        
                    }
                    else
                    {
                        webDirOnPlane = webDir;
                    }
                }
                else
                {
                    webDirOnPlane = webDir;                                    
                }
                webDirOnPlane = webDirOnPlane.Normalized();
                if (Math.Abs(webDirOnPlane.X) >= Math.Abs(webDirOnPlane.Y) && Math.Abs(webDirOnPlane.X) >= Math.Abs(webDirOnPlane.Z))
                {
                    return "yz";
                }
                else if (Math.Abs(webDirOnPlane.Z) >= Math.Abs(webDirOnPlane.X) && Math.Abs(webDirOnPlane.Z) >= Math.Abs(webDirOnPlane.Y))
                {
                    if (atBilge || this.IsVerticalStiffenerLimitedByZ())
                    {
                        return "xz";
                    }
                    return "xy";
                }
                else
                {
                    return "xz";
                }
            }

            /// <summary>
            /// Returns false for a curve with a Z extent under 0.05 or a path that is not a
            /// PathPositions. Otherwise it returns true when any path position references the Z
            /// axis and neither end is flat.
            /// </summary>
            private bool IsVerticalStiffenerLimitedByZ()
            {
                if (this.FeaCurve.BoundingBox.MaxPoint.Z - this.FeaCurve.BoundingBox.MinPoint.Z < 0.05)
                {
                    return false;
                }
                PathPositions pathPos = this.NhStiffener.Path as PathPositions;
                if (pathPos == null)
                {
                    return false;
                }
                return pathPos.Positions.Any(p => p.StructureReference.PositionAxis == EnumCoordinate.Z) && !HasFlatEnd();
            }

            /// <summary>
            /// An end counts as flat when its tangent lies within 9 of the +Y axis or of its
            /// opposite; the comparison with 180 treats the angles as degrees. For example, an end
            /// tangent at 175 to +Y is flat, because 180 - 175 = 5 is less than 9.
            /// </summary>
            private bool HasFlatEnd()
            {
                int alpha = 9;
                var crv = this.NhStiffener.GetCurve().CreateCopy();

                Point3D p1 = crv.CurvePoints.First().Point3D;
                Point3D p2 = crv.CurvePoints.Last().Point3D;
                Vector3DS dir1 = crv.GetDirectionVector(p1);
                Vector3DS dir2 = crv.GetDirectionVector(p2);
                Vector3D YAxisPositive = new Vector3D(0, 1, 0);
                double angle1 = Vector3D.AngleBetween((Vector3D)dir1, YAxisPositive);
                double angle2 = Vector3D.AngleBetween((Vector3D)dir2, YAxisPositive);
                return angle1 < alpha || (180 - angle1) < alpha || angle2 < alpha || (180 - angle2) < alpha;
            }

            /// <summary>
            /// When the stiffener is in hullform, it is usually limited in trasnverse bottom hull.
            /// If the strength deck is flat and the height is trivial , then yz trim is required.
            /// </summary>
            private bool OnSideHullAndHasTransverseFlatEnd(double extendX, double extendY, double extendZ)
            {
                if (!this.ParentPlate.IsOnHullform)
                {
                    return false;
                }
                if (extendX > Tolerance.Snap && extendX > extendY)
                {
                    return false;
                }
                if (extendZ < 0.5)
                {
                    return false;
                }
                return this.HasFlatEnd();
            }

            /// <summary>
            /// Uses the first two points as a base and searches the rest, in order, for a point
            /// that is not collinear with them. The plane it returns passes through the first
            /// point, with the normalized cross product as its normal. It returns null when every
            /// later point is collinear or when there are only two points.
            /// </summary>
            private static PlaneObject GetPlaneObjectFromOrderedPoints(List<Point3D> points)
            {
                double dist1 = points[0].DistanceTo(points[1]);
                for (int i = 2; i < points.Count; i++)
                {
                    List<double> TripleDistance = new List<double>() { dist1 };
                    TripleDistance.Add(points[0].DistanceTo(points[i]));
                    TripleDistance.Add(points[1].DistanceTo(points[i]));
                    TripleDistance = TripleDistance.OrderBy(x => x).ToList();
                    // With sorted side lengths a ≤ b ≤ c, the three points are collinear when a +
                    // b equals c; for example, (0,0,0), (1,0,0) and (2,0,0) give 1, 1, 2, so that
                    // point is skipped.
                    if (Math.Abs(TripleDistance[0] + TripleDistance[1] - TripleDistance[2]) < Tolerance.Snap)
                    {
                        //if points happen to be on straight line, try the next one
                        continue;
                    }
                    else
                    {
                        var A = points[i] - points[1];
                        var B = points[i] - points[0];
                        var normVec = Vector3D.CrossProduct(A, B);
                        var RefPnt = new PointObject(points[0]);
                        return new PlaneObject(RefPnt, normVec.Normalized());
                    }
                }
                return null;
            }

            /// <summary>
            /// Converts metres to whole millimetres and appends the unit; for example, 1.5 becomes
            /// 1500 mm, and an exact product of 12.5 rounds away from zero to 13, while -12.5
            /// becomes -13.
            /// </summary>
            private string DoubleInMToJsString(double val)
            {
                //change the unit to mm first, then round the result
                int mmVal = (int)Math.Round(val * 1000, 0, MidpointRounding.AwayFromZero);
                return mmVal.ToString(System.Globalization.CultureInfo.InvariantCulture) + " mm";
            }

            /// <summary>
            /// Builds the plane through both curve ends and the first end moved along the web
            /// direction, so the plane contains the stiffener line and its web.
            /// </summary>
            public FeaPlane GetWebPlaneNormalToParent()
            {
                Vector3D vec1 = NhStiffener.GetStiffenerWebDirection();
                var p1 = this.FeaCurve.FeaPoints.First();
                var p2 = this.FeaCurve.FeaPoints.Last();
                FeaPoint p3 = new FeaPoint(p1.Point3D + vec1);
                return new FeaPlane(new Plane(p1.Point3D, p2.Point3D, p3.Point3D), null);
            }

            /// <summary>
            /// Builds the plane through both curve ends and the first end moved along the web-plane
            /// normal; it contains the stiffener line and is perpendicular to the web plane.
            /// </summary>
            public FeaPlane GetParentPlatePlane()
            {
                Point3D p1 = this.FeaCurve.FeaPoints.First().Point3D;
                Point3D p2 = this.FeaCurve.FeaPoints.Last().Point3D;
                FeaPlane webPlane = this.GetWebPlaneNormalToParent();
                Point3D p3 = p1 + webPlane.NhPlane.Normal;
                return new FeaPlane(new Plane(p1, p2, p3), null);
            }

            public void SetupSnapToStiffener(FeaStiffenerSnap snap, FeaPoint refPnt)
            {
                // Only a point within 0.001 of the first curve point goes to SnapTo1; any other
                // point, wherever it lies, goes to SnapTo2.
                if (this.FeaCurve.FeaPoints.First().IsSameFeaPoint(refPnt,0.001))
                {
                    SnapTo1 = snap;
                }
                else
                {
                    SnapTo2 = snap;
                }
            }

            /// <summary>
            /// The first call fills both slots with the same snap. Each later call replaces a slot
            /// only when its reference point is strictly closer to that slot's curve end. For
            /// example, with SnapFrom1 at distance 4 from the first end, a new snap at distance 1
            /// replaces it.
            /// </summary>
            public void SetupSnapFromStiffener(FeaStiffenerSnap snap, FeaPoint fromStiffenerRefPnt)
            {
                if (SnapFrom1 == null)
                {
                    SnapFrom1 = snap;
                }
                else
                {
                    var refPnt = this.FeaCurve.FeaPoints.First();
                    if (SnapFrom1.FromStiffenerRefPoint.DistanceToSquared(refPnt) >
                        fromStiffenerRefPnt.DistanceToSquared(refPnt))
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
                    var refPnt = this.FeaCurve.FeaPoints.Last();
                    if (SnapFrom2.FromStiffenerRefPoint.DistanceToSquared(refPnt) >
                        fromStiffenerRefPnt.DistanceToSquared(refPnt))
                    {
                        SnapFrom2 = snap;
                    }
                }
            }

            /// <summary>
            /// With no snap-from entries, it emits only the plain snap-to commands. Otherwise, a
            /// snap-to on a different plane marks that end as a sub-stiffener. Such ends are split
            /// or renamed into _sub names before the snap commands are emitted. If neither end is a
            /// sub-stiffener, the result is an empty string.
            /// </summary>
            public string GetSnapJsCode()
            {
                string jsCode = string.Empty;
                if (SnapFrom1 == null && SnapFrom2 == null)
                {
                    jsCode += GetSnapToJsCode(SnapTo1);
                    jsCode += GetSnapToJsCode(SnapTo2);
                    return jsCode;
                }
                bool isSubStiffener1 = (SnapTo1 != null && (!SnapTo1.AreStiffenersOnSamePlane));
                bool isSubStiffener2 = SnapTo2 != null && (!SnapTo2.AreStiffenersOnSamePlane);
                if (isSubStiffener1 || isSubStiffener2)
                {
                    string subStiffenerName1 = JsName + "_sub1";
                    string subStiffenerName2 = JsName + "_sub2";
                    string subStiffenerName3 = JsName + "_sub3";
                    if (isSubStiffener1 && !isSubStiffener2)
                    {
                        jsCode += SplitStiffenerBySnapFromStiffener(SnapFrom1, subStiffenerName1, 
                            subStiffenerName2, SnapTo1.FromStiffenerRefPoint);
                        // The snap-to must refer to the renamed piece, so its new name is stored
                        // before its script is generated.
                        SnapTo1.FromStiffenerNewName = subStiffenerName1;
                        jsCode += GetSnapToJsCode(SnapTo1);
                    }
                    else if (!isSubStiffener1 && isSubStiffener2)
                    {
                        jsCode += SplitStiffenerBySnapFromStiffener(SnapFrom2, subStiffenerName1, 
                            subStiffenerName2, SnapTo2.FromStiffenerRefPoint);
                        SnapTo2.FromStiffenerNewName = subStiffenerName1;
                        jsCode += GetSnapToJsCode(SnapTo2);
                    }
                    else if (isSubStiffener1 && isSubStiffener2)
                    {
                        // When both ends come from the same from-stiffener, a single split gives
                        // both sub-names. Otherwise two splits are made in sequence; the first
                        // keeps JsName for its second piece, and the second then splits using the
                        // _sub1 and _sub3 names.
                        if (SnapFrom1.FromStiffener.JsName == SnapFrom2.FromStiffener.JsName)
                        {
                            jsCode += SplitStiffenerBySnapFromStiffener(SnapFrom1, subStiffenerName1,
                                subStiffenerName2, SnapTo1.FromStiffenerRefPoint);                           
                        }
                        else
                        {
                            jsCode += SplitStiffenerBySnapFromStiffener(SnapFrom2, subStiffenerName2, 
                                JsName, SnapTo2.FromStiffenerRefPoint);
                            jsCode += SplitStiffenerBySnapFromStiffener(SnapFrom1, subStiffenerName1, 
                                subStiffenerName3, SnapTo1.FromStiffenerRefPoint);                                                        
                        }
                        SnapTo1.FromStiffenerNewName = subStiffenerName1;
                        SnapTo2.FromStiffenerNewName = subStiffenerName2;
                        jsCode += GetSnapToJsCode(SnapTo1);
                        jsCode += GetSnapToJsCode(SnapTo2);
                    }
                }
                return jsCode;
            }

            /// <summary>
            /// The web directions of the stiffener vary along the curve. In this class, we take the webDirection
            /// that is most close to original point and as a vector inside the bounding box.
            /// </summary>
            private Vector3D GetAverageWebDirection()
            {
                List<CurvePoint> outCurvePts = new List<CurvePoint>();
                List<Vector3D> outPositonFromPrimaryCs = new List<Vector3D>();
                List<Vector3D> outPositonFromIntersectedPwCs = new List<Vector3D>();
                TransverseStiffenerGeometry.GetGeometry(this.NhStiffener, outCurvePts,
                    outPositonFromPrimaryCs, outPositonFromIntersectedPwCs, false);
                BoundingBox plateBbx = ParentPlate.BoundingBox;
                Vector3D vectorDir = new Vector3D(0, 0, 0);
                // When the vector list is longer than the point list, point i is paired with
                // vector i + 1; when both lists have the same length, it is paired with vector i.
                int shiftVal = Math.Min(outPositonFromIntersectedPwCs.Count - outCurvePts.Count, 1);

                for (int i = 0; i < outCurvePts.Count; i++)
                {
                    CurvePoint p = outCurvePts[i];
                    if (plateBbx.Includes(p.Point3D, Tolerance.Snap))
                    {
                        // For example, vectors (0, 0.9, 0.1) and (0, 1, 0) add up to (0, 1.9,
                        // 0.1), which is then normalized.
                        vectorDir += outPositonFromIntersectedPwCs[i + shiftVal];
                    }
                }

                if (vectorDir.Length < Tolerance.Default)
                {
                    Point3D localBbxCenter;
                    var overLappedBbx = FeaModelHelper.GetOverLappedPartOfTwoBoundingBox(plateBbx, BoundingBox);
                    if (overLappedBbx == null)
                    {
                        localBbxCenter = plateBbx.GetCentre();
                    }
                    else
                    {
                        localBbxCenter = overLappedBbx.GetCentre();
                    }

                    // The start value exceeds any plausible squared distance, so the first point
                    // always becomes the first candidate.
                    double minDist = 1000000;
                    //take the direction near the average point
                    for (int i = 0; i < outCurvePts.Count; i++)
                    {
                        var dist = outCurvePts[i].DistanceToSquared(localBbxCenter);
                        if (dist < minDist)
                        {
                            minDist = dist;
                            vectorDir = outPositonFromIntersectedPwCs[i];
                        }
                    }

                    return vectorDir;
                }
                else
                {
                    return vectorDir.Normalized();
                }
            }

            /// <summary>
            /// On the same plate, it writes the from-stiffener's web plane and splits the
            /// to-stiffener at refPnt into the two new names; otherwise it only renames the
            /// to-stiffener to the first name.
            /// </summary>
            private string SplitStiffenerBySnapFromStiffener(FeaStiffenerSnap snap, string newName1, 
                string newName2, FeaPoint refPnt)
            {
                string jsCode = string.Empty;
                //The effect of Js function SplitStiffenerByPlane on two beams on same plate is the same as 
                //splitting SnapFrom to two stiffeners by SnapTo, however their direction will be counter-wised.
                if (snap.AreStiffenersOnSamePlane)
                {                    
                    var tempPlane1 = snap.FromStiffener.GetWebPlaneNormalToParent();
                    jsCode += tempPlane1.JsCode;
                    jsCode += "SplitStiffenerByPlane(" + snap.ToStiffener.JsName + ", " + tempPlane1.JsName
                            + ", " + refPnt.JsCode + ", '" + newName1 + "', '" + newName2 + "');\n";
                }
                else
                {
                    jsCode += "Rename(" + snap.ToStiffener.JsName + ", '" + newName1 + "');\n";
                }
                return jsCode;
            }

            /// <summary>
            /// Returns nothing for a null snap. Otherwise it writes a snap plane and a
            /// SnapStiffenerEndToAnotherStiffener call. The from name is written unquoted, as a
            /// script variable, and the to name is written quoted.
            /// </summary>
            private string GetSnapToJsCode(FeaStiffenerSnap snap)
            {
                string jsCode = string.Empty;
                if (snap == null)
                {
                    return jsCode;
                }
                FeaPlane tempPlane;
                if (snap.AreStiffenersOnSamePlane)
                {
                    // For same-plane snaps, the plane goes through the from reference point with
                    // the normal chosen in GetJsDefStrings, so that method must have run on this
                    // instance.
                    var wpDir = this._intersectingPlaneNormal;
                    tempPlane = new FeaPlane(snap.FromStiffenerRefPoint, wpDir);
                }
                else
                {
                    // For stiffeners on different planes, the plane containing the from-stiffener
                    // that is perpendicular to its web plane is used.
                    tempPlane = snap.FromStiffener.GetParentPlatePlane();
                }
                jsCode += tempPlane.JsCode;
                jsCode += "SnapStiffenerEndToAnotherStiffener(" + snap.FromStiffenerNewName +
                    ", " + "'" + snap.ToStiffener.JsName + "'" + "," + tempPlane.JsName + ");\n";
                return jsCode;
            }

            internal FeaStiffener CreateCopy(string newName)
            {
                // Only the constructor inputs are carried over; ParentPlate, the snaps, JsCode and
                // FeaStrType are not copied onto the new instance.
                return new FeaStiffener(newName, NhStiffener, FeaCurve, FeaSection, FeaMaterial, IsFlangPlate, NhStiffenerOffsectX);
            }

            /// <summary>
            /// Intersects the parent shell with the stiffener's web plane to get the beam curve. On
            /// a plate that is not on the hull form with a tilted web plane, it first intersects an
            /// axis-aligned plane to get a dummy curve. It then intersects a second plane through
            /// that curve's ends and a point offset along the plate normal, and builds the beam
            /// from the result.
            /// </summary>
            private string GetJsCodeCreateStiffenerByIntersectingPlane(FeaStiffener stiffener, FeaPlate plate)
            {
                StringBuilder jsCodeText = new StringBuilder();
                FeaPlane feaPlane = stiffener.GetWebPlaneNormalToParent();
                // Counts plane coefficients below Tolerance.Snap; two or more near-zero
                // coefficients mean the web plane is already perpendicular to a coordinate axis.
                int nearZeroCoefficients = 0;
                if (Math.Abs(feaPlane.NhPlane.A) < Tolerance.Snap)
                {
                    nearZeroCoefficients++;
                }
                if (Math.Abs(feaPlane.NhPlane.B) < Tolerance.Snap)
                {
                    nearZeroCoefficients++;
                }
                if (Math.Abs(feaPlane.NhPlane.C) < Tolerance.Snap)
                {
                    nearZeroCoefficients++;
                }

                string feaEdgeName = FeaModelHelper.GetStiffenerCurveName(stiffener);
                // For example, coefficients A = 0.8, B = 0.6 and C = 0 give one near-zero value,
                // so on a plate that is not on the hull form the axis-aligned route is taken.
                if (!stiffener.ParentPlate.IsOnHullform && nearZeroCoefficients < 2)
                {
                    //create a plane on the given point with its normal along the dominant axis of the web plane normal
                    var nor = new Vector3D(1, 0, 0);
                    var max = 0.0;
                    // The strictly largest coefficient wins and keeps its sign and size, and
                    // earlier axes win ties; for A = 0.8, B = 0.6 the normal becomes (0.8, 0, 0).
                    if (Math.Abs(feaPlane.NhPlane.A) > max)
                    {
                        nor = new Vector3D(feaPlane.NhPlane.A, 0, 0);
                        max = Math.Abs(feaPlane.NhPlane.A);
                    }
                    if (Math.Abs(feaPlane.NhPlane.B) > max)
                    {
                        nor = new Vector3D(0, feaPlane.NhPlane.B, 0);
                        max = Math.Abs(feaPlane.NhPlane.B);
                    }
                    if (Math.Abs(feaPlane.NhPlane.C) > max)
                    {
                        nor = new Vector3D(0, 0, feaPlane.NhPlane.C);
                    }
                    var fPnt1 = stiffener.FeaCurve.FeaPoints.First();
                    var plateNorm = stiffener.GetParentPlatePlane().NhPlane.Normal;
                    // The third point of the second plane is the first curve end moved along the
                    // parent-plate plane normal, which makes the plane contain the dummy curve's
                    // chord and that normal.
                    FeaPoint fPnt2 = new FeaPoint(fPnt1.X + plateNorm.X, fPnt1.Y + plateNorm.Y, fPnt1.Z + plateNorm.Z);
                    var pln = new FeaPlane(stiffener.FeaCurve.FeaPoints.First(), nor);
                    jsCodeText.Append(pln.JsCode);

                    string feaEdgeName1 = feaEdgeName + "_dummyCurve";
                    jsCodeText.AppendLine(feaEdgeName1 + " = IntersectCurvedShell(" + pln.JsName + ", " +
                                          plate.JsName + ", " + "'" + feaEdgeName1 + "');");

                    // The second plane is built from the dummy curve's end points while the script
                    // runs, because those ends exist only after the first intersection.
                    jsCodeText.AppendLine(" tempPlane = Plane3d(" + feaEdgeName1 + ".end1, " + feaEdgeName1 +
                                          ".end2, " + fPnt2.JsCode + ");");

                    jsCodeText.AppendLine(feaEdgeName + " = IntersectCurvedShell(" + "tempPlane" + ", " +
                                          plate.JsName + ", " + "'" + feaEdgeName + "');");

                    jsCodeText.AppendLine(stiffener.JsName + " = Beam(" + feaEdgeName + ");");
                }
                else
                {
                    // An axis-aligned web plane, or any plate on the hull form, intersects the
                    // shell directly with the web plane.
                    jsCodeText.AppendLine(feaPlane.JsCode);
                    jsCodeText.AppendLine(feaEdgeName + " = IntersectCurvedShell(" + feaPlane.JsName + ", " +
                                          plate.JsName + ", " + "'" + feaEdgeName + "');");

                    jsCodeText.AppendLine(stiffener.JsName + " = Beam(" + feaEdgeName + ");");
                }
                return jsCodeText.ToString();
            }
        }
    }
}
