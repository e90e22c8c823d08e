/*
 * Lists tool application kinds, with Unknown as the last member.
 */
namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public enum ToolApplications
    {
        Excel, 

        Mathlab,

        Mathcad,

        Unknown
    }
}
