/*
 * Builds, for one load case, the main results section of a gear rating report inside a WPF
 * FlowDocument. A four-column table lists the required safety factors next to the calculated ones
 * for contact stress, subsurface fatigue (only for some material types), tooth root stress and
 * scuffing, and marks each calculated row with a criterion symbol. Extra rows cover ice-class
 * scuffing, which appears only in load case 1, and a depth to 550HV limit that adds a note. For
 * plain ISO runs with surface hardened gears, a second table lists hardening depth criteria in
 * separate pinion and wheel blocks. All values come from the shared instance state in _data and
 * _output and from the safety factor arrays that UpdateSafetyFactors is called to refresh; every
 * row is written through the FlowDocumentReport helpers.
 */
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;
using System;
using System.Windows;
using System.Windows.Documents;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucFull : TabPageBaseClass
    {
        /// <summary>
        /// Appends the main results for load case iLc to doc. iLc is 1-based: every lookup into
        /// _output.LoadCaseResults uses iLc - 1, so iLc = 1 reads element 0. A value of 0 or one
        /// above the result count makes that indexing throw. load supplies the ice application
        /// factor and the allowed depth to 550HV limits.
        /// </summary>
        public void CreateMainResult(FlowDocument doc, LoadData load, int iLc)
        {
            Table mainResulttable = AddTable(doc);// from this point onwards the mqin data table will be built
            mainResulttable.RowGroups.Add(new TableRowGroup());

            // In the GeneralWithIceClass calculation, the first load case opens with a "Main Class
            // Results" heading and a blank row, both at size 16. Later load cases skip the
            // heading, so it appears only once above all the sections.
            if (_data.CalculationType == CalculationType.GeneralWithIceClass)
            {
                if (iLc == 1)
                {


                    FlowDocumentReport.AddTableRow(mainResulttable, new string[] { "Main Class Results" }, 16, true);
                    FlowDocumentReport.AddTableRow(mainResulttable, new string[] { string.Empty }, 16, true);
                }
            }
            // The header row sets the column layout used by every row below. Column 0 holds the
            // label, column 1 the pinion value, column 2 the "Common" value and column 3 the wheel
            // value. Required factors and single shared results therefore go in column 2.
            string strLoadcaseNo = "MAIN RESULTS (Load case no:" + iLc.ToString() + ")";
            FlowDocumentReport.AddTableRow(mainResulttable, new string[] { strLoadcaseNo, "Pinion", "Common", "Wheel" }, 14, true);
            // The call passes the same load case number and comes before any safety factor row.
            // The rows below read _safetyFactorH, _safetyFactorSubSurface and _safetyFactorF,
            // where index 0 feeds the pinion column and index 1 feeds the wheel column.
            UpdateSafetyFactors(iLc);

            // Under ISO 10300 the subscript reads "H,min", otherwise "H". The required value
            // _data.Hinp sits in the Common column and is printed with two decimals.
            FlowDocumentReport.AddTableRow(mainResulttable,
                new[]{
                    FlowDocumentReport.AddTypographySymbol("S", _output.IsISO10300 ? "H,min" : "H", FontVariants.Subscript," required, Contact stress:"),
                    new Paragraph(new Run(string.Empty)), new Paragraph(new Run(_data.Hinp.ToString("F2"))),
                    new Paragraph(new Run(string.Empty))});
            // The row passes only when both the pinion and the wheel factor meet the requirement.
            // Both sides are rounded to two decimals before the >= test, so the mark agrees with
            // the printed digits. For example, 1.196 against a required 1.20 becomes 1.20 >= 1.20
            // and passes, even though the unrounded value is lower.
            FlowDocumentReport.AddTableRow(mainResulttable,
                   new[]{
                    FlowDocumentReport.AddTypographySymbol("S", _output.IsISO10300 ? "H-B1" : "H", FontVariants.Subscript," calculated, Contact stress:"),
                    new Paragraph(new Run(_safetyFactorH[0].ToString("F2"))),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_safetyFactorH[1].ToString("F2")))},
                    FlowDocumentReport.AddCriterionSymbol(Math.Round(_safetyFactorH[0], 2) >= Math.Round(_data.Hinp, 2)
                    && Math.Round(_safetyFactorH[1], 2) >= Math.Round(_data.Hinp, 2), 0, 0, false), System.Windows.TextAlignment.Center);

            // Subsurface fatigue rows exist only in the CalculationStandard.Obbebex branch. In
            // every other standard the table goes straight from contact stress to tooth root
            // stress.
            if (_data.CalculationStandard == CalculationStandard.Obbebex)
            {
                // The subsurface fatigue rows appear when at least one gear has a material type
                // ordered before GasNitridedApprovedGrade in the enum. This relies on the enum order, so
                // reordering MaterialType changes which gears get the rows.
                if (_data.PMaterialType < MaterialType.GasNitridedApprovedGrade || _data.WMaterialType < MaterialType.GasNitridedApprovedGrade)
                {
                    // The required subsurface factor is the same _data.Hinp used for contact
                    // stress, so both required rows always show the same number.
                    FlowDocumentReport.AddTableRow(mainResulttable,
                          new[]{
                        FlowDocumentReport.AddTypographySymbol("S", "Hss", FontVariants.Subscript," required, Subsurface fatigue:"),
                        new Paragraph(new Run(string.Empty)), new Paragraph(new Run(_data.Hinp.ToString("F2"))),
                        new Paragraph(new Run(string.Empty))});
                    // The pass test works like the contact row: both gears' values in
                    // _safetyFactorSubSurface are rounded to two decimals and compared with the
                    // rounded _data.Hinp, and both must pass.
                    FlowDocumentReport.AddTableRow(mainResulttable,
                          new[]{
                        FlowDocumentReport.AddTypographySymbol("S", "Hss", FontVariants.Subscript," calculated, Subsurface fatigue:"),
                        new Paragraph(new Run(_safetyFactorSubSurface[0].ToString("F2"))),
                        new Paragraph(new Run(string.Empty)),
                        new Paragraph(new Run(_safetyFactorSubSurface[1].ToString("F2")))},
                        FlowDocumentReport.AddCriterionSymbol(Math.Round(_safetyFactorSubSurface[0], 2) >= Math.Round(_data.Hinp, 2)
                        && Math.Round(_safetyFactorSubSurface[1], 2) >= Math.Round(_data.Hinp, 2), 0, 0, false), System.Windows.TextAlignment.Center);
                }
            }


            // The tooth root requirement comes from _data.Finp. Under ISO 10300 the subscript
            // changes to "F,min", as it does for the contact rows.
            FlowDocumentReport.AddTableRow(mainResulttable,
                new[]{
                    FlowDocumentReport.AddTypographySymbol("S",_output.IsISO10300 ? "F,min" : "F", FontVariants.Subscript," required, Tooth root stresses:"),
                    new Paragraph(new Run(string.Empty)), new Paragraph(new Run(_data.Finp.ToString("F2"))),
                    new Paragraph(new Run(string.Empty))});
            // Both gears must reach the rounded _data.Finp for the tooth root mark to pass. For
            // example, a pinion at 1.55 and a wheel at 1.48 against a requirement of 1.50 fail on
            // the wheel.
            FlowDocumentReport.AddTableRow(mainResulttable,
                   new[]{
                    FlowDocumentReport.AddTypographySymbol("S", _output.IsISO10300 ? "F-B1" : "F", FontVariants.Subscript," calculated, Tooth root stresses:"),
                    new Paragraph(new Run(_safetyFactorF[0].ToString("F2"))),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_safetyFactorF[1].ToString("F2")))},
                    FlowDocumentReport.AddCriterionSymbol(Math.Round(_safetyFactorF[0], 2) >= Math.Round(_data.Finp, 2)
                    && Math.Round(_safetyFactorF[1], 2) >= Math.Round(_data.Finp, 2), 0, 0, false), System.Windows.TextAlignment.Center);

            // Scuffing has one calculated value per load case rather than one per gear. The
            // criterion compares the rounded SafetyFactorScuffingNormal of load case iLc with the
            // rounded _data.Sinp. It is built before the rows so the following block can replace
            // it.
            InlineUIContainer scuffingValueSymbol = FlowDocumentReport.AddCriterionSymbol(Math.Round(_output.LoadCaseResults[iLc - 1].SafetyFactorScuffingNormal, 2) >= Math.Round(_data.Sinp, 2));

            // In the ISO-with-OBBEBEX-class case the scuffing mark is replaced by a warning symbol,
            // so the row shows a value but never a pass or fail. The same condition below adds the
            // explanatory note, so the two checks must stay in step.
            if (_data.CalculationStandard == CalculationStandard.Iso && _data.IsIsoAndObbebexClass)
            {
                scuffingValueSymbol = FlowDocumentReport.AddExclamationMark();
            }

            // The required scuffing factor goes in the Common column like the other required
            // values.
            FlowDocumentReport.AddTableRow(mainResulttable,
               new[]{
                    FlowDocumentReport.AddTypographySymbol("S","S", FontVariants.Subscript," required, Scuffing:"),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_data.Sinp.ToString("F2"))),
                    new Paragraph(new Run(string.Empty))});
            // The calculated scuffing factor also sits in the Common column, since it is a single
            // value. It is followed by whichever symbol scuffingValueSymbol holds at this point,
            // either the criterion mark or the warning.
            FlowDocumentReport.AddTableRow(mainResulttable,
                   new[]{
                    FlowDocumentReport.AddTypographySymbol("S", "S", FontVariants.Subscript," calculated, Scuffing:"),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].SafetyFactorScuffingNormal.ToString("F2"))),
                    new Paragraph(new Run(string.Empty))},
                     scuffingValueSymbol, System.Windows.TextAlignment.Center);

            if (_data.CalculationStandard == CalculationStandard.Iso && _data.IsIsoAndObbebexClass)
            {
                Table table8A2Iso = AddTableScuffingCalculationDescriptionForISO(doc);
                InlineUIContainer scuffingValueSymbol1 = FlowDocumentReport.AddExclamationMark();
                FlowDocumentReport.AddTableRow(table8A2Iso, scuffingValueSymbol1,
                    new[] { new Paragraph(new Run(": Scuffing calculation is not required according to MELVENIX Rules Pt.4 Ch.4 Sec.2[2.1.2], only for reference!")) },
                        TextAlignment.Left, 14, true, false);

            }


            // Ice-class scuffing rows need all four conditions: DataUtility.ScuffingIsAvailableIce
            // must accept _data, the calculation type must be GeneralWithIceClass, this must be
            // load case 1, and load.ICEApplicationFactor must be positive. An application factor
            // of 0 or below hides the rows even in an ice-class run.
            if (DataUtility.ScuffingIsAvailableIce(_data) && _data.CalculationType == CalculationType.GeneralWithIceClass && iLc == 1 && load.ICEApplicationFactor > 0)
            {

                // The required row repeats _data.Sinp, so the ice value is checked against the
                // same requirement as the normal scuffing value.
                FlowDocumentReport.AddTableRow(mainResulttable,
               new[]{
                    FlowDocumentReport.AddTypographySymbol("S","S", FontVariants.Subscript," required, Scuffing:"),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_data.Sinp.ToString("F2"))),
                    new Paragraph(new Run(string.Empty))}); ;
                // SafetyFactorScuffingIceClassSimple is read directly from _output and is not
                // indexed by load case. The iLc == 1 check therefore writes it in a single section
                // only. It passes when its value rounded to two decimals reaches the rounded
                // _data.Sinp.
                FlowDocumentReport.AddTableRow(mainResulttable,
                       new[]{
                    FlowDocumentReport.AddTypographySymbol("S","S_ice", FontVariants.Subscript," calculated, Scuffing:"),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_output.SafetyFactorScuffingIceClassSimple.ToString("F2"))),
                    new Paragraph(new Run(string.Empty))},
                    FlowDocumentReport.AddCriterionSymbol(Math.Round(_output.SafetyFactorScuffingIceClassSimple, 2) >= Math.Round(_data.Sinp, 2)), System.Windows.TextAlignment.Center);
            }

            // The depth to 550HV block is driven entirely by the IsOutTheLimitDepthTo550Hv flag of
            // this load case. When the flag is false, neither the rows nor the note are written.
            if (_output.LoadCaseResults[iLc - 1].IsOutTheLimitDepthTo550Hv)
            {
                // The limits from load are shown with a leading "<" and the unit mm. The pinion
                // limit goes in column 1 and the wheel limit in column 3, with Common left empty.
                FlowDocumentReport.AddTableRow(mainResulttable,
                        new[]{
                    new Paragraph(new Run("Limit of depth to 550HV = 1/3*San")),
                    new Paragraph(new Run("<"+ Utilities.Double2String(load.AllowDepthTo550HvPinion) + " mm")),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run("<"+ Utilities.Double2String(load.AllowDepthTo550HvWheel) + " mm"))});

                // The criterion symbol here is built from a constant false. Whenever this row is
                // written it carries the failing mark, and no comparison of the depths happens at
                // this point.
                FlowDocumentReport.AddTableRow(mainResulttable,
                   new[]{
                    new Paragraph(new Run("Max. depth to 550HV")),
                    new Paragraph(new Run(Utilities.Double2String(_data.PDepthTo550HVmax) + " mm")),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(Utilities.Double2String(_data.WDepthTo550HVmax) + " mm"))},
                    FlowDocumentReport.AddCriterionSymbol(false, 0, 0, false), System.Windows.TextAlignment.Center);

                // The note is written to doc itself rather than into a table row, and AppendLine
                // follows it.
                FlowDocumentReport.WriteText(doc, "NOTE! The max. depth to 550HV is outside the limit of depth to 550HV = 1/3*San", 11, true);
                FlowDocumentReport.AppendLine(doc);
            }


            // The hardening depth table is only for plain ISO calculations that are not ISO 10300
            // and not combined with the OBBEBEX class, and only when at least one gear is surface
            // hardened by a process other than flame or induction hardening. Each gear then gets
            // its own block guarded by its own flag.
            if (!_data.IsIsoAndObbebexClass && _output.IsISO10300 == false && _data.CalculationStandard == CalculationStandard.Iso && (_output.IsIsoSurfaceHardenedMaterialNotIncludeFlameOrInductionHardened[0] || _output.IsIsoSurfaceHardenedMaterialNotIncludeFlameOrInductionHardened[1]))
            {
                // This second table opens with a line break in doc. Its header reuses the
                // four-column layout, but labels the columns Min, Common and Max, so ranges put
                // their minimum in column 1 and their maximum in column 3.
                FlowDocumentReport.AppendLine(doc);
                // Data rows in this table pass a fifth cell that carries the unit "mm" after the
                // Max column.
                Table table = AddTableISOSurfaceHardness(doc);
                string strLoadcaseNo1 = "Hardening depth criteria (Load case no:" + iLc.ToString() + ")";
                FlowDocumentReport.AddTableRow(table, new string[] { strLoadcaseNo1, "Min", "Common", "Max" }, 14, true);
                // The pinion block is keyed on index 0 of each per-gear flag and output array. The
                // wheel block further down repeats the same structure with index 1.
                if (_output.IsIsoSurfaceHardenedMaterialNotIncludeFlameOrInductionHardened[0])
                {
                    // A row of four empty strings at size 5 acts as a thin spacer before the
                    // "Pinion Criteria" heading.
                    FlowDocumentReport.AddTableRow(table, new string[] { "", "", "", "" }, 5, false);
                    FlowDocumentReport.AddTableRow(table, new string[] { "Pinion Criteria", "", "", "" }, 13, true);
                    // Carburized and nitrided are tested as an if / else if pair. A gear flagged
                    // as both gets only the carburized rows. A gear flagged as surface hardened
                    // but as neither gets only the spacer and the heading.
                    if (_output.IsIsoCarburizedAndHardenedGears[0])
                    {
                        // If neither the flank nor the fillet depth is positive, a single generic
                        // _hardnessWarning row replaces both input rows. The recommendation rows
                        // below are still written.
                        if (_data.PFlankHardeningDepth <= 0 && _data.PFilletHardeningDepth <= 0)
                        {
                            FlowDocumentReport.AddTableRow(table, new[]{
                            FlowDocumentReport.AddTypographySymbol(_hardnessWarning, "", FontVariants.Normal)}, 13, true, false);
                        }
                        else
                        {
                            // Here at least one depth is positive. Each depth is either shown with
                            // two decimals or replaced by its own warning.
                            if (_data.PFlankHardeningDepth > 0)
                            {
                                FlowDocumentReport.AddTableRow(table,
                                    new[]{
                                    FlowDocumentReport.AddTypographySymbol("HD","Flank"
                                    , FontVariants.Subscript," Flank hardening depth:"),
                                    new Paragraph(new Run(string.Empty)),
                                    new Paragraph(new Run(_data.PFlankHardeningDepth.ToString("F2"))),
                                    new Paragraph(new Run(string.Empty)), new Paragraph(new Run("mm"))
                                });
                            }
                            else
                            {
                                // The warning text is specialised by replacing "Hardening" with
                                // "Flank hardening". Replace is case-sensitive, so if
                                // _hardnessWarning has no "Hardening" the message stays generic.
                                string flankHardeningNotSatisfyMessage = _hardnessWarning.Replace("Hardening", "Flank hardening");
                                FlowDocumentReport.AddTableRow(table, new[]{
                            FlowDocumentReport.AddTypographySymbol(flankHardeningNotSatisfyMessage, "", FontVariants.Normal)}, 13, true, false);
                            }

                            // This else branch is entered only when at least one depth is
                            // positive, so a non-positive fillet depth implies a positive flank
                            // depth. The else if condition below therefore holds whenever it is
                            // reached, just like the plain else in the wheel block.
                            if (_data.PFilletHardeningDepth > 0)
                            {
                                FlowDocumentReport.AddTableRow(table, new[]{
                                FlowDocumentReport.AddTypographySymbol("HD","Fillet",
                                FontVariants.Subscript," Fillet hardening depth:"),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run(_data.PFilletHardeningDepth.ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run("mm"))});
                            }
                            else if (_data.PFlankHardeningDepth > 0)
                            {
                                string filletHardeningNotSatisfyMessage = _hardnessWarning.Replace("Hardening", "Fillet hardening");
                                FlowDocumentReport.AddTableRow(table, new[]{
                            FlowDocumentReport.AddTypographySymbol(filletHardeningNotSatisfyMessage, "", FontVariants.Normal)}, 13, true, false);
                            }

                        }
                        // The pitting recommendation from CHD_H_Opt[0] is a single value in the
                        // Common column and never gets a criterion mark.
                        FlowDocumentReport.AddTableRow(table, new[]{
                           FlowDocumentReport.AddTypographySymbol("CHD","H opt",
                           FontVariants.Subscript," recommended case depth for pitting:"),
                           new Paragraph(new Run(string.Empty)),
                           new Paragraph(new Run(_output.CHD_H_Opt[0].ToString("F2"))),
                           new Paragraph(new Run(string.Empty)),
                           new Paragraph(new Run("mm"))});
                        // The tooth root bending range gets a mark only when a fillet depth was
                        // entered. The test is inclusive and not rounded: with a minimum of 1.20
                        // and a maximum of 1.80, a depth of 1.50 passes and 1.85 fails. Without a
                        // fillet depth the same range is shown without a mark.
                        if (_data.PFilletHardeningDepth > 0)
                        {
                            FlowDocumentReport.AddTableRow(table,
                                new[]{
                                FlowDocumentReport.AddTypographySymbol("CHD","F opt",
                                FontVariants.Subscript," recommended case depth regarding tooth root bending:"),
                                new Paragraph(new Run(_output.CHD_F_Opt_Min[0].ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run(_output.CHD_F_Opt_Max[0].ToString("F2"))),
                                new Paragraph(new Run("mm"))},
                                FlowDocumentReport.AddCriterionSymbol(_output.CHD_F_Opt_Max[0] >= _data.PFilletHardeningDepth
                                && _output.CHD_F_Opt_Min[0] <= _data.PFilletHardeningDepth, 0, 0, false), System.Windows.TextAlignment.Center);
                        }
                        else
                        {
                            FlowDocumentReport.AddTableRow(table,
                                new[]{
                                FlowDocumentReport.AddTypographySymbol("CHD","F opt",
                                FontVariants.Subscript," recommended case depth regarding tooth root bending:"),
                                new Paragraph(new Run(_output.CHD_F_Opt_Min[0].ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run(_output.CHD_F_Opt_Max[0].ToString("F2"))),
                                new Paragraph(new Run("mm"))});
                        }

                        // The case-crushing recommendation appears only when the pinion SigmaH of
                        // this load case is 1400 or below. Above 1400 the row is left out
                        // entirely. When shown, the value is prefixed with "> " as a lower bound.
                        if (_output.LoadCaseResults[iLc - 1].PinionResults.SigmaH <= 1400)
                        {
                            FlowDocumentReport.AddTableRow(table,
                                new[]{
                                FlowDocumentReport.AddTypographySymbol("CHD","C",
                                FontVariants.Subscript," recommended case depth regarding case-crushing:"),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run("> "+_output.LoadCaseResults[iLc - 1].PinionResults.CHD_C.ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run("mm"))});
                        }
                        // The effective case depth range from CHD_Min and CHD_Max is checked
                        // against the flank depth, not the fillet depth. The same inclusive,
                        // unrounded range test applies, and it gets a mark only when the flank
                        // depth is positive.
                        if (_data.PFlankHardeningDepth > 0)
                        {
                            FlowDocumentReport.AddTableRow(table,
                                new[]{
                                FlowDocumentReport.AddTypographySymbol("CHD","",
                                FontVariants.Subscript," recommended effective case depth:"),
                                new Paragraph(new Run(_output.CHD_Min[0].ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run(_output.CHD_Max[0].ToString("F2"))),
                                new Paragraph(new Run("mm"))},
                                FlowDocumentReport.AddCriterionSymbol(_output.CHD_Max[0] >= _data.PFlankHardeningDepth
                                && _output.CHD_Min[0] <= _data.PFlankHardeningDepth, 0, 0, false), System.Windows.TextAlignment.Center);
                        }
                        else
                        {
                            FlowDocumentReport.AddTableRow(table,
                                new[]{
                                FlowDocumentReport.AddTypographySymbol("CHD","",
                                FontVariants.Subscript," recommended effective case depth:"),
                                new Paragraph(new Run(_output.CHD_Min[0].ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run(_output.CHD_Max[0].ToString("F2"))),
                                new Paragraph(new Run("mm"))});

                        }
                    }
                    else if (_output.IsIsoNitridedGears[0])
                    {

                        // Nitrided gears use a single nitriding depth instead of separate flank
                        // and fillet depths. A value of 0 or below shows the unmodified
                        // _hardnessWarning.
                        if (_data.PNitridingHardeningDepth > 0)
                        {
                            FlowDocumentReport.AddTableRow(table,
                        new[]{
                                FlowDocumentReport.AddTypographySymbol("HD","",
                                FontVariants.Subscript," Nitriding hardening depth:"),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run(_data.PNitridingHardeningDepth.ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run("mm"))});
                        }
                        else
                        {
                            FlowDocumentReport.AddTableRow(table, new[]{
                            FlowDocumentReport.AddTypographySymbol(_hardnessWarning, "", FontVariants.Normal)}, 13, true, false);
                        }

                        // The recommended nitriding range is written only when NHD_Max[0] is
                        // positive, so a maximum of 0 hides it. It is marked only if a nitriding
                        // depth was entered, using the inclusive test NHD_Min[0] <= depth <=
                        // NHD_Max[0].
                        if (_output.NHD_Max[0] > 0)
                        {
                            if (_data.PNitridingHardeningDepth > 0)
                            {

                                FlowDocumentReport.AddTableRow(table,
                                    new[]{
                                FlowDocumentReport.AddTypographySymbol("NHD","",
                                FontVariants.Subscript," recommended effective nitriding hardening depth:"),
                                new Paragraph(new Run(_output.NHD_Min[0].ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run(_output.NHD_Max[0].ToString("F2"))),
                                new Paragraph(new Run("mm"))},
                                FlowDocumentReport.AddCriterionSymbol(_output.NHD_Max[0] >= _data.PNitridingHardeningDepth
                                && _output.NHD_Min[0] <= _data.PNitridingHardeningDepth, 0, 0, false), System.Windows.TextAlignment.Center);

                            }
                            else
                            {
                                FlowDocumentReport.AddTableRow(table,
                                    new[]{
                                FlowDocumentReport.AddTypographySymbol("NHD","",
                                FontVariants.Subscript," recommended effective nitriding hardening depth:"),
                                new Paragraph(new Run(_output.NHD_Min[0].ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run(_output.NHD_Max[0].ToString("F2"))),
                                new Paragraph(new Run("mm"))});
                            }
                        }
                        // Unlike the carburized case-crushing row, this nitriding case-crushing
                        // row has no SigmaH guard. It appears for every nitrided pinion, with its
                        // value prefixed "> ".
                        FlowDocumentReport.AddTableRow(table,
                            new[]{
                                FlowDocumentReport.AddTypographySymbol("NHD","C",
                                FontVariants.Subscript," recommended nitriding hardening depth regarding case-crushing:"),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run("> "+_output.LoadCaseResults[iLc - 1].PinionResults.NHD_C.ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run("mm"))});
                    }
                }





                // The wheel block runs independently of the pinion block. With both flags set the
                // table holds both blocks in pinion-then-wheel order, and with only index 1 set it
                // holds just the wheel block under the header.
                if (_output.IsIsoSurfaceHardenedMaterialNotIncludeFlameOrInductionHardened[1])
                {
                    FlowDocumentReport.AddTableRow(table, new string[] { "", "", "", "" }, 5, false);
                    FlowDocumentReport.AddTableRow(table, new string[] { "Wheel Criteria", "", "", "" }, 13, true);
                    if (_output.IsIsoCarburizedAndHardenedGears[1])
                    {
                        // When both wheel depths are 0 or below, one generic warning replaces the
                        // two input rows, as for the pinion.
                        if (_data.WFlankHardeningDepth <= 0 && _data.WFilletHardeningDepth <= 0)
                        {
                            FlowDocumentReport.AddTableRow(table, new[]{
                            FlowDocumentReport.AddTypographySymbol(_hardnessWarning, "", FontVariants.Normal)}, 13, true, false);
                        }
                        else
                        {
                            if (_data.WFlankHardeningDepth > 0)
                            {
                                FlowDocumentReport.AddTableRow(table,
                                     new[]{
                                        FlowDocumentReport.AddTypographySymbol("HD","Flank",
                                        FontVariants.Subscript,"Flank hardening depth:"),
                                        new Paragraph(new Run(string.Empty)),
                                        new Paragraph(new Run(_data.WFlankHardeningDepth.ToString("F2"))),
                                        new Paragraph(new Run(string.Empty)),
                                        new Paragraph(new Run("mm"))});
                            }
                            else
                            {
                                // The flank warning text is produced by the same "Hardening"
                                // replacement used for the pinion.
                                string wheelFlankHardeningNotSatisfyMessage = _hardnessWarning.Replace("Hardening", "Flank hardening");
                                FlowDocumentReport.AddTableRow(table, new[]{
                            FlowDocumentReport.AddTypographySymbol(wheelFlankHardeningNotSatisfyMessage, "", FontVariants.Normal)}, 13, true, false);
                            }

                            // The outer else ensures at least one wheel depth is positive. The
                            // plain else here therefore only runs when the flank depth carries the
                            // value.
                            if (_data.WFilletHardeningDepth > 0)
                            {
                                FlowDocumentReport.AddTableRow(table,
                                     new[]{
                                FlowDocumentReport.AddTypographySymbol("HD","Fillet",
                                FontVariants.Subscript,"Fillet hardening depth:"),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run(_data.WFilletHardeningDepth.ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run("mm"))});
                            }
                            else
                            {
                                string wheelFilletHardeningNotSatisfyMessage = _hardnessWarning.Replace("Hardening", "Fillet hardening");
                                FlowDocumentReport.AddTableRow(table, new[]{
                            FlowDocumentReport.AddTypographySymbol(wheelFilletHardeningNotSatisfyMessage, "", FontVariants.Normal)}, 13, true, false);
                            }

                        }

                        // The wheel pitting recommendation is read from CHD_H_Opt[1] and has no
                        // criterion mark.
                        FlowDocumentReport.AddTableRow(table, new[]{
                           FlowDocumentReport.AddTypographySymbol("CHD","H opt",
                           FontVariants.Subscript," recommended case depth for pitting:"),
                           new Paragraph(new Run(string.Empty)),
                           new Paragraph(new Run(_output.CHD_H_Opt[1].ToString("F2"))),
                           new Paragraph(new Run(string.Empty)),
                           new Paragraph(new Run("mm"))});

                        // The wheel bending range is marked only when WFilletHardeningDepth is
                        // positive, using the same inclusive test on CHD_F_Opt_Min[1] and
                        // CHD_F_Opt_Max[1].
                        if (_data.WFilletHardeningDepth > 0)
                        {
                            FlowDocumentReport.AddTableRow(table,
                                new[]{
                                FlowDocumentReport.AddTypographySymbol("CHD","F opt",
                                FontVariants.Subscript," recommended case depth regarding tooth root bending:"),
                                new Paragraph(new Run(_output.CHD_F_Opt_Min[1].ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run(_output.CHD_F_Opt_Max[1].ToString("F2"))),
                                new Paragraph(new Run("mm"))},
                                FlowDocumentReport.AddCriterionSymbol(_output.CHD_F_Opt_Max[1] >= _data.WFilletHardeningDepth
                                && _output.CHD_F_Opt_Min[1] <= _data.WFilletHardeningDepth, 0, 0, false), System.Windows.TextAlignment.Center);
                        }
                        else
                        {
                            FlowDocumentReport.AddTableRow(table,
                               new[]{
                                FlowDocumentReport.AddTypographySymbol("CHD","F opt",
                                FontVariants.Subscript," recommended case depth regarding tooth root bending:"),
                                new Paragraph(new Run(_output.CHD_F_Opt_Min[1].ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run(_output.CHD_F_Opt_Max[1].ToString("F2"))),
                                new Paragraph(new Run("mm"))});
                        }
                        // The wheel case-crushing row depends on the wheel's own SigmaH. The
                        // pinion and wheel can therefore differ in whether this row appears in the
                        // same load case.
                        if (_output.LoadCaseResults[iLc - 1].WheelResults.SigmaH <= 1400)
                        {
                            FlowDocumentReport.AddTableRow(table,
                               new[]{
                                FlowDocumentReport.AddTypographySymbol("CHD","C",
                                FontVariants.Subscript," recommended case depth regarding case-crushing:"),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run("> "+_output.LoadCaseResults[iLc - 1].WheelResults.CHD_C.ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run("mm"))});
                        }

                        // The wheel effective case depth range is checked against
                        // WFlankHardeningDepth, mirroring the pinion test at index 1.
                        if (_data.WFlankHardeningDepth > 0)
                        {
                            FlowDocumentReport.AddTableRow(table,
                                new[]{
                                FlowDocumentReport.AddTypographySymbol("CHD","",
                                FontVariants.Subscript," recommended effective case depth:"),
                                new Paragraph(new Run(_output.CHD_Min[1].ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run(_output.CHD_Max[1].ToString("F2"))),
                                new Paragraph(new Run("mm"))},
                                FlowDocumentReport.AddCriterionSymbol(_output.CHD_Max[1] >= _data.WFlankHardeningDepth
                                && _output.CHD_Min[1] <= _data.WFlankHardeningDepth, 0, 0, false), System.Windows.TextAlignment.Center);
                        }
                        else
                        {
                            FlowDocumentReport.AddTableRow(table,
                                new[]{
                                FlowDocumentReport.AddTypographySymbol("CHD","",
                                FontVariants.Subscript," recommended effective case depth:"),
                                new Paragraph(new Run(_output.CHD_Min[1].ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run(_output.CHD_Max[1].ToString("F2"))),
                                new Paragraph(new Run("mm"))});
                        }
                    }
                    else if (_output.IsIsoNitridedGears[1])
                    {
                        // The wheel nitriding depth is shown when positive, otherwise the generic
                        // warning appears.
                        if (_data.WNitridingHardeningDepth > 0)
                        {
                            FlowDocumentReport.AddTableRow(table,
                                 new[]{
                                FlowDocumentReport.AddTypographySymbol("HD","",
                                FontVariants.Subscript," Nitriding hardening depth:"),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run(_data.WNitridingHardeningDepth.ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run("mm"))});
                        }
                        else
                        {
                            FlowDocumentReport.AddTableRow(table, new[]{
                            FlowDocumentReport.AddTypographySymbol(_hardnessWarning, "", FontVariants.Normal)}, 13, true, false);
                        }
                        // The recommended range appears only when NHD_Max[1] is positive, and
                        // carries a mark only when a wheel nitriding depth was entered.
                        if (_output.NHD_Max[1] > 0)
                        {

                            if (_data.WNitridingHardeningDepth > 0)
                            {
                                FlowDocumentReport.AddTableRow(table,
                                    new[]{
                                FlowDocumentReport.AddTypographySymbol("NHD","",
                                FontVariants.Subscript," recommended effective nitriding hardening depth:"),
                                new Paragraph(new Run(_output.NHD_Min[1].ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run(_output.NHD_Max[1].ToString("F2"))),
                                new Paragraph(new Run("mm"))},
                                FlowDocumentReport.AddCriterionSymbol(_output.NHD_Max[1] >= _data.WNitridingHardeningDepth
                                && _output.NHD_Min[1] <= _data.WNitridingHardeningDepth, 0, 0, false), System.Windows.TextAlignment.Center);
                            }
                            else
                            {
                                FlowDocumentReport.AddTableRow(table,
                                    new[]{
                                FlowDocumentReport.AddTypographySymbol("NHD","",
                                FontVariants.Subscript," recommended effective nitriding hardening depth:"),
                                new Paragraph(new Run(_output.NHD_Min[1].ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run(_output.NHD_Max[1].ToString("F2"))),
                                new Paragraph(new Run("mm"))});
                            }

                        }
                        // The wheel nitriding case-crushing lower bound is written for every
                        // nitrided wheel, reading NHD_C from the wheel results of this load case.
                        FlowDocumentReport.AddTableRow(table,
                            new[]{
                                FlowDocumentReport.AddTypographySymbol("NHD","C",
                                FontVariants.Subscript," recommended nitriding hardening depth regarding case-crushing:"),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run("> "+_output.LoadCaseResults[iLc - 1].WheelResults.NHD_C.ToString("F2"))),
                                new Paragraph(new Run(string.Empty)),
                                new Paragraph(new Run("mm"))});
                    }


                }
            }
        }
    }
}
