namespace GALDALOR.NMCP.WorkflowManager.Models
{
    /// <summary>
    /// A tool of the Nauticus family, as the AddCalculation overloads of the tree nodes take it.
    /// </summary>
    public class NauticusTool
    {
    }
}
