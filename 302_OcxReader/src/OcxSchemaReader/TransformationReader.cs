using System;
using System.Runtime.CompilerServices;
using OBBEBEX.One.Geometry;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OCX_Schema.ocx;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Parses a transformation from the DEX transformation element.
    /// </summary>
    public class TransformationReader : OcxSchemaReaderBase
    {
        /// <summary>
        /// Parses a transformation from a DEX transformation.
        /// </summary>
        /// <param name="dexSchemaTransformation">DEX transformation.</param>
        /// <returns>Transformation.</returns>
        private Transformation Read(Transformation_T dexSchemaTransformation)
        {
            Vector3DReader vectorReader = ReaderFactory.Create<Vector3DReader>();
            Point3DReader pointReader = ReaderFactory.Create<Point3DReader>();

            // Origin is read in meters while both axes are scaled to unit length, so a
            // transformation read here has the same form as the one GetUnitaryTransformation
            // returns.
            return new Transformation
            {
                Origin = ReadFirstItem(dexSchemaTransformation.Origin, pointReader.ReadInMetersAction),
                PrimaryAxis = ReadFirstItem(dexSchemaTransformation.PrimaryAxis, vectorReader.ReadNormalizedAction),
                SecondaryAxis = ReadFirstItem(dexSchemaTransformation.SecondaryAxis, vectorReader.ReadNormalizedAction)
            };
        }

        /// <summary>
        /// Gets a clearly defined action to ensure no behavioral changes.
        /// </summary>
        public Func<Transformation_T, Transformation> ReadAction
        {
            // Exposes the private Read as a delegate, in the same way ReadInMetersAction and
            // ReadNormalizedAction are passed into ReadFirstItem above.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Read;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransformationReader"/> class.
        /// </summary>
        /// <param name="dexDocumentContainer">DEX document container.</param>
        /// <param name="factory">DEX reader factory.</param>
        public TransformationReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
        }

        /// <summary>
        /// Returns a transformation with origin in (0, 0, 0) and axis aligned with the global X, Y and Z axes
        /// </summary>
        public static Transformation GetUnitaryTransformation()
        {
            // Identity placement with origin (0, 0, 0), primary axis (1, 0, 0) and secondary axis
            // (0, 1, 0). As in Read, only two axes are set.
            return new Transformation
            {
                Origin = new Point3D(0,0,0),
                PrimaryAxis = Vector3D.UnitX,
                SecondaryAxis = Vector3D.UnitY,
            };
        }

    }
}
