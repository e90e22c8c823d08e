/*
 * Generates script text for the FE export: two rigid-link supports sized from the model bounding
 * box and the neutral-axis position, one support point on the inner bottom at the forward or aft
 * extension end, and a loop that prints collected error messages. Each support block is written
 * between WriteJs_TryCatch_Start and WriteJs_TryCatch_End. Its x position is the _fwdExtInmmStr or
 * _aftExtInmmStr string, chosen by the cargo hold region. The file also builds the FEA set
 * definitions: SetFeaSets clears FeaSets, creates each named set with its function-type criteria,
 * then assigns faces and refines the sets, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology;
using System.Globalization;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    public partial class ExportMain
    {
        /// <summary>
        /// Writes the aft and forward rigid links with one shared footprint box, whose Y and Z
        /// sizes reach past the bounding-box side farthest from the neutral axis.
        /// </summary>
        private void WriteJsRigidlinkFromBB(BoundingBox bb, BoundaryConditionParameters bcPara)
        {
            WriteJs_TryCatch_Start();
            double extensionInM = 1;
            // Footprint thickness along x, in metres, passed as the box x extent.
            double size = 0.1;
            double l;
            double h;
            // The half-width is the larger distance from Nay to either bounding-box Y side, plus 1
            // m. For example, Y from -16 to 16 with Nay 0 gives yExt 17 and l 34, so the box is
            // centred on the neutral axis and still covers the whole section.
            double yExt =  Math.Max(bb.MaxPoint.Y - double.Parse(bcPara.Nay), double.Parse(bcPara.Nay) - bb.MinPoint.Y) + extensionInM;
            l = yExt * 2;
            // Same rule in Z: bounding box Z from 0 to 20 with Naz 8 gives max(12, 8) + 1 = 13 and
            // h = 26.
            double zExt = Math.Max(bb.MaxPoint.Z - double.Parse(bcPara.Naz), double.Parse(bcPara.Naz) - bb.MinPoint.Z) + extensionInM;
            h = zExt * 2;

            //aft rigid link
            WriteJsRigidLineBoxString(FeaConstants.RigidLinkNameAft, this._aftExtInmmStr,
                bcPara.NayStr, bcPara.NazStr, size, l, h, bcPara.RigidLinkDofStr_aft);
            //fwd rigid link
            WriteJsRigidLineBoxString(FeaConstants.RigidLinkNameFwd, this._fwdExtInmmStr,
                bcPara.NayStr, bcPara.NazStr, size, l, h, bcPara.RigidLinkDofStr_fwd);
            WriteJs_TryCatch_End();
        }

        /// <summary>
        /// Formats a length in metres as a script literal with its unit, e.g. 34 gives "34 m" and
        /// 0.1 gives "0.1 m".
        /// </summary>
        private string DoubleInMToJsString(double value)
        {
            value = Math.Round(value, 14, MidpointRounding.AwayFromZero);
            // Rounding to 14 places trims binary noise such as 0.30000000000000004 to 0.3 before
            // formatting, and values within 1e-10 of zero are written as plain 0.
            if(Math.Abs(value) < 1e-10)
            {
                value = 0;
            }
            return value.ToString("0.##############", CultureInfo.InvariantCulture) + " m";
        }
       
        /// <summary>
        /// Writes one SupportRigidLink whose reference point and footprint box centre are both
        /// (xStr, nayStr, nazStr). The box is sized by the three extents and oriented by a local
        /// system built from a global X vector and a global Z vector.
        /// </summary>
        private void WriteJsRigidLineBoxString(string rlName, string xStr, string nayStr, string nazStr, double xExtent, double yExtent, double zExtent, string dofStr)
        {
            WriteJsGeneral(rlName + " = SupportRigidLink(Point(" + xStr + ", " + nayStr + " , " + nazStr +
                "), FootprintBox(Point(" + xStr + ", " + nayStr + " , " + nazStr +
                "), Vector3d(" + DoubleInMToJsString(xExtent) + " , " + DoubleInMToJsString(yExtent) + ", " + DoubleInMToJsString(zExtent) +
                " ), LocalSystem(Vector3d(1000 mm, 0 mm, 0 mm), Vector3d(0 mm, 0 mm, 1000 mm))));");
            // These assignments use the script variable created above under rlName, so they must
            // follow the constructor line and use the same name.
            WriteJsGeneral(rlName + ".includeAllEdges = false;");
            WriteJsGeneral(rlName + ".rotationDependent = false;");
            WriteJsGeneral(rlName + ".boundary = BoundaryCondition(" + dofStr + ");");
        }

        /// <summary>
        /// Finds the lowest inner bottom Z on the centreline at the forward end, or at the aft end
        /// when the cargo hold region is AftRegion, and writes the intersect point there.
        /// </summary>
        private void WriteJsIntersectPoint(FeaGeometryModel feaModel, BoundaryConditionParameters bcPara)
        {
            //get deepest Z of inner bottom at fwd end for fore region
            string innerBtmZStr = GetInnerBtmZStr(feaModel.FwdEndBeamFeaFaces, feaModel.BowLimit);
            // The forward lookup is always made first and is then replaced for the aft region.
            if (this._feAnalysis.GeneralSettings.CargoHoldRegion == CsisModel.Enums.CargoRegionEnum.AftRegion)
            {
                //get deepest Z of inner bottom at aft end for aft region
                innerBtmZStr = GetInnerBtmZStr(feaModel.AftEndBeamFeaFaces, feaModel.SternLimit);
            }
            WriteJsIntersectPointFromIbZStr(innerBtmZStr, bcPara);
        }

        //Write SupportPoint to intersect with a breadthwise shear wall, this is called in 2d CS extrusion
        private void WriteJsIntersectPoint_2d(CrossSectionPart csPart, BoundaryConditionParameters bcPara)
        {
            string innerBtmZStr;
            // The 2D variant scans the cross-section's longitudinal panels instead of FEA faces.
            // The start value of 100 is an upper bound: only InnerBottom3D segments whose minimum
            // Z lies below 100 minus Tolerance.Snap can set the result. If none does, the string
            // stays empty and only a warning is logged.
            double zOfInnerBottom = 100;
            //set deepest Z of inner bottom in 2d cross section
            innerBtmZStr = String.Empty;
            foreach (GeneralPanel3DBase genPanel in csPart.GetLongitudinalPanels())
            {
                foreach (GeneralPanel genP in genPanel.GeneralPanels)
                {
                    foreach (UVSegment uvSeg in genP.UVSegments)
                    {
                        if (uvSeg.FunctionType.Value == EnumSurfaceFunctionType.InnerBottom3D)
                        {
                            double zTmp = uvSeg.BoundingBox.MinPoint.Z;
                            // A new Z must be lower by more than Tolerance.Snap to replace the
                            // current one. It is rounded to 3 decimals, e.g. 1.8004 becomes "1.8",
                            // and unlike GetInnerBtmZStr no " m" unit is appended here.
                            if (zTmp < zOfInnerBottom - Tolerance.Snap)
                            {
                                zOfInnerBottom = Math.Round(zTmp, 3, MidpointRounding.AwayFromZero);
                                innerBtmZStr = zOfInnerBottom.ToString("0.###", CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
            }
            WriteJsIntersectPointFromIbZStr(innerBtmZStr, bcPara);
        }

        /// <summary>
        /// Writes the intersect point at (x, 0 m, z). x is the forward extension string, or the aft
        /// one for AftRegion, and z is the given inner bottom string used as is.
        /// </summary>
        private void WriteJsIntersectPointFromIbZStr(string innerBtmZStr, BoundaryConditionParameters bcPara)
        {
            string innerBtmXStr = this._fwdExtInmmStr;
            if (this._feAnalysis.GeneralSettings.CargoHoldRegion == CsisModel.Enums.CargoRegionEnum.AftRegion)
            {
                innerBtmXStr = this._aftExtInmmStr;
            }

            WriteJs_TryCatch_Start();
            // When no inner bottom was found, the try-catch wrapper is still written with nothing
            // inside, and a warning names the x position.
            if (!string.IsNullOrEmpty(innerBtmZStr))
            {
                WriteJsGeneral(FeaConstants.IntersectPointName + " = SupportPoint" + "(Point(" + innerBtmXStr + ", 0 m, " + innerBtmZStr + "));" );
                WriteJsGeneral(FeaConstants.IntersectPointName + ".boundary = BoundaryCondition(" + bcPara.IntersectPointDofStr + ");");
            }
            else
            {
                LogService.WarningMessage(Constants.LogServiceFEManagerCategory, "Inner bottom is not found at cross section x = " + innerBtmXStr + ". Intersectiong point is not created.", true);
            }

            WriteJs_TryCatch_End();
        }

        /// <summary>
        /// Emits a script loop that prints each message in errorMsgArray, numbered from 1. Nothing
        /// is written when try-catch is not supported in GeniE.
        /// </summary>
        internal void WriteJsPrintGeniETryCatchErrorArray()
        {
            if (_isTryCatchSupportedInGeniE)
            {
                WriteJsGeneral("for(eCount=0; eCount<errorMsgArray.length; eCount++) {print('Error message No. ' + (eCount + 1) + ':'); print(errorMsgArray[eCount]);}");
            }
        }

        /// <summary>
        /// Returns the lowest Z of inner bottom face points that lie on the centreline (Y within
        /// Tolerance.Snap of 0) at x = xPos, as "&lt;z&gt; m" with up to 3 decimals. Returns an
        /// empty string when no such point lies below the start value of 100.
        /// </summary>
        private string GetInnerBtmZStr(List<FeaFace> faces, double xPos)
        {
            double zOfInnerBottom = 100;
            bool found = false;
            foreach (FeaFace f in faces)
            {
                // Only the first face of the first reference face decides whether an FEA face
                // counts as inner bottom.
                if (f.RefFaces.First().Faces.First().Surface.FunctionType == EnumSurfaceFunctionType.InnerBottom3D)
                {
                    foreach (FeaEdge fe in f.FeaEdges)
                    {
                        foreach(FeaPoint fp in fe.FeaPoints)
                        {
                            if(Math.Abs(fp.Point3D.Y) < Tolerance.Snap)
                            {
                                if(Math.Abs(fp.Point3D.X -xPos) < Tolerance.Snap)
                                {
                                    // Example: centreline points at xPos with Z 2.0 and then 1.8
                                    // give "1.8 m". A later point lower by less than
                                    // Tolerance.Snap does not replace it.
                                    if (fp.Point3D.Z < zOfInnerBottom - Tolerance.Snap)
                                    {
                                        zOfInnerBottom = fp.Point3D.Z;
                                        found = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (!found)
            {
                return String.Empty;
            }
            return zOfInnerBottom.ToString("0.###", CultureInfo.InvariantCulture) + " m";
        }

        /// <summary>
        /// Resolves the panel's scantlings panel and defers to the overload that takes a Panel.
        /// </summary>
        internal bool ShouldSupportingCurveApply(GeneralPanel3DBase genPanel)
        {
            Panel panelOpening = genPanel.GetScantlingsPanel();
            return ShouldSupportingCurveApply(panelOpening);
        }

        /// <summary>
        /// Rebuilds FeaSets only when sets are included in the extrusion; otherwise the existing
        /// list is left untouched.
        /// </summary>
        public void SetFeaSets()
        {
            if (!_feAnalysis.Extrude.IncludeSets)
            {
                return;
            }
            this.FeaSets.Clear();
            double coplanarTol = 0.01;
            // Order matters: the sets and their criteria must exist before faces are assigned, and
            // refinement with the 0.01 coplanar tolerance runs on the filled sets.
            InitializeFeaSets();
            AddFeaFacesToFeaSets();
            RefineFeaSets(coplanarTol);
        }

        /// <summary>
        /// Defines each set and its match criteria. Only the outer shell is filled with faces
        /// directly, from the middle, bow and stern hull form faces. The other sets list function
        /// types or level-2 function types, together with a grouping mode.
        /// </summary>
        private void InitializeFeaSets()
        {
            GetCsisShip();
            
            //OuterShell
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_OuterShell, EnumFeaSetGroupBy.None));
            FeaSets.Last().FeaFaces.AddRange(GeoModel.MiddleHullFormFaces);
            FeaSets.Last().FeaFaces.AddRange(GeoModel.BowHullFormFaces);
            FeaSets.Last().FeaFaces.AddRange(GeoModel.SternHullFormFaces);

            //Strength deck
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_StrengthDeck, EnumFeaSetGroupBy.None));
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.TopSideIB);

            //Weather deck
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_WeatherDeck, EnumFeaSetGroupBy.None));
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.WEATHERDECK);

            //InnerSide
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_InnerSide, EnumFeaSetGroupBy.None));
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.INNERSIDE);

            //TopSideTank Bottom
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_TopSideTankBottom, EnumFeaSetGroupBy.None));
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.TopSideTankBottom);

            //HopperTank top
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_HopperTankTop, EnumFeaSetGroupBy.None));
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.HOPPERTANKTOP);

            //InnerBottom
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_InnerBottom, EnumFeaSetGroupBy.None));
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.InnerBottom3D);

            //LongitudinalGirders
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_LongitudinalGirders, EnumFeaSetGroupBy.None));
            FeaSets.Last().FunctionTypesLevel2.Add(EnumSurfaceFunctionTypeLevel2.LGIRDER);

            //LongitudinalBulkhead
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_LongitudinalBulkhead, EnumFeaSetGroupBy.None));
            // Some function types sit in more than one set: VerticalBhd3D and LongBhd3D also
            // appear in the longitudinal stool sets, and TransverseVertical appears in both the
            // web frame and transverse bulkhead sets.
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.LongitudinalBhd3D);
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.VerticalBhd3D);
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.LongBhd3D);

            //LongitudinalUpperStool
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_LongitudinalUpperStool, EnumFeaSetGroupBy.Stool_Long));
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.VerticalBhd3D);
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.TopTank3D);

            //LongitudinalLowerStool
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_LongitudinalLowerStool, EnumFeaSetGroupBy.Stool_Long));
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.LongBhd3D);
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.DB3D);

            //Stringers
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_Stringers, EnumFeaSetGroupBy.None));
            FeaSets.Last().FunctionTypesLevel2.Add(EnumSurfaceFunctionTypeLevel2.STRINGER);

            //VerticalGirders
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_VerticalGirders, EnumFeaSetGroupBy.None));
            FeaSets.Last().FunctionTypesLevel2.Add(EnumSurfaceFunctionTypeLevel2.VGIRDER);

            //TweenDeck
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_TweenDeck, EnumFeaSetGroupBy.Z));
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.TWEENDECK);

            //InnerDeck
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_InnerDeck, EnumFeaSetGroupBy.None));
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.INNERDECK);

            //TransverseGirders
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_TransverseGirders, EnumFeaSetGroupBy.None));
            FeaSets.Last().FunctionTypesLevel2.Add(EnumSurfaceFunctionTypeLevel2.TGIRDER);

            //TransverseWebFrame
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_TransverseWebFrame, EnumFeaSetGroupBy.WebFrame));
            // The web frame set mixes one function type with level-2 types. TGIRDER and VGIRDER
            // are also the criteria of the transverse and vertical girder sets.
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.TransverseVertical);
            FeaSets.Last().FunctionTypesLevel2.Add(EnumSurfaceFunctionTypeLevel2.TWEBFRAME);
            FeaSets.Last().FunctionTypesLevel2.Add(EnumSurfaceFunctionTypeLevel2.TWEBFRAME);
            FeaSets.Last().FunctionTypesLevel2.Add(EnumSurfaceFunctionTypeLevel2.CROSSTIE);
            FeaSets.Last().FunctionTypesLevel2.Add(EnumSurfaceFunctionTypeLevel2.FLOOR);
            FeaSets.Last().FunctionTypesLevel2.Add(EnumSurfaceFunctionTypeLevel2.TGIRDER);
            FeaSets.Last().FunctionTypesLevel2.Add(EnumSurfaceFunctionTypeLevel2.VGIRDER);
            
            //TransverseUpperStool
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_TransverseUpperStool, EnumFeaSetGroupBy.Stool_Trvs));
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.TransverseStool3D);
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.TransverseBhd3D);

            //TransverseLowerStool
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_TransverseLowerStool, EnumFeaSetGroupBy.Stool_Trvs));
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.TransverseHopperTank3D);
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.TransverseHopperTank3D2);

            //TransverseBulkhead 
            if (!_feAnalysis.Extrude.IsExtrudingModeTrvBhd)
            {
                FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_TransverseBulkhead, EnumFeaSetGroupBy.TBHD));
                FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.TransverseVertical);
            }

            //HatchSideCoaming
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_HatchSideCoaming, EnumFeaSetGroupBy.None));
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.HatchCoaming);

            //HatchEndCoaming
            FeaSets.Add(new FeaSet(FeaConstants.FeaSetName_HatchEndCoaming, EnumFeaSetGroupBy.None));
            FeaSets.Last().FunctionTypes.Add(EnumSurfaceFunctionType.HatchCoamingEnds);
            // Hatch end coamings are grouped by hold number, except on container vessels, where
            // grouping stays None.
            if (!FeaModelHelper.IsContainerVessel())
            {
                FeaSets.Last().FeaSetGroupBy = EnumFeaSetGroupBy.HoldNo;
            }

            //Hgla Sets
            if (_feAnalysis.Extrude.IncludeHglaSets)
            {
                InitializeHglaSets();
            }
        }
    }
}
