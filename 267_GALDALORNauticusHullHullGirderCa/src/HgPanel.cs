/*
 * Wraps one cross-section panel for hull girder calculation. It registers itself on the panel and
 * looks up the panel's hull girder cross-section, then answers location and compartment questions
 * about points on the panel. Points are placed along the panel by curve length (curLen): GetPlate
 * uses it to pick a plate, and GetUnitWarping uses it to read warping values from the shear flow
 * points on the panel's segments. Compartments are mapped to rule compartment data through the
 * ship model held by the cross-section. Point coordinates are in millimetres, while ship
 * dimensions and zone heights are in metres.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CrossSection.OM;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFFacade;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent {
	public class HgPanel : MAnalysisObject {
        /// <summary>
        /// The wrapped panel. Every curve length and geometric lookup here goes through it.
        /// </summary>
        private MPanel _mPanel;
        /// <summary>
        /// Cached when the object is built. IsBC_A_or_BC_B_and_Lge150,
        /// IsInUpperPartOfCargoHold(CCompartment, ...), IsLowerPart and GetUnitWarping read it
        /// without a null check, so they need it to be non-null.
        /// </summary>
        private HgCrossSection _hgCrossSection;
        private double _plateArea;
		public double PlateArea {
			get { return _plateArea; }
			set { _plateArea = value; }
		}
		public double PlateWeightPerMeter {get; set;}
		private double _stiffenerArea;
		public double StiffenerArea {
            get { return _stiffenerArea; }
            set { _stiffenerArea = value; }
        }
		public double StiffenerWeightPerMeter {get; set;}
		public double TransverseStiffenerWeight {get; set; }

        /// <summary>
        /// The `as` cast leaves the cached cross-section null if the panel's cross-section has no
        /// hull girder analysis object yet, so that object has to exist before this constructor
        /// runs. Adding this object to mPanel.AnalysisObjects lets it be found from the panel
        /// later.
        /// </summary>
        public HgPanel(MPanel mPanel) {
            this._mPanel = mPanel;
            this._hgCrossSection = mPanel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
            this.AnalysisObjectType = MEnumAnalysisObjectType.HullGirderCalc;
            mPanel.AnalysisObjects.Add(this);
        }
        public MPanel mPanel {
            get { return _mPanel; }
            set { _mPanel = value; }
        }
        public HgCrossSection HgCrossSection {
            get { return _hgCrossSection; }
            set { _hgCrossSection = value; }
        }
        /// <summary>
        /// A null point yields null. Otherwise the point is turned into a curve length along the
        /// panel and handed to the length overload.
        /// </summary>
        public MPlate GetPlate(MPoint pos) {
            if(pos == null) {
                return null;
            }
            double pl = this.mPanel.curLen(pos);
            return GetPlate(pl);
        }
        /// <summary>
        /// Walks the plates in list order and returns the first one whose start-to-end curve length
        /// span contains pl, allowing 0.01 at each end. Plates missing an end point are skipped.
        /// Start and end may be in either order, because min and max are used. Example: a plate
        /// spanning 100 to 200 matches pl = 200.005 but not pl = 200.02. Returns null if no plate
        /// matches, so at a shared end point the earlier plate wins.
        /// </summary>
        public MPlate GetPlate(double pl) {
            MPlate retval = null;
            for(int i = 0; i < this.mPanel.Plates.Count && retval == null; i++) {
                MPlate plate = this.mPanel.Plates[i];
                if(plate != null && plate.StartPoint != null && plate.EndPoint != null) {
                    double pls = this.mPanel.curLen(plate.StartPoint);
                    double ple = this.mPanel.curLen(plate.EndPoint);
                    if(pl + 0.01 >= Math.Min(pls, ple) && pl - 0.01 <= Math.Max(pls, ple)) {
                        retval = plate;
                    }
                }
            }
            return retval;
        }
        /// <summary>
        /// True only when the ship's MainDimensions.L is at least 150 and
        /// ApplicableRules.Bulkcarrier is 12 or 13.
        /// </summary>
        public bool IsBC_A_or_BC_B_and_Lge150() {
            double ls = this._hgCrossSection.HullModelShip.MainDimensions.L;
            int bulkCarrier = this._hgCrossSection.HullModelShip.ApplicableRules.Bulkcarrier;
            if(ls >= 150.0) {
                if(bulkCarrier == 12 || bulkCarrier == 13) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same test as IsBC_A_or_BC_B_and_Lge150, but on MainDimensions.Lll instead of L.
        /// </summary>
        public bool IsBC_A_or_BC_B_and_Lllge150() {
            double lll = this._hgCrossSection.HullModelShip.MainDimensions.Lll;
            int bulkCarrier = this._hgCrossSection.HullModelShip.ApplicableRules.Bulkcarrier;
            if(lll >= 150.0) {
                if(bulkCarrier == 12 || bulkCarrier == 13) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// curveDistance is a position along this panel. The result says whether the point there
        /// lies within CorrosionZoneBelowDeck (in metres) below the weather deck.
        /// </summary>
        public bool IsWithinCorrosionZoneBelowWeatherDeck(double curveDistance) {
            HgCrossSection hgCrossSection = this.mPanel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
            if(hgCrossSection == null) {
                return false;
            }
            //below deck (weather deck) or below poop deck or double side at weather deck level 
            MPoint probePoint = new MPoint();
            // The probe point holds the panel's coordinates at curveDistance, in millimetres, and
            // is used for both the Y search and the Z comparison.
            this.mPanel.curNewPoint(curveDistance, ref probePoint);
            //find weather deck at panel's position by intersecting all lines with horizontal line at probPoint's position
            MPoint intersectionPoint1 = new MPoint();
            MPoint intersectionPoint2 = new MPoint();
            double tol = MConst.TOLERANCE;
            // Scans every panel of the cross-section for weather deck segments. The first deck
            // segment whose Y range holds the probe's Y (within tolerance) and that yields an
            // intersection decides the result. The two branches differ only in the segment's
            // direction, so the range test works either way round.
            foreach(MPanel panel in this.mPanel.CrossSection.Panels) {
                foreach(MSegment segment in panel.Segments) {
                    if(MGeometryUtil.IsWeatherDeck(segment)) {
                        if(segment.StartPoint.Y < segment.EndPoint.Y) {
                            if(probePoint.Y + tol >= segment.StartPoint.Y && probePoint.Y - tol <= segment.EndPoint.Y) {
                                MEnumIntersect retEnum = segment.cirxLine(MEnumLineDirection.Vertical, probePoint.Y, ref intersectionPoint1, ref intersectionPoint2);
                                if(retEnum == MEnumIntersect.CIRX1 || retEnum == MEnumIntersect.CIRX2A) {
                                    // The zone is converted from metres to millimetres. Example:
                                    // deck intersection at Z = 20000 and a zone of 1.5 m give a
                                    // threshold of 18500, so a probe at Z = 19000 returns true and
                                    // one at 18000 returns false.
                                    if(probePoint.Z >= intersectionPoint1.Z - hgCrossSection.CorrosionZoneBelowDeck * 1000.0) {
                                        return true;
                                    } else {
                                        return false;
                                    }
                                }
                            }
                        } else {
                            if(probePoint.Y + tol >= segment.EndPoint.Y && probePoint.Y - tol <= segment.StartPoint.Y) {
                                MEnumIntersect retEnum = segment.cirxLine(MEnumLineDirection.Vertical, probePoint.Y, ref intersectionPoint1, ref intersectionPoint2);
                                if(retEnum == MEnumIntersect.CIRX1 || retEnum == MEnumIntersect.CIRX2A) {
                                    if(probePoint.Z >= intersectionPoint1.Z - hgCrossSection.CorrosionZoneBelowDeck * 1000.0) {
                                        return true;
                                    } else {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            //no solution've yet been found => none of midship-parts
            double depth=0.0; double poopDepth=0.0; // in m, given from DLL or is determinted by the length
            FEMCommands_CrossSections ccsW = new FEMCommands_CrossSections(this.HgCrossSection.HullModelShip.CsisShip);
            if(!ccsW.GetCrossSectionDeckCorner(this.mPanel.CrossSection, ref depth, ref poopDepth)) {
                depth = hgCrossSection.HullModelShip.MainDimensions.D; // Note depth in m
            }
            // Example: depth 20 m and zone 1.5 m give true for a probe Z of at least 18500 mm.
            if(depth - hgCrossSection.CorrosionZoneBelowDeck <= probePoint.Z / 1000.0) { // depth - ICR in meters and probPoint.Z in mm
                return true;
            }
            return false;
        }
        /// <summary>
        /// Both compartments must be non-null, or the result is false. Under the listed rule sets,
        /// the result is true when either compartment is an oil cargo tank, dry bulk cargo hold or
        /// liquefied gas tank that is heated. Every other rule set gives false.
        /// </summary>
        public bool IsBoundary2HeatedOilTank(CCompartment comp1, CCompartment comp2) {
            HgCrossSection hgCrossSection = this._mPanel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc)
                as HgCrossSection;
            if(hgCrossSection == null) {
                return false;
            }
            if(comp1 != null && comp2 != null) {
                if(hgCrossSection.HullModelShip.ApplicableRules.IsCSR || hgCrossSection.HullModelShip.ApplicableRules.IsGALRETO
                    || hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_Offshore || this._hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_RUNAV
                    || hgCrossSection.HullModelShip.ApplicableRules.IsCSRTank) {

                    CSRHCompartmentData csrComp1 = hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(comp1);
                    CSRHCompartmentData csrComp2 = hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(comp2);
                    if((csrComp1.Type == CSRCompartmentTypeEnum.OilCargoTank || csrComp1.Type == CSRCompartmentTypeEnum.DryBulkCargoHold ||
                        csrComp1.Type == CSRCompartmentTypeEnum.LiquefiedGasTank)) {
                        if(csrComp1.IsHeated)
                            return true;
                    }
                    if((csrComp2.Type == CSRCompartmentTypeEnum.OilCargoTank || csrComp2.Type == CSRCompartmentTypeEnum.DryBulkCargoHold ||
                               csrComp2.Type == CSRCompartmentTypeEnum.LiquefiedGasTank)) {
                        if(csrComp2.IsHeated)
                            return true;
                    }
                } else if(hgCrossSection.HullModelShip.ApplicableRules.Is1A1) {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Unlike IsBoundary2HeatedOilTank, either compartment may be null here, and only liquid
        /// product tanks count.
        /// </summary>
        public bool IsBoundary2HeatedCargoOilTank(CCompartment comp1, CCompartment comp2) {
            // The compartment data lookup is done only for a compartment that is not null, so one
            // side may be missing, as the summary above allows.
            HgCrossSection hgCrossSection = this._mPanel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
            if(hgCrossSection == null) {
                return false;
            }
            if(hgCrossSection.HullModelShip.ApplicableRules.IsCSR || hgCrossSection.HullModelShip.ApplicableRules.IsGALRETO
                || hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_Offshore
                || this._hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_RUNAV || hgCrossSection.HullModelShip.ApplicableRules.IsCSRTank) {
                if(comp1 != null) {
                    CSRHCompartmentData csrComp1 = hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(comp1);
                    if(csrComp1.Type == CSRCompartmentTypeEnum.OilCargoTank && csrComp1.IsHeated)
                        return true;
                }
                if(comp2 != null) {
                    CSRHCompartmentData csrComp2 = hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(comp2);
                    if(csrComp2.Type == CSRCompartmentTypeEnum.OilCargoTank && csrComp2.IsHeated)
                        return true;
                }
            } else if(hgCrossSection.HullModelShip.ApplicableRules.Is1A1) {
                return false;
            }
            return false;
        }
		/// <summary>
		/// Under the listed rule sets, true when either non-null compartment maps to a ballast
		/// water tank type; heating plays no part. Any other rule set, or no hull girder
		/// cross-section, gives false.
		/// </summary>
		public bool IsBoundary2BallastWaterTank(CCompartment comp1, CCompartment comp2) {
            HgCrossSection hgCrossSection = this._mPanel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
            if(hgCrossSection == null) {
                return false;
            }
            if(hgCrossSection.HullModelShip.ApplicableRules.IsCSR || hgCrossSection.HullModelShip.ApplicableRules.IsGALRETO
                || hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_Offshore
                || this._hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_RUNAV || hgCrossSection.HullModelShip.ApplicableRules.IsCSRTank) {
                if(comp1 != null) {
                    CSRHCompartmentData csrComp1 = hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(comp1);
                    if(csrComp1.Type == CSRCompartmentTypeEnum.BallastWaterTank)
                        return true;
                }
                if(comp2 != null) {
                    CSRHCompartmentData csrComp2 = hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(comp2);
                    if(csrComp2.Type == CSRCompartmentTypeEnum.BallastWaterTank)
                        return true;
                }
            } else if(hgCrossSection.HullModelShip.ApplicableRules.Is1A1) {
                return false;
            }
            return false;
        }
		
		/// <summary>
		/// False for a null compartment or a missing hull girder cross-section. Otherwise it
		/// returns the heated flag of the mapped rule compartment data, whatever the compartment
		/// type.
		/// </summary>
		public bool IsTankHeated(CCompartment comp) {
            HgCrossSection hgCrossSection = this._mPanel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc)
                as HgCrossSection;
            if(comp == null || hgCrossSection == null) {
                return false;
            }
            return hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(comp).IsHeated;
        }

        /// <summary>
        /// Only chain lockers can give true. The point's Z (in millimetres) must be less than 3000
        /// above the compartment's MinZ. Example: MinZ 1000 gives true for Z = 3999 and false for Z
        /// = 4000. A point below MinZ also gives true, because the difference is negative.
        /// </summary>
        public bool IsWithin3mAboveBottomChainLocker(CCompartment compartment, 
                                                     MPoint currentPoint) {
            if(compartment == null) {
                return false;
            }
            if(currentPoint == null) {
                return false;
            }
            bool retval = false;
            HgCrossSection _hgCrossSection = this._mPanel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
            if(_hgCrossSection == null) {
                return retval;
            }
            CSRHCompartmentData compData = _hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(compartment);
            if(compData.Type == CSRCompartmentTypeEnum.ChainLocker) {
                retval = currentPoint.Z - compData.MinZ < 3000.0;
            }
            return retval;
        }
        /// <summary>
        /// Only bulk cargo compartments qualify. The topside tank bottom height is taken from the
        /// compartment's topside geometry, or from the cross-section's top wing if that lookup
        /// fails. It is in metres and is scaled to millimetres for the shared test. If neither
        /// source has data it stays 0, which makes the shared test use its two-thirds rule.
        /// </summary>
        public bool IsInUpperPartOfCargoHold(CCompartment csisCompartment, MPoint currentPoint) {
            CSRHCompartmentData compData = this._hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(csisCompartment);
            if(compData == null || compData.IsCompartmentBulkCargo == false) {
                return false;
            }
            double zTopsideBottom = 0.0;
            double yTopside = 0.0;
            bool gotData = CompartmentsDSF.GetCSISCompartmentTopSideTankGeometry(csisCompartment, out yTopside, out zTopsideBottom, 
                out yTopside, out yTopside, out yTopside, out yTopside, out yTopside, out yTopside);
            if(!gotData && CrossSection.CrossSectionUtils.GetCrossSectionTopWing(this._mPanel.CrossSection)) {
                zTopsideBottom = CrossSection.CrossSectionUtils.GetCrossSectionTopWingBottomHeight(this._mPanel.CrossSection);
                gotData = true;
            }
            if(!gotData) {
                zTopsideBottom = 0.0;
            }
            return IsInUpperPartOfCargoHold(compData, zTopsideBottom * 1000.0, currentPoint.Z);
        }
		/// <summary>
		/// The top wing and hopper data come from the cross-section of the compartment's first 3D
		/// cell, if there is one, and from this panel's cross-section otherwise.
		/// </summary>
		public bool IsInUpperPartOfCargoHold(MCompartment3D compartment, MPoint currentPoint) {
            HgCrossSection _hgCrossSection = this._mPanel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
            if(_hgCrossSection == null) {
                return false;
            }
            CSRHCompartmentData compData = _hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimple(compartment);
            MNode[] topmostBottomWindNodes;
            MNode[] bottomMostBottomWindNodes;
            MNode[] topmostTopWingNodes;
            MNode[] bottomMostTopWingNodes;
            MNode[] topmostHopperNodes;
            MNode[] bottomMostHopperNodes;
            double[] isBracketLowered;
            if(compartment != null && compartment.Cells3D != null && compartment.Cells3D.Count > 0) {
                MGeometryUtil.GetTopWingAndHopperData(compartment.Cells3D[0].Cell2D.Compartment.CrossSection, out topmostBottomWindNodes, out bottomMostBottomWindNodes,
                    out topmostTopWingNodes, out bottomMostTopWingNodes, out topmostHopperNodes, out bottomMostHopperNodes, out isBracketLowered);
            } else {
                MGeometryUtil.GetTopWingAndHopperData(this._mPanel.CrossSection, out topmostBottomWindNodes, out bottomMostBottomWindNodes,
                out topmostTopWingNodes, out bottomMostTopWingNodes, out topmostHopperNodes, out bottomMostHopperNodes, out isBracketLowered);
            }
            double zTopsideBottom = 0.0;
            // Index 1 of the node arrays is used for points with Y above tolerance and index 0 for
            // the rest. This picks the top wing on the point's side. A null node leaves the height
            // at 0, which falls through to the two-thirds rule.
            if(currentPoint.Y > MConst.TOLERANCE) {
                if(bottomMostTopWingNodes[1] != null) {
                    zTopsideBottom = bottomMostTopWingNodes[1].Z;
                }
            } else {
                if(bottomMostTopWingNodes[0] != null) {
                    zTopsideBottom = bottomMostTopWingNodes[0].Z;
                }
            }
            return IsInUpperPartOfCargoHold(compData, zTopsideBottom, currentPoint.Z);
        }
        /// <summary>
        /// Needs bulk cargo data. With a known topside bottom height (above 0.01 mm), the point
        /// counts as upper part when zl is above that height minus 1 mm. With no known height, the
        /// threshold is two thirds of the way from MinZ to MaxZ, again minus 1. Example: MinZ 0 and
        /// MaxZ 9000 give 5999, so zl = 6000 is true.
        /// </summary>
        private static bool IsInUpperPartOfCargoHold(CSRHCompartmentData compData,
                                                     double zTopsideBottomInmm,
                                                     double zl) {
            if(compData != null && compData.IsCompartmentBulkCargo) {
                if(zTopsideBottomInmm > 0.01) {
                    if(zl > zTopsideBottomInmm - 1) {
                        return true;
                    }
                } else {
                    double maxZ = compData.MaxZ;
                    double minZ = compData.MinZ;
                    if(zl > minZ + (maxZ - minZ) * (2.0 / 3.0) - 1) {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Bulk cargo compartments only. The hopper top height from the compartment's hopper
        /// geometry is in metres and is compared in millimetres. If that lookup fails, the height
        /// is 0 and only points at or below Z = 0 count as lower part.
        /// </summary>
        public bool IsInLowerPartOfCargoHold(CCompartment csisCompartment, MPoint currentPoint) {
            CSRHCompartmentData compData = this._hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(csisCompartment);
            if(compData == null || compData.IsCompartmentBulkCargo == false) {
                return false;
            }
            double zHopperTop = 0.0;
            double z0 = 0.0;
            if(!CompartmentsDSF.GetCSISCompartmentHopperGeometry(csisCompartment, out z0, 
                out z0, out z0, out zHopperTop, out z0, out z0, out z0)) {
                zHopperTop = 0.0;
            }
            return currentPoint.Z <= zHopperTop * 1000.0;
        }
        public bool IsInLowerPartOfCargoHold(MCompartment3D compartment, MSegment segment, MPoint currentPoint) {
            MNode[] topmostBottomWindNodes;
            MNode[] bottomMostBottomWindNodes;
            MNode[] topmostTopWingNodes;
            MNode[] bottomMostTopWingNodes;
            MNode[] topmostHopperNodes;
            MNode[] bottomMostHopperNodes;
            double[] isBracketLowered;
            if(compartment != null && compartment.Cells3D != null && compartment.Cells3D.Count > 0) {
                MGeometryUtil.GetTopWingAndHopperData(compartment.Cells3D[0].Cell2D.Compartment.CrossSection, out topmostBottomWindNodes, out bottomMostBottomWindNodes,
                    out topmostTopWingNodes, out bottomMostTopWingNodes, out topmostHopperNodes, out bottomMostHopperNodes, out isBracketLowered);
            } else {
                MGeometryUtil.GetTopWingAndHopperData(this._mPanel.CrossSection, out topmostBottomWindNodes, out bottomMostBottomWindNodes,
                out topmostTopWingNodes, out bottomMostTopWingNodes, out topmostHopperNodes, out bottomMostHopperNodes, out isBracketLowered);
            }
            // Points at or below Z = 0 always count as lower part, before any hopper node is
            // looked at.
            double zHopperTop = 0.0;
            if(currentPoint.Z <= zHopperTop) {
                return true;
            }
            // The topmost hopper node on the point's side is preferred (index 1 for positive Y,
            // index 0 otherwise), and the other side's node is used when that one is null. With no
            // hopper node on either side, the result is false.
            if(currentPoint.Y > MConst.TOLERANCE) {
                if(topmostHopperNodes[1] != null) {
                    if(currentPoint.Z <= topmostHopperNodes[1].Z) {
                        return true;
                    }
                } else if(topmostHopperNodes[0] != null) {
                    if(currentPoint.Z <= topmostHopperNodes[0].Z) {
                        return true;
                    }
                }
            } else {
                if(topmostHopperNodes[0] != null) {
                    if(currentPoint.Z <= topmostHopperNodes[0].Z) {
                        return true;
                    }
                } else if(topmostHopperNodes[1] != null) {
                    if(currentPoint.Z <= topmostHopperNodes[1].Z) {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// y and z are in metres. zu is the inner bottom height, taken from the rule calculator
        /// value when running from it, and otherwise from the cross-section at y. The inner bottom
        /// height at centreline (y = 0) is the fallback when the height at y is not positive.
        /// </summary>
        public bool IsLowerPart(double y, double z) {
            double zu = 0.0;
            if(this._hgCrossSection.IsRunningFromRuleCalculator) {
                zu = this._hgCrossSection.MCrossSection.RuleCalculatorInnerBottomHeightInm;
            } else {
                zu = CrossSectionUtils.GetCrossSectionInnerBottomHeightRV5(this._hgCrossSection.MCrossSection, y);
                if(zu <= 0.0) {
                    zu = CrossSectionUtils.GetCrossSectionInnerBottomHeightRV5(this._hgCrossSection.MCrossSection, 0.0);
                }
            }
            // The height band above the inner bottom is 3.0 m under the two listed rule sets with
            // IB2 grab loading, and 1.5 m otherwise.
            double z_minushatch = 1.5; // 1.5 m for normal cargo holds
            if(this._hgCrossSection.HullModelShip.ApplicableRules.IsGALRETO || this._hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_Offshore) {
                if(this._hgCrossSection.HullModelShip.ApplicableRules.GrabLoadingNotation == GrabLoadingIBxTypes.Types.IB2) {
                    z_minushatch = 3.0;
                }
            }
            // The 0.0005 keeps a point lying exactly on the band limit out of the lower part.
            // Example: zu = 2.0 gives true for z = 3.4 (1.4 < 1.4995) and false for z = 3.5.
            if(z - zu < z_minushatch - 0.0005) {
                return true;
            }
            return false;
        }
        //NOTE : ub = gjennomsnittlig verpningskonstant (warping constant)
        public bool GetUnitWarping(double pl, double sl, double el, out double unitWarping) {
	        unitWarping = 0.0;
			MEnumAnalysisObjectType mEnumAnalysisObjectType = MEnumAnalysisObjectType.ShearFlow;
			if(this._hgCrossSection.IsS11A) { 
				mEnumAnalysisObjectType = MEnumAnalysisObjectType.ShearFlowS11A;
			}
			if(this.mPanel == null) { 
            	return false;
            }
            bool found = false;
            double min = 9.999E100;
            // Consecutive shear flow point pairs on each segment are scanned, and the scan stops
            // at the first pair that contains pl (within 1 mm) and whose GetOverlapLength with sl
            // to el exceeds 5 mm. Only that pair sets the result and returns true.
            for(int j = 0; j < this.mPanel.Segments.Count && !found; j++) {
                MSegment segment = this.mPanel.Segments[j];
                MShearFlowPoints sfps = segment.GetAnalysisObject(mEnumAnalysisObjectType) as MShearFlowPoints;
                if(sfps != null) {
                    for(int i = 0; i < sfps.Count() - 1 && !found; i++) {
                        MShearFlowPoint sfp1 = sfps.Item(i);
                        MShearFlowPoint sfp2 = sfps.Item(i + 1);
                        double pl1 = sfp1.CurveDistance.ConvertTo(Length.Millimeter);
                        double pl2 = sfp2.CurveDistance.ConvertTo(Length.Millimeter);
                        double plmin = Math.Min(pl1, pl2);
                        double plmax = Math.Max(pl1, pl2);
		                if(pl > plmin - 1.0 && pl < plmax + 1.0 && HgCrossSection.GetOverlapLength(sl, el, plmin, plmax) > 5.0) {
						    // Within 1 mm of a pair end, that end's value is taken as is.
						    // Otherwise the value is interpolated linearly along curve length, in
						    // either point order. Example: ends at 0 and 100 with 0.2 and 0.6 m²,
						    // pl = 25, give 0.2 + 0.25 × 0.4 = 0.3.
						    if(Math.Abs(pl - sfp1.CurveDistance.ConvertTo(Length.Millimeter)) < 1.0) {
							    unitWarping = sfp1.UnitWarping.ConvertTo(Area.MeterSquared);
						    } else if(Math.Abs(pl - sfp2.CurveDistance.ConvertTo(Length.Millimeter)) < 1.0){
							    unitWarping = sfp2.UnitWarping.ConvertTo(Area.MeterSquared);
						    } else if(Math.Abs(pl2 - pl1) > 0.0)
							    if(pl2 > pl1) {
								    unitWarping = sfp1.UnitWarping.ConvertTo(Area.MeterSquared) + (pl - pl1)/(pl2-pl1)*(sfp2.UnitWarping.ConvertTo(Area.MeterSquared) - sfp1.UnitWarping.ConvertTo(Area.MeterSquared));
							    } else {
								    unitWarping = sfp2.UnitWarping.ConvertTo(Area.MeterSquared) + (pl - pl2)/(pl1-pl2)*(sfp1.UnitWarping.ConvertTo(Area.MeterSquared) - sfp2.UnitWarping.ConvertTo(Area.MeterSquared));
							    }
						    found = true;
					    } else {
    					    // For pairs that do not match, the value of the nearest shear flow
    					    // point seen so far is kept. When no pair matches, the method returns
    					    // false and leaves that nearest value in unitWarping.
    					    if(Math.Abs(pl-sfp1.CurveDistance.ConvertTo(Length.Millimeter)) < min) {
					            min = Math.Abs(pl-sfp1.CurveDistance.ConvertTo(Length.Millimeter));
						        unitWarping = sfp1.UnitWarping.ConvertTo(Area.MeterSquared);
					        }
					        if(Math.Abs(pl-sfp2.CurveDistance.ConvertTo(Length.Millimeter)) < min){
					            min = Math.Abs(pl-sfp2.CurveDistance.ConvertTo(Length.Millimeter));
						        unitWarping = sfp2.UnitWarping.ConvertTo(Area.MeterSquared);
					        }
					    }
				    }
                }
            }
            return found;
        }
        /// <summary>
        /// Turns the three points into curve lengths along this panel and uses the length overload.
        /// A null panel gives false and 0.
        /// </summary>
        public bool GetUnitWarping(MPoint point, MPoint startPoint, MPoint endPoint, out double unitWarping) {
            unitWarping = 0.0;
            if(this.mPanel == null) {
                return false;
            }
            double pl = this.mPanel.curLen(point);
            double sl = this.mPanel.curLen(startPoint);
            double el = this.mPanel.curLen(endPoint);
            return GetUnitWarping(pl, sl, el, out unitWarping);
        }


	}//class HgPanel
}
