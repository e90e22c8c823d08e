using System.Collections.Generic;

namespace GALDALOR.NMCP.WorkflowManager.BL.Interface
{
    /// <summary>
    /// The calculations attached to a setup and the manager they belong to.
    /// </summary>
    public interface ICalculationTag
    {
        List<object> CalculationList { get; set; }
        ICalculationManager CurrentCalculationManager { get; set; }
    }
}
