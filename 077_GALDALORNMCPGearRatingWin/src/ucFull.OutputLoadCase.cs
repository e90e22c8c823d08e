/*
 * Writes the report section for one load case of a gear rating into a WPF FlowDocument, as rows of
 * five-column tables: a label, a pinion value, a shared value, a wheel value and a unit.
 * OutputLoadCase drives the section by printing the load inputs and then calling
 * OutputDesignFactors and the other section writers in a fixed order, so the document reads in
 * that order. Values come from the load data in _data and from the computed results in _output,
 * with the load case number iLc counted from 1. After the last of several load cases it also
 * appends the accumulated damage sums and cumulative safety factors.
 */
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;
using System.IO;
using System.Windows;
using System.Windows.Documents;

namespace GALDALOR.NMCP.GearRating.Win {
  public partial class ucFull : TabPageBaseClass {

    /// <summary>
    /// Appends one load case to doc. iLc selects the load data here, and the called writers index
    /// results with iLc - 1, so it starts at 1. The two streams are only passed on to
    /// OutputSubSurf.
    /// </summary>
    void OutputLoadCase(FlowDocument doc, int iLc, 
      Stream pHardnessImage, Stream wHardnessImage) {

      // Load data for this case, read by every input row below.
      LoadData d = _data.GetLoadData(iLc);

      // Input parameters
      FlowDocumentReport.AppendLine(doc);
      // The input parameters share this one table; each later section starts its own through
      // AddTable.
      var table = AddTable(doc);
      // Heading row in size 14. The number shown comes from the _iLcNo field, not from iLc, and
      // the same field decides further down whether the accumulated damage block is written.
      FlowDocumentReport.AddTableRow(table, new string[] {
        $"Load case no:{_iLcNo}"
      },  14.0, true);

      // Single values such as power, speed and torque sit in the middle column, with the pinion
      // and wheel columns blank. "F2" fixes two decimals, so 1500 prints as 1500.00, using the
      // decimal separator of the current culture.
      FlowDocumentReport.AddTableRow(table, new string[] {
        "Nominal power, P",
        string.Empty, 
        d.MaxNominalRatedPower.ToString("F2"), 
        string.Empty, 
        "kW"
      });

      FlowDocumentReport.AddTableRow(table, new string[] {
        "Pinion RPM, n",
        string.Empty,
        d.NominalRatedSpeed.ToString("F2"),
        string.Empty,
        "RPM"
      });

      FlowDocumentReport.AddTableRow(table, new string[] {
        "Nominal torque at pinion, T",
        string.Empty,
        d.MaxNominalTorque.ToString("F2"),
        string.Empty,
        "Nm"
      });

      // Load cycles differ per gear, so the pinion value goes in column 2 and the wheel value in
      // column 4. "E2" prints scientific notation, so 10000000 becomes 1.00E+007.
      FlowDocumentReport.AddTableRow(table, new Paragraph[]{
        FlowDocumentReport.AddTypographySymbol("Number of load cycles, N", "L", FontVariants.Subscript),
        new Paragraph(new Run(d.PLoadCycles.ToString("E2"))),
        new Paragraph(new Run(string.Empty)),
        new Paragraph(new Run(d.WLoadCycles.ToString("E2"))),
        new Paragraph(new Run("-"))
      });

      // Each called writer appends its own rows to doc, so this order is the order of the sections
      // in the printed report.
      OutputDesignFactors(doc, iLc);
      OutputToothForces(doc, iLc);
      OutputDesignBasis(doc, iLc);

      // i runs over the two result sets 1 and 2. When ShowOneSetOfResults[0] is set or
      // BeSimplifiedWithIceClass is clear, the first branch runs on i = 1 and then breaks, so only
      // one set is printed. The loop reaches i = 2 only when ShowOneSetOfResults[0] is clear and
      // BeSimplifiedWithIceClass is set. In that case it prints each worst contact and root case
      // whose flag at index i - 1 is set.
      for (int i = 1; i <= 2; i++) {
        if (_output.ShowOneSetOfResults[0] || !_output.BeSimplifiedWithIceClass) {
          var t = AddTable(doc);
          FlowDocumentReport.AddTableRow(t, new string[] {"The results are based on:"});
          // GetKAandNLToDoc gets the pass number i, while OutputOneSetOfResults gets only the load
          // case.
          GetKAandNLToDoc(d, t, i);
          OutputOneSetOfResults(doc, iLc);
          // Between these two checks the branch always stops after its first pass: if
          // BeSimplifiedWithIceClass is clear the first break fires, and otherwise i is 1 and the
          // second one does.
          if (!_output.BeSimplifiedWithIceClass) {
            break;
          }
          if (i == 1) {
            break;
          }
        } else {
          // The flag arrays are indexed from 0, so pass i reads entry i - 1. For example, with
          // ShowWorstRootResults = {false, true} only the root case of pass 2 is printed.
          if (_output.ShowWorstContactResults[i - 1]) {
            OutputWorstContactCase(doc, iLc, i);
          }
          if (_output.ShowWorstRootResults[i - 1]) {
            OutputWorstRootCase(doc, iLc, i);
          }
        }
      }

      // The subsurface section follows the result sets whichever branch of the loop ran.
      OutputSubSurf(doc, iLc, pHardnessImage, wHardnessImage);

      // The accumulated block appears once, after the load case whose number equals the count of
      // load cases, and never when there is only one load case.
      if ((_iLcNo == _data.LoadCases && _data.LoadCases > 1)) {
        FlowDocumentReport.AppendLine(doc);
        var t = AddTable(doc);
        FlowDocumentReport.AddTableRow(t, new string[] { "Accumulated damage" }, 14.0, true);
        
        // SumD is indexed [stress kind, gear]: row 0 holds contact damage and row 1 root damage,
        // while column 0 is the pinion and column 1 the wheel. A negative sum prints as
        // Utilities.CriteriaNA instead of a number, but zero still prints as 0.00E+000.
        FlowDocumentReport.AddTableRow(t, new Paragraph[] {
          FlowDocumentReport.AddTypographySymbol("Damage sum for contact stress, load cases 1 -" + _data.LoadCases.ToString() + ", Sum DH", string.Empty, FontVariants.Normal),
          new Paragraph(new Run(_output.SumD[0, 0] >= 0 ? _output.SumD[0, 0].ToString("E2") : Utilities.CriteriaNA)),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run(_output.SumD[0, 1] >= 0 ? _output.SumD[0, 1].ToString("E2") : Utilities.CriteriaNA)),
          new Paragraph(new Run("-"))
        });

        // Sact uses the same indexing. A safety factor row is written only when at least one gear
        // has a positive value, and a zero or negative entry leaves its column blank. So Sact[0,
        // 0] = 1.35 with Sact[0, 1] = 0 gives 1.35 under the pinion and nothing under the wheel,
        // and with both at 0 no row appears.
        if (_output.Sact[0, 0] > 0 && _output.Sact[0, 1] > 0) {
          FlowDocumentReport.AddTableRow(t, new Paragraph[] {
            FlowDocumentReport.AddTypographySymbol("Safety factor for cumulative fatigue, SH", "accumulated", FontVariants.Subscript),
            new Paragraph(new Run(_output.Sact[0, 0].ToString("F2"))),
            new Paragraph(new Run(string.Empty)),
            new Paragraph(new Run(_output.Sact[0, 1].ToString("F2"))),
            new Paragraph(new Run("-"))
          });
        } else if (_output.Sact[0, 0] > 0) {
          FlowDocumentReport.AddTableRow(t, new Paragraph[] {
            FlowDocumentReport.AddTypographySymbol("Safety factor for cumulative fatigue, SH", "accumulated", FontVariants.Subscript),
            new Paragraph(new Run(_output.Sact[0, 0].ToString("F2"))),
            new Paragraph(new Run()),
            new Paragraph(new Run()),
            new Paragraph(new Run("-"))
          });
        } else if (_output.Sact[0, 1] > 0) {
          FlowDocumentReport.AddTableRow(t, new Paragraph[] {
            FlowDocumentReport.AddTypographySymbol("Safety factor for cumulative fatigue, SH", "accumulated", FontVariants.Subscript),
            new Paragraph(new Run()),
            new Paragraph(new Run()),
            new Paragraph(new Run(_output.Sact[0, 1].ToString("F2"))),
            new Paragraph(new Run("-"))
          });
        }

        // Root damage repeats the contact layout with the first index set to 1; a Run with no
        // argument gives the same empty cell as string.Empty above.
        FlowDocumentReport.AddTableRow(t, new Paragraph[] {
          FlowDocumentReport.AddTypographySymbol("Damage sum for root stress, load cases 1 - " + _data.LoadCases.ToString() + ", Sum DF", string.Empty, FontVariants.Normal),
          new Paragraph(new Run(_output.SumD[1, 0] >= 0 ? _output.SumD[1, 0].ToString("E2") : Utilities.CriteriaNA)),
          new Paragraph(new Run()),
          new Paragraph(new Run(_output.SumD[1, 1] >= 0 ? _output.SumD[1, 1].ToString("E2") : Utilities.CriteriaNA)),
          new Paragraph(new Run("-"))
        });

        // This is the same three-way choice as for contact, now made on Sact[1, 0] and Sact[1, 1].
        if (_output.Sact[1, 0] > 0 && _output.Sact[1, 1] > 0) {
          FlowDocumentReport.AddTableRow(t, new Paragraph[] {
            FlowDocumentReport.AddTypographySymbol("Safety factor for cumulative fatigue, SF", "accumulated", FontVariants.Subscript),
            new Paragraph(new Run(_output.Sact[1, 0].ToString("F2"))),
            new Paragraph(new Run()),
            new Paragraph(new Run(_output.Sact[1, 1].ToString("F2"))),
            new Paragraph(new Run("-"))
          });
        } else if (_output.Sact[1, 0] > 0) {
          FlowDocumentReport.AddTableRow(t, new Paragraph[] {
            FlowDocumentReport.AddTypographySymbol("Safety factor for cumulative fatigue, SF", "accumulated", FontVariants.Subscript),
            new Paragraph(new Run(_output.Sact[1, 0].ToString("F2"))), 
            new Paragraph(new Run()),
            new Paragraph(new Run()),
            new Paragraph(new Run("-"))
          });
        } else if (_output.Sact[1, 1] > 0) {
          FlowDocumentReport.AddTableRow(t, new Paragraph[] {
            FlowDocumentReport.AddTypographySymbol("Safety factor for cumulative fatigue, SF", "accumulated", FontVariants.Subscript),
            new Paragraph(new Run()),
            new Paragraph(new Run()),
            new Paragraph(new Run(_output.Sact[1, 1].ToString("F2"))),
            new Paragraph(new Run("-"))
          });
        }      
      }
    }

    /// <summary>
    /// Writes the design factors of load case iLc into one table started here. Which rows appear
    /// depends on the calculation type, the gear type and the standard flags in _data and _output.
    /// Computed values are read from LoadCaseResults[iLc - 1], so iLc must be at least 1.
    /// </summary>
    private void OutputDesignFactors(FlowDocument doc, int iLc) {

      LoadData d = _data.GetLoadData(iLc);

      var table = AddTable(doc);
      // A blank row acts as a spacer before the size 13 heading, and the same pattern opens each
      // subsection below.
      FlowDocumentReport.AddTableRow(table, new string[] { string.Empty });
      FlowDocumentReport.AddTableRow(table, new string[] { "Design factors"}, 13.0, true);

      // Application factors
      FlowDocumentReport.AddTableRow(table, new Paragraph[] {
        FlowDocumentReport.AddTypographySymbol("Application factor, K", "A", FontVariants.Subscript),
        new Paragraph(new Run(string.Empty)),
        new Paragraph(new Run(d.ApplicationFactor.ToString("F2"))),
        new Paragraph(new Run(string.Empty)),
        new Paragraph(new Run("-"))
      });

      // Peak overload factor
      FlowDocumentReport.AddTableRow(table, new Paragraph[] {
        FlowDocumentReport.AddTypographySymbol("Peak overload factor, K", "AP", FontVariants.Subscript),
        new Paragraph(new Run(string.Empty)),
        new Paragraph(new Run(d.PeakApplicationFactor.ToString("F2"))),
        new Paragraph(new Run(string.Empty)),
        new Paragraph(new Run("-"))
      });

      // Appl factor for ice
      if (_data.CalculationType == CalculationType.GeneralWithIceClass && d.ICEApplicationFactor > 0) {
        // The ice factor row appears only for the general calculation with ice class and only when
        // the factor is positive, so a zero value hides it.
        FlowDocumentReport.AddTableRow(table, new Paragraph[] {
          FlowDocumentReport.AddTypographySymbol("Application factor for ice, K", "AIce", FontVariants.Subscript),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run(d.ICEApplicationFactor.ToString("F2"))),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run("-"))
        });
      }

      // Load sharing factors
      if (!_output.IsISO10300) {
        // The load sharing factor is left out for ISO 10300 results.
        FlowDocumentReport.AddTableRow(table, new Paragraph[] {
          FlowDocumentReport.AddTypographySymbol("Load sharing factor, K", "γ", FontVariants.Subscript),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run(d.CommonClassNoteData.LoadSharingFactor.ToString("F2"))),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run("-"))
        });
      }

      // Dynamic factors
      FlowDocumentReport.AddTableRow(table, new Paragraph[] {
        FlowDocumentReport.AddTypographySymbol("Dynamic factor, K", "v", FontVariants.Subscript),
        new Paragraph(new Run(string.Empty)),
        new Paragraph(new Run(d.CommonClassNoteData.DynamicFactor.ToString("F2"))),
        new Paragraph(new Run(string.Empty)),
        new Paragraph(new Run("-"))
      });

      // A warning row is added when the dynamic factor came from the simple estimate but the
      // K_v_Simple result for this load case is false. It is a single cell, with the text after
      // the subscript passed as the fourth argument.
      if ((d.CommonClassNoteData.DynamicFactorEstimationMethod == EstimationMethod.Simple)
        && (!_output.LoadCaseResults[iLc - 1].K_v_Simple)) {
        FlowDocumentReport.AddTableRow(table, new Paragraph[] {
            FlowDocumentReport.AddTypographySymbol(" NOTE! This simplified value of K", "v", FontVariants.Subscript, " is not applicable because v * z1 > 300!"),
        }, 13.0, true, false);
      }

      // Face load distribution factors
      FlowDocumentReport.AddTableRow(table, new string[] { string.Empty });
      FlowDocumentReport.AddTableRow(table, new string[] { "Face load distribution factors" }, 13.0, true);

      // Cylindrical gears first show the minimum and maximum KHβ limits from the load data and
      // then a caption, so the KHβ and KFβ rows below read as the values used. Other gears get
      // those two rows with no caption.
      if (_output.IsCylGear) {
        FlowDocumentReport.AddTableRow(table, new string[] {
          "Limit values according to internal guidelines:"
        });
        FlowDocumentReport.AddTableRow(table, new Paragraph[] {
          FlowDocumentReport.AddTypographySymbol("Minimum value for contact stresses, K", "Hβ min", FontVariants.Subscript),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run(d.SimpleKHbMin.ToString("F2"))),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run("-"))
        });
        FlowDocumentReport.AddTableRow(table, new Paragraph[] {
          FlowDocumentReport.AddTypographySymbol("Maximum value for contact stresses, K", "Hβ max", FontVariants.Subscript),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run(d.SimpleKHbMax.ToString("F2"))),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run("-"))
        });

        FlowDocumentReport.AddTableRow(table, new string[] {
          "Used in calculation:"
        });
      }

      // The KHβ and KFβ rows are written for every gear type, taken straight from the load data.
      FlowDocumentReport.AddTableRow(table, new Paragraph[] {
        FlowDocumentReport.AddTypographySymbol("For contact stresses, K", "Hβ", FontVariants.Subscript),
        new Paragraph(new Run(string.Empty)),
        new Paragraph(new Run(d.KHb.ToString("F2"))),
        new Paragraph(new Run(string.Empty)),
        new Paragraph(new Run("-"))
      });

      FlowDocumentReport.AddTableRow(table, new Paragraph[] {
        FlowDocumentReport.AddTypographySymbol("For tooth root stresses, K", "Fβ", FontVariants.Subscript),
        new Paragraph(new Run(string.Empty)),
        new Paragraph(new Run(d.KFb.ToString("F2"))),
        new Paragraph(new Run(string.Empty)),
        new Paragraph(new Run("-"))
      });

      // For gears that are not cylindrical, a positive effective face width adds the rows below. A
      // width of zero or less skips all of them, including the contact ratios.
      if ((!_output.IsCylGear) && d.CommonClassNoteData.Beff > 0) {
        FlowDocumentReport.AddTableRow(table, new Paragraph[] {
          FlowDocumentReport.AddTypographySymbol("Expected active face width of b, b", "eff", FontVariants.Subscript),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run(d.CommonClassNoteData.Beff.ToString("F2"))),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run("%"))
        });

        if (!_output.IsISO10300) {
          FlowDocumentReport.AddTableRow(table, new Paragraph[] {
            FlowDocumentReport.AddTypographySymbol("Contact pattern verification factor, K", "test", FontVariants.Subscript),
            new Paragraph(new Run(string.Empty)),
            new Paragraph(new Run(d.KTest.ToString("F2"))),
            new Paragraph(new Run(string.Empty)),
            new Paragraph(new Run("-"))
          });

          // BevKFType 0 prints "Ground or hobbed", and any other value prints "Lapped".
          string FinishingMethod = d.BevKFType == 0 ? "Ground or hobbed" : "Lapped";
          FlowDocumentReport.AddTableRow(table, new Paragraph[] {
            FlowDocumentReport.AddTypographySymbol("Finishing method", string.Empty, FontVariants.Normal),
            new Paragraph(new Run(string.Empty)),
            new Paragraph(new Run(FinishingMethod)),
            new Paragraph(new Run(string.Empty)),
            new Paragraph(new Run("-"))
          });
        } else {
          // Under ISO 10300 the contact line length and both contact ratios come from the computed
          // results of this load case rather than from the load data.
          FlowDocumentReport.AddTableRow(table, new Paragraph[] {
            FlowDocumentReport.AddTypographySymbol("Length of contact line, l", "bm", FontVariants.Subscript),
            new Paragraph(new Run(string.Empty)),
            new Paragraph(new Run(_output.LoadCaseResults[iLc-1].L_bm.ToString("F2"))),
            new Paragraph(new Run(string.Empty)),
            new Paragraph(new Run("mm"))
          });

          FlowDocumentReport.AddTableRow(table, new Paragraph[] {
            FlowDocumentReport.AddTypographySymbol("Face contact ratio,ε", "vβ", FontVariants.Subscript),
            new Paragraph(new Run(string.Empty)),
            new Paragraph(new Run(_output.LoadCaseResults[iLc-1].Epsilon_Beta.ToString("F2"))),
            new Paragraph(new Run(string.Empty)),
            new Paragraph(new Run("-"))
          });

          FlowDocumentReport.AddTableRow(table, new Paragraph[] {
            FlowDocumentReport.AddTypographySymbol("Virtual contact ratio, ε", "vγ", FontVariants.Subscript),
            new Paragraph(new Run(string.Empty)),
            new Paragraph(new Run(_output.LoadCaseResults[iLc-1].Epsilon_Gamma.ToString("F2"))),
            new Paragraph(new Run(string.Empty)),
            new Paragraph(new Run("-"))
          });
        }
      }

      // Transversal load distribution factors
      FlowDocumentReport.AddTableRow(table, new string[] {string.Empty });
      FlowDocumentReport.AddTableRow(table, new string[] { "Transversal load distribution factors"}, 13.0, true);

      // A positive KHα in the load data is shown as given. Zero or negative falls back to the
      // value computed for this load case, shown under a "(computed)" label.
      if (d.KHa > 0) {
        FlowDocumentReport.AddTableRow(table, new Paragraph[] {
          FlowDocumentReport.AddTypographySymbol("For contact stresses, K", "Hα", FontVariants.Subscript),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run(d.KHa.ToString("F2"))),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run("-"))
        });
      } else {
        FlowDocumentReport.AddTableRow(table, new Paragraph[] {
          FlowDocumentReport.AddTypographySymbol("For contact stresses (computed), K", "Hα", FontVariants.Subscript),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run(_output.LoadCaseResults[iLc-1].KhAlfa.ToString("F2"))),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run("-"))
        });
      }

      // KFα uses the same fallback: KFa = 0, for example, prints KfAlfa from LoadCaseResults[iLc -
      // 1].
      if (d.KFa > 0) {
        FlowDocumentReport.AddTableRow(table, new Paragraph[] {
          FlowDocumentReport.AddTypographySymbol("For tooth root stresses, K", "Fα", FontVariants.Subscript),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run(d.KFa.ToString("F2"))),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run("-"))
        });
      } else {
        FlowDocumentReport.AddTableRow(table, new Paragraph[] {
          FlowDocumentReport.AddTypographySymbol("For tooth root stresses (computed), K", "Fα", FontVariants.Subscript),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run(_output.LoadCaseResults[iLc-1].KfAlfa.ToString("F2"))),
          new Paragraph(new Run(string.Empty)),
          new Paragraph(new Run("-"))
        });
      }

      if (!_output.IsISO10300) {
        // The hoop stress row is left out for ISO 10300 calculations, and also for the ISO 6336
        // standard when IsIsoAndObbebexClass is set. Pinion and wheel prestress go in columns 2
        // and 4.
        if (!(_data.IsIsoAndObbebexClass && _data.CalculationStandard == CalculationStandard.Iso)) {
          // The unit cell sets a superscript 2 after N/mm, and the middle column stays empty.
          FlowDocumentReport.AddTableRow(table, new Paragraph[] {
            FlowDocumentReport.AddTypographySymbol("Nominal tangential (hoop) stress, σ", "hoop", FontVariants.Subscript),
            new Paragraph(new Run(d.CommonClassNoteData.PTangShrinkfitPrestress.ToString("F2"))),
            new Paragraph(new Run(string.Empty)),
            new Paragraph(new Run(d.CommonClassNoteData.WTangShrinkfitPrestress.ToString("F2"))),
            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
          });
        }
      }
    }
  }
}
