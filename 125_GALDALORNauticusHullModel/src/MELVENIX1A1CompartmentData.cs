/*
 * Wraps one CSIS compartment row, and separately one compartment-load row, so that MELVENIX rule
 * code can read their attributes. Values are read through CompartmentsDSF and CompartmentLoadsDSF,
 * and most members return a neutral default (0, false or Cargo) when there is no row. The
 * geometric helpers combine several sources to answer questions about the tank's extent, the hatch
 * region and load heights: the compartment bounding box, the hatch dimensions and top, the
 * transverse extent from GeometryBase, and the cross-section segments. The constructor sets the
 * shared state in _ship, _csisComp and _isExternal once. Callers pass positions mostly in
 * millimetres, and the helpers divide by 1000 before comparing them with metre-based limits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection;
// MSegment positions are the cross-section enums, not the CSIS ones of the same name.
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Commands;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;
using Trigonometry = GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Class with information on ship compartments used in MELVENIX rules
    /// </summary>
    [RuleInterfaceVisible("MELVENIX1A1CompartmentData", "object", false, "MELVENIX 1A1 Compartment data")]
    public class MELVENIX1A1CompartmentData : CompartmentData
    {
        /// <summary>
        /// Leaves _ship and _csisComp unset. Members guarded by a null check on _csisComp return
        /// their defaults, but every member that reads _ship needs the three-argument constructor.
        /// </summary>
        public MELVENIX1A1CompartmentData() { }
        public MELVENIX1A1CompartmentData(Ship ship, CCompartment csisComp, bool isExternal) 
        {
            _ship = ship;

            _csisComp = csisComp;

            // A missing CSIS row also marks the compartment as external, so _isExternal is true
            // whenever _csisComp is null, whatever the caller passed.
            _isExternal = isExternal || _csisComp == null;
        }

        /// <summary>
        /// Compartment Name
        /// </summary>
        [RuleInterfaceVisible("CompartmentName", "string", false, "Compartment name")]
        public string CompartmentName
        {
            get
            {
                // The name is taken straight from the CSIS row through CompartmentsDSF, with no
                // default applied here.
                return CompartmentsDSF.GetCSISCompartmentName(_csisComp);
            }
        }

        /// <summary>
        /// Compartment E, S, IN, Void environment
        /// </summary>
        [RuleInterfaceVisible("CompartmentEnvironment", "CompartmentEnvironmentTypeEnum", false, "Compartment environment type")]
        public CompartmentEnvironmentTypeEnum CompartmentEnvironment
        {
            get
            {
                CompartmentEnvironmentTypeEnum env;

                // With no CSIS row, as for an external compartment or a default-constructed
                // object, the environment is reported as Cargo.
                if (_csisComp == null)
                {
                    env = CompartmentEnvironmentTypeEnum.Cargo;
                }
                else
                {
                    // The stored numeric code is cast directly, so it must be one of the
                    // CompartmentEnvironmentTypeEnum values.
                    env = (CompartmentEnvironmentTypeEnum)CompartmentsDSF.GetCSISCompartmentEnvironment(_csisComp);
                }

                return env;
            }
        }

        /// <summary>
        /// Compartment E, S, IN, Void environment
        /// </summary>
        [RuleInterfaceVisible("CompartmentEnvironmentAsString", "string", false, "Compartment environment text")]
        public string CompartmentEnvironmentAsString
        {
            get
            {
                // Follows CompartmentEnvironment, so a compartment with no row yields the short
                // text of Cargo.
                return EnumFacade<CompartmentEnvironmentTypeEnum>.GetShortText(CompartmentEnvironment);
            }
        }


        /// <summary>
        /// Fraction of non-corrosive environment on the calculated fatigue life
        /// </summary>
        [RuleInterfaceVisible("FractionOfNonCorrosiveEnvironment", "double", false, "Fraction of non-corrosive environment on the calculated fatigue life")]
        public double FractionOfNonCorrosiveEnvironment
        {
            get
            {
                // CompartmentEnvironment falls back to Cargo for a missing row, but this property
                // returns 0 here rather than the Cargo value of 1.0 given below.
                if (_csisComp == null)
                {
                    return 0;
                }

                double fract = 0;

                // Cargo counts as fully non-corrosive (1.0) and Ballast as fully corrosive (0.0).
                // Void takes the fraction stored on the row, and any other environment value
                // leaves fract at 0.
                switch ((CompartmentEnvironmentTypeEnum)CompartmentsDSF.GetCSISCompartmentEnvironment(_csisComp))
                {
                    case CompartmentEnvironmentTypeEnum.Cargo:
                        fract = 1.0;
                        break;

                    case CompartmentEnvironmentTypeEnum.Ballast:
                        fract = 0.0;
                        break;

                    case CompartmentEnvironmentTypeEnum.Void:
                        fract = CompartmentsDSF.GetCSISCompartmentFractionOfNonCorrosiveEnvironment(_csisComp);
                        break;
                }

                return fract;
            }
        }


        /// <summary>
        /// Coating protection period from new build based on yards standard
        /// </summary>
        [RuleInterfaceVisible("CoatingProtectionPeriodNewbuild", "double", false, "Effective coating protection period from newbuild [years]")]
        public double CoatingProtectionPeriodNewbuild
        {
            get
            {
                if (_csisComp == null)
                {
                    return 0;
                }

                double years = 0;

                // The stored integer code is cast to the protection-period type, which selects the
                // number of years in the switch below.
                CompartmentProtectionPeriodTypeEnum protPeriodType = (CompartmentProtectionPeriodTypeEnum)CompartmentsDSF.GetCSISCompartmentCoatingProtectionPeriodTypeNewbuild(_csisComp);

                switch (protPeriodType)
                {
                    case CompartmentProtectionPeriodTypeEnum.None:
                        years = 0;
                        break;

                    // The design case is the ship's fatigue design life minus 5 years, so a design
                    // life of 25 gives 20. If the ship is missing or its design life is null,
                    // design stays 0 and the result is -5.
                    case CompartmentProtectionPeriodTypeEnum.DesignPrimarilyConsidered:
                        double design = 0;

                        if (_ship != null && !_ship.CsisShip.ShipData.CVesselShipDataAttr.IsmFatDesignlifeNull())
                        {
                            design = _ship.CsisShip.ShipData.CVesselShipDataAttr.mFatDesignlife;
                        }

                        years = design - 5;
                        break;

                    // Short, Medium and Long map to the fixed periods of 15, 25 and 35 years.
                    case CompartmentProtectionPeriodTypeEnum.Short:
                        years = 15;
                        break;

                    case CompartmentProtectionPeriodTypeEnum.Medium:
                        years = 25;
                        break;

                    case CompartmentProtectionPeriodTypeEnum.Long:
                        years = 35;
                        break;

                    case CompartmentProtectionPeriodTypeEnum.UserSpecified:
                        // The user-specified period is returned exactly as stored on the row.
                        years = CompartmentsDSF.GetCSISCompartmentUserSpecifiedCoatingProtectionPeriodNewbuild(_csisComp);
                        break;
                }

                return years;
            }
        }


        /// <summary>
        /// Coating protection period from conversion based on yards standard
        /// </summary>
        [RuleInterfaceVisible("CoatingProtectionPeriodConversion", "double", false, "Effective coating protection period from conversion [years]")]
        public double CoatingProtectionPeriodConversion
        {
            get
            {
                if (_csisComp == null)
                {
                    return 0;
                }

                double years = 0;

                // Uses the same mapping as CoatingProtectionPeriodNewbuild, but both the type code
                // and the user-specified value come from the conversion attributes.
                CompartmentProtectionPeriodTypeEnum protPeriodType = (CompartmentProtectionPeriodTypeEnum)CompartmentsDSF.GetCSISCompartmentCoatingProtectionPeriodTypeConversion(_csisComp);

                switch (protPeriodType)
                {
                    case CompartmentProtectionPeriodTypeEnum.None:
                        years = 0;
                        break;

                    case CompartmentProtectionPeriodTypeEnum.DesignPrimarilyConsidered:
                        double design = 0;

                        if (_ship != null && !_ship.CsisShip.ShipData.CVesselShipDataAttr.IsmFatDesignlifeNull())
                        {
                            design = _ship.CsisShip.ShipData.CVesselShipDataAttr.mFatDesignlife;
                        }

                        years = design - 5;
                        break;

                    case CompartmentProtectionPeriodTypeEnum.Short:
                        years = 15;
                        break;

                    case CompartmentProtectionPeriodTypeEnum.Medium:
                        years = 25;
                        break;

                    case CompartmentProtectionPeriodTypeEnum.Long:
                        years = 35;
                        break;

                    case CompartmentProtectionPeriodTypeEnum.UserSpecified:
                        years = CompartmentsDSF.GetCSISCompartmentUserSpecifiedCoatingProtectionPeriodConversion(_csisComp);
                        break;
                }

                return years;
            }
        }


        /// <summary>
        /// Is compartment recoated at conversion
        /// </summary>
        [RuleInterfaceVisible("RecoatedAtConversion", "bool", false, "Compartment was recoated at conversion")]
        public bool RecoatedAtConversion
        {
            get
            {
                if (_csisComp == null)
                {
                    return false;
                }
                // With no row the compartment counts as not recoated, so
                // RecoatedAtConversionAsString then gives "No".
                return CompartmentsDSF.GetCSISCompartmentRecoatedAtConversion(_csisComp);
            }
        }

        /// <summary>
        /// Compartment was recoated at conversion in string
        /// </summary>
        [RuleInterfaceVisible("RecoatedAtConversionAsString", "string", false, "Yes if Recoated At Conversion")]
        public string RecoatedAtConversionAsString
        {
            get
            {
                // The text always follows RecoatedAtConversion: "Yes" when true, otherwise "No".
                return RecoatedAtConversion ? "Yes" : "No";
            }

            // The empty setter accepts and discards any value assigned to the property.
            set
            {
            }
        }

        /// <summary>
        /// Is compartment fully coated
        /// </summary>
        public bool FullyCoated
        {
            get
            {
                // Fully coated when the integer Tillaeg attribute of the row is greater than zero.
                // A value of 0 or below counts as not fully coated.
                return CompartmentsDSF.GetLong(_csisComp, AttrComp.Tillaeg) > 0;
            }
        }

        /// <summary>
        /// Is compartment fully coated
        /// </summary>
        public string FullyCoatedAsString
        {
            get
            {
                return FullyCoated ? "Yes" : "No";
            }
        }

        /// <summary>
        /// Is Cargo Hold With Water Ballast
        /// </summary>
        [RuleInterfaceVisible("IsCargoHoldWithWaterBallastLoad", "bool", false, "IsCargoHoldWithWaterBallastLoad")]
        public bool IsCargoHoldWithWaterBallastLoad
        {
            get
            {
                // Only cargo holds can qualify. The hold numbers assigned as seagoing ballast
                // holds are collected again from the CSIS ship on every call, so _ship must be
                // set.
                if (Type == CSRCompartmentTypeEnum.CargoHold)
                {
                    List<int> AssignedBallastHolds = new List<int>();
                    UtilityMethods.GetHoldsAssignedAsBallastHoldsSeagoing(_ship.CsisShip, AssignedBallastHolds);
                    // The compartment matches when its hold number appears in that list.
                    int currentCompHoldNo = CompartmentsDSF.GetCSISCompartmentHoldNo(CsisComp);

                    if (AssignedBallastHolds.Contains(currentCompHoldNo))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Top of tank
        /// </summary>
        [RuleInterfaceVisible("TopOfTank", "double", false, "Top of tank [m]")]
        public double TopOfTank
        {
            get
            {
                // With no row the top is 0.
                if (_csisComp == null)
                {
                    return 0;
                }

                double zmax = 0;

                double xmin = 0, ymin = 0, zmin = 0, xmax = 0, ymax = 0;

                // Of the bounding box, only zmax is used here. The other extents are filled in
                // only to satisfy the call.
                CompartmentsDSF.GetCSISCompartmentBoundingBox(_csisComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);

                if (Type == CSRCompartmentTypeEnum.CargoHold ||
                    Type == CSRCompartmentTypeEnum.BunkerHold)
                {
                    // Only adjust for holds

                    zmax = Math.Max(zmax, CompartmentsDSF.GetCSISCompartmentTopOfHatch(_csisComp));
                }

                return zmax;
            }
        }

        /// <summary>
        /// Maximum compartment height.
        /// maximum distance from the tank inner
        /// bottom shell/deck boundary between the points of maximum
        /// distance between the inner hull /decks and
        /// inner bottom shell/deck in the longitudinal extremities of the tank
        /// </summary>
        [RuleInterfaceVisible("MaximumTankHeight", "double", false, "Maximum tank height (h_max)")]
        public double MaximumTankHeight
        {
            get
            {
                // External compartments and compartments without a row have no measurable height
                // and return 0.
                if (IsExternal)
                {
                    return 0;
                }

                if (CsisComp == null)
                {
                    return 0;
                }

                double xmin = 0, ymin = 0, zmin = 0, xmax = 0, ymax = 0, zmax = 0;

                CompartmentsDSF.GetCSISCompartmentBoundingBox(CsisComp,
                    ref xmin, ref ymin, ref zmin,
                    ref xmax, ref ymax, ref zmax);

                // The height is the vertical extent of the bounding box, floored at 0. With zmin
                // 1.8 and zmax 19.3, the result is 17.5.
                return Math.Max(zmax - zmin, 0);
            }
        }

        /// <summary>
        /// Distance between washing bulkhead and tank side / side limit
        /// </summary>
        public double GetMinimumDistanceToWashBhdOrTankSide(double x, double y, double z)
        {
            // External compartments and compartments without a row give a distance of 0.
            if (IsExternal)
            {
                return 0;
            }

            if (_csisComp == null)
            {
                return 0;
            }

            // ctl stays 0 when the transverse extent cannot be found at (x, z).
            double ctl = 0;

            var geoBase = new GeometryBase();
            // GeometryBase needs both the cross-section component and the CSIS ship before it can
            // answer extent queries, so _ship must be set.
            geoBase.CsComponent = _ship.CrossSectionComponent;

            geoBase.Ship = _ship.CsisShip;

            double yMinInCompartment;
            double yMaxInCompartment;

            // x and z are metres here and are converted to millimetres for the query. The returned
            // extent is in millimetres, hence the divisions by 1000 that follow.
            if (geoBase.GetCompartmentTransverseExtent(_csisComp, x * 1000, z * 1000, out yMinInCompartment,
                out yMaxInCompartment))
            {
                // Starts from the distance to the nearer tank side. For y = 3.0 and an extent of
                // 500 to 8000 mm, this is min(2.5, 5.0) = 2.5.
                ctl = Math.Min(Math.Abs(y - yMinInCompartment / 1000), Math.Abs(y - yMaxInCompartment / 1000));

                // Inner segments are searched only when the point is more than 0.01 from a side. A
                // point effectively on a side keeps that small distance.
                if (ctl > 0.01)
                {
                    string fromFrame = "";
                    string toFrame = "";

                    // The frame is found from x in millimetres, and the cross-section of the frame
                    // at or before that position is used.
                    if (_ship.CsisShip.FrameTable.GetFrameNoAtPos(x * 1000, out fromFrame, out toFrame))
                    {
                        var cs = _ship.CrossSections.GetCrossectionAtPos(fromFrame);

                        if (cs != null)
                        {
                            var segmList = new List<MSegment>();

                            // Passing Undefined for both levels requests the segments without
                            // filtering them by the cross-section position enums.
                            CrossSectionUtils.GetCrossSectionSegments(cs, MEnumLevel1.Undefined, MEnumLevel2.Undefined,
                                segmList);

                            foreach (var segm in segmList)
                            {
                                // Horizontal segments are skipped, because only segments that
                                // cross level z give a single y position to measure to.
                                if (segm.IsHorizontal)
                                {
                                    continue;
                                }

                                var zp = CrossSectionUtils.GetCrossSectionSegmentIntersectionZ(segm, z);

                                if (zp != null)
                                {
                                    // Only crossings strictly inside the compartment's transverse
                                    // extent can shorten the distance. A wash bulkhead at y = 1.2
                                    // with the point at y = 3.0 reduces 2.5 to 1.8.
                                    if (yMinInCompartment / 1000 < zp.Y && zp.Y < yMaxInCompartment / 1000)
                                    {
                                        ctl = Math.Min(ctl, Math.Abs(y - zp.Y));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return ctl;
        }

        /// <summary>
        /// Calc Hc for stiffener endpoint in compartment.
        /// Part of chapter 7,
        /// section 2 and 3 in MELVENIX rules for hull structural assessment for existing ships, january 2018.
        /// </summary>
        public void GetHc(double x, double y, double z, double deckCornerZ, bool isTransverseBulkhead, out double hc)
        {
            // z arrives in millimetres. Under or near the hatch opening, the height runs straight
            // to the hatch top, so a hatch top of 22.0 and z = 15000 give 7.0. This value is not
            // floored at 0, whereas the fallback below takes the smaller of the deck corner and
            // the hatch top, floored at 0.
            if (IsPointBelowOrCloseToHatchOpening(x, y, z, isTransverseBulkhead))
            {
                hc = TopOfHatch - (z / 1000);
                return;
            }

            // The local load height (Hc) is calculated as the smaller of: 
            // (i) the height from the lower end of the considered web frame to the top of the cargo hold / rule length 
            // (ii) the height from the lower end of the considered web frame to the uppermost point of the hold boundary, given by the three-dimensional vector g.

            hc = Math.Max(Math.Min(deckCornerZ, TopOfHatch) - (z / 1000), 0);
        }

        /// <summary>
        /// Get WL Height when damaged/flooded
        /// </summary>
        public double WLHeightDamagedCondition
        {
            get
            {
                // Read directly from the row, with no null guard or default.
                return CompartmentsDSF.GetCSISCompartmentWLHeightDamagedCondition(_csisComp);
            }
        }

        /// <summary>
        /// Get Is Restricted Filling Height
        /// </summary>
        public bool RestrictedFillingHeight
        {
            get
            {
                // Read directly from the row, with no null guard or default.
                return CompartmentsDSF.GetCSISCompartmentRestrictedFillingHeight(_csisComp);
            }
        }

        /// <summary>
        /// Is Restricted Filling Height in string
        /// </summary>
        public string RestrictedFillingHeightAsString
        {
            get
            {
                return RestrictedFillingHeight ? "Yes" : "No";
            }
        }


        /// <summary>
        /// Stowage height of dry cargo 
        /// </summary>
        public double StowageHeightOfDryCargo
        {
            get
            {
                // MinZ is divided by 1000, whereas TopOfHatch is used as it is. A hatch top of
                // 22.0 and a MinZ of 1500 give 20.5. The absolute value keeps the result positive
                // even if the hatch top lies below the floor.
                return Math.Abs((TopOfHatch - (MinZ / 1000)));
            }
        }

        /// <summary>
        /// Find largest athwartship distance from load point, to most distant tank top corner
        /// 
        /// Check both right and left side (-rollAngle)
        /// </summary>
        /// <param name="loadPointY">Y position of the load point in the compartment [mm]</param>
        /// <param name="rollAngleRad">The rollAngle in radians</param>
        /// <returns>distBS</returns>
        public double FindLargestAthwartshipDistanceFromLoadPointToMostDistantTankTopCorner(double loadPointY, double rollAngleRad)
        {
            // The angle is converted to degrees before it is passed to the rotation helper, which
            // is called once with each sign to cover both heeling directions.
            double rollAngle = rollAngleRad * 180 / Math.PI;

            Trigonometry.Vector pMax = GetHighestPointRotatedXaxis(rollAngle);    //topmost point P in rotated roll diagram
            Trigonometry.Vector pMin = GetHighestPointRotatedXaxis(-rollAngle);    //topmost point R in rotated roll diagram

            // The larger transverse gap from the load point (converted from mm) to either rotated
            // top point is used. With pMax.y 8.0, pMin.y -8.0 and a load point of 2000 mm, the
            // gaps are 6 and 10, so the result is 10.
            return Math.Max(Math.Abs(pMax.y - loadPointY / 1000), Math.Abs(pMin.y - loadPointY / 1000));
        }

        /// <summary>
        /// Find largest longitudinal distance from load point, to most distant tank top corner
        /// 
        /// Check both fwd and aft side (-pitchAngle)
        /// </summary>
        /// <param name="loadPointX">X position of the load point in the compartment [mm]</param>
        /// <param name="pitchAngleRad">The pitchAngle in radians</param>
        /// <returns>distLS</returns>
        public double FindLargestLongitudinalDistanceFromLoadPointToMostDistantTankTopCorner(double loadPointX, double pitchAngleRad)
        {
            // Mirrors the roll case for pitch, calling the Y-axis rotation helper with the angle
            // in degrees in both directions.
            double pitchAngle = pitchAngleRad * 180 / Math.PI;

            Trigonometry.Vector pMax = GetHighestPointRotatedYaxis(pitchAngle);    //topmost point P in rotated pitch diagram
            Trigonometry.Vector pMin = GetHighestPointRotatedYaxis(-pitchAngle);    //topmost point R in rotated pitch diagram

            // As in the roll case, loadPointX is given in millimetres and converted to match the
            // metre result of the helper.
            return Math.Max(Math.Abs(pMax.x - loadPointX / 1000), Math.Abs(pMin.x - loadPointX / 1000));
        }


        /// <summary>
        /// Check if the position is less than a half span length from the TBHD
        /// </summary>
        [RuleInterfaceVisible("PositionIsLessThanHalfSpanFromTBHD", "bool", false, "Check if the position is less than a half span length from the TBHD")]
        public bool PositionIsLessThanHalfSpanFromTBHD(MStiffener stiffener, double XPos, out bool TBHDisFwdOfXPos)
        {
            // The out flag defaults to false, so callers get a defined value even when there is no
            // row.
            TBHDisFwdOfXPos = false;

            if (_csisComp == null)
            {
                return false;
            }
            double xmin = 0, ymin = 0, zmin = 0, xmax = 0, ymax = 0, zmax = 0;

            CompartmentsDSF.GetCSISCompartmentBoundingBox(_csisComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);

            // XPos is in millimetres, and the bounding box x limits are scaled by 1000 to match.
            double HalfStiffenerWebDist = stiffener.WebDist / 2;

            // The xmax end is tested first and is reported as the bulkhead forward of XPos. If
            // both ends are within half the web distance, xmax wins. With xmax 45.0, XPos 44700
            // and WebDist 800, the gap is 300 < 400, so the result is true.
            if ((Math.Abs(XPos - (xmax * 1000)) < HalfStiffenerWebDist))
            {
                TBHDisFwdOfXPos = true;
                return true;

            }
            else if(Math.Abs(XPos - (xmin * 1000)) < HalfStiffenerWebDist)
            {
                TBHDisFwdOfXPos = false;
                return true;
            }

            return false;
        }


        /// <summary>
        /// Breadth is the port-side limit minus the starboard-side limit at height z, taken from
        /// the GeometryBase extent overload that uses only z. ys and yp start at 0, so they hold
        /// whatever that call leaves in them. _ship must be set.
        /// </summary>
        public void GetTankBreadthAtZ(double z, out double tb)
        {
            // Calc tank breadth at z

            var geoBase = new GeometryBase();
            geoBase.CsComponent = _ship.CrossSectionComponent;
            geoBase.Ship = _ship.CsisShip;

            double ys = 0;
            double yp = 0;

            geoBase.GetCompartmentTransverseExtent(_csisComp, z, ref ys, ref yp);

            tb = yp - ys;
        }

		/// <summary>
		/// The bounding-box sides are passed by ref as starting values, so they are the result
		/// whenever the extent call leaves them unchanged. z goes to the call unconverted.
		/// </summary>
		public void GetTankSidesAtZ(double z, out double ymin, out double ymax)
		{
            ymin = MinY;
            ymax = MaxY;
			var geoBase = new GeometryBase();
            geoBase.CsComponent = _ship.CrossSectionComponent;
            geoBase.Ship = _ship.CsisShip;

            geoBase.GetCompartmentTransverseExtent(_csisComp, z, ref ymin, ref ymax);
		}

        public bool IsPointBelowDryCargoHatchOpening(double x, double y)
        {
            // Only cargo and bunker holds have a dry-cargo hatch. Any other type returns false.
            if (Type != CSRCompartmentTypeEnum.CargoHold && Type != CSRCompartmentTypeEnum.BunkerHold)
            {
                return false;
            }

            // Entire bottom is open
            if (LengthOfHatch <= 0 || BreadthOfHatch <= 0)
            {
                // A hatch length or breadth of zero or less is treated as an opening over the
                // whole bottom, so every point qualifies.
                return true;
            }

            // The point is converted from millimetres before it is compared with the hatch
            // rectangle.
            x /= 1000;
            y /= 1000;

            // The hatch is centred lengthwise on the midpoint of MinX and MaxX. With MinX 30, MaxX
            // 50 and a hatch length of 14, the hatch spans 33 to 47.
            double minX = ((MinX + MaxX) / 2) - LengthOfHatch / 2;
            double maxX = ((MinX + MaxX) / 2) + LengthOfHatch / 2;

            // Transversely, the hatch is taken as centred on the centreline, spanning ±half its
            // breadth.
            double minY = -BreadthOfHatch / 2;
            double maxY = BreadthOfHatch / 2;

            if (x >= minX && x <= maxX && y >= minY && y <= maxY)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check if the position (X position) is between the bounding box x min and x max,
        /// or the relative red line which goes away from the opening with an angle of 10 degrees
        /// </summary>
        /// <param name="x">position x [mm]</param>
        /// <param name="y">position y [mm]</param>
        /// <param name="z">position z [mm]</param>
        /// <param name="isTransverseBulkhead">If the questioned component is at a transverse bulkhead</param>
        /// <returns>isBelowHatch</returns>
        public bool IsPointBelowOrCloseToHatchOpening(double x, double y, double z, bool isTransverseBulkhead)
        {
            // All three coordinates arrive in millimetres and are compared in metres.
            x /= 1000;
            y /= 1000;
            z /= 1000;

            // At a transverse bulkhead only the longitudinal band is tested. Everywhere else only
            // the transverse band is tested, so the other coordinate is ignored.
            if (isTransverseBulkhead)
            {
                // The band is the hatch half-length widened by 0.176327 for each metre below the
                // hatch top. With a midpoint of 40, a length of 14, a hatch top of 22 and z = 12,
                // the band is 40 ± 8.763. Above the hatch top the widening turns negative and
                // narrows the band.
                double minXLimit = ((MinX + MaxX) / 2) - ((LengthOfHatch / 2) + (0.176327 * (TopOfHatch - z)));
                double maxXLimit = ((MinX + MaxX) / 2) + ((LengthOfHatch / 2) + (0.176327 * (TopOfHatch - z)));

                if (x >= minXLimit && x <= maxXLimit)
                {
                    return true;
                }
            }
            else
            {
                // The same widening is applied transversely about the centreline, to the hatch
                // half-breadth.
                double minYLimit = -((BreadthOfHatch / 2) + (0.176327 * (TopOfHatch - z)));
                double maxYLimit = (BreadthOfHatch / 2) + (0.176327 * (TopOfHatch - z));

                if (y >= minYLimit && y <= maxYLimit)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Foremost forward cargo hold
        /// </summary>
        public bool IsForemostCargoHold
        {
            get
            {
                // External compartments and compartments without a row are never foremost.
                if (IsExternal)
                {
                    return false;
                }

                if (_csisComp == null)
                {
                    return false;
                }

                // Any hold number of 1 or less counts as foremost. The compartment's type is not
                // checked here.
                if (CompartmentsDSF.GetCSISCompartmentHoldNo(_csisComp) <= 1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Aftmost cargo hold
        /// </summary>
		public bool IsAftmostCargoHold
        {
            get
            {
                if (IsExternal)
                {
                    return false;
                }

                if (_csisComp == null)
                {
                    return false;
                }

                // Find aftmost cargo hold
                int aftmostHoldNo = 0;
                // Scans every compartment row of the ship for the highest hold number among cargo
                // and bunker holds.
                foreach (CCompartment csisComp in _ship.CsisShip.CompAndLoads.DataSet.CCompartmentTable.Rows)
                {
                    if (csisComp == null)
                    {
                        continue;
                    }

                    // Deleted and detached rows are skipped, since a deleted DataRow's current
                    // values cannot be read.
                    if (csisComp.RowState == DataRowState.Deleted || csisComp.RowState == DataRowState.Detached)
                    {
                        continue;
                    }

                    if (CompartmentsDSF.GetCSISCompartmentCSRType(csisComp) == (int)CSRCompartmentTypeEnum.CargoHold || CompartmentsDSF.GetCSISCompartmentCSRType(csisComp) == (int)CSRCompartmentTypeEnum.BunkerHold)
                    {
                        aftmostHoldNo = Math.Max(aftmostHoldNo, CompartmentsDSF.GetCSISCompartmentHoldNo(csisComp));
                    }
                }

                // A hold numbered below the highest hold number is not aftmost. If no holds were
                // found, aftmostHoldNo stays 0 and any non-negative number passes.
                if (CompartmentsDSF.GetCSISCompartmentHoldNo(_csisComp) < aftmostHoldNo)
                {
                    return false;
                }

                // Additionally, the x-midpoint of the box divided by 1000 must lie below 0.3 L.
                // For L = 200, the midpoint must be under 60.
                return (((MinX + MaxX) / 2) / 1000) < (0.3 * _ship.MainDimensions.L);
            }
        }

        /// <summary>
        /// Is this compartment a double side or double bottom ballast tank?
        /// </summary>
        public bool IsDoubleSideOrDoubleBottomBallastTank
        {
            get
            {
                if (IsExternal)
                {
                    return false;
                }

                if (_csisComp == null)
                {
                    return false;
                }

                // Only ballast water tanks are considered. Their position class is then derived
                // from the 3D model.
                if (Type != CSRCompartmentTypeEnum.BallastWaterTank)
                {
                    return false;
                }

                var comp3DInner = Compartment3D;

                // Without a 3D compartment the class cannot be derived, so the answer is false.
                if (comp3DInner == null)
                {
                    return false;
                }

                int comptypePortSB = 0;
                int comptypeSB = 0;

                // The type is derived from the panel references, with the container-carrier flag
                // passed through. Only the SB output is examined below.
                comp3DInner.GetCompartmentTypeFromPanelRefs(ref comptypePortSB, ref comptypeSB, _ship.ApplicableRules.IsContainerCarrier);

                // Fore and aft peaks count together with double bottom and double side tanks.
                return comptypeSB == (int)CSRCompartmentTypeEnum.ForePeak || comptypeSB == (int)CSRCompartmentTypeEnum.AftPeak || comptypeSB == (int)CSRCompartmentTypeEnum.DoubleBottom || comptypeSB == (int)CSRCompartmentTypeEnum.DoubleSide;
            }
        }

        /// <summary>
        /// Contents as string
        /// </summary>
        public string ContentsAsString
        {
            get
            {
                // Each content flag that is set adds its abbreviation in a fixed order. Water
                // ballast and bulk give "WB / Bulk", and no flags give an empty string.
                var types = new List<string>();

                if (CompartmentsDSF.GetCSISCompartmentWaterBallast(_csisComp))
                {
                    types.Add("WB");
                }

                if (CompartmentsDSF.GetCSISCompartmentOilCargo(_csisComp))
                {
                    types.Add("Oil");
                }

                if (CompartmentsDSF.GetCSISCompartmentLiquidCargo(_csisComp))
                {
                    types.Add("Liq");
                }

                if (CompartmentsDSF.GetCSISCompartmentHeavyLiquidCargo(_csisComp))
                {
                    types.Add("Hliq");
                }

                if (CompartmentsDSF.GetCSISCompartmentBulkCargo(_csisComp))
                {
                    types.Add("Bulk");
                }

                return string.Join(" / ", types);
            }
        }
    }


    /// <summary>
    /// List of complex objects
    /// </summary>
    public class ListMELVENIX1A1CompartmentData : List<MELVENIX1A1CompartmentData>
    {
        public ListMELVENIX1A1CompartmentData() { }
    }

    public class MELVENIX1A1CompartmentLoadFatigue : CompartmentLoad
    {
        /// <summary>
        /// Leaves _ship unset, so only members that do not need the ship can be used.
        /// </summary>
        public MELVENIX1A1CompartmentLoadFatigue(CCompLoad compartmentLoad)
        {
            _compartmentLoad = compartmentLoad;
        }

        public MELVENIX1A1CompartmentLoadFatigue(CCompLoad compartmentLoad, Ship ship)
        {
            _compartmentLoad = compartmentLoad;
            _ship = ship;
        }

        public double FreeSurfaceCentreX
        {
            get
            {
                // With no load row, the free-surface centre is reported as 0.
                if (_compartmentLoad == null)
                {
                    return 0;
                }

                return CompartmentLoadsDSF.GetCSISCompartmentLoadFreeSurfaceCentreX(_compartmentLoad);
            }
        }

        public double FreeSurfaceCentreY
        {
            get
            {
                // With no load row, the free-surface centre is reported as 0.
                if (_compartmentLoad == null)
                {
                    return 0;
                }

                return CompartmentLoadsDSF.GetCSISCompartmentLoadFreeSurfaceCentreY(_compartmentLoad);
            }
        }

        public bool SameCompartmentReference(MELVENIX1A1CompartmentLoadFatigue compLoad)
        {
            if (compLoad == null)
            {
                return false;
            }

            // References must be equal and not empty, so two loads that both have an empty
            // reference do not match.
            return CompartmentReference == compLoad.CompartmentReference && CompartmentReference != "";
        }

        public bool SameCompartment(MELVENIX1A1CompartmentLoadFatigue compLoad, MStiffener stiffener)
        {
            if (compLoad == null)
            {
                return false;
            }

            //This will find compartments like PS/SB bulk holds
            if (SameCompartmentReference(compLoad))
            {
                var segm = stiffener.getSegment();
                var panel = stiffener.Panel;

                // On a symmetric section, a stiffener on a centreline segment that is neither a
                // free-end segment nor cut out is rejected when this load's centre of gravity lies
                // off the centreline by more than the tolerance.
                if (panel.CrossSection.IsSymmetric && segm.IsOnCL && Math.Abs(CentreOfGravityY) > MConst.TOLERANCE &&
                    !segm.IsFreeEndSegm() && !panel.CutOutOnSegment(segm))
                {
                    return false;
                }

                // Otherwise a shared reference is enough to treat both loads as the same
                // compartment.
                return true;
            }

            return false;
        }
    }

    public class MELVENIX1A1CompartmentLoadPrescriptive : CompartmentLoad
    {
        public MELVENIX1A1CompartmentLoadPrescriptive(CCompLoad compartmentLoad)
        {
            _compartmentLoad = compartmentLoad;
        }

        public MELVENIX1A1CompartmentLoadPrescriptive(CCompLoad compartmentLoad, Ship ship)
        {
            _compartmentLoad = compartmentLoad;
            _ship = ship;
        }

        /// <summary>
        /// Applies the same non-empty reference match, but takes a fatigue load as its argument.
        /// </summary>
        public bool SameCompartmentReference(MELVENIX1A1CompartmentLoadFatigue compLoad)
        {
            if (compLoad == null)
            {
                return false;
            }

            return CompartmentReference == compLoad.CompartmentReference && CompartmentReference != "";
        }

        public double RollRadiusOfGyration
        {
            get
            {
                // Plain reads from the load row follow. None of them checks for a missing row.
                return CompartmentLoadsDSF.GetCSISCompartmentLoadRollRadiusOfGyration(_compartmentLoad);
            }
        }
        public double PeriodOfRoll
        {
            get
            {
                return CompartmentLoadsDSF.GetCSISCompartmentLoadPeriodOfRoll(_compartmentLoad);
            }
        }

        public double MetacentricHeight
        {
            get
            {
                return CompartmentLoadsDSF.GetCSISCompartmentLoadMetacentricHeight(_compartmentLoad);
            }
        }

        public double DBStressBottom
        {
            get
            {
                return CompartmentLoadsDSF.GetCSISCompartmentLoadDblBottomStressBottom(_compartmentLoad);
            }
        }

        public double DBStressInnerBottom
        {
            get
            {
                return CompartmentLoadsDSF.GetCSISCompartmentLoadDblBottomStressInner(_compartmentLoad);
            }
        }

        public double Permeability
        {
            get
            {
                // Permeability is read through the generic GetDouble with its attribute key.
                return CompartmentLoadsDSF.GetDouble(_compartmentLoad, AttrCompLoad.IDAD_COMPLOAD_PERMEABILITY);
            }
        }

        public double StillWaterBendingMoment
        {
            get
            {
                // This value is taken from the MinimumValue attribute of the load row.
                return CompartmentLoadsDSF.GetDouble(_compartmentLoad, AttrCompLoad.MinimumValue);
            }
        }
    }

    /// <summary>
    /// List of complex objects
    /// </summary>
    public class ListMELVENIX1A1CompartmentLoadPrescriptive : List<MELVENIX1A1CompartmentLoadPrescriptive>
    {
        public ListMELVENIX1A1CompartmentLoadPrescriptive() { }
    }
}
