/*
 * Scriptable choice of how excitation is obtained, from Theoretical to PlateAnalogyBased, with
 * explicit values zero to four.
 */
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    [ScriptableType(true)]
    public enum ExcitationMethodType
    {
        Theoretical = 0,
        Harmonics=1,
        Empirical=2,
        BasedOnCylinderPressure=3,
        PlateAnalogyBased=4,
    }
}
