/*
 * Scriptable engagement states of the primary and secondary sides, from zero (all engaged) to
 * three (all disengaged).
 */
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    [ScriptableType(true)]
    public enum EngageState
    {
        AllEngaged = 0,
        PrimaryDisEngaged = 1,
        SecondaryDisEngaged=2,
        AllDisengaged = 3
    }
}
