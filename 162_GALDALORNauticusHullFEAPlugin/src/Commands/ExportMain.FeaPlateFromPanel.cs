/*
 * Builds a finite-element plate from a hull panel. GetPlanePanelGroups sorts the faces of the
 * reference surfaces into plane groups by watertightness, structure type and plane, and pairs each
 * connected set of candidate FeaFaces with the faces that contain it. GetFeaPlateFromPanel takes
 * one such pair and collects the seams, material segments, stiffeners, openings and sets that
 * touch its FeaFaces into a FeaPlate, which it then adds to each of those sets. Stiffeners come
 * from face plate stiffeners and ordinary stiffeners; the ordinary ones are filtered by model
 * extent, web direction and length, and on panels not flagged as outer shell each overlapping
 * group is reduced to one stiffener.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;

#pragma warning disable CS8600, CS8602, CS8620, CS8604



namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    public partial class ExportMain
    {
        /// <summary>
        /// Returns one tuple per connected FeaFace set, with the plane-group faces that hold it;
        /// empty refSurfaces yield an empty list.
        /// </summary>
        private List<Tuple<List<FeaFace>, List<Face>>> GetPlanePanelGroups(List<FeaFace> faceCandis,
            List<RefSurface> refSurfaces)
        {
            //Put all refsurface faces in one list
            var cachedFaces = new List<Face>();
            foreach (RefSurface rs in refSurfaces)
            {
                cachedFaces.AddRange(rs.Surface.Faces);
            }

            //Make groups of faces with the same normal vectors AND on the same plane
            var panelFaceGroups = new List<List<Face>>();
            for (int i = 0; i < cachedFaces.Count; i++)
            {
                if (i == 0)
                {
                    // The first face always seeds the first group, so later faces have a group to
                    // compare against.
                    panelFaceGroups.Add(new List<Face> { cachedFaces.First() });
                }
                else
                {
                    bool newList = true;
                    foreach (var faceList in panelFaceGroups)
                    {
                        // Each face is compared only with the first face of each group and joins
                        // the first match, so the order of faces decides membership.
                        if (faceList.First().Surface.IsWaterTight == cachedFaces[i].Surface.IsWaterTight &&
                            FaceHasSameStructureType(faceList.First(), cachedFaces[i]) &&
                            FeaGeometryHelper.TwoFaceOnSamePlane(faceList.First(), cachedFaces[i]))
                        {
                            faceList.Add(cachedFaces[i]);
                            newList = false;
                            break;
                        }
                    }
                    if (newList)
                    {
                        panelFaceGroups.Add(new List<Face> { cachedFaces[i] });
                    }
                }

            }

            //Group FeaFaces to one panel group
            var result = new List<Tuple<List<FeaFace>, List<Face>>>();
            // FeaFaces taken by an earlier plane group are kept here and excluded from later
            // groups.
            var mappedFeaFaces = new List<FeaFace>();

            foreach (List<Face> panelFaces in panelFaceGroups)
            {
                // The plane's FeaFaces are first split by normal vector, then each split is
                // divided into connected subsets.
                List<List<FeaFace>> groupedFaceByNormalVector =
                    FeaGeometryHelper.GroupFacesByNormalVector(
                        FeaModelHelper.GetFeaFacesFromFaces(faceCandis.Where(f => !mappedFeaFaces.Contains(f)).ToList(),
                            panelFaces));

                //Get the FeaFace Groups where they are inside the same convex polygon/Glued together
                var groupedFaces = new List<List<FeaFace>>();
                groupedFaceByNormalVector.ForEach(x =>
                    groupedFaces.AddRange(FeaGeometryHelper.GroupFacesByConnectionOrder(x)));

                foreach (var sfg in groupedFaces)
                {
                    //Get the corresponding Simple Faces
                    var af = panelFaces.Where(x => sfg.Any(y => FeaGeometryHelper.IsFeaFaceWithinFaces(y, new List<Face> { x }))).ToList();

                    result.Add(new Tuple<List<FeaFace>, List<Face>>(sfg, af));
                    mappedFeaFaces.AddRange(sfg);
                }

            }

            return result;

        }

        /// <summary>
        /// Two faces match only when both FunctionType and FunctionTypeLevel2 of their surfaces are
        /// equal.
        /// </summary>
        private bool FaceHasSameStructureType(Face faceA, Face faceB)
        {
            return faceA.Surface.FunctionTypeLevel2 == faceB.Surface.FunctionTypeLevel2 &&
                   faceA.Surface.FunctionType == faceB.Surface.FunctionType;
        }


        /// <summary>
        /// Builds the plate for one FeaFace group; sn numbers plates of the same panel, and the
        /// optional flag lets uniform plates drop their seams.
        /// </summary>
        private FeaPlate GetFeaPlateFromPanel(Panel panel, Tuple<List<FeaFace>, List<Face>> feaFaceGroup, int sn, bool removeSeamsIfPlatesHaveSameProperties = false)
        {
            // For example, a first reference surface named Deck with sn 2 gives "Deck_pl2";
            // First() throws if the panel has no reference surfaces.
            string feaPlateName = panel.RefSurfaces.First().SurfaceName + "_pl" + sn;
            List<FeaFace> plateFeaFaces = feaFaceGroup.Item1;

            var plateSeams = new List<FeaCurve>();
            List<PlateSeam> panelSeams = panel.GetAllValidPlateSeams();
            // Slot contours are left out of the cutouts that can become openings.
            List<CutOut> panelCutOuts = panel.GetAllValidCutouts().Where(x => !x.OuterContour.IsSlot).ToList();


            // Process plate seams
            foreach (PlateSeam seam in panelSeams)
            {
                Curve seamCurve = seam.GetCurve()?.CreateCopy();
                // A seam is kept only if it overlaps the group's faces and its bounding box meets
                // at least one FeaFace box within Tolerance.Snap.
                if (!FeaModelHelper.IsCurveOverLappingFaceGroup(seamCurve, feaFaceGroup.Item2)) continue;
                if (!plateFeaFaces.Any(x => x.BoundingBox.IsOverlappingOrTouching(seamCurve.BoundingBox, Tolerance.Snap))) continue;

                // Kept seams are exported as shape-preserving cubic splines on a copy of the seam
                // curve.
                var plateSeam = new FeaCurve(seamCurve, EnumFeaCurveType.ShapePreservingCubicSpline);
                plateSeams.Add(plateSeam);
            }

            //Process Segments
            var segments = new List<FeaSegment>();
            foreach (var seg in panel.PlateGroups)
            {
                foreach (var plate in seg.Plates)
                {
                    var pbb = plate.GetBoundingBox() as BoundingBox;
                    // A plate becomes a segment when its bounding box overlaps any FeaFace box,
                    // tested with a tolerance of -0.01.
                    if (feaFaceGroup.Item1.Any(feaFace => pbb.IsOverlapping(feaFace.BoundingBox, -0.01)))
                    {
                        var feaMaterial = MapFeaMaterial(plate.MaterialId);
                        // The thickness is looked up from the plate thickness in millimetres, and
                        // the segment position is the centre of the plate's bounding box.
                        var feaThickness = MapFeaThickness(plate.T.ValueInMillimeter);
                        var position = new FeaPoint(plate.GetBoundingBox().GetCentre());
                        var segment = new FeaSegment(plate, position, feaMaterial, feaThickness);
                        segments.Add(segment);
                    }
                }
            }

            //When all segments has same profile, merge them.
            if (removeSeamsIfPlatesHaveSameProperties && segments.Count > 0 && segments.All(x => x.FeaMaterial.JsName == segments.First().FeaMaterial.JsName && x.FeaThickness.JsName == segments.First().FeaThickness.JsName))
            {
                // When every segment shares the material and thickness names of the first one, the
                // plate is exported as one segment with no seams.
                plateSeams.Clear();
                segments = new List<FeaSegment> { segments.First() };
            }

            //Process Stiffeners
            List<FeaStiffener> feaStiffeners = GetFlangePlatesFromPanel(panel);
            feaStiffeners.AddRange(GetStiffenersFromPanel(panel));
            // Both face plate and ordinary stiffeners are kept only if their box is on or inside
            // the combined FeaFace box, with a tolerance of 0.01.
            feaStiffeners = feaStiffeners.Where(x => FeaModelHelper.IsObjectOnOrInBoundingBox(x.BoundingBox, plateFeaFaces.GetBoundingBox(), 0.01)).ToList();

            //Prepare Openings
            List<CutOut> cutOuts = panelCutOuts.Where(x => IsOpeningOnFeaFaces(x, plateFeaFaces)).ToList();
            // Openings are named from the plate name, so the plate name must be fixed before this
            // call.
            List<FeaOpening> feaOpenings = GetFeaOpeningsFromNhOpenings(cutOuts, feaPlateName).ToList();

            List<FeaSet> feaSetList = GetFeaSetListForFeaFaces(plateFeaFaces, panel);


            var plate1 = new FeaPlate(panel, feaPlateName, plateFeaFaces, panel.RefSurfaces, plateSeams, feaStiffeners, segments, feaSetList, feaOpenings, false, null);
            // Each set gets a reference back to the new plate, so the plate has to be built before
            // this loop.
            feaSetList.ForEach(fs =>
            {
                fs.FeaPlates.Add(plate1);
            });

            return plate1;
        }

        /// <summary>
        /// Converts every valid face plate stiffener with the same flag values used for edge
        /// stiffeners on panels not flagged as outer shell.
        /// </summary>
        private List<FeaStiffener> GetFlangePlatesFromPanel(Panel panel)
        {
            var feaStiffeners = new List<FeaStiffener>();

            foreach (var nhStiffener in panel.GetAllValidFacePlateStiffeners())
            {
                var feaStiffener = GetFeaStiffenerFromNHSiffener(nhStiffener, false, true);
                feaStiffeners.Add(feaStiffener);
            }

            return feaStiffeners;

        }

        /// <summary>
        /// Converts the panel's valid stiffeners, drops the ones that do not fit, and on panels not
        /// flagged as outer shell keeps one stiffener per overlapping group.
        /// </summary>
        private List<FeaStiffener> GetStiffenersFromPanel(Panel panel, bool forceStraightLine = false)
        {
            var feaStiffeners = new List<FeaStiffener>();
            foreach (var nhStiffener in panel.GetAllValidStiffeners())
            {

                // Stiffeners whose box neither overlaps nor touches the panel box within
                // Tolerance.Snap are skipped.
                if (!panel.BoundingBox.IsOverlappingOrTouching((nhStiffener.GetBoundingBox() as BoundingBox), Tolerance.Snap))
                    continue;

                FeaStiffener feaStiffener;
                // This check applies only when the model type matches neither ModelTypeOptions[1]
                // nor [2], compared case-insensitively.
                if ((_feAnalysis.GeneralSettings.TypeOfModel.ToUpper() != FeaConstants.ModelTypeOptions[1].ToUpper()) && (_feAnalysis.GeneralSettings.TypeOfModel.ToUpper() != FeaConstants.ModelTypeOptions[2].ToUpper()))
                {
                    // A stiffener that ends at the aft or forward model extent is skipped when its
                    // web direction makes an angle between 10 and 170 with the X axis.
                    if (Math.Abs(nhStiffener.GetBoundingBox().MaxPoint.X - _aftModelExtInM) < Tolerance.Snap || Math.Abs(nhStiffener.GetBoundingBox().MinPoint.X - _fwdModelExtInM) < Tolerance.Snap)
                    {
                        var web = Vector3D.AngleBetween(nhStiffener.GetStiffenerWebDirection(), new Vector3D(1, 0, 0));
                        if (web > 10 && web < 170)
                        {
                            continue;
                        }
                    }
                }

                // Edge stiffeners on panels not flagged as outer shell ignore forceStraightLine
                // and use the same flags as face plates.
                if (IsStiffenerOnPanelEdge(panel, nhStiffener) && !panel.IsOuterShell)
                {
                    feaStiffener = GetFeaStiffenerFromNHSiffener(nhStiffener, false, true);
                }
                else
                {
                    feaStiffener = GetFeaStiffenerFromNHSiffener(nhStiffener, forceStraightLine, false);
                }

                // Stiffeners whose curve is shorter than Tolerance.Snap are dropped.
                if (feaStiffener.FeaCurve.Length < Tolerance.Snap)
                    continue;
                feaStiffeners.Add(feaStiffener);
            }

            //Remove overlapping stiffeners
            if (!panel.IsOuterShell)
            {
                // Only stiffeners with a section profile are grouped, and a stiffener joins every
                // group that already holds an overlapping member.
                var panelConnectedStiffeners = new List<List<FeaStiffener>>();
                foreach (var st in feaStiffeners)
                {

                    bool isOverlapping = false;
                    if (st.FeaSection != null && st.FeaSection.Profile != null)
                    {
                        foreach (var oG in panelConnectedStiffeners)
                        {
                            if (oG.Where(O => AreStraightStiffenersOverLapping(O.NhStiffener, st.NhStiffener)).ToList().Count > 0)
                            {
                                oG.Add(st);
                                isOverlapping = true;
                            }
                        }
                        // A stiffener that overlaps no group starts its own group.
                        if (!isOverlapping)
                        {
                            panelConnectedStiffeners.Add(new List<FeaStiffener> { st });
                        }
                    }
                }

                // Without any group of two or more, the list is returned as it stands.
                if (panelConnectedStiffeners.Any(og => og.Count > 1))
                {
                    // The side value that occurs most often among all stiffeners is used as a
                    // tie-breaker; on a tie in counts, the group that appears later in the list
                    // wins.
                    int mostPopularSide = feaStiffeners
                        .GroupBy(r => (int)r.NhStiffener.PanelSideValue)
                        .OrderBy(g => g.Count())
                        .Last().Key;

                    // The list restarts from the stiffeners without a profile, and the rest are
                    // added back group by group.
                    feaStiffeners = feaStiffeners.Where(x => x.FeaSection == null || x.FeaSection.Profile == null).ToList();
                    foreach (var og in panelConnectedStiffeners)
                    {
                        if (og.Count > 1)
                        {
                            // Sorts by profile height, and for equal heights puts the one nearest
                            // the common side last; for example, heights 200, 300 and 300 on sides
                            // 0 and 1 with common side 1 keep the 300 on side 1.
                            var sortedOG = og.OrderBy(o => o.FeaSection.Profile.DimensionForXmlStorage.ProfileHeightInMillimeter).ThenByDescending(s => Math.Abs((int)s.NhStiffener.PanelSideValue - mostPopularSide)).ToList();
                            // A stiffener can belong to several groups, so the kept one is only
                            // added once.
                            if (!feaStiffeners.Contains(sortedOG.Last()))
                                feaStiffeners.Add(sortedOG.Last());
                            // Every other member of the group is dropped and reported with a
                            // warning.
                            for (int i = 0; i < sortedOG.Count - 1; i++)
                            {
                                string msg = "On panel [" + panel.Name + "] " + sortedOG[i].NhStiffener.ScriptableName + " is overlapping with " + sortedOG.Last().NhStiffener.ScriptableName + ". Because GeniE does not support overlapping stiffeners, only the larger stiffener " + sortedOG.Last().NhStiffener.ScriptableName + " is exported.";
                                LogService.WarningMessage(Constants.LogServiceFEManagerCategory, msg, true);
                            }
                        }
                        else
                        {
                            // A single-member group holds only the stiffener that created it, so
                            // it is added back unchanged.
                            feaStiffeners.Add(og.First());
                        }
                    }
                }
            }

            // After thinning, stiffeners without a profile come first, followed by the one kept
            // from each group.
            return feaStiffeners;
        }

    }
}
