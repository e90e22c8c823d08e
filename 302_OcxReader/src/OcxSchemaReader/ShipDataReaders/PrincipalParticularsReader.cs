/*
 * Converts a schema PrincipalParticulars_T element into a PrincipalParticulars ship-data object.
 * ReadData and the two error-name methods override DexEntityReaderBase, which calls them. ReadData
 * maps optional flags and enums through Exists checks and fills each quantity from the first item
 * of its schema collection. It does so through ReadFirstItem, paired with a QuantityReader action
 * for metres, square metres, knots or a dimensionless value.
 */
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.ShipData;
using Exception = System.Exception;
using PrincipalParticulars_T = OCX_Schema.ocx.PrincipalParticulars_T;

namespace OcxReader.OcxSchemaReader.ShipDataReaders
{
    /// <summary>
    /// The generic arguments pair the schema input type with the model type that ReadData returns.
    /// </summary>
    public class PrincipalParticularsReader : DexEntityReaderBase<PrincipalParticulars_T, PrincipalParticulars>
    {
        /// <summary>
        /// Has no setter, so it is assigned only in the constructor and then reused for every
        /// quantity conversion in ReadData.
        /// </summary>
        private QuantityReader QuantityReader { get; }

        /// <summary>
        /// A missing boolean attribute gives false, because &amp;&amp; short-circuits before Value
        /// is read. A missing FreeboardType gives the enum's default value. A missing
        /// NumberOfDecksAbove gives -1, while an explicit 0 stays 0.
        /// </summary>
        protected override PrincipalParticulars ReadData(PrincipalParticulars_T ocxPrincipalParticulars)
        {
            // Each ReadFirstItem call uses only the first element of its schema collection.
            // Lengths use the metres action, UpperDeckArea and WaterPlaneArea use the area action,
            // DesignSpeed uses knots, and BlockCoefficient and SpeedFactor use the dimensionless
            // action. FP_Pos is read with the length action even though its name lacks an InM
            // suffix.
            return new PrincipalParticulars
            {
                HasDeadWeightLessThan = ocxPrincipalParticulars.hasDeadweightLessThan.Exists() &&
                                        ocxPrincipalParticulars.hasDeadweightLessThan.Value,
                HasBilgeKeel =
                    ocxPrincipalParticulars.hasBilgeKeel.Exists() && ocxPrincipalParticulars.hasBilgeKeel.Value,
                FreeboardType = ocxPrincipalParticulars.freeboardType.Exists()
                    ? ocxPrincipalParticulars.freeboardType.EnumerationValue
                    : default(OCX_Schema.ocx.freeboardTypeType.EnumValues),
                NumberOfDecksAbove = ocxPrincipalParticulars.numberOfDecksAbove.Exists()
                    ? ocxPrincipalParticulars.numberOfDecksAbove.Value
                    : -1,
                LppInM = ReadFirstItem(ocxPrincipalParticulars.Lpp, QuantityReader.ReadLengthInMetersAction),
                RuleLengthInM =
                    ReadFirstItem(ocxPrincipalParticulars.RuleLength, QuantityReader.ReadLengthInMetersAction),
                BlockCoefficient =
                    ReadFirstItem(ocxPrincipalParticulars.BlockCoefficient, QuantityReader.ReadDimensionlessAction),
                FP_Pos = ReadFirstItem(ocxPrincipalParticulars.FP_Pos, QuantityReader.ReadLengthInMetersAction),
                MouldedBreadthInM =
                    ReadFirstItem(ocxPrincipalParticulars.MouldedBreadth, QuantityReader.ReadLengthInMetersAction),
                MouldedDepthInM =
                    ReadFirstItem(ocxPrincipalParticulars.MouldedDepth, QuantityReader.ReadLengthInMetersAction),
                ScantlingDraughtInM =
                    ReadFirstItem(ocxPrincipalParticulars.ScantlingDraught, QuantityReader.ReadLengthInMetersAction),
                DesignSpeedInKnots =
                    ReadFirstItem(ocxPrincipalParticulars.DesignSpeed, QuantityReader.ReadVelocityInKnotsAction),
                FreeboardLengthInM =
                    ReadFirstItem(ocxPrincipalParticulars.FreeboardLength, QuantityReader.ReadLengthInMetersAction),
                NormalBallastDraughtInM =
                    ReadFirstItem(ocxPrincipalParticulars.NormalBallastDraught, QuantityReader.ReadLengthInMetersAction),
                HeavyBallastDraughtInM =
                    ReadFirstItem(ocxPrincipalParticulars.HeavyBallastDraught, QuantityReader.ReadLengthInMetersAction),
                SlammingDraughtEmptyFPInM = ReadFirstItem(ocxPrincipalParticulars.SlammingDraughtEmptyFP,
                    QuantityReader.ReadLengthInMetersAction),
                SlammingDraughtFullFPInM =
                    ReadFirstItem(ocxPrincipalParticulars.SlammingDraughtFullFP,
                        QuantityReader.ReadLengthInMetersAction),
                LengthOfWaterlineInM = ReadFirstItem(ocxPrincipalParticulars.LengthOfWaterline,
                    QuantityReader.ReadLengthInMetersAction),
                FreeboardDeckHeightInM = ReadFirstItem(ocxPrincipalParticulars.FreeboardDeckHeight,
                    QuantityReader.ReadLengthInMetersAction),
                AP_PosInM = ReadFirstItem(ocxPrincipalParticulars.AP_Pos, QuantityReader.ReadLengthInMetersAction),
                ZPosOfDeckInM =
                    ReadFirstItem(ocxPrincipalParticulars.ZPosOfDeck, QuantityReader.ReadLengthInMetersAction),
                DeepestEquilibriumWLInM = ReadFirstItem(ocxPrincipalParticulars.DeepestEquilibriumWL,
                    QuantityReader.ReadLengthInMetersAction),
                UpperDeckAreaInM2 =
                    ReadFirstItem(ocxPrincipalParticulars.UpperDeckArea, QuantityReader.ReadAreaInMetersAction),
                WaterPlaneAreaInM2 =
                    ReadFirstItem(ocxPrincipalParticulars.WaterPlaneArea, QuantityReader.ReadAreaInMetersAction),
                ZPosDecklineInM =
                    ReadFirstItem(ocxPrincipalParticulars.ZPosDeckline, QuantityReader.ReadLengthInMetersAction),
                SpeedFactor = ReadFirstItem(ocxPrincipalParticulars.SpeedFactor, QuantityReader.ReadDimensionlessAction)
            };
        }

        /// <summary>
        /// Short name of the model type, supplied to the base reader for its error messages.
        /// </summary>
        protected override string ErrorMessageObjectType()
        {
            return "PrincipalParticulars";
        }

        /// <summary>
        /// Full schema type name from Type.ToString, e.g. "OCX_Schema.ocx.PrincipalParticulars_T".
        /// </summary>
        protected override string ErrorMessageOcxSchemaObjectType()
        {
            return typeof(PrincipalParticulars_T).ToString();
        }

        /// <summary>
        /// The base constructor runs first and must have set ReaderFactory, because the body uses
        /// it to create the QuantityReader.
        /// </summary>
        public PrincipalParticularsReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) :
            base(dexDocumentContainer, factory)
        {
            QuantityReader = ReaderFactory.Create<QuantityReader>();
        }
    }
}
