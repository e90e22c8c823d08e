using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// This class is based on the CompartmentData class, but the properties are
    /// either defined in the method pool on CompAndLoads level,
    /// or overridden to be legacy consistent with earlier CSRH method,
    /// to simplify converting rule code or upgrading option in CSISmap which were
    /// not available earlier.
    /// This also (as opposite of the base class) supports assining the whole object instead of piecewise.
    /// </summary>
    public class CSRHCompartmentData : CompartmentData
    {
        /// <summary>
        /// Each nullable field caches its property's value on first read. Later changes to CsisComp
        /// or the ship are not reflected.
        /// </summary>
        private bool? _isCompartmentBulkCargo;
        private double? _testingLoadHeight;
        private double? _fillingheightSloshing;
        private double? _densityForSloshing;
        private double? _maxTankHeight;
        private bool? _isPrismatic;
        private string _heelPointsAft;
        private string _heelPointsFwd;
        private int? _numberOfFloors;
        private double? _floorSpacing;
        private int? _numberOfWashBulkheads;
        private double? _netShearAreaWashBulkhead;
        private double? _netShearAreaTransversePSM;
        private double? _netMomentOfInertiaTransversePSM;
        
        /// <summary>
        /// CSRHCompartmentData default constructor
        /// </summary>
        public CSRHCompartmentData()
        {
            _ship = null;
            CsisComp = null;
            _isExternal = false;
        }
        
        public CSRHCompartmentData(Ship ship, CompAndLoadsDS.CCompartment csisComp, bool isExternal)
        {
            _ship = ship;
            CsisComp = csisComp;
            // A compartment with no CSIS source is always treated as external.
            _isExternal = isExternal || (null == CsisComp);
        }
        
        /// <summary>
        /// Check if a cargo hold is scantled as ballast for a given analysis type
        /// ("fatigue"/"static"/"prescriptive")
        /// </summary>
        /// <param name="analysisType"></param>
        /// <returns></returns>
        [RuleInterfaceVisible("IsCargoHoldWithWaterBallastLoad", "bool", false, "IsCargoHoldWithWaterBallastLoad")]
        public bool IsCargoHoldWithWaterBallastLoad(string analysisType)
        {
            // Only cargo holds can return true; every other type returns false without any
            // lookups.
            if (Type == CSRCompartmentTypeEnum.CargoHold)
            {
                if (analysisType == "fatigue")
                {
                    // A new fatigue load set is built on every call, so repeated calls repeat that
                    // work.
                    var fatigueConditions = new CSRHFatigueLoads(_ship);
                    foreach (CSRHLoadingCondition loadingCondition in fatigueConditions.LoadingConditions)
                    {
                        CSRHCompartmentLoadFatigue compLoad = loadingCondition.CompartmentLoad(CsisComp);
                        if (null != compLoad && compLoad.LoadType == CompLoadTypeEnum.WB)
                        {
                            return true;
                        }
                    }
                }
                else if (analysisType == "prescriptive")
                {
                    foreach (CSRHLoadingCondition loadingCondition in _ship.Loads.CSRHPrescriptive.LoadingConditions)
                    {
                        CSRHCompartmentLoadFatigue compLoad = loadingCondition.CompartmentLoad(CsisComp);
                        if (null != compLoad && compLoad.LoadType == CompLoadTypeEnum.WB)
                        {
                            return true;
                        }
                    }
                }
                
                // Reached for any analysis type, including unrecognised ones, after no ballast
                // loading was found. A hold assigned as ballast in seagoing conditions counts
                // regardless of analysisType.
                var ballastHoldsAssignedInSeagoing = new List<int>();
                UtilityMethods.GetHoldsAssignedAsBallastHoldsSeagoing(_ship.CsisShip, ballastHoldsAssignedInSeagoing);
                var holdNo = CompartmentsDSF.GetCSISCompartmentHoldNo(CsisComp);
                if (ballastHoldsAssignedInSeagoing.Contains(holdNo))
                {
                    return true;
                }
            }

            return false;
        }
        
        [RuleInterfaceVisible("IsCompartmentBulkCargo", "bool", false, "IsCompartmentBulkCargo")]
        public bool IsCompartmentBulkCargo
        {
            get
            {
                if (!_isCompartmentBulkCargo.HasValue)
                {
                    _isCompartmentBulkCargo = Type == CSRCompartmentTypeEnum.CargoHold;
                }

                return _isCompartmentBulkCargo.Value;
            }
        }
        
        /// <summary>
        /// Testing load height for the compartment [m]
        /// </summary>
        [RuleInterfaceVisible("TestingLoadHeight", "double", false, "Testing load height [m]")]
        public double TestingLoadHeight
        {
            get
            {
                if (!_testingLoadHeight.HasValue)
                {
                    // Without a CSIS compartment the height is 0, and that value is cached.
                    _testingLoadHeight = null == CsisComp ? 0.0 : CompartmentsDSF.GetCSISCompartmentTestingLoadHeight(CsisComp);
                }

                return _testingLoadHeight.Value;
            }
        }

        public string TestingLoadHeightUserInpReport
        {
            get
            {
                // Throws when CsisComp is null. Only a stored test height that is zero or positive
                // counts as user input; it is stored in mm, so 12500 is reported as "12.5".
                if (!CsisComp.GetCCompGeometryAttr.IsmTestHeightNull() &&
                    CsisComp.GetCCompGeometryAttr.mTestHeight >= 0)
                {
                    return (CsisComp.GetCCompGeometryAttr.mTestHeight / 1000.0).ToString();
                }
                else
                {
                    return "Rule value";
                }
            }
        }
        
        /// <summary>
        /// Filling height sloshing (h_fill)
        /// </summary>
        [RuleInterfaceVisible("FillingHeightSloshing", "double", false, "Filling height sloshing (h_fill)")]
        public double FillingHeightSloshing
        {
            get
            {
                if (IsExternal)
                {
                    return 0.0;
                }

                if (null == CsisComp)
                {
                    return 0.0;
                }
                
                if (!_fillingheightSloshing.HasValue)
                {
                    // Only zmin from the bounding box is used, to turn the absolute filling level
                    // into a height above the tank bottom.
                    double xmin = 0.0, ymin = 0.0, zmin = 0.0, xmax = 0.0, ymax = 0.0, zmax = 0.0;
                    CompartmentsDSF.GetCSISCompartmentBoundingBox(CsisComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax,
                        ref zmax);

                    // Clamped at 0 when the filling level lies below the tank bottom, for example
                    // a level of 3.0 with zmin 4.2 gives 0.
                    _fillingheightSloshing =
                        Math.Max(CompartmentsDSF.GetCSISCompartmentFillingHeightSloshing(CsisComp) - zmin, 0.0);
                }

                return _fillingheightSloshing.Value;
            }
        }

        /// <summary>
        /// Density for sloshing (rho_slh) [t/m3]
        /// </summary>
        [RuleInterfaceVisible("DensitySloshing", "double", false, "Density for sloshing (rho_slh)")]
        public double DensitySloshing
        {
            get
            {
                // External or missing compartments return 0 before the cache is read, and that 0
                // is not cached.
                if (IsExternal)
                {
                    return 0.0;
                }

                if (null == CsisComp)
                {
                    return 0.0;
                }
                
                if (!_densityForSloshing.HasValue)
                {
                    _densityForSloshing = CompartmentsDSF.GetCSISCompartmentDensitySloshing(CsisComp);
                }

                return _densityForSloshing.Value;
            }
        }
        
        /// <summary>
        /// Maximum tank height (h_max)
        /// </summary>
        [RuleInterfaceVisible("MaximumTankHeight", "double", false, "Maximum tank height (h_max)")]
        public double MaximumTankHeight
        {
            get
            {
                if (IsExternal)
                {
                    return 0.0;
                }

                if (null == CsisComp)
                {
                    return 0.0;
                }
                
                if (!_maxTankHeight.HasValue)
                {
                    double xmin = 0.0, ymin = 0.0, zmin = 0.0, xmax = 0.0, ymax = 0.0, zmax = 0.0;
                    CompartmentsDSF.GetCSISCompartmentBoundingBox(CsisComp, ref xmin, ref ymin, ref zmin, ref xmax,
                        ref ymax, ref zmax);

                    // Height is the bounding box depth, for example zmax 18.5 and zmin 2.0 give
                    // 16.5, clamped so it is never negative.
                    _maxTankHeight = Math.Max(zmax - zmin, 0.0);
                }

                return _maxTankHeight.Value;
            }
        }

        /// <summary>
        /// Prismatic
        /// </summary>
        [RuleInterfaceVisible("IsPrismaticCargoHold", "bool", false, "IsPrismaticCargoHold")]
        public bool IsPrismaticCargoHold
        {
            get
            {
                if (!_isPrismatic.HasValue)
                {
                    _isPrismatic = CompartmentsDSF.GetCSISCompartmentPrismaticHold(CsisComp);
                }

                return _isPrismatic.Value;
            }
        }
        
        /// <summary>
        /// Aft highest points in heel [frame, y mm, z mm, y mm, z mm]
        /// </summary>
        [RuleInterfaceVisible("HeelPointsAft", "string", false, "Highest points in Heel Aft")]
        public string HeelPointsAft
        {
            get
            {
                // An empty result is never cached, so a compartment without heel points queries
                // again on every read.
                if (string.IsNullOrWhiteSpace(_heelPointsAft))
                {
                    _heelPointsAft = GetHeelPointsAft();
                }

                return _heelPointsAft;
            }
        }

        /// <summary>
        /// Forward highest points in heel [frame, y mm, z mm, y mm, z mm]
        /// </summary>
        [RuleInterfaceVisible("HeelPointsFwd", "string", false, "Highest points in Heel Fwd")]
        public string HeelPointsFwd
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_heelPointsFwd))
                {
                    _heelPointsFwd = GetHeelPointsFwd();
                }

                return _heelPointsFwd;
            }
        }
        
        /// <summary>
        /// Hopper tank geometry, formatted as
        /// "y1, z1 / y2, z2 / ..."
        /// </summary>
        [RuleInterfaceVisible("HopperTankGeometry", "string", false, "Hopper tank geometry")]
        public string HopperTankGeometry
        {
            // Not cached; the string is rebuilt on each read.
            get { return GetHopperTankGeometry(); }
        }

        /// <summary>
        /// Top wing tank geometry, formatted as
        /// "y1, z1 / y2, z2 / ..."
        /// </summary>
        [RuleInterfaceVisible("TopWingTankGeometry", "string", false, "Top wing tank geometry")]
        public string TopWingTankGeometry
        {
            get { return GetTopWingTankGeometry(); }
        }

        /// <summary>
        /// Number of floors (n_fl)
        /// </summary>
        [RuleInterfaceVisible("NumberOfFloors", "int", false, "Number of floors between transverse bulkheads")]
        public override int NumberOfFloors
        {
            get
            {
                if (!_numberOfFloors.HasValue)
                {
                    // Unlike the sloshing properties, there is no check for a null CsisComp, only
                    // for IsExternal.
                    _numberOfFloors =
                        IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentNumberOfFloors(CsisComp);
                }

                return _numberOfFloors.Value;
            }
        }
        
        /// <summary>
        /// Floor spacing (b_fl) [m]
        /// </summary>
        [RuleInterfaceVisible("FloorSpacing", "double", false, "Spacing of floors [m]")]
        public double FloorSpacing
        {
            get
            {
                if (!_floorSpacing.HasValue)
                {
                    // The source value is in mm and is converted to m, so 800 gives 0.8.
                    _floorSpacing = IsExternal ? 0.0 : CompartmentsDSF.GetCSISCompartmentFloorSpacing(CsisComp) / 1000.0;
                }

                return _floorSpacing.Value;
            }
        }

        /// <summary>
        /// Number of pairs of transverse wash bulkheads (n_wt)
        /// </summary>
        [RuleInterfaceVisible("NumberOfWashBulkheads", "int", false, "Number of transverse wash bulkheads")]
        public override int NumberOfWashBulkheads
        {
            get
            {
                if (!_numberOfWashBulkheads.HasValue)
                {
                    _numberOfWashBulkheads =
                        IsExternal ? 0 : CompartmentsDSF.GetCSISCompartmentNumberOfWashBulkheads(CsisComp);
                }

                return _numberOfWashBulkheads.Value;
            }
        }

        /// <summary>
        /// Net shear area of transverse wash bulkhead [m^2]
        /// </summary>
        [RuleInterfaceVisible("NetShearAreaWashBulkhead", "double", false, "Net shear area of transverse wash bulkhead")]
        public double NetShearAreaWashBulkhead
        {
            get
            {
                if (!_netShearAreaWashBulkhead.HasValue)
                {
                    _netShearAreaWashBulkhead =
                        IsExternal ? 0d : CompartmentsDSF.GetCSISCompartmentNetShearAreaWashBulkhead(CsisComp);
                }

                return _netShearAreaWashBulkhead.Value;
            }
        }

        /// <summary>
        /// Net shear area for transverse PSM [m^2]
        /// </summary>
        [RuleInterfaceVisible("NetShearAreaTransversePSM", "double", false, "Net shear area of transverse PSM")]
        public double NetShearAreaTransversePSM
        {
            get
            {
                if (!_netShearAreaTransversePSM.HasValue)
                {
                    _netShearAreaTransversePSM =
                        IsExternal ? 0d : CompartmentsDSF.GetCSISCompartmentNetShearAreaTransversePSM(CsisComp);
                }

                return _netShearAreaTransversePSM.Value;
            }
        }

        /// <summary>
        /// Net moment of inertia for transverse PSM [m^4]
        /// </summary>
        [RuleInterfaceVisible("NetMomentOfInertiaTransversePSM", "double", false, "Net moment of inertia for transverse PSM")]
        public double NetMomentOfInertiaTransversePSM
        {
            get
            {
                if (!_netMomentOfInertiaTransversePSM.HasValue)
                {
                    _netMomentOfInertiaTransversePSM =
                        IsExternal ? 0d : CompartmentsDSF.GetCSISCompartmentNetMomentOfInertiaTransversePSM(CsisComp);
                }

                return _netMomentOfInertiaTransversePSM.Value;
            }
        }

        /// <summary>
        /// Find the boundary point, which has the greatest contribution to the angle (dot product) between
        /// the unit vector with the given (global) components and the vector from the center of gravity (xCg,yCg,zCg) to the
        /// given boundary point.
        /// Given boundary point is in model coordinates, by adjusting the forward coordinate with LPP-L
        /// </summary>
        /// <param name="ax"> x-component of unit vector</param>
        /// <param name="ay"> y-component of unit vector</param>
        /// <param name="az"> z-component of unit vector</param>
        /// <param name="x0">x0 and y0 is reference point which will keep the value if the geometry not exist</param>
        /// <param name="y0"></param>
        /// <param name="z0"></param>
        public void ReferencePoint(double ax, double ay, double az, out double x0, out double y0, out double z0)
        {
            x0 = 0.0;
            y0 = 0.0;
            z0 = 0.0;

            if (_isExternal)
                return;

            // The small negative start lets a point with zero contribution still be selected.
            var contributionToZ = -1E-6;
            // calculates with calculated x/y/z
            foreach (Point3D bp in GeometryPoints)
            {
                // Adds gravity, 9.81, to the vertical component, so the vertical offset is
                // weighted by az plus 9.81 rather than az alone.
                var contribution = ax * (bp.X - xCg) + ay * (bp.Y - yCg) + (az + 9.81) * (bp.Z - zCg);
                if (!(contribution > contributionToZ)) continue;
                contributionToZ = contribution;
                x0 = bp.X;
                y0 = bp.Y;
                z0 = bp.Z;
            }

            // Shifts the forward coordinate by (L − Lbp). The shift is also applied when no point
            // was selected, so the fallback x0 is not 0 whenever the two lengths differ.
            x0 = x0 - (_ship.MainDimensions.Lbp - _ship.MainDimensions.L);
        }

        /// <summary>
        /// Helper method to find the stringer connection area
        /// </summary>
        /// <param name="x">The base frame X position.</param>
        /// <param name="sz">The pressure strip lower limit.</param>
        /// <param name="ez">The pressure strip upper limit.</param>
        /// <param name="hdb">The distance from the strip lower limit to the bottom tank.</param>
        /// <param name="hdk">The distance from the strip upper limit to the top of the cargo hold.</param>
        /// <param name="z_st_k_list">The z location of the stringers in the connection area [m]</param>
        /// <param name="h_k_list">The vertical distance between the point and the k-1 stringer [m]</param>
        /// <param name="h_k_1_list">The vertical distance between the point and the k+1 stringer [m]</param>
        /// <param name="l_st_k_list">The heigth of the affected area of k-th stringer [m]</param>
        /// <param name="b_st_k_list">The breadth of the affected area of k-th stringer [m]</param>
        /// <returns></returns>
        public bool IsSegmentInStringerConnectionArea(double x, double sz, double ez, double hdb, double hdk,
            List<double> z_st_k_list, List<double> h_k_list, List<double> h_k_1_list, List<double> l_st_k_list,
            List<double> b_st_k_list)
        {
            // Guard clauses to avoid unnecessary iteration.
            if (z_st_k_list == null || h_k_list == null || h_k_1_list == null || l_st_k_list == null || b_st_k_list == null)
            {
                return false;
            }

            // External or unresolved compartments never lie in a connection area, and the output
            // lists are left unchanged.
            if (IsExternal || null == _csisComp)
            {
                return false;
            }

            double xsmin = 0.0, ysmin = 0.0, zsmin = 0.0, xsmax = 0.0, ysmax = 0.0, zsmax = 0.0;
            CompartmentsDSF.GetCSISCompartmentBoundingBox(_csisComp, ref xsmin, ref ysmin, ref zsmin, ref xsmax, ref ysmax,
                ref zsmax);

            var inside = false;

            // Checks the bulkhead at the aft end of the compartment, then the one at the forward
            // end, and stops after the first side that matched.
            for (var side = 0; side <= 1 && !inside; side++)
            {
                CTransBulkPositionsRow row = null;
                switch (side)
                {
                    case 0:
                        row = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadAtX(xsmin);
                        break;
                    case 1:
                        row = _ship.Bulkheads.TrvBhds.GetTransverseBulkheadAtX(xsmax);
                        break;
                }

                if (row != null)
                {
                    //get web frame positions of transverse bulkhead
                    double xPosMinPrev;
                    double xPosMaxPrev;
                    double xPosMinNext;
                    double xPosMaxNext;
                    _ship.Bulkheads.TrvBhds.GetTransverseBulkheadWebFramePositions(row, out xPosMinPrev, out xPosMaxPrev,
                        out xPosMinNext, out xPosMaxNext);

                    var stringerRows = new List<CBhdStingersRow>();
                    TrvBhds.GetTransverseBulkheadStringers(row, stringerRows);

                    // The stringers are expected to be ordered from the top down,
                    // so the first one is the uppermost and the last one the lowest.
                    for (var stringerIndex = 0; stringerIndex < stringerRows.Count; stringerIndex++)
                    {
                        // get position info of the considered stringer
                        var row_stringer = stringerRows[stringerIndex];
                        double StringerLongPositionMin;
                        double StringerLongPositionMax;

                        // get aft of FPP boolean info
                        var is_aft_of_FPP = TrvBhds.GetStringerIsAftOfBulkhead(row_stringer);

                        // aft bulkhead
                        if (side == 0)
                        {
                            // transverse position
                            StringerLongPositionMin =
                                _ship.Bulkheads.TrvBhds.GetTransverseBulkheadXPosition(row);

                            // long position
                            if (is_aft_of_FPP)
                            {
                                StringerLongPositionMax = xPosMinNext;
                            }
                            else
                            {
                                StringerLongPositionMax = xPosMaxNext;
                            }
                        }
                        // fwd bulkhead
                        else
                        {
                            // transverse position
                            StringerLongPositionMax =
                                    _ship.Bulkheads.TrvBhds.GetTransverseBulkheadXPosition(row);

                            // long position
                            if (is_aft_of_FPP)
                            {
                                StringerLongPositionMin = xPosMinPrev;
                            }
                            else
                            {
                                StringerLongPositionMin = xPosMaxPrev;
                            }
                        }

                        // within bounding area
                        if (!((x >= StringerLongPositionMin &&
                                x <= StringerLongPositionMax)))
                        {
                            continue;
                        }

                        var z_st_k = TrvBhds.GetStringerZ(row_stringer);

                        // The lower limit of the band is halfway to the next stringer down. For
                        // the lowest stringer the band reaches down to hdb.
                        var z_st_lower = z_st_k;
                        if (stringerIndex == stringerRows.Count - 1)
                        {
                            //special case the bottom
                            z_st_lower = hdb;
                        }
                        else
                        {
                            double z_lower = TrvBhds.GetStringerZ(stringerRows[stringerIndex + 1]);
                            z_st_lower = z_st_k - (z_st_k - z_lower) / 2.0;
                        }

                        // Skips stringers whose band does not overlap the strip from sz to ez.
                        if (UtilityMethods.GetOverlapLength(sz, ez, z_st_lower, z_st_k) <= 0)
                        {
                            continue;
                        }

                        //in the connection area to this stringer
                        inside = true;
                        z_st_k_list.Add(TrvBhds.GetStringerZ(row_stringer));
                        double h_k;
                        if (stringerIndex == stringerRows.Count - 1)
                        {
                            //bottom stringer is virtually 20% below as in
                            //5.2.1.2, h_2k and h_2k+1 should be doubled
                            h_k = 0.8 * (TrvBhds.GetStringerZ(row_stringer) - hdb);
                        }
                        else
                        {
                            h_k = TrvBhds.GetStringerZ(row_stringer) - TrvBhds.GetStringerZ(
                                      stringerRows[stringerIndex + 1]);
                        }

                        h_k_list.Add(h_k);

                        double h_k_1;
                        if (stringerIndex == 0)
                        {
                            //top stringer is also virtually 20% above
                            h_k_1 = 0.8 * (hdk - TrvBhds.GetStringerZ(row_stringer));
                        }
                        else
                        {
                            h_k_1 = TrvBhds.GetStringerZ(stringerRows[stringerIndex - 1]) -
                                    TrvBhds.GetStringerZ(row_stringer);
                        }

                        h_k_1_list.Add(h_k_1);

                        var l_st_k = TrvBhds.GetStringerConnectionLength(row_stringer);
                        l_st_k_list.Add(l_st_k);

                        var b_st_k = TrvBhds.GetStringerLoadBreadth(row_stringer);
                        b_st_k_list.Add(b_st_k);
                    }
                }
            }

            return inside;
        }

        // Helper method to basicaly return two points to be interpreted
        private string GetHeelPointsAft()
        {
            var ret = "";
            
            double x = 0, ymin = 0, zmin = 0, ymax = 0, zmax = 0;
            double x2 = 0, ymin2 = 0, zmin2 = 0, ymax2 = 0, zmax2 = 0;
            if (CompartmentsDSF.GetCSISCompartmentMaxPointsInHeelEx(CsisComp, ref x, ref ymin, ref zmin, ref ymax, ref zmax,
                    ref x2, ref ymin2, ref zmin2, ref ymax2, ref zmax2, true))
            {
                var ft = new FrameTable(_ship);
                // The x position is in m and the frame table works in mm. The resulting string is
                // the frame followed by ymin, zmin, ymax and zmax, all in mm.
                ret = ft.GetFrameAtXpos(x * 1000);
                ret = AddPoint2String(ret, ymin);
                ret = AddPoint2String(ret, zmin);
                ret = AddPoint2String(ret, ymax);
                ret = AddPoint2String(ret, zmax);
            }

            return ret;
        }

        // Private helper method to basicaly return two points to be interpreted
        private string GetHeelPointsFwd()
        {
            var ret = "";
            double x = 0, ymin = 0, zmin = 0, ymax = 0, zmax = 0;
            double x2 = 0, ymin2 = 0, zmin2 = 0, ymax2 = 0, zmax2 = 0;
            if (CompartmentsDSF.GetCSISCompartmentMaxPointsInHeelEx(CsisComp, ref x, ref ymin, ref zmin, ref ymax, ref zmax,
                    ref x2, ref ymin2, ref zmin2, ref ymax2, ref zmax2, true))
            {
                var ft = new FrameTable(_ship);
                // Uses the second point set returned by the same call, which is the forward side.
                ret = ft.GetFrameAtXpos(x2 * 1000);
                ret = AddPoint2String(ret, ymin2);
                ret = AddPoint2String(ret, zmin2);
                ret = AddPoint2String(ret, ymax2);
                ret = AddPoint2String(ret, zmax2);
            }

            return ret;
        }

        private string AddPoint2String(string sPoints, double PointInM)
        {
            double PointInMM = PointInM * 1000;
            // Formats with the current culture, so the decimal separator depends on the locale.
            return sPoints + ", " + PointInMM.ToString();
        }

        private string GetHopperTankGeometry()
        {
            var ret = "";

            double ymin, zmin, ymax, zmax;

            if (CompartmentsDSF.GetCSISCompartmentHopperGeometry(CsisComp, out ymin, out zmin, out ymax, out zmax, out _, out _,
                    out _))
            {
                // Writes the points from the upper point to the lower one; the other outputs of
                // the call are discarded.
                ret = AddYZ2String(ret, ymax, zmax);
                ret = AddYZ2String(ret, ymin, zmin);
            }

            return ret;
        }

        private string GetTopWingTankGeometry()
        {
            var ret = "";

            double ymintop, zmintop, ymaxtop, zmaxtop, ymaxbot, zmaxbot, ymaxdck, zmaxdck;

            if (CompartmentsDSF.GetCSISCompartmentTopSideTankGeometry(CsisComp, out ymintop, out zmintop, out ymaxtop, out zmaxtop,
                    out ymaxbot, out zmaxbot, out ymaxdck, out zmaxdck))
            {
                // The order is deck, bottom, top maximum, then top minimum; readers of the string
                // rely on this order.
                ret = AddYZ2String(ret, ymaxdck, zmaxdck);
                ret = AddYZ2String(ret, ymaxbot, zmaxbot);
                ret = AddYZ2String(ret, ymaxtop, zmaxtop);
                ret = AddYZ2String(ret, ymintop, zmintop);
            }

            return ret;
        }

        private string AddYZ2String(string sPoints, double yPointInM, double zPointInM)
        {
            // Only the first point has no separator in front, for example "1000, 2000 / 3000,
            // 4000".
            if (!String.IsNullOrEmpty(sPoints))
            {
                sPoints += @" / ";
                sPoints += (yPointInM * 1000).ToString() + ", " + (zPointInM * 1000).ToString();
            }
            else
            {
                sPoints = (yPointInM * 1000).ToString() + ", " + (zPointInM * 1000).ToString();
            }

            return sPoints;
        }
    }
}
