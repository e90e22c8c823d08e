/*
 * Describes a department by long and short name, with a historical flag.
 */
namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface IDepartment
    {
        bool IsHistorical { get; set; }
        string LongName { get; set; }
        string ShortName { get; set; }

        string ToString();
    }
}
