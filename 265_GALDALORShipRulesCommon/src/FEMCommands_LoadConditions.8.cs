/*
 * Collects load-condition data from the compartments-and-loads dataset and turns it into inputs
 * for finite-element load scripts. Hatch cover rows are split into hatch-cover and
 * container-on-deck groups, and the same split is applied to their loads for one loading
 * condition. Bulk-hold geometry and cargo properties are combined into a vertical centre of
 * gravity for heaped bulk cargo and into hold cross-section dimensions. Script text is packed into
 * XML as a base64 CDATA section next to a readable comment copy. Static getters read optional
 * load-condition fields and return fixed defaults when the condition or the field is null.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Collections.Generic;
using System.Text;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using System.Linq;
using GALDALOR.Nauticus.Hull.Model;


namespace GALDALOR.ShipRules.Common
{
    public partial class FEMCommands_LoadConditions : FEMCommands_Parent
    {
        #region Public methods
        /// <summary>
        /// Empty in this class: ax, ay and az come back exactly as the caller passed them, so
        /// callers must set them first or use an override.
        /// </summary>
        public virtual void GetAccelerationsRuleLoad(CLoadCondition loadingCondition, double xInMeter, double yInMeter, double zInMeter, ref double ax, ref double ay, ref double az)
        {
        }
        /// <summary>
        /// Empty here like the rule-load variant; the ref accelerations are left as passed in.
        /// </summary>
        public virtual void GetAccelerationsEnvelope(CLoadCondition loadingCondition, double xInMeter, double yInMeter, double zInMeter, ref double ax, ref double ay, ref double az)
        {
        }
        /// <summary>
        /// Empty here; the ref accelerations are left untouched.
        /// </summary>
        public virtual void GetAccelerationsHeavyUnitEnvelope(CLoadCondition loadingCondition, double xInMeter, double yInMeter, double zInMeter, ref double ax, ref double ay, ref double az)
        {
        }

        /// <summary>
        /// Returns true without adding anything to bhdPos, so a caller that checks only the result
        /// gets an empty position list.
        /// </summary>
        public virtual bool GetCargoHoldModelTransverseBulkheadPositions(double xMidTank, List<double> bhdPos)
        {
            return true;
        }

        /// <summary>
        /// Rows with a null hatch cover count are left out. This method and
        /// GetAllContainerOnDeckArrangements split the remaining rows by count: more than zero goes
        /// here, zero or less goes there. No row is in both lists.
        /// </summary>
        public List<CHatchCoverArr> GetAllHatchCoverArr()
        {
            List<CHatchCoverArr> csisHatchCoverArr = new List<CHatchCoverArr>();
            // With no dataset loaded, the caller still gets an empty list, never null.
            if (_csisCompAndLoadsDS == null)
            {
                return csisHatchCoverArr;
            }
            foreach (CHatchCoverArr aCHatchCoverArr in _csisCompAndLoadsDS.CHatchCoverArrTable.Select())
            {
                if ((aCHatchCoverArr != null) && (!aCHatchCoverArr.IsmNoOfHatchCoversNull()))
                {
                    if (aCHatchCoverArr.mNoOfHatchCovers > 0)
                    {
                        csisHatchCoverArr.Add(aCHatchCoverArr);
                    }
                }
            }
            return csisHatchCoverArr;
        }
        /// <summary>
        /// This is the other half of the split made by GetAllHatchCoverArr: rows with a count of
        /// zero or less are taken as on-deck container arrangements.
        /// </summary>
        public List<CHatchCoverArr> GetAllContainerOnDeckArrangements()
        {
            List<CHatchCoverArr> csisHatchCoverArr = new List<CHatchCoverArr>();
            if (_csisCompAndLoadsDS == null)
            {
                return csisHatchCoverArr;
            }
            foreach (CHatchCoverArr aCHatchCoverArr in _csisCompAndLoadsDS.CHatchCoverArrTable.Select())
            {
                if ((aCHatchCoverArr != null) && (!aCHatchCoverArr.IsmNoOfHatchCoversNull()))
                {
                    if (aCHatchCoverArr.mNoOfHatchCovers <= 0)
                    {
                        csisHatchCoverArr.Add(aCHatchCoverArr);
                    }
                }
            }
            return csisHatchCoverArr;
        }
        /// <summary>
        /// Side effect: every row with a null load type gets one assigned in the dataset, even rows
        /// for other loading conditions. The type is -1 when a negative dynamic acceleration is
        /// present and 0 otherwise. Only rows of the given condition with a type of at least 0 are
        /// returned.
        /// </summary>
        public List<CHatchCoverLoad> GetAllHatchCoverLoadsForLoadingCondition(CLoadCondition loadingCondition)
        {
            List<CHatchCoverLoad> csisHatchCoverLoads = new List<CHatchCoverLoad>();
            if ((_csisCompAndLoadsDS == null) || (loadingCondition == null))
            {
                return csisHatchCoverLoads;
            }
            foreach (CHatchCoverLoad aCHatchCoverLoad in _csisCompAndLoadsDS.CHatchCoverLoadTable.Select())
            {
                if ((aCHatchCoverLoad != null) && (!aCHatchCoverLoad.IsCLoadCondition_IdNull()))
                {
                    // The type is fixed before the condition filter, so later calls and
                    // GetAllContainerOnDeckLoadsForLoadingCondition see the same stored value.
                    if (aCHatchCoverLoad.IsmLoadTypeNull())
                    {
                        if ((!aCHatchCoverLoad.IsmDynamicAccNull()) && (aCHatchCoverLoad.mDynamicAcc < 0.0))
                        {
                            aCHatchCoverLoad.mLoadType = -1;
                        }
                        else
                        {
                            aCHatchCoverLoad.mLoadType = 0;
                        }
                    }
                    if (aCHatchCoverLoad.CLoadCondition_Id == loadingCondition.CLoadCondition_Id)
                    {
                        // Any type from 0 upward counts as a hatch cover load. Only exactly -1
                        // goes to the container-on-deck list, so values below -1 land in neither
                        // list.
                        if (aCHatchCoverLoad.mLoadType > -1)
                        {
                            csisHatchCoverLoads.Add(aCHatchCoverLoad);
                        }
                    }
                }
            }
            return csisHatchCoverLoads;
        }
        /// <summary>
        /// Same defaulting as GetAllHatchCoverLoadsForLoadingCondition, including writing mLoadType
        /// back into the dataset. This one returns only rows of the given condition whose type is
        /// exactly -1.
        /// </summary>
        public List<CHatchCoverLoad> GetAllContainerOnDeckLoadsForLoadingCondition(CLoadCondition loadingCondition)
        {
            List<CHatchCoverLoad> csisHatchCoverLoads = new List<CHatchCoverLoad>();
            if ((_csisCompAndLoadsDS == null) || (loadingCondition == null))
            {
                return csisHatchCoverLoads;
            }
            foreach (CHatchCoverLoad aCHatchCoverLoad in _csisCompAndLoadsDS.CHatchCoverLoadTable.Select())
            {
                if ((aCHatchCoverLoad != null) && (!aCHatchCoverLoad.IsCLoadCondition_IdNull()))
                {
                    if (aCHatchCoverLoad.IsmLoadTypeNull())
                    {
                        if ((!aCHatchCoverLoad.IsmDynamicAccNull()) && (aCHatchCoverLoad.mDynamicAcc < 0.0))
                        {
                            aCHatchCoverLoad.mLoadType = -1;
                        }
                        else
                        {
                            aCHatchCoverLoad.mLoadType = 0;
                        }
                    }
                    if (aCHatchCoverLoad.CLoadCondition_Id == loadingCondition.CLoadCondition_Id)
                    {
                        if (aCHatchCoverLoad.mLoadType == -1)
                        {
                            csisHatchCoverLoads.Add(aCHatchCoverLoad);
                        }
                    }
                }
            }
            return csisHatchCoverLoads;
        }

        /// <summary>
        /// The base version sets all seven outputs to zero, so callers get zero motions unless a
        /// subclass overrides it.
        /// </summary>
        public virtual void GetAccelerationsInCog(out double aSurge, out double aSway, out double aHeave, out double aPitch, out double aRoll, out double pitchAmplitude, out double rollAmplitude)
        {
            aSurge = 0.0;
            aSway = 0.0;
            aHeave = 0.0;
            aPitch = 0.0;
            aRoll = 0.0;
            pitchAmplitude = 0.0;
            rollAmplitude = 0.0;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Created lazily on the first read from this instance and its data directory, then cached.
        /// Assigning null makes the next read build a fresh instance.
        /// </summary>
        protected FEMCommands_HullGeometry HgCmd
        {
            get
            {
                return this._hgCmd ?? (this._hgCmd = new FEMCommands_HullGeometry(this, GetDataDirectory()));
            }
            set
            {
                this._hgCmd = value;
            }
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Calculates the CoG of a bulk filled cargo hold as per Seksjon 4.3.3.2, pt. 5, Krefter i skifteplan, MELVENIX 2018
        /// </summary>
        /// <param name="compLoad">Load for which to calc the CoG</param>
        /// <param name="hccl">Output, height of the cargo used for the CoG</param>
        /// <param name="B2">Output, breadth of the cargo surface</param>
        /// <returns>Vertical centre of gravity of the load</returns>
        protected double CalculateCogZHeavyBulkLoad(CCompLoad compLoad, out double hccl, out double B2)
        {
            hccl = 0.0;
            B2 = 0.0;
            if (compLoad == null)
            {
                return 0.0;
            }
            CCompartment csisComp = this.GetCSISCompartmentLoadCompartment(compLoad);
            if (csisComp == null)
            {
                return 0.0;
            }
            Vector cog = new Vector();
            FEMCommands_Compartments.GetCSISCompartmentCentreOfGravity(csisComp, cog);
            double zUnloaded = cog.z;

            Vector compMin = new Vector();
            Vector compMax = new Vector();
            FEMCommands_Compartments.GetCSISCompartmentBoundingBox(csisComp, compMin, compMax);
            // Lower-stool volume is added back per unit plan area in hcc and subtracted from the
            // effective length d below. This accounts for hold space the stools take up.
            double hlsTotal = FEMCommands_Compartments.GetCSISCompartmentLowerStoolVolume(csisComp);

            double xc = compMax.x - compMin.x;
            if (xc < IsZeroTolerance)
            {
                return zUnloaded;
            }
            double b = compMax.y - compMin.y;
            if (b < IsZeroTolerance)
            {
                return zUnloaded;
            }
            // Only ore, bulk and the three heavy-bulk load types get the heaped-cargo treatment.
            // Any other type keeps the compartment centroid.
            int loadType = GetCSISCompartmentLoadType(compLoad);
            if ((loadType != (int)CompLoadTypeEnum.Ore) &&
                (loadType != (int)CompLoadTypeEnum.Bulk) &&
                (loadType != (int)CompLoadTypeEnum.HeavyBulk) &&
                (loadType != (int)CompLoadTypeEnum.HeavyBulkHoldsEmpty) &&
                (loadType != (int)CompLoadTypeEnum.HeavyBulkAnyHoldsEmpty))
            {
                return zUnloaded;
            }

            double mc = GetCSISCompartmentLoadBulkCargoMass(compLoad);
            if (mc < IsZeroTolerance)
            {
                return zUnloaded;
            }
            double rhoc = GetCSISCompartmentLoadDensity(compLoad);
            if (rhoc < IsZeroTolerance)
            {
                return zUnloaded;
            }
            // The angle of repose is stored in degrees. The formulas use half of it in radians as
            // the slope of the cargo surface cone.
            double alpha = GetCSISCompartmentLoadAngleOfRepose(compLoad) * Math.PI / 180.0;

            GALDALOR.Nauticus.Hull.CrossSection.MCrossSection cs = this.CrossSecCmd.GetCrossSectionAtX((compMin.x + compMax.x) / 2.0, null);
            if (cs == null)
            {
                return zUnloaded;
            }
            double B0 = this.CrossSecCmd.GetCrossSectionInnerBottomBreadth(cs);
            double z1 = this.CrossSecCmd.GetCrossSectionInnerBottomHeight(cs, 0.0);
            double z2 = this.CrossSecCmd.GetCrossSectionHopperHeight(cs);
            // hs1 is clamped at 0 so a hopper top reported below the inner bottom gives no
            // negative hopper band.
            double hs1 = Math.Max(0.0, z2 - z1);

            List<double> areas = new List<double>();
            List<double> targetZ = new List<double>();

            // hcc is the cargo height above the hopper top once the hopper band and cone volume
            // are taken out. It is found from cargo volume mc/rhoc spread over b by xc. A positive
            // value means the cargo rises above the hoppers and the full hold breadth b is the
            // surface breadth.
            double hcc = mc / (rhoc * b * xc) - ((b + B0) / (2.0 * b)) * hs1 - (3.0 / 16.0) * b * Math.Tan(alpha / 2.0) + hlsTotal / (b * xc);
            double B;
            if (hcc > 0.0)
            {
                // hccl first holds only the cone height above the level part of the cargo. It is
                // used for the two cone strips, then replaced by the total height hcc plus cone.
                hccl = b / 4.0 * Math.Tan(alpha / 2.0);

                // Each area is paired with the z of its centroid. The first two strips cover the
                // hopper band: one is the sloped part, centred two thirds up hs1, and one is the
                // inner-bottom part, centred at mid-height.
                double A = hs1 * (b - B0);
                areas.Add(A);
                targetZ.Add(z1 + (2.0 / 3.0) * hs1);

                A = hs1 * B0;
                areas.Add(A);
                targetZ.Add(z1 + hs1 / 2.0);

                A = hcc * b;
                areas.Add(A);
                targetZ.Add(z1 + hs1 + hcc / 2.0);

                // The cone on top is modelled as two parts of area hccl·b/2 each: a triangle
                // centred at one third of hccl and a rectangle centred at one half.
                A = hccl * b / 2.0;
                areas.Add(A);
                targetZ.Add(z1 + hs1 + hcc + hccl / 3.0);

                A = hccl * b / 2.0;
                areas.Add(A);
                targetZ.Add(z1 + hs1 + hcc + hccl / 2.0);

                hccl = hcc + hccl;
                B2 = b;
            }
            else
            {
                // When the cargo stays inside the hopper band, a sloped hopper is needed to solve
                // for the surface breadth. Without one, no strips are added and the compartment
                // centroid comes back with hccl and B2 at 0.
                if (((b - B0) > IsZeroTolerance) && (hs1 > IsZeroTolerance))
                {
                    // beta is the hopper slope angle: hopper height over the horizontal run (b -
                    // B0)/2 on each side.
                    double beta = Math.Atan(hs1 / ((b - B0) / 2.0));
                    // d is the hold length shortened by the stool volume spread over the
                    // hopper-band cross-section area. It must stay positive for the breadth
                    // formula below.
                    double d = xc - hlsTotal / ((b + B0) / 2.0 * hs1);
                    if (d > IsZeroTolerance)
                    {
                        // Solves the volume balance for the cargo surface breadth B, covering the
                        // hopper wedge plus the repose cone. The result is capped at b so it
                        // cannot exceed the hold breadth.
                        B = Math.Sqrt((mc / rhoc + (d / 4.0) * (B0 * B0 * Math.Tan(beta) + (b * b / 4.0) * Math.Tan(alpha / 2.0))) / (d / 4.0 * (Math.Tan(beta) + Math.Tan(alpha / 2.0))));
                        B = Math.Min(B, b);
                        double hu = (B / 2.0 - B0 / 2.0) * Math.Tan(beta);
                        double hcl = (B / 2.0 - b / 4.0) * Math.Tan(alpha / 2.0);

                        double A = hu * (B - B0);
                        areas.Add(A);
                        targetZ.Add(z1 + (2.0 / 3.0) * hu);

                        A = hu * B0;
                        areas.Add(A);
                        targetZ.Add(z1 + hu / 2.0);

                        A = hcl * (B - b / 2.0);
                        areas.Add(A);
                        targetZ.Add(z1 + hu + hcl / 3.0);

                        A = hcl * b / 2.0;
                        areas.Add(A);
                        targetZ.Add(z1 + hu + hcl / 2.0);

                        // In this branch hccl is measured from the inner bottom (hu + hcl). In the
                        // other branch it is hcc plus the cone height above the hopper top.
                        hccl = hu + hcl;
                        B2 = B;
                    }
                }
            }
            // The CoG is the area-weighted mean of the strip centroids. For example, areas 2 and 6
            // at z 1 and 3 give (2·1 + 6·3)/8 = 2.5. With no strips the area total stays 0 and the
            // compartment centroid is kept.
            double areaTotal = 0.0;
            double zTimesarea = 0.0;
            for (int ia = 0; ia < areas.Count; ++ia)
            {
                areaTotal += areas[ia];
                zTimesarea += areas[ia] * targetZ[ia];
            }
            if (areaTotal > 0.0)
            {
                zUnloaded = zTimesarea / areaTotal;
            }
            return zUnloaded;
        }

        /// <summary>
        /// The factor is cos²α + (1 − sin γ)·sin²α, with α and γ in degrees. It is 0 for α above
        /// 91. Example: α = 90, γ = 30 gives 1 − 0.5 = 0.5, and α = 0 gives 1.
        /// </summary>
        protected double GetKc(double alpha, double angleOfRepose)
        {
            if (alpha > 91.0)
            {
                return 0.0;
            }
            double aRad = alpha * Math.PI / 180.0;
            double gRad = angleOfRepose * Math.PI / 180.0;
            return Math.Pow(Math.Cos(aRad), 2) + (1.0 - Math.Sin(gRad)) * Math.Pow(Math.Sin(aRad), 2);
        }

        /// <summary>
        /// Piecewise factor: zero once α + γ reaches 180.5. Up to 90.5 it matches GetKc. Up to
        /// 120.5 it is (1 − sin γ)·sin²α. Above that it falls linearly to 0 at α = 180 − γ. Example
        /// with γ = 30: α = 120 gives 0.5·0.75 = 0.375, and α = 135 gives 0.75·0.5·0.5 = 0.1875.
        /// </summary>
        protected double GetKc_Jan2023(double alpha, double angleOfRepose)
        {
            if (alpha + angleOfRepose >= 180.5)
            {
                return 0.0;
            }
            double aRad = alpha * Math.PI / 180.0;
            double gRad = angleOfRepose * Math.PI / 180.0;
            if (alpha < 90.5)
            {
                return Math.Pow(Math.Cos(aRad), 2) + (1.0 - Math.Sin(gRad)) * Math.Pow(Math.Sin(aRad), 2);
            }
            if (alpha < 120.5)
            {
                return (1.0 - Math.Sin(gRad)) * Math.Pow(Math.Sin(aRad), 2);
            }

            // This branch is reached only with α ≥ 120.5 and α + γ < 180.5, so γ is below 60 and
            // the divisor 60 − γ is positive. At α = 120 the value matches the previous branch:
            // 0.75·(1 − sin γ) in both.
            return 0.75 * (1.0 - Math.Sin(gRad)) * (1.0 - (alpha - 120.0) / (60.0 - angleOfRepose));
        }

        /// <summary>
        /// Picks the dry bulk cargo hold whose x-midpoint is closest to a reference position. It
        /// then fills the hold's cross-section dimensions, all lengths scaled by 1000. Returns
        /// false only when no such hold exists. Otherwise it returns true, even when the fallback
        /// geometry leaves some fields at their defaults.
        /// </summary>
        public bool CalculateBulkHoldDimensions(FEMCommands_Compartments compCmd, out CompartmentData compData, out CrossSectionHoldDimensionClass csDimensions)
        {
            compData = null;
            csDimensions = null;

            List<CCompartment> csisLowerCargoHolds = new List<CCompartment>();
            compCmd.GetCSISCompartments(csisLowerCargoHolds, (int)CSRCompartmentTypeEnum.DryBulkCargoHold);
            if (csisLowerCargoHolds.Count <= 0)
            {
                return false;
            }
            // Reference x is (Lbp − L) + L/2. Because the comparison below is strict, the first
            // hold found wins when two are equally close.
            double xm1 = (ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L) + ShipHM.MainDimensions.L / 2.0;
            double dx = 9.999e+100;
            CCompartment csisComp = null;
            double midXsel = 0.0;
            foreach (CCompartment lCargoHold in csisLowerCargoHolds)
            {
                double minx = 0.0;
                double miny = 0.0;
                double minz = 0.0;
                double maxx = 0.0;
                double maxy = 0.0;
                double maxz = 0.0;
                FEMCommands_Compartments.GetCSISCompartmentBoundingBox(lCargoHold, ref minx, ref miny, ref minz, ref maxx, ref maxy, ref maxz);
                if (Math.Abs((xm1 - (minx + maxx) / 2.0)) < dx)
                {
                    dx = Math.Abs((xm1 - (minx + maxx) / 2.0));
                    csisComp = lCargoHold;
                    midXsel = (minx + maxx) / 2.0;
                }
            }
            if (csisComp == null)
            {
                return false;
            }

            Ship ship = new Ship();
            ship.CsisShip = this._csisShip;
            // compData comes from the virtual CreateCompartmentData, which returns null in this
            // class, so the result depends on the override.
            compData = CreateCompartmentData(ship, csisComp, false);

            csDimensions = new CrossSectionHoldDimensionClass();
            // First guess for the hatch deck height, taken at half the hatch breadth. It is
            // replaced below when both hopper and topside tank geometry are available.
            csDimensions.zDeckHatch = this.CrossSecCmd.GetCrossSectionDeckHeight(midXsel, CompartmentsDSF.GetCSISCompartmentBreadthOfHatch(csisComp) / 2.0) * 1000.0;

            double yHopperBottom, zHopperBottom, yHopperTop, zHopperTop, hopperValue5, hopperValue6, hopperValue7;
            double ySideTopside, zSideTopside, yTopsideBottom, zTopsideBottom, yTopsideTop, zTopsideTop, topsideValue7, zDeckTopside;
            // The && short-circuits: topside geometry is read only when the hopper geometry call
            // succeeds, and both must succeed to use the compartment-stored shape.
            if (CompartmentsDSF.GetCSISCompartmentHopperGeometry(csisComp, out yHopperBottom, out zHopperBottom, out yHopperTop, out zHopperTop, out hopperValue5, out hopperValue6, out hopperValue7) &&
                CompartmentsDSF.GetCSISCompartmentTopSideTankGeometry(csisComp, out ySideTopside, out zSideTopside, out yTopsideBottom, out zTopsideBottom, out yTopsideTop, out zTopsideTop, out topsideValue7, out zDeckTopside))
            {
                double firstX0 = 0.0;
                double firstY0 = 0.0;
                double firstZ0 = 0.0;
                double firstXMax = 0.0;
                double firstYMax = 0.0;
                double firstZMax = 0.0;
                CompartmentsDSF.GetCSISCompartmentBoundingBox(csisComp, ref firstX0, ref firstY0, ref firstZ0, ref firstXMax, ref firstYMax, ref firstZMax);

                csDimensions.zDeckHatch = zDeckTopside * 1000.0;
                csDimensions.YTopsideTop = yTopsideTop * 1000.0;
                csDimensions.ZTopsideTop = zTopsideTop * 1000.0;
                csDimensions.YTopsideBottom = yTopsideBottom * 1000.0;
                csDimensions.ZTopsideBottom = zTopsideBottom * 1000.0;
                csDimensions.ZBotHopper = zHopperBottom * 1000.0;
                csDimensions.ZTopHopper = zHopperTop * 1000.0;
                // Mean hold breadth is the half-breadth interpolated at mid-height between the
                // hopper top and the topside side point. It is doubled for the full breadth and
                // then scaled.
                csDimensions.bHoldMean = this.InterpolateValue(zHopperTop, zSideTopside, yHopperTop, ySideTopside, (zHopperTop + zSideTopside) / 2.0) * 2.0 * 1000.0;
                csDimensions.InnerBottomHeightCL = firstZ0 * 1000.0;
                // The hopper bottom y is the half-breadth of the inner bottom, so it is doubled.
                csDimensions.InnerBottomBreadth = yHopperBottom * 2.0 * 1000.0;
            }
            else
            {
                List<double> yHRH = new List<double>();
                List<double> zHRH = new List<double>();
                this.CrossSecCmd.GetCrossSectionTopWingGeometry(midXsel, yHRH, zHRH);
                // The top-wing polyline is used only when it has at least two points and its ends
                // differ in y by more than 1.0. Otherwise the hatch edge and inner side or deck
                // corner stand in for it.
                if ((yHRH.Count > 1) && (Math.Abs(yHRH[0] - yHRH[yHRH.Count - 1]) > 1.0))
                {
                    csDimensions.YTopsideTop = yHRH[0] * 1000.0;
                    csDimensions.ZTopsideTop = zHRH[0] * 1000.0;
                    // The top point becomes the last interior point whose y lies within 0.01 of
                    // the first point. The bottom point is always the polyline's last point.
                    for (int i = 1; i < (yHRH.Count - 1); ++i)
                    {
                        if (Math.Abs(yHRH[0] - yHRH[i]) < 0.01)
                        {
                            csDimensions.YTopsideTop = yHRH[i] * 1000.0;
                            csDimensions.ZTopsideTop = zHRH[i] * 1000.0;
                        }
                    }
                    csDimensions.YTopsideBottom = yHRH[yHRH.Count - 1] * 1000.0;
                    csDimensions.ZTopsideBottom = zHRH[zHRH.Count - 1] * 1000.0;
                }
                else
                {
                    double yHatch = compData.BreadthOfHatch * 1000.0 / 2.0;
                    double zHatch = this.CrossSecCmd.GetCrossSectionDeckHeight(midXsel, yHatch / 1000.0) * 1000.0;
                    csDimensions.YTopsideTop = yHatch;
                    csDimensions.ZTopsideTop = zHatch;

                    // With an inner side, the topside bottom sits at the deck height above the
                    // inner-side line. Without one, it sits at the deck corner.
                    if (this.CrossSecCmd.GetCrossSectionInnerSide(midXsel))
                    {
                        double yInnerSide = this.CrossSecCmd.GetCrossSectionInnerSideY(midXsel);
                        double zInnerSide = this.CrossSecCmd.GetCrossSectionDeckHeight(midXsel, yInnerSide);
                        csDimensions.YTopsideBottom = yInnerSide * 1000.0;
                        csDimensions.ZTopsideBottom = zInnerSide * 1000.0;
                    }
                    else
                    {
                        double yCorner = 0.0;
                        double zCorner = 0.0;
                        this.CrossSecCmd.GetCrossSectionDeckCorner(midXsel, ref yCorner, ref zCorner);
                        csDimensions.YTopsideBottom = yCorner * 1000.0;
                        csDimensions.ZTopsideBottom = zCorner * 1000.0;
                    }
                }
                double y = 0.0;
                double z = 0.0;
                csDimensions.InnerBottomHeightCL = this.CrossSecCmd.GetCrossSectionInnerBottomHeight(midXsel, 0.0) * 1000.0;
                // If no hopper start or end point is found, the hopper bottom falls back to the
                // centreline inner-bottom height and the hopper top to the section's hopper
                // height.
                if (this.CrossSecCmd.GetCrossSectionHopperStartPoint(midXsel, ref y, ref z))
                {
                    csDimensions.ZBotHopper = z * 1000.0;
                }
                else
                {
                    csDimensions.ZBotHopper = this.CrossSecCmd.GetCrossSectionInnerBottomHeight(midXsel, 0.0) * 1000.0;
                }
                if (this.CrossSecCmd.GetCrossSectionHopperEndPoint(midXsel, ref y, ref z))
                {
                    csDimensions.ZTopHopper = z * 1000.0;
                }
                else
                {
                    csDimensions.ZTopHopper = this.CrossSecCmd.GetCrossSectionHopperHeight(midXsel) * 1000.0;
                }
                csDimensions.InnerBottomBreadth = this.CrossSecCmd.GetCrossSectionInnerBottomBreadth(midXsel) * 1000.0;
                // Hold breadth is read at the hopper top, or at least 10 above the centreline
                // inner bottom, and divided back by 1000 for the query. Example: ZTopHopper 3500
                // and inner bottom 2000 read the breadth at 3.5.
                csDimensions.bHoldMean = this.CrossSecCmd.GetCrossSectionHoldBreadth(midXsel, Math.Max(csDimensions.ZTopHopper, csDimensions.InnerBottomHeightCL + 10.0) / 1000.0) * 1000.0;
            }

            return true;
        }

        /// <summary>
        /// The base version returns null; subclasses supply the compartment data used by
        /// CalculateBulkHoldDimensions.
        /// </summary>
        protected virtual CompartmentData CreateCompartmentData(global::GALDALOR.Nauticus.Hull.Model.Ship ship, CCompartment csisComp, bool isExternal)
        {
            return null;
        }

        /// <summary>
        /// Always null in this class, and assignments are ignored; subclasses provide the real
        /// command object.
        /// </summary>
        public virtual FEMCommands_Compartments CompCmd
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Wraps the body in a function of (x, y, z, nx, ny, nz, topOfCompartment) and stores it
        /// base64-encoded as CDATA under the pressure-script node. It then adds a readable copy,
        /// framed by begin and end marker lines, as an XML comment under xmlScriptParent.
        /// </summary>
        protected void AddPressureOrTractionScript(string jsScript, XmlDocument npDoc, GRAPI.JSPressureFunctionType xmlBulkPressureScript, string filledComment, HSRLoadCaseEnum loadCase, CommonBulkLoadScript.LoadDirectionEnum forLoad, GRAPI.LoadFunctionType xmlScriptParent, String compartmentName, bool isForFatigue)
        {
            jsScript = "function(x, y, z, nx, ny, nz, topOfCompartment) \n{ \n" + jsScript + "} \n";
            // The wrapped function is encoded first. The markers added further down appear only in
            // the readable comment, not in the base64 payload.
            string scriptBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(jsScript));
            XmlCDataSection encodedScriptSection = npDoc.CreateCDataSection(scriptBase64);
            xmlBulkPressureScript.Node.AppendChild(encodedScriptSection);
            xmlBulkPressureScript.Encoding.Value = "base64";

            String loadCaseStr = HSRLoadCase.ShortText(loadCase);
            // The short text "Static" is shown as "Harbour" in the marker lines; other load case
            // labels pass through unchanged.
            if (loadCaseStr == "Static")
            {
                loadCaseStr = "Harbour";
            }

            // Any direction other than the three traction values is labelled as pressure.
            string loadTypeStr = "pressure";
            if (forLoad == CommonBulkLoadScript.LoadDirectionEnum.VerticalTraction)
            {
                loadTypeStr = "vertical shear traction";
            }
            else if (forLoad == CommonBulkLoadScript.LoadDirectionEnum.LongitudinalTraction)
            {
                loadTypeStr = "longitudinal shear traction";
            }
            else if (forLoad == CommonBulkLoadScript.LoadDirectionEnum.TransverseTraction)
            {
                loadTypeStr = "transverse shear traction";
            }

            string assesmentTypeStr = "strength";
            if(isForFatigue)
            {
                assesmentTypeStr = "fatigue";
            }

            jsScript = "// ++++++ Compartment " + compartmentName + ":begin of JS dry cargo bulk " + loadTypeStr + " function for " + assesmentTypeStr + " assessment - " + filledComment + " cargo hold for " + loadCaseStr + " ++++++ \n" + jsScript;
            jsScript += "// ++++++ Compartment " + compartmentName + ":end of JS dry cargo bulk " + loadTypeStr + " function for " + assesmentTypeStr + " assessment - " + filledComment + " cargo hold for " + loadCaseStr + " ++++++ \n";
            XmlComment noteAboutTheScript = npDoc.CreateComment(" This is readable text for the base64 Java script function above: \n" + jsScript);
            xmlScriptParent.Node.AppendChild(noteAboutTheScript);
        }

        /// <summary>
        /// The direction is written as two points: the origin and a unit vector. Vertical traction
        /// points down along −z, longitudinal along +x and transverse along +y. Any other value
        /// falls back to −z.
        /// </summary>
        protected void AddLoadDirectionForTractionLoad(GRAPI.DryTractionType xmlBulkTraction, CommonBulkLoadScript.LoadDirectionEnum forLoad)
        {
            GRAPI.LoadDirectionType loadDir = xmlBulkTraction.LoadDirection.Append();
            {
                GRAPI.PointType p1 = loadDir.FirstPoint.Append();
                p1.X.Value = 0.0;
                p1.Y.Value = 0.0;
                p1.Z.Value = 0.0;
                GRAPI.PointType p2 = loadDir.SecondPoint.Append();
                Vector v = null;
                switch (forLoad)
                {
                    case CommonBulkLoadScript.LoadDirectionEnum.VerticalTraction:
                        v = new Vector(0.0, 0.0, -1.0);
                        break;
                    case CommonBulkLoadScript.LoadDirectionEnum.LongitudinalTraction:
                        v = new Vector(1.0, 0.0, 0.0);
                        break;
                    case CommonBulkLoadScript.LoadDirectionEnum.TransverseTraction:
                        v = new Vector(0.0, 1.0, 0.0);
                        break;
                    default:
                        v = new Vector(0.0, 0.0, -1.0);
                        break;
                }

                p2.X.Value = v.x;
                p2.Y.Value = v.y;
                p2.Z.Value = v.z;
            }
        }

        /// <summary>
        /// A null condition counts as not dynamic. Otherwise the answer depends only on the
        /// condition's load case number.
        /// </summary>
        public static bool GetCSISLoadConditionIsDynamic(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return false;
            }
            return GetCSISLoadConditionIsDynamic(GetCSISLoadConditionLoadCase(csisLoadCondition));
        }
        /// <summary>
        /// True for load case numbers 1 to 22 inclusive; for example, 0 and 23 both give false.
        /// </summary>
        protected static bool GetCSISLoadConditionIsDynamic(int loadCase)
        {
            return loadCase >= 1 && loadCase <= 22;
        }

        /// <summary>
        /// The target shear force getters below return 0.0 when the condition or its field is null,
        /// so a missing target cannot be told apart from a stored zero.
        /// </summary>
        public static double GetCSISLoadConditionTargetVSFAftPos(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return 0.0;
            }
            if (csisLoadCondition.IsmTargetVSFAftPosNull())
            {
                return 0.0;
            }
            return csisLoadCondition.mTargetVSFAftPos;
        }
        public static double GetCSISLoadConditionTargetVSFAftNeg(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return 0.0;
            }
            if (csisLoadCondition.IsmTargetVSFAftNegNull())
            {
                return 0.0;
            }
            return csisLoadCondition.mTargetVSFAftNeg;
        }
        public static double GetCSISLoadConditionTargetVSFFwdPos(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return 0.0;
            }
            if (csisLoadCondition.IsmTargetVSFFwdPosNull())
            {
                return 0.0;
            }
            return csisLoadCondition.mTargetVSFFwdPos;
        }
        public static double GetCSISLoadConditionTargetVSFFwdNeg(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return 0.0;
            }
            if (csisLoadCondition.IsmTargetVSFFwdNegNull())
            {
                return 0.0;
            }
            return csisLoadCondition.mTargetVSFFwdNeg;
        }

        /// <summary>
        /// Missing conditions or fields give an empty string, not null.
        /// </summary>
        public static string GetCSISLoadConditionTargetVBMstr(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return "";
            }
            if (csisLoadCondition.IsmTargetVBMstrNull())
            {
                return "";
            }
            return csisLoadCondition.mTargetVBMstr;
        }

        public static string GetCSISLoadConditionTargetHBMstr(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return "";
            }
            if (csisLoadCondition.IsmTargetHBMstrNull())
            {
                return "";
            }
            return csisLoadCondition.mTargetHBMstr;
        }

        /// <summary>
        /// Unlike the bending moment strings, a missing torsional moment target comes back as the
        /// text "0.0" rather than an empty string.
        /// </summary>
        public static string GetCSISLoadConditionTargetTMstr(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return "0.0";
            }
            if (csisLoadCondition.IsmTargetTMstrNull())
            {
                return "0.0";
            }
            return csisLoadCondition.mTargetTMstr;
        }

        /// <summary>
        /// Missing condition or field gives the enum default, value 0. Stored integers are cast
        /// without checking, so values outside the enum pass through as they are.
        /// </summary>
        public static HSRMomentCorrectionEnum GetCSISLoadConditionBendingMomentAdjustment(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return default(HSRMomentCorrectionEnum);
            }
            if (csisLoadCondition.IsmBendingMomentAdjustmentNull())
            {
                return default(HSRMomentCorrectionEnum);
            }
            return (HSRMomentCorrectionEnum)csisLoadCondition.mBendingMomentAdjustment;
        }

        public static HSRMomentCorrectionEnum GetCSISLoadConditionHBendingMomentAdjustment(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return default(HSRMomentCorrectionEnum);
            }
            if (csisLoadCondition.IsmHBendingMomentAdjustmentNull())
            {
                return default(HSRMomentCorrectionEnum);
            }
            return (HSRMomentCorrectionEnum)csisLoadCondition.mHBendingMomentAdjustment;
        }

        public static HSRShearForceCorrectionEnum GetCSISLoadConditionShearForceAdjustment(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return default(HSRShearForceCorrectionEnum);
            }
            if (csisLoadCondition.IsmShearForceAdjustmentNull())
            {
                return default(HSRShearForceCorrectionEnum);
            }
            return (HSRShearForceCorrectionEnum)csisLoadCondition.mShearForceAdjustment;
        }

        public static HSRMomentCorrectionEnum GetCSISLoadConditionTorsionalMomentAdjustment(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return default(HSRMomentCorrectionEnum);
            }
            if (csisLoadCondition.IsmTorsionalMomentAdjustmentNull())
            {
                return default(HSRMomentCorrectionEnum);
            }
            return (HSRMomentCorrectionEnum)csisLoadCondition.mTorsionalMomentAdjustment;
        }

        /// <summary>
        /// Follows the same rule: null input or a null field gives the enum default, and stored
        /// integers are cast unchecked.
        /// </summary>
        public static TargetCalculationPositionEnum GetCSISLoadConditionTargetCalculationPositionVBM(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return default(TargetCalculationPositionEnum);
            }
            if (csisLoadCondition.IsmTargetCalcPosVBMNull())
            {
                return default(TargetCalculationPositionEnum);
            }
            return (TargetCalculationPositionEnum)csisLoadCondition.mTargetCalcPosVBM;
        }
        #endregion
    }
}
