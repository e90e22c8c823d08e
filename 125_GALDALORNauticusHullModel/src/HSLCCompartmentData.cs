/*
 * Exposes rule-engine properties for one compartment of an HSLC ship model. It reads the
 * compartment's CSIS record through CompartmentsDSF and combines it with ship-wide data such as
 * loading conditions, bulkheads, stringers and main dimensions. Most properties first return a
 * neutral value (0, false, Undefined or an empty string) when the compartment is external or has
 * no CSIS record, and only then delegate or compute. The geometric queries share one pattern: take
 * the compartment bounding box, look up the transverse bulkheads at its minimum and maximum x, and
 * test a given position against zones derived from them. The vessel-area classification is worked
 * out from machinery spaces and fuel-oil tank groups on first use and cached for later reads.
 */
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.ShipRules.Common;
using System;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class HSLCCompartmentData : CompartmentData
    {
        /// <summary>
        /// Cache for VesselArea; it stays null until the first read on a compartment that has a
        /// CSIS record and is not external, and is never recomputed for this instance after that.
        /// </summary>
        private VesselAreaEnum? _vesselAreaEnum;


        /// <summary>
        /// Resets the shared base fields to null and false; the three-argument constructor chains
        /// here before assigning them.
        /// </summary>
        public HSLCCompartmentData() : base()
        {
            _ship = null;
            CsisComp = null;
            _isExternal = false;
        }
        public HSLCCompartmentData(Ship ship, CCompartment csisComp, bool isExternal) : this()
        {
            _ship = ship;
            CsisComp = csisComp;
            // A missing CSIS record forces the compartment to count as external, which is what
            // lets most getters below test only IsExternal before calling CompartmentsDSF.
            _isExternal = isExternal || (CsisComp == null);
        }

        /// <summary>
        /// Returns true only for cargo holds, and only when some loading condition of the chosen
        /// analysis puts water ballast in this compartment or when its hold number is among the
        /// ship's seagoing ballast holds. analysisType is compared exactly with "fatigue" and
        /// "prescriptive"; any other value skips the condition scan but still runs the ballast-hold
        /// check.
        /// </summary>
        [RuleInterfaceVisible("IsCargoHoldWithWaterBallastLoad", "bool", false, "IsCargoHoldWithWaterBallastLoad")]
        public bool IsCargoHoldWithWaterBallastLoad(string analysisType)
        {
            if (Type == CSRCompartmentTypeEnum.CargoHold)
            {
                if (analysisType == "fatigue")
                {
                    // A new fatigue load set is built from the ship on every call, so this branch
                    // costs one construction plus a scan of all its conditions.
                    CSRHFatigueLoads loads = new(_ship);
                    foreach (CSRHLoadingCondition loadCondition in loads.LoadingConditions)
                    {
                        // A null load for this compartment is skipped; only a load of type WB ends
                        // the search with true.
                        CSRHCompartmentLoadFatigue csrCompLoad = loadCondition.CompartmentLoad(CsisComp);
                        if (csrCompLoad != null)
                        {
                            if (csrCompLoad.LoadType == CompLoadTypeEnum.WB)
                            {
                                return true;
                            }
                        }
                    }
                }
                else if (analysisType == "prescriptive")
                {
                    foreach (HSLCLoadingCondition loadCondition in _ship.Loads.HSLCPrescriptive.LoadingConditions)
                    {
                        // Same rule as the fatigue branch, applied to the prescriptive loading
                        // conditions stored on the ship.
                        HSLCCompartmentLoad csrCompLoad = loadCondition.CompartmentLoad(CsisComp);
                        if (csrCompLoad != null)
                        {
                            if (csrCompLoad.LoadType == CompLoadTypeEnum.WB)
                            {
                                return true;
                            }
                        }
                    }
                }
                // Fallback when no scanned condition has ballast here: the list is filled with the
                // hold numbers designated as seagoing ballast holds, and this compartment's hold
                // number is looked up in it.
                List<int> ballastHolds = new();
                UtilityMethods.GetHoldsAssignedAsBallastHoldsSeagoing(_ship.CsisShip, ballastHolds);
                int holdNo = CompartmentsDSF.GetCSISCompartmentHoldNo(CsisComp);
                if (ballastHolds.Contains(holdNo))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only for the fuel-oil and HFO barrel types; every other compartment type falls
        /// through the switch and returns false.
        /// </summary>
        public bool IsPressureValveApplicable
        {
            get
            {
                bool isPressureValveApplicable = false;
                switch (Type)
                {
                    case CSRCompartmentTypeEnum.FuelOilBarrel:
                    case CSRCompartmentTypeEnum.HFOBarrel:
                        isPressureValveApplicable = true;
                        break;
                }
                return isPressureValveApplicable;
            }
        }
        /// <summary>
        /// These three read the CSIS record directly, without the IsExternal or null guard used by
        /// the other getters.
        /// </summary>
        public bool IsPressureValveEnabled => CompartmentsDSF.CSISCompartmentPressureValveEnabled(CsisComp);
        public bool IsTankDesignedForEmptyingWithAirOverpressure => CompartmentsDSF.CSISCompartmentIsTankDesignedForEmptyingWithAirOverpressure(CsisComp);
        public double P0_TanksDesignedForEmptyingWithAirOverpressure => CompartmentsDSF.CSISCompartmentP0ForTankDesignedForEmptyingWithAirOverpressure(CsisComp);

        [RuleInterfaceVisible("TestingLoadHeight", "double", false, "Testing load height [m]")]
        public double TestingLoadHeight
        {
            get
            {
                // Checks only for a missing CSIS record, not IsExternal, so an external
                // compartment that has a record still returns its stored testing height.
                if (CsisComp == null)
                {
                    return 0;
                }

                return CompartmentsDSF.GetCSISCompartmentTestingLoadHeight(CsisComp);
            }
        }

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
                double MinX = 0, MinY = 0, MinZ = 0, MaxX = 0, MaxY = 0, MaxZ = 0;
                CompartmentsDSF.GetCSISCompartmentBoundingBox(CsisComp, ref MinX, ref MinY, ref MinZ, ref MaxX, ref MaxY, ref MaxZ);
                // Turns the stored filling level into a height above the compartment bottom and
                // clamps it at 0; e.g. level 15 with MinZ 3 gives 12, while level 2 gives max(-1,
                // 0) = 0.
                return Math.Max(CompartmentsDSF.GetCSISCompartmentFillingHeightSloshing(CsisComp) - MinZ, 0);
            }
        }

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
                return CompartmentsDSF.GetCSISCompartmentDensitySloshing(CsisComp);
            }
        }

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

                double MinX = 0, MinY = 0, MinZ = 0, MaxX = 0, MaxY = 0, MaxZ = 0;
                CompartmentsDSF.GetCSISCompartmentBoundingBox(CsisComp, ref MinX, ref MinY, ref MinZ, ref MaxX, ref MaxY, ref MaxZ);
                // Tank height is the vertical extent of the bounding box; e.g. MinZ 2 and MaxZ 18
                // give 16, and the clamp keeps a degenerate box from giving a negative value.
                return Math.Max(MaxZ - MinZ, 0);
            }
        }


        /// <summary>
        /// Both heel properties rerun the heel-point query and the frame lookup on every read.
        /// </summary>
        [RuleInterfaceVisible("HeelPointsAft", "string", false, "Highest points in Heel Aft")]
        public string HeelPointsAft => GetHeelPointsAft();

        [RuleInterfaceVisible("HeelPointsFwd", "string", false, "Highest points in Heel Fwd")]
        public string HeelPointsFwd => GetHeelPointsFwd();

        [RuleInterfaceVisible("NumberOfFloors", "int", false, "Number of floors between transverse bulkheads")]
        public override int NumberOfFloors
        {
            get
            {
                // Only IsExternal is tested here, because the three-argument constructor makes a
                // null CSIS record imply external.
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentNumberOfFloors(CsisComp);
                }
                else
                {
                    return 0;
                }
            }
        }

        [RuleInterfaceVisible("NumberOfLongitudinalGirders", "int", false, "Number of longitudinal girders")]
        public int NumberOfLongitudinalGirders
        {
            get 
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentNumberOfLongitudinalGirders(CsisComp);
                }
                return 0;
            }
        }

        [RuleInterfaceVisible("FloorSpacing", "double", false, "Spacing of floors [m]")]
        public double FloorSpacing
        {
            get
            {
                if (!IsExternal)
                {
                    // Divided by 1000, the same millimetre-to-metre scaling noted on
                    // MeanSpanOfTransversePSM, so a stored 2400 becomes 2.4.
                    return CompartmentsDSF.GetCSISCompartmentFloorSpacing(CsisComp) / 1000;
                }
                else
                {
                    return 0;
                }
            }
        }

        [RuleInterfaceVisible("NumberOfWashBulkheads", "int", false, "Number of transverse wash bulkheads")]
        public override int NumberOfWashBulkheads
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentNumberOfWashBulkheads(CsisComp);
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// The wash-bulkhead and PSM section properties pass the CSIS values through unscaled; only
        /// the mean span of the PSM is converted.
        /// </summary>
        [RuleInterfaceVisible("NetShearAreaWashBulkhead", "double", false, "Net shear area of transverse wash bulkhead")]
        public double NetShearAreaWashBulkhead
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentNetShearAreaWashBulkhead(CsisComp);
                }
                else
                {
                    return 0;
                }
            }
        }

        [RuleInterfaceVisible("NetShearAreaTransversePSM", "double", false, "Net shear area of transverse PSM")]
        public double NetShearAreaTransversePSM
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentNetShearAreaTransversePSM(CsisComp);
                }
                else
                {
                    return 0;
                }
            }
        }

        [RuleInterfaceVisible("NetMomentOfInertiaTransversePSM", "double", false, "Net moment of inertia for transverse PSM [cm^4]")]
        public double NetMomentOfInertiaTransversePSM
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentNetMomentOfInertiaTransversePSM(CsisComp);
                }
                else
                {
                    return 0;
                }
            }
        }

        [RuleInterfaceVisible("MeanSpanOfTransversePSM", "double", false, "Mean span of transverse PSM [m]")]
        public double MeanSpanOfTransversePSM
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentMeanSpanTransversePSM(CsisComp) / 1000; //mm -> m
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// The four draught properties pass the CSIS values through unchanged and give 0 for
        /// external compartments.
        /// </summary>
        [RuleInterfaceVisible("TminFullSea", "double", false, "Minimum seagoing draught with Mh [m]")]
        public double TminFullSea
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentTminFullSea(CsisComp);
                }
                else
                {
                    return 0;
                }
            }
        }
        [RuleInterfaceVisible("TmaxEmptySea", "double", false, "Maximum seagoing draught with empty hold [m]")]
        public double TmaxEmptySea
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentTmaxEmptySea(CsisComp);
                }
                else
                {
                    return 0;
                }
            }
        }

        [RuleInterfaceVisible("TminFullHar", "double", false, "Minimum harbour draught with Mh [m]")]
        public double TminFullHar
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentTminFullHar(CsisComp);
                }
                else
                {
                    return 0;
                }
            }
        }

        [RuleInterfaceVisible("TmaxEmptyHar", "double", false, "Maximum harbour draught with empty hold [m]")]
        public double TmaxEmptyHar
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentTmaxEmptyHar(CsisComp);
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Classifies the compartment by the midpoint of its base-class x extent. A midpoint inside
        /// the span of all machinery spaces gives MachinerySpace; failing that, inside the fuel-oil
        /// tank group nearest mid-length gives CargoArea. Otherwise a midpoint below the lower x
        /// limit of both zones gives ForeBody and anything else gives AfterBody. External or
        /// record-less compartments return Undefined without touching the cache.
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

                if (CsisComp == null)
                {
                    return VesselAreaEnum.Undefined;
                }

                if (_vesselAreaEnum == null)
                {
                    // MinX and MaxX here are the base-class members, not the locals used
                    // elsewhere. Dividing their sum by 2000 halves it and converts mm to m in one
                    // step; e.g. 40000 and 50000 give 45.
                    double midX = (MaxX + MinX) / 2000;//From mm to m
                    // Sentinel limits: with no machinery space the engine-room limits stay at
                    // ±9.999e+100, and with no tank group the tank limit stays at the large value.
                    // The final ForeBody test then compares only against whichever limit was
                    // found, and with neither found every midpoint counts as ForeBody.
                    double engineRoomLimitFwd = 9.999e+100;
                    double engineRoomLimitAft = -9.999e+100;
                    double nearestTankGroupLimitFwd = 9.999e+100;
                    List<CCompartment> engineRooms = new();
                    _ship.Compartments.CSISCompartments(CSRCompartmentTypeEnum.MachinerySpace, engineRooms);
                    if (engineRooms.Count > 0)
                    {
                        foreach (CCompartment engineRoom in engineRooms)
                        {
                            double minX = 0, minY = 0, minZ = 0, maxX = 0, maxY = 0, maxZ = 0;
                            CompartmentsDSF.GetCSISCompartmentBoundingBox(engineRoom, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
                            // The machinery zone runs from the smallest minX to the largest maxX
                            // over all machinery spaces, so separate engine rooms merge into one
                            // span that includes any gap between them.
                            engineRoomLimitFwd = Math.Min(engineRoomLimitFwd, minX);
                            engineRoomLimitAft = Math.Max(engineRoomLimitAft, maxX);
                        }
                        // Strict inequalities mean a midpoint lying exactly on a zone limit is not
                        // machinery space.
                        if (midX > engineRoomLimitFwd && midX < engineRoomLimitAft)
                        {
                            _vesselAreaEnum = VesselAreaEnum.MachinerySpace;
                        }
                    }
                    if (!_vesselAreaEnum.HasValue)
                    {
                        // Both calls append to the same list, so HFO and fuel-oil barrel tanks are
                        // grouped together.
                        List<CCompartment> tanks = new();
                        _ship.Compartments.CSISCompartments(CSRCompartmentTypeEnum.HFOBarrel, tanks);
                        _ship.Compartments.CSISCompartments(CSRCompartmentTypeEnum.FuelOilBarrel, tanks);
                        if (tanks.Count > 0)
                        {
                            // Exchange sort by bounding-box mid x, ascending: for each slot i, any
                            // later tank with a smaller midpoint is swapped in. comp1 is re-read
                            // for every j, so the comparison always uses the current occupant of
                            // slot i.
                            for (int i = 0; i < tanks.Count - 1; i++)
                            {
                                for (int j = i + 1; j < tanks.Count; j++)
                                {
                                    CCompartment comp1 = tanks[i];
                                    double minX1 = 0, minY1 = 0, minZ1 = 0, maxX1 = 0, maxY1 = 0, maxZ1 = 0;
                                    CompartmentsDSF.GetCSISCompartmentBoundingBox(comp1, ref minX1, ref minY1, ref minZ1, ref maxX1, ref maxY1, ref maxZ1);
                                    double compX1 = (minX1 + maxX1) / 2;
                                    CCompartment comp2 = tanks[j];
                                    double minX2 = 0, minY2 = 0, minZ2 = 0, maxX2 = 0, maxY2 = 0, maxZ2 = 0;
                                    CompartmentsDSF.GetCSISCompartmentBoundingBox(comp2, ref minX2, ref minY2, ref minZ2, ref maxX2, ref maxY2, ref maxZ2);
                                    if ((minX2 + maxX2) / 2 < compX1)
                                    {
                                        tanks[i] = comp2;
                                        tanks[j] = comp1;
                                    }
                                }
                            }
                            // Each group is a two-element list [min x, max x]. Walking the tanks
                            // in x order, a tank joins the first group whose range, widened by 0.5
                            // on each side, gives a positive GetOverlapLength with the tank, and
                            // that group is stretched to cover it; otherwise the tank starts a new
                            // group. E.g. group [10, 20] is tested as [9.5, 20.5], so a tank at
                            // [20.3, 25] joins and the group becomes [10, 25].
                            List<List<double>> tankGroups = new();
                            foreach (CCompartment tank in tanks)
                            {
                                double minX = 0, minY = 0, minZ = 0, maxX = 0, maxY = 0, maxZ = 0;
                                CompartmentsDSF.GetCSISCompartmentBoundingBox(tank, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
                                List<double> groupRec = null;
                                for (int j = 0; j < tankGroups.Count && groupRec == null; j++)
                                {
                                    List<double> currGroupRec = tankGroups[j];
                                    if (UtilityMethods.GetOverlapLength(currGroupRec[0] - 0.5, currGroupRec[1] + 0.5, minX, maxX) > 0)
                                    {
                                        groupRec = currGroupRec;
                                    }
                                }
                                if (groupRec == null)
                                {
                                    groupRec = new List<double>();
                                    groupRec.Add(minX);
                                    groupRec.Add(maxX);
                                    tankGroups.Add(groupRec);
                                }
                                else
                                {
                                    groupRec[0] = Math.Min(groupRec[0], minX);
                                    groupRec[1] = Math.Max(groupRec[1], maxX);
                                }
                            }
                            // The group whose midpoint lies closest to Lbp / 2 is taken as the
                            // cargo zone, and its lower x limit is kept for the ForeBody test.
                            // Because the comparison is strict, a tie keeps the earlier, lower-x
                            // group.
                            List<double> nearestTankGroup = null;
                            double nearestTankGroupDistance = 9.999e+100;
                            foreach (List<double> tankGroup in tankGroups)
                            {
                                double currDistance = Math.Abs(_ship.MainDimensions.Lbp / 2.0 - (tankGroup[0] + tankGroup[1]) / 2);
                                if (currDistance < nearestTankGroupDistance)
                                {
                                    nearestTankGroup = tankGroup;
                                    nearestTankGroupDistance = currDistance;
                                    nearestTankGroupLimitFwd = tankGroup[0];
                                }
                            }
                            // CargoArea needs the midpoint strictly inside the chosen group;
                            // otherwise classification falls through to the fore/aft split.
                            if (midX > nearestTankGroup[0] && midX < nearestTankGroup[1])
                            {
                                _vesselAreaEnum = VesselAreaEnum.CargoArea;
                            }
                        }
                    }
                    if (!_vesselAreaEnum.HasValue)
                    {
                        // A midpoint below the lower of the two zone limits gives ForeBody; e.g.
                        // machinery [5, 15] and cargo group [30, 120] give a limit of 5, so
                        // midpoint 3 is ForeBody and midpoint 20, outside both zones, is
                        // AfterBody.
                        if (midX < Math.Min(engineRoomLimitFwd, nearestTankGroupLimitFwd))
                        {
                            _vesselAreaEnum = VesselAreaEnum.ForeBody;
                        }
                        else
                        {
                            _vesselAreaEnum = VesselAreaEnum.AfterBody;
                        }
                    }
                }

                return _vesselAreaEnum.Value;
            }
        }

        /// <summary>
        /// Constant false for every HSLC compartment.
        /// </summary>
        [RuleInterfaceVisible("IsBallastDuct", "bool", false, "IsBallastDuct")]
        public bool IsBallastDuct
        {
            get
            {
                return false;
            }
        }
        
        [RuleInterfaceVisible("WaterlineHeightInDamagedCondition", "double", false, "Waterline height in damaged condition [m]")]
        public double WaterlineHeightInDamagedCondition
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentWLHeightDamagedCondition(CsisComp);
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Paired with WaterlineHeightInDamagedCondition so callers can check whether the CSIS
        /// record defines that height before using it; external compartments report false.
        /// </summary>
        public bool WaterlineHeightInDamadgedConditionIsDefined
        {
            get
            {
                if (!IsExternal)
                {
                    return CompartmentsDSF.GetCSISCompartmentWLHeightDamagedConditionIsDefined(CsisComp);
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Finds the geometry point that lies farthest along the effective acceleration (ax, ay, az
        /// + 9.81) from the centre of gravity (xCg, yCg, zCg), i.e. the point that maximises the
        /// dot product of that vector with its offset from the centre of gravity. All three outputs
        /// stay 0 for external compartments.
        /// </summary>
        public void ReferencePoint(double ax, double ay, double az, out double x0, out double y0, out double z0)
        {
            x0 = y0 = z0 = 0;
            if (_isExternal)
            {
                return;
            }
            // Starting just below zero means only points with a projection above -1e-6 can be
            // chosen; if none qualifies, the outputs stay 0 before the final x shift. When two
            // points tie, the first in GeometryPoints order is kept.
            double maxRes = -1e-6;
            double maxHeight = -1e-6;
            foreach (Point3D point in GeometryPoints)
            {
                // E.g. ax = 1, ay = 0, az = 0 give weights (1, 0, 9.81), so a point offset (2, 0,
                // 1) from the centre of gravity scores 11.81 and beats one at (0, 0, 1), which
                // scores 9.81.
                double res = ax * (point.X - xCg) + ay * (point.Y - yCg) + (az + 9.81) * (point.Z - zCg);
                if (res > maxRes)
                {
                    maxRes = res;
                    x0 = point.X;
                    y0 = point.Y;
                    z0 = point.Z;
                }
                maxHeight = Math.Max(maxHeight, point.Z);
            }

            // When az is below -9.81 the vertical weight az + 9.81 turns negative and the search
            // favours low points, so z0 is replaced by the highest z of any geometry point while
            // x0 and y0 keep the chosen point.
            if (az < -9.81) // in rotational area, use top of compartment
            {
                z0 = maxHeight;
            }
            // Shifts x by the difference between Lbp and L; e.g. Lbp 200 and L 195 lower x0 by 5.
            x0 = x0 - (_ship.MainDimensions.Lbp - _ship.MainDimensions.L); // Transform to XPos
        }

        /// <summary>
        /// Tests whether the vertical segment sz..ez at position x lies in the stringer area of a
        /// transverse bulkhead at either x end of the compartment. For every matching stringer it
        /// appends one index-aligned entry to each of the five lists: stringer z, height to the
        /// stringer below, height to the stringer above, connection length and load breadth. The
        /// lists are appended to and never cleared. hdb and hdk serve as the lower and upper
        /// reference heights for the lowest and the top stringer.
        /// </summary>
        public bool IsSegmentInStringerConnectionArea(double x, double sz, double ez, double hdb, double hdk, List<double> z_st_k_list, List<double> h_k_list, List<double> h_k_1_list,
            List<double> l_st_k_list, List<double> b_st_k_list)
        {
            if (z_st_k_list == null || h_k_list == null || h_k_1_list == null || l_st_k_list == null || b_st_k_list == null)
            {
                return false;
            }

            if (IsExternal)
            {
                return false;
            }
            if (_csisComp == null)
            {
                return false;
            }

            double MinX = 0, MinY = 0, MinZ = 0, MaxX = 0, MaxY = 0, MaxZ = 0;
            CompartmentsDSF.GetCSISCompartmentBoundingBox(_csisComp, ref MinX, ref MinY, ref MinZ, ref MaxX, ref MaxY, ref MaxZ);

            bool foundStringerArea = false;

            // Pass 0 uses the bulkhead at the compartment's MinX and pass 1 the one at MaxX. The
            // second pass is skipped once the first finds a match, but within one bulkhead every
            // stringer is checked, so several entries can be appended.
            for (int i = 0; i <= 1 && !foundStringerArea; i++)
            {

                CTransBulkPositionsRow csisBulk = null;

                switch (i)
                {
                    case 0:
                        csisBulk = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadAtX(MinX);
                        break;
                    case 1:
                        csisBulk = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadAtX(MaxX);
                        break;
                }

                if (csisBulk != null)
                {
                    //The bulkhead is not exactly at the end of the compartment. However in Nauticus Hull/GUI,
                    //        we extend the bulkhead to the end of compartment at the creation when the bulkhead is added.
                    double x_lb = 0, x_rb = 0, x_lw = 0, x_rw = 0;
                    _ship.Bulkheads.TrvBhds.GetTransverseBulkheadWebFramePositions(csisBulk, out x_lb, out x_rb, out x_lw, out x_rw);
                    List<CBhdStingersRow> csisStringers = new();
                    // The neighbour logic below depends on that ordering: index j - 1 is the
                    // stringer above and j + 1 the one below.
                    TrvBhds.GetTransverseBulkheadStringers(csisBulk, csisStringers); //bhdStringers sorted with Z descending order

                    for (int j = 0; j < csisStringers.Count; j++)
                    {
                        CBhdStingersRow csisStringer = csisStringers[j];
                        double xStringer = 0, distTo1stWebFrame = 0;
                        bool isAft = TrvBhds.GetStringerIsAftOfBulkhead(csisStringer);
                        // Builds an x window [xStringer, distTo1stWebFrame] on the compartment
                        // side of the bulkhead. For the MinX bulkhead it runs from the bulkhead
                        // position to the left or right web frame position, chosen by the
                        // stringer's aft flag. For the MaxX bulkhead it runs from the left or
                        // right bulkhead-side position up to the bulkhead position. When the lower
                        // bound exceeds the upper one, the window admits no x.
                        if (i == 0)
                        {
                            xStringer = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadXPosition(csisBulk);
                            if (isAft)
                                distTo1stWebFrame = x_lw;
                            else
                                distTo1stWebFrame = x_rw;
                        }
                        else
                        {
                            distTo1stWebFrame = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadXPosition(csisBulk);
                            if (isAft)
                                xStringer = x_lb;
                            else
                                xStringer = x_rb;
                        }
                        if (x >= xStringer && x <= distTo1stWebFrame)//correct side of bulkhead
                        {
                            double ZSTk = TrvBhds.GetStringerZ(csisStringer);
                            double StringerAreaLow;
                            // The stringer area reaches from halfway down to the next lower
                            // stringer up to the stringer itself, or from hdb for the lowest one;
                            // e.g. stringers at 20, 14 and 8 give the areas [17, 20], [11, 14] and
                            // [hdb, 8].
                            if (j == csisStringers.Count - 1)
                            {
                                StringerAreaLow = hdb;
                            }
                            else
                            {
                                double ZSTkNext = TrvBhds.GetStringerZ(csisStringers[j + 1]);
                                StringerAreaLow = ZSTk - (ZSTk - ZSTkNext) / 2;
                            }
                            // A match needs a positive GetOverlapLength between the segment sz..ez
                            // and the stringer area.
                            if (UtilityMethods.GetOverlapLength(sz, ez, StringerAreaLow, ZSTk) > 0)
                            {
                                foundStringerArea = true;
                                z_st_k_list.Add(TrvBhds.GetStringerZ(csisStringer));
                                double hk;
                                // With the same stringers, hk is 6 for z 20 and 6 for z 14, while
                                // the lowest stringer gives 0.8 * (8 - hdb); e.g. hdb 2 gives 4.8.
                                if (j == csisStringers.Count - 1)//last stringer
                                {
                                    hk = 0.8 * (TrvBhds.GetStringerZ(csisStringer) - hdb);
                                }
                                else
                                {
                                    hk = TrvBhds.GetStringerZ(csisStringer) - TrvBhds.GetStringerZ(csisStringers[j + 1]);
                                }
                                h_k_list.Add(hk);

                                double hk_1 = 0;
                                // hk_1 is the gap to the stringer above, or 0.8 * (hdk - z) for
                                // the top one; e.g. hdk 25 and a top stringer at 20 give 4.
                                if (j == 0)//Top stringer
                                {
                                    hk_1 = 0.8 * (hdk - TrvBhds.GetStringerZ(csisStringer));
                                }
                                else
                                {
                                    hk_1 = (TrvBhds.GetStringerZ(csisStringers[j - 1]) - TrvBhds.GetStringerZ(csisStringer));
                                }
                                h_k_1_list.Add(hk_1);

                                double lstk = TrvBhds.GetStringerConnectionLength(csisStringer);
                                l_st_k_list.Add(lstk);

                                double bstk = TrvBhds.GetStringerLoadBreadth(csisStringer);
                                b_st_k_list.Add(bstk);
                            }
                        }
                    }
                }
            }
            return foundStringerArea;
        }

        /// <summary>
        /// Decides whether x lies in a zone where longitudinal sloshing pressure against a
        /// transverse bulkhead applies, and returns that bulkhead's x in xBhd. The zones next to
        /// the end bulkheads at MinX and MaxX are checked first, and distance_lt stays 0 for them.
        /// Only when x is in neither are the wash bulkheads tried, in which case distance_lt
        /// receives the wash bulkhead's distance to its first web frame.
        /// </summary>
        public override bool IsPositionInLongitudinalSloshingPressureArea(double x, double z, out double distance_lt, out double xBhd)
        {
            xBhd = 0;
            distance_lt = 0;
            if (IsExternal)
            {
                return false;
            }
            if (_csisComp == null)
            {
                return false;
            }

            double MinX = 0, MinY = 0, MinZ = 0, MaxX = 0, MaxY = 0, MaxZ = 0;
            CompartmentsDSF.GetCSISCompartmentBoundingBox(_csisComp, ref MinX, ref MinY, ref MinZ, ref MaxX, ref MaxY, ref MaxZ);

            // Find structural x coordinate in XPos system
            double xBhdFwd = MinX;
            // When no bulkhead is found at an end, the zone limit and the bulkhead position both
            // default to that end of the bounding box.
            double xBhdAft = MaxX;
            double xMinZoneFwd = MinX;
            double xMinZoneAft = MaxX;

            for (int i = 0; i <= 1; i++)
            {
                CTransBulkPositionsRow csisBulk = null;
                switch (i)
                {
                    case 0:
                        csisBulk = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadAtX(MinX);
                        break;
                    case 1:
                        csisBulk = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadAtX(MaxX);
                        break;
                }
                if (csisBulk != null)
                {
                    double xBhdPos = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadXPosition(csisBulk);
                    double xLeftBh = 0, xRightBh = 0, xLeftWebFrames = 0, xRightWebFrames = 0;
                    _ship.Bulkheads.TrvBhds.GetTransverseBulkheadWebFramePositions(csisBulk, out xLeftBh, out xRightBh, out xLeftWebFrames, out xRightWebFrames);
                    switch (i)
                    {
                        case 0:
                            {
                                // The forward zone limit moves to 0.001 past the lower of the
                                // bulkhead and its left web frames, and stays at MinX when the two
                                // coincide. E.g. a bulkhead at 10 and web frames at 12 give a
                                // limit of 10.001, so x 10.0005 is in the zone and x 11 is not.
                                if (Math.Abs(xBhdPos - xLeftWebFrames) > 0)
                                {
                                    xMinZoneFwd = Math.Min(xBhdPos, xLeftWebFrames) + 0.001;
                                }
                                xBhdFwd = xBhdPos;
                            }
                            break;
                        case 1:
                            {
                                // Mirror rule at MaxX, using the right bulkhead-side position with
                                // Max and stepping 0.001 back; e.g. a bulkhead at 60 and a right
                                // position of 58 give 59.999.
                                if (Math.Abs(xBhdPos - xRightBh) > 0)
                                {
                                    xMinZoneAft = Math.Max(xBhdPos, xRightBh) - 0.001;
                                }
                                xBhdAft = xBhdPos;
                            }
                            break;
                    }
                }
            }
            bool foundPressureZone = false;
            // An x at or before the forward limit maps to the MinX bulkhead, and one at or beyond
            // the aft limit maps to the MaxX bulkhead; if the two limits cross, the first test
            // wins.
            if (x <= xMinZoneFwd)
            {
                foundPressureZone = true;
                xBhd = xBhdFwd;
            }
            else if (x >= xMinZoneAft)
            {
                foundPressureZone = true;
                xBhd = xBhdAft;
            }

            //Transverse wash bulkheads
            if (!foundPressureZone)
            {
                // Wash bulkhead zones are XPos ± DistanceTo1stWebFrame, widened by 0.001; e.g.
                // XPos 40 with distance 2.5 gives [37.499, 42.501]. The first matching bulkhead in
                // list order wins, and xMinZoneFwd and xMinZoneAft are reused here as scratch
                // values.
                List<TransverseWashBhdHSLC> listTransverBhd = GetTransverseWashBulkheadsHSLC();
                for (int i = 0; i < listTransverBhd.Count && !foundPressureZone; i++)
                {
                    xMinZoneFwd = listTransverBhd[i].XPos - listTransverBhd[i].DistanceTo1stWebFrame - 0.001;
                    xMinZoneAft = listTransverBhd[i].XPos + listTransverBhd[i].DistanceTo1stWebFrame + 0.001;
                    if (x >= xMinZoneFwd && x <= xMinZoneAft)
                    {
                        foundPressureZone = true;
                        xBhd = listTransverBhd[i].XPos;
                        distance_lt = listTransverBhd[i].DistanceTo1stWebFrame;
                    }
                }
            }

            return foundPressureZone;
        }

        /// <summary>
        /// Formats the aft point of the heel query as a frame label followed by the aft min Z, max
        /// Z, min Y and max Y, each added as ", " plus the value in mm. Returns an empty string
        /// when the query reports failure.
        /// </summary>
        private string GetHeelPointsAft()
        {
            string sPoints = "";
            double pointAftX = 0, pointAftMinZ = 0, pointAftMaxZ = 0, pointAftMinY = 0, pointAftMaxY = 0;
            double pointFwdX = 0, pointFwdMinZ = 0, pointFwdMaxZ = 0, pointFwdMinY = 0, pointFwdMaxY = 0;

            // One query fills both the aft and the forward outputs; only the aft half is used
            // here.
            if (CompartmentsDSF.GetCSISCompartmentMaxPointsInHeelEx(CsisComp, ref pointAftX, ref pointAftMinZ, ref pointAftMaxZ, ref pointAftMinY,
                ref pointAftMaxY, ref pointFwdX, ref pointFwdMinZ, ref pointFwdMaxZ, ref pointFwdMinY, ref pointFwdMaxY, true))
            {
                FrameTable ft = new FrameTable(_ship);
                // The x value is multiplied by 1000 before the frame lookup, the same scaling
                // AddPoint2String applies to the other values.
                sPoints = ft.GetFrameAtXpos(pointAftX * 1000);

                sPoints = AddPoint2String(sPoints, pointAftMinZ);
                sPoints = AddPoint2String(sPoints, pointAftMaxZ);
                sPoints = AddPoint2String(sPoints, pointAftMinY);
                sPoints = AddPoint2String(sPoints, pointAftMaxY);
            }
            return sPoints;
        }
        /// <summary>
        /// Same query and format as GetHeelPointsAft, but built from the forward point's x, Z and Y
        /// values.
        /// </summary>
        private string GetHeelPointsFwd()
        {
            string sPoints = "";
            double pointAftX = 0, pointAftMinZ = 0, pointAftMaxZ = 0, pointAftMinY = 0, pointAftMaxY = 0;
            double pointFwdX = 0, pointFwdMinZ = 0, pointFwdMaxZ = 0, pointFwdMinY = 0, pointFwdMaxY = 0;
            if (CompartmentsDSF.GetCSISCompartmentMaxPointsInHeelEx(CsisComp, ref pointAftX, ref pointAftMinZ, ref pointAftMaxZ, ref pointAftMinY,
                ref pointAftMaxY, ref pointFwdX, ref pointFwdMinZ, ref pointFwdMaxZ, ref pointFwdMinY, ref pointFwdMaxY, true))
            {
                FrameTable ft = new FrameTable(_ship);
                sPoints = ft.GetFrameAtXpos(pointFwdX * 1000);

                sPoints = AddPoint2String(sPoints, pointFwdMinZ);
                sPoints = AddPoint2String(sPoints, pointFwdMaxZ);
                sPoints = AddPoint2String(sPoints, pointFwdMinY);
                sPoints = AddPoint2String(sPoints, pointFwdMaxY);
            }
            return sPoints;
        }
        /// <summary>
        /// Appends ", " and the value times 1000; e.g. "S" and 1.5 give "S, 1500". The double is
        /// converted with default formatting, so its decimal separator follows the current culture.
        /// </summary>
        private string AddPoint2String(string sPoints, double PointInM)
        {
            double pointInMM = PointInM * 1000;
            return sPoints + ", " + pointInMM;
        }


        
    }
}
