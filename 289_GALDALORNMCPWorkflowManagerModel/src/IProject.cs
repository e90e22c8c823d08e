/*
 * A project with folder, yard and project number fields, a historic flag and dates.
 */
using System;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface IProject
    {
        string Folder { get; set; }
        string FolderDescription { get; set; }
        bool IsHistoric { get; set; }
        string CreatedDate { get; }
        string CompletedDate { get; set; }
        Guid OID { get; }
        string ProjectNumber { get; set; }
        string YardName { get; set; }
        string YardNumber { get; set; }
        string ToString();
    }

    /// <summary>
    /// Has two values, Completed or Ongoing; IProject itself has no status property, only
    /// CompletedDate.
    /// </summary>
    public enum ProjectStatus
    {
        Completed,
        Ongoing
    }
}
