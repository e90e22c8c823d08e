/*
 * Declares one call returning a stiffener's EffectiveSpans from millimetre spacing.
 */
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.ShipRules.GALRETO
{
    public interface IEffectiveSpansCommands
    {
        EffectiveSpans GetEffectiveSpans(MStiffener stiffener, double spacingInMilimeters);
    }
}
