/*
 * Names the three parts of the connection, the bolt and two compression areas, each with its
 * display text.
 */
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PretightenedBoltConnection
{
    public enum ComponentTypes
    {
        [ParameterDescription(DisplayName = "Bolt")]
        Bolt,
        [ParameterDescription(DisplayName = "Compression area 1")]
        CompressionArea1,
        [ParameterDescription(DisplayName = "Compression area 2")]
        CompressionArea2
    }
}
