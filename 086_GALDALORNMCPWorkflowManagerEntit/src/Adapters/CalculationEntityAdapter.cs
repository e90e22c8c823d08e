using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Xml;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Threading.Tasks;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Adapters
{
    /// <summary>
    /// Exposes CalculationEntity as both ICalculation and ILightCalculation. Some members go to the
    /// entity itself and others to a LightCalculationEntity wrapper around it.
    /// </summary>
    public class CalculationEntityAdapter : ICalculation, ILightCalculation
    {
        #region Constructors

        ///<summary>
        ///Creates an entity adapter. 
        ///</summary>
        public CalculationEntityAdapter()
        {
            // Each constructor builds its own CalculationServices to obtain the entity.
            _calculationEntity = new CalculationServices().CreateCalculation();
        }

        /// <summary>
        /// Creates an entity adapter that is attached to the entity according to given oid. 
        /// </summary>
        public CalculationEntityAdapter(Guid oid)
        {
            // If no calculation has this OID, the field is null and the members throw when used.
            _calculationEntity = new CalculationServices().FindCalculation(oid);
        }

        #endregion

        #region Non-public members

        #region (Fields)

        private CalculationEntity _calculationEntity;

        #endregion

        #region (Properties)

        // Used when "updating" the database
        internal LightCalculationEntity LightCalculation
        {
            get
            {
                // A new wrapper is built on every access, so it keeps no state of its own between
                // calls. Any state lives only in the entity it wraps.
                return new LightCalculationEntity(_calculationEntity);
            }
        }

        #endregion

        #endregion

        #region Public members

        #region (Properties)

        string ILightCalculation.ModifiedBy
        {
            // Returns an empty string, never null, when no modifier is set.
            get { return _calculationEntity.ModifiedBy == null ? String.Empty : _calculationEntity.ModifiedBy.Signature; }
        }

        /// <summary>
        /// This is the only writable Tool. The public Tool property is read-only.
        /// </summary>
        string ILightCalculation.Tool
        {
            get { return _calculationEntity.Tool; }
            set { _calculationEntity.Tool = value; }
        }

        public string AttachmentName
        {
            get { return _calculationEntity.AttachmentName; }
        }

        public IList<IAttachment> Attachments
        {
            get { return _calculationEntity.Attachments; }
        }

        public Icon CalculationIcon
        {
            get { return _calculationEntity.CalculationIcon; }
            set { _calculationEntity.CalculationIcon = value; }
        }

        public string CalculationName
        {
            get { return _calculationEntity.CalculationName; }
            set { _calculationEntity.CalculationName = value; }
        }

        public string CalculationProgram
        {
            get { return _calculationEntity.CalculationProgram; }
        }

        public string Comments
        {
            get { return _calculationEntity.Comments; }
            set { _calculationEntity.Comments = value; }
        }

        public string Description
        {
            get { return _calculationEntity.Description; }
            set { _calculationEntity.Description = value; }
        }

        public string History
        {
            get { return _calculationEntity.History; }
            set { _calculationEntity.History = value; }
        }

        public string ImportedBy
        {
            get { return _calculationEntity.ImportedBy; }
            set { _calculationEntity.ImportedBy = value; }
        }

        public bool IsActive
        {
            get { return _calculationEntity.IsActive; }
            set { _calculationEntity.IsActive = value; }
        }

        public DateTime LastModified
        {
            get { return _calculationEntity.LastModified; }
            set { _calculationEntity.LastModified = value; }
        }

        public string LockedBy
        {
            get { return _calculationEntity.LockedBy; }
            set { _calculationEntity.LockedBy = value; }
        }

        public int MainVersion
        {
            get { return _calculationEntity.MainVersion; }
        }

        public int MinVersion
        {
            get { return _calculationEntity.MinVersion; }
        }

        public IEmployee ModifiedBy
        {
            get { return _calculationEntity.ModifiedBy; }
        }

        public string ModifiedBySignature
        {
            get { return _calculationEntity.ModifiedBySignature; }
        }

        public string OfflineBy
        {
            get { return _calculationEntity.OfflineBy; }
            set { _calculationEntity.OfflineBy = value; }
        }

        public Guid OID
        {
            get { return _calculationEntity.OID; }
        }

        public string OpenedBy
        {
            get { return _calculationEntity.OpenedBy; }
            set { _calculationEntity.OpenedBy = value; }
        }

        public IComponent ParentComponent
        {
            get { return _calculationEntity.ParentComponent; }
        }

        public IMachineryFunction ParentFunction
        {
            get { return _calculationEntity.ParentFunction; }
        }

        public string ProductName
        {
            get { return _calculationEntity.ProductName; }
            set { _calculationEntity.ProductName = value; }
        }

        public string ProgID
        {
            get { return _calculationEntity.ProgID; }
            set { _calculationEntity.ProgID = value; }
        }

        public string ProjectName
        {
            get { return _calculationEntity.ProjectName; }
            set { _calculationEntity.ProjectName = value; }
        }

        public bool ReadOnly
        {
            get { return _calculationEntity.ReadOnly; }
            set { _calculationEntity.ReadOnly = value; }
        }

        public IDesignCode RuleEdition
        {
            get { return _calculationEntity.RuleEdition; }
            set { _calculationEntity.RuleEdition = value; }
        }

        /// <summary>
        /// Gets or sets the status of the subject.
        /// </summary>
        public CalculationStatus Status
        {
            get { return _calculationEntity.Status; }
            set { _calculationEntity.Status = value; }
        }

        /// <summary>
        /// Gets a short name defining the status of the component.
        /// </summary>
        public string StatusShortName
        {
            get { return _calculationEntity.StatusShortName; }
        }

        public string Tool
        {
            get { return _calculationEntity.Tool; }
        }

        public ToolType ToolType
        {
            get { return _calculationEntity.ToolType; }
            set { _calculationEntity.ToolType = value; }
        }

        public string ToolVersion
        {
            get { return _calculationEntity.ToolVersion; }
            set { _calculationEntity.ToolVersion = value; }
        }

        /// <summary>
        /// Returns this adapter itself, so callers see the same object through both interfaces.
        /// </summary>
        public ICalculation Calculation
        {
            get { return this; }
        }

        public IAttachment Attachment
        {
            get { return _calculationEntity.Attachment; }
        }

        /// <summary>
        /// Each of these light members goes through a freshly built LightCalculationEntity.
        /// </summary>
        public XmlElement XmlCalculation
        {
            get { return this.LightCalculation.XmlCalculation; }
        }

        public XmlElement XmlAttachment
        {
            get { return this.LightCalculation.XmlAttachment; }
        }

        public bool IsCalculation
        {
            get { return this.LightCalculation.IsCalculation; }
        }

        public bool IsAttachment
        {
            get { return this.LightCalculation.IsAttachment; }
        }

        public string Name
        {
            get { return this.LightCalculation.Name; }
            // The setter writes through a temporary wrapper. The new value persists only if that
            // wrapper stores it in the wrapped entity.
            set { this.LightCalculation.Name = value; }
        }

        public string FileName
        {
            get { return this.LightCalculation.FileName; }
            set { this.LightCalculation.FileName = value; }
        }

        public Icon Icon
        {
            get { return this.LightCalculation.Icon; }
            set { this.LightCalculation.Icon = value; }
        }

        public IScope Scope
        {
            get { return this.LightCalculation.Scope; }
            set { this.LightCalculation.Scope = value; }
        }

        public bool IsOffline
        {
            get { return this.LightCalculation.IsOffline; }
        }

        #endregion

        #region (Methods)
        /// <summary>
        /// Starts the calculation's program. The watch files and the embed flag are returned to the
        /// caller.
        /// </summary>
        public Process Activate(out string[] watchfiles, out string message, out bool embedInWorkflow)
        {
            return _calculationEntity.Activate(out watchfiles, out message, out embedInWorkflow);
        }
        /// <summary>
        /// Returns the command and arguments so the caller can start the process itself.
        /// </summary>
        public void PreActivate(out string[] watchFiles, out string message, out bool embedInWorkflow, out string command, out string arguments)
        {
            _calculationEntity.PreActivate(out watchFiles, out message, out embedInWorkflow, out command, out arguments);
        }
        /// <summary>
        /// Add attachment file and the specified name (extension needs also to be added in the name) to the calculation.
        /// </summary>
        /// <param name="file">the attachment file.</param>
        /// <param name="name">the specified name (extension needs also to be added in the name)</param>
        public void AddAttachment(string file, string name)
        {
            _calculationEntity.AddAttachment(file, name);
        }

        /// <summary>
        /// Attach to another drawing (as a detail).
        /// </summary>
        /// <param name="drawing">A drawing in which the current drawing should appear as a detail.</param>
        public void Attach(IDrawing drawing)
        {
            // Detail links are handled by the light wrapper, not by the entity.
            this.LightCalculation.Attach(drawing);
        }

        /// <summary>
        /// Switch the status between Activate and Deactivate.
        /// </summary>
        public void ChangeCalculationActiviate()
        {
            _calculationEntity.ChangeCalculationActiviate();
        }

        /// <summary>
        /// Copy the calculation specific data from another calculation.
        /// </summary>
        /// <param name="calculation">Another calculation to copy the calculation content from.</param>
        public void CopyCalculationData(ICalculation calculation, bool updateHistory = true)
        {
            _calculationEntity.CopyCalculationData(calculation, updateHistory);
        }

        /// <summary>
        /// Detach from the specified drawing.
        /// </summary>
        /// <param name="drawing">A drawing from which the current drawings is to be detached.</param>
        public void Detach(IDrawing drawing)
        {
            this.LightCalculation.Detach(drawing);
        }

        /// <summary>
        /// Exports the drawing to the given folder with a specific file name (where "*" means that the file name should be the same as the current one).
        /// </summary>
        /// <param name="folderName">Folder name.</param>
        /// <param name="fileName">File name.</param>
        /// <param name="message">Output message when an exception is thrown.</param>
        /// <returns></returns>
        public bool ExportToFolder(string folderName, string fileName, out string message)
        {
            return _calculationEntity.ExportToFolder(folderName, fileName, out message);
        }

        /// <summary>
        /// Checks whether another drawing is its owner, i.e. it the owner's detail.
        /// </summary>
        /// <param name="drawing">A drawing to be checked whether the it is the owner's detail.</param>
        /// <returns>True if another drawing is this drawing's owner, False if not.</returns>
        public bool IsOwner(IDrawing drawing)
        {
            return this.LightCalculation.IsOwner(drawing);
        }

        /// <summary>
        /// Load the stored data into a stream.
        /// </summary>
        /// <returns>A memory stream with the drawings data.</returns>
        /// <remarks>
        /// In general, this method does not work asynchronously, i.e. does not allow access from another thread, because stream would be NULL.
        /// In such situations use the <see cref="IDrawing.LoadDataToByteArray"/> method or access the <see cref="IDrawing.ByteArray"/> property directly.
        /// </remarks>
        public Stream LoadDataToStream()
        {
            return _calculationEntity.LoadDataToStream();
        }

        public void Refresh()
        {
            _calculationEntity.Refresh();
        }

        public void SaveDataFromStream(Stream stream)
        {
            _calculationEntity.SaveDataFromStream(stream);
        }

        public void SetAttachment(string file)
        {
            _calculationEntity.SetAttachment(file);
        }

        public void UpdateAttachment(string file)
        {
            _calculationEntity.UpdateAttachment(file);
        }

        /// <summary>
        /// Runs asynchronously and completes when the entity's update task completes.
        /// </summary>
        public async Task UpdateAttachmentAsync(string file)
        {
            await _calculationEntity.UpdateAttachmentAsync(file);
        }

        /// <summary>
        /// Set new name (extenstion is included) for current file
        /// </summary>
        /// <param name="fileName"></param>
        public void SetFileName(string fileName)
        {
            _calculationEntity.SetFileName(fileName);
        }

        public void ReplaceFile(Guid oid, string file)
        {
            _calculationEntity.ReplaceFile(oid, file);
        }

        /// <summary>
        /// Update current model with the entity from the context, by making requests.
        /// </summary>
        public void Reload()
        {
            // Reloads through a new light wrapper, so the wrapped entity itself is what gets
            // refreshed.
            new LightCalculationEntity(_calculationEntity).Reload();
        }

        /// <summary>
        /// The open, locked and offline owners are returned together with the state.
        /// </summary>
        public CalculationState CheckCalculationState(out string openedBy, out string lockedBy, out string offlineBy)
        {
            return LightCalculation.CheckCalculationState(out openedBy, out lockedBy, out offlineBy);
        }
        #endregion

        #endregion
    }
}
