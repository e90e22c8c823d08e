using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Tells rule scripts which rules apply to the ship. Every value is read from the ship's CSIS
    /// ship data on each access.
    /// </summary>
    [RuleInterfaceVisible("ApplicableRules", "object", false, "The rules applicable to the ship")]
    public class ApplicableRules
    {
        private readonly Ship _ship;

        public ApplicableRules(Ship ship)
        {
            _ship = ship;
        }

        private CsisShipData Data => _ship.CsisShip.ShipData;
        private ShipDataDS.CVesselClassNotationsAttr Notations => Data.CVesselClassNotationsAttr;

        [RuleInterfaceVisible("RuleEdition", "int", false, "Rule edition, e.g. 201907")]
        public int RuleEdition => Data.RuleEdition;

        [RuleInterfaceVisible("IsGALRETO", "bool", false, "GALRETO rules apply")]
        public bool IsGALRETO => Data.IsGALRETO();

        [RuleInterfaceVisible("IsOBBEBEX_Offshore", "bool", false, "OBBEBEX offshore rules apply")]
        public bool IsOBBEBEX_Offshore => Data.IsOBBEBEX_Offshore();

        [RuleInterfaceVisible("IsOBBEBEX_RUNAV", "bool", false, "OBBEBEX naval rules apply")]
        public bool IsOBBEBEX_RUNAV => Data.IsOBBEBEX_RUNAV();

        /// <summary>OBBEBEX high speed and light craft rules apply; the GALRETO hull girder commands ask it by this name.</summary>
        public bool IsOBBEBEX_HSLC => Data.IsOBBEBEX_HSLC();

        /// <summary>OBBEBEX yacht rules apply.</summary>
        public bool IsOBBEBEX_RUYACHT => Data.IsOBBEBEX_RUYACHT();

        /// <summary>The restricted service code of the OBBEBEX naval rules.</summary>
        public RUNAVRestrictedServiceTypes RUNAVServiceCode => Data.RUNAVServiceCode;

        /// <summary>The class notations say the ship has large deck openings.</summary>
        public bool HasLargeDeckOpening => !Notations.IsmLargeDeckOpeningsNull() && Notations.mLargeDeckOpenings;

        [RuleInterfaceVisible("IsCSR", "bool", false, "CSR harmonised rules apply")]
        public bool IsCSR => Data.IsCSR_H();

        /// <summary>IACS common structural rules (CSR-H) apply; the HSR and CSR-H calculators ask it by this name.</summary>
        public bool IsCsr_IACS => IsCSR;

        /// <summary>The society's own IACS-harmonised ship rules (the GALRETO rule set) apply; the FE load scripts ask it by this name.</summary>
        public bool IsMelvenix_IACS => IsGALRETO;

        /// <summary>The restricted service code of the class notations.</summary>
        public RestrictedServiceTypes ServiceCode => Data.ServiceCode;

        /// <summary>CSR for oil tankers applies.</summary>
        public bool IsCSRTank => Data.IsCSRTank();

        /// <summary>The society's main class rules (1A1) apply.</summary>
        public bool Is1A1 => Data.Is1A1();

        /// <summary>The bulk carrier notation code of the class notations (BulkTypes, 0 when none).</summary>
        public int Bulkcarrier => Notations.IsmBulkCarrierNull() ? 0 : Notations.mBulkCarrier;

        /// <summary>The ship type notation is a container ship built to IACS UR S11A.</summary>
        public bool IsContainerWithS11A => !Notations.IsmShipTypeNotationNull() && Notations.mShipTypeNotation == (int)ShipTypeNotationsRV5.Types.ContainerShip;

        /// <summary>The ship type notation is a container ship not built to IACS UR S11A.</summary>
        public bool IsContainerWithoutS11A => !Notations.IsmShipTypeNotationNull() && Notations.mShipTypeNotation == (int)ShipTypeNotationsRV5.Types.ContainerShipWithoutS11A;

        private bool IsShipType(ShipTypeNotationsRV5.Types type) => !Notations.IsmShipTypeNotationNull() && Notations.mShipTypeNotation == (int)type;

        private bool IsGasTankerOf(ShipTypeNotationsRV5.AdditionalNotations tankType) => IsTankerForLiquefiedGasSubnotation
            && !Notations.IsmAdditionalNotationNull() && Notations.mAdditionalNotation == (int)tankType;

        /// <summary>The ship type notation is a tanker for liquefied gas.</summary>
        public bool IsTankerForLiquefiedGasSubnotation => IsShipType(ShipTypeNotationsRV5.Types.TankerForLiquefiedGas);

        /// <summary>A liquefied gas tanker whose cargo tanks are prismatic type A or B.</summary>
        public bool IsGasTanker_PrismaticAandB => IsGasTankerOf(ShipTypeNotationsRV5.AdditionalNotations.PrismaticAB);

        /// <summary>A liquefied gas tanker whose cargo tanks are cylindrical.</summary>
        public bool IsGasTanker_Cylindrical => IsGasTankerOf(ShipTypeNotationsRV5.AdditionalNotations.Cylindrical);

        /// <summary>A liquefied gas tanker whose cargo tanks are spherical.</summary>
        public bool IsGasTanker_Spherical => IsGasTankerOf(ShipTypeNotationsRV5.AdditionalNotations.Spherical);

        /// <summary>The ship type notation is a ro-ro ship.</summary>
        public bool IsRoRo => IsShipType(ShipTypeNotationsRV5.Types.ROROShip);

        /// <summary>The ship type notation is a car carrier.</summary>
        public bool IsCarCarrier => IsShipType(ShipTypeNotationsRV5.Types.CarCarrier);

        /// <summary>The ship type notation is a passenger ship.</summary>
        public bool IsPassenger => IsShipType(ShipTypeNotationsRV5.Types.PassengerShip);

        /// <summary>The ship may carry bulk cargoes that may liquefy (BCLIQ).</summary>
        public bool IsBCLIQ => !Notations.IsmBCLIQNull() && Notations.mBCLIQ;

        /// <summary>GALRETO offshore service vessel with the OSV+ notation (the rule calculator's LSM check).</summary>
        public bool IsOSVPlus => Data.IsOSVPlus();

        /// <summary>GALRETO offshore service vessel with the OSV notation and no qualifier (the rule calculator's PSM grillage check).</summary>
        public bool IsOSVNone => Data.IsOSVNone();

        /// <summary>GALRETO standby vessel with no qualifier.</summary>
        public bool IsStandbyVesselNone => Data.IsStandbyVesselNone();

        /// <summary>GALRETO standby vessel with the S qualifier.</summary>
        public bool IsStandbyVesselS => Data.IsStandbyVesselS();

        /// <summary>HSLC crew boat (craft notation Crew).</summary>
        public bool IsCrew => !Notations.IsmNotationsHSLCNull() && Notations.mNotationsHSLC == (int)NotationsHSLC.Crew;

        /// <summary>BCLIQ for category 1 cargoes.</summary>
        public bool IsBCLIQCat1 => IsBCLIQ && !Notations.IsmBCLIQCategoryNull() && Notations.mBCLIQCategory == 1;

        /// <summary>BCLIQ for category 2 cargoes.</summary>
        public bool IsBCLIQCat2 => IsBCLIQ && !Notations.IsmBCLIQCategoryNull() && Notations.mBCLIQCategory == 2;

        [RuleInterfaceVisible("IsESPVessel", "bool", false, "Enhanced survey programme vessel")]
        public bool IsESPVessel => Data.GetBool(AttrShip.IDAB_SHIP_ESP);

        [RuleInterfaceVisible("IsCSRBulk", "bool", false, "CSR bulk carrier")]
        public bool IsCSRBulk => Data.IsCSRBulk();

        [RuleInterfaceVisible("IsCSRCombinationCarrier", "bool", false, "CSR combination carrier")]
        public bool IsCSRCombinationCarrier => Data.IsCSRCombinationCarrier;

        [RuleInterfaceVisible("IsContainerCarrier", "bool", false, "Container carrier")]
        public bool IsContainerCarrier => Data.IsContainer();

        [RuleInterfaceVisible("IsDrillingUnit", "bool", false, "Offshore drilling unit")]
        public bool IsDrillingUnit => Data.GetOBBEBEXOffshoreUnitType() == ObbeBexOffshoreUnitTypeEnum.DrillingUnit;

        [RuleInterfaceVisible("IsWellInterventionUnit", "bool", false, "Offshore well intervention unit")]
        public bool IsWellInterventionUnit => Data.GetOBBEBEXOffshoreUnitType() == ObbeBexOffshoreUnitTypeEnum.WellInterventionUnit;

        [RuleInterfaceVisible("IsProductionAndStorageUnit", "bool", false, "Offshore production and storage unit")]
        public bool IsProductionAndStorageUnit => Data.GetOBBEBEXOffshoreUnitType() == ObbeBexOffshoreUnitTypeEnum.ProductionAndStorageUnit;

        [RuleInterfaceVisible("SpecialOperationsApplicable", "bool", false, "Special operations apply")]
        public bool SpecialOperationsApplicable => Data.IsSpecialOperationsApplicable;

        public bool IsOffshoreWorldwideOperation => IsOffshoreArea(ObbeBexOffshoreAreaOfOperationEnum.WorldwideOperation);
        public bool IsOffshoreOBBEBEX_RU_SHIPandMODU => IsOffshoreArea(ObbeBexOffshoreAreaOfOperationEnum.OBBEBEX_RU_SHIPandMODU);
        public bool IsOffshoreOBBEBEX_RU_SHIP => IsOffshoreArea(ObbeBexOffshoreAreaOfOperationEnum.OBBEBEX_RU_SHIP);
        public bool IsOffshoreHarshEnvironment => IsOffshoreArea(ObbeBexOffshoreAreaOfOperationEnum.HarshEnvironment);
        public bool IsOffshoreBenignUnrestrictedTransit => IsOffshoreArea(ObbeBexOffshoreAreaOfOperationEnum.BenignUnrestrictedTransit);
        public bool IsOffshoreBenignRestictedTransit => IsOffshoreArea(ObbeBexOffshoreAreaOfOperationEnum.BenignRestrictedTransit);

        /// <summary>
        /// The area of operation counts only for OBBEBEX offshore units with the area set.
        /// </summary>
        private bool IsOffshoreArea(ObbeBexOffshoreAreaOfOperationEnum area)
        {
            return IsOBBEBEX_Offshore && !Notations.IsmObbeBexOffshoreAreaNull()
                && Notations.mObbeBexOffshoreArea == (int)area;
        }

        public bool IsIgcLoadsToBeIncluded => !Notations.IsmAllowIGCLoadsNull() && Notations.mAllowIGCLoads;
        public bool IsLFL => !Notations.IsmLFLNull() && Notations.mLFL;
        public bool HasLongCentreCargoHold => !Notations.IsmLongCentreCargoHoldNull() && Notations.mLongCentreCargoHold;
        public bool UseDirectCalculatedLoads => !Notations.IsmDirectCalculatedLoadsNull() && Notations.mDirectCalculatedLoads;

        public DryCargoNotationsEnum DryCargoEnum => Data.GetDryCargoType();

        public bool IsTanker => Data.IsTanker();
        public bool IsBulkCarrier => Data.IsBulkCarrier();
        public bool IsDryCargo => Data.IsDryCargo();
        public bool IsOreCarrier => !Notations.IsmOreNull() && Notations.mOre;
        /// <summary>Holds may be empty (the empty holds notation is chosen).</summary>
        public bool HoldsMayBeEmpty => !Notations.IsmEmptyHoldsOptNull() && Notations.mEmptyHoldsOpt;
        /// <summary>The hold is one of the notation's empty holds ("2,4" or "Hold 2, H4": the digits of each item).</summary>
        public bool IsEmptyHold(int holdNumber) => !Notations.IsmEmptyHoldsNull() &&
            System.Array.Exists(Notations.mEmptyHolds.Split(','), h => new string(System.Array.FindAll(h.ToCharArray(), char.IsDigit)) == holdNumber.ToString());
        public GrabLoadingIBxTypes.Types GrabLoadingNotation => Notations.IsmGrabLoadingIBxNull() ? GrabLoadingIBxTypes.Types.undefined : (GrabLoadingIBxTypes.Types)Notations.mGrabLoadingIBx;
        public DryCargoStrengthNotations.Types DryCargoStrengthEnum => Data.GetDryCargoStrength();
    }
}
