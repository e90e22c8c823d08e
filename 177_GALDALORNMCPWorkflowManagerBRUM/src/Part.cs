/*
 * Wraps an ITask of protocol "Part" as a machinery part. The model name is the task's Name,
 * categories sit in its Properties XML under Part/Category, and ModifiedBy is slot 1 of Details2
 * data packed into its Number. Calculation input is an XML attachment BLOB, and only the last
 * attachment is read or written. LastModified is taken from the newest attachment's CreatedOn, or
 * from the proposed date when there are no attachments.
 */
namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Xml;
    using GALDALOR.BRIX.BRUM;

    public class Part : BiznissObject
    {
        private readonly ITask _part;
        /// <summary>
        /// A new calculation attachment's file name is this prefix, the task's Oid and ".xml".
        /// </summary>
        private const string _nauticusCalculationPrefix = "NauticusCalc_";

        protected Part(ITask task)
        {
            _part = task;
        }

        /// <summary>
        /// Creates a proposed task and assigns the shared "Part" protocol, which GetTasks searches
        /// by.
        /// </summary>
        public Part()
        {
            _part = TaskFactory.GetInstance().CreateProposedTask("Part", "", _bt.UnitOfWork);
            _part.Protocol = Protocol.GetProtocol("Part", _bt.UnitOfWork);
        }

        public Guid OID
        {
            get {return _part == null ? Guid.Empty : _part.Oid;}
            protected set
            {
                if (_part != null)
                {
                    _part.Oid = value;
                }
            }
        }
        public ITask Task { get { return _part; } }
        /// <summary>
        /// A null name is stored as "". Setting it also calls the LastModified setter, which
        /// records the current user.
        /// </summary>
        public string ModelName
        {
            get { return _part != null ? _part.Name ?? "" : ""; }
            set
            {
                value = value ?? string.Empty;

                if (_part != null)
                {
                    _part.Name = value;
                }
                LastModified = DateTime.Now;
            }
        }

        /// <summary>
        /// Joins every Part/Category element's text with CRLF. For example, "Pump" and "Valve" give
        /// "Pump\r\nValve". It returns "" when Properties is null or there are no such elements.
        /// </summary>
        public string Category
        {
            get
            {
                var temp = "";
                var data = _part.Properties;
                if (data != null)
                {
                    var nodes = data.SelectNodes("Part/Category");
                    if (nodes != null)
                    {
                        foreach (XmlElement elm in nodes)
                        {
                            if (temp.Length > 0)
                                temp += "\r\n";
                            temp += elm.InnerText;
                        }
                    }
                }
                return temp;
            }
            // Creates the Part root and a Category element when they are missing. The value always
            // goes into the first Category element, so a joined multi-line value ends up in one
            // element.
            set
            {
                var doc = _part.Properties;
                var root = (XmlElement)doc.SelectSingleNode("Part");
                if (root == null)
                {
                    root = doc.CreateElement("Part");
                    doc.AppendChild(root);
                }
                XmlElement child;
                // SelectNodes returns an empty list rather than null, so the create branch is taken
                // on null or on an empty list.
                var list = doc.SelectNodes("Part/Category");
                if (list == null || list.Count == 0)
                {
                    child = doc.CreateElement("Category");
                    root.AppendChild(child);
                }
                else
                {
                    child = list[0] as XmlElement;
                }
                if (child != null)
                    child.InnerText = value;
            }
        }

        /// <summary>
        /// With attachments it returns the newest CreatedOn, starting from 1 January 2000. Without
        /// attachments it returns the proposed date, and with no task the current time.
        /// </summary>
        public DateTime LastModified
        {
            get
            {
                if (_part != null)
                {
                    if (_part.Attachments.Count != 0) return GetLastModifiedDateForAttachments();
                    else return _part.ProposedTask.ProposedOn; // return the date the task was proposed (created)
                }
                return DateTime.Now;
            }
            // Overwrites ProposedOn and saves Environment.UserName as ModifiedBy through Details2.
            set
            {
                if (_part != null)
                {
                    _part.ProposedTask.ProposedOn = value;
                    var temp = new Details2(_part) { ModifiedBy = Environment.UserName };
                    temp.Save();
                }
            }
        }

        private DateTime GetLastModifiedDateForAttachments()
        {
            DateTime result = new DateTime(2000, 1, 1);
            foreach(var attachment in _part.Attachments)
            {
                if(attachment.CreatedOn > result)
                {
                    result = attachment.CreatedOn;
                }
            }
            return result;
        }
        public string ModifiedBy
        {
            // Read from slot 1 of the Details2 data; null when no task is wrapped.
            get
            {
                if (_part != null)
                {
                    var temp = new Details2(_part);
                    return temp.ModifiedBy;
                }
                return null;
            }
            set
            {
                if (_part != null)
                {
                    var temp = new Details2(_part) { ModifiedBy = value };
                }
            }
        }
        /// <summary>
        /// Attachments are deleted before the task itself.
        /// </summary>
        public void Delete()
        {
            _part.DeleteAttachments();
            _part.Delete();
        }

        /// <summary>
        /// The copy is a new proposed task named with " Copy" appended. Its data passes through a
        /// stream into its own attachment, named after the copy's Oid.
        /// </summary>
        public Part ClonePart()
        {
            var newPart = new Part()
            {
                ModelName = ModelName + " Copy",
                Category = Category,
                ModifiedBy = ModifiedBy,
                LastModified = DateTime.Now,
            };
            var stream = LoadDataToStream();
            if (stream != null)
            {
                newPart.SaveDataFromStream(stream);
                stream.Close();
            }
            return newPart;
        }

        #region Attachments
        /// <summary>
        /// The last attachment item, or null when there is no task, no attachment data or no items.
        /// </summary>
        private GALDALOR.BRIX.BRUM.Attachment BRUMAttachment
        {
            get
            {
                if (_part != null
                    && _part.Attachments != null
                    && _part.Attachments.Data != null
                    && _part.Attachments.Data.Items.Count > 0)
                {
                    return _part.Attachments.Data.Items[_part.Attachments.Data.Items.Count - 1];
                }
                return null;
            }
        }

        /// <summary>
        /// Reuses the last attachment or, when none exists, creates one with the prefixed file
        /// name.
        /// </summary>
        public void SaveDataFromStream(Stream stream)
        {
            var attachment = BRUMAttachment;
            if(attachment == null)
            {
                var attachmentFileName = _nauticusCalculationPrefix + _part.Oid + ".xml";
                attachment = new GALDALOR.BRIX.BRUM.Attachment(_part.UnitOfWork);
                _part.AddAttachment(attachment);
                attachment.FileName = attachmentFileName;
                attachment.FileExtension = "xml";
                var s = string.Format("Input file for Nauticus Machinery calculation tools implemented after 2007");
                attachment.Description = s;
            }
            // The stream is rewound and read into one buffer sized by its length, which must fit
            // in an int. CreatedOn is set to now, which the LastModified getter then reads.
            byte[] data = new byte[stream.Length];
            stream.Seek(0, SeekOrigin.Begin);
            stream.Read(data, 0, (int)stream.Length);
            attachment.BLOB = data;
            attachment.CreatedOn = DateTime.Now;
            LastModified = DateTime.Now;
        }
        /// <summary>
        /// The caller owns and closes the returned MemoryStream, as ClonePart does; the result is
        /// null without an attachment.
        /// </summary>
        public Stream LoadDataToStream()
        {
            var attachment = BRUMAttachment;
            return attachment == null ? null : new MemoryStream(attachment.BLOB);
        }
        #endregion


        /// <summary>
        /// Uses a new transaction to find every task of the "Part" protocol and wraps each one.
        /// </summary>
        public static BindingList<Part> GetTasks()
        {
            var parts = new BindingList<Part>();
            var bt = new BiznissTransaction();
            var searchTask = (ITaskFinder)bt.Finder("ITaskFinder");

            var taskType = Protocol.GetProtocol("Part", bt.UnitOfWork);
            foreach(var ta in searchTask.Find(taskType).Values)
            {
                parts.Add(new Part(ta));
            }
            return parts;
        }
        #region Details
        /// <summary>
        /// Three slots are packed into the task's Number, and slot 1 is ModifiedBy. Save writes all
        /// slots back.
        /// </summary>
        private class Details2 : DetailsBase
        {
            private readonly ITask _calculation;

            public string ModifiedBy
            {
                get { return GetString(1); }
                set { SetString(1, value); }
            }

            public Details2(ITask calc)
            {
                _calculation = calc;
                SetItemCount(3);
                SetData(_calculation.Number);
            }
            public void Save()
            {
                _calculation.Number = GetData();
            }
        }
        #endregion
    }
}
