/*
 * Declares effective bracket length lookups for an end connection's aft and forward ends.
 */
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.ShipRules.GALRETO.EffectiveSpan;

public interface IEffectiveBracketLengthCalculator
{
    double EffectiveBracketLengthAft(MEndConnection endConnection);

    double EffectiveBracketLengthFwd(MEndConnection endConnection);
}
