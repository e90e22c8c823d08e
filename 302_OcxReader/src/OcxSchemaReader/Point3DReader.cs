using OBBEBEX.One.Geometry;
using OcxReader.Interfaces;
using OCX_Schema.ocx;
using System;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// The geometry reader reading OCX_Schema.ocx.Point3D_T into Point3D. All read values are converted to meter.
    /// </summary>
    public class Point3DReader : OcxSchemaReaderBase
    {
        #region Properties

        /// <summary>
        /// The quantity reader converts each coordinate from its stated unit into metres.
        /// </summary>
        private QuantityReader QuantityReader { get; }

        #endregion

        #region Reading methods
        /// <summary>
        /// Returns a OBBEBEX.One.Geometry.Point3D from an OCX Point3D object converting to meter.
        /// </summary>
        /// <param name="dexPoint3D">The OCX Point3D object.</param>
        /// <returns>The OBBEBEX.One.Geometry.Point3D.</returns>
        public Point3D ReadInMeters(Point3D_T dexPoint3D)
        {
            return new Point3D(
                QuantityReader.ReadLengthInMeters(dexPoint3D.X.First),
                QuantityReader.ReadLengthInMeters(dexPoint3D.Y.First),
                QuantityReader.ReadLengthInMeters(dexPoint3D.Z.First));
        }

        /// <summary>
        /// Exposes ReadInMeters as a delegate for use with ReadFirstItem and ReadCollection.
        /// </summary>
        public Func<Point3D_T, Point3D> ReadInMetersAction => ReadInMeters;

        #endregion

        #region Constructors

        public Point3DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) :
            base(dexDocumentContainer, factory)
        {
            this.QuantityReader = ReaderFactory.Create<QuantityReader>();
        }

        #endregion
    }
}
