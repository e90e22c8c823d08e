using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Xml;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    /// <summary>
    /// A calculation stored in the local database: one Calculation row under a TreeObject node,
    /// with its file held as the Content of one Attachment row.
    /// </summary>
    public class CalculationObject : SimpleNotifyPropertyChangeBase, ICalculation, ILightCalculation
    {
        internal DateTime _lastModified = DateTime.Now;
        internal IEmployee _modifiedBy;
        private string _name;
        private CalculationStatus _status = CalculationStatus.Draft;

        public CalculationObject()
        {
            OID = Guid.NewGuid();
            CalculationContentId = Guid.NewGuid();
            IsActive = true;
        }

        public Guid OID { get; set; }

        /// <summary>
        /// The TreeObject row of the calculation node.
        /// </summary>
        public Guid TreeObjectId { get; set; }

        /// <summary>
        /// The Attachment row that holds the calculation file.
        /// </summary>
        public Guid CalculationContentId { get; set; }

        public ITreeObject ParentNode { get; set; }

        public IScope Scope { get; set; }

        public string Name
        {
            get { return _name; }
            set { SetValue(ref _name, value, "Name"); }
        }

        public string CalculationName
        {
            get { return Name; }
            set { Name = value; }
        }

        /// <summary>
        /// The calculation file.
        /// </summary>
        public byte[] Content { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// The History column as stored.
        /// </summary>
        public string HistoryXml { get; set; }

        public string History
        {
            get { return HistoryXml; }
            set { HistoryXml = value; }
        }

        public string AttachmentName => Path.GetFileName(FileName ?? string.Empty);

        public IList<IAttachment> Attachments { get; } = new List<IAttachment>();

        public Icon CalculationIcon { get; set; }

        public Icon Icon
        {
            get { return CalculationIcon; }
            set { CalculationIcon = value; }
        }

        public string CalculationProgram => ToolType == ToolType.Nauticus ? ProgID : string.Empty;

        public string Comments { get; set; }

        public string Description { get; set; }

        public string ImportedBy { get; set; }

        public bool IsActive { get; set; }

        public DateTime LastModified
        {
            get { return _lastModified; }
            set { _lastModified = value; OnPropertyChanged("LastModified"); }
        }

        public string LockedBy { get; set; }

        /// <summary>
        /// "6.2" gives 6; a missing or non-numeric part gives 0.
        /// </summary>
        public int MainVersion
        {
            get
            {
                int main;
                int.TryParse((ToolVersion ?? string.Empty).Split('.')[0], out main);
                return main;
            }
        }

        /// <summary>
        /// "6.2" gives 2; a missing or non-numeric part gives 0.
        /// </summary>
        public int MinVersion
        {
            get
            {
                var ver = (ToolVersion ?? string.Empty).Split('.');
                int min = 0;
                if (ver.Length >= 2)
                {
                    int.TryParse(ver[1], out min);
                }
                return min;
            }
        }

        /// <summary>
        /// A calculation not yet saved is modified by the logon user.
        /// </summary>
        public IEmployee ModifiedBy => _modifiedBy ?? (_modifiedBy = Utility.LogonUser);

        string ILightCalculation.ModifiedBy => ModifiedBySignature;

        public string ModifiedBySignature => ModifiedBy?.Signature ?? string.Empty;

        public string OfflineBy { get; set; }

        public bool IsOffline => !string.IsNullOrEmpty(OfflineBy);

        public string OpenedBy { get; set; }

        public IComponent ParentComponent => ParentNode as IComponent;

        public IMachineryFunction ParentFunction => ParentNode as IMachineryFunction;

        public string ProductName { get; set; }

        public string ProgID { get; set; }

        public string ProjectName { get; set; }

        public bool ReadOnly { get; set; }

        public IDesignCode RuleEdition { get; set; }

        public CalculationStatus Status
        {
            get { return _status; }
            set { SetValue(ref _status, value, "Status"); }
        }

        public string StatusShortName => Status.ToString();

        /// <summary>
        /// The program id for a Nauticus tool, otherwise the name of the calculation file.
        /// </summary>
        public string Tool
        {
            get { return ToolType == ToolType.Nauticus ? ProgID : AttachmentName; }
            set { }
        }

        public ToolType ToolType { get; set; }

        public string ToolVersion { get; set; }

        public ICalculation Calculation => this;

        public IAttachment Attachment => null;

        public XmlElement XmlCalculation => null;

        public XmlElement XmlAttachment => null;

        public bool IsCalculation => true;

        public bool IsAttachment => false;

        public void SetAttachment(string file)
        {
            AddAttachment(file, null);
        }

        /// <summary>
        /// Takes the file as the calculation content; a missing file leaves the content unset.
        /// </summary>
        public void AddAttachment(string file, string name)
        {
            FileName = string.IsNullOrEmpty(name) ? file : name;
            if (File.Exists(file))
            {
                Content = File.ReadAllBytes(file);
            }
        }

        public void UpdateAttachment(string file)
        {
            Exception ex;
            var data = IOHelper.FileToByteArray(file, out ex);
            if (ex != null)
            {
                throw new Exception("Failed to update attachment, is the file in use?");
            }
            Content = data;
        }

        public void Refresh()
        {
            OnPropertyChanged("Content");
        }

        public Stream LoadDataToStream()
        {
            return Content != null ? new MemoryStream(Content) : null;
        }

        /// <summary>
        /// Reads the whole stream from its start into the content.
        /// </summary>
        public void SaveDataFromStream(Stream stream)
        {
            var data = new byte[stream.Length];
            stream.Position = 0;
            stream.Read(data, 0, data.Length);
            Content = data;
        }

        /// <summary>
        /// Copies the data of another calculation into this one; the copy starts writable and
        /// inactive, and with updateHistory its history tells who copied it.
        /// </summary>
        public void CopyCalculationData(ICalculation calculation, bool updateHistory = true)
        {
            ToolType = calculation.ToolType;
            ProgID = calculation.ProgID;
            ProductName = calculation.ProductName;
            ToolVersion = calculation.ToolVersion;
            Comments = calculation.Comments;
            Description = calculation.Description;
            RuleEdition = calculation.RuleEdition;
            Status = calculation.Status;
            ReadOnly = false;
            IsActive = false;
            var source = calculation as CalculationObject;
            if (source != null)
            {
                FileName = source.FileName;
                Content = source.Content == null ? null : (byte[])source.Content.Clone();
            }
            if (updateHistory)
            {
                _modifiedBy = Utility.LogonUser;
                History = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " - Copied by " + Environment.UserName.ToUpper();
            }
        }

        /// <summary>
        /// Writes the content to a temp file named after the calculation and opens it with the
        /// program the system associates with it; the file is watched for changes.
        /// </summary>
        public Process Activate(out string[] watchfiles, out string message, out bool embedInWorkflow)
        {
            embedInWorkflow = false;
            watchfiles = new string[0];
            if (Content == null)
            {
                message = "The calculation '" + CalculationName + "' has no data. Please verify the calculation contains valid data.";
                return null;
            }
            var file = FileVisitor.GetTempCalculationFilePath(CalculationName, FileName, OID.ToString());
            FileVisitor.WriteAllBytes(file, Content);
            watchfiles = new[] { file };
            message = string.Empty;
            return Process.Start(file);
        }

        /// <summary>
        /// Writes the content to its temp file as Activate does, without opening it: the file is the command to open.
        /// </summary>
        public void PreActivate(out string[] watchfiles, out string message, out bool embedInWorkflow, out string command, out string arguments)
        {
            embedInWorkflow = false;
            watchfiles = new string[0];
            command = arguments = string.Empty;
            if (Content == null)
            {
                message = "The calculation '" + CalculationName + "' has no data. Please verify the calculation contains valid data.";
                return;
            }
            command = FileVisitor.GetTempCalculationFilePath(CalculationName, FileName, OID.ToString());
            FileVisitor.WriteAllBytes(command, Content);
            watchfiles = new[] { command };
            message = string.Empty;
        }

        /// <summary>
        /// Takes the stored row's modification time, lock and offline holders.
        /// </summary>
        public void Reload()
        {
            var row = StoredRow();
            if (row == null)
                return;
            LastModified = SqliteDataAccess.ReadData(row["LastModified"], _lastModified);
            LockedBy = SqliteDataAccess.ReadData(row["LockedBy"], string.Empty);
            OfflineBy = SqliteDataAccess.ReadData(row["OfflineBy"], string.Empty);
            Refresh();
        }

        /// <summary>
        /// Not_Found when the row is gone, Out_Of_Date when it was saved after this copy, else Up_To_Date; Opened when this copy
        /// is opened.
        /// </summary>
        public CalculationState CheckCalculationState(out string openedBy, out string lockedBy, out string offlineBy)
        {
            openedBy = OpenedBy ?? string.Empty;
            lockedBy = offlineBy = string.Empty;
            var row = StoredRow();
            if (row == null)
                return CalculationState.Not_Found;
            lockedBy = SqliteDataAccess.ReadData(row["LockedBy"], string.Empty);
            offlineBy = SqliteDataAccess.ReadData(row["OfflineBy"], string.Empty);
            var state = SqliteDataAccess.ReadData(row["LastModified"], _lastModified) > _lastModified ? CalculationState.Out_Of_Date : CalculationState.Up_To_Date;
            return string.IsNullOrEmpty(openedBy) ? state : state | CalculationState.Opened;
        }

        private System.Data.DataRow StoredRow()
        {
            var rows = SqliteDataAccess.ExecuteTable("SELECT LastModified, LockedBy, OfflineBy FROM Calculation WHERE OID = @CalculationID;",
                null, new Dictionary<string, object> { { "@CalculationID", OID.ToString() } }).Rows;
            return rows.Count == 0 ? null : rows[0];
        }

        public bool ExportToFolder(string folderName, string fileName, out string message)
        {
            message = string.Empty;
            if (Content == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = Path.GetFileName(FileName);
            }
            message += FileVisitor.WriteAllBytes(Path.Combine(folderName, fileName), Content);
            message += fileName + "\r\n";
            return true;
        }

        public void ChangeCalculationActiviate()
        {
            new BackgroundSaving().Save("Change calculation active state", this, SavingType.Edit);
        }

        public bool IsOwner(IDrawing drawing)
        {
            return Scope != null && Scope.Drawings.Contains(drawing);
        }

        public void Detach(IDrawing drawing)
        {
            Scope?.DeleteDrawing(drawing);
        }

        public void Attach(IDrawing drawing)
        {
            Scope?.Drawings.Add(drawing);
        }

        public override string ToString()
        {
            return CalculationName;
        }
    }
}
