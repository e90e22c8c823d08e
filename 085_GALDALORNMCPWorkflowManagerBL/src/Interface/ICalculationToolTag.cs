using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.BL.Interface
{
    /// <summary>
    /// An activated calculation as its tool holds it, which can save its current state to a file.
    /// </summary>
    public interface ICalculationToolTag
    {
        ICalculation Calculation { get; }

        void Save(string filePath);
    }
}
