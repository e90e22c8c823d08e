using System;
using System.Linq;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    /// <summary>
    /// Moves a calculation task between two stored tree objects: detached from the one, added to the other.
    /// </summary>
    internal static class TreeObjectMoves
    {
        internal static bool MoveCalculationTo(TreeObject source, Guid calculationOid, TreeObject target)
        {
            var calculation = source.Calculations.FirstOrDefault(c => c.OID == calculationOid);
            if (calculation == null || target == null || target.Calculations.Any(c => c.OID == calculationOid))
                return false;
            source.RemoveComponent(calculationOid);
            target.AddCalculation(calculation);
            return true;
        }
    }
}
