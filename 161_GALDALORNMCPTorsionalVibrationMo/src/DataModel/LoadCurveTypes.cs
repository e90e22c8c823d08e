/*
 * Load curve kinds with implicit values, from Propeller at zero to ReciprocatingPump at four.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    public enum LoadCurveTypes
    {
        Propeller= 0,
        Generator,
        Total,
        CentrifugalPump,
        ReciprocatingPump
    }
}
