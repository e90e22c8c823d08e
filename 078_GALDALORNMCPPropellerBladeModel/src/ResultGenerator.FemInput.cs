/*
 * Writes parts of a propeller blade strength report into WPF FlowDocuments, using values read from
 * the shared _model. Three methods each append a titled table of FEM stresses and required safety
 * factors per blade section to a document the caller passes in. One method fills
 * _output.InputDataDoc with one row per input property. The warning methods write override-default
 * warnings and out-of-range errors into _output.WarningDoc. Every method appends and returns
 * nothing, so calling one twice on the same document writes its block twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Documents;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
  public partial class ResultGenerator
  {
    #region Private Members

    #region Initialize Result Generator

    /// <summary>
    /// Appends a blank line, a title and a seven-column table with these columns: label, symbol,
    /// root section, sections 1 to 3, and unit. The rows are a header, relative radius, maximum
    /// thickness, stress amplitude, mean stress and required safety factor. Every row passes the
    /// same value, _model.ColumnOfUnitFemHighCycle + 1, as the last argument of AddTableRow, so all
    /// rows of this table share it.
    /// </summary>
    private void GenerateFemHighCycleFatigueInput(FlowDocument doc)
    {
      // The header cell for the root column is built from "r" with the subscript "root", while the
      // other section headers are plain "Sec. n" text.
      const string strResultTable = "High cycle fatigue using stresses from FEM and CFD",
                                strSectionTitle = "Sections", strSectionSymbol = "r", strSectionSymbolSub = "root",
                                strSec1Text = "Sec. 1", strSec2Text = "Sec. 2", strSec3Text = "Sec. 3",
                                strRelRadiusTitle = "Relative radius", strRelRadiusSymbol = "t/R", strRelRadiusSymbolSub = "",
                                strMaxThicknessTitle = "Maximum profile thickness", strMaxThicknessSymbol = "t", strMaxThicknessSymbolSub = "r",
                                strStressAmplitudeTitle = "Stress amplitude", strStressAmplitudeSymbol = "σ", strStressAmplitudeSymbolSub = @"A",
                                strMeanStrTitle = "Mean stress", strMeanStrSymbol = "σ", strMeanStrSymbolSub = "M",
                                strRequiredSafetyFactorTitle = "Required safety factor", strReqSafetyFactorSymbol = "S", strReqSafetyFactorSymbolSub = "req";

      // Result output
      FlowDocumentReport.WriteText(doc, string.Empty);
      FlowDocumentReport.WriteText(doc, strResultTable);
      // The table goes into doc.Blocks before its columns and rows exist; because the document
      // holds a reference to it, rows added afterwards still show up in the report.
      var table1 = new Table();
      doc.Blocks.Add(table1);
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      // Exactly one row group is created, and this happens before any AddTableRow call on the
      // table.
      table1.RowGroups.Add(new TableRowGroup());
      // GridLength(double) widths are device-independent pixels, so this table is 220 + 40 + 4 ×
      // 78 + 55 = 627 wide in total.
      table1.Columns[0].Width = new GridLength(220);
      table1.Columns[1].Width = new GridLength(40);
      table1.Columns[2].Width = new GridLength(78);
      table1.Columns[3].Width = new GridLength(78);
      table1.Columns[4].Width = new GridLength(78);
      table1.Columns[5].Width = new GridLength(78);
      table1.Columns[6].Width = new GridLength(55);

      // column header
      FlowDocumentReport.AddTableRow(table1, new[] {
        new Paragraph(new Run(strSectionTitle)),
        new Paragraph(new Run(string.Empty)),
        FlowDocumentReport.AddTypographySymbol(strSectionSymbol, strSectionSymbolSub, FontVariants.Subscript),
        new Paragraph(new Run(strSec1Text)),
        new Paragraph(new Run(strSec2Text)),
        new Paragraph(new Run(strSec3Text)),
        new Paragraph(new Run(string.Empty)) }, _model.ColumnOfUnitFemHighCycle + 1);

      // table content
      FlowDocumentReport.AddTableRow(table1, new[] {
        new Paragraph(new Run(strRelRadiusTitle)),
        FlowDocumentReport.AddTypographySymbol(strRelRadiusSymbol, strRelRadiusSymbolSub, FontVariants.Subscript),
        new Paragraph(new Run(_model.RalativeRootRadius.ToString("F2"))),
        new Paragraph(new Run(_model.RrationSec1FemHighCycle.ToString("F2"))),
        new Paragraph(new Run(_model.RrationSec2FemHighCycle.ToString("F2"))),
        new Paragraph(new Run(_model.RrationSec3FemHighCycle.ToString("F2"))),
        new Paragraph(new Run("-")) }, _model.ColumnOfUnitFemHighCycle + 1);

      // "F1" rounds to one decimal; for example, a thickness of 123.456 is printed as "123.5",
      // followed by the unit cell "mm".
      FlowDocumentReport.AddTableRow(table1, new[] {
        new Paragraph(new Run(strMaxThicknessTitle)),
        FlowDocumentReport.AddTypographySymbol(strMaxThicknessSymbol, strMaxThicknessSymbolSub, FontVariants.Subscript),
        new Paragraph(new Run(_model.TRoot.ToString("F1"))),
        new Paragraph(new Run(_model.T1FemHighCycle.ToString("F1"))),
        new Paragraph(new Run(_model.T2FemHighCycle.ToString("F1"))),
        new Paragraph(new Run(_model.T3FemHighCycle.ToString("F1"))),
        new Paragraph(new Run("mm")) }, _model.ColumnOfUnitFemHighCycle + 1);

      // The root column reads StressAmplitudeRootSection, while sections 1 to 3 read
      // StressAmplitudeSec1 to Sec3; the mean stress row below follows the same pattern.
      FlowDocumentReport.AddTableRow(table1, new[] {
        new Paragraph(new Run(strStressAmplitudeTitle)),
        FlowDocumentReport.AddTypographySymbol(strStressAmplitudeSymbol, strStressAmplitudeSymbolSub, FontVariants.Subscript),
        new Paragraph(new Run(_model.StressAmplitudeRootSection.ToString("F1"))),
        new Paragraph(new Run(_model.StressAmplitudeSec1.ToString("F1"))),
        new Paragraph(new Run(_model.StressAmplitudeSec2.ToString("F1"))),
        new Paragraph(new Run(_model.StressAmplitudeSec3.ToString("F1"))),
        new Paragraph(new Run("N/mm^2")) }, _model.ColumnOfUnitFemHighCycle + 1);

      FlowDocumentReport.AddTableRow(table1, new[] {
        new Paragraph(new Run(strMeanStrTitle)),
        FlowDocumentReport.AddTypographySymbol(strMeanStrSymbol, strMeanStrSymbolSub, FontVariants.Subscript),
        new Paragraph(new Run(_model.MeanStressRootSection.ToString("F1"))),
        new Paragraph(new Run(_model.MeanStressSec1.ToString("F1"))),
        new Paragraph(new Run(_model.MeanStressSec2.ToString("F1"))),
        new Paragraph(new Run(_model.MeanStressSec3.ToString("F1"))),
        new Paragraph(new Run("N/mm^2")) }, _model.ColumnOfUnitFemHighCycle + 1);

      // Safety factors use "F2", so 1.5 is printed as "1.50"; the unit cell is "-" because the
      // value has no dimension.
      FlowDocumentReport.AddTableRow(table1, new[] {
        new Paragraph(new Run(strRequiredSafetyFactorTitle)),
        FlowDocumentReport.AddTypographySymbol(strReqSafetyFactorSymbol, strReqSafetyFactorSymbolSub, FontVariants.Subscript),
        new Paragraph(new Run(_model.RequiredSafetyFactorFemHighCycleRootSection.ToString("F2"))),
        new Paragraph(new Run(_model.RequiredSafetyFactorFemHighCycleSec1.ToString("F2"))),
        new Paragraph(new Run(_model.RequiredSafetyFactorFemHighCycleSec2.ToString("F2"))),
        new Paragraph(new Run(_model.RequiredSafetyFactorFemHighCycleSec3.ToString("F2"))),
        new Paragraph(new Run("-")) }, _model.ColumnOfUnitFemHighCycle + 1);
    }

    /// <summary>
    /// This is the low-cycle counterpart of the high-cycle table but has no root column, so it has
    /// six columns: label, symbol, sections 1 to 3, and unit. Its rows pass
    /// _model.ColumnOfUnitFemLowCycle + 1 instead of the high-cycle value.
    /// </summary>
    private void GenerateFemLowCycleFatigueInput(FlowDocument doc)
    {
      // Unlike the high-cycle method, there is no root-section symbol constant, because the header
      // row has no root cell.
      const string strResultTable = "Low cycle fatigue using stresses from FEM and CFD",
                                strSectionTitle = "Section",
                                strSec1Text = "Sec. 1", strSec2Text = "Sec. 2", strSec3Text = "Sec. 3",
                                strRelRadiusTitle = "Relative radius", strRelRadiusSymbol = "t/R", strRelRadiusSymbolSub = "",
                                strMaxThicknessTitle = "Maximum profile thickness", strMaxThicknessSymbol = "t", strMaxThicknessSymbolSub = "r",
                                strMaxStressTitle = "Peak stress", strMaxStressSymbol = "σ", strMaxStressSymbolSub = "Max",
                                strRequiredSafetyFactorTitle = "Required safety factor", strReqSafetyFactorSymbol = "S", strReqSafetyFactorSymbolSub = "req";

      // Result output
      FlowDocumentReport.WriteText(doc, string.Empty);
      FlowDocumentReport.WriteText(doc, strResultTable);
      var table1 = new Table();
      doc.Blocks.Add(table1);
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.RowGroups.Add(new TableRowGroup());
      // All six columns get a width here, for a total of 220 + 40 + 4 × 78 = 572; the unit column
      // is 78 wide, not 55 as in the seven-column tables.
      table1.Columns[0].Width = new GridLength(220);
      table1.Columns[1].Width = new GridLength(40);
      table1.Columns[2].Width = new GridLength(78);
      table1.Columns[3].Width = new GridLength(78);
      table1.Columns[4].Width = new GridLength(78);
      table1.Columns[5].Width = new GridLength(78);

      // column header
      FlowDocumentReport.AddTableRow(table1, new[] {
        new Paragraph(new Run(strSectionTitle)),
        new Paragraph(new Run(string.Empty)),
        new Paragraph(new Run(strSec1Text)),
        new Paragraph(new Run(strSec2Text)),
        new Paragraph(new Run(strSec3Text)),
        new Paragraph(new Run(string.Empty)) }, _model.ColumnOfUnitFemLowCycle + 1);

      // table content
      FlowDocumentReport.AddTableRow(table1, new[] {
        new Paragraph(new Run(strRelRadiusTitle)),
        FlowDocumentReport.AddTypographySymbol(strRelRadiusSymbol, strRelRadiusSymbolSub, FontVariants.Subscript),
        new Paragraph(new Run(_model.RrationSec1FemLowCycle.ToString("F2"))),
        new Paragraph(new Run(_model.RrationSec2FemLowCycle.ToString("F2"))),
        new Paragraph(new Run(_model.RrationSec3FemLowCycle.ToString("F2"))),
        new Paragraph(new Run("-")) }, _model.ColumnOfUnitFemLowCycle + 1);

      // The thickness values come from the LowCycle-specific properties T1 to T3, not from the
      // high-cycle T1FemHighCycle to T3FemHighCycle or TRoot.
      FlowDocumentReport.AddTableRow(table1, new[] {
        new Paragraph(new Run(strMaxThicknessTitle)),
        FlowDocumentReport.AddTypographySymbol(strMaxThicknessSymbol, strMaxThicknessSymbolSub, FontVariants.Subscript),
        new Paragraph(new Run(_model.T1FemLowCycle.ToString("F1"))),
        new Paragraph(new Run(_model.T2FemLowCycle.ToString("F1"))),
        new Paragraph(new Run(_model.T3FemLowCycle.ToString("F1"))),
        new Paragraph(new Run("mm")) }, _model.ColumnOfUnitFemLowCycle + 1);

      // This row shows the peak stress per section (σ with subscript "Max") in place of the
      // amplitude and mean stress rows of the high-cycle table.
      FlowDocumentReport.AddTableRow(table1, new[] {
        new Paragraph(new Run(strMaxStressTitle)),
        FlowDocumentReport.AddTypographySymbol(strMaxStressSymbol, strMaxStressSymbolSub, FontVariants.Subscript),
        new Paragraph(new Run(_model.PeakStressSec1.ToString("F1"))),
        new Paragraph(new Run(_model.PeakStressSec2.ToString("F1"))),
        new Paragraph(new Run(_model.PeakStressSec3.ToString("F1"))),
        new Paragraph(new Run("N/mm^2")) }, _model.ColumnOfUnitFemLowCycle + 1);

      FlowDocumentReport.AddTableRow(table1, new[] {
        new Paragraph(new Run(strRequiredSafetyFactorTitle)),
        FlowDocumentReport.AddTypographySymbol(strReqSafetyFactorSymbol, strReqSafetyFactorSymbolSub, FontVariants.Subscript),
        new Paragraph(new Run(_model.RequiredSafetyFactorFemLowCycleSec1.ToString("F2"))),
        new Paragraph(new Run(_model.RequiredSafetyFactorFemLowCycleSec2.ToString("F2"))),
        new Paragraph(new Run(_model.RequiredSafetyFactorFemLowCycleSec3.ToString("F2"))),
        new Paragraph(new Run("-")) }, _model.ColumnOfUnitFemLowCycle + 1);
    }

    /// <summary>
    /// Builds the FEM stress table for the pre-2021 rule, with columns for root, 60% R, 80% R and
    /// 90% R. Each value cell shows "-" whenever the matching IsFEMRootInput, IsFEM60Input,
    /// IsFEM80Input or IsFEM90Input flag is false. For example, with only IsFEM80Input true, every
    /// row prints a number only in the 80% R column. These rows use the AddTableRow overload that
    /// takes the cells as separate arguments, with no column value.
    /// </summary>
    private void GenerateFemInputRuleVersionBefore2021(FlowDocument doc)
    {
      // The 60%, 80% and 90% R labels are fixed text, whereas the root header is built inline from
      // "r" and "root".
      const string strInputTitle = "Stress from FEM",
                            str06RColumn = "60% R", str08RColumn = "80% R", str09RColumn = "90% R",
                            strMaxStrTitle = "Stress, maximum load", strMaxStrSymbol = "σ", strMaxStrSymbolSub = "max",
                            strMinStrTitle = "Stress, minimum load", strMinStrSymbol = "σ", strMinStrSymbolSub = "min",
                            strSreqTitle = "Required safety factor", strSreqSymbol = "S", strSreqSymbolSub = "req";

      FlowDocumentReport.WriteText(doc, string.Empty);
      FlowDocumentReport.WriteText(doc, strInputTitle);
      var table1 = new Table();
      doc.Blocks.Add(table1);
      // Seven columns are created and sized as in the high-cycle table (627 in total), but the
      // header row below fills only six cells, so the unit column has no header.
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.RowGroups.Add(new TableRowGroup());
      table1.Columns[0].Width = new GridLength(220);
      table1.Columns[1].Width = new GridLength(40);
      table1.Columns[2].Width = new GridLength(78);
      table1.Columns[3].Width = new GridLength(78);
      table1.Columns[4].Width = new GridLength(78);
      table1.Columns[5].Width = new GridLength(78);
      table1.Columns[6].Width = new GridLength(55);

      // column header
      FlowDocumentReport.AddTableRow(table1,
        new Paragraph(new Run(string.Empty)),
        new Paragraph(new Run(string.Empty)),
        FlowDocumentReport.AddTypographySymbol("r", "root", FontVariants.Subscript),
        new Paragraph(new Run(str06RColumn)),
        new Paragraph(new Run(str08RColumn)),
        new Paragraph(new Run(str09RColumn)));

      // table content
      FlowDocumentReport.AddTableRow(table1,
        new Paragraph(new Run(strMaxStrTitle)),
        FlowDocumentReport.AddTypographySymbol(strMaxStrSymbol, strMaxStrSymbolSub, FontVariants.Subscript),
        new Paragraph(new Run(_model.IsFEMRootInput ? _model.FEMMaxStrRoot.ToString("F1") : "-")),
        new Paragraph(new Run(_model.IsFEM60Input ? _model.FEMMaxStr60.ToString("F1") : "-")),
        new Paragraph(new Run(_model.IsFEM80Input ? _model.FEMMaxStr80.ToString("F1") : "-")),
        new Paragraph(new Run(_model.IsFEM90Input ? _model.FEMMaxStr90.ToString("F1") : "-")),
        new Paragraph(new Run("N/mm^2")));

      FlowDocumentReport.AddTableRow(table1,
        new Paragraph(new Run(strMinStrTitle)),
        FlowDocumentReport.AddTypographySymbol(strMinStrSymbol, strMinStrSymbolSub, FontVariants.Subscript),
        new Paragraph(new Run(_model.IsFEMRootInput ? _model.FEMMinStrRoot.ToString("F1") : "-")),
        new Paragraph(new Run(_model.IsFEM60Input ? _model.FEMMinStr60.ToString("F1") : "-")),
        new Paragraph(new Run(_model.IsFEM80Input ? _model.FEMMinStr80.ToString("F1") : "-")),
        new Paragraph(new Run(_model.IsFEM90Input ? _model.FEMMinStr90.ToString("F1") : "-")),
        new Paragraph(new Run("N/mm^2")));

      // This row passes six cells and no unit cell, so the seventh column stays empty here; safety
      // factors are formatted with "F2", while the stresses use "F1".
      FlowDocumentReport.AddTableRow(table1,
        new Paragraph(new Run(strSreqTitle)),
        FlowDocumentReport.AddTypographySymbol(strSreqSymbol, strSreqSymbolSub, FontVariants.Subscript),
        new Paragraph(new Run(_model.IsFEMRootInput ? _model.FEMSreqRoot.ToString("F2") : "-")),
        new Paragraph(new Run(_model.IsFEM60Input ? _model.FEMSreq60.ToString("F2") : "-")),
        new Paragraph(new Run(_model.IsFEM80Input ? _model.FEMSreq80.ToString("F2") : "-")),
        new Paragraph(new Run(_model.IsFEM90Input ? _model.FEMSreq90.ToString("F2") : "-")));
    }

    #endregion Initialize Result Generator

    /// <summary>
    /// Writes the "Input data" heading and a four-column table into _output.InputDataDoc, adding
    /// one row per model property in the order of the calls. Each call gives GetString the property
    /// twice: once as a lambda and once as its current value. GetString's result is then passed to
    /// AddTableRow.
    /// </summary>
    private void GenerateInputDataResultTunnelThrust()
    {
      const string strInputData = "Input data";

      FlowDocument doc = _output.InputDataDoc;
      FlowDocumentReport.WriteText(doc, strInputData, noLineAfter: true);

      var table1 = new Table();
      doc.Blocks.Add(table1);
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.Columns.Add(new TableColumn());
      table1.RowGroups.Add(new TableRowGroup());
      // The column widths add up to 341 + 62 + 155 + 62 = 620.
      table1.Columns[0].Width = new GridLength(341);
      table1.Columns[1].Width = new GridLength(62);
      table1.Columns[2].Width = new GridLength(155);
      table1.Columns[3].Width = new GridLength(62);

      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.InputType, _model.InputType));
      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.ThrusterType, _model.ThrusterType));
      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.MaterialProperty, _model.MaterialProperty));
      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.PropellerDiameter, _model.PropellerDiameter));
      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.NumberOfBlades, _model.NumberOfBlades));
      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.MaximumContinousPower, _model.MaximumContinousPower));
      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.PropellerSpeed, _model.PropellerSpeed));
      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.RalativeRootRadius, _model.RalativeRootRadius));
      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.ExpandedChordLengthAtRoot, _model.ExpandedChordLengthAtRoot));
      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.ExpandedChordLengthAt06R, _model.ExpandedChordLengthAt06R));
      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.PitchAtRoot, _model.PitchAtRoot));
      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.PitchAt70R, _model.PitchAt70R));
      // PitchAt85R is the only row given an explicit format: "F0" rounds to a whole number, so
      // 2345.67 is printed as "2346". The other rows use whatever GetString does when no format is
      // passed.
      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.PitchAt85R, _model.PitchAt85R, "F0"));
      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.ProfileThicknessAtRoot, _model.ProfileThicknessAtRoot));
      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.ProifleThicknessAt06R, _model.ProifleThicknessAt06R));
      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.EquivalentFilletRadius, _model.EquivalentFilletRadius));
      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.MeanPropellerThrustAtMcr, _model.MeanPropellerThrustAtMcr));
      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.UltimateTensileStrength, _model.UltimateTensileStrength));
      FlowDocumentReport.AddTableRow(table1, GetString(() => _model.PropellerShaftYieldStrength, _model.PropellerShaftYieldStrength));
    }

    #region Generate OutOfRange Warnings

    /// <summary>
    /// Writes up to two blocks into _output.WarningDoc. The override-default block is written only
    /// when GetOverrideDefaultValueWarning returns a non-empty collection. The out-of-range block
    /// is written only when at least one error matches. The early return skips only the second
    /// block, so a document can hold the first block alone, the second alone, both, or nothing.
    /// </summary>
    private void GenerateOutOfRangeWarnings()
    {
      FlowDocument doc = _output.WarningDoc;

      // GetOverrideDefaultValueWarning is called once here for the count and again below for the
      // items, so both calls must give the same collection for the heading and the list to agree.
      if (_model.GetOverrideDefaultValueWarning().Count > 0)
      {
        FlowDocumentReport.AppendLine(doc);
        FlowDocumentReport.WriteText(doc, "Override Default Value Warning(s)", noLineAfter: true);
        // Cast<object>() turns the warnings into a sequence of object, the same element type used
        // for the out-of-range list passed below, and no prefix text is given.
        GenerateWarningList(doc, _model.GetOverrideDefaultValueWarning().Cast<object>(), string.Empty);
      }

      // ToList materializes the warnings once, so the count check and GenerateWarningList both
      // work on the same snapshot.
      var list = GetOutOfRangeWarnings().ToList();
      if (list.Count() == 0)
      {
        return;
      }

      FlowDocumentReport.AppendLine(doc);
      FlowDocumentReport.WriteText(doc, "Out Of Range Warning(s)", noLineAfter: true);
      // This subheading is written for every out-of-range block, whichever input produced the
      // errors.
      FlowDocumentReport.WriteText(doc, "Main Class Input - Sectional data", 16, false);
      GenerateWarningList(doc, list, string.Empty);
    }

    /// <summary>
    /// Collects the entries of _model.GetErrors() whose Value contains "out of range" and converts
    /// each one with TypographySymbol into a Paragraph, keeping the order of GetErrors. It returns
    /// an empty list when nothing matches, which makes the caller return early.
    /// </summary>
    private IEnumerable<Paragraph> GetOutOfRangeWarnings()
    {
      IList<Paragraph> list = new List<Paragraph>();

      // The match is a substring test on the error Value, so any error whose text does not include
      // "out of range" is left out of this list.
      foreach (var error in _model.GetErrors().Where(e => e.Value.Contains("out of range")))
      {
        list.Add(TypographySymbol(error));
      }
      return list;
    }

    #endregion Generate OutOfRange Warnings

    #endregion Private Members
  }
}
