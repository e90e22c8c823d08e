/*
 * Writes the boundary-condition part of a model script as text lines through WriteJsGeneral:
 * global counters, helper definitions, end beams, supporting curves, rigid links and intersect
 * points. It covers cargo hold, local and cross-section models. SetBoundaryConditionParameters
 * reads the analysis settings once into a parameter object whose unit-suffixed strings are spliced
 * into the written calls. The general info must be written first, because it declares the counters
 * and injects the support curve function that the later lines call. Which faces get end beams or
 * support curves depends on hull-form grouping, panel function types and bending efficiency.
 */
using GALDALOR.Commons.SurfaceGeometry;
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GeneralElementTuple=System.Tuple<string, string, string, string, bool, bool>;//Face1Name, Face2Name, Optional Edge 1 name, Optional Edge 2 name
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using FeaGeoModelConstants=GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers.FeaGeoModelConstants;
using System.Runtime.InteropServices;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Nauticus.Hull.FEAPlugin.Utils;
using GALDALOR.Commons.StructuralModel;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    public partial class ExportMain
    {
        #region helpers
        private bool IsStiffenerOnPanelEdge(Panel panel, Stiffener s)
        {
            // Only the first surface's boundary wire is used as the panel edge.
            var edges = panel.PlateTopology.GeometryPart.Surfaces[0].GetBoundaryWire();
            var panelCurves = edges.Select(x => x.Curve).ToList();
            var sCurve = s.GetCurve()?.CreateCopy();
            // The stiffener counts as lying on the edge only if both end points and one interior
            // point sit on some boundary curve. Checking only the ends would accept a stiffener
            // that cuts across the panel between two edge points.
            var testingPoints = new List<CurvePoint> { sCurve.CurvePoints.First(), sCurve.CurvePoints.Last() };
            if (!sCurve.IsStraight(false) && sCurve.CurvePoints.Count > 1)
            {
                // For a curved stiffener the middle curve point is used, e.g. index 2 of 5 points,
                // so a bowed curve leaving the edge is caught.
                testingPoints.Add(sCurve.CurvePoints[sCurve.CurvePoints.Count / 2]);
            }
            else
            {
                // For a straight stiffener the bounding box centre stands in as the interior
                // point. It lies on the line, and it is tested with the same 0.001 tolerance.
                testingPoints.Add(new CurvePoint(s.GetBoundingBox().GetCentre()));
            }
            return testingPoints.All(x => panelCurves.Any(pc => pc.IsCurvePointOnCurve(x, 0.001)));
        }

        private FeaStiffener GetFeaStiffenerFromNHSiffener(Stiffener s, bool forceStraightLine=false, bool isFacePlate = false)
        {
            Curve curve = s.GetCurveCopy();
            FeaCurve feaCurve;
            if (forceStraightLine)
            {
                // Forcing a straight line keeps only the first and last curve points, so any
                // intermediate shape is dropped.
                feaCurve = new FeaCurve(new FeaPoint(curve.CurvePoints.First()), new FeaPoint(curve.CurvePoints.Last()), EnumFeaCurveType.TwoPointsLine);
            }
            else
            {
                // Otherwise all curve points are kept and fitted with a shape-preserving cubic
                // spline.
                feaCurve = new FeaCurve(curve, EnumFeaCurveType.ShapePreservingCubicSpline);
            }

            var name = s.ScriptableName;

            var feaSection = MapFeaSection(s);
            var feaMaterial = MapFeaMaterial(s.MaterialId);

            return new FeaStiffener(name, s, feaCurve, feaSection, feaMaterial, isFacePlate);
        }

        /// <summary>
        /// Collects each plate thickness in millimetres once, in order of first appearance, and
        /// appends one FeaThickness per value to the shared FeaThicknesses list. Transverse
        /// bulkhead parts contribute every plate of every plate group. Longitudinal panels
        /// contribute only the first plate of each strake.
        /// </summary>
        public void SetUpThicknessList(CrossSectionPart csPart)
        {
            var thList = new List<double>();

            var transverseBhPart = csPart as TransverseBulkheadPart;
            if (transverseBhPart != null)
            {
                foreach (var csPrt in transverseBhPart.TransverseBulkheadPanels)
                {
                    var pt = csPrt;
                    foreach (var ps in pt.PlateGroups)
                    {
                        var plates = ps.Plates;
                        foreach (var pl in plates)
                        {
                            double th = pl.T.ValueInMillimeter;
                            if (!thList.Contains(th))
                            {
                                thList.Add(th);
                            }
                        }
                    }
                }
            }


            // The null-conditional lets a null part skip the longitudinal panels, while a
            // transverse bulkhead part still adds its plates.
            var allPanels = csPart?.GetLongitudinalPanels();

            if (allPanels != null && allPanels.Any())
            {
                foreach (var csPrt in allPanels)
                {
                    var pt = csPrt.GetScantlingsPanel();
                    List<PlateStrake> pss = pt.GetAllPlateStrakes();
                    foreach (var ps in pss)
                    {
                        // Only the first plate is read, so a strake is taken to have one
                        // thickness; a strake with no plates would throw here.
                        double th = ps.Plates[0].T.ValueInMillimeter;
                        if (!thList.Contains(th))
                        {
                            thList.Add(th);
                        }
                    }
                }
            }

            foreach (Double th in thList)
            {
                FeaThicknesses.Add(new FeaThickness(th, ""));
            }

            FeaThicknesses.Distinct();
        }


        /// <summary>
        /// Writes the script code already stored on each flagged stiffener, but only for plates on
        /// the hull form. Flagged stiffeners on other plates are not written.
        /// </summary>
        private void WriteJsHullSideBeamLimitedBySlantedInnerPlate() {
            var slantedPlates = FeaPlates.Where(x => x.IsOnHullform).ToList();
            foreach (var fp in slantedPlates)
            {
                var stiffeners = fp.FeaStiffeners;
                foreach (var st in stiffeners)
                {
                    if (!st.IsHullSideBeamLimitedBySlantedInnerPlate)
                    {
                        continue;
                    }
                    WriteJsGeneral(st.JsCode);
                }
            }
        }

        #endregion

        #region Boundary condition

        internal void WriteJsBoundaryConditions_LocalModel()
        {
            // Boundary conditions are optional per analysis; when they are off, nothing is
            // written, not even the global declarations.
            if (!_feAnalysis.Extrude.IncludeBoundaryCondition)
            {
                return;
            }
            // Passing null is possible because bcPara is dereferenced only after the _isLocalModel
            // return in WriteJsBoundaryConditionGeneralInfo.
            WriteJsBoundaryConditionGeneralInfo(null);
            WriteJsGeneral("//\n// Boundary condition\n//");
            WriteJsGeneral(FeaGeoModelConstants.GenieTryCatchStart);
            // The model extents are passed in metres as aft X, min Y, min Z, forward X, max Y, max
            // Z, matching the script function's argument order.
            WriteJsGeneral("CreateLocalModelBoundaryCondition(" +
                    _aftModelExtInM + " m, " +
                    _modelExtMinY_InM + " m, " +
                    _modelExtMinZ_InM + " m, " +
                _fwdModelExtInM + " m, " +
                    _modelExtMaxY_InM + " m, " +
                    _modelExtMaxZ_InM +" m);");
            WriteJsGeneral(FeaGeoModelConstants.GenieTryCatchEnd);
        }

        /// <summary>
        /// Boundary conditions are actually supporting curves and rigid link
        /// which connect supporting curves with intersect point
        /// </summary>
        internal void WriteJsBoundaryConditions_CargoHold()
        {
            // Global models get no boundary conditions from this path.
            if (_isGlobalModel)
            {
                return;
            }
            if (!_feAnalysis.Extrude.IncludeBoundaryCondition)
            {
                return;
            }
            
            var paras = SetBoundaryConditionParameters();
            
            // This must run before the end beams and supporting curves, because it declares the
            // serial counters, the end-beam section and material, and the
            // CreateSupportCurveByPlateX function they use.
            WriteJsBoundaryConditionGeneralInfo(paras);
           
            WriteJsGeneral("//\n// End beams\n//");
            WriteJsEndBeams_3d(GeoModel);

            WriteJsGeneral("//\n// Supporting curves\n//");
            WriteJsSupportCurves_3d(GeoModel);

            // Rigid links span the hull form and end-beam faces, and the intersect point uses the
            // same parameters, so both come after the curves they link.
            WriteJsRigidLink(GeoModel, GeoModel.MiddleHullForm, paras);
            WriteJsIntersectPoint(GeoModel, paras);
        }

        /// <summary>
        /// Boundary conditions are actually supporting curves and rigid link
        /// which connect supporting curves with intersect point
        /// </summary>
        internal void WriteJsBoundaryConditionsGeneralInfo_2d(CrossSectionPart csPart)
        {
            // The 2D path writes no end beams or support curves here; WriteJsEndBeams_2d and
            // WriteJsSupportCurves_2d write those per plate.
            var paras = SetBoundaryConditionParameters();

            WriteJsBoundaryConditionGeneralInfo(paras);

            WriteJsRigidLink_2d(csPart, paras);

            WriteJsIntersectPoint_2d(csPart, paras);
        }

        /// <summary>
        /// Every setting falls back to its default when empty, and each value gets a unit suffix
        /// for the script. For example, an empty MoI with default "1e10" becomes "1e10 mm^4", and a
        /// neutral axis y of "12.5" becomes "12.5 m".
        /// </summary>
        private BoundaryConditionParameters SetBoundaryConditionParameters()
        {
            var beamPara = new BoundaryConditionParameters();

            var moi = _feAnalysis.BoundaryConditions.EndBeamProperty.MoI;
            if (string.IsNullOrEmpty(moi))
            {
                moi = _feAnalysis.BoundaryConditions.EndBeamProperty.MoIDefault; 
            }
            beamPara.EndBeamMoiStr = moi + " mm^4";

            var area = _feAnalysis.BoundaryConditions.EndBeamProperty.Area;
            if (string.IsNullOrEmpty(area))
            {
                area = _feAnalysis.BoundaryConditions.EndBeamProperty.AreaDefault; 
            }
            beamPara.EndBeamAreaStr = area.ToString() + " m^2";

            beamPara.Nay = _feAnalysis.BoundaryConditions.NeutralAxis.y;
            if (string.IsNullOrEmpty(beamPara.Nay))
            {
                beamPara.Nay = _feAnalysis.BoundaryConditions.NeutralAxis.yDefault;
            }
            beamPara.NayStr = beamPara.Nay + " m";

            beamPara.Naz = _feAnalysis.BoundaryConditions.NeutralAxis.z;
            if (string.IsNullOrEmpty(beamPara.Naz))
            {
                beamPara.Naz = _feAnalysis.BoundaryConditions.NeutralAxis.zDefault;
            }
            beamPara.NazStr = beamPara.Naz.ToString() + " m";

            // Each DOF list is in the order Dx, Dy, Dz, Rx, Ry, Rz, and GetDofString keeps that
            // order in its comma-joined result.
            beamPara.SupportCurveDofStr_aft = GetDofString(new List<string>
            {
                _feAnalysis.BoundaryConditions.LongitudinalAft.Dx,
                _feAnalysis.BoundaryConditions.LongitudinalAft.Dy,
                _feAnalysis.BoundaryConditions.LongitudinalAft.Dz,
                _feAnalysis.BoundaryConditions.LongitudinalAft.Rx,
                _feAnalysis.BoundaryConditions.LongitudinalAft.Ry,
                _feAnalysis.BoundaryConditions.LongitudinalAft.Rz
            });

            beamPara.SupportCurveDofStr_fwd = GetDofString(new List<string>
            {
                _feAnalysis.BoundaryConditions.LongitudinalFwd.Dx,
                _feAnalysis.BoundaryConditions.LongitudinalFwd.Dy,
                _feAnalysis.BoundaryConditions.LongitudinalFwd.Dz,
                _feAnalysis.BoundaryConditions.LongitudinalFwd.Rx,
                _feAnalysis.BoundaryConditions.LongitudinalFwd.Ry,
                _feAnalysis.BoundaryConditions.LongitudinalFwd.Rz
            });

            beamPara.RigidLinkDofStr_aft = GetDofString(new List<string>
            {
                _feAnalysis.BoundaryConditions.IndependentAft.Dx,
                _feAnalysis.BoundaryConditions.IndependentAft.Dy,
                _feAnalysis.BoundaryConditions.IndependentAft.Dz,
                _feAnalysis.BoundaryConditions.IndependentAft.Rx,
                _feAnalysis.BoundaryConditions.IndependentAft.Ry,
                _feAnalysis.BoundaryConditions.IndependentAft.Rz
            });

            beamPara.RigidLinkDofStr_fwd = GetDofString(new List<string>
            {
                _feAnalysis.BoundaryConditions.IndependentFwd.Dx,
                _feAnalysis.BoundaryConditions.IndependentFwd.Dy,
                _feAnalysis.BoundaryConditions.IndependentFwd.Dz,
                _feAnalysis.BoundaryConditions.IndependentFwd.Rx,
                _feAnalysis.BoundaryConditions.IndependentFwd.Ry,
                _feAnalysis.BoundaryConditions.IndependentFwd.Rz
            });

            // The intersect point takes its DOFs from the centreline forward point settings only.
            beamPara.IntersectPointDofStr = GetDofString(new List<string>
            {
                _feAnalysis.BoundaryConditions.PointCLFwd.Dx,
                _feAnalysis.BoundaryConditions.PointCLFwd.Dy,
                _feAnalysis.BoundaryConditions.PointCLFwd.Dz,
                _feAnalysis.BoundaryConditions.PointCLFwd.Rx,
                _feAnalysis.BoundaryConditions.PointCLFwd.Ry,
                _feAnalysis.BoundaryConditions.PointCLFwd.Rz
            });

            return beamPara;
        }

        private void WriteJsBoundaryConditionGeneralInfo(BoundaryConditionParameters bcPara)
        {
            WriteJsGeneral("//\n// Global variable and functions\n//");

            WriteJsGeneral("var GlobalSupportCurveSN = 0;");
            WriteJsGeneral("var SupportCurveNamePrefix = '"+FeaConstants.SupportCurveNamePrefix+"';");

            // Local models stop after the counter and prefix declarations; they get neither the
            // injected support curve function nor the end-beam definitions.
            if (_isLocalModel)
            {
                return;
            }

            // The aft and forward DOF strings are baked into the injected function, so support
            // curves written later carry the fixity of the end they are on.
            _genieJs.InjectFunction_CreateSupportCurveByPlateX(_txtStream, bcPara.SupportCurveDofStr_aft, bcPara.SupportCurveDofStr_fwd);

            WriteJsGeneral("var GlobalEndBeamSN = 0;");
            WriteJsGeneral("var EndBeamNamePrefix = '" + FeaConstants.EndBeamNamePrefix + "';");

            WriteJs_TryCatch_Start();
            // The end-beam section uses the configured area and the same MoI for three
            // bending/torsion terms. The remaining properties are fixed constants written as they
            // stand.
            WriteJsGeneral(FeaConstants.EndBeamSectionName + " = GeneralSection(" + bcPara.EndBeamAreaStr + ", " + bcPara.EndBeamMoiStr + ", " + bcPara.EndBeamMoiStr +", " + bcPara.EndBeamMoiStr +", 1 mm^4, 1e12 mm^3, 1e12 mm^3, 1e12 mm^3, " + bcPara.EndBeamAreaStr + ", " + bcPara.EndBeamAreaStr + ", 1 mm, 1 mm, 1 mm^3, 1 mm^3, 0 mm^3, 0 mm^3);");
            WriteJsGeneral(FeaConstants.EndBeamMaterialName + " = MaterialLinear(0 MPa, 1e-12 tonne/mm^3, 210000 MPa, 0.3, 0.001 delC^-1, 0.01 N*s/mm);");
            WriteJs_TryCatch_End();
        }

        /// <summary>
        /// Middle hull-form faces get beams at both ends, stern faces only aft and bow faces only
        /// forward. The remaining end-beam faces get beams at their end unless
        /// GetFacesShouldNotHaveEndBeamsOn excludes them.
        /// </summary>
        internal void WriteJsEndBeams_3d(FeaGeometryModel feaModel)
        {
            foreach (var feaFace in feaModel.MiddleHullFormFaces)
            {
                WriteJsCreateEndBeamForSinglePlate(feaFace.JsName, _aftExtInmmStr);
                WriteJsCreateEndBeamForSinglePlate(feaFace.JsName, _fwdExtInmmStr);
            }
            foreach (var feaFace in feaModel.SternHullFormFaces)
            {
                WriteJsCreateEndBeamForSinglePlate(feaFace.JsName, _aftExtInmmStr);
            }
            foreach (var feaFace in feaModel.BowHullFormFaces)
            {
                WriteJsCreateEndBeamForSinglePlate(feaFace.JsName, _fwdExtInmmStr);
            }

            var excludedFeaFaces = GetFacesShouldNotHaveEndBeamsOn();
            foreach (var feaFace in feaModel.AftEndBeamFeaFaces)
            {
                if (!excludedFeaFaces.Contains(feaFace))
                {
                    WriteJsCreateEndBeamForSinglePlate(feaFace.JsName, _aftExtInmmStr);
                }
            }
            foreach (var feaFace in feaModel.FwdEndBeamFeaFaces)
            {
                if (!excludedFeaFaces.Contains(feaFace))
                {
                    WriteJsCreateEndBeamForSinglePlate(feaFace.JsName, _fwdExtInmmStr);
                }
            }
        }

        /// <summary>
        /// A plate's faces are excluded when its panel has none of the Face, BottomFlange, GBOTTOM
        /// or AccommodationSpaces function types and its bending efficiency differs from 100. For
        /// example, an ordinary panel at 80 is excluded, at 100 it keeps its end beams, and a Face
        /// panel at 80 keeps them as well.
        /// </summary>
        private List<FeaFace> GetFacesShouldNotHaveEndBeamsOn()
        {
            var excludedFeaFaces = new List<FeaFace>();
            foreach (var feaPlate in FeaPlates)
            {
                      Panel nhPanel = feaPlate.NhPanel;
                        if (!nhPanel.FunctionTypes.Contains(EnumSurfaceFunctionType.Face) &&
                            !nhPanel.FunctionTypes.Contains(EnumSurfaceFunctionType.BottomFlange) &&
                            !nhPanel.FunctionTypes.Contains(EnumSurfaceFunctionType.GBOTTOM) &&
                            !nhPanel.FunctionTypes.Contains(EnumSurfaceFunctionType.AccommodationSpaces) &&
                            Math.Abs(nhPanel.BendingEfficiency - 100) > Tolerance.Default)
                        {
                            // The Where skips faces already collected, so a face shared by several
                            // plates appears once.
                            excludedFeaFaces.AddRange(feaPlate.FeaFaces.Where(x => !excludedFeaFaces.Contains(x)));
                        }
            }

            return excludedFeaFaces;
        }

        internal void WriteJsEndBeams_2d(string plName)
        {
            WriteJsCreateEndBeamForSinglePlate(plName, _aftExtInmmStr);
            WriteJsCreateEndBeamForSinglePlate(plName, _fwdExtInmmStr);
        }

        /// <summary>
        /// Each end beam gets its own try/catch pair in the script, so one failing call does not
        /// skip the others.
        /// </summary>
        private void WriteJsCreateEndBeamForSinglePlate(string faceName, string xStr)
        {
            WriteJs_TryCatch_Start();
            WriteJsGeneral("CreateEndBeamByPlateX(" + faceName + ", " + xStr + ");");
            WriteJs_TryCatch_End();
        }

        /// <summary>
        /// Maps codes to fixity words and joins them with commas. For example,
        /// "1","1","0","2","x","" gives "Fixed,Fixed,Free,Dependent,Free,Free"; any unknown, empty
        /// or null code becomes Free.
        /// </summary>
        private string GetDofString(List<string> dofs)
        {
            var dofList = new List<string>();

            foreach (var dof in dofs)
            {
                switch (dof)
                {
                    case "0":
                        dofList.Add("Free");
                        break;
                    case "1":
                        dofList.Add("Fixed");
                        break;
                    case "2":
                        dofList.Add("Dependent");
                        break;
                    default:
                        dofList.Add("Free");
                        break;
                }
            }

            return string.Join(",", dofList);
        }

        private void WriteJsSupportCurves_3d(FeaGeometryModel feaModel)
        {
            // The supported set holds the faces of every FEA plate whose panel passes
            // ShouldSupportingCurveApply. Duplicates are kept out, because a face can belong to
            // several plates.
            var panels = GetPanels().Where(x => ShouldSupportingCurveApply(x)).ToList();
            var supportedPlates=new List<FeaFace>();
            foreach (var item in panels)
            {
                var panel = item;
                foreach (var pl in FeaPlates.Where(x => x.NhPanel==panel).ToList())
                {
                    foreach (var f in pl.FeaFaces)
                    {
                        if (!supportedPlates.Contains(f))
                        {
                            supportedPlates.Add(f);
                        }
                    }
                }
            }

            // All support curve calls here share one try/catch pair, unlike end beams, which each
            // get their own.
            WriteJs_TryCatch_Start();


            foreach (var feaFace in feaModel.MiddleHullFormFaces)
            {
                // The third argument is true for the aft end and false for the forward end;
                // hull-form faces get curves without the bending check.
                WriteJsGeneral(" CreateSupportCurveByPlateX(" + feaFace.JsName + ", " + _aftExtInmmStr + ", true);");
                WriteJsGeneral(" CreateSupportCurveByPlateX(" + feaFace.JsName + ", " + _fwdExtInmmStr + ", false);");
            }
            foreach (var feaFace in feaModel.SternHullFormFaces)
            {
                WriteJsGeneral(" CreateSupportCurveByPlateX(" + feaFace.JsName + ", " + _aftExtInmmStr + ", true);");
            }
            foreach (var feaFace in feaModel.BowHullFormFaces)
            {
                WriteJsGeneral(" CreateSupportCurveByPlateX(" + feaFace.JsName + ", " + _fwdExtInmmStr + ", false);");
            }

           
           
            foreach (var face in feaModel.AftEndSupportCurveFeaFaces)
            {
                // End-support faces get a curve only if they belong to a panel with a fully
                // bending-effective plate.
                if (supportedPlates.Any(x => x == face))
                {
                    WriteJsGeneral(" CreateSupportCurveByPlateX(" + face.JsName + ", " + _aftExtInmmStr + ", true);");
                }
            }

            foreach (var face in feaModel.FwdEndSupportCurveFeaFaces)
            {
                if (supportedPlates.Any(x => x == face))
                {
                    WriteJsGeneral(" CreateSupportCurveByPlateX(" + face.JsName + ", " + _fwdExtInmmStr + ", false);");
                }
            }

            WriteJs_TryCatch_End();
        }

        /// <summary>
        /// Checks whether any of the panel's plates has a bending effectiveness of 100:
        /// then bending should be supported.
        /// </summary>
        internal bool ShouldSupportingCurveApply(Panel panel)
        {
            if (panel == null)
            {
                return false;
            }
            // Only the first function type is checked, so a panel with ExtraFineMesh listed second
            // still qualifies; a panel with no types qualifies too.
            var isApplicableFunctionType = panel.FunctionTypes.Count == 0 || panel.FunctionTypes.First() != EnumSurfaceFunctionType.ExtraFineMesh;
            var isBendingEffectiveness = panel.PlateGroups.Any(pg =>
                pg.Plates.Any(pl => pl.BendingEffectiveness == 100.0));
            return isApplicableFunctionType && isBendingEffectiveness;
        }

        internal void WriteJsSupportCurves_2d(string plName)
        {
            WriteJs_TryCatch_Start();
            WriteJsGeneral(" CreateSupportCurveByPlateX(" + plName + ", " + _aftExtInmmStr + ", true);");
            WriteJsGeneral(" CreateSupportCurveByPlateX(" + plName + ", " + _fwdExtInmmStr + ", false);");
            WriteJs_TryCatch_End();
        }

        private void WriteJsRigidLink(FeaGeometryModel feaModel, FeaFace hullForm, BoundaryConditionParameters bcPara)
        {
            // The rigid link box encloses the middle hull form and the first geometric face of
            // each aft and forward end-beam face.
            var allBB = new List<BoundingBox>();
            if (hullForm!=null)
            {
                allBB.Add(hullForm.BoundingBox);
            }
            
            foreach (var feaFace in feaModel.AftEndBeamFeaFaces)
            {
                allBB.Add(feaFace.RefFaces.First().Faces.First().BoundingBox);
            }
            foreach (var feaFace in feaModel.FwdEndBeamFeaFaces)
            {
                allBB.Add(feaFace.RefFaces.First().Faces.First().BoundingBox);
            }
            // With no faces at all, no rigid link is written.
            if (allBB.Count == 0)
            {
                return;
            }

            var bb = allBB.First();
            // Update grows bb to cover each box. Starting from the first box and folding in all of
            // them gives the overall extent.
            allBB.ForEach(x => bb.Update(x));

            WriteJsRigidlinkFromBB(bb, bcPara);
        }

        private void WriteJsRigidLink_2d(CrossSectionPart csPart, BoundaryConditionParameters bcPara)
        {
            // In 2D the whole cross-section part's box sets the rigid link extent.
            var bb = csPart.BoundingBox;
            WriteJsRigidlinkFromBB(bb, bcPara);
        }
        #endregion
    }
}
