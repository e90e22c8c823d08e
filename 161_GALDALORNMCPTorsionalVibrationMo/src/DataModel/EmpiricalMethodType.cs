/*
 * Two empirical method choices, CCS and LR, with implicit values zero and one.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    public enum EmpiricalMethodType
    {
        CCS,
        LR
    }
}
