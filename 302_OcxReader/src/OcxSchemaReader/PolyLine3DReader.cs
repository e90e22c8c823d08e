using OcxReader.Interfaces;
using OCX_Schema.ocx;
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// The geometry reader reading OCX_Schema.ocx.PolyLine3D_T into OBBEBEX.Mesh polyline model.
    /// All read values are converted to meter.
    /// </summary>
    public class PolyLine3DReader : OcxSchemaReaderBase
    {
        #region Properties

        /// <summary>
        /// The point reader converts each vertex into metres.
        /// </summary>
        private Point3DReader Point3DReader { get; }

        private Func<Point3D_T, OBBEBEX.One.Geometry.Point3D> ReadAction => (x => this.Point3DReader.ReadInMeters(x));

        #endregion

        #region Reading methods

        /// <summary>
        /// Reads a 3D polyline in local UV points (z = 0) 
        /// </summary>
        /// <param name="dexPolyLine3D">The OCX PolyLine3D.</param>
        /// <returns>The OBBEBEX.Mesh Polyline model.</returns>
        public List<OBBEBEX.One.Geometry.Point3D> ReadToLocal3D(PolyLine3D_T dexPolyLine3D)
        {
            return ReadCollection(dexPolyLine3D.Point3DList.First.Point3D, ReadAction);
        }
      
        #endregion

        #region Constructor

        /// <summary>
        /// The point reader is created once through the factory and reused for every polyline.
        /// </summary>
        public PolyLine3DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : 
            base(dexDocumentContainer, factory)
        {
            this.Point3DReader = this.ReaderFactory.Create<Point3DReader>();
        }

        #endregion
    }
}
