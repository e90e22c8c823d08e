/*
 * Wraps one attachment that is backed either by a BRIX.BRUM.Attachment object or by an XmlElement,
 * and sends every property read or write to whichever backing it has. Each constructor sets only
 * one of the two fields, so the other stays null and the members branch on which one is present.
 * With the object backing, file content lives in BLOB, and the description and modifier are packed
 * together into the object's Description string through the nested Details class. With the XML
 * backing, values are plain attributes, and data access, replacement and deletion throw
 * NotImplementedException. Open and Download write BLOB into a folder named after OID under the
 * data path, and Open then starts a process on that copy.
 */
using System;
using GALDALOR.BRIX.BRUM;
using System.IO;
using System.Diagnostics;
using System.Xml;
using File = System.IO.File;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    public class Attachment
    {
        /// <summary>
        /// Object backing; null when the XML constructor was used.
        /// </summary>
        protected readonly BRIX.BRUM.Attachment _attachment;
        /// <summary>
        /// XML backing; null when the object constructor was used.
        /// </summary>
        readonly private XmlElement _xml;

        public Attachment( BRIX.BRUM.Attachment att )
        {
            _attachment = att;
        }

        public BRIX.BRUM.Attachment Content
        {
            get
            {
                return _attachment;
            }
        }

        public Attachment(XmlElement xml)
        {
            _xml = xml;
        }

        public override string ToString()
        {

            return DisplayName;
        }

        public bool ReadOnly { get; set; }

      
        public string FileName
        {
            get 
            {
                // The object backing is checked first; only without it is the XML attribute read,
                // and with neither backing an empty string comes back.
                if (_attachment == null)
                {
                    if (_xml == null)
                        return "";
                    return _xml.GetAttribute("FileName");
                }
                    
                return _attachment.FileName;
            }
            set
            {
                if (_attachment != null)
                    _attachment.FileName = value;
                else if (_xml != null)
                    _xml.SetAttribute("FileName", value);
            }
        }
        public string FilePath
        {
            get
            {
                if (_attachment == null)
                {
                    if (_xml == null)
                        return "";
                    return _xml.GetAttribute("Path");
                }
                    
                return _attachment.Path;

            }
        }
       
        public string DisplayName
        {
            get
            {
                if (_attachment == null)
                {
                    if (_xml == null)
                        return "";
                    // Only the bare name is shown, so a FileName of "report.doc" displays as
                    // "report".
                    return Path.GetFileNameWithoutExtension(_xml.GetAttribute("FileName"));
                }
                    
                return Path.GetFileNameWithoutExtension(_attachment.FileName);
            }
            // Assignments are accepted but discarded, so the display name can only change through
            // FileName.
            set
            {
            }
        }

        public void ReplaceAttachment(string file)
        {
            if (_attachment != null)
                _attachment.BLOB = File.ReadAllBytes(file);
            else if (_xml != null)
                throw new NotImplementedException();
        }
        public Guid OID
        {
            get
            {
                if (_attachment == null)
                {
                    if (_xml == null)
                        return Guid.Empty;
                    // A missing OID attribute yields an empty string, which the Guid constructor
                    // rejects with a FormatException.
                    return new Guid(_xml.GetAttribute("OID"));
                }
                    
                return _attachment.Oid;
            }
        }
        public byte[] Data
        {
            get
            {
                if (_attachment != null)
                    return _attachment.BLOB;
                if (_xml != null)
                    throw new NotImplementedException();
                // Null is returned only when neither backing is present.
                return null;
            }
            set
            {
                if (_attachment != null)
                    _attachment.BLOB = value;
                else if (_xml != null)
                    throw new NotImplementedException();
            }
        }

        /// <summary>Sets the data and saves the attachment's unit of work.</summary>
        public System.Threading.Tasks.Task SaveDataAsync(byte[] data)
        {
            // Goes through the Data setter, so XML-backed attachments throw here before anything
            // is saved.
            Data = data;
            BackgroundSaving.Save("Attachment data saved", this);
            // The returned task is already completed and carries no result of the save itself.
            return System.Threading.Tasks.Task.FromResult(0);
        }

        internal BRIX.BRUM.Attachment BRUMAttachment
        {
            get
            {
                return _attachment;
            }
        }

        public void Delete()
        {
            if (_attachment != null)
                _attachment.Delete();
            else if (_xml != null)
                throw new NotImplementedException();
        }

        public string Description
        {
            get 
            {
                if (_attachment != null)
                {
                    // A new Details is built on every access, so each read parses the current
                    // Description string afresh.
                    Details details = new Details(_attachment);
                    return details.Description;
                }
                if (_xml == null)
                    return "";
                return _xml.GetAttribute("Description");
            }
            set
            {
                if (_attachment != null)
                {
                    Details details = new Details(_attachment);
                    details.Description = value;
                    // Writes the combined slots back into the attachment's Description; without
                    // this the new value would stay in the temporary Details.
                    details.Save();
                }
                else if (_xml != null)
                    _xml.SetAttribute("Description", value);
            }
        }

        public string ModifiedBy
        {
            get
            {
                if (_attachment != null)
                {
                    Details details = new Details(_attachment);
                    // The stored value is passed through Employee and its text form returned, so
                    // the getter can differ from what the setter stored.
                    return new Employee(details.ModifiedBy).ToString();
                }
                if (_xml == null)
                    return "";
                return _xml.GetAttribute("ModifiedBy");
            }
            set
            {
                if (_attachment != null)
                {
                    Details details = new Details(_attachment);
                    details.ModifiedBy = value;
                    details.Save();
                }
                else if (_xml != null)
                    _xml.SetAttribute("ModifiedBy", value);
            }
        }
        public DateTime LastModified
        {
            get
            {
                if (_attachment == null)
                {
                    // With no backing the current time is returned, not a fixed value.
                    if (_xml == null)
                        return DateTime.Now;
                    // Parsed with the current culture, matching the culture-dependent ToString
                    // used by the setter.
                    return DateTime.Parse(_xml.GetAttribute("LastModified"));
                }
                    
                // For the object backing, last-modified is stored in CreatedOn.
                return _attachment.CreatedOn;
            }
            set
            {
                if (_attachment != null)
                    _attachment.CreatedOn = value;
                else if (_xml != null)
                    _xml.SetAttribute("LastModified", value.ToString());
            }
        }
        /// <summary>
        /// Views the attachment's Description string as two slots: slot 0 holds the modifier and
        /// slot 1 the description text.
        /// </summary>
        private class Details : DetailsBase
        {
            readonly BRIX.BRUM.Attachment _attachment;
            public string ModifiedBy { get { return GetString( 0 ); } set { SetString( 0, value ); } }
            public string Description { get { return GetString( 1 ); } set { SetString( 1, value ); } }

            public Details( BRIX.BRUM.Attachment att )
            {
                _attachment = att;
                // The slot count is set before the stored string is loaded.
                SetItemCount( 2 );
                SetData( _attachment.Description );
            }

            public void Save()
            {
                _attachment.Description = GetData();
            }
        }

        public bool IsOpen
        {
            get;
            set;
        }

        /// <summary>
        /// Needs the object backing, since BLOB is read from it; watchfile returns the path of the
        /// written copy so the caller can watch it for edits.
        /// </summary>
        public Process Open( out string watchfile, out string message )
        {
            message = "";
            string file;
            string arguments = "";

            // One folder per OID keeps attachments that share a file name from overwriting each
            // other.
            string directory = PathUtilitiy.GetDataPath() + "\\" + OID;
            Directory.CreateDirectory( directory );
            string filepath = directory + "\\" + Path.GetFileName( FileName );
            Utilities.WriteAllBytes( filepath, _attachment.BLOB );
            watchfile = file = filepath;

            Process p = null;
            if (file != "")
            {
                string extension = Path.GetExtension(file).ToLower();
                // Word and Excel files are opened through a looked-up tool with the file as a
                // quoted argument; for "C:\d\a.doc" the arguments become /z "C:\d\a.doc". Other
                // extensions start the file itself with no arguments.
                if (extension == ".xls" || extension == ".doc")
                {
                    arguments = (extension == ".doc" ? "/z \"" : "\"") + file + "\"";
                    file = Utilities.GetToolForExtension(extension);
                }
                // An empty result from the tool lookup is reported through message instead of
                // starting anything.
                if (file != "")
                {
                    try
                    {
                        p = Process.Start(file, arguments);
                    }
                    catch (Exception exp)
                    {
                        // A start failure is reported through message, and the method then returns
                        // null.
                        message = exp.Message;
                    }
                }
                else
                {
                    message = "Required tool may not be installed";
                }
            }
            return p;
        }

        /// <summary>
        /// Writes to the same path Open uses, so it overwrites any earlier copy and needs the
        /// object backing.
        /// </summary>
        public FileInfo Download()
        {
            string directory = PathUtilitiy.GetDataPath() + "\\" + OID;
            Directory.CreateDirectory(directory);
            string filepath = directory + "\\" + Path.GetFileName(FileName);
            Utilities.WriteAllBytes(filepath, _attachment.BLOB);
            return new FileInfo(filepath);
        }

        /// <summary>
        /// Reading this with the XML backing fails, since _attachment is null there.
        /// </summary>
        internal IUnitOfWork UOW { get { return _attachment.UnitOfWork; } }

    }
}
