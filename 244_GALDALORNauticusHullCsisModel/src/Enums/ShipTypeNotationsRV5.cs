/*
 * Holds three enums for ship type notations (groups, types and additional notations), with each
 * member carrying its user-facing text in a Description attribute, plus one
 * EnumDescriptionProvider per enum. The static constructor creates the three providers once,
 * before any static member is first used, and the read-only properties hand out those same
 * instances to every caller. Numeric values need care because several members of Types are given
 * explicit values that break the default counting.
 */
using System.ComponentModel;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public static class ShipTypeNotationsRV5
    {
        /// <summary>
        /// Assigned only in the static constructor; readonly keeps them from being replaced
        /// afterwards.
        /// </summary>
        private static readonly EnumDescriptionProvider _descriptionProviderGroups;
        private static readonly EnumDescriptionProvider _descriptionProviderTypes;
        private static readonly EnumDescriptionProvider _descriptionProviderAdditionalNotations;

        /// <summary>
        /// Runs once, so all callers share the same three providers.
        /// </summary>
        static ShipTypeNotationsRV5()
        {
            _descriptionProviderGroups = new EnumDescriptionProvider(typeof(Groups));
            _descriptionProviderTypes = new EnumDescriptionProvider(typeof(Types));
            _descriptionProviderAdditionalNotations = new EnumDescriptionProvider(typeof(AdditionalNotations));
        }

        /// <summary>
        /// Returns the instance built in the static constructor, never a new one.
        /// </summary>
        public static EnumDescriptionProvider DescriptionProviderGroups
        {
            get { return _descriptionProviderGroups; }
        }


        public static EnumDescriptionProvider DescriptionProviderTypes
        {
            get { return _descriptionProviderTypes; }
        }

        public static EnumDescriptionProvider DescriptionProviderAdditionalNotations
        {
            get { return _descriptionProviderAdditionalNotations; }
        }

        /// <summary>
        /// Values count up from None = 0 without gaps: HC_A is 1, Plus is 8, Spherical is 16 and
        /// Liquid_Natural_Gas is 17.
        /// </summary>
        public enum AdditionalNotations
        {
            [Description("None")]
            None = 0,
            [Description("HC(A)")]
            HC_A,
            [Description("HC(B)")]
            HC_B,
            [Description("HC(B*)")]
            HC_BE,
            [Description("HC(C)")]
            HC_C,
            [Description("HC(M)")]
            HC_M,
            [Description("OC(M)")]
            OC_M,
            [Description("OC(H)")]
            OC_H,
            [Description("+")]
            Plus,
            [Description("S")]
            S,
            [Description("None & S")]
            None_S,
            [Description("+ & None")]
            Plus_None,
            [Description("+ & S")]
            Plus_S,
            [Description("Membrane")]
            Membrane,
            [Description("Prismatic A & B")]
            PrismaticAB,
            [Description("Cylindrical")]
            Cylindrical,
            [Description("Spherical")]
            Spherical,
            // No evidence for its code: appended at the end.
            [Description("Liquefied natural gas")]
            Liquid_Natural_Gas,
            // names the transverse bulkhead plugin (206) uses
            ESP,
            /// <summary>
            /// ESP takes 18 and ESPT takes 19. Unlike every other member of this enum, neither has
            /// a Description attribute.
            /// </summary>
            ESPT,
        }

        /// <summary>
        /// Counts from 0 with no explicit values after the first, ending with Yachts at 14.
        /// </summary>
        public enum Groups
        {
            [Description("No ship type notation")]
            NoShipTypeNotation = 0,
            [Description("Bulk carriers and dry cargo ships")]
            BulkCarriersAndDryCargoShips,
            [Description("Container ships")]
            ContainerShips,
            [Description("RO/RO ships")]
            ROROShips,
            [Description("Passenger ships")]
            PassengerShips,
            [Description("Oil tankers")]
            OilTankers,
            [Description("Chemical tankers")]
            ChemicalTankers, 
            [Description("Liquefied gas tankers")]
            LiquefiedGasTankers,
            [Description("Compressed gas tankers")]
            CompressedGasTankers,
            [Description("Offshore service vessels")]
            OffshoreServiceVessels,
            [Description("Vessels for special operations")]
            SpecialOperationsVessels,
            [Description("Non-self-propelled vessels")]
            NonSelfPropelledVessels,
            [Description("Fishing vessels")]
            FishingVessels,
            [Description("Naval and naval support vessels")]
            NavalAndNavalSupportVessels,
            [Description("Yachts")]
            Yachts,
        }

        public enum Types
        {
            /// <summary>
            /// Implicit values run from Undefined = 0 up to GreatLakesBulk at 6, and ContainerShip
            /// after it takes 7.
            /// </summary>
            [Description("No ship type notation")]
            Undefined = 0,
            [Description("General dry cargo ship")]
            DryCargoShip,
            [Description("Multi-purpose dry cargo ship")]
            MPVShip,
            [Description("Bulk carrier")]
            BulkCarrier,
            [Description("Ore carrier")]
            OreCarrier,
            [Description("X carrier")]
            Xcarrier,
            [Description("Great lakes bulk carrier")]
            GreatLakesBulk,

            /* New ship type notations*/
            [Description("Container ship with IACS UR S11A")]
            ContainerShip,/*Container ship*/
            /// <summary>
            /// ContainerShip above took 7. This member jumps to 15, and the next one drops back to
            /// 8, so declaration order is not numeric order.
            /// </summary>
            [Description("Container ship without IACS UR S11A")]
            ContainerShipWithoutS11A = 15,
            /// <summary>
            /// From 8 the count resumes: CarCarrier 9, PassengerShip 10, Ferry 11,
            /// CompressedGasTanker 12, TankerForOil 13, TankerForOilProducts 14. Inserting a member
            /// anywhere from here to TankerForOilProducts would push that member to 15, the value
            /// already held by ContainerShipWithoutS11A, and C# accepts such duplicates without
            /// error.
            /// </summary>
            [Description("RO/RO ship")]
            ROROShip = 8,
            [Description("Car Carrier")]
            CarCarrier,
            [Description("Passenger ship")]
            PassengerShip,
            [Description("Ferry")]
            Ferry,

            [Description("Tanker for compressed natural gas")]
            CompressedGasTanker,
            [Description("Tanker for oil")]
            TankerForOil,
            [Description("Tanker for oil products")]
            TankerForOilProducts,
            /// <summary>
            /// Set to 16 so it follows the 15 above; TankerForChemicals then takes 17.
            /// </summary>
            [Description("Tanker for c")]
            TankerForc = 16, /*TankerForOilProducts and Chemicals */
            [Description("Tanker for Chemicals")]
            TankerForChemicals,
            /// <summary>
            /// Set to 19, so no member has the value 18.
            /// </summary>
            [Description("Tanker for liquefied gas")]
            TankerForLiquefiedGas = 19,
            /// <summary>
            /// TankerForC is 20, and the members after it count on without further explicit values:
            /// OffshoreServiceVessel is 21, Tug 33 and Yacht 43.
            /// </summary>
            [Description("Tanker for C")]
            TankerForC = 20,
            [Description("Offshore service vessel")]
            OffshoreServiceVessel,
            [Description("Standby vessel")]
            StandbyVessel,
            [Description("Offshore service vessel & Standby vessel")]
            OffshoreService_Standby,
            [Description("Crane vessel")]
            CraneVessel,
            [Description("Cable laying vessel")]
            CableLayingVessel,
            [Description("Pipe laying vessel")]
            PipeLayingVessel,
            [Description("Semi-submersible heavy transport vessel")]
            SemiSubmersibleHeavyTransportVessel,
            [Description("Diving support vessel")]
            DivingSupportVessel,
            [Description("Seismic vessel")]
            SeismicVessel,
            [Description("Well stimulation vessel")]
            WellStimulationVessel,
            [Description("Fire Fighter")]
            FireFighter,
            [Description("Ice breaker")]
            IceBreaker,
            [Description("Tug")]
            Tug,
            [Description("Dredger")]
            Dredger,
            [Description("Pusher")]
            Pusher,
            [Description("Barge")]
            Barge,
            [Description("Pontoon")]
            Pontoon,
            [Description("Fishing vessel")]
            FishingVessel,
            [Description("Stern trawler")]
            SternTrawler,
            [Description("Naval")]
            Naval,
            [Description("Naval support")]
            NavalSupport,
            [Description("Landing craft")]
            LandingCraft,
            [Description("Yacht")]
            Yacht,
            [Description("Motor yacht")]
            MotorYacht,
            /// <summary>
            /// SailingYacht is 45, so BulkHandlingAndCementCarrier after it takes 46, and a new
            /// member appended at the end would take 47.
            /// </summary>
            [Description("Sailing yacht")]
            SailingYacht,
            // the type the classic import (191) gives a dry cargo ship noted as a bulk handling and cement carrier
            [Description("Bulk handling and cement carrier")]
            BulkHandlingAndCementCarrier,
        }
    }
}
