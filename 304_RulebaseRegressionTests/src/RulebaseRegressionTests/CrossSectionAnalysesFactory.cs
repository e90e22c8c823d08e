/*
 * Turns calculation objects into cross-section analysis sets, one for each distinct XPos. In each
 * set, the calculation's concrete class picks the analysis slot, and the calculation's execution
 * parameters are copied as key/value properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.Hull.Calculations;

namespace RulebaseRegressionTests
{
  public static class CrossSectionAnalysesFactory
  {
    /// <summary>
    /// Written as an iterator, so even the null check runs only when the result is first
    /// enumerated, not at the call.
    /// </summary>
    public static IEnumerable<CrossSectionAnalyses> Build(params CalcBaseRuleServiceWithCommonProperties[] calculations)
    {
      if (calculations == null)
      {
        throw new ArgumentNullException(nameof(calculations));
      }

      // GroupBy keeps the order in which keys first appear. For example, XPos values "A", "B", "A"
      // give two sets: "A" with two calculations, then "B".
      var groupedCalculations = calculations.GroupBy(c => c.XPos);

      foreach (var group in groupedCalculations)
      {
        var crossSectionAnalyses = new CrossSectionAnalyses
        {
          PositionString = group.Key,
        };

        foreach (var calculation in group)
        {
          // A calculation of an unmapped class throws ArgumentException while the sequence is
          // being enumerated.
          var calculationType = GetCalculationType(calculation);
          // Each analysis is marked selected. If two calculations in a group map to the same type,
          // the later one overwrites the slot.
          crossSectionAnalyses.SetAnalysis(new CrossSectionAnalysis(calculationType)
          {
            IsSelected = true,
            Properties = new AnalysisProperties(calculationType)
            {
              Properties = calculation.ExecutionParameters
                .Select(c => new AnalysisProperty {Key = c.Key, Value = c.Value})
                .ToArray()
            }
          });
        }

        yield return crossSectionAnalyses;
      }
    }

    private static CrossSectionAnalysisType GetCalculationType(CalcBaseRuleService calculation)
    {
      // The checks use "is", so a subclass of a listed calculation maps the same way as its base.
      if (calculation is CalcGALRETO_Prescriptive || calculation is CalcHSLCPrescriptive || calculation is CalcRUNAVPrescriptive || calculation is CalcCSRHPrescriptive)
      {
        return CrossSectionAnalysisType.Prescriptive;
      }

      if (calculation is CalcGALRETO_Fatigue || calculation is CalcCSRHFatigue)
      {
        return CrossSectionAnalysisType.Fatigue;
      }

      if (calculation is CalcGALRETO_GlobalULS || calculation is CalcCSRHGlobalULS)
      {
        return CrossSectionAnalysisType.UltimateStrength;
      }

      if (calculation is CalcGALRETO_TrvBhd_Prescriptive)
      {
        return CrossSectionAnalysisType.TransverseBulkhead;
      }

      throw new ArgumentException("Calculation " + calculation.GetType().FullName + " is not supported.");
    }

    private static void SetAnalysis(this CrossSectionAnalyses crossSectionAnalyses, CrossSectionAnalysis analysis)
    {
      // An Undefined analysis is dropped without setting any slot.
      switch (analysis.AnalysisType)
      {
        // Any type not listed here throws ArgumentOutOfRangeException.
        case CrossSectionAnalysisType.Undefined:
          break;
        case CrossSectionAnalysisType.Prescriptive:
          crossSectionAnalyses.PrescriptiveAnalysis = analysis;
          break;
        case CrossSectionAnalysisType.UltimateStrength:
          crossSectionAnalyses.UltimateStrengthAnalysis = analysis;
          break;
        case CrossSectionAnalysisType.Fatigue:
          crossSectionAnalyses.FatigueAnalysis = analysis;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }
  }
}
