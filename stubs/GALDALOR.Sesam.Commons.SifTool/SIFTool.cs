// Stand-in for the SIF toolkit (GALDALOR.Sesam.Commons.SifTool, the wrapper of the native *73 routines), which
// can't be had here. It keeps the records of each file opened through it (Open, by file number) in memory: an existing
// file is read through the project's own result file reader (134): a direct-access file as SIN (or as formatted text
// when named .FEM/.SIF/.SIU), a sequential file as formatted text. Select makes a file the one the other routines work
// on. SFIR73/GREC73 give the records of one card name in file order, GTXT73 the name and text lines of a TD* record,
// PRES73/PTXT73 add records and CLOS73 saves a file that was written in its own kind: a sequential file as formatted
// text (IDENT first, IEND last, through 134's SifWriter), a direct-access one as SIN (through 134's
// SifFileWriterAdaptive). A record is kept as the routines pass it: NFIELD first, then the fields; a TD* record's
// name and text lines after 8 blank columns, as in the formatted file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.SifApi.Core;

namespace GALDALOR.Sesam.Commons.SifTool
{
    public static class SIFTool
    {
        private const int EndOfData = 7303;
        private const string TextIndent = "        ";
        private static readonly string[] TextExtensions = { ".FEM", ".SIF", ".SIU" };
        private static readonly Dictionary<int, SifDatabase> Files = new Dictionary<int, SifDatabase>();
        private static SifDatabase _selected;

        private sealed class Record
        {
            internal string Name;
            internal double[] Data;
            internal List<string> Text;
        }

        private sealed class SifDatabase
        {
            internal string Path;
            internal bool DirectAccess;
            internal bool Written;
            internal readonly List<Record> Records = new List<Record>();
            internal readonly Dictionary<string, int> Next = new Dictionary<string, int>();
        }

        /// <summary>Opens the file under the number ifile and selects it; the records of an existing, non-empty file are read.</summary>
        public static void Open(int ifile, string path, bool directAccess)
        {
            var file = new SifDatabase { Path = path, DirectAccess = directAccess };
            if (File.Exists(path) && new FileInfo(path).Length > 0)
                file.Records.AddRange(Read(path, directAccess));
            Files[ifile] = file;
            _selected = file;
        }

        public static void Select(int ifile)
        {
            Files.TryGetValue(ifile, out _selected);
        }

        /// <summary>Adds every record of file from to file to.</summary>
        public static void Copy(int from, int to)
        {
            Files[to].Records.AddRange(Files[from].Records);
            Files[to].Written = true;
        }

        public static void SRES73(ref int ifile, string prog, ref int ifile2, string prog2, ref int imess, ref int istat) { istat = 0; }

        public static void CSEL73(ref int iref, ref int istat) { istat = 0; }

        /// <summary>Closes the file; one that was written is saved first.</summary>
        public static void CLOS73(ref int ifile, ref int istat)
        {
            if (Files.TryGetValue(ifile, out var file))
            {
                if (file.Written)
                {
                    if (file.DirectAccess)
                        SaveSin(file);
                    else
                        SaveFormatted(file);
                }
                Files.Remove(ifile);
                if (_selected == file)
                    _selected = null;
            }
            istat = 0;
        }

        public static void PSEL73(ref int iref, ref int istat) { istat = 0; }

        public static void PRES73(string name, ref int lenlen, double[] data, ref int ndata, ref int istat)
        {
            Add(new Record { Name = Key(name), Data = data.Take(ndata).ToArray() });
            istat = 0;
        }

        /// <summary>The tables are laid out when the file is saved.</summary>
        public static void PTAB73(string name, int[] dimensions, ref int ndim, ref int istat) { istat = 0; }

        /// <summary>
        /// A DATE or TEXT record holds the lines as given; a TD* record the reference, the name (CODNAM: 100 * lines +
        /// width) and the text lines (CODTXT likewise).
        /// </summary>
        public static void PTXT73(string name, int[] refs, ref int nref, string text, List<string> lines, ref int istat)
        {
            var key = Key(name);
            lines = lines ?? new List<string>();
            if (CoreDefinitions.IsSifBasicTextDataType(key))
            {
                Add(new Record { Name = key, Data = new double[] { 5, 1, 0, lines.Count, 72 }, Text = lines.ToList() });
            }
            else
            {
                text = text ?? string.Empty;
                var codtxt = lines.Count == 0 ? 0 : 100 * lines.Count + lines.Max(l => l.Length);
                Add(new Record
                {
                    Name = key,
                    Data = new double[] { 4, refs[0], 100 + text.Length, codtxt },
                    Text = new[] { text }.Concat(lines).Select(l => TextIndent + l).ToList()
                });
            }
            istat = 0;
        }

        public static void SFIR73(string name, ref int ifn, ref int ibi)
        {
            if (_selected != null)
                _selected.Next[Key(name)] = 0;
            ifn = 0;
            ibi = 0;
        }

        /// <summary>The next record of the card name in rec (the rest of rec cleared); end of data (7303) after the last.</summary>
        public static void GREC73(ref string name, ref int isize, double[] rec, ref int ired, ref int ibuf)
        {
            var key = Key(name);
            var records = _selected?.Records ?? new List<Record>();
            var i = 0;
            _selected?.Next.TryGetValue(key, out i);
            while (i < records.Count && records[i].Name != key)
                i++;
            if (i == records.Count)
            {
                isize = 0;
                ired = 0;
                ibuf = EndOfData;
                return;
            }
            _selected.Next[key] = i + 1;
            var n = Math.Min(records[i].Data.Length, rec.Length);
            Array.Copy(records[i].Data, rec, n);
            Array.Clear(rec, n, rec.Length - n);
            isize = n;
            ired = n;
            ibuf = 0;
        }

        /// <summary>
        /// The text record of the card name whose reference is refs[0], in the selected file (ifile 0) or file ifile: its
        /// name lines (CODNAM / 100 of them) in text, its other lines in lines; end of data (7303) when there is none.
        /// </summary>
        public static void GTXT73(bool first, int ifile, string name, int[] refs, ref int nref, ref List<string> text,
            ref int ntext, ref int nlin, ref List<string> lines, ref int nlines, ref int istat)
        {
            var key = Key(name);
            SifDatabase file = _selected;
            if (ifile != 0)
                Files.TryGetValue(ifile, out file);
            var record = file?.Records.FirstOrDefault(r => r.Name == key && r.Data.Length > 1 && (int)r.Data[1] == refs[0]);
            if (record == null)
            {
                ntext = 0;
                nlines = 0;
                istat = EndOfData;
                return;
            }
            var all = (record.Text ?? new List<string>()).Select(l => l.Length > TextIndent.Length ? l.Substring(TextIndent.Length).TrimEnd() : string.Empty).ToList();
            var nameLines = Math.Min(all.Count, record.Data.Length > 2 ? (int)record.Data[2] / 100 : 0);
            text = all.Take(nameLines).ToList();
            ntext = text.Count;
            lines = all.Skip(nameLines).ToList();
            nlines = lines.Count;
            istat = 0;
        }

        private static string Key(string name) => name.Trim().ToUpperInvariant();

        /// <summary>
        /// The cards of a result file (134's reader) with their fields as a formatted file holds them: for a SIN, whose
        /// reader gives NFIELD first for every type, NFIELD is dropped from the types that do not store it.
        /// </summary>
        internal static List<List<ISifCard>> ReadResultFile(string path, bool resultReader)
        {
            var superElements = ResultFileReaderFactory.Create(path).Read(false, resultReader);
            if (!TextExtensions.Contains(Path.GetExtension(path).ToUpperInvariant()))
                foreach (var card in superElements.SelectMany(c => c).Where(c => !CoreDefinitions.IsLengthFirstDataType(Key(c.Ident)) && c.Data.Length > 0))
                    card.SetData(card.Data.Skip(1));
            return superElements;
        }

        private static void Add(Record record)
        {
            _selected.Records.Add(record);
            _selected.Written = true;
        }

        /// <summary>
        /// 134's formatted reader gives the fields as they stand in the file (NFIELD only for the types that store it
        /// first), its SIN reader NFIELD first for every type; the IEND that closes each super element is left out.
        /// </summary>
        private static IEnumerable<Record> Read(string path, bool directAccess)
        {
            var binary = directAccess && !TextExtensions.Contains(Path.GetExtension(path).ToUpperInvariant());
            List<List<ISifCard>> superElements;
            if (directAccess)
                superElements = ResultFileReaderFactory.Create(path).Read(false, false);
            else
                using (var reader = new SifReader(File.OpenRead(path)))
                    superElements = new ResultFileReader(path).ReadSifBasic(reader);
            foreach (var card in superElements.SelectMany(c => c))
            {
                var name = Key(card.Ident);
                if (name == "IEND")
                    continue;
                var data = card.Data ?? new double[0];
                if (!binary && CoreDefinitions.IsLengthFirstDataType(name) && data.Length > 0 && data[0] > 0 && data[0] < data.Length)
                    data = data.Take((int)data[0]).ToArray();
                else if (!binary && !CoreDefinitions.IsLengthFirstDataType(name))
                    data = new[] { data.Length + 1.0 }.Concat(data).ToArray();
                yield return new Record { Name = name, Data = data, Text = card.TextList };
            }
        }

        /// <summary>The fields as the formatted file and 134's writers take them: NFIELD only for the types that store it first.</summary>
        private static double[] FileFields(Record record) =>
            CoreDefinitions.IsLengthFirstDataType(record.Name) ? record.Data : record.Data.Skip(1).ToArray();

        private static void SaveFormatted(SifDatabase file)
        {
            var records = file.Records.Where(r => r.Name == "IDENT").Concat(file.Records.Where(r => r.Name != "IDENT").GroupBy(r => r.Name).SelectMany(g => g));
            using (var writer = new SifWriter(File.Create(file.Path)))
            {
                foreach (var record in records)
                    writer.WriteCard(new SifCard(record.Name, FileFields(record), record.Text ?? new List<string>()));
                writer.WriteIend();
            }
        }

        /// <summary>One table per card name, its dimensions the highest index values of its records (254's index rules).</summary>
        private static void SaveSin(SifDatabase file)
        {
            var writer = SifFileWriterAdaptiveFactory.Create(file.Path, 100);
            try
            {
                foreach (var group in file.Records.GroupBy(r => r.Name))
                {
                    var indices = group.Select(r =>
                    {
                        CoreDefinitions.GetSifDataPairsIndexInfo(CoreDefinitions.IsSifDataType(group.Key), group.Key, FileFields(r), out ComparableTriplet<int> index);
                        return index;
                    }).ToList();
                    writer.CreateTab(group.Key, new long[] { indices.Max(t => t.X), indices.Max(t => t.Y), indices.Max(t => t.Z) }, group.Count());
                    foreach (var record in group)
                    {
                        if (CoreDefinitions.IsSifTdTextDataType(group.Key))
                            writer.WriteText(group.Key, (long)record.Data[1], (record.Text ?? new List<string>())
                                .Select(l => l.Length > TextIndent.Length ? l.Substring(TextIndent.Length) : string.Empty).ToList());
                        else if (CoreDefinitions.IsSifBasicTextDataType(group.Key))
                            writer.WriteText(group.Key, -1, record.Text ?? new List<string>());
                        else
                            writer.Write(group.Key, FileFields(record), true);
                    }
                }
            }
            finally
            {
                writer.Close();
            }
        }
    }
}
