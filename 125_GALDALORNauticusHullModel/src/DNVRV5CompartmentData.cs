/*
 * Wraps one ship compartment and exposes its rule inputs, most of them read from the underlying
 * CSIS compartment record through CompartmentsDSF. Many getters check external status or a missing
 * record first and then return 0, NaN, false or Undefined; a few pass the record through without
 * that check. Some members need the owning ship: load-condition scans look for water ballast or
 * LFL loads, and the vessel-area classifier measures this compartment against the ship's other
 * compartments. That classification is cached on the first read. The geometry helpers find a
 * pressure-head reference point, collect stringer data for a vertical segment near the end
 * bulkheads, and build millimetre coordinate strings for heel points and tank outlines.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.ShipRules.Common;
using System.Linq;
using System.Data;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Defines a compartment
    /// </summary>
    public class DNVRV5CompartmentData : CompartmentData
    {
        /// <summary>
        /// Cached result of VesselArea; null until the first read computes it. Nothing in this
        /// class clears it, so later changes to the ship's compartments are not picked up.
        /// </summary>
        private VesselAreaEnum? _vesselAreaEnum;

        /// <summary>
        /// Creates a default compartment
        /// </summary>
        public DNVRV5CompartmentData()
        {
            // With no ship and no record, _isExternal stays false here; members that read _ship or
            // CsisComp get nothing usable from this instance.
            _ship = null;
            CsisComp = null;
            _isExternal = false;
        }

        /// <summary>
        /// Create a compartment from the CSIS compartment data with the compartment being external or not
        /// </summary>
        /// <param name="ship"></param>
        /// <param name="csisComp"></param>
        /// <param name="isExternal"></param>
        public DNVRV5CompartmentData(Ship ship, CCompartment csisComp, bool isExternal)
        {
            _ship = ship;
            CsisComp = csisComp;
            // A missing CSIS record forces the compartment to count as external, so the getters
            // that check _isExternal return their defaults instead of querying the record.
            _isExternal = (isExternal || (CsisComp == null));
        }

        #region Properties (Rule Interface visible)

        /// <summary>
        /// Gets whether the compartment is a cargo hold with a water ballast tank load.
        /// </summary>
        [RuleInterfaceVisible("IsCargoHoldWithWaterBallastLoad", "bool", false, "IsCargoHoldWithWaterBallastLoad")]
        public bool IsCargoHoldWithWaterBallastLoad(string analysisType)
        {
            // Only cargo holds can qualify; every other compartment type returns false without any
            // load lookup.
            if (Type == CSRCompartmentTypeEnum.CargoHold)
            {
                // analysisType is matched exactly against "fatigue" and "prescriptive". Any other
                // string skips both load scans and leaves only the ballast-hold assignment check
                // below.
                if (analysisType == "fatigue")
                {
                    // A fresh fatigue loads object is built from the ship on every call, and its
                    // loading conditions are scanned for a WB load on this compartment.
                    DNVRV5FatigueLoads fl = new DNVRV5FatigueLoads(_ship);
                    foreach (DNVRV5LoadingCondition lc in fl.LoadingConditions)
                    {
                        // Conditions that return no load for this compartment (null) are skipped;
                        // the first WB load found ends the search with true.
                        DNVRV5CompartmentLoad cl = lc.CompartmentLoad(CsisComp, false);
                        if ((cl != null) && (cl.LoadType == CompLoadTypeEnum.WB))
                            return true;

                    }
                }
                else
                {
                    if (analysisType == "prescriptive")
                    {
                        foreach (DNVRV5LoadingCondition lc in _ship.Loads.DNVRV5Prescriptive.LoadingConditions)
                        {
                            DNVRV5CompartmentLoad cl = lc.CompartmentLoad(CsisComp, false);
                            if ((cl != null) && (cl.LoadType == CompLoadTypeEnum.WB))
                                return true;

                        }  
                    }
                }
                // Fallback for holds with no WB load in the scanned conditions: the hold still
                // qualifies if its hold number is among those the ship assigns as seagoing ballast
                // holds. The helper fills the list passed in.
                List<int> holdsAssignedAsBallastHolds = new List<int>();
                UtilityMethods.GetHoldsAssignedAsBallastHoldsSeagoing(_ship.CsisShip, holdsAssignedAsBallastHolds);
                int holdNo = CompartmentsDSF.GetCSISCompartmentHoldNo(CsisComp);
                if (holdsAssignedAsBallastHolds.Contains(holdNo))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets whether the pressure valve option is applicable
        /// </summary>
        public bool IsPressureValveApplicable
        {
            get
            {
                bool applicable = false;
                // The listed tank types are always applicable. A top-side tank is applicable only
                // when the ship's rules set IsLFL. Every other type keeps the false default.
                switch (Type)
                {
                    case CSRCompartmentTypeEnum.BallastWaterTank:
                    case CSRCompartmentTypeEnum.WingBallast:
                    case CSRCompartmentTypeEnum.DoubleBecket:
                    case CSRCompartmentTypeEnum.PeakTank:
                    case CSRCompartmentTypeEnum.Bunker:
                    case CSRCompartmentTypeEnum.WaterInHold:
                    case CSRCompartmentTypeEnum.SecondaryBarrier:
                    case CSRCompartmentTypeEnum.TrimmingTank:
                        applicable = true;
                        break;
                    case CSRCompartmentTypeEnum.TopSiteTank:
                        if (_ship.ApplicableRules.IsLFL)
                            applicable = true;
                        break;
                }
                return applicable;
            }
        }

        /// <summary>
        /// Gets whether the pressure valve is enabled
        /// </summary>
        public bool IsPressureValveEnabled
        {
            get
            {
                // Reads the flag straight from the record, with no external or null check.
                return CompartmentsDSF.CSISCompartmentPressureValveEnabled(CsisComp);
            }
        }

        /// <summary>
        /// Gets whether the tank is designed for emptying with air overpressure
        /// </summary>
        public bool IsTankDesignedForEmptyingWithAirOverpressure
        {
            get
            {
                return CompartmentsDSF.CSISCompartmentIsTankDesignedForEmptyingWithAirOverpressure(CsisComp);
            }
        }
        /// <summary>
        /// Gets the p0 value for the tank designed for emptying with air overpressure.
        /// </summary>
        public double P0_TanksDesignedForEmptyingWithAirOverpressure
        {
            get{
                return CompartmentsDSF.CSISCompartmentP0ForTankDesignedForEmptyingWithAirOverpressure(CsisComp);
                }
         }

        /// <summary>
        /// Gets whether the compartment is a bulk cargo compartment.
        /// </summary>
        [RuleInterfaceVisible("IsCompartmentBulkCargo", "bool", false, "IsCompartmentBulkCargo")]
        public bool IsCompartmentBulkCargo
        {
            get
            {
                bool isBulk = false;
                // External compartments, including those built without a record, always report
                // non-bulk.
                if (!_isExternal)
                    isBulk = CompartmentsDSF.GetCSISCompartmentBulkCargo(CsisComp);
                return isBulk;
            }
        }

        /// <summary>
        /// Get the testing load height for a compartment
        /// </summary>
        [RuleInterfaceVisible("TestingLoadHeight", "double", false, "Testing load height [m]")]
        public double TestingLoadHeight
        {
            get
            {
                // A missing record gives 0.0 here, while the user-input variant below signals
                // absence with NaN.
                if (CsisComp == null)
                    return 0.0;
                return CompartmentsDSF.GetCSISCompartmentTestingLoadHeight(CsisComp);
            }
        }

        /// <summary>
        /// Get the testing load height user input for a compartment
        /// </summary>
        [RuleInterfaceVisible("TestingLoadHeightUserInp", "double", false, "Testing load height [m]")]
        public double TestingLoadHeightUserInp
        {
            get
            {
                // The user value is stored in millimetres and returned in metres, e.g. 12500
                // becomes 12.5. NaN means no user value is defined.
                if (IsmTestHeightUserInpDefined)
                    return CsisComp.GetCCompGeometryAttr.mTestHeightUserInp / 1000.0;
                return double.NaN;
            }
        }

        /// <summary>
        /// Get if the testing load height user input for a compartment is defined
        /// </summary>
        [RuleInterfaceVisible("IsmTestHeightUserInpDefined", "bool", false, "Testing load height [m]")]
        public bool IsmTestHeightUserInpDefined
        {
            get
            {
                // A missing compartment or missing geometry attribute yields false instead of
                // throwing.
                return CsisComp?.GetCCompGeometryAttr?.IsmTestHeightUserInpDefined ?? false;
            }
        }

        /// <summary>
        /// Gets the string for the report page of the user specified testing load height in m.
        /// If the user specified value is False then the string "Rule value" is returned.
        /// </summary>
        public string TestingLoadHeightUserInpReport
        {
            get
            {
                // Converts millimetres to metres and rounds to 3 decimals, midpoint away from
                // zero, with the invariant culture so the separator is always a point: 12345.6 mm
                // becomes 12.3456 and then "12.346".
                if (IsmTestHeightUserInpDefined)
                    return (Math.Round((CsisComp.GetCCompGeometryAttr.mTestHeightUserInp / 1000.0), 3, MidpointRounding.AwayFromZero)).ToString("F3",
                        System.Globalization.CultureInfo.InvariantCulture);
                else
                    return "Rule value";
            }
        }

        /// <summary>
        /// Get the filling height sloshing for a compartment
        /// </summary>
        [RuleInterfaceVisible("FillingHeightSloshing", "double", false, "Filling height sloshing (h_fill)")]
        public double FillingHeightSloshing
        {
            get
            {
                // Returns 0.0 for external compartments and for a missing record; only then is the
                // bounding box read.
                if (IsExternal)
                    return 0.0;

                if (CsisComp == null)
                    return 0.0;

                // Only the bottom z (zs) of the bounding box is used, as the base for the filling
                // height.
                double xs = 0, ys = 0, xe = 0, ye = 0, zs = 0, ze = 0;
                CompartmentsDSF.GetCSISCompartmentBoundingBox(CsisComp, ref xs, ref ys, ref zs, ref xe, ref ye, ref ze);

                // Turns the absolute sloshing fill level into a height above the compartment
                // bottom, floored at zero: a fill level of 15 with zs 2 gives 13; a fill level
                // below the bottom gives 0.
                return Math.Max(CompartmentsDSF.GetCSISCompartmentFillingHeightSloshing(CsisComp) - zs, 0.0);
            }
        }

        /// <summary>
        /// Get the density for the compartment
        /// </summary>
        [RuleInterfaceVisible("DensitySloshing", "double", false, "Density for sloshing (rho_slh)")]
        public double DensitySloshing
        {
            get
            {
                if (IsExternal)
                    return 0.0;

                if (CsisComp == null)
                    return 0.0;

                // The density is returned as stored, with no unit conversion.
                return CompartmentsDSF.GetCSISCompartmentDensitySloshing(CsisComp);
            }
        }

        /// <summary>
        /// Get the maximum tank height for a compartment
        /// </summary>
        [RuleInterfaceVisible("MaximumTankHeight", "double", false, "Maximum tank height (h_max)")]
        public double MaximumTankHeight
        {
            get
            {
                if (IsExternal)
                    return 0.0;

                if (CsisComp == null)
                    return 0.0;

                double xs = 0, ys = 0, xe = 0, ye = 0, zs = 0, ze = 0;
                CompartmentsDSF.GetCSISCompartmentBoundingBox(CsisComp, ref xs, ref ys, ref zs, ref xe, ref ye, ref ze);

                // Tank height is the vertical extent of the bounding box, floored at zero, e.g. ze
                // 18 and zs 2 give 16.
                return Math.Max(ze - zs, 0.0);
            }
        }

        /// <summary>
        /// Gets whether the compartment is a prismatic cargo hold
        /// </summary>
        [RuleInterfaceVisible("IsPrismaticCargoHold", "bool", false, "IsPrismaticCargoHold")]
        public bool IsPrismaticCargoHold
        {
            get
            {
                // Passes the record through with no external or null check, unlike the
                // neighbouring getters.
                return CompartmentsDSF.GetCSISCompartmentPrismaticHold(CsisComp);
            }
        }

        /// <summary>
        /// Gets number of floors between transverse bulkheads
        /// </summary>
        [RuleInterfaceVisible("NumberOfFloors", "int", false, "Number of floors between transverse bulkheads")]
        public override int NumberOfFloors
        {
            get
            {
                // The count comes straight from the record; external compartments report 0.
                if (!IsExternal)
                    return CompartmentsDSF.GetCSISCompartmentNumberOfFloors(CsisComp);
                else
                    return 0;
            }
        }

        /// <summary>
        /// Gets number of longitudinal girders
        /// </summary>
        [RuleInterfaceVisible("NumberOfLongitudinalGirders", "int", false, "Number of longitudinal girders")]
        public int NumberOfLongitudinalGirders
        {
            get
            {
                if (!IsExternal)
                    return CompartmentsDSF.GetCSISCompartmentNumberOfLongitudinalGirders(CsisComp);
                else
                    return 0;
            }
        }

        /// <summary>
        /// Gets floor spacing [m]
        /// </summary>
        [RuleInterfaceVisible("FloorSpacing", "double", false, "Spacing of floors [m]")]
        public double FloorSpacing
        {
            get
            {
                // Spacing is stored in millimetres and returned in metres, e.g. 2550 becomes 2.55.
                if (!IsExternal)
                    return CompartmentsDSF.GetCSISCompartmentFloorSpacing(CsisComp) / 1000.0;
                else
                    return 0.0;
            }
        }

        /// <summary>
        /// Gets number transverse wash bulkheads
        /// </summary>
        [RuleInterfaceVisible("NumberOfWashBulkheads", "int", false, "Number of transverse wash bulkheads")]
        public override int NumberOfWashBulkheads
        {
            get
            {
                // External compartments report no wash bulkheads; otherwise the stored count is
                // returned as is.
                if (!IsExternal)
                    return CompartmentsDSF.GetCSISCompartmentNumberOfWashBulkheads(CsisComp);
                else
                    return 0;
            }
        }

        /// <summary>
        /// Gets net shear area of transverse wash bulkhead
        /// </summary>
        [RuleInterfaceVisible("NetShearAreaWashBulkhead", "double", false, "Net shear area of transverse wash bulkhead")]
        public double NetShearAreaWashBulkhead
        {
            get
            {
                // The shear areas and the moment of inertia below are returned as stored, without
                // the /1000 conversion applied to the spans and breadths.
                if (!IsExternal)
                    return CompartmentsDSF.GetCSISCompartmentNetShearAreaWashBulkhead(CsisComp);
                else
                    return 0.0;
            }
        }

        /// <summary>
        /// Gets net shear area of transverse PSM
        /// </summary>
        [RuleInterfaceVisible("NetShearAreaTransversePSM", "double", false, "Net shear area of transverse PSM")]
        public double NetShearAreaTransversePSM
        {
            get
            {
                if (!IsExternal)
                    return CompartmentsDSF.GetCSISCompartmentNetShearAreaTransversePSM(CsisComp);
                else
                    return 0.0;
            }
        }

        /// <summary>
        /// Gets net moment of inertia for transverse PSM
        /// </summary>
        [RuleInterfaceVisible("NetMomentOfInertiaTransversePSM", "double", false, "Net moment of inertia for transverse PSM [cm^4]")]
        public double NetMomentOfInertiaTransversePSM
        {
            get
            {
                if (!IsExternal)
                    return CompartmentsDSF.GetCSISCompartmentNetMomentOfInertiaTransversePSM(CsisComp);
                else
                    return 0.0;
            }
        }

        /// <summary>
        /// Gets mean span of transverse PSM
        /// </summary>
        [RuleInterfaceVisible("MeanSpanOfTransversePSM", "double", false, "Mean span of transverse PSM [m]")]
        public double MeanSpanOfTransversePSM
        {
            get
            {
                // The span is stored in millimetres; dividing by 1000 gives metres.
                if (!IsExternal)
                    return CompartmentsDSF.GetCSISCompartmentMeanSpanTransversePSM(CsisComp) / 1000.0;
                else
                    return 0.0;
            }
        }

        /// <summary>
        /// Gets mean span of cargo hold
        /// </summary>
        [RuleInterfaceVisible("MeanBreadthOfCargoHold", "double", false, "Mean breadth of cargo hold [m]")]
        public double MeanBreadthOfCargoHold
        {
            get
            {
                // Stored in millimetres and returned in metres; external compartments give 0.0.
                if (!IsExternal)
                    return CompartmentsDSF.GetCSISCompartmentMeanBreadthCargoHold(CsisComp) / 1000.0;
                else
                    return 0.0;
            }
        }

        /// <summary>
        /// Gets Minimum seagoing draught with Mh
        /// </summary>
        [RuleInterfaceVisible("TminFullSea", "double", false, "Minimum seagoing draught with Mh [m]")]
        public double TminFullSea
        {
            get
            {
                // The four draught getters return the stored value unchanged, or 0.0 for external
                // compartments.
                if (!IsExternal)
                    return CompartmentsDSF.GetCSISCompartmentTminFullSea(CsisComp);
                else
                    return 0.0;
            }
        }

        /// <summary>
        /// Gets Maximum seagoing draught with empty hold
        /// </summary>
        [RuleInterfaceVisible("TmaxEmptySea", "double", false, "Maximum seagoing draught with empty hold [m]")]
        public double TmaxEmptySea
        {
            get
            {
                if (!IsExternal)
                    return CompartmentsDSF.GetCSISCompartmentTmaxEmptySea(CsisComp);
                else
                    return 0.0;
            }
        }

        /// <summary>
        /// Gets Minimum harbour draught with Mh
        /// </summary>
        [RuleInterfaceVisible("TminFullHar", "double", false, "Minimum harbour draught with Mh [m]")]
        public double TminFullHar
        {
            get
            {
                if (!IsExternal)
                    return CompartmentsDSF.GetCSISCompartmentTminFullHar(CsisComp);
                else
                    return 0.0;
            }
        }

        /// <summary>
        /// Gets Maximum harbour draught with empty hold
        /// </summary>
        [RuleInterfaceVisible("TmaxEmptyHar", "double", false, "Maximum harbour draught with empty hold [m]")]
        public double TmaxEmptyHar
        {
            get
            {
                if (!IsExternal)
                    return CompartmentsDSF.GetCSISCompartmentTmaxEmptyHar(CsisComp);
                else
                    return 0.0;
            }
        }

        /// <summary>
        /// Gets the vessel area for the given CSIS compartment
        /// </summary>
        [RuleInterfaceVisible("VesselArea", "VesselAreaEnum", false, "VesselArea")]
        public override VesselAreaEnum VesselArea
        {
            get
            {
                if (IsExternal)
                    return VesselAreaEnum.Undefined;

                if (CsisComp == null)
                    return VesselAreaEnum.Undefined;

                // Classification runs once per instance. The order is parallel body, then the
                // midship group of holds and tanks, then after or forward peak by position, and
                // the first match wins.
                if (_vesselAreaEnum == null)
                {
                    // The compartment's x mid-point is divided by 1000 before it is compared with
                    // bounding-box x values from CompartmentsDSF.
                    double xMid = (MaxX + MinX) / 2 / 1000;

                    // These ±9.999E+100 sentinels stand for "nothing found". If the ship has no
                    // parallel-body compartments, minXParallel stays huge, so the parallel test is
                    // skipped and it does not limit the peak test below.
                    double minXParallel = 9.999E+100;
                    double maxXRight = -9.999E+100;

                    double startXAfterPeak = 9.999E+100;

                    // Parallel body
                    List<CCompartment> compartments = new List<CCompartment>();
                    // The x ranges of all parallel-body compartments are merged into one span from
                    // the smallest start to the largest end. A compartment whose mid-point lies
                    // strictly inside that span is Parallel, even if it sits in a gap between
                    // parallel-body compartments.
                    _ship.Compartments.CSISCompartments(CSRCompartmentTypeEnum.ParallelBody, compartments);
                    if (compartments.Count > 0)
                    {
                        foreach (CCompartment csisC in compartments)
                        {
                            double xs = 0, ys = 0, xe = 0, ye = 0, zs = 0, ze = 0;
                            CompartmentsDSF.GetCSISCompartmentBoundingBox(csisC, ref xs, ref ys, ref zs, ref xe, ref ye, ref ze);
                            minXParallel = Math.Min(minXParallel, xs);
                            maxXRight = Math.Max(maxXRight, xe);
                        }

                        if ((xMid > minXParallel) && (xMid < maxXRight))
                        {
                            _vesselAreaEnum = VesselAreaEnum.Parallel;
                        }
                    }

                    // Cargo holds
                    if (_vesselAreaEnum == null)
                    {
                        // Despite the list name, bunkers, peak tanks, ballast and wing tanks are
                        // collected along with the hold types, so all of them shape the midship
                        // group found below.
                        List<CCompartment> cargoHolds = new List<CCompartment>();
                        _ship.Compartments.CSISCompartments(CSRCompartmentTypeEnum.Bunker, cargoHolds);
                        _ship.Compartments.CSISCompartments(CSRCompartmentTypeEnum.LoadedHold, cargoHolds);
                        _ship.Compartments.CSISCompartments(CSRCompartmentTypeEnum.Floodable, cargoHolds);
                        _ship.Compartments.CSISCompartments(CSRCompartmentTypeEnum.CargoHold, cargoHolds);
                        _ship.Compartments.CSISCompartments(CSRCompartmentTypeEnum.WaterInHold, cargoHolds);
                        _ship.Compartments.CSISCompartments(CSRCompartmentTypeEnum.PeakTank, cargoHolds);
                        _ship.Compartments.CSISCompartments(CSRCompartmentTypeEnum.BallastWaterTank, cargoHolds);
                        _ship.Compartments.CSISCompartments(CSRCompartmentTypeEnum.DoubleBecket, cargoHolds);
                        _ship.Compartments.CSISCompartments(CSRCompartmentTypeEnum.WingBallast, cargoHolds);

                        if (cargoHolds.Count > 0)
                        {
                            // Exchange sort by x-centre in ascending order; each comparison
                            // refetches both bounding boxes. The grouping below relies on this
                            // order.
                            for (int i = 0; i < cargoHolds.Count - 1; i++)
                            {
                                for (int j = i + 1; j < cargoHolds.Count; j++)
                                {
                                    CCompartment csisC = cargoHolds[i];
                                    double xs = 0, ys = 0, xe = 0, ye = 0, zs = 0, ze = 0;
                                    CompartmentsDSF.GetCSISCompartmentBoundingBox(csisC, ref xs, ref ys, ref zs, ref xe, ref ye, ref ze);
                                    double xc = (xs + xe) / 2.0;

                                    CCompartment csisC2 = cargoHolds[j];
                                    double xs2 = 0, ys2 = 0, zs2 = 0, xe2 = 0, ye2 = 0, ze2 = 0;
                                    CompartmentsDSF.GetCSISCompartmentBoundingBox(csisC2, ref xs2, ref ys2, ref zs2, ref xe2, ref ye2, ref ze2);
                                    double xc2 = (xs2 + xe2) / 2.0;
                                    if (xc2 < xc)
                                    {
                                        cargoHolds[i] = csisC2;
                                        cargoHolds[j] = csisC;
                                    }
                                }
                            }

                            // Each extent is a two-element list [start, end]. Compartments are
                            // merged in sorted order into groups of neighbouring x ranges.
                            List<List<double>> cargoHoldsXExtent = new List<List<double>>();

                            foreach (CCompartment csisC in cargoHolds)
                            {
                                double xs = 0, ys = 0, xe = 0, ye = 0, zs = 0, ze = 0;
                                CompartmentsDSF.GetCSISCompartmentBoundingBox(csisC, ref xs, ref ys, ref zs, ref xe, ref ye, ref ze);

                                List<double> tempList = null;
                                for (int i = 0; (i < cargoHoldsXExtent.Count) && (tempList == null); i++)
                                {
                                    List<double> addToList = cargoHoldsXExtent[i];
                                    // A compartment joins the first group for which
                                    // GetOverlapLength is positive against the group's range
                                    // widened by 0.5 on each side, so a group [10, 30] is tested
                                    // as [9.5, 30.5]. Otherwise it starts a new group.
                                    if (UtilityMethods.GetOverlapLength(addToList[0] - 0.5, addToList[1] + 0.5, xs, xe) > 0)
                                        tempList = addToList;
                                }

                                if (tempList == null)
                                {
                                    tempList = new List<double>();
                                    tempList.Add(xs);
                                    tempList.Add(xe);
                                    cargoHoldsXExtent.Add(tempList);
                                }
                                else
                                {
                                    // Joining a group widens its range to cover the new
                                    // compartment.
                                    tempList[0] = Math.Min(tempList[0], xs);
                                    tempList[1] = Math.Max(tempList[1], xe);
                                }
                            }

                            List<double> middleList = null;

                            // Picks the group whose centre lies closest to Lbp/2 and records its
                            // start as the boundary for the after-peak test. With Lbp 200 and
                            // groups [20, 60] and [70, 170], the distances are 60 and 20, so [70,
                            // 170] wins and startXAfterPeak becomes 70.
                            double middleDist = 9.999E+100;
                            foreach (List<double> x0X1EX in cargoHoldsXExtent)
                            {
                                double distMiddle = Math.Abs((_ship.MainDimensions.Lbp / 2.0) - ((x0X1EX[0] + x0X1EX[1]) / 2.0));
                                if (distMiddle < middleDist)
                                {
                                    middleList = x0X1EX;
                                    middleDist = distMiddle;

                                    startXAfterPeak = x0X1EX[0];
                                }
                            }

                            // Because at least one compartment was grouped, middleList is set by
                            // now. A mid-point strictly inside the midship group makes the
                            // compartment CargoArea.
                            if ((xMid > middleList[0]) && (xMid < middleList[1]))
                            {
                                _vesselAreaEnum = VesselAreaEnum.CargoArea;
                            }
                        }
                    }

                    // After or forward peak
                    if (_vesselAreaEnum == null)
                    {
                        // Anything still unclassified is AfterPeak if it lies aft of both the
                        // parallel-body start and the midship-group start, and ForwardPeak
                        // otherwise. With no parallel body and startXAfterPeak 70, xMid 30 gives
                        // AfterPeak and xMid 180 gives ForwardPeak. With neither parallel body nor
                        // grouped compartments, both bounds stay huge and every compartment is
                        // AfterPeak.
                        if (xMid < Math.Min(minXParallel, startXAfterPeak))
                            _vesselAreaEnum = VesselAreaEnum.AfterPeak;
                        else
                            _vesselAreaEnum = VesselAreaEnum.ForwardPeak;
                    }
                }

                // Every branch above assigns a value before this point, so the nullable cache
                // holds a value here.
                return (VesselAreaEnum)_vesselAreaEnum;

            }
        }

        /// <summary>
        /// Gets if the given CSIS compartment is a ballast duct
        /// </summary>
        [RuleInterfaceVisible("IsBallastDuct", "bool", false, "IsBallastDuct")]
        public bool IsBallastDuct
        {
            get
            {
                // Returns false for every compartment, whatever its type or record.
                return false;
            }
        }

        /// <summary>
        /// Both flags below are plain type checks on Type.
        /// </summary>
        public bool IsMoonpool
        {
            get
            {
                return (Type == CSRCompartmentTypeEnum.Moonpool);
            }
        }

        public bool IsSeaChest
        {
            get
            {
                return (Type == CSRCompartmentTypeEnum.SeaChest);
            }
        }

        /// <summary>
        /// Gets the waterline height in damaged condition
        /// </summary>
        [RuleInterfaceVisible("WaterlineHeightInDamagedCondition", "double", false, "Waterline height in damaged condition [m]")]
        public double WaterlineHeightInDamagedCondition
        {
            get
            {
                // External compartments give 0.0; otherwise the stored damaged-condition waterline
                // height is returned.
                if (!IsExternal)
                    return CompartmentsDSF.GetCSISCompartmentWLHeightDamagedCondition(CsisComp);
                else
                    return 0.0;
            }
        }

        /// <summary>
        /// Gets if the given CSIS compartment is has no boundary to sea.
        /// </summary>
        [RuleInterfaceVisible("NoBoundaryToSea", "bool", false, "NoBoundaryToSea")]
        public bool NoBoundaryToSea
        {
            get
            {
                // Reads the record directly, with no external or null check.
                return CompartmentsDSF.GetCSISCompartmentNoBoundaryToSea(CsisComp);
            }
        }

        /// <summary>
        /// Gets heel points in aft
        /// </summary>
        [RuleInterfaceVisible("HeelPointsAft", "string", false, "Highest points in Heel Aft")]
        public string HeelPointsAft
        {
            get
            {
                // Delegates to the private formatter, which returns an empty string when the heel
                // points cannot be read.
                return GetHeelPointsAft();
            }
        }

        /// <summary>
        /// Gets heel points in fwd
        /// </summary>
        [RuleInterfaceVisible("HeelPointsFwd", "string", false, "Highest points in Heel Fwd")]
        public string HeelPointsFwd
        {
            get
            {
                return GetHeelPointsFwd();
            }
        }

        /// <summary>
        /// Gets the geometry of hopper tanks as coordinates of the points
        /// </summary>
        [RuleInterfaceVisible("HopperTankGeometry", "string", false, "Hopper tank geometry")]
        public string HopperTankGeometry
        {
            get
            {
                // Returns the two hopper outline points as a "y, z / y, z" string in millimetres,
                // or an empty string.
                return GetHopperTankGeometry();
            }
        }

        /// <summary>
        /// Gets the geometry of top wing tank as coordinates of the points
        /// </summary>
        [RuleInterfaceVisible("TopWingTankGeometry", "string", false, "Top wing tank geometry")]
        public string TopWingTankGeometry
        {
            get
            {
                // Returns the four top-wing outline points as a "y, z / y, z ..." string in
                // millimetres, or an empty string.
                return GetTopWingTankGeometry();
            }
        }

        #endregion

        /// <summary>
        /// Calculates the reference point (x0, y0, z0) for the compartment to be use for calculating pressure heads.
        /// </summary>
        public void ReferencePoint(double ax, double ay, double az, out double x0, out double y0, out double z0)
        {
            // All outputs start at zero, and external compartments return them unchanged.
            x0 = y0 = z0 = 0.0;
            if (_isExternal)
                return;

            // The threshold starts just below zero, so a point wins if its projection is greater
            // than -1e-6. If no point does, the outputs stay at zero.
            double max = (1.0E-6 * -1.0);
            double maxz = (1.0E-6 * -1.0);
            foreach (Point3D p in GeometryPoints)
            {
                // Projects each geometry point's offset from the centre of gravity onto the
                // acceleration vector with 9.81 added to the vertical part, and keeps the point
                // farthest along that direction.
                double d = ((ax * (p.X - this.xCg))
                                    + (ay * (p.Y - this.yCg))
                                    + ((az + 9.81) * (p.Z - this.zCg)));
                if (d > max)
                {
                    max = d;
                    x0 = p.X;
                    y0 = p.Y;
                    z0 = p.Z;
                }
                maxz = Math.Max(maxz, p.Z);
            }
            // When az is below -9.81 the vertical term becomes negative (az -12 gives -2.19), so
            // low points would win. z0 is then replaced by the highest geometry z, and x0 and y0
            // stay as found.
            if (az < (-1.0 * 9.81))
                z0 = maxz;

            // The shift is Lbp minus L, e.g. Lbp 200 and L 196 move x0 aft by 4.
            x0 = x0 - (_ship.MainDimensions.Lbp - _ship.MainDimensions.L); // pressure heads calculated in the [-L/2 ; L/2] coordinates
        }

        /// <summary>
        /// Returns list of stringers intersecting with segment. Output: z_st_k, h_k, h_k_1, l_st, b_st.
        /// </summary>
        public bool IsSegmentInStringerConnectionArea(double x, double sz, double ez, double hdb, double hdk,
                            List<double> z_st_k_list,
                            List<double> h_k_list,
                            List<double> h_k_1_list,
                            List<double> l_st_k_list,
                            List<double> b_st_k_list
                            )
        {
            // Any null output list makes the method return false with nothing appended. Otherwise
            // the five lists get one entry each per matching stringer, at the same index, after
            // whatever they already hold.
            if ((z_st_k_list == null) || (h_k_list == null) || (h_k_1_list == null) || (l_st_k_list == null) || (b_st_k_list == null))
                return false;

            if (IsExternal)
                return false;

            if (_csisComp == null)
                return false;

            double xs = 0, ys = 0, xe = 0, ye = 0, zs = 0, ze = 0;
            CompartmentsDSF.GetCSISCompartmentBoundingBox(_csisComp, ref xs, ref ys, ref zs, ref xe, ref ye, ref ze);

            bool isInStringerConnectionArea = false;
            // Checks the transverse bulkhead at the compartment's aft end (i = 0) and then at its
            // forward end (i = 1), both looked up with tolerance 1.0. The loop stops after the
            // first end that yields a match.
            for (int i = 0; (i <= 1) && (!isInStringerConnectionArea); i++)
            {
                CTransBulkPositionsRow frame = null;
                switch (i)
                {
                    case 0:
                        frame = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadAtX(xs, 1.0);
                        break;
                    case 1:
                        frame = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadAtX(xe, 1.0);
                        break;
                }

                if (frame != null)
                {
                    double posAftNGburs = 0.0, posAftGross = 0.0, posFwdNGburs = 0.0, posFwdGross = 0.0;
                    _ship.Bulkheads.TrvBhds.GetTransverseBulkheadWebFramePositions(frame, out posAftNGburs, out posAftGross, out posFwdNGburs, out posFwdGross);
                    List<CBhdStingersRow> stgList = new List<CBhdStingersRow>();
                    TrvBhds.GetTransverseBulkheadStringers(frame, stgList);
                    for (int k = 0; k < stgList.Count; k++)
                    {
                        CBhdStingersRow stg = stgList[k];
                        double pos = 0.0, pos2 = 0.0;
                        bool isAftOf = TrvBhds.GetStringerIsAftOfBulkhead(stg);

                        // At the aft-end bulkhead the x window runs from the bulkhead forward to
                        // its forward web frame. At the forward-end bulkhead it runs from the aft
                        // web frame to the bulkhead. The net or gross web-frame position is chosen
                        // by whether the stringer lies aft of the bulkhead.
                        if (i == 0)
                        {
                            pos = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadXPosition(frame);
                            if (isAftOf)
                                pos2 = posFwdNGburs;
                            else
                                pos2 = posFwdGross;
                        }
                        else
                        {
                            pos2 = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadXPosition(frame);
                            if (isAftOf)
                                pos = posAftNGburs;
                            else
                                pos = posAftGross;

                        }

                        // The x test is inclusive at both ends.
                        if ((x >= pos) && (x <= pos2))
                        {
                            double stgZ = TrvBhds.GetStringerZ(stg);
                            double minStgZ = stgZ;
                            // A stringer's zone runs from halfway down to the next list entry up
                            // to the stringer itself, e.g. z 12 with the next at 8 gives [10, 12].
                            // The last entry's zone reaches down to hdb. The code treats entry k+1
                            // as the stringer below.
                            if (k == (stgList.Count - 1))
                            {
                                minStgZ = hdb;
                            }
                            else
                            {
                                double stgZLower = TrvBhds.GetStringerZ(stgList[k + 1]);
                                minStgZ = stgZ - ((stgZ - stgZLower) / 2.0);
                            }
                            // Any positive overlap between the segment [sz, ez] and the zone
                            // records this stringer.
                            if (UtilityMethods.GetOverlapLength(sz, ez, minStgZ, stgZ) > 0)
                            {
                                isInStringerConnectionArea = true;
                                z_st_k_list.Add(TrvBhds.GetStringerZ(stg));
                                double h = 0.0;
                                // h_k is the height down to the next stringer, or 0.8·(z − hdb)
                                // for the last one, e.g. z 6 and hdb 2 give 3.2.
                                if (k == (stgList.Count - 1))
                                {
                                    h = 0.8 * (TrvBhds.GetStringerZ(stg) - hdb);
                                }
                                else
                                {
                                    h = TrvBhds.GetStringerZ(stg) - TrvBhds.GetStringerZ(stgList[k + 1]);
                                }
                                h_k_list.Add(h);

                                double h_9 = 0.0;
                                // h_k_1 is the height up to the previous stringer, or 0.8·(hdk −
                                // z) for the first one, e.g. hdk 20 and z 16 give 3.2.
                                if (k == 0)
                                {
                                    h_9 = 0.8 * (hdk - TrvBhds.GetStringerZ(stg));
                                }
                                else
                                {
                                    h_9 = TrvBhds.GetStringerZ(stgList[k - 1]) - TrvBhds.GetStringerZ(stg);
                                }
                                h_k_1_list.Add(h_9);

                                // Connection length and load breadth come straight from the
                                // stringer row.
                                double l_st = TrvBhds.GetStringerConnectionLength(stg);
                                l_st_k_list.Add(l_st);

                                double b_st = TrvBhds.GetStringerLoadBreadth(stg);
                                b_st_k_list.Add(b_st);
                            }
                        }
                    }


                }
            }
            return isInStringerConnectionArea;
        }

        /// <summary>
        /// Get the frame at a given Xpos
        /// </summary>
        public string GetFrameAtXpos(double xPos)
        {
            // External compartments get an empty string; otherwise a new FrameTable is built for
            // each lookup.
            if (IsExternal)
                return "";

            FrameTable ft = new FrameTable(_ship);
            return ft.GetFrameAtXpos(xPos);
        }

        /// <summary>
        /// Gets heel points in aft
        /// </summary>
        private string GetHeelPointsAft()
        {
            string sPoints = "";
            double xHeel = 0, y1Heel = 0, z1Heel = 0, y2Heel = 0, z2Heel = 0;
            double xHeelFwd = 0, y3HeelFwd = 0, z3HeelFwd = 0, y4HeelFwd = 0, z4HeelFwd = 0;
            // One call returns both the aft and forward heel points; this method keeps the aft
            // set. If the call reports failure, the empty string is returned.
            bool b = CompartmentsDSF.GetCSISCompartmentMaxPointsInHeelEx(this.CsisComp, ref xHeel, ref y1Heel, ref z1Heel, ref y2Heel, ref z2Heel,
                                    ref xHeelFwd, ref y3HeelFwd, ref z3HeelFwd, ref y4HeelFwd, ref z4HeelFwd, true);
            if (b)
            {
                // x is multiplied by 1000 before the frame lookup. The result reads "frame, y1,
                // z1, y2, z2", with the coordinates in millimetres.
                sPoints = GetFrameAtXpos(xHeel * 1000);

                sPoints = AddPoint2String(sPoints, y1Heel);
                sPoints = AddPoint2String(sPoints, z1Heel);
                sPoints = AddPoint2String(sPoints, y2Heel);
                sPoints = AddPoint2String(sPoints, z2Heel);
            }
            return sPoints;
        }

        /// <summary>
        /// Gets heel points in fwd
        /// </summary>
        private string GetHeelPointsFwd()
        {
            string sPoints = "";
            double xHeel = 0, y1Heel = 0, z1Heel = 0, y2Heel = 0, z2Heel = 0;
            double xHeelFwd = 0, y3HeelFwd = 0, z3HeelFwd = 0, y4HeelFwd = 0, z4HeelFwd = 0;
            bool b = CompartmentsDSF.GetCSISCompartmentMaxPointsInHeelEx(this.CsisComp, ref xHeel, ref y1Heel, ref z1Heel, ref y2Heel, ref z2Heel,
                                    ref xHeelFwd, ref y3HeelFwd, ref z3HeelFwd, ref y4HeelFwd, ref z4HeelFwd, true);
            if (b)
            {
                // Same layout as the aft string, built from the forward x and the third and fourth
                // points.
                sPoints = GetFrameAtXpos(xHeelFwd * 1000);

                sPoints = AddPoint2String(sPoints, y3HeelFwd);
                sPoints = AddPoint2String(sPoints, z3HeelFwd);
                sPoints = AddPoint2String(sPoints, y4HeelFwd);
                sPoints = AddPoint2String(sPoints, z4HeelFwd);
            }
            return sPoints;
        }

        /// <summary>
        /// Add a point to the string
        /// </summary>
        private string AddPoint2String(string sPoints, double PointInM)
        {
            // The number is formatted with the current culture, unlike
            // TestingLoadHeightUserInpReport, so the decimal separator can vary between machines.
            double pointInMM = PointInM * 1000;
            return (sPoints + ", " + pointInMM.ToString());
        }

        /// <summary>
        /// Gets the geometry of hopper tank as coordinates of the points
        /// </summary>
        private string GetHopperTankGeometry()
        {
            string sPoints = "";

            double y1Hopper, z1Hopper, y2Hopper, z2Hopper, y3Hopper, z3Hopper, l1Hopper;
            // When the geometry is available, point 2 is written before point 1. The other outputs
            // are not included in the string.
            bool b = CompartmentsDSF.GetCSISCompartmentHopperGeometry(CsisComp, out y1Hopper, out z1Hopper, out y2Hopper, out z2Hopper, out y3Hopper, out z3Hopper, out l1Hopper);
            if (b)
            {
                sPoints = AddYZ2String(sPoints, y2Hopper, z2Hopper);
                sPoints = AddYZ2String(sPoints, y1Hopper, z1Hopper);
            }
            return sPoints;
        }

        /// <summary>
        /// Gets the geometry of wing tank as coordinates of the points
        /// </summary>
        private string GetTopWingTankGeometry()
        {
            string sPoints = "";

            double y1Top, z1Top, y2Top, z2Top, y3Top, z3Top, y4Top, z4Top;
            bool b = CompartmentsDSF.GetCSISCompartmentTopSideTankGeometry(CsisComp, out y1Top, out z1Top, out y2Top, out z2Top, out y3Top, out z3Top, out y4Top, out z4Top);
            if (b)
            {
                // The four top-wing points are written in reverse order, from point 4 back to
                // point 1.
                sPoints = AddYZ2String(sPoints, y4Top, z4Top);
                sPoints = AddYZ2String(sPoints, y3Top, z3Top);
                sPoints = AddYZ2String(sPoints, y2Top, z2Top);
                sPoints = AddYZ2String(sPoints, y1Top, z1Top);
            }
            return sPoints;
        }

        /// <summary>
        /// Add a y,z point to the string
        /// </summary>
        private string AddYZ2String(string sPoints, double yPointInM, double zPointInM)
        {
            // The first pair has no prefix and later pairs are joined with " / ". Starting from
            // empty, (1.5, 2.0) and then (3.0, 4.5) give "1500, 2000 / 3000, 4500".
            if (!String.IsNullOrEmpty(sPoints))
                sPoints = sPoints + " / " + (yPointInM * 1000).ToString() + ", " + (zPointInM * 1000).ToString();
            else
                sPoints = (yPointInM * 1000).ToString() + ", " + (zPointInM * 1000).ToString();
            return sPoints;
        }

        /// <summary>
        /// Get user-specified corrosion addition if applicable
        /// </summary>
        public bool GetUserSpecifiedCorrosionAddition(out double tc)
        {
            // tc stays 0.0 on every path that returns false.
            tc = 0.0;

            if (!IsUserSpecifiedCorrosionAdditionApplicable())
                return false;

            if (_csisComp == null)
                return false;

            // A null corrosion-addition column counts as not specified; otherwise the stored value
            // is returned as is.
            if (_csisComp.IsmCorrosionAdditionNull())
                return false;

            tc = _csisComp.mCorrosionAddition;
            return true;
        }

        /// <summary>
        /// Returns true if user-specified corrosion addition is applicable of the current unit
        /// </summary>
        public bool IsUserSpecifiedCorrosionAdditionApplicable()
        {
            // User-specified corrosion addition applies only on drilling units or
            // production-and-storage units, and never to external compartments.
            if (!_ship.ApplicableRules.IsDrillingUnit && !_ship.ApplicableRules.IsProductionAndStorageUnit)
                return false;

            // Corrosion addition is only applicable for compartments that are defined
            if (IsExternal)
                return false;

            return true;
        }

        /// <summary>
        /// Returns true if the compartemnt has an LFL load assigned in prescriptive strength. If so, it must be looked at for acceptabiltiy.
        /// </summary>
        public bool IsCompartmentWithLFL_Prescriptive()
        {
            // Returns true at the first prescriptive loading condition that gives this compartment
            // an LFL load. There is no external or null check before the lookup.
            foreach (DNVRV5LoadingCondition lc in _ship.Loads.DNVRV5Prescriptive.LoadingConditions)
            {
                DNVRV5CompartmentLoad cl = lc.CompartmentLoad(CsisComp, false);
                if ((cl != null) && (cl.LoadType == CompLoadTypeEnum.LFL))
                    return true;
            }
            return false;
        }
    }
}
