using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    /// <summary>
    /// The Nauticus general excitation format, as Excitation.PreviewConvertedData writes it: a
    /// header with ORDERS, MIP (or MEP) and MISFIRING, then cosine and sine component tables with
    /// one column per pressure [bar] and one row per order [N/mm2].
    /// </summary>
    public class NauticusExcitationFile : ExcitationFile
    {
        public NauticusExcitationFile()
        {
            this.FormatName = "Nauticus general format";
        }

        public override bool IsFile(FileInfo fi)
        {
            if (!fi.Exists)
            {
                return false;
            }

            var first = File.ReadLines(fi.FullName).FirstOrDefault(l => l.Trim().Length > 0);
            return first != null && first.Trim().Equals("NAUTICUS TORSIONAL VIBRATION", StringComparison.OrdinalIgnoreCase);
        }

        public override bool ParseFile(FileInfo fi, Excitation excitationData)
        {
            var lines = File.ReadAllLines(fi.FullName).Select(l => l.Trim()).ToList();
            try
            {
                excitationData.NumberOfOrders = int.Parse(HeaderValue(lines, "ORDERS"), CultureInfo.InvariantCulture);
                var mip = HeaderValue(lines, "MIP");
                excitationData.IsUseMip = mip != null;
                excitationData.NumberOfPressures = int.Parse(mip ?? HeaderValue(lines, "MEP"), CultureInfo.InvariantCulture);
                excitationData.IsNormalFiring = !string.Equals(HeaderValue(lines, "MISFIRING"), "TRUE", StringComparison.OrdinalIgnoreCase);

                int cosine = lines.IndexOf("COSINE COMPONENTS");
                int sine = lines.IndexOf("SINE COMPONENTS");
                if (cosine < 0 || sine < 0)
                {
                    return false;
                }

                // Pressures are written in bar and kept in Pa; components are written in N/mm2 and kept in N/m2.
                excitationData.Pressures = Numbers(lines[cosine + 2]).Select(p => p * 100000).ToArray();
                excitationData.OrdersandCosines = Table(lines, cosine + 3, excitationData.NumberOfOrders);
                excitationData.OrdersandSines = Table(lines, sine + 3, excitationData.NumberOfOrders);
                excitationData.OrdersandResultants = new List<double[]>();
                excitationData.OrdersandPhaseAngles = new List<double[]>();
                return excitationData.Pressures.Length == excitationData.NumberOfPressures;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        private static string HeaderValue(List<string> lines, string key)
        {
            var line = lines.FirstOrDefault(l => l.StartsWith(key + " ", StringComparison.OrdinalIgnoreCase) && l.Contains("="));
            return line?.Substring(line.IndexOf('=') + 1).Trim();
        }

        private static double[] Numbers(string line)
        {
            return line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>
        /// Rows of order number followed by components, after the "ORDER" line and a blank line.
        /// </summary>
        private static List<double[]> Table(List<string> lines, int orderLine, int orders)
        {
            var rows = new List<double[]>();
            for (int i = orderLine + 2; i < lines.Count && rows.Count < orders && lines[i].Length > 0; i++)
            {
                var values = Numbers(lines[i]);
                rows.Add(new[] { values[0] }.Concat(values.Skip(1).Select(v => v * 1000000)).ToArray());
            }
            return rows;
        }
    }

    /// <summary>
    /// The Wartsila Switzerland excitation format. Its layout is not held anywhere in this tree, so
    /// no file is recognised as it and the other formats decide.
    /// </summary>
    public class WartsilaSwitzerlandExcitationFile : ExcitationFile
    {
        public WartsilaSwitzerlandExcitationFile()
        {
            this.FormatName = "Wartsila Switzerland format";
        }

        public override bool IsFile(FileInfo fi)
        {
            return false;
        }

        public override bool ParseFile(FileInfo fi, Excitation excitationData)
        {
            return false;
        }
    }

    /// <summary>
    /// Excitation file formats tried on import, and the import itself.
    /// </summary>
    public static class ToolUtility
    {
        /// <summary>
        /// Formats tried, in order; callers fill it before each check or import.
        /// </summary>
        public static List<ExcitationFile> SupportedExciationFileFormat { get; } = new List<ExcitationFile>();

        /// <summary>
        /// Imports the file with the first supported format that recognises it; false when none
        /// does or its data is incomplete.
        /// </summary>
        public static bool ImportExcitationFile(string fileName, ref Excitation excitation)
        {
            var fi = new FileInfo(fileName);
            var format = SupportedExciationFileFormat.FirstOrDefault(f => f.IsFile(fi));
            if (format == null || !format.ParseFile(fi, excitation))
            {
                return false;
            }

            excitation.CompleteExcitationData();
            string message = string.Empty;
            return excitation.IsExcitationDataCorrect(ref message);
        }

        /// <summary>
        /// Checks that the file is a supported excitation file with correct data; tells the user
        /// why when it is not.
        /// </summary>
        public static bool CheckExcitationFile(string fileName)
        {
            var fi = new FileInfo(fileName);
            var format = SupportedExciationFileFormat.FirstOrDefault(f => f.IsFile(fi));
            string message = "The file format is not supported.";
            var excitation = new Excitation();
            if (format != null && format.ParseFile(fi, excitation))
            {
                excitation.CompleteExcitationData();
                message = string.Empty;
                if (excitation.IsExcitationDataCorrect(ref message))
                {
                    return true;
                }
            }

            MessageBox.Show(message, "Excitation file", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        /// <summary>
        /// Checks the file as above and keeps what it read: the excitation data, the data format of
        /// the engine maker (DataFormatEnum description) and whether MAN data is held in the
        /// Wartsila layout.
        /// </summary>
        public static bool CheckExcitationFile(string fileName, ref Excitation excitation, ref string engineMaker, ref bool isManDataInWartislaFormat)
        {
            var fi = new FileInfo(fileName);
            var format = SupportedExciationFileFormat.FirstOrDefault(f => f.IsFile(fi));
            string message = "The file format is not supported.";
            var read = new Excitation();
            if (format != null && format.ParseFile(fi, read))
            {
                read.CompleteExcitationData();
                message = string.Empty;
                if (read.IsExcitationDataCorrect(ref message))
                {
                    excitation = read;
                    engineMaker = DataFormatOf(format).Description();
                    isManDataInWartislaFormat = format.IsManDataInWartislaFormat;
                    return true;
                }
            }

            MessageBox.Show(message, "Excitation file", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        private static DataFormatEnum DataFormatOf(ExcitationFile format)
        {
            if (format is MANBWExcitationFile || format is MANBw4StrokeExcitaitionFile)
                return DataFormatEnum.MANDieselTurbo;
            if (format is WartsilaSwitzerlandExcitationFile)
                return DataFormatEnum.WartsilaSwitzerland;
            if (format is MeasuredExcitationFile)
                return DataFormatEnum.Measured;
            return DataFormatEnum.Nauticus;
        }

        /// <summary>
        /// Reads the engine type, crank throw and number of cylinders from the head of a MAN mass
        /// elastic file ("label: value" or "label = value" lines). Returns the engine type, empty
        /// when the file holds none.
        /// </summary>
        public static string ReadManEngineFile(string fileName, ref string engineType, ref string crankThrow, ref string cylinder)
        {
            if (!File.Exists(fileName))
                return string.Empty;
            foreach (var line in File.ReadLines(fileName))
            {
                int at = line.IndexOfAny(new[] { ':', '=' });
                if (at <= 0)
                    continue;
                string label = line.Substring(0, at).Trim().ToUpperInvariant(), value = line.Substring(at + 1).Trim();
                if (label.Contains("ENGINE TYPE") && engineType.Length == 0)
                    engineType = value;
                else if (label.Contains("CRANK THROW") && crankThrow.Length == 0)
                    crankThrow = value;
                else if (label.Contains("CYLINDER") && cylinder.Length == 0)
                    cylinder = value;
            }
            return engineType;
        }
    }

    /// <summary>
    /// Firing of an excitation file: normal firing is the low excitation, misfiring the high.
    /// </summary>
    public enum FiringTypeEnum
    {
        [System.ComponentModel.Description("NORMAL FIRING")]
        Low,
        [System.ComponentModel.Description("MISFIRING")]
        High
    }

    public enum ExcitationFileFuelModeEnum
    {
        [System.ComponentModel.Description("One fuel")]
        OneFuel,
        [System.ComponentModel.Description("Dual fuel")]
        DualFuel
    }

    /// <summary>
    /// The engine maker's data format an excitation file was read in.
    /// </summary>
    public enum DataFormatEnum
    {
        [System.ComponentModel.Description("Nauticus General Format")]
        Nauticus,
        [System.ComponentModel.Description("MAN Diesel & Turbo")]
        MANDieselTurbo,
        [System.ComponentModel.Description("Wartsila NSD Switzerland")]
        WartsilaSwitzerland,
        [System.ComponentModel.Description("Digitized cylinder pressure")]
        Measured
    }

    public static class ExcitationLibraryExtensions
    {
        /// <summary>
        /// The original content of a library file, exported to the library's default place.
        /// </summary>
        public static byte[] ExportOriginalFileContent(this IExcitationLibrary library, IToolFile file)
        {
            return library.ExportOriginalFileContent(file, null);
        }
    }
}
