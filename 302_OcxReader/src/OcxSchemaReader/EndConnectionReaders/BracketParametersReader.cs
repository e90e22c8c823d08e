/*
 * Converts a schema bracket description into BracketParameters, reading lengths through
 * QuantityReader and nested elements through the feature-cope, flange-reinforcement, point and
 * vector readers created once in the constructor. ReadAction exposes Read as a delegate so other
 * readers can pass it to ReadFirstItem.
 */
using OBBEBEX.One.Geometry;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.ConnectionConfigurations;
using System;

namespace OcxReader.OcxSchemaReader.EndConnectionReaders
{
    public class BracketParametersReader : OcxSchemaReaderBase
    {
        private QuantityReader QuantityReader { get; }
        private FeatureCopeReader FeatureCopeReader { get; }
        private FlangeEdgeReinforcementReader FlangeEdgeReinforcementReader { get; }
        private Point3DReader Point3DReader { get; }
        private Vector3DReader Vector3DReader { get; }

        /// <summary>
        /// Arm lengths, nose lengths and the free-edge radius are read in millimetres with 0 passed
        /// as the fallback; edgeReinforcement and numberOfSupports use -1 as a "not given" marker,
        /// and HasBracketReinforcement is false unless the flag is present and true.
        /// </summary>
        public BracketParameters Read(BracketParameters_T ocxBracketParameters)
        {
            // Origin and the two directions become null when their element is absent; otherwise
            // the first item is read, in metres for Origin and normalised for the directions.
            return new BracketParameters
            {
                ArmLengthUInMm = ReadFirstItem(ocxBracketParameters.ArmLengthU, QuantityReader.ReadLengthInMillimetersAction, 0),
                ArmLengthVInMm = ReadFirstItem(ocxBracketParameters.ArmLengthV, QuantityReader.ReadLengthInMillimetersAction, 0),
                UNoseInMm = ReadFirstItem(ocxBracketParameters.Unose, QuantityReader.ReadLengthInMillimetersAction, 0),
                VNoseInMm = ReadFirstItem(ocxBracketParameters.Vnose, QuantityReader.ReadLengthInMillimetersAction, 0),
                FreeEdgeRadiusInMm = ReadFirstItem(ocxBracketParameters.FreeEdgeRadius, QuantityReader.ReadLengthInMillimetersAction, 0),
                FeatureCope = ReadFirstItem(ocxBracketParameters.FeatureCope, FeatureCopeReader.ReadAction),
                HasBracketReinforcement = ocxBracketParameters.hasEdgeReinforcement.Exists() && ocxBracketParameters.hasEdgeReinforcement.Value,
                FlangeEdgeReinforcement = ReadFirstItem(ocxBracketParameters.FlangeEdgeReinforcement, FlangeEdgeReinforcementReader.ReadAction),
                EdgeReinforcementType = ocxBracketParameters.edgeReinforcement.Exists()
                    ? ocxBracketParameters.edgeReinforcement.EnumerationValue
                    : (edgeReinforcementType.EnumValues)(-1),
                NumberOfSupports = ocxBracketParameters.numberOfSupports.Exists() ? ocxBracketParameters.numberOfSupports.Value : -1,
                Origin = ocxBracketParameters.Origin.Exists ? ReadFirstItem(ocxBracketParameters.Origin, Point3DReader.ReadInMetersAction, default(Point3D)) : default(Point3D?),
                UDirection = ocxBracketParameters.UDirection.Exists ? ReadFirstItem(ocxBracketParameters.UDirection, Vector3DReader.ReadNormalizedAction, default(Vector3D)) : default(Vector3D?),
                VDirection = ocxBracketParameters.VDirection.Exists ? ReadFirstItem(ocxBracketParameters.VDirection, Vector3DReader.ReadNormalizedAction, default(Vector3D)) : default(Vector3D?)
            };
        }

        public Func<BracketParameters_T, BracketParameters> ReadAction => Read;

        public BracketParametersReader(IOcxDocumentContainer ocxDocumentContainer, IOcxReaderFactory factory) : base(ocxDocumentContainer, factory)
        {
            QuantityReader = ReaderFactory.Create<QuantityReader>();
            FeatureCopeReader = ReaderFactory.Create<FeatureCopeReader>();
            FlangeEdgeReinforcementReader = ReaderFactory.Create<FlangeEdgeReinforcementReader>();
            Point3DReader = ReaderFactory.Create<Point3DReader>();
            Vector3DReader = ReaderFactory.Create<Vector3DReader>();
        }
    }
}
