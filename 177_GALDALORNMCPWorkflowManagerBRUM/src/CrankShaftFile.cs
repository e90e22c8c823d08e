/*
 * Wraps a file-handler File record as a crankshaft file. The constructor matches the record's
 * attributes against six known types. The string properties then read and write attribute values
 * through a dictionary that holds the same FileAttribute objects as the record, so setting a
 * property changes the record itself. FileType, FileName and ID use the record's own fields
 * instead. The record is handed to an IFileHandler to add it with content, to save its data, or to
 * check out its group.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GALDALOR.BRIX.FileHandler;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    public class CrankShaftFile
    {
        /// <summary>
        /// The wrapped record; every property and every handler call below works on it.
        /// </summary>
        readonly File _file;
        /// <summary>
        /// Maps each known attribute type to the FileAttribute carrying its value. The keys are
        /// fixed by the constructor and looked up by literal names in the properties, so a new
        /// attribute needs both an AddAttribute call and a property using the same key.
        /// </summary>
        readonly Dictionary<string, FileAttribute> _fileAttributes = new Dictionary<string, FileAttribute>();

        /// <summary>
        /// Registers an empty placeholder for one type; Dictionary.Add throws if the same type is
        /// registered twice.
        /// </summary>
        private void AddAttribute(string type)
        {
            _fileAttributes.Add(type, new FileAttribute(){type = type});
        }

        public CrankShaftFile() : this(new File()) { }

        public CrankShaftFile(File file)
        {
            this._file = file;
            // The placeholders must exist before the record's attributes are read, because the
            // branch below either copies them into a new array or swaps them for the record's own
            // objects.
            AddAttribute("ID");
            AddAttribute("CrankShaftType");
            AddAttribute("FileName");
            AddAttribute("DrawingNo");
            AddAttribute("LastModifiedBy");
            AddAttribute("LastModifiedDate");

            // Origin is set to Other for every wrapped record, including records loaded from a
            // search.
            this._file.origin = enumOrigin.Other;

            if (file.attributes == null)
            {
                // create the attributes
                var attr = new FileAttribute[_fileAttributes.Count];
                _fileAttributes.Values.CopyTo(attr, 0);

                _file.attributes = attr;
            }
            else
            {
                // If attributes are not null get the attribute values available in customerFile
                // some of the attributes may not be available
                foreach (FileAttribute attr in file.attributes)
                {
                    // Unknown attribute types are skipped and duplicates resolve to the last one.
                    // A known type the record lacks keeps its placeholder, which is appended to
                    // file.attributes.
                    if (_fileAttributes.ContainsKey(attr.type))
                        _fileAttributes[attr.type] = attr;
                }
                var missing = _fileAttributes.Values.Except(file.attributes).ToArray();
                if (missing.Length > 0)
                    _file.attributes = file.attributes.Concat(missing).ToArray();
            }
        }

        public string FileType
        {
             get
             {
                 return _file.type;
             }
             set
             {
                 if (_file.type != value)
                     _file.type = value;
             }
        }

        /// <summary>
        /// Uses the record's name field; the FileName attribute registered above stays in the
        /// record but is not read here.
        /// </summary>
        public string FileName
        {
             get
             {
                 return _file.name;
             }
             set
             {
                 if (_file.name != value)
                     _file.name = value;
             }
        }

        public string DrawingNo
        {
            get
            {
                return _fileAttributes["DrawingNo"].value;
            }
            set
            {
                if (_fileAttributes["DrawingNo"].value != value)
                    _fileAttributes["DrawingNo"].value = value;
            }
        }
        
        /// <summary>
        /// Reads the record's guid, not the ID attribute; the setter is protected, so outside code
        /// cannot change it.
        /// </summary>
        public Guid ID
        {
            get
            {
                return _file == null ? Guid.Empty : _file.guid;
            }
            protected set
            {
                if (_file != null)
                    _file.guid = value;
            }
        }

        public string CrankShaftType
        {
            get { return _fileAttributes["CrankShaftType"].value; }
            set { if (_fileAttributes["CrankShaftType"].value != value) _fileAttributes["CrankShaftType"].value = value; }
        }

        public string LastModifiedBy
        {
            get { return _fileAttributes["LastModifiedBy"].value; }
            set { if (_fileAttributes["LastModifiedBy"].value != value) _fileAttributes["LastModifiedBy"].value = value; }
        }
        public DateTime LastModifiedDate
        {
            get
            {
                // TryParse overwrites temp, so a missing or unreadable value yields
                // DateTime.MinValue. Parsing uses the invariant culture, matching the form the
                // setter writes.
                var temp = DateTime.Now;
                DateTime.TryParse(_fileAttributes["LastModifiedDate"].value, CultureInfo.InvariantCulture, DateTimeStyles.None, out temp);
                return temp;
            }
            set
            {
                // The invariant general format holds whole seconds only, so a value read back
                // loses any fraction of a second.
                var temp = value.ToString(CultureInfo.InvariantCulture);
                if (_fileAttributes["LastModifiedDate"].value != temp) _fileAttributes["LastModifiedDate"].value = temp;
            }
        }

        /// <summary>
        /// Sends the content together with the wrapped record to the handler; a null handler throws
        /// before any call is made.
        /// </summary>
        public void AddFile(IFileHandler fileHandler, byte[] originalFile)
        {
            if (fileHandler == null)
                throw new ArgumentNullException("fileHandler");

            fileHandler.AddFile(originalFile, _file, true);
        }

        public void Update(IFileHandler fileHandler)
        {
            if (fileHandler == null)
                throw new ArgumentNullException("fileHandler");

            fileHandler.UpdateFileData(_file);
        }

        /// <summary>
        /// The out values report the group's checkout state from before this call. When nobody has
        /// the group checked out, it is checked out for the current Windows user, and the out
        /// values are not refreshed afterwards.
        /// </summary>
        public void Modify(IFileHandler fileHandler, out bool isCheckedOut, out string editors)
        {
            if (fileHandler == null)
                throw new ArgumentNullException("fileHandler");

            fileHandler.GetCheckOutStatus(_file.group, out isCheckedOut, out editors);
            if (isCheckedOut == false)
            {
                fileHandler.CheckOut(_file.group, Environment.UserName);
            }
        }
    }
}
