using System;
using System.Runtime.CompilerServices;
using OBBEBEX.One.Geometry;
using OcxReader.Interfaces;
using OCX_Schema.ocx;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Parses Vector3D.
    /// </summary>
    public class Vector3DReader : OcxSchemaReaderBase
    {
        /// <summary>
        /// Reads Vector3D as a normalized vector.
        /// </summary>
        private static Vector3D ReadNormalized(Vector3D_T dexVector3D)
        {
            var vector = new Vector3D(dexVector3D.x.Value, dexVector3D.y.Value, dexVector3D.z.Value);
            // Only the direction is kept. For example, (3, 0, 4) has length 5 and becomes (0.6, 0,
            // 0.8).
            return vector.Normalized();
        }

        /// <summary>
        /// Gets a clearly defined action to ensure no behavioral changes.
        /// </summary>
        public Func<Vector3D_T, Vector3D> ReadNormalizedAction
        {
            // Delegate form of ReadNormalized, which TransformationReader passes to ReadFirstItem
            // for both axes.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ReadNormalized;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Vector3DReader"/> class.
        /// </summary>
        /// <param name="dexDocumentContainer">The DEX document container.</param>
        /// <param name="factory">The DEX reader factory.</param>
        public Vector3DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
        }
    }
}
