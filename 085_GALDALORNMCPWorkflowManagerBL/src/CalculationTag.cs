/*
 * Pairs a calculation manager with an initially empty list of untyped objects; the constructor
 * stores the manager as given, without a null check.
 */
using System.Collections.Generic;
using GALDALOR.NMCP.WorkflowManager.BL.Interface;

namespace GALDALOR.NMCP.WorkflowManager.BL
{
    public class CalculationTag : ICalculationTag
    {
        public List<object> CalculationList { get; set; }
        public ICalculationManager CurrentCalculationManager { get; set; }

        public CalculationTag(ICalculationManager cm)
        {
            CalculationList = new List<object>();
            CurrentCalculationManager = cm;
        }
    }
}
