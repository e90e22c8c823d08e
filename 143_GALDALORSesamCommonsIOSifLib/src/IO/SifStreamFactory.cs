/*
 * Keeps one shared factory that opens SIF files in the toolkit under increasing ids and tracks
 * which streams hold rights to them. The open and new methods register a file with the toolkit,
 * initialize it and mark it Opened, and only Opened files can hand out readers or writers. Granted
 * streams live in a set, and writers are also recorded per file in a dictionary. The permission
 * checks consult both collections before selecting the file, and Release, which a stream's Close
 * calls, removes the stream from both.
 */
using System.Collections.Generic;
using System.IO;
using GALDALOR.Sesam.Commons.SifTool;

namespace GALDALOR.Sesam.Commons.IO.SifLib.IO
{
    /// <summary>
    /// Opens and creates SIF files through the SIF toolkit and hands out their streams: any number of
    /// readers of an open file, and one writer at a time of a file that is not read-only. A stream
    /// whose right is checked selects its file in the toolkit, which reads and writes one file at a time.
    /// </summary>
    public class SifStreamFactory
    {
        private static readonly SifStreamFactory Instance = new SifStreamFactory();
        private readonly HashSet<IFemStream> granted = new HashSet<IFemStream>();
        private readonly Dictionary<SifFile, IFemStream> writers = new Dictionary<SifFile, IFemStream>();
        /// <summary>
        /// Pre-incremented before each open, so the first file gets id 1, the next 2, and so on.
        /// </summary>
        private int lastFileId;

        public static SifStreamFactory GetInstance()
        {
            return Instance;
        }

        public ILogger Logger { get; set; } = new NullLogger();

        /// <summary>
        /// Set by programs that ask the toolkit to skip its licence check. This library checks no
        /// licence, so the value is kept and nothing reads it.
        /// </summary>
        public static string SuppressLicenceCheck { get; set; }

        public DirectAccessFile OpenDirectAccess(string path, bool readOnly = false)
        {
            // Arguments are evaluated left to right, so an id is consumed even when Existing
            // throws for a missing path.
            return Open(new DirectAccess(++lastFileId, Existing(path), readOnly, Logger));
        }

        public SequentiaAccessFile OpenSequential(string path, bool readOnly = false)
        {
            return Open(new SequentiaAccessFile(++lastFileId, Existing(path), readOnly, Logger));
        }

        public DirectAccessFile NewDirectAccess(string path)
        {
            // File.Create makes an empty file or truncates an existing one, and Dispose releases
            // the handle before the toolkit opens the path.
            File.Create(path).Dispose();
            return Open(new DirectAccess(++lastFileId, path, false, Logger));
        }

        public SequentiaAccessFile NewSequential(string path)
        {
            File.Create(path).Dispose();
            return Open(new SequentiaAccessFile(++lastFileId, path, false, Logger));
        }

        public IReadStream AquireReader(SifFile fileToGetRight)
        {
            CheckOpened(fileToGetRight);
            var reader = new ReadableFemFileStream(fileToGetRight);
            granted.Add(reader);
            return reader;
        }

        public IWriteStream AquireWriter(SifFile fileToGetRight)
        {
            CheckOpened(fileToGetRight);
            if (fileToGetRight.ReadOnly)
            {
                throw new PermissionNotGrantedException(fileToGetRight.Path + " is opened read-only.");
            }
            // The entry stays until Release removes this same writer, so a second writer is
            // refused until the first is closed.
            if (writers.ContainsKey(fileToGetRight))
            {
                throw new PermissionNotGrantedException(fileToGetRight.Path + " already has a writer.");
            }
            var writer = new WriteableFemFileStream(fileToGetRight, Logger);
            writers.Add(fileToGetRight, writer);
            granted.Add(writer);
            writer.Init();
            return writer;
        }

        public bool CheckWritePermission(IFemStream stream)
        {
            // The && chain short-circuits, so Select runs only after the stream is granted, its
            // file is Opened and it is that file's registered writer; the toolkit's current file
            // then becomes this stream's file.
            return granted.Contains(stream) && stream.File.CurrentStatus == FileStatus.Opened
                && writers.TryGetValue(stream.File, out var writer) && writer == stream && Select(stream.File);
        }

        internal bool CheckReadPermission(IFemStream stream)
        {
            return granted.Contains(stream) && stream.File.CurrentStatus == FileStatus.Opened && Select(stream.File);
        }

        private static bool Select(SifFile file)
        {
            // Select always returns true; its only effect is the toolkit selection made as part of
            // a passing check.
            SIFTool.Select(file.Id);
            return true;
        }

        internal void Release(IFemStream stream)
        {
            granted.Remove(stream);
            // The writer entry is removed only when it belongs to this stream, so releasing a
            // reader does not free the file for a new writer.
            if (writers.TryGetValue(stream.File, out var writer) && writer == stream)
            {
                writers.Remove(stream.File);
            }
        }

        private static string Existing(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("SIF file not found.", path);
            }
            return path;
        }

        private static void CheckOpened(SifFile file)
        {
            if (file.CurrentStatus != FileStatus.Opened)
            {
                throw new PermissionNotGrantedException(file.Path + " is not opened.");
            }
        }

        private static T Open<T>(T file) where T : SifFile
        {
            // Opened is set last, so if SIFTool.Open or Init throws, CheckOpened keeps rejecting
            // streams for the file.
            SIFTool.Open(file.Id, file.Path, file is DirectAccessFile);
            file.Init();
            file.CurrentStatus = FileStatus.Opened;
            return file;
        }

        private sealed class DirectAccess : DirectAccessFile
        {
            internal DirectAccess(int id, string path, bool readOnly, ILogger logger) : base(id, path, readOnly, logger)
            {
            }
        }
    }
}
