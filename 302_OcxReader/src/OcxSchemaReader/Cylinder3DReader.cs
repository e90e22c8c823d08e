/*
 * Reads cylinders and spheres into the geometry model with lengths in metres. Each reader gets its
 * point, vector and quantity readers from the factory when constructed. It then builds the shape
 * from the first element of each child list and copies the attributes last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Reads an OCX Cylinder3D, lengths in metres.
    /// </summary>
    public class Cylinder3DReader : DexEntityReaderBase<Cylinder3D_T, Cylinder3D>
    {
        /// <summary>
        /// Created once in the constructor and shared by every ReadData call on this instance.
        /// </summary>
        private readonly Point3DReader _point3DReader;
        private readonly Vector3DReader _vector3DReader;
        private readonly QuantityReader _quantityReader;

        protected override Cylinder3D ReadData(Cylinder3D_T ocxCylinder3D)
        {
            // The origin, radius and height are read in metres. The axis is normalised, so only
            // its direction survives: (0, 0, 5) becomes (0, 0, 1).
            var cylinder = new Cylinder3D
            {
                Origin = ReadFirstItem(ocxCylinder3D.Origin, _point3DReader.ReadInMetersAction),
                Axis = ReadFirstItem(ocxCylinder3D.Axis, _vector3DReader.ReadNormalizedAction),
                Radius = ReadFirstItem(ocxCylinder3D.Radius, _quantityReader.ReadLengthInMetersAction),
                Height = ReadFirstItem(ocxCylinder3D.Height, _quantityReader.ReadLengthInMetersAction)
            };
            ReadAttributes(ocxCylinder3D, cylinder);
            return cylinder;
        }

        public Cylinder3DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _point3DReader = ReaderFactory.Create<Point3DReader>();
            _vector3DReader = ReaderFactory.Create<Vector3DReader>();
            _quantityReader = ReaderFactory.Create<QuantityReader>();
        }
    }

    /// <summary>
    /// Reads an OCX Sphere3D, lengths in metres.
    /// </summary>
    public class Sphere3DReader : DexEntityReaderBase<Sphere3D_T, Sphere3D>
    {
        private readonly Point3DReader _point3DReader;
        private readonly QuantityReader _quantityReader;

        protected override Sphere3D ReadData(Sphere3D_T ocxSphere3D)
        {
            // The sphere takes the first Origin and the first Radius, both in metres.
            var sphere = new Sphere3D
            {
                Origin = ReadFirstItem(ocxSphere3D.Origin, _point3DReader.ReadInMetersAction),
                RadiusInMeters = ReadFirstItem(ocxSphere3D.Radius, _quantityReader.ReadLengthInMetersAction)
            };
            ReadAttributes(ocxSphere3D, sphere);
            return sphere;
        }

        public Sphere3DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _point3DReader = ReaderFactory.Create<Point3DReader>();
            _quantityReader = ReaderFactory.Create<QuantityReader>();
        }
    }
}
