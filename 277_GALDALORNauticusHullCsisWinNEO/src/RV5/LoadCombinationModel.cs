/*
 * Abstract base for serializable load combination models. The KnownType attributes let data
 * contract serialization restore any listed derived model from a base-typed reference. The shared
 * GetLoadCombinationName builds the name of one combination from its parts.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5;

[Serializable]
[KnownType(typeof(LoadCombinationForAftMembraneTankModel))]
[KnownType(typeof(LoadCombinationForMidshipMembraneTankModel))]
[KnownType(typeof(LoadCombinationForForwardMembraneTankModel))]
[KnownType(typeof(LoadCombinationForMidshipIndependentTankModel))]
[KnownType(typeof(LoadCombinationForAftOreHoldModel))]
[KnownType(typeof(LoadCombinationForMidshipOreHoldModel))]
[KnownType(typeof(LoadCombinationForForwardOreHoldModel))]
// (FatigueLoadCombinationForMidshipOreHoldModel stands in no file and nothing builds it)
[KnownType(typeof(LoadCombinationModelForMpvHold))]
public abstract class LoadCombinationModel
{
    public string TargetPositions { get; set; }

    /// <summary>
    /// Builds prefix_name, then hog/sag, then _loadcase, with no separator between the name and the
    /// hog/sag value, which is written as its enum member name. For example, prefix 7 and name
    /// "LC3" start the result as "007_LC3". Prefixes with more than three digits keep all their
    /// digits. Only MaxAft and MaxForward append "_Aft" or "_Fwd"; every other adjustment adds no
    /// suffix.
    /// </summary>
    public string GetLoadCombinationName(string loadCombinationName, HSRLoadCaseEnum loadCase, HSRHogSagEnum hogsag,
        int namePrefixNumber, ShearForceAdjustment shearForceAdjustment)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(namePrefixNumber.ToString().PadLeft(3, '0'));
        sb.Append("_");
        sb.Append(loadCombinationName);
        sb.Append(hogsag);
        sb.Append("_");
        sb.Append(HSRLoadCase.ShortText(loadCase));

        switch (shearForceAdjustment)
        {
            case ShearForceAdjustment.MaxAft:
                sb.Append("_Aft");
                break;
            case ShearForceAdjustment.MaxForward:
                sb.Append("_Fwd");
                break;
        }

        return sb.ToString();
    }
}
