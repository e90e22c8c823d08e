/*
 * Wraps a CSIS compartment record for a ship and exposes its rule attributes, most of them read
 * through CompartmentsDSF and falling back to 0, false or Undefined when the compartment is
 * external or has no CSIS record. Some attributes are derived here instead. Sloshing filling
 * height and tank height come from the compartment bounding box. The vessel area is classified
 * once from the positions of forepeak tanks and passage compartments, then cached. The
 * ballast-hold check scans loading conditions before falling back to the ship's seagoing
 * ballast-hold list. ReferencePoint, the stringer-area search and the heel-point strings combine
 * geometry from the ship with the CSIS data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    // --------------------
    #region Class: RUNAVCompartmentData

    /// <summary>
    /// Implementation of CSR compartment:
    /// - GALDALOR:CSR-Hull:3.2: CSR-H, 2015
    /// </summary>
    public class RUNAVCompartmentData : CompartmentData
    {

        #region Parameters

        /// <summary>
        /// Cache for VesselArea: null until the first read, after which the classification is
        /// reused for the life of this object.
        /// </summary>
        private VesselAreaEnum? _vesselAreaEnum;

        #endregion Parameters

        #region Constructor and Destructor methods
        /// <summary>
        /// Constructor
        /// </summary>
        public RUNAVCompartmentData()
        {
            // A compartment built this way has no ship and no CSIS record, yet is not marked
            // external.
            _ship = null;
            CsisComp = null;
            _isExternal = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ship"></param>
        /// <param name="csisComp"></param>
        /// <param name="isExternal"></param>
        public RUNAVCompartmentData(Ship ship
                                    , CCompartment csisComp
                                    , bool isExternal
            )
        {
            _ship = ship;
            CsisComp = csisComp;
            // A missing CSIS compartment forces the external flag, so a compartment without CSIS
            // data counts as external.
            _isExternal = (isExternal || (CsisComp == null));
        }
        #endregion Constructor and Destructor methods

        // --------------------
        #region Interface: IRule

        /// <summary>
        /// Attribute: Is the compartment a Cargo Hold which is intended to be ballasted with water ballast in any Loading Condition?
        /// </summary>
        [RuleInterfaceVisible("IsCargoHoldWithWaterBallastLoad", "bool", false, "IsCargoHoldWithWaterBallastLoad")]
        public bool IsCargoHoldWithWaterBallastLoad(string analysisType)
        {
            // Only cargo holds can qualify; every other compartment type returns false without
            // looking at loads.
            if (this.Type == CSRCompartmentTypeEnum.CargoHold)
            {
                // The analysis type selects which set of loading conditions is scanned; any string
                // other than "fatigue" or "prescriptive" skips the scan and goes straight to the
                // ballast-hold list below.
                if (analysisType == "fatigue")
                {
                    // A fresh fatigue load set is built from the ship on every call.
                    CSRHFatigueLoads cSRHFatigueLoads = new CSRHFatigueLoads(_ship);
                    foreach (CSRHLoadingCondition loadCondition in cSRHFatigueLoads.LoadingConditions)
                    {
                        // A null result means this hold has no load in that condition; the first
                        // condition that loads it with water ballast (WB) ends the search with
                        // true.
                        CSRHCompartmentLoadFatigue cSRHCompartmentLoadFatigue = loadCondition.CompartmentLoad(CsisComp, false);

                        if (cSRHCompartmentLoadFatigue != null && cSRHCompartmentLoadFatigue.LoadType == CompLoadTypeEnum.WB)
                        {
                            return true;
                        }
                    }
                }
                else if (analysisType == "prescriptive")
                { 
                    // Same scan as the fatigue branch, over the ship's prescriptive loading
                    // conditions.
                    foreach (RUNAVLoadingCondition loadCondition in _ship.Loads.RUNAVPrescriptive.LoadingConditions)
                    {
                        RUNAVCompartmentLoad cSRHCompartmentLoadFatigue = loadCondition.CompartmentLoad(CsisComp, false);

                        if (cSRHCompartmentLoadFatigue != null && cSRHCompartmentLoadFatigue.LoadType == CompLoadTypeEnum.WB)
                        {
                            return true;
                        }
                    }
                }

                // Fallback reached whenever no scanned condition loads the hold with water
                // ballast: the hold still qualifies if its hold number is in the list of holds
                // assigned as ballast holds in seagoing conditions.
                List<int> holdsAssignedAsBallastHoldsSeagoing;
                holdsAssignedAsBallastHoldsSeagoing = new List<int>();
                // The utility fills the list passed in, which is why it is created empty just
                // above.
                UtilityMethods.GetHoldsAssignedAsBallastHoldsSeagoing(_ship.CsisShip, holdsAssignedAsBallastHoldsSeagoing);

                // Matching is by hold number, not by compartment object.
                int holdNo = CompartmentsDSF.GetCSISCompartmentHoldNo(CsisComp);
                if (holdsAssignedAsBallastHoldsSeagoing.Contains(holdNo))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Attribute: Is the pressure valve setting applicable for this compartment type [True/False]
        /// </summary>
        public bool IsPressureValveApplicable
        {
            get
            {
                bool isPressureValveAttribuleApplicable = false;
                // Only the double bottom passage and double side passage types return true; every
                // other type keeps the false default.
                switch (this.Type)
                {
                    case CSRCompartmentTypeEnum.DoubleBottomPassage:
                    case CSRCompartmentTypeEnum.DoubleSidePassage:
                        isPressureValveAttribuleApplicable = true;
                        break;
                }
                return isPressureValveAttribuleApplicable;
            }
        }
        /// <summary>
        /// Attribute: Pressure valve setting enabled: [True/False]
        /// </summary>
        public bool IsPressureValveEnabled
        {
            get
            {
                return CompartmentsDSF.CSISCompartmentPressureValveEnabled(this.CsisComp);
            }
        }

        /// <summary>
        /// Attribute: Boolean value indicating whether the tank is designed for emptying with air overpressure [True/False]
        /// </summary>
        public bool IsTankDesignedForEmptyingWithAirOverpressure
        {
            get
            {
                return CompartmentsDSF.CSISCompartmentIsTankDesignedForEmptyingWithAirOverpressure(this.CsisComp);
            }
        }
        /// <summary>
        /// Attribute: Value of P0 for tanks that are designed for emptying with air over pressure
        /// </summary>
        public double P0_TanksDesignedForEmptyingWithAirOverpressure
        {
            get
            {
                return CompartmentsDSF.CSISCompartmentP0ForTankDesignedForEmptyingWithAirOverpressure(this.CsisComp);
            }
        }

        /// <summary>
        /// Attribute: The testing load height taken from the upper edge of the longitudinal connection nearest to the deck of the considered structural member  [m]
        /// </summary>
        [RuleInterfaceVisible("TestingLoadHeight", "double", false, "Testing load height [m]")]
        public double TestingLoadHeight
        {
            get
            {
                // A compartment without CSIS data reports 0 instead of querying a null record.
                if (CsisComp == null)
                {
                    return 0;
                }
                return CompartmentsDSF.GetCSISCompartmentTestingLoadHeight(this.CsisComp);
            }
        }

        /// <summary>
        /// Attribute: Vertical filling height for sloshing (h_fill), measured from the lowest point of the tank, not less than zero
        /// </summary>
        [RuleInterfaceVisible("FillingHeightSloshing", "double", false, "Filling height sloshing (h_fill)")]
        public double FillingHeightSloshing
        {
            get
            {
                if (IsExternal)
                {
                    return 0;
                }
                if (CsisComp == null)
                {
                    return 0;
                }
                double x_min = 0;
                double x_max = 0;
                double y_min = 0;
                double y_max = 0;
                double z_min = 0;
                double z_max = 0;
                // Only z_min is used; the other extents are filled but ignored.
                CompartmentsDSF.GetCSISCompartmentBoundingBox(this.CsisComp, ref x_min, ref y_min, ref z_min, ref x_max, ref y_max, ref z_max);

                // The CSIS filling height is an absolute level, so subtracting the tank bottom
                // makes it relative to the lowest point of the tank.
                double hfTank = CompartmentsDSF.GetCSISCompartmentFillingHeightSloshing(this.CsisComp) - z_min;

                // Clamped at zero: a level of 12.5 with z_min 2.0 gives 10.5, while a level of 1.5
                // gives 0.
                return Math.Max(hfTank, 0);
            }
        }

        /// <summary>
        /// Attribute: Density for sloshing
        /// </summary>
        [RuleInterfaceVisible("DensitySloshing", "double", false, "Density for sloshing (rho_slh)")]
        public double DensitySloshing
        {
            get
            {
                if (IsExternal)
                {
                    return 0;
                }
                if (CsisComp == null)
                {
                    return 0;
                }
                return CompartmentsDSF.GetCSISCompartmentDensitySloshing(this.CsisComp);
            }
        }

        /// <summary>
        /// Attribute: Maximum height of tank
        /// </summary>
        [RuleInterfaceVisible("MaximumTankHeight", "double", false, "Maximum tank height (h_max)")]
        public double MaximumTankHeight
        {
            get
            {
                if (IsExternal)
                {
                    return 0;
                }
                if (CsisComp == null)
                {
                    return 0;
                }
                double x_min = 0;
                double x_max = 0;
                double y_min = 0;
                double y_max = 0;
                double z_min = 0;
                double z_max = 0;
                CompartmentsDSF.GetCSISCompartmentBoundingBox(this.CsisComp, ref x_min, ref y_min, ref z_min, ref x_max, ref y_max, ref z_max);

                // Height is the vertical extent of the bounding box, clamped at zero; for z_min
                // 2.0 and z_max 14.0 it is 12.0.
                double bHeightForThisTank = Math.Max((z_max - z_min), 0);
                return (bHeightForThisTank);
            }
        }

        /// <summary>
        /// Attribute: Highest points in heel, aft
        /// </summary>
        [RuleInterfaceVisible("HeelPointsAft", "string", false, "Highest points in Heel Aft")]
        public string HeelPointsAft
        {
            get
            {
                // Empty string when CSIS finds no heel points; see GetHeelPointsAft for the
                // format.
                return (GetHeelPointsAft());
            }
        }
        /// <summary>
        /// Attribute: Highest points in heel, forward
        /// </summary>
        [RuleInterfaceVisible("HeelPointsFwd", "string", false, "Highest points in Heel Fwd")]
        public string HeelPointsFwd
        {
            get
            {
                return (GetHeelPointsFwd());
            }
        }

        /// <summary>
        /// Attribute: Number of floors between tranverse bulkheads (n_fl) 1,2,3
        /// </summary>
        [RuleInterfaceVisible("NumberOfFloors", "int", false, "Number of floors between transverse bulkheads")]
        override public int NumberOfFloors
        {
            get
            {
                if (!IsExternal) 
                {
                    // External compartments report 0 floors; others take the CSIS value as stored.
                    return CompartmentsDSF.GetCSISCompartmentNumberOfFloors(this.CsisComp);
                }
                return 0;
            }
        }

        /// <summary>
        /// Attribute: Number of longitudinal girders (only applicable to tanks with n_fl not equal to zero) 
        /// </summary>
        [RuleInterfaceVisible("NumberOfLongitudinalGirders", "int", false, "Number of longitudinal girders")]
        public int NumberOfLongitudinalGirders
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentNumberOfLongitudinalGirders(this.CsisComp);
                }
                return 0;
            }
        }
         /// <summary>
        /// Attribute: Spacing of floors (s_fl)
        /// </summary>
        [RuleInterfaceVisible("FloorSpacing", "double", false, "Spacing of floors [m]")]
        public double FloorSpacing
        {
            get
            {
                if (!IsExternal)
                {
                    // The stored spacing is divided by 1000 to give metres as the attribute label
                    // states, e.g. 3200 becomes 3.2.
                    return CompartmentsDSF.GetCSISCompartmentFloorSpacing(this.CsisComp) / 1000;
                }
                return 0;
            }
        }
         /// <summary>
        /// Attribute: Number of transverse wash bulkheads
        /// </summary>
        [RuleInterfaceVisible("NumberOfWashBulkheads", "int", false, "Number of transverse wash bulkheads")]
        override public int NumberOfWashBulkheads
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentNumberOfWashBulkheads(this.CsisComp);
                }
                return 0;
            }
        }

        /// <summary>
        /// Attribute: Net area A*net*bhd to be taken as the summation of the net shear areas of vertically stiffened corrugations, in m2
        /// </summary>
        [RuleInterfaceVisible("NetShearAreaWashBulkhead", "double", false, "Net shear area of transverse wash bulkhead")]
        public double NetShearAreaWashBulkhead
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentNetShearAreaWashBulkhead(this.CsisComp);
                }
                return 0;
            }
        }

        /// <summary>
        /// Attribute: Net shear area Anet of transverse primary supporting members 
        /// </summary>
        [RuleInterfaceVisible("NetShearAreaTransversePSM", "double", false, "Net shear area of transverse PSM")]
        public double NetShearAreaTransversePSM
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentNetShearAreaTransversePSM(this.CsisComp);
                }
                return 0;
            }
        }

         /// <summary>
        /// Attribute: Net moment of inertia (I 'net) in cm4 of transverse primary supporting members 
        /// </summary>
        [RuleInterfaceVisible("NetMomentOfInertiaTransversePSM", "double", false, "Net moment of inertia for transverse PSM [cm^4]")]
        public double NetMomentOfInertiaTransversePSM
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentNetMomentOfInertiaTransversePSM(this.CsisComp);
                }
                return 0;
            }
        }

         /// <summary>
        /// Attribute: Mean span of transverse primary supporting members
        /// </summary>
        [RuleInterfaceVisible("MeanSpanOfTransversePSM", "double", false, "Mean span of transverse PSM [m]")]
        public double MeanSpanOfTransversePSM
        {
            get
            {
                if (!IsExternal)
                {
                    // Divided by 1000 to give metres as the label states, as for FloorSpacing.
                    return CompartmentsDSF.GetCSISCompartmentMeanSpanTransversePSM(this.CsisComp) / 1000;
                }
                return 0;
            }
        }
        /// <summary>
        /// Attribute: TminFullSea
        /// </summary>
        [RuleInterfaceVisible("TminFullSea", "double", false, "Minimum seagoing draught with Mh [m]")]
        public double TminFullSea
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentTminFullSea(this.CsisComp);
                }
                return 0;
            }
        }
        /// <summary>
        /// Attribute: TmaxEmptySea
        /// </summary>
        [RuleInterfaceVisible("TmaxEmptySea", "double", false, "Maximum seagoing draught with empty hold [m]")]
        public double TmaxEmptySea
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentTmaxEmptySea(this.CsisComp);
                }
                return 0;
            }
        }
        /// <summary>
        /// Attribute: TminFullHar
        /// </summary>
        [RuleInterfaceVisible("TminFullHar", "double", false, "Minimum harbour draught with Mh [m]")]
        public double TminFullHar
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentTminFullHar(this.CsisComp);
                }
                return 0;
            }
        }
        /// <summary>
        /// Attribute: TmaxEmptyHar
        /// </summary>
        [RuleInterfaceVisible("TmaxEmptyHar", "double", false, "Maximum harbour draught with empty hold [m]")]
        public double TmaxEmptyHar
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentTmaxEmptyHar(this.CsisComp);
                }
                return 0;
            }
        }
        /// <summary>
        /// Attribute: Is the compartment in bow, midship or stern?
        /// </summary>
        [RuleInterfaceVisible("VesselArea", "VesselAreaEnum", false, "VesselArea")]
        public override VesselAreaEnum VesselArea
        {
            get
            {
                if (IsExternal)
                {
                    return VesselAreaEnum.Undefined;
                }
                // Reached only when the compartment is not external; a null record still yields
                // Undefined and is not cached.
                if (CsisComp == null)
                {
                    return VesselAreaEnum.Undefined;
                }
                else
                {
                    // Classification runs once; later reads return the cached value even if ship
                    // geometry changes afterwards.
                    if (!_vesselAreaEnum.HasValue)
                    {
                        // UR CSR 1.2.16:
                        double x = (this.MaxX + this.MinX)/2000.0;
                        // Large sentinels: aft and lFore stay huge and fwd stays hugely negative
                        // when no forepeak tank or passage compartment exists, which decides the
                        // aft test further down.
                        double aft = 9.999E+100;
                        double fwd = -9.999E+100;
                        double lFore = 9.999E+100;

                        // Forward of fore peak bulkhead
                        List<CCompartment> foreCompList = new List<CCompartment>();
                        // The forepeak region spans from the aftmost start to the foremost end of
                        // all forepeak tanks; the compartment is Bow only if its x midpoint lies
                        // strictly inside it.
                        _ship.Compartments.CSISCompartments(CSRCompartmentTypeEnum.ForepeakTank, foreCompList);
                        if (foreCompList.Count > 0)
                        {
                            foreach (CCompartment comp1 in foreCompList)
                            {
                                double compXMin = 0;
                                double compXMax = 0;
                                double compYMin = 0;
                                double compYMax = 0;
                                double compZMin = 0;
                                double compZMax = 0;
                                CompartmentsDSF.GetCSISCompartmentBoundingBox(comp1, ref compXMin, ref compYMin, ref compZMin, ref compXMax, ref compYMax, ref compZMax);
                                aft = Math.Min(aft, compXMin);
                                fwd = Math.Max(fwd, compXMax);
                            }
                            // Strict bounds: a midpoint exactly on either end is not Bow and falls
                            // through to the later tests.
                            if ((x > aft) && (x < fwd))
                            {
                                _vesselAreaEnum = VesselAreaEnum.Bow;
                            }
                        }

                        // Midship part
                        if (!_vesselAreaEnum.HasValue)
                        {
                            List<CCompartment> compList = new List<CCompartment>();
                            // Both passage types are gathered into one list so they are grouped
                            // together below.
                            _ship.Compartments.CSISCompartments(CSRCompartmentTypeEnum.DoubleSidePassage, compList);
                            _ship.Compartments.CSISCompartments(CSRCompartmentTypeEnum.DoubleBottomPassage, compList);
                            if (compList.Count > 0)
                            {
                                // Pairwise swap sort putting the passages in increasing order of
                                // their x midpoints, so the grouping pass below meets them from
                                // aft to fore.
                                for (int ii = 0; ii < compList.Count - 1; ii++)
                                {
                                    for(int ii1=ii+1; ii1<compList.Count; ii1++)
                                    {
                                        CCompartment comp1 = compList[ii];
                                        double compXMin = 0;
                                        double compXMax = 0;
                                        double compYMin = 0;
                                        double compYMax = 0;
                                        double compZMin = 0;
                                        double compZMax = 0;
                                        CompartmentsDSF.GetCSISCompartmentBoundingBox(comp1, ref compXMin, ref compYMin, ref compZMin, ref compXMax, ref compYMax, ref compZMax);
                                        double midXComp1 = (compXMin + compXMax) / 2.0;

                                        CCompartment comp2 = compList[ii1];
                                        compXMin = 0;
                                        compXMax = 0;
                                        compYMin = 0;
                                        compYMax = 0;
                                        compZMin = 0;
                                        compZMax = 0;
                                        CompartmentsDSF.GetCSISCompartmentBoundingBox(comp2, ref compXMin, ref compYMin, ref compZMin, ref compXMax, ref compYMax, ref compZMax);
                                        double midXComp2 = (compXMin + compXMax) / 2.0;
                                        if (midXComp2 < midXComp1)
                                        {
                                            compList[ii] = comp2;
                                            compList[ii1] = comp1;
                                        }
                                    }
                                }
                                // Each entry is a two-element list [xStart, xEnd] describing a
                                // group of passages whose x extents touch or nearly touch.
                                List<List<double>> thingList = new List<List<double>>();
                                foreach (CCompartment comp1 in compList)
                                {
                                    double compXMin = 0;
                                    double compXMax = 0;
                                    double compYMin = 0;
                                    double compYMax = 0;
                                    double compZMin = 0;
                                    double compZMax = 0;
                                    CompartmentsDSF.GetCSISCompartmentBoundingBox(comp1, ref compXMin, ref compYMin, ref compZMin, ref compXMax, ref compYMax, ref compZMax);
                                    List<double> thisThing = null;
                                    for (int ii1 = 0; ii1 < thingList.Count && thisThing == null; ii1++)
                                    {
                                        List<double> thatThing = thingList[ii1];
                                        // A group's extent is widened by 0.5 on each side before
                                        // the overlap test, so passages separated by a small gap
                                        // join the same group; for example 40–60 and 60.3–80 merge
                                        // into 40–80.
                                        if (UtilityMethods.GetOverlapLength(thatThing[0] - 0.5, thatThing[1] + 0.5, compXMin, compXMax) > 0)
                                        {
                                            thisThing = thatThing;
                                        }
                                    }
                                    // No existing group overlaps, so the passage starts a new
                                    // group with its own extent.
                                    if (thisThing == null)
                                    {
                                        thisThing = new List<double>();
                                        thisThing.Add(compXMin);
                                        thisThing.Add(compXMax);
                                        thingList.Add(thisThing);
                                    }
                                    else
                                    {
                                            // Joining a group stretches its extent to cover the
                                            // new passage.
                                            thisThing[0] = Math.Min(thisThing[0], compXMin);
                                            thisThing[1] = Math.Max(thisThing[1], compXMax);
                                    }
                                }
                                List<double> biggestThing = null;
                                {
                                    // The midship group is the one whose centre lies closest to
                                    // Lbp/2; a tie keeps the earlier group.
                                    double smallestDeltaX = 9.999E+100;
                                    foreach (List<double> thisThing in thingList)
                                    {
                                        double deltaX = Math.Abs((this._ship.MainDimensions.Lbp / 2.0 - (thisThing[0] + thisThing[1]) / 2.0));
                                        if (deltaX < smallestDeltaX)
                                        {
                                            biggestThing = thisThing;
                                            smallestDeltaX = deltaX;
                                            // lFore records the aft end of the chosen midship
                                            // group for the aft test below.
                                            lFore = thisThing[0];
                                            fwd = thisThing[1];
                                        }
                                    }
                                }
                                // thingList is non-empty here because compList had at least one
                                // passage; strict bounds as for the Bow test.
                                if ((x > biggestThing[0]) && (x < biggestThing[1]))
                                {
                                    _vesselAreaEnum = VesselAreaEnum.Midship;
                                }
                            }
                        }
                        
                        // Aft of aft-peak bulkhead
                        if (!_vesselAreaEnum.HasValue)
                        {
                            // Midpoints aft of both the forepeak start and the midship group's aft
                            // end give Empty; anything else still unclassified gives Aft. With
                            // forepeak 200–220 and midship 40–180, x = 30 gives Empty and x = 190
                            // gives Aft.
                            if (x < Math.Min(aft, lFore))
                            {
                                _vesselAreaEnum = VesselAreaEnum.Empty;
                            }
                            else
                            {
                                _vesselAreaEnum = VesselAreaEnum.Aft;
                            }
                        }
                    }

                    return _vesselAreaEnum.Value;
                }
            }
        }

        /// <summary>
        /// Attribute: Is this a ballast duct?
        /// </summary>
        [RuleInterfaceVisible("IsBallastDuct", "bool", false, "IsBallastDuct")]
        public bool IsBallastDuct
        {
            get
            {
                return (false);
            }
        }
        /// Attribute: IsMoonpool
        /// Is this a moonpool? [True/False]
        public bool IsMoonpool => Type == CSRCompartmentTypeEnum.Moonpool;
        
        /// Attribute: IsSeachest
        /// Is this a seachest? [True/False]
        public bool IsSeaChest => Type == CSRCompartmentTypeEnum.SeaChest;

        /// <summary>
        /// Attribute: Waterline height in damaged condition
        /// </summary>
        [RuleInterfaceVisible("WaterlineHeightInDamagedCondition", "double", false, "Waterline height in damaged condition [m]")]
        public double WaterlineHeightInDamagedCondition
        {
            get
            {
                if(!IsExternal)
                {
                    return (CompartmentsDSF.GetCSISCompartmentWLHeightDamagedCondition(this.CsisComp));
                }
                return 0;
            }
        }

        public bool WaterlineHeightInDamadgedConditionIsDefined
        {
            get
            {
                if (IsExternal)
                {
                    return (false);
                }
                else
                {
                    return (CompartmentsDSF.GetCSISCompartmentWLHeightDamagedConditionIsDefined(this.CsisComp));
                }
            }
        }
        /// <summary>
        /// Finds the tank point used as reference for an acceleration vector (xAccel, yAccel,
        /// zAccel), returning it in x0, y0, z0; external compartments return the origin.
        /// </summary>
        public void ReferencePoint(double xAccel, double yAccel, double zAccel, out double x0, out double y0, out double z0)
        {
            x0 = y0 = z0 = 0;
            if (_isExternal)
            {
                return;
            }

            // Find point in tank with highest acceleration
            double maxAcceleration = -0.000001;
            // Starting just below zero means only points with a positive score are selected; if
            // none qualifies, the coordinates stay 0 before the final x shift.
            double maxZ = -0.000001;
            foreach (Point3D p1 in this.GeometryPoints)
            {
                // Score is the dot product of the acceleration vector, with gravity 9.81 added to
                // the vertical part, and the point's offset from the centre of gravity, so the
                // point furthest along the effective acceleration direction wins.
                double p1Acceleration = (xAccel * (p1.X - this.xCg) + yAccel * (p1.Y - this.yCg) + (9.81+zAccel) * (p1.Z - this.zCg));
                if (p1Acceleration > maxAcceleration)
                {
                    maxAcceleration = p1Acceleration;
                    x0 = p1.X;
                    y0 = p1.Y;
                    z0 = p1.Z;
                }
                maxZ = Math.Max(maxZ, p1.Z);
            }
            // When zAccel is below -9.81 the effective vertical acceleration points upward, and
            // the highest z of all geometry points replaces the selected z.
            if (zAccel < -9.81)
            {
                z0 = maxZ;
            }
            // Shifts x by the difference between Lbp and L; with Lbp 200 and L 196, x0 is reduced
            // by 4.
            x0 = x0 - (_ship.MainDimensions.Lbp - _ship.MainDimensions.L);
            return;
        }
        #endregion



        /// <summary>
        /// Checks whether a vertical segment from sz to ez at position x falls in the connection
        /// area of a transverse bulkhead stringer at either end of this compartment. For each
        /// stringer found, one entry is appended to each of the five caller-supplied lists, which
        /// are not cleared and so stay index-aligned. Returns true if any stringer was added.
        /// </summary>
        public bool IsSegmentInStringerConnectionArea(
                    double x
                    , double sz
                    , double ez
                    , double hdb
                    , double hdk
                    , List<double> z_st_k_list
                    , List<double> h_k_list
                    , List<double> h_k_1_list
                    , List<double> l_st_k_list
                    , List<double> b_st_k_list
                )
        {
            // All five output lists are required; a null list means nothing is checked or added.
            if ((z_st_k_list == null) ||
                (h_k_list == null) ||
                (h_k_1_list == null) ||
                (l_st_k_list == null) ||
                (b_st_k_list == null))
            {
                return false;
            }

            if(IsExternal)
            {
                return false;
            }
            if (_csisComp == null)
            {
                return false;
            }
            double x_min = 0;
            double x_max = 0;
            double y_min = 0;
            double y_max = 0;
            double z_min = 0;
            double z_max = 0;
            // Only the x extent is used, to find the bulkheads at the aft (x_min) and forward
            // (x_max) ends.
            CompartmentsDSF.GetCSISCompartmentBoundingBox(_csisComp, ref x_min, ref y_min, ref z_min, ref x_max, ref y_max, ref z_max);

            CTransBulkPositionsRow thisTransverseBulkhead;

            bool thisStringerCategoryIncluded;
            thisStringerCategoryIncluded = false;
            // The loop stops after the first end that contributes a stringer, so the forward
            // bulkhead is examined only when the aft one added nothing.
            for (int aftOrFwd = 0; aftOrFwd <= 1 && !thisStringerCategoryIncluded; aftOrFwd++)
            {
                thisTransverseBulkhead = null;
                switch (aftOrFwd)
                {
                    case 0:
                        thisTransverseBulkhead = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadAtX(x_min, 1);
                        break;
                    case 1:
                        thisTransverseBulkhead = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadAtX(x_max, 1);
                        break;
                }
                if (thisTransverseBulkhead == null)
                {
                    // An end with no transverse bulkhead at that x is skipped.
                    continue;
                }

                double framespace_minus_x;
                double framespace_plus_x;
                double flangeLength_minus_x;
                double flangeLength_plus_x;
                // Web frame and flange positions either side of the bulkhead set the x window of
                // each stringer below.
                _ship.Bulkheads.TrvBhds.GetTransverseBulkheadWebFramePositions(thisTransverseBulkhead, out framespace_minus_x, out framespace_plus_x, out flangeLength_minus_x, out flangeLength_plus_x);

                List<CBhdStingersRow> stringerList = new List<CBhdStingersRow>();
                TrvBhds.GetTransverseBulkheadStringers(thisTransverseBulkhead, stringerList);

                for (int ii1=0; ii1 < stringerList.Count; ii1++)
                {
                    CBhdStingersRow thisStinger = stringerList[ii1];

                    // Check stringer is over tank
                    double minX = 0;
                    double maxX = 0;

                    bool isAftOfBulkhead = TrvBhds.GetStringerIsAftOfBulkhead(thisStinger);

                    // At the aft end the window runs from the bulkhead forward to the flange
                    // position on the stringer's side; at the forward end it runs from the frame
                    // position on the stringer's side up to the bulkhead.
                    if (aftOrFwd == 0)
                    {
                        minX = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadXPosition(thisTransverseBulkhead);
                        if (isAftOfBulkhead)
                        {
                            maxX = flangeLength_minus_x;
                        }
                        else
                        {
                            maxX = flangeLength_plus_x;
                        }
                    }
                    else
                    {
                        maxX = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadXPosition(thisTransverseBulkhead);
                        if (isAftOfBulkhead)
                        {
                            minX = framespace_minus_x;
                        }
                        else
                        {
                            minX = framespace_plus_x;
                        }
                    }
                    // Inclusive bounds, so x exactly at the bulkhead or at the window end counts.
                    if ((x >= minX) && (x <= maxX))
                    {
                        double hUpper = TrvBhds.GetStringerZ(thisStinger);
                        double hLower = hUpper;
                        // A stringer's vertical band runs from its own z down to halfway to the
                        // next stringer in the list; the last stringer's band reaches down to hdb.
                        // Stringers at 20 and 14 give the first a band from 17 to 20.
                        if (ii1 == stringerList.Count - 1)
                        {
                            hLower = hdb;
                        }
                        else
                        {
                            double hLower2 = TrvBhds.GetStringerZ(stringerList[ii1 + 1]);
                            hLower = hUpper - (hUpper - hLower2) / 2;
                        }
                        
                        // The segment must overlap the band with positive length; merely touching
                        // at an end does not count.
                        if (UtilityMethods.GetOverlapLength(sz, ez, hLower, hUpper) > 0)
                        {
                            thisStringerCategoryIncluded = true;
                            z_st_k_list.Add(TrvBhds.GetStringerZ(thisStinger));
                            double smallestDistanceToTransBhd = 0;
                            // h_k is the distance to the next stringer, or for the last stringer
                            // 0.8 times its height above hdb; a last stringer at 8 with hdb 2
                            // gives 4.8.
                            if (ii1 == stringerList.Count - 1)
                            {
                                // Distance to plate floor
                                smallestDistanceToTransBhd = 0.8 * (TrvBhds.GetStringerZ(thisStinger) - hdb);
                            }
                            else
                            {
                                // Distance to next stringer
                                smallestDistanceToTransBhd = TrvBhds.GetStringerZ(thisStinger) - TrvBhds.GetStringerZ(stringerList[ii1 + 1]);
                            }
                            h_k_list.Add(smallestDistanceToTransBhd);

                            double biggestDistanceToTransBhd = 0;
                            // h_k_1 is the distance from the previous stringer, or for the first
                            // stringer 0.8 times the distance up to hdk.
                            if (ii1 == 0)
                            {
                                biggestDistanceToTransBhd = 0.8 * (hdk - TrvBhds.GetStringerZ(thisStinger));
                            }
                            else
                            {
                                // Distance to previous stringer
                                biggestDistanceToTransBhd = TrvBhds.GetStringerZ(stringerList[ii1-1]) - TrvBhds.GetStringerZ(thisStinger);
                            }
                            h_k_1_list.Add(biggestDistanceToTransBhd);

                            double thisStringerConnectionLength = TrvBhds.GetStringerConnectionLength(thisStinger);
                            l_st_k_list.Add(thisStringerConnectionLength);

                            double stringerLoadBreadth = TrvBhds.GetStringerLoadBreadth(thisStinger);
                            b_st_k_list.Add(stringerLoadBreadth);
                        }
                    }
                }
            }
            return thisStringerCategoryIncluded;
        }
        /// <summary>
        /// Builds a comma-separated string starting with the frame label from FrameTable, followed
        /// by heel point values converted from metres to millimetres; returns an empty string when
        /// CSIS reports no heel points.
        /// </summary>
        private string GetHeelPointsAft()
        {
            string sPoints = "";
            double maxAftX = 0;
            double maxAftZ = 0;
            double maxAftMaxOffsetY = 0;
            double maxAftMinOffsetY = 0;

            double maxWetX = 0;
            double maxWetZ = 0;
            double maxWetMaxOffsetY = 0;
            double maxWetMinOffsetY = 0;

            double xHeel = 0;
            double zHeel = 0;

            // The CSIS call fills all ten outputs in one go and its boolean result says whether
            // the points exist; only some of them are formatted here.
            if (CompartmentsDSF.GetCSISCompartmentMaxPointsInHeelEx(
                        this.CsisComp,
                        ref maxAftX,
                        ref maxAftZ,
                        ref maxAftMaxOffsetY,
                        ref maxAftMinOffsetY,
                        ref maxWetX,
                        ref maxWetZ,
                        ref maxWetMaxOffsetY,
                        ref maxWetMinOffsetY, 
                        ref xHeel, ref zHeel,
                        true)
                )
            {
                FrameTable frT = new FrameTable(this._ship);
                // The frame lookup takes a position in millimetres, hence the factor 1000.
                sPoints = frT.GetFrameAtXpos(maxAftX * 1000);
                sPoints = AddPoint2String(sPoints, maxAftZ);
                sPoints = AddPoint2String(sPoints, maxAftMaxOffsetY);
                sPoints = AddPoint2String(sPoints, maxAftMinOffsetY);
                sPoints = AddPoint2String(sPoints, maxWetX);
            }
            return (sPoints);
        }
        /// <summary>
        /// Same call and string format as GetHeelPointsAft, but formatted from a different
        /// selection of the returned values.
        /// </summary>
        private string GetHeelPointsFwd()
        {
            string sPoints = "";
            double maxAftX = 0;
            double maxAftZ = 0;
            double maxAftMaxOffsetY = 0;
            double maxAftMinOffsetY = 0;

            double maxWetX = 0;
            double maxWetZ = 0;
            double maxWetMaxOffsetY = 0;
            double maxWetMinOffsetY = 0;

            double xHeel = 0;
            double zHeel = 0;

            if (CompartmentsDSF.GetCSISCompartmentMaxPointsInHeelEx(
                        this.CsisComp,
                        ref maxAftX,
                        ref maxAftZ,
                        ref maxAftMaxOffsetY,
                        ref maxAftMinOffsetY,
                        ref maxWetX,
                        ref maxWetZ,
                        ref maxWetMaxOffsetY,
                        ref maxWetMinOffsetY,
                        ref xHeel,
                        ref zHeel,
                        true)
                )
            {
                FrameTable frT = new FrameTable(this._ship);
                sPoints = frT.GetFrameAtXpos(maxWetZ * 1000);
                sPoints = AddPoint2String(sPoints, maxWetMaxOffsetY);
                sPoints = AddPoint2String(sPoints, maxWetMinOffsetY);
                sPoints = AddPoint2String(sPoints, xHeel);
                sPoints = AddPoint2String(sPoints, zHeel);

            }
            return (sPoints);
        }


        /// <summary>
        /// Appends ", " and the value in millimetres, formatted with the default ToString of the
        /// current culture; 1.25 m becomes ", 1250".
        /// </summary>
        private string AddPoint2String(string sPoints, double PointInM)
        {
            double pointInMM = (PointInM * 1000);
            return (sPoints + ", " + pointInMM.ToString());
        }
    }
    #endregion Class: RUNAVCompartmentData
}
