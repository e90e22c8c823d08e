/*
 * Selects how the bolt is fastened: through the parts with a nut, or screwed into a threaded base.
 */
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PretightenedBoltConnection
{
    public enum ConnectionTypes
    {
        [ParameterDescription(DisplayName = "Nut and bolt")]
        NutAndBolt,
        [ParameterDescription(DisplayName = "Threaded in base")]
        ThreadedInBase
    }
}
