/*
 * Scriptable choice of whether an rpm ratio refers to the ingoing or the outgoing side.
 */
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    [ScriptableType(true)]
    public enum RpmRatioReferenceType
    {
        Ingoing,
        Outgoing
    }
}
