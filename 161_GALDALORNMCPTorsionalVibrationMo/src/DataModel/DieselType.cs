/*
 * Diesel engine layouts, inline or vee, marked scriptable with explicit values.
 */
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    [ScriptableType(true)]
    public enum DieselType
    {
        Inline = 0,
        Vee = 1,
    }
}
