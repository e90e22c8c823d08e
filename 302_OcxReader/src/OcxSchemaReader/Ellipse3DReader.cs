/*
 * Reads OCX ellipses into Ellipse3D objects with lengths in metres. Ellipse3DReader builds one
 * ellipse from the first element of each child list, normalises the normal and both axes, and
 * wraps the result in a one-item list. Ellipse2DReader reuses it for ellipses given in UV space,
 * keeps only the centre's x and y, and flags the result as 2D.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Reads an OCX Ellipse3D, lengths in metres.
    /// </summary>
    public class Ellipse3DReader : OcxSchemaReaderBase
    {
        /// <summary>
        /// Helper readers created once in the constructor.
        /// </summary>
        private Point3DReader Point3DReader { get; }
        private Vector3DReader Vector3DReader { get; }
        private QuantityReader QuantityReader { get; }

        public List<Ellipse3D> ReadToLocal(Ellipse3D_T dexEllipse3D)
        {
            // A missing centre, normal or axis falls back to the explicit default Point3D or
            // Vector3D. The diameters, not radii, are read in metres.
            var ellipse = new Ellipse3D
            {
                Origin = ReadFirstItem(dexEllipse3D.Center, Point3DReader.ReadInMetersAction, default(Point3D)),
                MajorDiameter = ReadFirstItem(dexEllipse3D.MajorDiameter, QuantityReader.ReadLengthInMetersAction),
                MinorDiameter = ReadFirstItem(dexEllipse3D.MinorDiameter, QuantityReader.ReadLengthInMetersAction),
                Normal = ReadFirstItem(dexEllipse3D.Normal, Vector3DReader.ReadNormalizedAction, default(Vector3D)),
                MajorAxis = ReadFirstItem(dexEllipse3D.MajorAxis, Vector3DReader.ReadNormalizedAction, default(Vector3D)),
                MinorAxis = ReadFirstItem(dexEllipse3D.MinorAxis, Vector3DReader.ReadNormalizedAction, default(Vector3D))
            };
            ReadAttributes(dexEllipse3D, ellipse);
            // The result is always a list holding exactly one ellipse.
            return new List<Ellipse3D> { ellipse };
        }

        public Ellipse3DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            Point3DReader = ReaderFactory.Create<Point3DReader>();
            Vector3DReader = ReaderFactory.Create<Vector3DReader>();
            QuantityReader = ReaderFactory.Create<QuantityReader>();
        }
    }

    /// <summary>
    /// Reads an OCX Ellipse3D given in UV space: its centre keeps only x and y.
    /// </summary>
    public class Ellipse2DReader : OcxSchemaReaderBase
    {
        private Ellipse3DReader Ellipse3DReader { get; }

        public List<Ellipse3D> ReadToLocal(Ellipse3D_T dexEllipse3D)
        {
            // Diameters and directions come from the 3D reader unchanged; only the origin is
            // rebuilt below.
            var ellipses = Ellipse3DReader.ReadToLocal(dexEllipse3D);
            foreach (var ellipse in ellipses)
            {
                // The origin is remade from X and Y alone with the two-argument constructor, while
                // the normal and axes keep their z.
                ellipse.Origin = new Point3D(ellipse.Origin.X, ellipse.Origin.Y);
                // Marks the ellipse as lying in UV space.
                ellipse.Is2D = true;
            }
            return ellipses;
        }

        public Ellipse2DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            Ellipse3DReader = ReaderFactory.Create<Ellipse3DReader>();
        }
    }
}
