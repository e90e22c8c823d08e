namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using GALDALOR.BRIX.Basis;
    using GALDALOR.BRIX.FileHandler;

    using File = GALDALOR.BRIX.FileHandler.File;

    /// <summary>A class representing a Engine excitation file</summary>
    public class EngineExcitationFile
    {
        #region Members

        /// <summary>A private attribute for the <see cref="File">File property</see></summary>
        private File _file;

        /// <summary>A private attribute for the <see cref="OriginalFile">Original File property</see></summary>
        private File _originalFile;

        /// <summary>Adds an attribute to the _fileAttributes attribute</summary>
        /// <param name="type">The attribute type</param>
        private void AddAttribute(string type)
        {
            // Throws on a duplicate type, so each attribute can be registered only once.
            _fileAttributes.Add(type, new FileAttribute() { type = type });
        }
        #endregion

        /// <summary>Dictionary that holds the file attributes</summary>
        private readonly Dictionary<string, FileAttribute> _fileAttributes = new Dictionary<string, FileAttribute>();

        #region Contructors

        /// <summary>Initializes a new instance of the <see cref="EngineExcitationFile"/></summary>
        public EngineExcitationFile()
            : this(new File(), new File())
        {
        }

        /// <summary> Initializes a new instance of the <see cref="EngineExcitationFile"/> class.</summary>
        public EngineExcitationFile(File file, File originalFile)
        {
            _file = file;
            _originalFile = originalFile;

            AddAttribute("ID");
            AddAttribute("DataFormat");
            AddAttribute("EngineType");
            AddAttribute("EngineMark");
            AddAttribute("EngineFamily");
            AddAttribute("FiringType");
            AddAttribute("LastModifiedBy");
            AddAttribute("LastModifiedDate");

            // Both files are marked as file-origin, including files passed in by the caller, whose
            // origin is overwritten.
            _file.origin = enumOrigin.Other;
            _originalFile.origin = enumOrigin.Other;

            // A new file gets all eight empty attributes. Otherwise only the known types are taken
            // from the stored file, and missing ones are added to it as blank placeholders.
            if (file.attributes == null)
            {
                var attrs = new FileAttribute[_fileAttributes.Count];
                _fileAttributes.Values.CopyTo(attrs, 0);
                _file.attributes = attrs;
            }
            else
            {
                foreach (var attribute in file.attributes)
                {
                    if (_fileAttributes.ContainsKey(attribute.type))
                    {
                        // When file.attributes already existed, the dictionary holds the same
                        // objects as that array, so setters write through to _file.
                        _fileAttributes[attribute.type] = attribute;
                    }
                }

                var missing = _fileAttributes.Values.Except(file.attributes).ToArray();
                if (missing.Length > 0)
                    _file.attributes = file.attributes.Concat(missing).ToArray();
            }
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the <see cref="File"/> for the Engine excitation</summary>
        /// <value>The file</value>
        /// <remarks>This property is not compatible with BRIXML serializer.</remarks>
        public File File
        {
            get { return _file; }
            set { _file = value; }
        }

        /// <summary>
        /// Gets or sets the original <see cref="File" /> for the Engine excitation.
        /// </summary>
        /// <value>The original file</value>
        /// <remarks>This property is not compatible with BRIXML serializer.</remarks>
        public File OriginalFile
        {
            get { return _originalFile; }
            set { _originalFile = value; }
        }

        /// <summary>Gets or sets the original FileType value.</summary>
        public string FileTypeOriginal
        {
            get
            {
                return _originalFile.type;
            }

            set
            {
                if (_originalFile.type != value)
                {
                    _originalFile.type = value;
                }
            }
        }

        /// <summary>Gets or sets the FileType value.</summary>
        public string FileType
        {
            get
            {
                return _file.type;
            }

            set
            {
                if (_file.type != value)
                {
                    _file.type = value;
                }
            }
        }

        /// <summary>Gets or sets the original file name.</summary>
        public string FileNameOriginal
        {
            get
            {
                return _originalFile.name;
            }

            set
            {
                if (_originalFile.name != value)
                {
                    _originalFile.name = value;
                }
            }
        }

        /// <summary>Gets or sets the file name.</summary>
        public string FileName
        {
            get
            {
                return _file.name;
            }

            set
            {
                if (_file.name != value)
                {
                    _file.name = value;
                }
            }
        }

        /// <summary>Gets or sets the ID.</summary>
        /// AttributeType should be "ID"
        public Guid IDOriginal
        {
            get
            {
                // _originalFile is null only if set to null through OriginalFile. The constructors
                // always assign it.
                if (_originalFile == null)
                {
                    return Guid.Empty;
                }

                return _originalFile.guid;
            }

            protected set
            {
                if (_originalFile != null)
                {
                    _originalFile.guid = value;
                }
            }
        }

        /// <summary>Gets or sets the ID.</summary>
        /// AttributeType should be "ID"
        public Guid ID
        {
            get
            {
                if (_file == null)
                {
                    return Guid.Empty;
                }

                return _file.guid;
            }

            protected set
            {
                if (_file != null)
                {
                    _file.guid = value;
                }
            }
        }

        /// <summary>Gets or sets the DataFormat.</summary>
        /// AttributeType should be "DataFormat"
        public string DataFormat
        {
            get
            {
                return _fileAttributes["DataFormat"].value;
            }

            set
            {
                if (_fileAttributes["DataFormat"].value != value)
                {
                    _fileAttributes["DataFormat"].value = value;
                }
            }
        }

        /// <summary>Gets or sets the EngineType.</summary>
        /// AttributeType should be "EngineType"
        public string EngineType
        {
            get
            {
                return _fileAttributes["EngineType"].value;
            }

            set
            {
                if (_fileAttributes["EngineType"].value != value)
                {
                    _fileAttributes["EngineType"].value = value;
                }
            }
        }

        /// <summary>Gets or sets the EngineMark.</summary>
        /// AttributeType should be "EngineMark"
        public string EngineMark
        {
            get
            {
                return _fileAttributes["EngineMark"].value;
            }

            set
            {
                if (_fileAttributes["EngineMark"].value != value)
                {
                    _fileAttributes["EngineMark"].value = value;
                }
            }
        }

        /// <summary>Gets or sets the EngineFamily.</summary>
        /// AttributeType should be "EngineFamily"
        public string EngineFamily
        {
            get
            {
                return _fileAttributes["EngineFamily"].value;
            }

            set
            {
                if (_fileAttributes["EngineFamily"].value != value)
                {
                    _fileAttributes["EngineFamily"].value = value;
                }
            }
        }

        /// <summary>Gets or sets the FiringType.</summary>
        /// AttributeType should be "FiringType"
        public string FiringType
        {
            get
            {
                return _fileAttributes["FiringType"].value;
            }

            set
            {
                if (_fileAttributes["FiringType"].value != value)
                {
                    _fileAttributes["FiringType"].value = value;
                }
            }
        }

        /// <summary>Gets or sets the LastModifiedBy.</summary>
        /// The AttributeType should be "ModifiedBy"
        public string LastModifiedBy
        {
            get
            {
                // Returns null while the value is still null, for example on a
                // new file.
                return _fileAttributes["LastModifiedBy"].value?.ToUpper();
            }

            set
            {
                if (_fileAttributes["LastModifiedBy"].value != value)
                {
                    _fileAttributes["LastModifiedBy"].value = value;
                }
            }
        }

        /// <summary>Gets or sets the LastModifiedDate.</summary>
        /// The AttributeType should be "ModifiedDate"
        public DateTime LastModifiedDate
        {
            get
            {
                // TryParse sets ts to DateTime.MinValue on failure, so the DateTime.Now default is
                // never returned.
                DateTime ts = DateTime.Now;
                // Parsing uses invariant culture, matching the setter.
                DateTime.TryParse(_fileAttributes["LastModifiedDate"].value, CultureInfo.InvariantCulture, DateTimeStyles.None, out ts);
                return ts;
            }

            set
            {
                string ts = value.ToString(CultureInfo.InvariantCulture);
                if (_fileAttributes["LastModifiedDate"].value != ts)
                {
                    _fileAttributes["LastModifiedDate"].value = ts;
                }
            }
        }
        #endregion

        /// <summary>Adds the file</summary>
        /// <param name="fileHandler">The file handler</param>
        /// <param name="originalFile">The original file to add</param>
        /// <param name="nauticusFile">The transformed file</param>
        public void AddFile(IFileHandler fileHandler, byte[] originalFile, byte[] nauticusFile)
        {
            if (fileHandler == null)
            {
                throw new ArgumentNullException(nameof(fileHandler));
            }

            // If this store fails, the original is not stored either.
            fileHandler.AddFile(nauticusFile, _file, true);
            fileHandler.AddFile(originalFile, _originalFile, true);
        }

        /// <summary>Updates the file</summary>
        /// <param name="fileHandler">The file handler</param>
        public void Update(IFileHandler fileHandler)
        {
            if (fileHandler == null)
            {
                throw new ArgumentNullException(nameof(fileHandler));
            }

            // Only the converted file's data is updated; the original file is left as it is.
            fileHandler.UpdateFileData(_file);
        }

        /// <summary>
        /// Modify this Engine excitation.
        /// Check-out if not checked out
        /// </summary>
        /// <param name="fileHandler">The file handler</param>
        /// <param name="isCheckedOut">Output result stating whether a file was checked out, or that it already was.</param>
        /// <param name="editors">contains the user who edits the file.</param>
        public void Modify(IFileHandler fileHandler, out bool isCheckedOut, out string editors)
        {
            if (fileHandler == null)
            {
                throw new ArgumentNullException(nameof(fileHandler));
            }

            // Check-out status and check-out act on the group, so they cover every revision.
            fileHandler.GetCheckOutStatus(_file.group, out isCheckedOut, out editors);
            if (!isCheckedOut)
            {
                // Checks out only when nobody holds the file. If another user already has it,
                // isCheckedOut is true and editors names them.
                fileHandler.CheckOut(_file.group, Environment.UserName);
            }
        }
    }
}
