/*
 * Describes a design code as a society, chapter and version, all strings.
 */
namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface IDesignCode
    {
        string Chapter { get; set; }
        string Society { get; set; }
        string Version { get; set; }

        string ToString();
    }
}
