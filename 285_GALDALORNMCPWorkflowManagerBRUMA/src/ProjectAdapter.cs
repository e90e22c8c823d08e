/*
 * Exposes a Project through IProject by forwarding each interface property to the base property.
 * The adapter is a new Project built from the source project's OID, not a wrapper holding that
 * instance. Dates are passed as strings, and CreatedDate and OID can only be read through the
 * interface.
 */
using System;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class ProjectAdapter : Project ,IProject
    {
        /// <summary>
        /// Only the OID is carried over. Any other state comes from how the base Project is built
        /// from that OID.
        /// </summary>
        public ProjectAdapter(Project project):base(project.OID)
        {
        }

        #region IProject

        string IProject.Folder
        {
            get { return Folder; }
            set { Folder = value; }
        }

        string IProject.FolderDescription
        {
            get { return FolderDescription; }
            set { FolderDescription = value; }
        }

        bool IProject.IsHistoric
        {
            get { return IsHistoric; }
            set { IsHistoric = value; }
        }

        string IProject.CreatedDate
        {
            get { return CreatedDate; }
        }

        string IProject.CompletedDate
        {
            get { return CompletedDate; }
            set { CompletedDate = value; }
        }

        Guid IProject.OID
        {
            get { return OID; }
        }

        string IProject.ProjectNumber
        {
            get { return ProjectNumber; }
            set { ProjectNumber = value; }
        }

        string IProject.YardName
        {
            get { return YardName; }
            set { YardName = value; }
        }

        string IProject.YardNumber
        {
            get { return YardNumber; }
            set { YardNumber = value; }
        }

        #endregion


    }
}
