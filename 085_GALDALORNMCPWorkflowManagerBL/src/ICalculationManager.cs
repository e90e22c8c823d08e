namespace GALDALOR.NMCP.WorkflowManager.BL
{
    /// <summary>
    /// A view that manages the calculations of the open projects.
    /// </summary>
    public interface ICalculationManager
    {
    }
}
