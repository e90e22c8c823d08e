using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using OBBEBEX.ShipRules.PanelCalcComponent;
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    /// <summary>
    /// This is a wrapper class around the CrossSectionComponent class that is closer to cross-section as displayed in ShipRules GUI.
    /// </summary>
    public partial class PrCrossSection : MAnalysisObject, IPcStructurePart
    {
        /// <summary>
        /// Gets inner side y-position in mm
        /// </summary>
        public double GetInnerSideY()
        {
            if (!_innerSideYCalculated)
            {
                // The utility returns metres, so the value is scaled to mm once and cached; the
                // comment on the call refers to the scaling on the next line.
                _innerSideY = CrossSectionUtils.GetCrossSectionInnerSideY(_crossSection); // m to mm
                _innerSideY *= 1000.0;
                _innerSideYCalculated = true;
            }
            return _innerSideY;
        }

        /// <summary>
        /// Check whether this cross-section component has a hopper or not.
        /// </summary>
        public bool HasHopper()
        {
            if (!_hasHopper.HasValue)
            {
                _hasHopper = CrossSectionUtils.GetCrossSectionHopper(_crossSection);
            }
            return _hasHopper.Value;
        }

        /// <summary>
        /// Gets vertical positions in mm of the bottom and top points of the inner side hopper. (Meant for tank inner side.)
        /// </summary>
        /// <param name="zBotHopper">Output z-position in mm of the bottom point of the inner side hopper.</param>
        /// <param name="zTopHopper">Output z-position in mm of the top point of the inner side hopper.</param>
        public void GetHopperData(out double zBotHopper, out double zTopHopper)
        {
            if (!_hopperDataCalculated)
            {
                double sy = 0;
                double ey = 0;
                // Only the z parts are kept, so the cached pair is the hopper bottom and top
                // heights in mm.
                GetHopperStartPoint(out sy, out _zBotHopper );
                GetHopperEndPoint(out ey, out _zTopHopper);
                _hopperDataCalculated = true;
            }
            zBotHopper = _zBotHopper;
            zTopHopper = _zTopHopper;
        }

        /// <summary>
        /// Gets coordinates of hopper start point in mm.
        /// </summary>
        /// <param name="sy">Output inner bottom position in mm.</param>
        /// <param name="sz">Output inner side position in mm.</param>
        public void GetHopperStartPoint(out double sy, out double sz)
        {
            sy = 0;
            sz = 0;
            CrossSectionUtils.GetCrossSectionHopperStartPoint(_crossSection, ref sy, ref sz);
            sy = sy*1000.0;
            sz = sz * 1000.0;
        }

        /// <summary>
        /// Gets coordinates of hopper end point in mm.
        /// </summary>
        /// <param name="ey">Output inner bottom position in mm.</param>
        /// <param name="ez">Output inner side position in mm.</param>
        public void GetHopperEndPoint(out double ey, out double ez)
        {
            ey = 0;
            ez = 0;
            CrossSectionUtils.GetCrossSectionHopperEndPoint(_crossSection, ref ey, ref ez);
            ey = ey * 1000.0;
            ez = ez * 1000.0;
        }

        /// <summary>
        /// Check whether the top wing tank exist or not.
        /// </summary>
        /// <returns></returns>
        public bool HasTopWingTank()
        {
            if (!_hasTopWingTank.HasValue)
            {
                _hasTopWingTank = CrossSectionUtils.GetCrossSectionTopWing(_crossSection);
            }
            return _hasTopWingTank.Value;
        }

        /// <summary>
        /// Gets top wing tank data in mm as described in computer graphic scan in UR S11.
        /// </summary>
        /// <param name="yTopsideTop">y-coordinate of top point: point on the top side shell where slope becomes more than 60deg from inner deck</param>
        /// <param name="zTopsideTop">z-coordinate of top point</param>
        /// <param name="yTopsideBottom">y-coordinate of bottom point: point on the top side shell where slope becomes more than 10deg from inner side</param>
        /// <param name="zTopsideBottom">z-coordinate of bottom point</param>
        public void GetTopWingData(out double yTopsideTop, out double zTopsideTop, out double yTopsideBottom, out double zTopsideBottom)
        {
            if (!_topWingDataCalculated)
            {
                //Points found in topside tank
                _yTopsideTop = 0;
                _zTopsideTop = 0;
                _yTopsideBottom = 0;
                _zTopsideBottom = 0;

                List<double> yList = new List<double>();
                List<double> zList = new List<double>();

                CrossSectionUtils.GetCrossSectionTopWingGeometry(_crossSection, yList, zList);
                // With fewer than two points from the geometry query, all four outputs stay zero.
                if (yList.Count > 1)
                {
                    _yTopsideTop = yList[0]*1000.0;
                    _zTopsideTop = zList[0] * 1000.0;

                    // The last point is left out of the search because it is reserved as the
                    // bottom point; any inner point with the same y as the first point, within
                    // 0.01 m, replaces the top point, so the last such match wins.
                    for (int i = 1; i < yList.Count - 1; ++i)
                    {
                        if (Math.Abs(yList[0] - yList[i]) < 0.01)
                        {
                            _yTopsideTop = yList[i] * 1000.0;
                            _zTopsideTop = zList[i] * 1000.0;
                        }
                    }

                    _yTopsideBottom = yList[yList.Count - 1] * 1000;
                    _zTopsideBottom = zList[zList.Count - 1] * 1000;
                }
                _topWingDataCalculated = true;
            }

            yTopsideTop = _yTopsideTop;
            zTopsideTop = _zTopsideTop;
            yTopsideBottom = _yTopsideBottom;
            zTopsideBottom = _zTopsideBottom;
        }

        /// <summary>
        /// Calculates the vertical position of inner bottom (including stool height) in mm for given transverse distance from centerline in mm.
        /// </summary>
        /// <param name="y">Transverse distance from centerline in mm. Negative y is starboard side.</param>
        /// <returns></returns>
        public double GetInnerBottomHeight(double y)
        {
            double height = CrossSectionUtils.GetCrossSectionInnerBottomHeight(_crossSection, (y/1000)) * 1000;
            // A zero height from the query is replaced by the centerline value, but only once that
            // value is known and above 10 mm, so a genuinely flat zero inner bottom is still
            // returned as zero.
            if (_innerBottomHeightCLCalculated && height < 0.0001 && _innerBottomHeightCL > 10)
            {
                height = _innerBottomHeightCL;
            }
            return height;
        }

        /// <summary>
        /// Calculates the vertical position of inner bottom plate (w/o stool height) in mm for given transverse distance from centerline in mm.
        /// </summary>
        /// <param name="y">Transverse distance from centerline in mm. Negative y is starboard side.</param>
        /// <returns></returns>
        public double GetInnerBottomHeightForceValue(double y)
        {
            double height = CrossSectionUtils.GetCrossSectionInnerBottomHeightForceValue(_crossSection, (y / 1000)) * 1000;
            if (_innerBottomHeightCLCalculated && height < 0.0001 && _innerBottomHeightCL > 10)
            {
                height = _innerBottomHeightCL;
            }
            return height;
        }

        /// <summary>
        /// Gets the vertical position of inner bottom (including stool height) at centerline in mm.
        /// </summary>
        /// <returns></returns>
        public double GetInnerBottomHeightCL()
        {
            if (!_innerBottomHeightCLCalculated)
            {
                // Calling GetInnerBottomHeight before the flag is set keeps the zero-height
                // fallback inactive during this first evaluation.
                _innerBottomHeightCL = GetInnerBottomHeight(0);
                _innerBottomHeightCLCalculated = true;
            }
            return _innerBottomHeightCL;
        }

        /// <summary>
        /// Sets the vertical position of inner bottom (including stool height) at centerline in mm.
        /// </summary>
        /// <param name="heightInMm">Vertical position in mm of cooridinate system</param>
        public void SetInnerBottomHeightCL(double heightInMm)
        {
            // The stored value replaces the cached one and also becomes the fallback used by
            // GetInnerBottomHeight and GetInnerBottomHeightForceValue.
            _innerBottomHeightCL = heightInMm;
            _innerBottomHeightCLCalculated = true;
        }

        /// <summary>
        /// Gets transverse breadth of inner bottom in mm (including sloped part of double bottom).
        /// </summary>
        public double GetInnerBottomBreadth()
        {
            if (!_innerBottomBreadthCalculated)
            {
                _innerBottomBreadth = CrossSectionUtils.GetCrossSectionInnerBottomBreadth(_crossSection) * 1000;
                _innerBottomBreadthCalculated = true;
            }
            return _innerBottomBreadth;
        }

        /// <summary>
        /// Gets the vertical position of strength deck at centerline in mm.
        /// </summary>
        public double GetDeckHeightAtCL()
        {
            if (!_deckHeightCLCalculated)
            {
                _deckHeightCL = GetDeckHeight(0);
                  _deckHeightCLCalculated = true;
             }
            return _deckHeightCL;
        }

        /// <summary>
        /// Gets vertical position of strength deck for given transverse position.
        /// </summary>
        /// <param name="y">Transverse position in mm. Negative y is starboard side.</param>
        public double GetDeckHeight(double y)
        {
            // The main dimensions D and B are passed through unchanged, while y is converted from
            // mm to m and the result back to mm.
            return CrossSectionUtils.GetCrossSectionDeckHeight(_crossSection, y / 1000, _hullModelShip.MainDimensions.D, _hullModelShip.MainDimensions.B) * 1000;
        }

        /// <summary>
        /// Checks if location is at strength deck within a tolerance in z-direction.
        /// </summary>
        public bool IsPointAtStrengthDeck(double y, double z)
        {
            // The tolerance is 10 mm in z; y and z are both in mm.
            return (Math.Abs(z - GetDeckHeight(y)) < 10);
        }

        /// <summary>
        /// Get outermost strength deck plate
        /// </summary>
        public PrPlate GetOutermostStrengthDeckPlate()
        {
            if (_crossSection == null) { return null; }

            PrPlate outermostDeckPlate = null;

            double outMostDeckPlateY = 0;
            foreach (MPanel panel in _crossSection.Panels)
            {
                foreach (MPlate plate in panel.Plates)
                {
                    PrPlate plateAnalysisObject = plate.GetAnalysisObject(MEnumAnalysisObjectType.PrescriptiveCalc) as PrPlate;

                    if (plateAnalysisObject == null) { continue; }

                    // Plates are compared by the absolute y of their midpoint, so port and
                    // starboard are treated alike; a plate with a midpoint at centerline is never
                    // chosen, because the comparison is strict against a start of zero.
                    if (plateAnalysisObject.IsStrengthDeck && outMostDeckPlateY < Math.Abs((plate.StartPoint.Y + plate.EndPoint.Y)/2))
                    {
                        outermostDeckPlate = plateAnalysisObject;
                        outMostDeckPlateY = Math.Abs((plate.StartPoint.Y + plate.EndPoint.Y)/2);
                    }
                }
            }
            return outermostDeckPlate;
        }

        /// <summary>
        /// Gets the vertical position of the weather deck [mm].
        /// </summary>
        /// <returns></returns>
        public double GetMaxWeatherStrengthDeckHeight()
        {
            return CrossSectionUtils.GetCrossSectionMaxWeatherStrengthDeckHeight(_crossSection, _hullModelShip.MainDimensions.D, _hullModelShip.MainDimensions.B) * 1000;
        }

        /// <summary>
        /// Gets the vertical position of lowest level of bottom plate at centerline in mm.
        /// </summary>
        public double GetBottomHeightAtCL()
        {
            if (!_bottomHeightCLCalculated)
            {
                _bottomHeightCL = GetBottomHeight(0);
              _bottomHeightCLCalculated = true;
            }
            return _bottomHeightCL;
        }

        /// <summary>
        /// Gets the vertical position of lowest level of bottom plate in mm.
        /// </summary>
        /// <param name="y">Transverse position in mm. Negative y is starboard side.</param>
        public double GetBottomHeight(double y)
        {
            return CrossSectionUtils.GetCrossSectionBottomHeight(_crossSection, y / 1000) * 1000;
        }

        /// <summary>
        /// Gets the vertical position of the lowest bottom plate in mm
        /// </summary>
        /// <returns></returns>
        public double GetMinBottomHeight()
        {
            return CrossSectionUtils.GetCrossSectionMinBottomHeight(_crossSection) * 1000;
        }

        /// <summary>
        /// Has cargo hol at least one lower stool.
        /// </summary>
        public bool HasLowerStools()
        {
            if (!_hasLowerStoolsCalculated)
            {
                List<MSegment> segList = new List<MSegment>();
                CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.StrDoubleBottomStool, 0, segList);
                _hasLowerStools = (segList.Count > 0);
                _hasLowerStoolsCalculated = true;
            }
            return _hasLowerStools;
        }

        /// <summary>
        /// Gets vertical position at height of node where yPos intersects the lowest stool seen from side.
        /// </summary>
        /// <param name="yPos">Y-position in mm. Negative y is starboard side.</param>
        /// <param name="zPosAtyPos">Vertal position at highest node in scantling mm.</param>
        /// <returns></returns>
        public bool HasLowerStools(double yPos, out double zPosAtyPos)
        {
            zPosAtyPos = 0;
            List<MSegment> segList = new List<MSegment>();
            // This overload queries stool plates, while the parameterless HasLowerStools queries
            // the stool level as a whole, so the two can disagree.
            CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.StrDoubleBottomStoolPlate, 0, segList);
            foreach (MSegment seg in segList)
            {
                // The first segment spanning yPos in either direction wins, and z is interpolated
                // linearly along it; when none spans it, the method returns false with z left at
                // zero.
                if ((seg.StartNode.Y <= yPos && seg.EndNode.Y >= yPos) || (seg.StartNode.Y >= yPos && seg.EndNode.Y <= yPos))
                {
                    zPosAtyPos = UtilityMethods.InterpolateValue(seg.StartNode.Y, seg.EndNode.Y, seg.StartNode.Z, seg.EndNode.Z, yPos);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Has cargo hol at least one upper stool.
        /// </summary>
        public bool HasUpperStools()
        {
            if (!_hasUpperStoolsCalculated)
            {
                List<MSegment> segList = new List<MSegment>();
                CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.StrStringerTopStoolPlate, 0, segList);
                _hasUpperStools = (segList.Count > 0);
                _hasUpperStoolsCalculated = true;
            }
            return _hasUpperStools;
        }

        /// <summary>
        /// Gets vertical position at height of node where yPos intersects the upper stool seen from side.
        /// </summary>
        /// <param name="yPos">Y-position in mm. Negative y is starboard side.</param>
        /// <param name="zPosAtyPos">Vertal position at highest node in scantling mm.</param>
        /// <returns></returns>
        public bool HasUpperStools(double yPos, out double zPosAtyPos)
        {
            zPosAtyPos = 0;
            List<MSegment> segList = new List<MSegment>();
            // This overload queries a different level than the parameterless HasUpperStools, so
            // the two answers can disagree.
            CrossSectionUtils.GetCrossSectionSegments(_crossSection, MEnumLevel1.StrStringerBottomStoolPlate, 0, segList);
            foreach (MSegment seg in segList)
            {
                if ((seg.StartNode.Y <= yPos && seg.EndNode.Y >= yPos) || (seg.StartNode.Y >= yPos && seg.EndNode.Y <= yPos))
                {
                    zPosAtyPos = UtilityMethods.InterpolateValue(seg.StartNode.Y, seg.EndNode.Y, seg.StartNode.Z, seg.EndNode.Z, yPos);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets number of longitudinal bulkheads at a given height in mm
        /// </summary>
        /// <param name="z">Height in mm</param>
        /// <returns></returns>
        public int GetNumberOfLongitudinalBulkheads(double z)
        {
            if (_crossSection == null)
                return 0;

            // The height is converted from mm to m before the query; a missing cross-section gives
            // zero bulkheads.
            return CrossSectionUtils.GetCrossSectionNumberOfLongitudinalBhds(_crossSection, z / 1000);
         }

        /// <summary>
        /// Gets cargo hold breadth at iz in mm.
        /// </summary>
        /// <param name="iz">Height in mm.</param>
        /// <returns></returns>
        public double GetCargoHoldBreadthAtz(double iz)
        {
            // The height is converted from mm to m before the query, like the other queries in this
            // class.
            return CrossSectionUtils.GetCrossSectionHoldBreadth(_crossSection, iz / 1000, 0) * 1000;
        }

        /// <summary>
        /// Is single skin construction.
        /// </summary>
        public bool IsSingleSkinConstruction
        {
            get
            {
                if (!_isSingleSkinConstructionCalculated)
                {
                    
                    foreach (MPanel panel in this.CrossSection.Panels)
                    {
                        foreach (MSegment seg in panel.Segments)
                        {
                            if (seg.Level1Position == MEnumLevel1.StrSideSkin && seg.Level2Position == MEnumLevel2.Main)
                            {
                                // Any main side skin segment that borders a ballast, other-tank or
                                // fuel-oil compartment on either side marks the section as single
                                // skin, and the search stops at the first match.
                                if (seg.LeftCompartment != null && (seg.LeftCompartment.CSRCompType == CSRCompartmentTypeEnum.BallastWaterTank || seg.LeftCompartment.CSRCompType == CSRCompartmentTypeEnum.OtherTank || seg.LeftCompartment.CSRCompType == CSRCompartmentTypeEnum.FuelOilTank) || seg.RightCompartment != null && (seg.RightCompartment.CSRCompType == CSRCompartmentTypeEnum.BallastWaterTank|| seg.RightCompartment.CSRCompType == CSRCompartmentTypeEnum.OtherTank || seg.RightCompartment.CSRCompType == CSRCompartmentTypeEnum.FuelOilTank))
                                { // Segment between Segment and tank region considered to determine structural configuration
                                    _isSingleSkinConstruction = true;
                                    _isSingleSkinConstructionCalculated = true;
                                    break;
                                }
                            }
                        }
                        if (_isSingleSkinConstructionCalculated)
                        {
                            break;
                        }
                    }
                    // Once the scan finishes, the result is cached even when no match was found,
                    // so it stays false until the cached flag is cleared.
                    _isSingleSkinConstructionCalculated = true;
                }
                return _isSingleSkinConstruction;
            }
        }

        /// <summary>
        /// Calculates the corresponding net area of side shell plates below and above inner deck and within cargo hold region.
        /// </summary>
        /// <param name="corrosionAdditionFraction">Corrosion addition fraction.</param>
        /// <param name="areaSideShellPlates">Output side sheel area in m2.</param>
        /// <param name="areaInnerHullPlates">Output inner hull area in m2.</param>
        /// <param name="areaLongBhdPlates">Output long bhd area in m2.</param>
        public void GetNetPlateAreas(double corrosionAdditionFraction, out double areaSideShellPlates, out double areaInnerHullPlates, out double areaLongBhdPlates)
        {
            // All three areas are computed together on the first call and then cached, so a
            // different corrosionAdditionFraction on a later call has no effect on the returned
            // values.
            if (!_plateAreasCalculated)
            {
                
                // Pass 0 collects side shell, pass 1 inner hull and pass 2 longitudinal bulkhead;
                // the index also picks the cache field in the switch after the summation, so both
                // switches must stay in step.
                for (int n = 0; n < 3; n++) // Side Shell, innerhull and long bhd
                {
                	bool ignoreStools = false;

                    List<int> subPath = new List<int>();
                    switch (n)
                    {
                        case 0: //Side Shell                    
                                subPath.Add((int)MEnumLevel1.StrSideSkin);
                                subPath.Add((int)MEnumLevel1.StrUpperSideTank);
                                subPath.Add((int)MEnumLevel1.StrSideSkinMainAbove);                        
                            break;
                        case 1: //innerhull                    
                                subPath.Add((int)MEnumLevel1.StrInnerBottomLong);
                                subPath.Add((int)MEnumLevel1.StrInnerSideTank);
                                subPath.Add((int)MEnumLevel1.StrInnerBottomGirder);
                                subPath.Add((int)MEnumLevel1.StrHoppersideGirder);
                            break;
                        case 2: //long bhd                    
                                subPath.Add((int)MEnumLevel1.LONGBHD);
                                subPath.Add((int)MEnumLevel1.StrInnerBottomGirder);
                        		ignoreStools = true;
                            break;
                    }

                    List<MSegment> segList = new List<MSegment>();
                    crossSecCmd.GetCrossSectionSegmentsChain(_crossSection, subPath, ignoreStools, segList);
                    
                    // For long bhd tapper not included in chain search, segments added manually to reflect structural configuration for the CSRH ships
                    if (n == 2)
                    {
                        crossSecCmd.AddDoubleBottomGirderSegments(_crossSection, 0, segList);
                        crossSecCmd.AddStoolAndGirderSegmentsInlineWithLongBhd(_crossSection, segList);
                    }
                    
                    double netArea = 0;

                    foreach (MSegment seg in segList)
                    {
                        List<MPlate> plateList = new List<MPlate>();
                        List<double> thkMeanList = new List<double>();
                        List<Vector> strtPosList = new List<Vector>();
                        List<Vector> endPosList = new List<Vector>();
                        FEMCommands_CrossSections.GetCrossSectionSegmentPlates(seg, plateList, thkMeanList, strtPosList, endPosList);
                        double corrIn_mm = FEMCommands_CrossSections.GetCrossSectionSegmentCorrugationHeight(seg) * 1000;
                        double corrFlgWdt_mm = FEMCommands_CrossSections.GetCrossSectionSegmentCorrugationFlangeWidth(seg) * 1000;
                        double corrWebWdt_mm = FEMCommands_CrossSections.GetCrossSectionSegmentCorrugationWebWidth(seg) * 1000;
                        double corrProjWebWdt_mm = FEMCommands_CrossSections.GetCrossSectionSegmentCorrugationProjWebWidth(seg) * 1000;
                        // A positive corrugation height marks the segment as corrugated, which is
                        // the only case where the rule-based equivalent thickness is used.
                        bool UseMakeEquivalentPsThickness = (corrIn_mm > 0);
                        
                        // The plate, thickness and position lists from
                        // GetCrossSectionSegmentPlates are read by the same index i, so they must
                        // be filled in parallel.
                        for (int i = 0; i < plateList.Count; ++i)
                        {
                            PrPlate plateAnalObj = plateList[i].GetAnalysisObject(MEnumAnalysisObjectType.PrescriptiveCalc) as PrPlate;
                            if (plateAnalObj != null)
                            {
                                double netThicness_mm = 0;
                                // The CSRH corrugated-bulkhead branch takes net thickness from the
                                // rule set of the calling type, found one stack frame up through
                                // its public static "Rules" property, so this method must be
                                // called directly from that rules class; an extra wrapper in
                                // between changes the frame inspected.
                                if (RuleCategory == RuleCategories.CSR_H && UseMakeEquivalentPsThickness)
                                {
                                    var rulesType = new System.Diagnostics.StackTrace().GetFrame(1).GetMethod().DeclaringType;
                                    dynamic callingRules = rulesType?.GetProperty("Rules", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)?.GetValue(null);
                                    
                                    if (callingRules != null) //Calculation not done from Scantling Dialog
                                    {
                                        callingRules.t_cor_n50_OK(plateAnalObj.GrossThickness, plateAnalObj.GrossThickness, corrFlgWdt_mm + corrProjWebWdt_mm, corrWebWdt_mm, corrFlgWdt_mm, plateAnalObj.CorrosionAddition, out netThicness_mm);
                                    }
                                    else //Scantling Dialog or calculation is done outside tsk file
                                    {
                                        // Without a calling rules object there is no way to get
                                        // the corrugated net thickness here, so the whole area
                                        // calculation is aborted rather than falling back to the
                                        // gross-minus-corrosion formula.
                                        throw new System.ApplicationException("Calling GetNetPlateAreas for CSRH vertically corrugated bulkhead can only be called from Task model.");
                                    }
                                }
                                else
                                {
                                    //Support older versions/user defined steel tables 
                                    netThicness_mm = plateAnalObj.GrossThickness - corrosionAdditionFraction * plateAnalObj.CorrosionAddition;
                                }
                                //Calculate net area of plate (area in yz-plane)
                                netArea += (netThicness_mm / 1000) * Math.Abs(strtPosList[i].z - endPosList[i].z);
                            }
                        }
                    }
                    
                    switch (n)
                    {
                        case 0: //Side Shell                      
                            _areaSideShellPlates = netArea;
                            break;
                        case 1: //innerhull                    
                            _areaInnerHullPlates = netArea;
                            break;
                        case 2: //long bhd                    
                            _areaLongBhdPlates = netArea;
                            break;
                    }
                }
                _plateAreasCalculated = true;
            }
            areaSideShellPlates = _areaSideShellPlates;
            areaInnerHullPlates = _areaInnerHullPlates;
            areaLongBhdPlates = _areaLongBhdPlates;
        }
        
        /// <summary>
        /// Calculates the corresponding gross area of side shell plates below and above inner deck, and gross area of longitudinal bhd,
        /// and corresponding z-position of point at highest upper end of longitudinal bhd for the ore carriers.
        /// </summary>
        /// <param name="areaSideShellPlates">Output side sheel area in m2.</param>
        /// <param name="areaLongBhdPlates">Output long bhd area in m2.</param>
        /// <param name="zMaxLongBhd">Output z-position in m.</param>
        public void GetGrossPlateAreasOreCarrier(out double areaSideShellPlates, out double areaLongBhdPlates, out double zMaxLongBhd)
        {
            // Gross areas and the top of the bulkhead are cached after the first call;
            // _zMaxLongBhdOreCarrier is only ever raised with Math.Max, so it starts from the
            // field's prior value.
            if (!_plateAreasCalculatedOreCarrier)
            {
                for (int n = 0; n < 2; n++) // Side Shell and long bhd
                {
                	bool ignoreStools = false;

                    List<int> subPath = new List<int>();
                    switch (n)
                    {
                        case 0: //Side Shell
                            subPath.Add((int)MEnumLevel1.StrSideSkin);
                            subPath.Add((int)MEnumLevel1.StrUpperSideTank);
                            subPath.Add((int)MEnumLevel1.StrSideSkinMainAbove);
                            break;
                        case 1: //long bhd
                            subPath.Add((int)MEnumLevel1.LONGBHD);
                            subPath.Add((int)MEnumLevel1.StrInnerBottomLong);
                            subPath.Add((int)MEnumLevel1.StrInnerSideTank);
                            subPath.Add((int)MEnumLevel1.StrInnerBottomGirder);
                            break;
                    }

                    List<MSegment> segList = new List<MSegment>();
                    crossSecCmd.GetCrossSectionSegmentsChain(_crossSection, subPath, ignoreStools, segList);
                    double grossArea = 0;

                    foreach (MSegment seg in segList)
                    {
                        List<MPlate> plateList = new List<MPlate>();
                        List<double> thkMeanList = new List<double>();
                        List<Vector> strtPosList = new List<Vector>();
                        List<Vector> endPosList = new List<Vector>();

                        FEMCommands_CrossSections.GetCrossSectionSegmentPlates(seg, plateList, thkMeanList, strtPosList, endPosList);
                        for (int i = 0; i < plateList.Count; ++i)
                        {
                            PrPlate plateAnalObj = plateList[i].GetAnalysisObject(MEnumAnalysisObjectType.PrescriptiveCalc) as PrPlate;
                            if (plateAnalObj != null)
                            {
                                double grossThicness_mm = 0;
                                grossThicness_mm = plateAnalObj.GrossThickness;
                                
                                //Calculate gross area of plate (area in yz-plane)
                                grossArea += (grossThicness_mm / 1000) * Math.Abs(strtPosList[i].z - endPosList[i].z);
                            }
                        }
                        if (n == 1)
                        {
                            // Segment points are in mm here, and the result is divided by 1000 on
                            // return to give metres.
                            _zMaxLongBhdOreCarrier = Math.Max(_zMaxLongBhdOreCarrier, Math.Max(seg.StartPoint.Z, seg.EndPoint.Z));
                        }
                    }

                    switch (n)
                    {
                        case 0: //Side Shell
                            _areaSideShellPlatesOreCarrier = grossArea;
                            break;
                        case 1: //long bhd
                            _areaLongBhdPlatesOreCarrier = grossArea;
                            break;
                    }
                }
                _plateAreasCalculatedOreCarrier = true;
            }
            areaSideShellPlates = _areaSideShellPlatesOreCarrier;
            areaLongBhdPlates = _areaLongBhdPlatesOreCarrier;
            zMaxLongBhd = _zMaxLongBhdOreCarrier / 1000;
        }

        /// <summary>
        /// Check if the given xPos is between fr0 aft and fr0 fwd.
        /// </summary>
        public bool IsInCargoRegion(double xPos)
        {
            return PcUtils.IsInCargoRegion(HullModelShip, xPos);
        }

        /// <summary>
        /// If the Prescriptive calc is done using a Preliminary configuration the user has the option to override settings from the MSR.
        /// Default is to read settings from MSR
        /// </summary>
        public bool IsHullExtendedAboveFreeboardDeck
        {
            get
            {
                // A positive overridden tier number takes priority over both the rule calculator
                // settings and the superstructure result.
                if (IsTierNumberOverridden && TierNumberOverridden > 0)
                { // Hull girder rule Tier number effective/strict enough so required scantling is equal or less than calculated required scantling
                    return true;
                }
                else if (_ruleCalculatorSettings != null && _ruleCalculatorSettings.UseRuleCalculatorSettings
                    && _ruleCalculatorSettings.IsHullExtendedAboveFreeboardDeck_IsOverridden)
                {
                    return _ruleCalculatorSettings.IsHullExtendedAboveFreeboardDeck_Overridden;
                }
                else
                {
                    // Without a positive Dll the hull is never treated as extended, and the
                    // superstructure is not calculated.
                    if (_hullModelShip.MainDimensions.Dll > 0)
                    { //Hull extended above freeboard deck is determined in calculation of superstructure
                        if (!_isSuperstructureCalculated)
                        {
                            this.CalculateSuperstructure();
                        }
                        return _hasSuperstruture;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }
    }
}
