// Stand-in for the WAMIT reader of the Sesam IO library (MELVENIX.Sesam.Commons.IO.Hydro.WamitFiles): the converter of
// WAMIT panel files to FEM files. It reads low-order geometry files (.GDF) and writes their panels as a FEM panel model
// with 134's SIF writer; the layout of an .FDF file is not known here, so those conversions fail.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using OBBEBEX.Sesam.Sif.Decoder;

namespace MELVENIX.Sesam.Commons.IO.Hydro.WamitFiles
{
    /// <summary>
    /// The date card (DATE) written at the top of a converted FEM file.
    /// </summary>
    public record DateData(string Date, string Time, string Program, string Version, string Computer, string OperatingSystem, string User, string Domain);

    public class WamitToFemConverterInput
    {
        public string WamitSourceFilePath { get; set; }

        public string OutputFilePath { get; set; }

        public int SuperelementTypeNumber { get; set; }

        public bool ForceCreate { get; set; }

        public DateData DateData { get; set; }
    }

    public static class WamitToFemConverter
    {
        public enum ConversionOutcome
        {
            Success,
            Failure
        }

        /// <summary>
        /// Converts the GDF file: its panels (mirrored by the symmetry planes ISX and ISY name, so the FEM holds the whole
        /// body) become shell elements in load case 1 of the FEM file, on nodes where coincident vertices are merged; a
        /// panel with two coincident vertices becomes a triangle. An existing FEM file is kept unless ForceCreate is set.
        /// </summary>
        public static (ConversionOutcome, string) ConvertWamitFileToFem(WamitToFemConverterInput input)
        {
            var source = input.WamitSourceFilePath;
            if (!File.Exists(source))
            {
                return (ConversionOutcome.Failure, "The WAMIT file " + source + " does not exist.");
            }

            if (string.Equals(Path.GetExtension(source), ".FDF", StringComparison.OrdinalIgnoreCase))
            {
                return (ConversionOutcome.Failure, source + ": only low-order panel files (.GDF) are read; the layout of an .FDF file is not known.");
            }

            if (!input.ForceCreate && File.Exists(input.OutputFilePath))
            {
                return (ConversionOutcome.Success, input.OutputFilePath + " exists and is kept.");
            }

            try
            {
                var panels = ReadGdf(source);
                WriteFem(input, panels);
                return (ConversionOutcome.Success, panels.Count + " panels of " + source + " written to " + input.OutputFilePath + ".");
            }
            catch (Exception e) when (e is FormatException or IOException or UnauthorizedAccessException)
            {
                return (ConversionOutcome.Failure, source + ": " + e.Message);
            }
        }

        /// <summary>
        /// The panels of a low-order GDF file (a header line; ULEN and GRAV; ISX and ISY; the number of panels; then the
        /// x, y and z of four vertices a panel in free format), with their mirror images about x = 0 where ISX is 1 and
        /// about y = 0 where ISY is 1; a mirrored panel's vertices are reversed, so that its normal still points into the fluid.
        /// </summary>
        private static List<double[][]> ReadGdf(string path)
        {
            var lines = File.ReadAllLines(path);
            if (lines.Length < 4)
            {
                throw new FormatException("the file ends before the number of panels (line 4).");
            }

            Numbers(lines, 1, 2);
            var flags = Numbers(lines, 2, 2);
            var count = Numbers(lines, 3, 1)[0];
            if (count < 1 || count != Math.Floor(count))
            {
                throw new FormatException("line 4: the number of panels must be a positive whole number.");
            }

            var values = new List<double>();
            for (var i = 4; i < lines.Length && values.Count < 12 * count; i++)
            {
                values.AddRange(Numbers(lines, i, 0));
            }

            if (values.Count < 12 * count)
            {
                throw new FormatException($"too few vertices: {count} panels need {4 * count}, the file gives {values.Count / 3}.");
            }

            var panels = Enumerable.Range(0, (int)count)
                .Select(p => Enumerable.Range(0, 4).Select(v => values.Skip(12 * p + 3 * v).Take(3).ToArray()).ToArray()).ToList();
            if (flags[0] == 1)
            {
                panels.AddRange(panels.Select(p => Mirror(p, 0)).ToList());
            }

            if (flags[1] == 1)
            {
                panels.AddRange(panels.Select(p => Mirror(p, 1)).ToList());
            }

            return panels;
        }

        /// <summary>
        /// The numbers of a line of the file (index zero-based): all of them for minimum 0, else the first minimum ones (a
        /// text after them is a comment).
        /// </summary>
        private static double[] Numbers(string[] lines, int index, int minimum)
        {
            var fields = lines[index].Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
            var count = minimum == 0 ? fields.Length : minimum;
            var numbers = new double[count];
            for (var i = 0; i < count; i++)
            {
                if (i >= fields.Length || !double.TryParse(fields[i].Replace('D', 'E').Replace('d', 'e'), NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]))
                {
                    throw new FormatException($"line {index + 1} is malformed: \"{lines[index].Trim()}\" where {(minimum == 0 ? "" : minimum + " ")}numbers are expected.");
                }
            }

            return numbers;
        }

        private static double[][] Mirror(double[][] panel, int axis)
        {
            return new[] { panel[0], panel[3], panel[2], panel[1] }.Select(v =>
            {
                var m = (double[])v.Clone();
                m[axis] = -m[axis];
                return m;
            }).ToArray();
        }

        /// <summary>
        /// Writes the identification, the date, the nodes, one shell element a panel (FQUS, or FTRS where two of its
        /// vertices merge) and the panel's unit pressure of load case 1, which marks the wet surface of a panel model.
        /// </summary>
        private static void WriteFem(WamitToFemConverterInput input, List<double[][]> panels)
        {
            var tolerance = 1e-6 * Math.Max(1, panels.SelectMany(p => p).SelectMany(v => v).Max(c => Math.Abs(c)));
            var nodes = new Dictionary<(long, long, long), int>();
            var coordinates = new List<double[]>();
            var elements = panels.Select(panel => panel.Select(v =>
            {
                var key = ((long)Math.Round(v[0] / tolerance), (long)Math.Round(v[1] / tolerance), (long)Math.Round(v[2] / tolerance));
                if (!nodes.TryGetValue(key, out var node))
                {
                    nodes.Add(key, node = coordinates.Count + 1);
                    coordinates.Add(v);
                }

                return node;
            }).ToArray()).Select(ids => ids.Where((node, i) => node != ids[(i + 3) % 4]).ToArray()).ToList();

            var degenerate = elements.FindIndex(e => e.Length < 3);
            if (degenerate >= 0)
            {
                throw new FormatException($"panel {degenerate + 1} has fewer than three distinct vertices.");
            }

            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(input.OutputFilePath)));
            using var writer = new SifWriter(File.Create(input.OutputFilePath));
            writer.WriteCard("IDENT", new double[] { 1, input.SuperelementTypeNumber, 3 });
            var d = input.DateData;
            if (d != null)
            {
                writer.WriteTextCard("DATE", new List<string>
                {
                    $"        DATE:     {d.Date,-20}TIME:         {d.Time,-20}",
                    $"        PROGRAM:  {d.Program,-20}VERSION:      {d.Version,-20}",
                    $"        COMPUTER: {d.OperatingSystem,-20}INSTALLATION: {d.Computer,-20}",
                    $"        USER:     {d.User,-20}ACCOUNT:      {d.Domain,-20}",
                }, new double[] { 1, 0, 4, 72 }, false);
            }

            for (var n = 1; n <= coordinates.Count; n++)
            {
                writer.WriteCard("GNODE", new double[] { n, n, 6, 123456 });
                writer.WriteCard("GCOORD", new[] { n, coordinates[n - 1][0], coordinates[n - 1][1], coordinates[n - 1][2] });
            }

            for (var e = 1; e <= elements.Count; e++)
            {
                var element = elements[e - 1];
                writer.WriteCard("GELMNT1", new double[] { e, e, element.Length == 4 ? 24 : 25, 0 }.Concat(element.Select(n => (double)n)).ToArray());
                writer.WriteCard("BEUSLO", new double[] { 1, 3, 0, 0, e, 1, 0, 1, 1 });
            }

            writer.WriteIend();
        }
    }
}
