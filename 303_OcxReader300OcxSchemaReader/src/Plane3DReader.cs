/*
 * Reads a schema Plane3D into the concept model. Normal and UDirection are read as normalized
 * vectors and Origin as a point in meters, alongside the limiting boundaries and the face boundary
 * contour. The plane's attributes are copied once the object is built. None of these members
 * depend on ReadGeo, and the sub-readers are created once in the constructor.
 */
using OCX_Schema.ocx;
using OcxConceptModel;
using OcxConceptModel.Interfaces;
using OcxConceptModel.OcxConceptModel;
using OcxReader300.Interfaces;

namespace OcxReader300.OcxSchemaReader
{
    public class Plane3DReader : DexEntityReaderBase<Plane3D_T, Plane3D>
    {
        private readonly Vector3DReader _vector3DReader;
        private readonly Point3DReader  _point3DReader;
        private readonly LimitedByReader _limitedByReader;
        /// <summary>
        /// Declared as a getter-only property rather than a readonly field, but it is still set
        /// only in the constructor.
        /// </summary>
        private Contour3DReader _contour3DReader { get; }

        protected override Plane3D ReadData(Plane3D_T dexPlane3D)
        {
            // Normal and UDirection go through the normalizing action, so their length is 1
            // whatever their magnitude in the file.
            var plane3D = new Plane3D
            {
                Normal = ReadFirstItem(dexPlane3D.Normal, _vector3DReader.ReadNormalizedAction),
                Origin = ReadFirstItem(dexPlane3D.Origin, _point3DReader.ReadInMetersAction),
                UDirection = ReadFirstItem(dexPlane3D.UDirection, _vector3DReader.ReadNormalizedAction),
                LimitedBy = ReadFirstItem(dexPlane3D.LimitedBy, _limitedByReader.ReadAction),
                FaceBoundaryCurve = ReadFirstItem(dexPlane3D.FaceBoundaryCurve, _contour3DReader.ReadAction),
            };
            ReadAttributes(dexPlane3D, plane3D);
            return plane3D;
        }

        public Plane3DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _vector3DReader = ReaderFactory.Create<Vector3DReader>();
            _point3DReader = ReaderFactory.Create<Point3DReader>();
            _limitedByReader = ReaderFactory.Create<LimitedByReader>();
            _contour3DReader = ReaderFactory.Create<Contour3DReader>();
        }
    }
}
