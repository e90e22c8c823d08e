/*
 * Reads and writes section models. PlnFileReader and PlnFileWriter share a line-based keyword
 * format, written and parsed in invariant culture. DxfFileReader builds a model from the polylines
 * and lines of a DXF drawing, one patch per layer, and takes the perpendiculars from
 * SectionModelOptions. Both readers return null instead of throwing when the content does not fit.
 * Both also dispose the stream they were given through their StreamReader.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Reads a section model from a file; null when the file holds no valid model.
    /// </summary>
    public interface ISectionModelReader
    {
        SectionModel Read();
    }

    /// <summary>
    /// What a drawing does not tell of a section model: its aft and forward perpendiculars.
    /// </summary>
    public class SectionModelOptions
    {
        public SectionModelOptions(double apX, double fpX)
        {
            ApX = apX;
            FpX = fpX;
        }

        public double ApX { get; }

        public double FpX { get; }
    }

    /// <summary>
    /// The section model file (PLN) as PlnFileWriter writes it: keyword lines SECTIONMODEL name, APX x, FPX x,
    /// SYMMETRIC T|F, then PATCH name orientation, each followed by its SECTION name lines and their points (x y z per
    /// line), ended by END. Text after '!' is a comment.
    /// </summary>
    public class PlnFileReader : ISectionModelReader
    {
        private readonly Stream stream;

        public PlnFileReader(Stream stream)
        {
            this.stream = stream;
        }

        public SectionModel Read()
        {
            // Disposing the reader closes the given stream, so the stream cannot be used after
            // Read.
            using var reader = new StreamReader(stream);
            string name = null;
            double apX = 0, fpX = 0;
            var symmetric = true;
            SectionModel model = null;
            SectionPatch patch = null;
            Section section = null;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var comment = line.IndexOf('!');
                // Splitting with a null separator array splits on whitespace, and empty entries
                // are removed. Runs of spaces therefore act as one separator, and names are
                // rejoined with single spaces.
                var fields = (comment >= 0 ? line.Substring(0, comment) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length == 0)
                {
                    continue;
                }

                switch (fields[0].ToUpperInvariant())
                {
                    case "SECTIONMODEL":
                        name = fields.Length > 1 ? string.Join(" ", fields.Skip(1)) : string.Empty;
                        break;
                    case "APX":
                        apX = Parse(fields, 1);
                        break;
                    case "FPX":
                        fpX = Parse(fields, 1);
                        break;
                    case "SYMMETRIC":
                        symmetric = fields.Length > 1 && fields[1].StartsWith("T", StringComparison.OrdinalIgnoreCase);
                        break;
                    case "PATCH":
                        // A patch needs an earlier SECTIONMODEL line, both a name and an
                        // orientation field, and an orientation that is a defined
                        // SectionOrientation value. Otherwise the whole read fails.
                        if (name == null || fields.Length < 3 || !int.TryParse(fields[fields.Length - 1], out var orientation) || !Enum.IsDefined(typeof(SectionOrientation), orientation))
                        {
                            return null;
                        }

                        // The model is made at the first PATCH, so APX, FPX or SYMMETRIC lines
                        // after it no longer change it.
                        model ??= new SectionModel(name, apX, fpX, symmetric);
                        // The patch name is every field between the keyword and the orientation.
                        // For example, "PATCH Bow part 2" gives the name "Bow part" with
                        // orientation 2.
                        patch = new SectionPatch(string.Join(" ", fields.Skip(1).Take(fields.Length - 2)), (SectionOrientation)orientation);
                        model.AddSectionPatch(patch);
                        // A new patch starts without a section, so point lines must follow a
                        // SECTION line of this patch.
                        section = null;
                        break;
                    case "SECTION":
                        if (patch == null)
                        {
                            return null;
                        }

                        section = new Section(fields.Length > 1 ? string.Join(" ", fields.Skip(1)) : string.Empty);
                        patch.AddSection(section);
                        break;
                    case "END":
                        // END stops reading at once, and a model with no patches is still returned
                        // if a name was read. Reaching the end of the text without END gives null.
                        return model ?? (name == null ? null : new SectionModel(name, apX, fpX, symmetric));
                    default:
                        // Any other line must be exactly three numbers under a current section; a
                        // stray keyword or a malformed point fails the whole read.
                        if (section == null || fields.Length != 3 || !TryParse(fields, out var point))
                        {
                            return null;
                        }

                        section.AddPoint(point);
                        break;
                }
            }

            return null;
        }

        private static double Parse(string[] fields, int index)
        {
            return fields.Length > index && double.TryParse(fields[index], NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0;
        }

        private static bool TryParse(string[] fields, out Point3D point)
        {
            // Uses the non-short-circuit &, so all three parses run and x, y and z are assigned
            // before the point is built. The point is produced even when ok is false.
            var ok = double.TryParse(fields[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
                     & double.TryParse(fields[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var y)
                     & double.TryParse(fields[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var z);
            point = new Point3D(x, y, z);
            return ok;
        }
    }

    /// <summary>
    /// Writes a section model file (PLN) that PlnFileReader reads.
    /// </summary>
    public class PlnFileWriter
    {
        private readonly StreamWriter writer;

        public PlnFileWriter(Stream stream)
        {
            // The writer is not disposed here, so the caller must call Flush after WritePln for
            // the text to reach the stream.
            writer = new StreamWriter(stream);
        }

        public void WritePln(SectionModel model)
        {
            writer.WriteLine($"SECTIONMODEL {model.Name}");
            // The round-trip "R" format in invariant culture writes each double so that the
            // reader's invariant parse gives back the same value.
            writer.WriteLine(FormattableString.Invariant($"APX {model.ApX:R}"));
            writer.WriteLine(FormattableString.Invariant($"FPX {model.FpX:R}"));
            writer.WriteLine($"SYMMETRIC {(model.IsSymmetric ? "T" : "F")}");
            foreach (var patch in model.SectionPatches)
            {
                // The orientation is written as its integer, the last field the reader takes for a
                // patch.
                writer.WriteLine($"PATCH {patch.Name} {(int)patch.Orientation}");
                foreach (var section in patch.Sections)
                {
                    writer.WriteLine($"SECTION {section.Name}");
                    foreach (var p in section.Points)
                    {
                        writer.WriteLine(FormattableString.Invariant($"{p.X:R} {p.Y:R} {p.Z:R}"));
                    }
                }
            }

            writer.WriteLine("END");
        }

        public void Flush()
        {
            writer.Flush();
        }
    }

    /// <summary>
    /// Reads the sections of a DXF drawing: every polyline (POLYLINE with its VERTEX points, LWPOLYLINE at its
    /// elevation) or LINE is a section, and the sections of one layer make a patch. Each coordinate goes through the
    /// value transformer.
    /// </summary>
    public class DxfFileReader : ISectionModelReader
    {
        private readonly Stream stream;
        private readonly SectionModelOptions options;
        private readonly Func<double, double> transform;

        public DxfFileReader(Stream stream, SectionModelOptions options, Func<double, double> valueTransformer = null)
        {
            this.stream = stream;
            this.options = options;
            // Identity when no transformer is given; the transformer is applied to every
            // coordinate, elevation included.
            transform = valueTransformer ?? (v => v);
        }

        public SectionModel Read()
        {
            // The text is read as pairs of code and value lines; a missing value line or a
            // non-integer code rejects the whole drawing.
            var pairs = new List<(int Code, string Value)>();
            using (var reader = new StreamReader(stream))
            {
                string code;
                while ((code = reader.ReadLine()) != null)
                {
                    var value = reader.ReadLine();
                    if (value == null || !int.TryParse(code.Trim(), out var c))
                    {
                        return null;
                    }

                    pairs.Add((c, value.Trim()));
                }
            }

            var patches = new Dictionary<string, SectionPatch>();
            var model = new SectionModel("DXF", options.ApX, options.FpX);
            string entity = null, layer = "0";
            List<Point3D> points = null;
            double x = 0, y = 0, elevation = 0;
            bool inPolyline = false;

            // Ends the current point list. Two or more points become a section named by its
            // position in the layer's patch (Section1, Section2, ...). The patch is created with
            // orientation WetRight at the layer's first section. Fewer points are dropped, and
            // points is always reset to null.
            void Close()
            {
                if (points != null && points.Count > 1)
                {
                    if (!patches.TryGetValue(layer, out var patch))
                    {
                        patch = new SectionPatch(layer, SectionOrientation.WetRight);
                        patches.Add(layer, patch);
                        model.AddSectionPatch(patch);
                    }

                    patch.AddSection(new Section($"Section{patch.Sections.Count + 1}", points));
                }

                points = null;
            }

            Point3D P(double px, double py, double pz) => new Point3D(transform(px), transform(py), transform(pz));

            foreach (var (code, value) in pairs)
            {
                // A value that is not a number reads as 0 for the numeric codes.
                var number = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
                switch (code)
                {
                    case 0:
                        // Group code 0 starts the next entity. So the previous LINE is finished
                        // here when it has both end points, and a LWPOLYLINE is always finished.
                        if (entity == "LINE" && points != null && points.Count == 2)
                        {
                            Close();
                        }
                        else if (entity == "LWPOLYLINE")
                        {
                            Close();
                        }

                        entity = value;
                        if (entity == "POLYLINE")
                        {
                            // The points of a POLYLINE are gathered over its VERTEX entities until
                            // SEQEND turns them into one section.
                            Close();
                            inPolyline = true;
                            points = new List<Point3D>();
                            layer = "0";
                        }
                        else if (entity == "SEQEND" && inPolyline)
                        {
                            inPolyline = false;
                            Close();
                        }
                        else if (entity == "LWPOLYLINE" || entity == "LINE")
                        {
                            points = new List<Point3D>();
                            layer = "0";
                            elevation = 0;
                        }

                        break;
                    case 8:
                        // A VERTEX's own layer is ignored, so the vertices stay on their
                        // polyline's layer.
                        if (entity != "VERTEX")
                        {
                            layer = value;
                        }

                        break;
                    case 10:
                        x = number;
                        break;
                    case 20:
                        y = number;
                        // A LWPOLYLINE lists its vertices as 10/20 pairs, so each 20 completes a
                        // point at the current elevation.
                        if (entity == "LWPOLYLINE")
                        {
                            points?.Add(P(x, y, elevation));
                        }

                        break;
                    case 30:
                        // For VERTEX and LINE, the 30 completes a point from the last 10 and 20.
                        // For a LINE this is the start point, and 11/21/31 give the end point.
                        if (entity == "VERTEX" || entity == "LINE")
                        {
                            points?.Add(P(x, y, number));
                        }

                        break;
                    case 11:
                        x = number;
                        break;
                    case 21:
                        y = number;
                        break;
                    case 31:
                        if (entity == "LINE")
                        {
                            points?.Add(P(x, y, number));
                        }

                        break;
                    case 38:
                        elevation = number;
                        break;
                }
            }

            // A drawing with no section of two or more points gives null.
            return model.SectionPatches.Count > 0 ? model : null;
        }
    }
}
