/*
 * Keeps a snapshot of a project's display fields that raises change notifications, keyed by OID,
 * and loads the full LightProjectEntity only when needed. The project constructor loads it at
 * once. The OID constructor defers loading until RealLightProject is read, which finds the project
 * through ProjectServices and copies its fields into the snapshot via AssignProperties. Changes to
 * Completed, and through it Status, flow back to a loaded project, while the other fields change
 * only the snapshot. Reload drops the loaded project so the next read fetches it again.
 */
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class LightProjectProxyEntity : SimpleNotifyPropertyChangeBase, ILightProjectProxy, ILoggable
    {
        LightProjectEntity _realLightProject;

        /// <summary>
        /// The project's OID is the only link kept while the real project is not loaded.
        /// </summary>
        private Guid _lightProjectOID;

        public LightProjectProxyEntity(Guid oid)
        {
            _lightProjectOID = oid;
        }

        public LightProjectProxyEntity(ProjectEntity project, IScope scope = null)
        {
            _lightProjectOID = project.OID;
            _realLightProject = new LightProjectEntity(project, scope);
            AssignProperties();
        }

        // Properties

        private string _projectName;
        public string ProjectName
        {
            get
            {
                return _projectName;
            }
            set
            {
                SetValue(ref _projectName, value, "ProjectName");
            }
        }

        private string _projectReference;
        public string ProjectReference
        {
            get
            {
                return _projectReference;
            }
            set
            {
                SetValue(ref _projectReference, value, "ProjectReference");
            }
        }

        private string _manufacturer;
        public string Manufacturer
        {
            get
            {
                return _manufacturer;
            }
            set
            {
                SetValue(ref _manufacturer, value, "Manufacturer");
            }
        }

        private string _projectCategory;
        public string ProjectCategory
        {
            get
            {
                return _projectCategory;
            }
            set
            {
                SetValue(ref _projectCategory, value, "ProjectCategory");
            }
        }

        private string _description;
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                SetValue(ref _description, value, "Description");
            }
        }

        private string _responsible;
        public string Responsible
        {
            get
            {
                return _responsible;
            }
            set
            {
                SetValue(ref _responsible, value, "Responsible");
            }
        }

        private string _status;
        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                SetValue(ref _status, value, "Status");
                // Setting Status also sets Completed, which is true only for the exact text
                // "Completed", so the flag and the loaded project follow the status text.
                Completed = value == "Completed";
            }
        }

        private bool _completed;
        public bool Completed
        {
            get
            {
                return _completed;
            }
            set
            {
                SetValue(ref _completed, value, "Completed");
                // Completion is forwarded to the loaded project; when none is loaded, it lives
                // only in the snapshot.
                if (_realLightProject != null)
                {
                    _realLightProject.Completed = value;
                }
                // Both Completed and Status are announced here, in addition to whatever SetValue
                // raised.
                OnPropertyChanged("Completed");
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// CompletedDate and NumberOfCalculations are plain properties that raise no change
        /// notifications.
        /// </summary>
        public string CompletedDate { get; set; }

        private string _createdDate;
        public string CreatedDate
        {
            get
            {
                return _createdDate;
            }
            set
            {
                SetValue(ref _createdDate, value, "CreatedDate");
            }
        }

        public int NumberOfCalculations { get; set; }

        private string _department;
        public string Department
        {
            get
            {
                return _department;
            }
            set
            {
                SetValue(ref _department, value, "Department");
            }
        }

        public ILightProject RealLightProject
        {
            get
            {
                if (_realLightProject == null)
                {
                    try
                    {
                        // The project is found by OID, wrapped, and its fields copied into the
                        // snapshot. A failure is logged and null is returned, so the next read
                        // tries again.
                        var proj = new ProjectServices().FindProject(_lightProjectOID);
                        _realLightProject = new LightProjectEntity(proj);
                        _lightProjectOID = proj.OID;
                        AssignProperties();
                    }
                    catch(Exception e)
                    {
                        log.Error(typeof(LightProjectProxyEntity), "Failed to set Light Project according to Project details.", e);
                    }
                }
                return _realLightProject;
            }
            set
            {
                // Assigning a project re-keys the proxy to its OID and refreshes the snapshot. The
                // value must be a LightProjectEntity, or the cast throws.
                _realLightProject = (LightProjectEntity)value;
                _lightProjectOID = value.OID;
                AssignProperties();
            }
        }

        public Guid LightProjectID
        {
            get
            {
                return _lightProjectOID;
            }
            set
            {
                // Changing the ID does not drop a loaded project; Reload is needed for the next
                // read to load by the new OID.
                _lightProjectOID = value;
            }
        }

        public void RefreshDataBase()
        {
			// Reading RealLightProject may load the project first. Without a project nothing is
			// refreshed, but the log entry is still written.
			ProjectEntity project = RealLightProject != null ? (ProjectEntity)RealLightProject.Project : null;
            if (project != null)
            {
                // Avoid use of cached Scopes and Disciplines
                Utility.ResetModels();

                // The scope is reloaded from the database and then pushed into the wrapper, whose
                // internal setter also assigns it back to the project.
                project.InitScope(true);
                ((LightProjectEntity)RealLightProject).Scope = ((ProjectEntity)RealLightProject.Project).Scope;
            }

            log.Info(typeof(LightProjectProxyEntity), ToLog() + ". Contents updated from database.");
        }

        public void Reload()
        {
            // Only the loaded project is dropped; the snapshot keeps its old values until
            // RealLightProject is read again.
            _realLightProject = null;
        }

        [NotMapped]
        private ILogger log = new Logger();

        public string ToLog()
        {
            return "LightProjectEntity: ProjectName=" + ProjectName
             + ", ProjectReference=" + ProjectReference
             + ", ProjectCategory=" + ProjectCategory
             + ", " + string.Format("NumberOfCalculations={0}, ", NumberOfCalculations)
             + string.Format("Completed={0}, ", Completed)
             + "CompletedDate=" + CompletedDate
             + ", CreatedDate=" + CreatedDate
             + ", Responsible=" + Responsible
             + ", Department=" + Department
             + ", Manufacturer=" + Manufacturer
             + ", Status=" + Status
             + ", Description=" + Description;
        }

        public string ToShortLog()
        {
            return "LightProjectEntity: ProjectName=" + ProjectName
                + ", Responsible=" + Responsible
                + ", Status=" + Status;
        }

        /// <summary>
        /// Status is assigned after Completed, and its setter sets Completed again from the text,
        /// so the final flag follows the Status text.
        /// </summary>
        private void AssignProperties()
        {
            if (_realLightProject != null)
            {
                ProjectName = _realLightProject.ProjectName;
                ProjectReference = _realLightProject.ProjectReference;
                ProjectCategory = _realLightProject.ProjectCategory;
                NumberOfCalculations = _realLightProject.NumberOfCalculations;
                Completed = _realLightProject.Completed;
                CompletedDate = _realLightProject.CompletedDate;
                CreatedDate = _realLightProject.CreatedDate;
                Responsible = _realLightProject.Responsible;
                Department = _realLightProject.Department;
                Manufacturer = _realLightProject.Manufacturer;
                Status = _realLightProject.Status;
                Description = _realLightProject.Description;
            }
        }
    }
}
