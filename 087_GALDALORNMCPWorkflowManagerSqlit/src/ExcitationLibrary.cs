/*
 * Describes crankshaft excitation files and the library that stores and exports them.
 * CrankShaftFile holds a file's metadata, but only DrawingNo and CrankShaftType take part in XML,
 * because every other property is marked XmlIgnore; the XML root is named ExcitationFile.
 * CrankShaftLibrary plugs that type and the shared CrankShaftPropertyParser into
 * ExcitationLibraryBase, and on export writes the base's bytes to disk. The parser turns the two
 * XML fields into a string and back, copying them onto an existing object rather than returning a
 * new one.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Linq.Expressions;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    [Serializable]
    [XmlTypeAttribute("ExcitationFile")]
    public class CrankShaftFile : SimpleNotifyPropertyChangeBase, ICrankShaftFile
    {
        private string _lastModifiedBy, _drawingNo, _crankShaftType;
        private DateTime _lastModifiedDate;

        public CrankShaftFile(Guid id)
        {
            ID = id;
        }

        /// <summary>
        /// Gives each new file a fresh Guid; XmlSerializer also needs this parameterless
        /// constructor to build instances when reading.
        /// </summary>
        public CrankShaftFile() : this(Guid.NewGuid())
        {
        }

        [XmlIgnore]
        public Guid ID { get; internal set; }

        [XmlIgnore]
        public byte[] OriginalContent
        {
            get; set;
        }

        [XmlIgnore]
        public string DataFormat { get; set; }

        [XmlIgnore]
        public string FileName { get; set; }

        [XmlIgnore]
        public string FileType { get; set; }

        [XmlIgnore]
        public string LastModifiedBy
        {
            get => _lastModifiedBy;
            set => SetValue(ref _lastModifiedBy, value);

        }

        [XmlIgnore]
        public DateTime LastModifiedDate
        {
            get => this._lastModifiedDate;
            set => SetValue(ref _lastModifiedDate, value);
        }

        public string DrawingNo
        {
            get => _drawingNo;
            set => SetValue(ref _drawingNo, value);
        }

        public string CrankShaftType
        {
            get => _crankShaftType;
            set => SetValue(ref _crankShaftType, value);
        }


        [XmlIgnore]
        public string EngineType { get; set; }
    }

    public class CrankShaftLibrary : ExcitationLibraryBase<CrankShaftFile>
    {
        public CrankShaftLibrary() : base()
        {
            this.EngineLibraryFileType = ExcitationLibraryType.CrankShaft;
            this.PropertiesParser = CrankShaftPropertyParser.Serializer;
        }

        /// <summary>
        /// Writes the bytes from the base export to a file and returns the UTF-8 bytes of that
        /// file's full path, not the file content itself.
        /// </summary>
        public override byte[] ExportOriginalFileContent(IToolFile excitationFile, string fileFullNameToExport)
        {
            byte[] toResult = base.ExportOriginalFileContent(excitationFile, fileFullNameToExport);


            string fullName = fileFullNameToExport;
            // With no target path the file goes to the temp folder under the fixed name
            // CrankshaftModel.xml, so each such export overwrites the previous one.
            if (String.IsNullOrWhiteSpace(fullName))
            {
                fullName = FileVisitor.GetTempPath();
                fullName = Path.Combine(fullName, "CrankshaftModel.xml");
            }

            if (File.Exists(fullName))
            {
                FileInfo toDelFile = new FileInfo(fullName);
                // File.Delete throws on a read-only file, so the attribute is reset to Normal
                // before deleting.
                if (toDelFile.Exists && ((toDelFile.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
                    toDelFile.Attributes = FileAttributes.Normal;
                File.Delete(fullName);
            }
            File.WriteAllBytes(fullName, toResult);

            return Encoding.UTF8.GetBytes(fullName);
        }

        protected override IToolFile CreateObject(Guid oid)
        {
            return new CrankShaftFile(oid);
        }

    }

    public class CrankShaftPropertyParser : IXmlParser<CrankShaftFile>
    {
        XmlSerializer _serializer;

        private static CrankShaftPropertyParser parser;

        private CrankShaftPropertyParser()
        {
            _serializer = new XmlSerializer(typeof(CrankShaftFile));
        }

        public static CrankShaftPropertyParser Serializer
        {
            get
            {
                // Built on first access and reused afterwards, so one XmlSerializer instance
                // serves every library that asks for it.
                return parser ?? (parser = new CrankShaftPropertyParser());
            }
        }

        public string Serialize(CrankShaftFile obj)
        {
            MemoryStream ms = new MemoryStream();
            _serializer.Serialize(ms, obj);
            ms.Position = 0;
            var sr = new StreamReader(ms);
            return sr.ReadToEnd();
        }

        /// <summary>
        /// Returns false when the content parses to something other than a CrankShaftFile. Only
        /// DrawingNo and CrankShaftType are copied onto obj, so its ID and other properties keep
        /// their values.
        /// </summary>
        public bool Deserialize(CrankShaftFile obj, string content)
        {
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(content));
            CrankShaftFile ex = _serializer.Deserialize(ms) as CrankShaftFile;
            if (ex != null)
            {
                obj.DrawingNo = ex.DrawingNo;
                obj.CrankShaftType = ex.CrankShaftType;

                return true;
            }

            return false;
        }
    }
}
