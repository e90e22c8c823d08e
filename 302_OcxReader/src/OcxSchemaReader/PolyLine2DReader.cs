using OcxReader.Interfaces;
using OCX_Schema.ocx;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// The geometry reader reading OCX_Schema.ocx.PolyLine3D_T into OBBEBEX.Mesh polyline model.
    /// Each point has UV coordinates
    /// All read values are convertede to meter.
    /// </summary>
    public class PolyLine2DReader : OcxSchemaReaderBase
    {
        #region Properties

        /// <summary>
        /// The UV reading is delegated entirely to the 3D polyline reader.
        /// </summary>
        private PolyLine3DReader PolyLine3DReader { get; }

        #endregion

        #region Reading methods

        /// <summary>
        /// Reads a 3D polyline in local UV points (z = 0) 
        /// </summary>
        /// <param name="dexPolyLine3D">The OCX PolyLine3D.</param>
        /// <returns>The OBBEBEX.Mesh Polyline model.</returns>
        public List<Point3D> ReadToLocalUv(PolyLine3D_T dexPolyLine3D)
        {
            return PolyLine3DReader.ReadToLocal3D(dexPolyLine3D);
        }
      
        #endregion

        #region Constructor

        /// <summary>
        /// The 3D polyline reader is obtained from the factory once per instance.
        /// </summary>
        public PolyLine2DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : 
            base(dexDocumentContainer, factory)
        {
            this.PolyLine3DReader = this.ReaderFactory.Create<PolyLine3DReader>();
        }

        #endregion
    }
}
