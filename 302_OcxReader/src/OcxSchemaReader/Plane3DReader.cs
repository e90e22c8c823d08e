/*
 * Builds a concept model plane from an OCX Plane3D: normal and U direction come back as normalized
 * vectors, the origin as a point in meters, and the limits and face boundary through
 * LimitedByReader and Contour3DReader. The four sub-readers are created once in the constructor
 * and reused for every plane, and attributes are copied onto the finished plane.
 */
using OBBEBEX.One.Geometry;
using OcxReader.Interfaces;
using OCX_Schema.ocx;
using ConceptModel = OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Reads the OCX Plane3D object into the Plane3D concept model.
    /// </summary>
    public class Plane3DReader : DexEntityReaderBase<Plane3D_T, ConceptModel.Plane3D>
    {
        #region Variables
        /// <summary>
        /// Held in a get-only property rather than a readonly field, but like the fields it is set
        /// only in the constructor.
        /// </summary>
        private Contour3DReader _contour3DReader { get; }
        private readonly Vector3DReader _vector3DReader;
        private readonly Point3DReader _point3DReader;
        private readonly LimitedByReader _limitedByReader;
        #endregion

        #region Reading methods

        protected override ConceptModel.Plane3D ReadData(Plane3D_T dexPlane3D)
        {
            var plane3D = new ConceptModel.Plane3D
            {
                Normal = ReadFirstItem(dexPlane3D.Normal, _vector3DReader.ReadNormalizedAction),
                Origin = ReadFirstItem(dexPlane3D.Origin, _point3DReader.ReadInMetersAction),
                UDirection = ReadFirstItem(dexPlane3D.UDirection, _vector3DReader.ReadNormalizedAction),
                LimitedBy = ReadFirstItem(dexPlane3D.LimitedBy, _limitedByReader.ReadAction),
                FaceBoundaryCurve = ReadFirstItem(dexPlane3D.FaceBoundaryCurve, _contour3DReader.ReadAction)
            };

            // Attributes are copied only after the plane object exists, since ReadAttributes needs
            // it as the target.
            ReadAttributes(dexPlane3D, plane3D);

            return plane3D;
        }

        #endregion

        #region Constructor

        public Plane3DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory):
            base(dexDocumentContainer, factory)
        {
            _vector3DReader = ReaderFactory.Create<Vector3DReader>();
            _point3DReader = ReaderFactory.Create<Point3DReader>();
            _limitedByReader = ReaderFactory.Create<LimitedByReader>();
            _contour3DReader = ReaderFactory.Create<Contour3DReader>();
        }

        #endregion
    }
}
