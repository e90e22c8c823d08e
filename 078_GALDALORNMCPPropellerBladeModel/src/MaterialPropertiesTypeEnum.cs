/*
 * Lists the propeller blade materials a user can choose from: four bronze grades, four stainless
 * steels and a catch-all. Each member carries a ParameterDescription attribute that gives the
 * label to show for it.
 */
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PropellerBlade.Model
{

    /// <summary>
    /// The values 0 to 8 are set explicitly, so each member keeps its number even if members are
    /// reordered. The number shown in a member's name can differ from its label, so read the label
    /// to see which composition is shown.
    /// </summary>
    public enum MaterialPropertiesTypeEnum
    {
        [ParameterDescription(DisplayName = "Mn-Bronze,CU1")]
        MnBronzeCu1=0,
        [ParameterDescription(DisplayName = "Mn-Ni-Bronze,CU2")]
        MnNiBronzeCu2 =1,
        [ParameterDescription(DisplayName = "Ni-Al-Bronze,CU3")]
        NiAlBronzeCu3 = 2,
        [ParameterDescription(DisplayName = "Mn-Al-Bronze,Cu4")]
        MnAlBronzeCu4 = 3,
        [ParameterDescription(DisplayName = "12Cr1Ni Stainless steel")]
        StainlessSteel12Cr1Ni = 4,
        [ParameterDescription(DisplayName = "13Cr4Ni Stainless steel")]
        StainlessSteel13Cr4Ni6Ni = 5,
        [ParameterDescription(DisplayName = "16Cr5Ni Stainless steel")]
        StainlessSteel16Cr5Ni = 6,
        [ParameterDescription(DisplayName = "19Cr11Ni Stainless steel")]
        StainlessSteel19Cr10Ni = 7,
        [ParameterDescription(DisplayName = "Other material")]
        OtherMaterial=8
    }
}
