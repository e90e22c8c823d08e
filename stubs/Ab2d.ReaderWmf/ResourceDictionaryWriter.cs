// Stand-in for Ab2d.ReaderWmf (metafile to WPF reader): reads the line work of an EMF file (polylines,
// polygons, poly-polylines, move-to/line-to, 16- and 32-bit point records) into WPF shapes on a Canvas
// inside a Viewbox, in the file's logical coordinates. Text, bitmaps, curves and transforms are not read.
namespace Ab2d.Utility.ReaderWmf
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using Ab2d.Common.ReaderWmf;

    public class XamlWriterSettings
    {
        public string RootObject { get; set; } = "Canvas";
    }

    /// <summary>
    /// Turns a metafile into WPF elements.
    /// </summary>
    public class ResourceDictionaryWriter
    {
        private const int EmrHeader = 1, EmrPolygon = 3, EmrPolyline = 4, EmrPolyPolyline = 7, EmrPolyPolygon = 8,
            EmrEof = 14, EmrMoveToEx = 27, EmrLineTo = 54, EmrPolygon16 = 86, EmrPolyline16 = 87,
            EmrPolyPolyline16 = 90, EmrPolyPolygon16 = 91;

        public XamlWriterSettings XamlWriterSettings { get; } = new XamlWriterSettings();

        public GeometrySettings GeometrySettings { get; set; }

        /// <summary>
        /// Only EMF record layouts are parsed in this stub, so a WMF file, which Ab2d.ReaderWmf
        /// also reads, is not recognised and its bytes are read as if they were EMF records.
        /// </summary>
        public Viewbox AddFile(string fileName)
        {
            if (XamlWriterSettings.RootObject != "Canvas")
            {
                throw new NotSupportedException("Only a Canvas root is written: " + XamlWriterSettings.RootObject);
            }

            var canvas = new Canvas();
            using (var reader = new BinaryReader(File.OpenRead(fileName)))
            {
                Point current = new Point();
                long length = reader.BaseStream.Length;
                while (reader.BaseStream.Position + 8 <= length)
                {
                    long start = reader.BaseStream.Position;
                    int type = reader.ReadInt32();
                    int size = reader.ReadInt32();
                    if (size < 8 || start + size > length)
                    {
                        throw new InvalidDataException("Broken EMF record at " + start);
                    }

                    switch (type)
                    {
                        case EmrHeader:
                            int left = reader.ReadInt32(), top = reader.ReadInt32(), right = reader.ReadInt32(), bottom = reader.ReadInt32();
                            canvas.Width = right - left;
                            canvas.Height = bottom - top;
                            break;
                        case EmrPolygon:
                        case EmrPolyline:
                        case EmrPolygon16:
                        case EmrPolyline16:
                            reader.ReadBytes(16);
                            bool small = type == EmrPolygon16 || type == EmrPolyline16;
                            var points = ReadPoints(reader, reader.ReadInt32(), small);
                            canvas.Children.Add(NewShape(points, type == EmrPolygon || type == EmrPolygon16));
                            break;
                        case EmrPolyPolyline:
                        case EmrPolyPolygon:
                        case EmrPolyPolyline16:
                        case EmrPolyPolygon16:
                            reader.ReadBytes(16);
                            int polygons = reader.ReadInt32();
                            reader.ReadInt32();
                            var counts = new int[polygons];
                            for (int i = 0; i < polygons; i++)
                            {
                                counts[i] = reader.ReadInt32();
                            }

                            bool small16 = type == EmrPolyPolyline16 || type == EmrPolyPolygon16;
                            foreach (int count in counts)
                            {
                                canvas.Children.Add(NewShape(ReadPoints(reader, count, small16), type == EmrPolyPolygon || type == EmrPolyPolygon16));
                            }
                            break;
                        case EmrMoveToEx:
                            current = new Point(reader.ReadInt32(), reader.ReadInt32());
                            break;
                        case EmrLineTo:
                            var to = new Point(reader.ReadInt32(), reader.ReadInt32());
                            canvas.Children.Add(new Line { X1 = current.X, Y1 = current.Y, X2 = to.X, Y2 = to.Y, Stroke = Brushes.Black });
                            current = to;
                            break;
                    }

                    if (type == EmrEof)
                    {
                        break;
                    }

                    reader.BaseStream.Position = start + size;
                }
            }

            return new Viewbox { Child = canvas };
        }

        private static PointCollection ReadPoints(BinaryReader reader, int count, bool small)
        {
            var points = new PointCollection(count);
            for (int i = 0; i < count; i++)
            {
                points.Add(small ? new Point(reader.ReadInt16(), reader.ReadInt16()) : new Point(reader.ReadInt32(), reader.ReadInt32()));
            }

            return points;
        }

        private static Shape NewShape(PointCollection points, bool closed)
        {
            if (closed)
            {
                return new Polygon { Points = points, Stroke = Brushes.Black };
            }

            return new Polyline { Points = points, Stroke = Brushes.Black };
        }
    }
}
