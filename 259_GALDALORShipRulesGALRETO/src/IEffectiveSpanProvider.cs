/*
 * Declares a stiffener's effective span from millimetre spacing, plus Xe_HS1 and Xe_HS2.
 */
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.ShipRules.GALRETO;

internal interface IEffectiveSpanProvider
{
    double GetEffectiveSpan(MStiffener stiffener, double spacingInMilimeters);

    double GetXe_HS1();

    double GetXe_HS2();
}
