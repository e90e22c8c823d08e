namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    /// <summary>
    /// A centrifugal pump driven as a power consumer. The load case screen looks for engaged pumps; the
    /// pump load curves and their solver stand in no part, so the model holds the element only.
    /// </summary>
    public class CentrifugalPump : PowerConsumerInertia
    {
    }
}
