/*
 * Computes a stiffener's effective shear span as its web distance less an end length at each end,
 * never below zero. Each end length is the larger of a quarter of the spacing and the end
 * connection's effective length from the injected calculator.
 */
namespace GALDALOR.ShipRules.GALRETO.EffectiveSpan;

using GALDALOR.Nauticus.Hull.CrossSection;
using System;

public class EffectiveShearSpanCalculator : IEffectiveSpanProvider
{
    private readonly IEffectiveBracketLengthCalculator endConnectionCalculator;

    public EffectiveShearSpanCalculator()
    {
        endConnectionCalculator = new EndConnectionEffectiveShearLengthCalculator();
    }

    public EffectiveShearSpanCalculator(IEffectiveBracketLengthCalculator endConnectionCalculator)
    {
        this.endConnectionCalculator = endConnectionCalculator;
    }

    public double GetEffectiveSpan(MStiffener stiffener, double spacingInMilimeters)
    {
        if (stiffener.WebDist <= 0.0)
        {
            throw new ArgumentException("stiffener.WebDist must be positive.");
        }
        // For example, a spacing of 800 gives a minimum end length of 200 at each end.
        const int expectedEndTaperLengthBySpacing = 4;

        double maxEffectiveShearLengthFwd = spacingInMilimeters / expectedEndTaperLengthBySpacing;
        double maxEffectiveShearLengthAft = spacingInMilimeters / expectedEndTaperLengthBySpacing;

        // The aft end connection is measured with the calculator's Fwd method, and the forward end
        // connection with its Aft method.
        double endConnectionShearLengthAft =
            Math.Max(endConnectionCalculator.EffectiveBracketLengthFwd(stiffener.EndConnectionAft), maxEffectiveShearLengthFwd);

        double endConnectionShearLengthFwd =
            Math.Max(endConnectionCalculator.EffectiveBracketLengthAft(stiffener.EndConnectionFwd), maxEffectiveShearLengthAft);

        // With WebDist 3000, an aft length of 350 and a forward length of 0 raised to 200, this
        // returns 3000 - 350 - 200 = 2450.
        return Math.Max(stiffener.WebDist - endConnectionShearLengthAft - endConnectionShearLengthFwd, 0.0);
    }

    /// <summary>
    /// Shear span produces no such values, so both getters return 0.
    /// </summary>
    public double GetXe_HS1()
    {
        return 0.0;
    }

    public double GetXe_HS2()
    {
        return 0.0;
    }
}
