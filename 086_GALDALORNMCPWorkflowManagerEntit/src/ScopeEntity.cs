/*
 * Maps one scope between stored data and the object model: it can be built for a project, built
 * empty, or rebuilt from a raw row of column names to strings. Scalar properties come straight
 * from that row, while the parent project and the four child collections (functions, calculations,
 * attachments, drawings) are read through the service classes. Reading the parent project is lazy
 * and setting it keeps the projectOID foreign key in step. Initialize copies another scope's
 * children into this one, and LoadSubItems rebuilds the children from the database by ScopeOID.
 */
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class ScopeEntity : TreeObjectEntity, IScope
    {
        /// <summary>
        /// The project must be non-null because its OID is read here. Setting ParentProject already
        /// copies that OID into projectOID, so the next line assigns the same value again. The
        /// scope's Guid fills OID (through base), ScopeOID and, as text, ScopeID.
        /// </summary>
        public ScopeEntity(Guid scopeId, ProjectEntity project) : base(scopeId)
        {
            ParentProject = project;
            projectOID = project.OID;
            ScopeOID = scopeId;
            ScopeID = scopeId.ToString();
        }

        /// <summary>
        /// ScopeID becomes the string form of Guid.Empty, so a new scope never has a null ScopeID.
        /// </summary>
        public ScopeEntity() : base()
        {
            Guid emptyID = Guid.Empty;
            ScopeID = emptyID.ToString();
        }

        /// <summary>
        /// Rebuilds a scope from a row keyed by column name. Every column read through GetGuid or
        /// GetData must be present, and the Guid columns must parse, or the constructor throws
        /// before the object is complete.
        /// </summary>
        public ScopeEntity(IDictionary<string, string> rawData)
        {
            OID = GetGuid(rawData, "OID");
            ScopeOID = GetGuid(rawData, "ScopeOID");

            attachmentOIDs = GetData(rawData, "attachmentOIDs");
            drawingOIDs = GetData(rawData, "drawingOIDs");
            functionOIDs = GetData(rawData, "functionOIDs");
            calculationOIDs = GetData(rawData, "calculationOIDs");
            // The flags compare the stored text to "True" ignoring case, so "true" and "TRUE" give
            // true. Any other text, including null, gives false.
            IsFreehandFunction = string.Compare(GetData(rawData, "IsFreehandFunction"), "True", true) == 0;
            IsTemplateFunction = string.Compare(GetData(rawData, "IsTemplateFunction"), "True", true) == 0;
            // This column is read with the dictionary indexer, not GetData. A missing key
            // therefore raises the dictionary's own KeyNotFoundException rather than the GetData
            // message.
            IsComponent = string.Compare(rawData["IsComponent"], "True", true) == 0;

            JobTitle = GetData(rawData, "JobTitle");
            JobInformation = GetData(rawData, "JobInformation");
            ScopeID = GetData(rawData, "ScopeID");
            projectOID = GetGuid(rawData, "projectOID");

            AdditionalDataBase = GetData(rawData, "AdditionalDataBase");
            AdditionalDataDerived = GetData(rawData, "AdditionalDataDerived");
        }

        private string _jobTitle;
        public string JobTitle
        {
            get
            {
                return _jobTitle;
            }
            set
            {
                SetValue(ref _jobTitle, value, "JobTitle");
            }
        }

        private string _jobInformation;
        public string JobInformation
        {
            get
            {
                return _jobInformation;
            }
            set
            {
                SetValue(ref _jobInformation, value, "JobInformation");
            }
        }

        public Guid projectOID { get; set; }
        public string ScopeID { get; set; }
        public string AdditionalDataDerived { get; set; }

        #region Parent Project

        [NotMapped]
        private ProjectEntity _parentProject { get; set; }

        /// <summary>
        /// Gets or sets the parent project of the scope, CANNOT be NULL.
        /// </summary>
        /// <remarks>
        /// <para>Changes of this property also change the value of the foreign key property <see cref="projectOID"/></para>
        /// </remarks>
        [NotMapped]
        public IProject ParentProject
        {
            // Loads the project on first read using the stored projectOID and caches it. If
            // FindProject returns null, the field stays null and the lookup runs again on the next
            // read.
            get
            { 
                if (_parentProject == null)
                {
                    ProjectServices services = new ProjectServices();
                    _parentProject = services.FindProject(projectOID);
                }

                return _parentProject;
            }

            // A null value clears only the cached project and leaves projectOID unchanged, so the
            // next get reloads the project from that key. A non-null value must be a
            // ProjectEntity, or the cast throws.
            set
            {
                if (value != null)
                {
                    projectOID = value.OID;
                }

                _parentProject = (ProjectEntity) value;
            }
        }

        #endregion

        public void RemoveMeFromJobOpenList()
        {
        }

        /// <summary>
        /// Adds each of the other scope's calculations, drawings, attachments and functions, in
        /// that order, through the Add methods with the given model.
        /// </summary>
        public void Initialize(IScope scope, MachineryDataModel model)
        {
            foreach (ICalculation cal in scope.Calculations)
            {
                AddCalculation(cal, model);
            }
            foreach (IDrawing drawing in scope.Drawings)
            {
                AddDrawing(drawing, model);
            }
            foreach (IAttachment attachment in scope.Attachments)
            {
                AddAttachment(attachment, model);
            }
            foreach (IMachineryFunction function in scope.Functions)
            {
                AddFunction(function, model);
            }
        }

        /// <summary>
        /// Replaces all four child lists with new empty ones, queries each service by ScopeOID, and
        /// passes the four results to ConstructTree. Any children already held are dropped and
        /// reloaded.
        /// </summary>
        public override void LoadSubItems()
        {
            _functions = new List<MachineryFunctionEntity>();
            _calculations = new List<CalculationEntity>();
            _drawings = new List<DrawingEntity>();
            _attachments = new List<AttachmentEntity>();

            MachineryFunctionServices functionSvc = new MachineryFunctionServices();
            CalculationServices calculationSvc = new CalculationServices();
            AttachmentServices attachmentSvc = new AttachmentServices();
            DrawingServices drawingSvc = new DrawingServices();
            IList<MachineryFunctionEntity> functions = functionSvc.FindFunctionsInScope(ScopeOID);
            IList<CalculationEntity> calculations = calculationSvc.FindCalculationsInScope(ScopeOID);
            IList<AttachmentEntity> attachments = attachmentSvc.FindAttachmentsInScope(ScopeOID);
            IList<DrawingEntity> drawings = drawingSvc.FindDrawingsInScope(ScopeOID);
            ConstructTree(functions, calculations, attachments, drawings);
        }

        public override string ToShortLog()
        {
            return base.ToShortLog() + " - ScopeEntity: " + "JobTitle=" + this.JobTitle + ", JobInformation="
                +this.JobInformation;
        }

        public override string ToLog()
        {
            return base.ToLog() + " - ScopeEntity: " + "JobTitle=" + this.JobTitle + ", JobInformation="
                + this.JobInformation + ", " + $"ScopeOID={this.ScopeOID}, " + $"ProjectOID={this.projectOID}"; 
        }

        /// <summary>
        /// Throws in three cases: the row is null, the key is missing, or the text does not parse
        /// as a Guid. Each message names the key.
        /// </summary>
        private Guid GetGuid(IDictionary<string, string> rawData, string key)
        {
            if (rawData == null )
            {
                throw new Exception("Failed to Get Guid value from database for " + key + ": data row is null.");
            }

            if ( !rawData.ContainsKey(key) )
            {
                throw new Exception("Failed to Get Guid value from database for " + key + ": data row does not contain the column.");
            }

            string strGuid = rawData[key];
            Guid guid;
            if (Guid.TryParse(strGuid, out guid))
            {
                return guid;
            }
            else
            {
                throw new Exception("Failed to Get Guid value from database for " + key + ": data row cannot parse the value.");
            }
        }

        /// <summary>
        /// Returns the stored string as is, which may be null or empty. It throws only when the row
        /// is null or the key is missing.
        /// </summary>
        private string GetData(IDictionary<string, string> rawData, string key)
        {
            if (rawData == null)
            {
                throw new Exception("Failed to Get string value from database for " + key + ": data row is null.");
            }

            if (!rawData.ContainsKey(key))
            {
                throw new Exception("Failed to Get string value from database for " + key + ": data row does not contain the column.");
            }

            return rawData[key];
        }


    }
}
