// Stand-in for the Sesam SIF API (MELVENIX.Sesam.SifApi): the reader and writer of SIF models,
// over the formatted SIF text of SifFormat.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MELVENIX.Sesam.SifApi.Core;

namespace MELVENIX.Sesam.SifApi.IO
{
    public static class SesamDataFactory
    {
        public static ISifDataReader CreateReader(string workFolder, string filePath) => new SifDataReader(filePath);

        public static ISifDataWriter CreateWriter(string workFilePath) => new SifDataWriter(workFilePath);
    }

    /// <summary>
    /// One card type in a model: its record count and the highest id of each index.
    /// </summary>
    public class SifTab
    {
        public SifTab(long count, long[] allIndices)
        {
            Count = count;
            AllIndices = allIndices;
        }

        public long Count { get; }
        public long[] AllIndices { get; }
    }

    public interface ISifDataReader : IDisposable
    {
        CreateModelError CreateModel();
        long GetCount(string cardName);
        void SetFirstTimeReadAll(string cardName);
        List<ISifData> ReadAll(string cardName, int maxCount, out bool done);
        List<ISifData> ReadData(string cardName, long[] keys);
        List<ISifData> ReadText(string cardName, long[] id);
        Dictionary<string, SifTab> GetToc();
        void Close();
    }

    public interface ISifDataWriter
    {
        void CreateTab(string cardName, long[] maxIds, long count);
        void Write(string cardName, double[] data);
        void WriteData(string cardName, List<ISifData> data);
        void WriteText(string cardName, long id, List<string> text);
        void WriteDate(string programName, string programVersion, string programReleaseDate);
        void WriteSifFile(string path);
        void Close();
    }

    internal class SifDataReader : ISifDataReader
    {
        private readonly string _filePath;
        private Dictionary<string, List<ISifData>> _cards = new Dictionary<string, List<ISifData>>();
        private readonly Dictionary<string, int> _cursor = new Dictionary<string, int>();

        internal SifDataReader(string filePath)
        {
            _filePath = filePath;
        }

        public CreateModelError CreateModel()
        {
            if (!File.Exists(_filePath))
                return CreateModelError.FileNotFound;
            _cards = SifFormat.Read(_filePath);
            return CreateModelError.NoError;
        }

        private List<ISifData> Records(string cardName) =>
            _cards.TryGetValue(cardName.Trim().ToUpperInvariant(), out var list) ? list : new List<ISifData>();

        public long GetCount(string cardName) => Records(cardName).Count;

        public void SetFirstTimeReadAll(string cardName) => _cursor[cardName.Trim().ToUpperInvariant()] = 0;

        public List<ISifData> ReadAll(string cardName, int maxCount, out bool done)
        {
            var key = cardName.Trim().ToUpperInvariant();
            var records = Records(key);
            _cursor.TryGetValue(key, out var start);
            var batch = records.Skip(start).Take(maxCount).ToList();
            _cursor[key] = start + batch.Count;
            done = _cursor[key] >= records.Count;
            return batch;
        }

        /// <summary>
        /// Records whose key fields equal the given keys, in order; fewer keys match on a prefix.
        /// </summary>
        public List<ISifData> ReadData(string cardName, long[] keys)
        {
            var key = cardName.Trim().ToUpperInvariant();
            var fields = SifFormat.KeyFields(key);
            return Records(key).Where(r => keys.Select((k, i) => fields[i] < r.Data.Length && (long)r.Data[fields[i]] == k).All(m => m)).ToList();
        }

        public List<ISifData> ReadText(string cardName, long[] id) => ReadData(cardName, id.Take(1).ToArray());

        public Dictionary<string, SifTab> GetToc()
        {
            var toc = new Dictionary<string, SifTab>();
            foreach (var card in _cards)
            {
                var fields = SifFormat.KeyFields(card.Key).Take(SifFormat.TocIndexCount(card.Key));
                var maxIds = fields.Select(f => card.Value.Max(r => f < r.Data.Length ? (long)r.Data[f] : 0)).ToArray();
                toc[card.Key] = new SifTab(card.Value.Count, maxIds);
            }
            return toc;
        }

        public void Close() => _cards = new Dictionary<string, List<ISifData>>();

        public void Dispose() => Close();
    }

    /// <summary>
    /// Collects records per card type, in the order the types were declared, and writes them as one
    /// SIF file: IDENT first and IEND last.
    /// </summary>
    internal class SifDataWriter : ISifDataWriter
    {
        private readonly string _workFilePath;
        private readonly List<string> _order = new List<string>();
        private readonly Dictionary<string, List<ISifData>> _cards = new Dictionary<string, List<ISifData>>();

        internal SifDataWriter(string workFilePath)
        {
            _workFilePath = workFilePath;
        }

        private List<ISifData> Tab(string cardName)
        {
            var key = cardName.Trim().ToUpperInvariant();
            if (!_cards.TryGetValue(key, out var list))
            {
                _cards[key] = list = new List<ISifData>();
                _order.Add(key);
            }
            return list;
        }

        public void CreateTab(string cardName, long[] maxIds, long count) => Tab(cardName);

        public void Write(string cardName, double[] data) => Tab(cardName).Add(new SifData(data));

        public void WriteData(string cardName, List<ISifData> data) => Tab(cardName).AddRange(data);

        /// <summary>
        /// A TD record: NFIELD, the reference, CODNAM and CODTXT; the first line is the name, the rest the text lines.
        /// </summary>
        public void WriteText(string cardName, long id, List<string> text)
        {
            var name = text.Count > 0 ? text[0] : string.Empty;
            var lines = text.Skip(1).ToList();
            var codtxt = lines.Count > 0 ? 100 * lines.Count + lines.Max(l => l.Length) : 0;
            Tab(cardName).Add(new SifData(new double[] { 4, id, 100 + name.Length, codtxt }, text.ToList()));
        }

        /// <summary>
        /// The DATE record of the program that writes the file: the date and time of writing, the program's name and
        /// version (with its release date), the computer and the user, each line after 8 blank columns.
        /// </summary>
        public void WriteDate(string programName, string programVersion, string programReleaseDate)
        {
            var now = DateTime.Now;
            var text = new List<string>
            {
                "        DATE:     " + now.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture).PadRight(20) + "TIME:         " + now.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
                "        PROGRAM:  " + programName.PadRight(20) + "VERSION:      " + (programVersion.Trim().PadRight(9) + programReleaseDate.Trim()).Trim(),
                "        COMPUTER: " + Environment.OSVersion.Platform.ToString().PadRight(20) + "INSTALLATION: " + Environment.MachineName,
                "        USER:     " + Environment.UserName.PadRight(20) + "ACCOUNT:      " + Environment.UserDomainName
            };
            Tab("DATE").Add(new SifData(new double[] { 5, 1, 0, text.Count, 72 }, text));
        }

        public void WriteSifFile(string path)
        {
            var order = _order.Where(n => n == "IDENT").Concat(_order.Where(n => n != "IDENT" && n != "IEND"));
            using (var writer = new StreamWriter(path))
            {
                foreach (var name in order)
                    foreach (var record in _cards[name])
                        SifFormat.Write(writer, name, record);
                if (_cards.TryGetValue("IEND", out var iend) && iend.Count > 0)
                    foreach (var record in iend)
                        SifFormat.Write(writer, "IEND", record);
                else
                    writer.WriteLine("IEND");
            }
        }

        public void Close()
        {
            _cards.Clear();
            _order.Clear();
        }
    }
}
