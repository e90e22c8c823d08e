// Stand-in for OBBEBEX.ShipRules.PanelCalcComponent (the maker's panel calculation rule library, which no
// part holds): what the prescriptive model asks about the compartments on either side of a plate or stiffener.
using System.Collections.Generic;
using System.Data;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;

namespace OBBEBEX.ShipRules.PanelCalcComponent
{
    public static class PcCompartmentHelper
    {
        /// <summary>The compartment kinds that hold liquid.</summary>
        internal static readonly HashSet<CSRCompartmentTypeEnum> TankTypes = new HashSet<CSRCompartmentTypeEnum>
        {
            CSRCompartmentTypeEnum.BallastWaterTank, CSRCompartmentTypeEnum.OilCargoTank, CSRCompartmentTypeEnum.FuelOilTank,
            CSRCompartmentTypeEnum.FreshWaterTank, CSRCompartmentTypeEnum.LubricationOilTank, CSRCompartmentTypeEnum.LiquidChemicalsTank,
            CSRCompartmentTypeEnum.LiquefiedGasTank, CSRCompartmentTypeEnum.BrineTank, CSRCompartmentTypeEnum.UreaTank,
            CSRCompartmentTypeEnum.RSWTank, CSRCompartmentTypeEnum.BilgeTank, CSRCompartmentTypeEnum.DrainStorageTank,
            CSRCompartmentTypeEnum.IndependentLiquefiedGasTank, CSRCompartmentTypeEnum.MudTank
        };

        private static readonly HashSet<CSRCompartmentTypeEnum> CargoTypes = new HashSet<CSRCompartmentTypeEnum>
        {
            CSRCompartmentTypeEnum.DryBulkCargoHold, CSRCompartmentTypeEnum.OilCargoTank, CSRCompartmentTypeEnum.CellularContainerHold,
            CSRCompartmentTypeEnum.LiquidChemicalsTank, CSRCompartmentTypeEnum.LiquefiedGasTank, CSRCompartmentTypeEnum.CargoHold,
            CSRCompartmentTypeEnum.SpaceContainingIdependentCargoTanks, CSRCompartmentTypeEnum.IndependentLiquefiedGasTank
        };

        private static readonly HashSet<CSRCompartmentTypeEnum> DryTypes = new HashSet<CSRCompartmentTypeEnum>
        {
            CSRCompartmentTypeEnum.VoidSpace, CSRCompartmentTypeEnum.DrySpace, CSRCompartmentTypeEnum.PipeTunnel,
            CSRCompartmentTypeEnum.MachinerySpace, CSRCompartmentTypeEnum.Accommodation, CSRCompartmentTypeEnum.ChainLocker
        };

        private static CSRCompartmentTypeEnum TypeOf(CompAndLoadsDS.CCompartment compartment) =>
            compartment == null || compartment.RowState == DataRowState.Deleted || compartment.RowState == DataRowState.Detached
                ? CSRCompartmentTypeEnum.Undefined
                : (CSRCompartmentTypeEnum)CompartmentsDSF.GetCSISCompartmentCSRType(compartment);

        internal static bool IsBallastTank(CompAndLoadsDS.CCompartment compartment) => TypeOf(compartment) == CSRCompartmentTypeEnum.BallastWaterTank;

        internal static bool IsCargoSpace(CompAndLoadsDS.CCompartment compartment) => CargoTypes.Contains(TypeOf(compartment));

        private static bool IsTank(CompAndLoadsDS.CCompartment compartment) => TankTypes.Contains(TypeOf(compartment));

        private static bool IsIndependentTank(CompAndLoadsDS.CCompartment compartment) =>
            TypeOf(compartment) == CSRCompartmentTypeEnum.IndependentLiquefiedGasTank;

        public static string GetCompartmentName(CompAndLoadsDS.CCompartment compartment) =>
            compartment == null || compartment.IsmNameNull() ? string.Empty : compartment.mName;

        public static string GetCompartmentTypeAsString(CSRCompartmentTypeEnum compartmentType) => compartmentType.ToString();

        /// <summary>A member inside an independent tank: both sides belong to it (or one side is open).</summary>
        public static bool IsIndependentTankScantling(CompAndLoadsDS.CCompartment current, CompAndLoadsDS.CCompartment adjacent) =>
            IsIndependentTank(current) && (adjacent == null || IsIndependentTank(adjacent));

        /// <summary>The boundary between an independent tank and the space around it.</summary>
        public static bool IsIndependentTankBoundary(CompAndLoadsDS.CCompartment current, CompAndLoadsDS.CCompartment adjacent) =>
            adjacent != null && IsIndependentTank(current) != IsIndependentTank(adjacent);

        /// <summary>A bulkhead between two independent tanks.</summary>
        public static bool IsIndependentTankBulkhead(CompAndLoadsDS.CCompartment current, CompAndLoadsDS.CCompartment adjacent) =>
            IsIndependentTank(current) && IsIndependentTank(adjacent);

        public static bool OnTankBoundary(bool isOnCompartmentBoundary, CompAndLoadsDS.CCompartment current, CompAndLoadsDS.CCompartment adjacent) =>
            isOnCompartmentBoundary && (IsTank(current) || IsTank(adjacent));

        public static bool IsOnDryBulkCargoHoldBoundary(bool isOnCompartmentBoundary, CompAndLoadsDS.CCompartment current, CompAndLoadsDS.CCompartment adjacent) =>
            isOnCompartmentBoundary &&
            (TypeOf(current) == CSRCompartmentTypeEnum.DryBulkCargoHold || TypeOf(adjacent) == CSRCompartmentTypeEnum.DryBulkCargoHold);

        /// <summary>
        /// A member in the lower part of a dry bulk cargo hold: less than 1.5 m above the hold's bottom (3.0 m under grab
        /// loading notation IB1 of the GALRETO or offshore rules), heights in m.
        /// </summary>
        public static bool IsLowerPart(Ship ship, CSRCompartmentTypeEnum compartmentType, double compartmentMinZ, double z)
        {
            if (compartmentType != CSRCompartmentTypeEnum.DryBulkCargoHold)
                return false;
            double limit = (ship.ApplicableRules.IsGALRETO || ship.ApplicableRules.IsOBBEBEX_Offshore) &&
                           ship.ApplicableRules.GrabLoadingNotation == GrabLoadingIBxTypes.Types.IB1 ? 3.0 : 1.5;
            return z - compartmentMinZ < limit - 0.0005;
        }

        /// <summary>A boundary with a dry space on both sides.</summary>
        public static bool IsBetweenDrySpaces(CompAndLoadsDS.CCompartment current, CompAndLoadsDS.CCompartment adjacent) =>
            DryTypes.Contains(TypeOf(current)) && DryTypes.Contains(TypeOf(adjacent));

        public static bool IsOnSeaChestBoundary(bool isOnCompartmentBoundary, CompAndLoadsDS.CCompartment current, CompAndLoadsDS.CCompartment adjacent) =>
            isOnCompartmentBoundary &&
            (TypeOf(current) == CSRCompartmentTypeEnum.SeaChest || TypeOf(adjacent) == CSRCompartmentTypeEnum.SeaChest);

        /// <summary>
        /// A bulkhead (not the inner bottom) on a compartment boundary with a tank on one side and
        /// a dry space or dry cargo hold on the other.
        /// </summary>
        public static bool IsBhdBetweenTankAndDrySpaceOrDryCH(Ship ship, CompAndLoadsDS.CCompartment current, CompAndLoadsDS.CCompartment adjacent,
            bool isInnerBottom, bool isCompartmentBoundary)
        {
            if (isInnerBottom || !isCompartmentBoundary || current == null || adjacent == null)
                return false;
            bool Dry(CompAndLoadsDS.CCompartment c) => DryTypes.Contains(TypeOf(c)) || TypeOf(c) == CSRCompartmentTypeEnum.DryBulkCargoHold;
            return (IsTank(current) && Dry(adjacent)) || (IsTank(adjacent) && Dry(current));
        }
    }
}
