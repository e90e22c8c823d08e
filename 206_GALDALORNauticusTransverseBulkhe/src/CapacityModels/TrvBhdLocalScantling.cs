using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using OBBEBEX.ShipRules.PanelCalcComponent;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using OBBEBEX.One.Geometry;
using Material = GALDALOR.Nauticus.ShipData.Plugin.Model.Material;


namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels
{
    /// <summary>
    /// Establishing interface to be used between PanelCalc and calling applications
    /// The idea is for PanelCalc to call isolated classes where the only function is initialization 
    /// and managing of scantling for a local structure from a numerical model (such as HullCapacityPlugin)
    /// Hence PC_LocalScantlings class and its derived classes is the child of that class
    /// </summary>
    public abstract class TrvBhdLocalScantling : TrvBhdPcObject, IPcLocalScantlings
    {
        public virtual IPcPoint pcStartPoint
        {
            get
            {
                // Base behaviour logs an error and returns a default point; derived classes are
                // expected to override both accessors.
                LogService.ErrorMessage("Not Implemented", "TrvBhdLocalScantling.pcStartPoint get");
                return new PcPoint();
            }
            set { LogService.ErrorMessage("Not Implemented", "TrvBhdLocalScantling.pcStartPoint set"); }
        }
        public virtual IPcPoint pcEndPoint
        {
            get
            {
                LogService.ErrorMessage("Not Implemented", "TrvBhdLocalScantling.pcEndPoint");
                return new PcPoint();
            }
            set { LogService.ErrorMessage("Not Implemented", "TrvBhdLocalScantling.pcEndPoint set"); }
        }
        public IPcPanel PcPanel { get; set; }
        /// <summary>
        /// Get the current panel of the TrvBhdLocalScantling construction
        /// </summary>
        public abstract Panel Panel { get; }
        /// <returns>First level function type of current structure</returns>
        public MEnumLevel1 Level1Position { get; set; }
        /// <returns>Second level function type of current structure</returns>
        public MEnumLevel2 Level2Position { get; set; }

        #region StructuralProperties

        public virtual IPcLoadCalculationPoint PcLCP
        {
            get
            {
                var lcp = new PcLoadCalculationPoint();
                // Far-off position, so any distance or range test on a non-overridden load point
                // fails noticeably instead of matching a real location.
                lcp.pcPosition = new PcPoint() {X = 0, Y = 1e8, Z = -1e8 };
                LogService.ErrorMessage("get not overridden", "TrvBhdLocalScantling.PcLCP");
                return lcp;
            }
            set { LogService.ErrorMessage("set not overridden", "TrvBhdLocalScantling.PcLCP"); }
        }

        /// <summary>
        /// Determines if the structure is a transverse wash bulkhead.
        /// </summary>
        public bool IsTransverseWashBulkhead => PcUtils.IsTransverseWashBulkhead(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a lower stool transverse bulkhead.
        /// </summary>
        public bool IsLowerStoolTransverseBhd => PcUtils.IsLowerStoolTransverseBhd(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is an upper stool transverse bulkhead.
        /// </summary>
        public bool IsUpperStoolTransverseBhd => PcUtils.IsUpperStoolTransverseBhd(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a longitudinal bulkhead.
        /// </summary>
        public bool IsLongitudinalBulkhead => PcUtils.IsLongitudinalBulkhead(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a longitudinal wash bulkhead.
        /// </summary>
        public bool IsLongitudinalWashBulkhead => PcUtils.IsLongitudinalWashBulkhead(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a top side tank bottom (Hopper side tank top).
        /// </summary>
        public bool IsTopSideTankBottom => PcUtils.IsTopSideTankBottom(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is an inner side.
        /// </summary>
        public bool IsInnerSide => PcUtils.IsInnerSide(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a transverse bulkhead.
        /// </summary>
        public bool IsTransverseBulkhead => PcUtils.IsTransverseBulkhead(Level1Position, Level2Position);
        
        /// <summary>
        /// Determines if the structure is a hopper tank top (Double bottom tank top).
        /// </summary>
        public bool IsHopperTankTop => PcUtils.IsHopperTankTop(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a bottom.
        /// </summary>
        public bool IsBottom => PcUtils.IsBottom(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a deck.
        /// </summary>
        public bool IsDeck => PcUtils.IsDeck(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a strength deck.
        /// </summary>
        public bool IsStrengthDeck => PcUtils.IsStrengthDeck(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a bilge.
        /// </summary>
        public bool IsBilge => PcUtils.IsBilge(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a side.
        /// </summary>
        public bool IsSide => PcUtils.IsSide(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a sheer strake.
        /// </summary>
        public bool IsSheerStrake => PcUtils.IsSheerStrake(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a stringer on a transverse bulkhead.
        /// </summary>
        public bool IsStringerOnTransverseBulkhead => PcUtils.IsStringerOnTransverseBulkhead(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a transverse web frame.
        /// </summary>
        public bool IsTransverseWebFrame => PcUtils.IsTransverseWebFrame(Level2Position);

        /// <summary>
        /// Determines if the structure is a lower stool longitudinal bulkhead.
        /// </summary>
        public bool IsLowerStoolLongitudinalBhd => PcUtils.IsLowerStoolLongitudinalBhd(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is an upper stool longitudinal bulkhead.
        /// </summary>
        public bool IsUpperStoolLongitudinalBhd => PcUtils.IsUpperStoolLongitudinalBhd(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a superstructure end bulkhead.
        /// </summary>
        public bool IsSuperstructureEndBulkhead => PcUtils.IsSuperstructureEndBulkhead(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a deckhouse end bulkhead.
        /// </summary>
        public bool IsDeckhouseEndBulkhead => PcUtils.IsDeckhouseEndBulkhead(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a deckhouse side.
        /// </summary>
        public bool IsDeckhouseSide => PcUtils.IsDeckhouseSide(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a deckhouse deck.
        /// </summary>
        public bool IsDeckhouseDeck => PcUtils.IsDeckhouseDeck(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a top of deckhouse.
        /// </summary>
        public bool IsDeckhouseTop => PcUtils.IsDeckhouseTop(Level1Position, Level2Position);

        /// <summary>
        /// Determines if the structure is a wet deck.
        /// </summary>
        public bool IsWetDeck => PcUtils.IsWetDeck(Level1Position, Level2Position);

        /// <summary>
        /// The height of the structure above freeboard deck. Mainly used for superstructure plate perforated ratio calculation.
        /// </summary>
        protected virtual double HeightAboveFreeboard { get; }
        /// <summary>
        /// Determines if the structure is above freeboard deck.
        /// </summary>
        public bool IsStructureAboveFreeboardDeck =>
            (PcPanel?.PcStructurePart?.IsHullExtendedAboveFreeboardDeck).GetValueOrDefault() && HeightAboveFreeboard > 0;

        /// <summary>
        /// Determines if the structure is above freeboard deck and does not contribute to longitudinal strength.
        /// </summary>
        public abstract bool IsStructureAboveFreeboardDeckNotContributingToLongitudinalStrength { get; }

        /// <summary>
        /// Determines if the structure is on the center line.
        /// </summary>
        public bool IsOnCentreLineStrucure { get; set; }

        /// <summary>
        /// Determines if the structure is a protected front bulkhead
        /// </summary>
        public bool IsProtectedFrontBulkhead => false;

        /// <summary>
        /// Determines if the structure is a collision bulkhead.
        /// </summary>
        public bool IsCollisionBulkhead => TrvBhdPart?.BulkheadType == TransverseBulkheadTypes.CollisionBulkhead;

        /// <summary>
        /// Lp mid-point height in mm, based on BL, for superstructure end bulkhead, deckhouse end bulkhead, and deckhouse side
        /// Assumption is that the plate has 4 corners, take Min & Max 
        /// </summary>
        #region DistanceFromBLToBulkheadMidHeight
        private double? _distanceFromBLToBulkheadMidHeight;
        /// <summary>
        /// Worked out once on first read and cached; later changes to the points or positions are
        /// not reflected.
        /// </summary>
        public double DistanceFromBLToBulkheadMidHeight => _distanceFromBLToBulkheadMidHeight ?? (_distanceFromBLToBulkheadMidHeight = CalculateDistanceFromBLToBulkheadMidHeight()).Value;
        private double CalculateDistanceFromBLToBulkheadMidHeight()
        {
            // Stays 0 for other structure types and when no surfaces are found, so callers
            // comparing against it then treat every positive z as above mid-height.
            double distanceFromBLToBulkheadMidHeight = 0;
            if (IsSuperstructureEndBulkhead || IsDeckhouseEndBulkhead || IsDeckhouseSide)
            {
                List<Surface> surfs = TrvBhdPart.GetAllSurfaces((EnumSurfaceFunctionType)Level1Position, (EnumSurfaceFunctionTypeLevel2)Level2Position, true);
                if (surfs.Any())
                {
                    BoundingBox bb = new BoundingBox();
                    // Start and end points are in mm while surface bounding boxes are in m, hence
                    // the division by 1000 here and the multiplication back after the loop.
                    bb.SetBoundingBox(pcStartPoint.X / 1000, pcStartPoint.Y / 1000, pcStartPoint.Z / 1000,
                        pcEndPoint.X / 1000, pcEndPoint.Y / 1000, pcEndPoint.Z / 1000);
                    int sec = 100;
                    bool createNewBB = false;
                    // normally will be done in one loop
                    while (!createNewBB && --sec > 0)
                    {
                        createNewBB = true;
                        foreach (var s in surfs)
                        {
                            // A surface counts only if it touches the box within 1 mm and is not
                            // already inside it within 0.01 mm; without the second test the loop
                            // would never settle.
                            if (bb.IsOverlappingOrTouching(s.BoundingBox, 1E-3)
                                && !bb.IncludesGentle(s.BoundingBox, 1E-5))
                            {
                                bb.Update(s.BoundingBox);
                                createNewBB = false;
                            }
                        }
                    }

                    // When the cap is hit the error is logged but the partly grown box is still
                    // used for the result.
                    if (sec <= 0)
                    {
                        LogService.ErrorMessage(Constants.LogServiceCalculateCategory,
                            "Fail to calculate DistanceFromBLToBulkheadMidHeight.", null, true,
                            $"TrvBhdLocalScantling Panel name: {Panel.Name}\n" +
                            $"Function type: {Level1Position}, {Level2Position}\n" +
                            $"Start point: [{pcStartPoint.X / 1000}, {pcStartPoint.Y / 1000}, {pcStartPoint.Z / 1000}]\n" +
                            $"End point:   [{pcEndPoint.X / 1000}, {pcEndPoint.Y / 1000}, {pcEndPoint.Z / 1000}]");
                    }

                    var minz = bb.MinPoint.Z;
                    var maxz = bb.MaxPoint.Z;

                    // Midpoint of the box's vertical extent, converted back to mm; for example
                    // minZ 20 m and maxZ 26 m give 23000 mm.
                    distanceFromBLToBulkheadMidHeight = (minz + maxz) / 2 * 1000.0;
                }
            }

            return distanceFromBLToBulkheadMidHeight;
        }
        #endregion

        /// <summary>
        /// Determines if plate is independent.
        /// </summary>
        public virtual bool IsIndependentTankScantling => PcCompartmentHelper.IsIndependentTankScantling(GetCurrentCsisCompartment(), GetAdjacentCsisCompartment());

        /// <summary>
        /// Gets the current CSIS compartment.
        /// </summary>
        public abstract CCompartment GetCurrentCsisCompartment();
        /// <summary>
        /// Gets the adjacent CSIS compartment.
        /// </summary>
        public abstract CCompartment GetAdjacentCsisCompartment();
        public virtual bool IsIndependentTankBoundary => PcCompartmentHelper.IsIndependentTankBoundary(GetCurrentCsisCompartment(), GetAdjacentCsisCompartment());
        /// <summary>
        /// Determines if plate is a compartment boundary plate which is the surface that divides two different compartments along the hull
        /// </summary>
        public abstract bool IsCompartmentBoundary { get; }

        public virtual bool IsIndependentTankBulkhead => PcCompartmentHelper.IsIndependentTankBulkhead(GetCurrentCsisCompartment(), GetAdjacentCsisCompartment());

        /// <summary>
        /// Determines if the structure is a stringer on a longitudinal bulkhead.
        /// </summary>
        /// <param name="ySb">Minimum Y.</param>
        /// <param name="yPo">Maximum Y.</param>
        public bool IsStringerOnLongitudinalBulkhead(out double ySb, out double yPo)
        {
            ySb = yPo = 0;
            // Both outputs stay 0 whenever this returns false.
            if (Level2Position != MEnumLevel2.STRINGER || Panel == null)
            {
                return false;
            }

            if (Level1Position != MEnumLevel1.Bulkhead && Level1Position != MEnumLevel1.AllHull
                && Level1Position != MEnumLevel1.LongitudinalBulkheadInFreeSpaceSb
                && Level1Position != MEnumLevel1.LongitudinalBulkheadInFreeSpacePo)
            {
                return false;
            }
            var surfaces = Panel.GetSurfaces((EnumSurfaceFunctionType)Level1Position, (EnumSurfaceFunctionTypeLevel2)Level2Position);
            if (surfaces.Count > 0)
            {
                // The union of all matching surface boxes gives the transverse extent; box values
                // are in m and returned in mm.
                var bb = surfaces[0].BoundingBox;
                for (int i = 1; i < surfaces.Count; ++i)
                {
                    bb.Update(surfaces[i].BoundingBox);
                }
                ySb = bb.MinPoint.Y * 1000;
                yPo = bb.MaxPoint.Y * 1000;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines if a structure is located at a longitudinal deck girder.
        /// </summary>
        /// <param name="zMin">Minmum z in mm.</param>
        /// <param name="zMax">Maximum z in mm.</param>
        public bool IsLongitudinalDeckGirder(out double zMin, out double zMax)
        {
            zMin = zMax = 0;
            if (Level2Position != MEnumLevel2.Girder || Panel == null)
            {
                return false;
            }

            if (Level1Position != MEnumLevel1.Bulkhead && Level1Position != MEnumLevel1.AllHull
                && Level1Position != MEnumLevel1.Deck && Level1Position != MEnumLevel1.HOUSE_DECK 
                && Level1Position != MEnumLevel1.DeckhouseTopAndDeck
                && Level1Position != MEnumLevel1.HOUSE_TOP)
            {
                return false;
            }
            var surfaces = Panel.GetSurfaces((EnumSurfaceFunctionType)Level1Position, (EnumSurfaceFunctionTypeLevel2)Level2Position);
            if (surfaces.Count > 0)
            {
                // The union of all matching surface boxes gives the vertical extent, returned in
                // mm.
                var bb = surfaces[0].BoundingBox;
                for (int i = 1; i < surfaces.Count; ++i)
                {
                    bb.Update(surfaces[i].BoundingBox);
                }
                zMin = bb.MinPoint.Z * 1000;
                zMax = bb.MaxPoint.Z * 1000;
                return true;
            }
            return false;
        }

        public static string SteelGrade(Material material)
        {
            if (material == null)
            {
                return string.Empty;
            }
            string steelGrade;
            // Material type 5 is reported as "Alu" instead of its name; a null material gives an
            // empty string.
            if (material.MaterialTypeId == 5)
            {
                steelGrade = "Alu";
            }
            else
            {
                steelGrade = material.Name;
            }
            return steelGrade;
        }

        public bool IsWithinCorrosionZoneBelowDeck(double iY, double iMaxZ) =>
            IsWithinCorrosionZoneBelowDeck(iY, iMaxZ, PcPanel);
        public static bool IsWithinCorrosionZoneBelowDeck(double iY, double iMaxZ, IPcPanel pcPanel)
        {
            // Returns false for any structure part that is not a transverse bulkhead part, and
            // never throws on that.
            if (!(pcPanel.PcStructurePart is TransverseBulkheadPart structurePart))
            {
                return false;
            }

            // iY arrives in mm while segment geometry is in m.
            var iYConv = iY / 1000.0;
            // See if the segment is in the face plane of the deck
            foreach (var s in structurePart.AllSegments.Where(seg =>
                                                              seg.FunctionTypeLevel2.Value ==
                                                              EnumSurfaceFunctionTypeLevel2.QualityOfferedSteel &&
                                                              (seg.FunctionType.Value ==
                                                               EnumSurfaceFunctionType.STRDECK
                                                               || seg.FunctionType.Value ==
                                                               EnumSurfaceFunctionType.Deck)).ToList())
            {
                // Only the first deck segment that the axis through iY meets decides the result;
                // later segments are not checked.
                var intersect = s.IntersectAxis(iYConv, EnumCoordinate.X);
                if (intersect != null)
                {
                    // and not below the corrosion limit
                    if (iMaxZ >= ((intersect?.Z - structurePart.CorrosionZoneBelowDeck) * 1000.0))
                    {
                        return true;
                    }
                    return false;
                }
            }
            // Used when no deck segment is met at this Y; the deck corner height stands in for the
            // deck.
            structurePart.GetDeckCorner(out double x, out double z);
            return (z - structurePart.CorrosionZoneBelowDeck) <= (iMaxZ / 1000.0);
        }

        public bool IsBC_A_or_BC_B_and_Lge150()
        {
            // False when there is no panel or structure part.
            if (PcPanel?.PcStructurePart is {} pcStructurePart)
            {
                var buildProfile = pcStructurePart.HullModelShip.MainDimensions;
                var shipRule = pcStructurePart.HullModelShip.ApplicableRules;
                // Uses rule length L; the method below is the same test on Lll. Both need BC-A or
                // BC-B and a length of at least 150.
                if (buildProfile.L >= 150
                    && ((EnumClassNotationsBulk) shipRule.Bulkcarrier == EnumClassNotationsBulk.BULKCARRIER_BC_A ||
                        (EnumClassNotationsBulk) shipRule.Bulkcarrier == EnumClassNotationsBulk.BULKCARRIER_BC_B))
                {
                    return true;
                }
            }
            return false;
        }
        public bool IsBC_A_or_BC_B_and_Lllge150()
        {
            if (PcPanel?.PcStructurePart is {} pcStructurePart)
            {
                var buildProfile = pcStructurePart.HullModelShip.MainDimensions;
                var shipRule = pcStructurePart.HullModelShip.ApplicableRules;
                if (buildProfile.Lll >= 150
                    && ((EnumClassNotationsBulk)shipRule.Bulkcarrier == EnumClassNotationsBulk.BULKCARRIER_BC_A ||
                        (EnumClassNotationsBulk)shipRule.Bulkcarrier == EnumClassNotationsBulk.BULKCARRIER_BC_B))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines if a panel is located in the upper part of the cargo hold based on its CSRHCompartmentData and its considered point z-coordinate.
        /// </summary>
        /// <param name="csisCompartment">Current CSIS compartment.</param>
        /// <param name="maxZ">Highest z coordinate of the panel.</param>
        /// <returns>True if the panel is located in the upper part of the cargo hold, otherwise false.</returns>
        public bool IsInUpperPartOfCargoHold(CCompartment csisCompartment, double maxZ) =>
            IsInUpperPartOfCargoHold(csisCompartment, maxZ, PcPanel);
        public static bool IsInUpperPartOfCargoHold(CCompartment csisCompartment, double maxZ, IPcPanel pcPanel)
        {
            if (!(pcPanel.PcStructurePart is TransverseBulkheadPart structurePart))
            {
                return false;
            }

            var compData = structurePart.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(csisCompartment);
            if (compData == null || !compData.IsCompartmentBulkCargo)
                return false;

            // tsTopSideTankBottom is in m. If the compartment geometry gives none, the highest
            // top-side tank bottom segment of the part is used, or 0 when there are none.
            if (!CompartmentsDSF.GetCSISCompartmentTopSideTankGeometry(csisCompartment, out _, out var tsTopSideTankBottom, out _, out _, out _, out _, out _, out _)) //tsTopSideTankBottom in m
            {
                var topsideBottoms = structurePart.AllSegments
                    .Where(s => s.FunctionTypeLevel2.Value == EnumSurfaceFunctionTypeLevel2.QualityOfferedSteel
                                && s.FunctionType.Value == EnumSurfaceFunctionType.TopSideTankBottom)
                    .ToList();
                tsTopSideTankBottom = 0;
                foreach (var topsideBottom in topsideBottoms)
                {
                    tsTopSideTankBottom = Math.Max(tsTopSideTankBottom, topsideBottom.BoundingBox.MaxPoint.Z);
                }
            }
            // Converted to mm here because the private check compares it with maxZ in mm.
            return IsInUpperPartOfCargoHold(compData, tsTopSideTankBottom * 1000, maxZ);
        }

        private static bool IsInUpperPartOfCargoHold(CSRHCompartmentData compData, double zTopsideBottomInmm, double zlInmm)
        {
            if (compData.IsCompartmentBulkCargo)
            {
                // A level of 0 (well, up to 0.01 mm) means no top-side tank is known; then the
                // upper third of the compartment height is used instead.
                if (zTopsideBottomInmm > 1/100.0)
                {
                    // A 1 mm tolerance lets a panel that ends exactly at the tank bottom count as
                    // upper part.
                    if (zlInmm > zTopsideBottomInmm - 1)
                    {
                        return true;
                    }
                }
                else
                {
                    var maxZ = compData.MaxZ;
                    var minZ = compData.MinZ;
                    // compData.MinZ and MaxZ are compared with zlInmm, so they are taken as mm;
                    // for example 2000 to 20000 gives a limit of 14000 (less 1 mm).
                    if (zlInmm > minZ + 2.0 / 3 * (maxZ - minZ)
                        - 1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines if a panel is located in the lower part of the cargo hold based on its PcCompartmentData, its considered point z-coordinate and z-coordinate of hopper tank top.
        /// </summary>
        /// <param name="csisCompartment">Current CSIS compartment.</param>
        /// <param name="minZ">Lowest z-coordinate in meters based on BL.</param>
        /// <returns>True if plate is located in the lower part of the cargo hold, otherwise false.</returns>
        public bool IsInLowerPartOfCargoHold(CCompartment csisCompartment, double minZ) =>
            IsInLowerPartOfCargoHold(csisCompartment, minZ, PcPanel);
        public static bool IsInLowerPartOfCargoHold(CCompartment csisCompartment, double minZ, IPcPanel pcPanel)
        {
            if (!(pcPanel.PcStructurePart is TransverseBulkheadPart structurePart))
            {
                return false;
            }
            var compData = structurePart.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(csisCompartment);
            if (compData == null || !compData.IsCompartmentBulkCargo)
                return false;
            //zhtt is in m
            if (!CompartmentsDSF.GetCSISCompartmentHopperGeometry(csisCompartment, out _, out _, out _, out double zhtt, out _, out _, out _))
            {
                // With no hopper geometry, only panels at or below the baseline count as lower
                // part.
                zhtt = 0;
            }

            // minZ is compared in mm against zhtt converted from m, whatever the parameter summary
            // says.
            return (minZ <= zhtt * 1000 /* zhtt is in m */);
        }

        /// <summary>
        /// Determines if the tank is heated.
        /// </summary>
        /// <param name="comp">CSIS compartment data.</param>
        public bool IsTankHeated(CCompartment comp)
        {
            var structurePart = PcPanel.PcStructurePart;
            if (structurePart == null)
            {
                return false;
            }

            if (comp == null || structurePart == null)
                return false;
            // Throws if no compartment data is found for comp.
            return structurePart.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(comp).IsHeated;
        }

        /// <summary>
        /// Determines if the current CSIS compartment is heated
        /// </summary>
        public bool IsCurrentTankHeated()
        {
            CCompartment currCompartment = GetCurrentCsisCompartment();
            CCompartment adjCompartment = GetAdjacentCsisCompartment();
            // True if either side of the boundary is heated; the current compartment is checked
            // first.
            if (IsTankHeated(currCompartment))
            {
                return true;
            }

            if (IsTankHeated(adjCompartment))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines if the boundary is between heated oil tank and other tank.
        /// </summary>
        /// <param name="comp1">CSIS compartment data.</param>
        /// <param name="comp2">CSIS compartment data.</param>
        public bool IsBoundary2HeatedOilTank(CCompartment comp1, CCompartment comp2)
        {
            var structurePart = PcPanel.PcStructurePart;
            if (structurePart == null)
            {
                return false;
            }

            if (comp1 != null && comp2 != null)
            {
                var compData1 = structurePart.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(comp1);
                var compData2 = structurePart.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(comp2);
                if (compData1.Type == Hull.Basis.CSRCompartmentTypeEnum.OilCargoTank
                    || compData1.Type == Hull.Basis.CSRCompartmentTypeEnum.CentreTank
                    || compData1.Type == Hull.Basis.CSRCompartmentTypeEnum.SlopTank)
                {
                    if (compData1.IsHeated)
                    {
                        return true;
                    }
                }
                if (compData2.Type == Hull.Basis.CSRCompartmentTypeEnum.OilCargoTank
                    || compData2.Type == Hull.Basis.CSRCompartmentTypeEnum.CentreTank
                    || compData2.Type == Hull.Basis.CSRCompartmentTypeEnum.SlopTank)
                {
                    if (compData2.IsHeated)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines if the boundary is between a tank and ballast water tank
        /// </summary>
        /// <param name="comp1">CSIS compartment data</param>
        /// <param name="comp2">CSIS compartment data</param>
        public bool IsBoundary2BallastWaterTank(CCompartment comp1, CCompartment comp2)
        {
            var structurePart = PcPanel.PcStructurePart;
            if (structurePart == null)
            {
                return false;
            }

            // Each side is checked on its own, so one null compartment still lets the other be
            // tested.
            if (comp1 != null)
            {
                var compData1 = structurePart.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(comp1);
                if (compData1.Type == Hull.Basis.CSRCompartmentTypeEnum.BallastWaterTank)
                {
                    return true;
                }
            }

            if (comp2 != null)
            {
                var compData2 = structurePart.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(comp2);
                if (compData2.Type == Hull.Basis.CSRCompartmentTypeEnum.BallastWaterTank)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsBetweenTscantAndTmin(double MinZ, double MaxZ) =>
            IsBetweenTscantAndTmin(MinZ, MaxZ, PcPanel);
        public static bool IsBetweenTscantAndTmin(double MinZ, double MaxZ, IPcPanel pcPanel)
        {
            double T = pcPanel.PcStructurePart.HullModelShip.MainDimensions.T;
            double Tma = pcPanel.PcStructurePart.HullModelShip.GeneralShipData.Tma;
            double MaxZinMeter = MaxZ /1000;//Convert from mm to m
            double MinZinMeter = MinZ / 1000;
            // The range between T and Tma is used whichever is larger; the panel counts when its z
            // range in m overlaps it, ends included. For example T 12 and Tma 8 accept a panel
            // from 11000 to 15000 mm.
            if (T > Tma)
            {
                if (Tma <= MaxZinMeter && T >= MinZinMeter)
                {
                    return true;
                }
            }
            else
            {
                if (T <= MaxZinMeter && Tma >= MinZinMeter)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines if the considered z-coordinate of plate is 3 meters above the bottom of the compartment which has a chain locker
        /// </summary>
        /// <param name="compartment">Current CSIS compartment</param>
        /// <param name="minZ">Considered z-coordinate</param>
        public bool IsWithin3mAboveBottomChainLocker(CCompartment compartment, double minZ) =>
            IsWithin3mAboveBottomChainLocker(compartment, minZ, PcPanel);
        public static bool IsWithin3mAboveBottomChainLocker(CCompartment compartment, double minZ, IPcPanel pcPanel)
        {
            if (compartment == null)
                return false;
            var isWithin3m = false;
            var structurePart = pcPanel.PcStructurePart;
            if (structurePart == null)
            {
                return false;
            }
            var compData = structurePart.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(compartment);
            if (compData.Type == Hull.Basis.CSRCompartmentTypeEnum.ChainLocker)
            {
                // minZ and compData.MinZ are both taken as mm, so 3000 stands for 3 m; only chain
                // locker compartments can return true.
                isWithin3m = (minZ - compData.MinZ) < 3000;
            }

            return isWithin3m;
        }

        #endregion
        #region ProtectedMethods

        /// <summary>
        /// Null when the structure part is not a transverse bulkhead part; throws if PcPanel is
        /// null.
        /// </summary>
        protected TransverseBulkheadPart TrvBhdPart =>
            PcPanel.PcStructurePart as TransverseBulkheadPart;
        protected TrvBhdPcPanel TrvBhdPanel => PcPanel as TrvBhdPcPanel;

        public bool IsBottomFloor => PcUtils.IsBottomFloor(Level2Position);

        /// <summary>
        /// Get slope at.
        /// </summary>
        protected double GetSlopeAt(double xm, double ym, double zm)
        {
            // The angle to the vertical axis comes back between 0 and 180 degrees; folding values
            // over 90 makes normals pointing up or down give the same slope, so the result is in
            // 0..90.
            double slope = Vector3D.AngleBetween(Panel.GetPanelNormal(new Point3D(xm, ym, zm)), new Vector3D(0, 0, 1.0));
            if (slope > 90)
            {
                slope = 180.0 - slope;
            }

            return slope;
        }

        protected double GetPlateSlopeAngleInwardsAndUpwards(double slope)
        {
            // The base PcLCP returns a point with Z at -1e8 and logs an error, so without an
            // override this always takes the lower branch.
            double plateLpZ = PcLCP.pcPosition.Z;
            double plateSlopeAngleInwardsAndUpwards;
            // Above the mid-height the measured angle is taken from the other side (180 - slope);
            // for example a 30 degree slope above mid-height gives 150.
            if (plateLpZ > DistanceFromBLToBulkheadMidHeight)
            {
                plateSlopeAngleInwardsAndUpwards = 180 - slope;
            }
            else
            {
                plateSlopeAngleInwardsAndUpwards = slope;
            }

            return plateSlopeAngleInwardsAndUpwards;
        }

        /// <summary>
        /// Always returns 0 here, as does the shear efficiency below.
        /// </summary>
        protected double GetBendingEfficiency()
        {
            return 0;
        }

        protected double GetShearEfficiency()
        {
            return 0;
        }

        #endregion
    }
}
