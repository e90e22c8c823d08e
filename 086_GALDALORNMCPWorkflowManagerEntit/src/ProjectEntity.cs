/*
 * Project row that keeps its dates as formatted strings and has a lazily resolved primary scope.
 * Scope holds a cached ScopeEntity. On first read it calls InitScope, which creates a scope when
 * ScopeOID is empty or finds the stored one otherwise; in both cases the scope's job title and
 * information are copied into Responsible and Description. Drawings are attached and detached
 * through that scope. A project can be built from a new key, an existing key, or a raw row given
 * as a positional list or a column-name dictionary, and can be copied from a light proxy or from
 * another ProjectEntity.
 */
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class ProjectEntity : IProject
    {
        private const string STATUSONGOING = "Ongoing";
        private const string STATUSCOMPLETED = "Completed";

        /// <summary>
        /// A new project gets a random key, the current local time as CreatedDate, and
        /// DateTime.MaxValue as CompletedDate, both formatted yyyy-MM-dd HH:mm:ss, so an open
        /// project reads 9999-12-31 23:59:59.
        /// </summary>
        public ProjectEntity()
        {
            OID = Guid.NewGuid();
            CreatedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            CompletedDate = DateTime.MaxValue.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Leaves both dates null, unlike the parameterless constructor.
        /// </summary>
        public ProjectEntity(Guid Oid)
        {
            OID = Oid;
        }

        /// <summary>
        /// Goes through the Scope setter, so ScopeOID, Responsible and Description come from the
        /// scope, and the scope must be a ScopeEntity or null.
        /// </summary>
        public ProjectEntity(Guid Oid, IScope scope)
        {
            OID = Oid;
            Scope = scope;
        }

        /// <summary>
        /// Needs at least 13 values in the order listed below. Guid.Parse throws on a malformed OID
        /// or ScopeOID. IsHistoric is true only for a case-insensitive match of "true", so "TRUE"
        /// gives true and "1" gives false.
        /// </summary>
        public ProjectEntity(System.Collections.Generic.IList<string> rawData)
        {
            // OID,CompletedDate,CreatedDate,Folder,FolderDescription,IsHistoric,ProjectNumber,YardName,
            // YardNumber,Responsible,Description,ScopeOID, AdditionalData
            OID = Guid.Parse(rawData[0]);
            // Null dates become empty strings here, whereas the dictionary constructor keeps
            // nulls.
            CompletedDate = rawData[1] ?? "";
            CreatedDate = rawData[2] ?? "";
            Folder = rawData[3];
            FolderDescription = rawData[4];
            IsHistoric = string.Compare(rawData[5], "true", true) == 0;
            ProjectNumber = rawData[6];
            YardName = rawData[7];
            YardNumber = rawData[8];
            Responsible = rawData[9];
            Description = rawData[10];
            ScopeOID = Guid.Parse(rawData[11]);
            AdditionalData = rawData[12];
        }

        /// <summary>
        /// Reads by column name, so a missing key throws KeyNotFoundException; the parsing and
        /// IsHistoric rules are the same as in the list form.
        /// </summary>
        public ProjectEntity(System.Collections.Generic.IDictionary<string, string> rawData)
        {
            // OID,CompletedDate,CreatedDate,Folder,FolderDescription,IsHistoric,ProjectNumber,YardName,
            // YardNumber,Responsible,Description,ScopeOID,AdditionalData,
            OID = Guid.Parse(rawData["OID"]);
            CompletedDate = rawData["CompletedDate"];
            CreatedDate = rawData["CreatedDate"];
            Folder = rawData["Folder"];
            FolderDescription = rawData["FolderDescription"];
            IsHistoric = string.Compare(rawData["IsHistoric"], "true", true) == 0;
            ProjectNumber = rawData["ProjectNumber"];
            YardName = rawData["YardName"];
            YardNumber = rawData["YardNumber"];
            Responsible = rawData["Responsible"];
            Description = rawData["Description"];
            ScopeOID = Guid.Parse(rawData["ScopeOID"]);
            AdditionalData = rawData["AdditionalData"];
        }

        [Key]
        public Guid OID { get; set; }

        public string CompletedDate { get; set; }

        public string CreatedDate { get; set; }

        public string Folder { get; set; }

        public string FolderDescription { get; set; }

        public bool IsHistoric { get; set; }

        public string ProjectNumber { get; set; }

        public string YardName { get; set; }

        public string YardNumber { get; set; }

        public string Responsible { get; set; }

        public string Description { get; set; }

        public Guid ScopeOID { get; set; }

        public string AdditionalData { get; set; }

        /// <summary>
        /// Cached scope behind Scope; internal so code in this assembly can set it without the side
        /// effects of the Scope setter.
        /// </summary>
        [NotMapped]
        internal ScopeEntity scopeEntity { get; set; }

        [NotMapped]
        public IScope Scope
        {
            get
            {
                // The first read resolves the scope without loading its sub-items.
                if (scopeEntity == null)
                {
                    InitScope(false);
                }

                return scopeEntity;
            }
            set
            {
                // Setting a scope overwrites Responsible and Description with its job title and
                // information; null clears them and resets ScopeOID to Guid.Empty.
                scopeEntity = (ScopeEntity)value;

                if (value != null)
                {
                    ScopeOID = value.OID;
                    Responsible = value.JobTitle;
                    Description = value.JobInformation;
                    return;
                }

                ScopeOID = Guid.Empty;
                Responsible = string.Empty;
                Description = string.Empty;
            }

        }

        /// <summary>
        /// Does nothing until a scope is cached, because it checks the field rather than the Scope
        /// property.
        /// </summary>
        public void Attach(IDrawing drawing)
        {
            if (scopeEntity == null)
            {
                return;
            }

            scopeEntity.AddDrawing(drawing);
        }

        /// <summary>
        /// Deletes the project row first and then the scope. Reading Scope here can find the scope,
        /// or create one when ScopeOID is empty and none is cached.
        /// </summary>
        public void Delete()
        {
            var model = new ProjectServices();
            model.DeleteProject(this);

            ((ScopeEntity)Scope).Delete();
        }

        /// <summary>
        /// Dates come from the proxy and the other fields from the real project behind it. A new
        /// scope is then created from the proxy's scope in the given model, which replaces
        /// ScopeOID.
        /// </summary>
        public void CopyPropertiesFrom(ILightProjectProxy proxy, MachineryDataModel model)
        {
            CompletedDate = proxy.CompletedDate;
            CreatedDate = proxy.CreatedDate;
            Folder = proxy.RealLightProject.Project.Folder;
            FolderDescription = proxy.RealLightProject.Project.FolderDescription;
            IsHistoric = proxy.RealLightProject.Project.IsHistoric;
            ProjectNumber = proxy.RealLightProject.Project.ProjectNumber;
            YardName = proxy.RealLightProject.Project.YardName;
            YardNumber = proxy.RealLightProject.Project.YardNumber;

            InitScope(proxy.RealLightProject.Scope, model);
        }

        public void Detach(IDrawing drawing)
        {
            if (scopeEntity == null)
            {
                return;
            }

            scopeEntity.DeleteDrawing(drawing);
        }

        /// <summary>
        /// Reports false for every drawing.
        /// </summary>
        public bool IsOwner(IDrawing drawing)
        {
            return false;
        }

        /// <summary>
        /// With an empty ScopeOID, a new scope is created for this project and signed by the
        /// logged-on user, who also becomes Responsible; ScopeOID is then read back through Scope,
        /// which returns the field just set. Otherwise the stored scope is found by its key.
        /// Sub-items are loaded only when loadSubItems is true.
        /// </summary>
        public void InitScope(bool loadSubItems = true)
        {
            if (ScopeOID == Guid.Empty)
            {
                scopeEntity = new ScopeServices()
                    .CreateScope(this, Utility.LogonUser.Signature, string.Empty);

                Responsible = Utility.LogonUser.Signature;
                Description = string.Empty;
                ScopeOID = Scope.OID;
            }
            else
            {
                scopeEntity = new ScopeServices().FindScope(ScopeOID);
                Responsible = scopeEntity.JobTitle;
                Description = scopeEntity.JobInformation;
            }

            if (loadSubItems == true)
            {
                scopeEntity.LoadSubItems();
            }
        }

        /// <summary>
        /// Always creates a new scope from the given one, using ScopeServices built on the passed
        /// model, then reads ScopeOID back from it.
        /// </summary>
        public void InitScope(IScope scope, MachineryDataModel model)
        {
            scopeEntity = new ScopeServices(model).CreateScope(this, scope);
            ScopeOID = Scope.OID;
            Responsible = scope.JobTitle;
            Description = scope.JobInformation;
        }

        /// <summary>
        /// Goes through Scope, so it may trigger InitScope. The cast holds because the setter and
        /// InitScope store only ScopeEntity values.
        /// </summary>
        public ScopeEntity FindPrimaryScope()
        {
            return (ScopeEntity)Scope;
        }

        /// <summary>
        /// Lists every stored field except the scope object itself.
        /// </summary>
        public string ToLog()
        {
            return string.Format("ProjectEntity: OID={0}, ", OID)
                + "CompletedDate=" + CompletedDate + ", "
                + "CreatedDate=" + CreatedDate + ", "
                + "Folder=" + Folder + ", "
                + "FolderDescription=" + FolderDescription + ", "
                + string.Format("IsHistoric={0}, ", IsHistoric)
                + "ProjectNumber=" + ProjectNumber + ", "
                + "YardName=" + YardName + ", "
                + "YardNumber=" + YardNumber + ", "
                + "Responsible=" + Responsible + ", "
                + "Description=" + Description + ", "
                + string.Format("ScopeOID={0}", ScopeOID);
        }

        public string ToShortLog()
        {
            return string.Format("ProjectEntity: OID={0}, ", OID)
                + "Folder=" + Folder + ", "
                + "Responsible=" + Responsible;
        }

        /// <summary>
        /// Copies the descriptive fields only; OID, ScopeOID, AdditionalData and the cached scope
        /// are left unchanged.
        /// </summary>
        internal void CopyFrom(ProjectEntity project)
        {
            CompletedDate = project.CompletedDate;
            CreatedDate = project.CreatedDate;
            Folder = project.Folder;
            FolderDescription = project.FolderDescription;
            IsHistoric = project.IsHistoric;
            ProjectNumber = project.ProjectNumber;
            YardName = project.YardName;
            YardNumber = project.YardNumber;
            Description = project.Description;
            Responsible = project.Responsible;

            var log = new Logger();
            log.Info(typeof(ProjectEntity), this.ToLog() + string.Format(". Copied from {0}.", project));
        }
    }
}
