/*
 * Reads OCX lines. Line3DReader makes a two-point line in metres from the start and end points.
 * Line2DReader reuses it for lines given in UV space and keeps only x and y of each point.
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
    /// Reads an OCX Line3D into a line through its start and end points, in metres.
    /// </summary>
    public class Line3DReader : OcxSchemaReaderBase
    {
        private Point3DReader Point3DReader { get; }

        public Line3D ReadToLocal(Line3D_T dexLine3D)
        {
            // Always exactly two points, start then end; a missing point falls back to the default
            // Point3D.
            var line = new Line3D
            {
                Points3D = new List<Point3D>
                {
                    ReadFirstItem(dexLine3D.StartPoint, Point3DReader.ReadInMetersAction, default(Point3D)),
                    ReadFirstItem(dexLine3D.EndPoint, Point3DReader.ReadInMetersAction, default(Point3D))
                }
            };
            ReadAttributes(dexLine3D, line);
            return line;
        }

        public Line3DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            Point3DReader = ReaderFactory.Create<Point3DReader>();
        }
    }

    /// <summary>
    /// Reads an OCX Line3D given in UV space into a 2D line (z dropped).
    /// </summary>
    public class Line2DReader : OcxSchemaReaderBase
    {
        private Line3DReader Line3DReader { get; }

        public Line2D ReadToLocalUv(Line3D_T dexLine3D)
        {
            // Attributes are copied onto the 3D line here and again onto the 2D line below.
            var line3D = Line3DReader.ReadToLocal(dexLine3D);
            // ConvertAll keeps the point order, and each point is rebuilt from X and Y only.
            var line = new Line2D { Points2D = line3D.Points3D.ConvertAll(p => new Point3D(p.X, p.Y)), Is2D = true };
            ReadAttributes(dexLine3D, line);
            return line;
        }

        public Line2DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            Line3DReader = ReaderFactory.Create<Line3DReader>();
        }
    }
}
