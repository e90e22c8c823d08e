/*
 * Lists the material choices, each paired with a display text through ParameterDescription. Other
 * is the one member that names no specific material, for anything outside the listed steels,
 * irons, bronzes and aluminium.
 */
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PretightenedBoltConnection
{
    public enum MaterialTypes
    {
        [ParameterDescription(DisplayName = "Steel")]
        Steel,
        [ParameterDescription(DisplayName = "Nodular Cast Iron")]
        NodularCastIron,
        [ParameterDescription(DisplayName = "Cast Iron")]
        CastIron,
        [ParameterDescription(DisplayName = "Ni-Al-Bronze")]
        NiAlBronze,
        [ParameterDescription(DisplayName = "Mn-Al-Bronze")]
        MnAlBronze,
        [ParameterDescription(DisplayName = "Mn-Bronze")]
        MnBronze,
        [ParameterDescription(DisplayName = "Aluminium")]
        Aluminium,
        [ParameterDescription(DisplayName = "Other")]
        Other
    }
}
