/*
 * Scriptable choice of even or uneven firing intervals, with values zero and one.
 */
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    [ScriptableType(true)]
    public enum FiringIntervals
    {
        Even = 0,
        Uneven = 1,
    }
}
