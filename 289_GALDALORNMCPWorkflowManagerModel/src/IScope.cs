/*
 * A tree node for a job scope in a project, with a title, information text and a read-only
 * ScopeID.
 */
namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface IScope : ITreeObject
    {
        string JobTitle { get; set; }
        string JobInformation { get; set; }
        IProject ParentProject { get; }
        string ScopeID { get; }
        string ToString();
        void RemoveMeFromJobOpenList();
    }
}
