/*
 * Writes the geometry section of the gear rating report into a FlowDocument, reading inputs from
 * _data and results from _output. A header table comes first, followed, when the transverse
 * contact ratio is out of range, by warning paragraphs. Every other row goes into one second
 * table. The rows run in fixed blocks: input geometry, relief, quality, tool and cutting data,
 * optional thin rim, and calculated parameters. Each block is split between cylindrical and bevel
 * or face gears by _output.IsCylGear, with further choices by gear type and calculation standard.
 */
using System.Windows.Controls;
using System.Windows;
using _Math = System.Math;
using System;
using System.Windows.Media;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;
using System.Windows.Documents;
using System.Windows.Media.TextFormatting;
using GALDALOR.NMCP.GearRating.Model.Calculation;
using GALDALOR.NMCP.Common.Core;
using System.Reflection;

namespace GALDALOR.NMCP.GearRating.Win
{
    /// <summary>
    /// Interaction logic for ucFull.xaml
    /// </summary>
    public partial class ucFull : TabPageBaseClass
    {
        /// <summary>
        /// Writes the geometry section of the report. Input values come from _data and calculated
        /// values from _output. Data rows use five cells: label, pinion, common, wheel, unit.
        /// Arrays indexed [0] and [1] hold pinion and wheel values.
        /// </summary>
        public void OutputGeometry(FlowDocument doc)
        {
            // The document is only appended to, so this section lands after whatever earlier
            // sections wrote.
            FlowDocumentReport.AppendLine(doc);

            // This header table is kept separate so the contact ratio warnings below it fall
            // between the header and the data rows.
            var t = AddTable(doc);
            // The header has four cells, one fewer than the data rows, because it has no unit
            // column.
            var content = "Geometry data";
            FlowDocumentReport.AddTableRow(t, new[] { content, "Pinion", "Common", "Wheel" }, 14, true);

            // The contact ratio check runs before the main table, so its warnings print as text
            // between the header table and the data table. The test is strict: exactly 1.000 or
            // 2.000 raises no warning.
            if (_output.Epsilon_Alfa < 1 || _output.Epsilon_Alfa > 2)
            {
                // Example: ε_α = 2.134 fails the upper bound, so this line prints 2.134 and the
                // range line follows.
                FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("WARNING! Transverse contact ratio ε", "α", System.Windows.FontVariants.Subscript,
                    _output.Epsilon_Alfa.ToString("F3")),
                    true, false);
                FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("Outside the valid range: 1< ε",
                    "α", System.Windows.FontVariants.Subscript, "< 2 !"),
                    true, false);
                // The undercut warnings are nested in the range check. An undercut with an
                // in-range contact ratio is not reported here, only later in the calculated
                // parameters.
                if (_output.UndercutExist[0])
                {
                    FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("WARNING! Undercut exists on pinion! Unreliable value for &epsilon ε",
                        "α", System.Windows.FontVariants.Subscript, " !"),
                        true, false);
                }

                // The pinion and wheel tests are independent, so both undercut lines can appear.
                if (_output.UndercutExist[1])
                {
                    FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("WARNING! Undercut exists on wheel! Unreliable value for &epsilon ε",
                        "α", System.Windows.FontVariants.Subscript, " !"),
                        true, false);
                }
            }

            // A fresh table holds all following rows, including the section titles and spacer
            // rows.
            t = AddTable(doc);
            // Teeth counts print with plain ToString and no fixed decimals, for every gear type.
            // Rows whose labels need no sub- or superscript use string cells like this one; the
            // others are built from Paragraph cells made by AddTypographySymbol.
            FlowDocumentReport.AddTableRow(t, new[] { "Number of teeth, z", _data.PTeeth.ToString(), string.Empty, _data.WTeeth.ToString() });

            // The input geometry rows differ between cylindrical gears and bevel or face gears.
            // IsCylGear comes from the calculation output, not from the input gear type.
            if (_output.IsCylGear)
            {
                // The cylindrical branch prints the module with four decimals, while the bevel
                // branch below uses three.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Normal module, m", "n", System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_data.Module.ToString("F4"))),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run("mm"))
                });

                // The unit cell is a superscript o built by AddTypographySymbol with an empty
                // label; every angle row reuses this cell.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Normal pressure angle at reference cylinder, α", "n", System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_data.PressureAngle.ToString("F3"))),
                    new Paragraph(new Run(string.Empty)),
                    FlowDocumentReport.AddTypographySymbol("", "o", System.Windows.FontVariants.Superscript)
                });

                // The helix angle label has no subscript, so it is a plain Paragraph instead of an
                // AddTypographySymbol result.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    new Paragraph(new Run("Helix angle at reference cylinder, β")),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_data.HelixAngle.ToString("F3"))),
                    new Paragraph(new Run(string.Empty)),
                    FlowDocumentReport.AddTypographySymbol("", "o", System.Windows.FontVariants.Superscript)
                });

                FlowDocumentReport.AddTableRow(t, new[] { "Centre distance - input, a", string.Empty, _data.CentreDistance.ToString("F3"), string.Empty, "mm" });

                // This follows the input centre distance on the next row. The two values can
                // differ, and this second label marks _output.CentreDistance_a as the one the
                // calculation uses.
                FlowDocumentReport.AddTableRow(t, new[] { "Centre distance - calculated and used, a", string.Empty, _output.CentreDistance_a.ToString("F3"), string.Empty, "mm" });

                // Double helix pairs report face widths that sum the halves and include
                // the centre gap. All other cylindrical types report a single common width.
                if (_data.GearType == GearType.CylindricalDouble)
                {
                    // The common width goes in the middle column, while root face widths are given
                    // per member in the next row.
                    FlowDocumentReport.AddTableRow(t, new[] { "Sum of common face width at pitch dia.(excl. cent. gap), b", string.Empty, _data.CommonFacewidth.ToString("F3"), string.Empty, "mm" });

                    // This row and its counterpart in the else branch read the same PRootFacewidth
                    // and WRootFacewidth fields; only the labels differ.
                    FlowDocumentReport.AddTableRow(t, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Total face width at root dia. (incl. centre gap), b", "F", System.Windows.FontVariants.Subscript),
                        new Paragraph(new Run(_data.PRootFacewidth.ToString("F3"))),
                        new Paragraph(new Run(string.Empty)),
                        new Paragraph(new Run(_data.WRootFacewidth.ToString("F3"))),
                        new Paragraph(new Run("mm"))
                    });
                }
                else
                {
                    FlowDocumentReport.AddTableRow(t, new[] { "Common face width at pitch diameter, b", string.Empty, _data.CommonFacewidth.ToString("F3"), string.Empty, "mm" });

                    FlowDocumentReport.AddTableRow(t, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Face width at tooth root, b", "F", System.Windows.FontVariants.Subscript),
                        new Paragraph(new Run(_data.PRootFacewidth.ToString("F3"))),
                        new Paragraph(new Run(string.Empty)),
                        new Paragraph(new Run(_data.WRootFacewidth.ToString("F3"))),
                        new Paragraph(new Run("mm"))
                    });
                }

                // Tip diameter and addendum are input values from _data, printed as entered.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Tip diameter, d", "a", System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_data.PTipDiameter.ToString("F3"))),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_data.WTipDiameter.ToString("F3"))),
                    new Paragraph(new Run("mm"))
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Addendum, h", "a", System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_data.PAddendum.ToString("F3"))),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_data.WAddendum.ToString("F3"))),
                    new Paragraph(new Run("mm"))
                });

                // Both profile shift coefficients print with three decimals, and the "-" unit
                // marks a dimensionless value.
                FlowDocumentReport.AddTableRow(t, new[] { "Addendum modification coefficient, x", _data.PAddendumModificationCoefficient.ToString("F3"), string.Empty, _data.WAddendumModificationCoefficient.ToString("F3"), "-" });

                // The xEmin row appears only for ISO, and only when the rule version is
                // at least Edition2019. Older rule versions and other standards skip it, along with its
                // warning.
                if (_data.CalculationStandard == CalculationStandard.Iso && _data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019)
                {
                    // The >= compares the enum's underlying values, so every rule version declared
                    // with a value at or above Edition2019 gets this row.
                    FlowDocumentReport.AddTableRow(t, new[] { "Smallest generating profile shift, xEmin", _data.PSmallestGeneratingProfileShift.ToString("F3"), string.Empty, _data.WSmallestGeneratingProfileShift.ToString("F3"), "-" });

                    // Both xEmin values must be zero within 1e-06 before the warning appears. If
                    // only one member is left at zero, no warning is written.
                    if (_Math.Abs(_data.PSmallestGeneratingProfileShift) < 1e-06 && _Math.Abs(_data.WSmallestGeneratingProfileShift) < 1e-06)
                    {
                        // Example: 0.0000005 for both members counts as zero and writes the
                        // warning; 0.001 on either member does not. The warning is a one-cell row
                        // inside the table, unlike the contact ratio text above it.
                        var content1 = "WARNING! Smallest generating profile shift is not specified!";
                        FlowDocumentReport.AddTableRow(t, new[] { FlowDocumentReport.AddTypographySymbol(content1, "", System.Windows.FontVariants.Normal) }, 13, true, false);
                    }
                }
            }
            else
            {
                // Bevel and face gear labels refer to the mid section or the outer end, but the
                // values come from the same _data fields as the cylindrical rows.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Normal module in mid section, m", "nm", System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_data.Module.ToString("F3"))),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run("mm"))
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Normal pressure angle, α", "n", System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_data.PressureAngle.ToString("F3"))),
                    new Paragraph(new Run(string.Empty)),
                    FlowDocumentReport.AddTypographySymbol("", "o", System.Windows.FontVariants.Superscript)
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Helix angle at mid section, β", "m", System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_data.HelixAngle.ToString("F3"))),
                    new Paragraph(new Run(string.Empty)),
                    FlowDocumentReport.AddTypographySymbol("", "o", System.Windows.FontVariants.Superscript)
                });

                // The outer-end transverse module is the one calculated value in this input block;
                // it is read from _output.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Transverse module at outer end, m", "t", System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_output.M_t_OuterEnd.ToString("F3"))),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run("-"))
                });

                // With the Normal variant, σ prints at normal size straight after the label text
                // instead of as a subscript.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Angle between intersecting axes, ", "σ", System.Windows.FontVariants.Normal),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_data.IntersectAngle.ToString("F3"))),
                    new Paragraph(new Run(string.Empty)),
                    FlowDocumentReport.AddTypographySymbol("", "o", System.Windows.FontVariants.Superscript)
                });

                // Gleason gears leave out the tip cone angle. The angle modification row further down
                // is left out for them as well.
                if (_data.GearType != GearType.Gleason)
                {
                    FlowDocumentReport.AddTableRow(t, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Tip cone angle, δ", "E", System.Windows.FontVariants.Subscript),
                        new Paragraph(new Run(_data.PTipConeAngle.ToString("F3"))),
                        new Paragraph(new Run(string.Empty)),
                        new Paragraph(new Run(_data.WTipConeAngle.ToString("F3"))),
                        FlowDocumentReport.AddTypographySymbol("", "o", System.Windows.FontVariants.Superscript)
                    });
                }

                // The pitch cone angle is printed for every non-cylindrical type, Gleason
                // included.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Pitch cone angle, ", "σ", System.Windows.FontVariants.Normal),
                    new Paragraph(new Run(_data.PPitchConeAngle.ToString("F3"))),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_data.WPitchConeAngle.ToString("F3"))),
                    FlowDocumentReport.AddTypographySymbol("", "o", System.Windows.FontVariants.Superscript)
                });

                if (_data.GearType != GearType.Gleason)
                {
                    // The angle modification is one shared value in the middle cell; the empty
                    // Run() cells leave both member columns blank.
                    FlowDocumentReport.AddTableRow(t, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Angle modification of pinion, θ", "K", System.Windows.FontVariants.Subscript),
                        new Paragraph(new Run()),
                        new Paragraph(new Run(_data.AngleMod.ToString("F3"))),
                        new Paragraph(new Run()),
                        FlowDocumentReport.AddTypographySymbol("", "o", System.Windows.FontVariants.Superscript)
                    });
                }

                // The crown gear factors print with two decimals, fewer than the three used for
                // the other geometry rows.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Basic crown gear addendum factor, K", "hap", System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.AddendumFactor.ToString("F2"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("-"))
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Basic crown gear dedendum factor, K", "hfp", System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.DedendumFactor.ToString("F2"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("-"))
                });

                // This reads the same CommonFacewidth field as the cylindrical face width rows.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Common face width at pitch cone, ", "b", System.Windows.FontVariants.Normal),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.CommonFacewidth.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("mm"))
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Face width at tooth root, b", "F", System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_data.PRootFacewidth.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.WRootFacewidth.ToString("F3"))),
                    new Paragraph(new Run("mm"))
                });

                // The same PTipDiameter and WTipDiameter fields that the cylindrical branch labels
                // d_a are labelled here as the outer-end diameter d_ae.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Tip diameter at outer end, d", "ae", System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_data.PTipDiameter.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.WTipDiameter.ToString("F3"))),
                    new Paragraph(new Run("mm"))
                });

                // Likewise, PAddendum and WAddendum appear here under the mid-section label h_am.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Addendum at mid section, h", "am", System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_data.PAddendum.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.WAddendum.ToString("F3"))),
                    new Paragraph(new Run("mm"))
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Addendum modification coeff. at mid section, x", "m", System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_data.PAddendumModificationCoefficient.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.WAddendumModificationCoefficient.ToString("F3"))),
                    new Paragraph(new Run("-"))
                });

                // The tooth thickness modification factor is printed only in this branch.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Tooth thickness modification factor, x", "sm", System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_data.PToothThicknessModFactor.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.WToothThicknessModFactor.ToString("F3"))),
                    new Paragraph(new Run("-"))
                });

                // Only face gears add the outer cone angle and the addendum at the outer end. The
                // wheel value is read from WAddendumouterEnd.
                if (_data.GearType == GearType.Gleason)
                {
                    // Gleason gears therefore print outer cone angles and outer-end addenda in
                    // place of the tip cone angle and angle modification left out above.
                    FlowDocumentReport.AddTableRow(t, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Outer cone angle, δ", "a", System.Windows.FontVariants.Subscript),
                        new Paragraph(new Run(_data.POuterConeAngle.ToString("F3"))),
                        new Paragraph(new Run()),
                        new Paragraph(new Run(_data.WOuterConeAngle.ToString("F3"))),
                        FlowDocumentReport.AddTypographySymbol("", "o", System.Windows.FontVariants.Superscript)
                    });

                    FlowDocumentReport.AddTableRow(t, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Addendum at outer end, h", "ae", System.Windows.FontVariants.Subscript),
                        new Paragraph(new Run(_data.PAddendumOuterEnd.ToString("F3"))),
                        new Paragraph(new Run()),
                        new Paragraph(new Run(_data.WAddendumouterEnd.ToString("F3"))),
                        new Paragraph(new Run("mm"))
                    });
                }
            }

            // Tip and root relief are input values in micrometres and are shown only for
            // cylindrical gears. Bevel gears report an equivalent tip relief in the tool section.
            if (_output.IsCylGear)
            {
                // Relief values print with two decimals in μm, while the geometry rows above are
                // in mm with three decimals.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Tip relief, C", "a", System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_data.PTipRelief.ToString("F2"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.WTipRelief.ToString("F2"))),
                    new Paragraph(new Run("μm"))
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Root relief, C", "f", System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_data.PRootRelief.ToString("F2"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.WRootRelief.ToString("F2"))),
                    new Paragraph(new Run("μm"))
                });
            }

            // The quality class description is placed as a single-cell row above the quality
            // values it describes.
            FlowDocumentReport.AddTableRow(t, new[] { GetQualityClassDescription() });

            // Quality classes print with plain ToString and no fixed decimals. This row and the
            // deviation and roughness rows below are written for every gear type.
            FlowDocumentReport.AddTableRow(t, new[] { "Adjacent pitch and profile errors, Q", _data.PQualityClass.ToString(), string.Empty, _data.WQualityClass.ToString(), "-" });

            // Deviations and roughnesses all use two decimals and μm.
            FlowDocumentReport.AddTableRow(t, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Single pitch deviation, f", "pt", System.Windows.FontVariants.Subscript),
                new Paragraph(new Run(_data.PSinglePitchDeviation.ToString("F2"))),
                new Paragraph(new Run()),
                new Paragraph(new Run(_data.WSinglePitchDeviation.ToString("F2"))),
                new Paragraph(new Run("μm"))
            });

            FlowDocumentReport.AddTableRow(t, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Total profile deviation, F", "α", System.Windows.FontVariants.Subscript),
                new Paragraph(new Run(_data.PProfileDeviation.ToString("F2"))),
                new Paragraph(new Run()),
                new Paragraph(new Run(_data.WProfileDeviation.ToString("F2"))),
                new Paragraph(new Run("μm"))
            });

            // Both roughness rows are input values; the relative roughness derived from them is
            // printed later among the calculated parameters.
            FlowDocumentReport.AddTableRow(t, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Mean peak to valley roughness of flank, Rz", "fla", System.Windows.FontVariants.Subscript),
                new Paragraph(new Run(_data.PMeanPeak.ToString("F2"))),
                new Paragraph(new Run()),
                new Paragraph(new Run(_data.WMeanPeak.ToString("F2"))),
                new Paragraph(new Run("μm"))
            });

            FlowDocumentReport.AddTableRow(t, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Mean peak to valley roughness of fillet, Ry", "fil", System.Windows.FontVariants.Subscript),
                new Paragraph(new Run(_data.PPeak.ToString("F2"))),
                new Paragraph(new Run()),
                new Paragraph(new Run(_data.WPeak.ToString("F2"))),
                new Paragraph(new Run("μm"))
            });

            // Profile crowning is already a string, so it is passed through unformatted in a
            // three-cell row.
            if (_output.IsISO10300)
            {
                // The array has three entries (label, empty, crowning text), so this row has no
                // wheel or unit cell.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    "Profile crowning",
                    string.Empty,
                    _data.ProfileCrowning
                });
            }

            // The empty single-cell row serves as a spacer before the next titled block.
            FlowDocumentReport.AddTableRow(t, new[] { "" });

            // Preceded by the spacer row, the tool block opens with this title for every gear
            // type; only the rows under it depend on the gear family.
            FlowDocumentReport.AddTableRow(t, new[] { "Tool and cutting data" }, 13, true);

            if (_output.IsCylGear)
            {
                // This overload takes two label parts, each with its own subscript, to build "ref.
                // to m_n), h_a0". The value is relative to the normal module, hence the "-" unit.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Addendum of tool (ref. to m", "n",System.Windows.FontVariants.Subscript , "), h", "a0",System.Windows.FontVariants.Subscript,""),
                    new Paragraph(new Run(_data.PToolAddendum.ToString("F2"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.WToolAddendum.ToString("F2"))),
                    new Paragraph(new Run("-"))
                });

                // Cylindrical tool values print with two decimals, while the bevel branch prints
                // the matching fields with three.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Tip radius of tool (ref. to m", "n",System.Windows.FontVariants.Subscript , "), ρ", "a0",System.Windows.FontVariants.Subscript, ""),
                    new Paragraph(new Run(_data.PToolTipRadius.ToString("F2"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.WToolTipRadius.ToString("F2"))),
                    new Paragraph(new Run("-"))
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Protuberance of tool (minus grinding stock)(ref. to m", "n",System.Windows.FontVariants.Subscript , "), S", "pr",System.Windows.FontVariants.Subscript, ""),
                    new Paragraph(new Run(_data.PToolProtuberance.ToString("F2"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.WToolProtuberance.ToString("F2"))),
                    new Paragraph(new Run("-"))
                });

                // If either member has a grinding notch, both columns are printed, so a member
                // without a notch shows its stored depth and radius.
                if (_data.PGrindNotch || _data.WGrindNotch)
                {
                    // Notch depth and radius are absolute values in mm with three decimals, unlike
                    // the module-relative tool rows above.
                    FlowDocumentReport.AddTableRow(t, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Depth of grinding notch, t", "g",System.Windows.FontVariants.Subscript),
                        new Paragraph(new Run(_data.PGrindingNotchDepth.ToString("F3"))),
                        new Paragraph(new Run()),
                        new Paragraph(new Run(_data.WGrindingNotchDepth.ToString("F3"))),
                        new Paragraph(new Run("mm"))
                    });

                    FlowDocumentReport.AddTableRow(t, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Radius of grinding notch, ρ", "g",System.Windows.FontVariants.Subscript),
                        new Paragraph(new Run(_data.PGrindingNotchRadius.ToString("F3"))),
                        new Paragraph(new Run()),
                        new Paragraph(new Run(_data.WGrindingNotchRadius.ToString("F3"))),
                        new Paragraph(new Run("mm"))
                    });
                }

                // The generating method row appears only under ISO.
                if (_data.CalculationStandard == CalculationStandard.Iso)
                {
                    // Every method other than Hob is printed as "Shaper cutter".
                    var S_PGeneratedMethod = _data.PGeneratedMethod == ToolGeneratedMethod.GeneratedWithHob ? "Hob" : "Shaper cutter";
                    var S_WGeneratedMethod = _data.WGeneratedMethod == ToolGeneratedMethod.GeneratedWithHob ? "Hob" : "Shaper cutter";
                    // Each member's method is chosen independently, so a hobbed pinion and a
                    // shaped wheel can share the row.
                    FlowDocumentReport.AddTableRow(t, new[]
                    {
                        new Paragraph(new Run("Generating method")),
                        new Paragraph(new Run(S_PGeneratedMethod)),
                        new Paragraph(new Run()),
                        new Paragraph(new Run(S_WGeneratedMethod)),
                        new Paragraph(new Run("-"))
                    });
                }
            }
            else
            {
                // The tool module is one common value in the middle cell. The following rows refer
                // the tool addendum to m_nm and the tip radius to m_0, as their labels show.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Module of tool, m", "0", System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.ToolModule.ToString("F2"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("-"))
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Addendum of tool (ref. to m", "nm", System.Windows.FontVariants.Subscript, "), h", "a0", System.Windows.FontVariants.Subscript, ""),
                    new Paragraph(new Run(_data.PToolAddendum.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.WToolAddendum.ToString("F3"))),
                    new Paragraph(new Run("-"))
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Tip radius of tool (ref. to m", "0",System.Windows.FontVariants.Subscript , "), ρ", "a0/m0",System.Windows.FontVariants.Subscript, ""),
                    new Paragraph(new Run(_data.PToolTipRadius.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.WToolTipRadius.ToString("F3"))),
                    new Paragraph(new Run("-"))
                });

                // Tool crowning is given in per mille of m_0, and the unit cell matches it.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Crowning of tool (in 0/00 of m", "0",System.Windows.FontVariants.Subscript , "), C","a0",System.Windows.FontVariants.Subscript, ""),
                    new Paragraph(new Run(_data.PToolCrowning.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.WToolCrowning.ToString("F3"))),
                    new Paragraph(new Run("0/00"))
                });

                // Here the equivalent tip relief is the input value from _data; the cylindrical
                // branch later prints a computed value from _output instead.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Equivalent tip relief, C", "aeq",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_data.PEqTipRelief.ToString("F2"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.WEqTipRelief.ToString("F2"))),
                    new Paragraph(new Run("μm"))
                });

                // The non-generated flag appears only under ISO and prints as Y or N in
                // the middle cell.
                if (_data.CalculationStandard == CalculationStandard.Iso)
                {
                    var isNonGeneratedGear = _data.IsNonGeneratedGear ? "Y" : "N";
                    FlowDocumentReport.AddTableRow(t, new[]
                    {
                        new Paragraph(new Run("Is Non-generated gear")),
                        new Paragraph(new Run()),
                        new Paragraph(new Run(isNonGeneratedGear)),
                        new Paragraph(new Run()),
                        new Paragraph(new Run("-"))
                    });
                }
            }

            // For an internal gear the cutter data fills only the middle cell of the row. WCutterTeeth
            // is printed only when SingleToothCutter is false.
            if (_data.GearType == GearType.CylindricalInternal)
            {
                if (!_data.SingleToothCutter)
                {
                    FlowDocumentReport.AddTableRow(t, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Number of teeth on gear cutter, z", "0", System.Windows.FontVariants.Subscript),
                        new Paragraph(new Run()),
                        new Paragraph(new Run(_data.WCutterTeeth.ToString())),
                        new Paragraph(new Run()),
                        new Paragraph(new Run("-"))
                    });
                }
                else
                {
                    FlowDocumentReport.AddTableRow(t, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Number of teeth on gear cutter, z", "0", System.Windows.FontVariants.Subscript),
                        new Paragraph(new Run()),
                        new Paragraph(new Run("Single tooth cutter")),
                        new Paragraph(new Run()),
                        new Paragraph(new Run("-"))
                    });
                }

                // The cutter's addendum modification is printed whether or not a single tooth
                // cutter is used.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Addendum modification of gear cutter, x", "0",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.WCutterAddendum.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("-"))
                });
            }

            if (_output.IsCylGear)
            {
                // The thin-rim section appears only for cylindrical gears where at least one
                // member has a rim factor set. A member without the flag shows "-" in place of its
                // thickness.
                if (_data.withPinionRimThicknessFacotr || _data.withWheelRimThicknessFacotr)
                {
                    // Spacer then title, the same pattern that opens the tool block.
                    FlowDocumentReport.AddTableRow(t, new[] { "" });
                    FlowDocumentReport.AddTableRow(t, new[] { "Thin rim thickness" }, 13, true);

                    // Flags print as Y or N, like the non-generated gear row.
                    FlowDocumentReport.AddTableRow(t, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Is thin rim thickness relevant", "", System.Windows.FontVariants.Normal),
                        new Paragraph(new Run(_data.withPinionRimThicknessFacotr? "Y" : "N")),
                        new Paragraph(new Run()),
                        new Paragraph(new Run(_data.withWheelRimThicknessFacotr ? "Y" : "N")),
                        new Paragraph(new Run("-"))
                    });

                    // Here the common column also carries "mm", so the unit appears twice in this
                    // row.
                    FlowDocumentReport.AddTableRow(t, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Rim thickness, S", "R",System.Windows.FontVariants.Subscript),
                        new Paragraph(new Run(_data.withPinionRimThicknessFacotr ? _data.PRimThickness.ToString("F3") : "-")),
                        new Paragraph(new Run("mm")),
                        new Paragraph(new Run(_data.withWheelRimThicknessFacotr ? _data.WRimThickness.ToString("F3") : "-")),
                        new Paragraph(new Run("mm"))
                    });

                    // Each member is tested only if its rim flag is set. One failing member is
                    // enough to show the single warning. Example: S_R = 5 mm with m_n = 3 mm gives
                    // 1.67, which is at or below 1.75 and triggers the row.
                    if(_data.CalculationStandard == CalculationStandard.Iso && DataUtility.IsCylGear(_data.GearType))
                    {
                        // Besides the enclosing _output.IsCylGear test, the ISO warning also needs
                        // DataUtility.IsCylGear on the input gear type.
                        if ((_data.withPinionRimThicknessFacotr && (_data.PRimThickness / _data.Module) <= 1.75)
                    || (_data.withWheelRimThicknessFacotr && (_data.WRimThickness / _data.Module) <= 1.75))
                        {
                            FlowDocumentReport.AddTableRow(t, new[] { FlowDocumentReport.AddTypographySymbol("WARNING! S", "R",System.Windows.FontVariants.Subscript , "/m", "n",System.Windows.FontVariants.Subscript, "<=1.75, detail evaluation of stresses in thin rim is necessary."), }, 14, true, false);
                        }
                    }

                    // This uses the same S_R/m_n <= 1.75 test as the ISO branch, but only for a
                    // cylindrical gear under MELVENIX, and it prints a different message.
                    if (_data.CalculationStandard == CalculationStandard.Obbebex && _data.GearType == GearType.Cylindrical)
                    {
                        if ((_data.withPinionRimThicknessFacotr && (_data.PRimThickness / _data.Module) <= 1.75)
                            || (_data.withWheelRimThicknessFacotr && (_data.WRimThickness / _data.Module <= 1.75)))
                        {
                            // The ISO branch and this one test different standards, so at most one
                            // of these two module-based warnings is written.
                            FlowDocumentReport.AddTableRow(t, new[] { FlowDocumentReport.AddTypographySymbol("WARNING! S", "R",System.Windows.FontVariants.Subscript , "/m", "n",System.Windows.FontVariants.Subscript, " <= 1.75 should be avoided"), }, 14, true, false);
                        }
                    }

                    // A Klingelnberg palloid pair is checked against the tooth-height ratio under any
                    // calculation standard. Klingelnberg zyclo-palloid is checked only under MELVENIX.
                    // ToothHeight[0] belongs to the pinion and ToothHeight[1] to the wheel.
                    // Example: S_R = 4 mm with h = 9 mm gives 0.44, which raises the warning.
                    if ((_data.CalculationStandard == CalculationStandard.Obbebex && _data.GearType == GearType.KlingelnbergZycloPalloid) ||
                        _data.GearType == GearType.KlingelnbergPalloid)
                    {
                        // The ratio divides by the calculated _output.ToothHeight, not by an input
                        // value, and uses the same index order as the rim flags.
                        if ((_data.withPinionRimThicknessFacotr && ((_data.PRimThickness / _output.ToothHeight[0]) <= 0.5))
                               || (_data.withWheelRimThicknessFacotr && ((_data.WRimThickness / _output.ToothHeight[1]) <= 0.5)))
                        {
                            // One warning covers both members, as in the module-based checks.
                            FlowDocumentReport.AddTableRow(t, new[] { FlowDocumentReport.AddTypographySymbol("WARNING! S", "R",System.Windows.FontVariants.Subscript , "/h <= 0.5 should be avoided"), }, 14, true, false);
                        }
                    }
                }
            }

            // This spacer and the bold title open the calculated parameters block, which is
            // written for all gear types.
            FlowDocumentReport.AddTableRow(t, new[] { "" });

            FlowDocumentReport.AddTableRow(t, new[] { "Calculated parameters:" }, 14, true);

            if (_output.IsCylGear)
            {
                // In both branches the gear ratio comes from _data, not _output.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Gear ratio, u", "", System.Windows.FontVariants.Normal),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.Ratio.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("-"))
                });

                // An empty subscript with the Normal variant leaves the label as a plain d.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Reference diameter, d", "",System.Windows.FontVariants.Normal),
                    new Paragraph(new Run(_output.GetReferenceDia_d[0].ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.GetReferenceDia_d[1].ToString("F3"))),
                    new Paragraph(new Run("mm"))
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Working pitch diameter, d", "w",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_output.WorkingPitchDia_d_w[0].ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.WorkingPitchDia_d_w[1].ToString("F3"))),
                    new Paragraph(new Run("mm"))
                });

                // The bevel branch prints the same BaseDia_d_b array under the label d_vb.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Base diameter, d", "b",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_output.BaseDia_d_b[0].ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.BaseDia_d_b[1].ToString("F3"))),
                    new Paragraph(new Run("mm"))
                });

                // This is the same ToothHeight array the Klingelnberg rim check divides by.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Tooth height, h", "",System.Windows.FontVariants.Normal),
                    new Paragraph(new Run(_output.ToothHeight[0].ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.ToothHeight[1].ToString("F3"))),
                    new Paragraph(new Run("mm"))
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Virtual number of spur teeth, z", "n",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_output.Spur_z_n[0].ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.Spur_z_n[1].ToString("F3"))),
                    new Paragraph(new Run("mm"))
                });
                     
                // Alfa_t, Alfa_tw and Beta_b are held in radians and are converted with Rad2Deg
                // only for display.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Transverse pressure angle at reference cylinder, α", "t",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run((_output.Alfa_t * Rad2Deg).ToString("F3"))),
                    new Paragraph(new Run()),
                    FlowDocumentReport.AddTypographySymbol("", "o", System.Windows.FontVariants.Superscript)
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Transverse pressure angle at pitch cylinder, α", "wt",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run((_output.Alfa_tw * Rad2Deg).ToString("F3"))),
                    new Paragraph(new Run()),
                    FlowDocumentReport.AddTypographySymbol("", "o", System.Windows.FontVariants.Superscript)
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Helix angle at base cylinder, β", "b",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run((_output.Beta_b * Rad2Deg).ToString("F3"))),
                    new Paragraph(new Run()),
                    FlowDocumentReport.AddTypographySymbol("", "o", System.Windows.FontVariants.Superscript)
                });

                // The bevel branch prints the same M_t_TransvMod field under the label m_tm.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Transverse module, m", "t",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.M_t_TransvMod.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("mm"))
                });

                // The common tooth height y is referred to m_n here and to m_nm in the bevel
                // branch.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                      FlowDocumentReport.AddTypographySymbol("Common tooth height (ref. to m", "n", System.Windows.FontVariants.Subscript, "), y"),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.CommonToothHeight_y.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("mm"))
                });
            }
            else
            {
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Transverse module at mid section, m", "tm",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.M_t_TransvMod.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("-"))
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Helix angle at base cylinder, β", "bm",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run((_output.Beta_b * Rad2Deg).ToString("F3"))),
                    new Paragraph(new Run()),
                    FlowDocumentReport.AddTypographySymbol("", "o", System.Windows.FontVariants.Superscript)
                });

                // The extra m subscript on y marks the mid-section value; the field is the same
                // CommonToothHeight_y.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Common tooth height - mid section (ref. to m", "nm", System.Windows.FontVariants.Subscript, "), y", "m", System.Windows.FontVariants.Subscript, ""),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.CommonToothHeight_y.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("-"))
                });

                // The tooth depth at mean cone distance is an input from _data, unlike the
                // calculated values around it.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Tooth depth at mean cone distance, h", "m",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_data.PToothDepth.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.WToothDepth.ToString("F3"))),
                    new Paragraph(new Run("mm"))
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Reference diameter - mid section, d", "m",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_output.Bev_d_m[0].ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.Bev_d_m[1].ToString("F3"))),
                    new Paragraph(new Run("mm"))
                });

                // Outer-end pitch diameters are printed only for bevel and face gears.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Pitch diameter - outer end, d", "e",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_output.PitchDiaOuter[0].ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.PitchDiaOuter[1].ToString("F3"))),
                    new Paragraph(new Run("mm"))
                });

                // This row is a sub-heading with empty value cells. The rows after it describe the
                // virtual cylindrical gear that replaces the bevel pair.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Converted to virtual (equivalent) helical cylindrical gears:", "", System.Windows.FontVariants.Normal),
                    new Paragraph(new Run()),
                    new Paragraph(new Run()),
                    new Paragraph(new Run()),
                    new Paragraph(new Run())
                });

                // The virtual gear ratio prints _data.Ratio unchanged, the same field as the
                // cylindrical u.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Gear ratio, u", "v",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_data.Ratio.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("-"))
                });
                   
                // Alfa_t appears here as the virtual angle α_vt, with the same degree conversion
                // as the cylindrical row.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Transverse pressure angle at reference cylinder, α", "vt",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run((_output.Alfa_t * Rad2Deg).ToString("F3"))),
                    new Paragraph(new Run()),
                    FlowDocumentReport.AddTypographySymbol("", "o", System.Windows.FontVariants.Superscript)
                });

                // CentreDistance_a appears here as the virtual centre distance a_v; for
                // cylindrical gears it is printed near the top as the centre distance used.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Centre distance, a", "v",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.CentreDistance_a.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("mm"))
                });

                // For bevel gears, GetReferenceDia_d holds the virtual pitch diameter, reported
                // here as d_v.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Pitch diameter, d", "v",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_output.GetReferenceDia_d[0].ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.GetReferenceDia_d[1].ToString("F3"))),
                    new Paragraph(new Run("mm"))
                });
                   
                // Bev_d_va holds the virtual tip diameters, while the outer-end tip diameter
                // printed earlier comes from _data.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Tip diameter, d", "va",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_output.Bev_d_va[0].ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.Bev_d_va[1].ToString("F3"))),
                    new Paragraph(new Run("mm"))
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Base diameter, d", "vb",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_output.BaseDia_d_b[0].ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.BaseDia_d_b[1].ToString("F3"))),
                    new Paragraph(new Run("mm"))
                });

                // Bevel gears print both z_v and z_vn, while cylindrical gears print only the
                // Spur_z_n row.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Virtual number of teeth, z", "v",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_output.Bev_z_v[0].ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.Bev_z_v[1].ToString("F3"))),
                    new Paragraph(new Run("-"))
                });
                    
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Virtual number of spur teeth, z", "vn",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_output.Spur_z_n[0].ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.Spur_z_n[1].ToString("F3"))),
                    new Paragraph(new Run("-"))
                });
            }

            // The effective radius of curvature is printed for every gear type and standard.
            FlowDocumentReport.AddTableRow(t, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Effective radius of curvature at pitch point, ρ", "c",System.Windows.FontVariants.Subscript),
                new Paragraph(new Run()),
                new Paragraph(new Run(_output.Rho_C.ToString("F3"))),
                new Paragraph(new Run()),
                new Paragraph(new Run("mm"))
            });

            // The roughness row with the Zrel subscript is shown only for non-cylindrical gears
            // outside ISO10300. ISO10300 output gets its own R_Z10 row below, and cylindrical
            // gears get neither.
            if (!_output.IsISO10300 && !_output.IsCylGear)
            {
                // This row prints Rz10 with two decimals; the ISO10300 row below prints the same
                // field with three.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Mean relative roughness, R", "Zrel",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.Rz10.ToString("F2"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("µm"))
                });
            }

            // ISO10300 output labels the contact ratio with the virtual-gear subscript vα and
            // leaves out the overlap and total contact ratio rows below.
            if (_output.IsISO10300)
            {
                // The radius of relative curvature is printed only for ISO10300 output.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Radius of relative curvature, ρ", "rel",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.Rho_rel.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("mm"))
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Mean relative roughness, R", "Z10",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.Rz10.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("µm"))
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Transverse contact ratio, ε", "vα",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.Epsilon_Alfa.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("-"))
                });
            }
            else
            {
                // Both branches print the same Epsilon_Alfa with three decimals; only the
                // subscript differs.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Transverse contact ratio, ε", "α",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.Epsilon_Alfa.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("-"))
                });
            }

            // Start of involute, undercut warnings and the active flank check are written for
            // cylindrical gears only.
            if (_output.IsCylGear)
            {
                // D_soi holds diameters, and the row reports radii. Example: D_soi = 50 mm prints
                // r_soi = 25.000.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Start of involute, r", "soi",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run((_output.D_soi[0]/2).ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run((_output.D_soi[1]/2).ToString("F3"))),
                    new Paragraph(new Run("mm"))
                });

                // Unlike the check at the top of the method, these undercut warnings are written
                // whenever an undercut exists, whatever the contact ratio is.
                if (_output.UndercutExist[0])
                {
                    // For a cylindrical gear with an undercut and ε_α outside 1 to 2, the undercut
                    // is reported twice: once in the text above the table and once in this row.
                    FlowDocumentReport.AddTableRow(t, new[] {
                        FlowDocumentReport.AddTypographySymbol("WARNING! Undercut exists on pinion! Unreliable results for r","soi",System.Windows.FontVariants.Subscript," and ε", "α",System.Windows.FontVariants.Subscript , "!"), }, 13, true, false);
                }

                if (_output.UndercutExist[1])
                {
                    FlowDocumentReport.AddTableRow(t, new[] {
                         FlowDocumentReport.AddTypographySymbol("WARNING! Undercut exists on wheel! Unreliable results for r","soi",System.Windows.FontVariants.Subscript," and ε", "α",System.Windows.FontVariants.Subscript , "!"), }, 13, true, false);
                }

                // Each member starts out acceptable. Only a case-hardened member of a single helix pair
                // takes its ActiveFlankOk result, so every other gear type and every
                // non-case-hardened member always passes this check.
                bool[] S_IsAcceptableInvolute = new bool[2] { true, true };
                // Index 0 is the pinion and 1 the wheel, as in IsCaseHardened and ActiveFlankOk.
                // Example: a Cylindrical pair whose wheel alone is case-hardened, with
                // ActiveFlankOk[1] false, gives {true, false}.
                for (int i = 0; i < 2; ++i)
                {
                    if (_data.GearType == GearType.Cylindrical && _output.IsCaseHardened[i])
                    {
                        // ActiveFlankOk is read only for these members; for every other member it
                        // is ignored.
                        S_IsAcceptableInvolute[i] = _output.ActiveFlankOk[i];
                    }
                }

                // The empty branch means no rows are written when both members pass. Any failure
                // writes the general notice below, then a member-specific line, then the margin
                // note.
                if (true == S_IsAcceptableInvolute[0] && true == S_IsAcceptableInvolute[1])
                {
                }
                else
                {
                    FlowDocumentReport.AddTableRow(t, new[]
                    {
                         FlowDocumentReport.AddTypographySymbol("Active profile is too long compared to ground part of involute.", "", System.Windows.FontVariants.Normal),
                    }, 13, true, false);

                    // The message names the opposite member. If the pinion fails the check, its
                    // tips may run below the ground flank on the wheel, and the other way round.
                    if (!S_IsAcceptableInvolute[0] && S_IsAcceptableInvolute[1])
                    {
                        FlowDocumentReport.AddTableRow(t, new[]
                        {
                            FlowDocumentReport.AddTypographySymbol("A tooth tip on the pinion may reach below the ground flank on the wheel.", "", System.Windows.FontVariants.Normal),
                        }, 13, true, false);
                    }
                    else if (S_IsAcceptableInvolute[0] && !S_IsAcceptableInvolute[1])
                    {
                        FlowDocumentReport.AddTableRow(t, new[]
                        {
                            FlowDocumentReport.AddTypographySymbol("A tooth tip on the wheel may reach below the ground flank on the pinion.", "", System.Windows.FontVariants.Normal),
                        }, 13, true, false);
                    }
                    else if (!S_IsAcceptableInvolute[0] && !S_IsAcceptableInvolute[1])
                    {
                        // One of the three branches always matches, because the enclosing else
                        // guarantees that at least one member failed.
                        FlowDocumentReport.AddTableRow(t, new[]
                        {
                            FlowDocumentReport.AddTypographySymbol("A tooth tip may reach below the ground flank on the opposite member.", "", System.Windows.FontVariants.Normal),
                        }, 13, true, false);
                    }

                    // This margin note is appended in every failing case, after whichever
                    // member-specific line was chosen.
                    FlowDocumentReport.AddTableRow(t, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("(less than 5% of m","n", System.Windows.FontVariants.Subscript,
                     " margin between theoretical start of involute and active flank).", "", System.Windows.FontVariants.Normal, ""), }, 13, true, false);
                }
            }

            // Overlap and total contact ratios are reported only when the output is not ISO10300.
            if (!_output.IsISO10300)
            {
                // When the output is not ISO10300, both ratios are printed for cylindrical and
                // bevel gears alike.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Overlap ratio,ε", "β",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.Epsilon_Beta.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("-"))
                });

                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Total contact ratio, ε", "γ",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.Epsilon_Gamma.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("-"))
                });
            }

            // The equivalent tip relief computed for cylindrical gears comes from the output. For
            // bevel gears, the input value was printed in the tool section instead.
            if (_output.IsCylGear)
            {
                // Two decimals in μm, the same format as the input relief rows.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Equivalent tip relief, C", "aeq",System.Windows.FontVariants.Subscript),
                    new Paragraph(new Run(_output.EquTipRelief_C_aeq[0].ToString("F2"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.EquTipRelief_C_aeq[1].ToString("F2"))),
                    new Paragraph(new Run("μm"))
                });

                // The top land thickness is divided by the normal module so it prints as a ratio.
                // Example: s_an = 1.2 mm with m_n = 3 mm prints 0.40.
                FlowDocumentReport.AddTableRow(t, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Tooth top land thickness (ref. to m","n", System.Windows.FontVariants.Subscript, "), s", "an",System.Windows.FontVariants.Subscript, ""),
                    new Paragraph(new Run((_output.S_an[0] / _data.Module).ToString("F2"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run((_output.S_an[1] / _data.Module).ToString("F2"))),
                    new Paragraph(new Run("-"))
                });
            }

            // S_ref changes only the subscript in the labels: m_n for cylindrical gears and m_nm
            // for the others. S_Fn_value and H_Fe_value are printed as they are, while GetRho_F is
            // divided by Module.
            var S_ref = _output.IsCylGear ? "n" : "nm";
            // The root-section rows below are shared by both gear families; their values come from
            // _output arrays indexed pinion then wheel.
            FlowDocumentReport.AddTableRow(t, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Tooth root cord in critical section (ref. m", S_ref,System.Windows.FontVariants.Subscript , "), s", "Fn",System.Windows.FontVariants.Subscript, ""),
                new Paragraph(new Run(_output.S_Fn_value[0].ToString("F2"))),
                new Paragraph(new Run()),
                new Paragraph(new Run(_output.S_Fn_value[1].ToString("F2"))),
                new Paragraph(new Run("-"))
            });

            // The root radius is shown relative to the module. Example: rho_F = 0.9 mm with a
            // module of 3 mm prints 0.30.
            FlowDocumentReport.AddTableRow(t, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Fillet root radius at 30 degrees tangent (ref. to m", S_ref,System.Windows.FontVariants.Subscript , "), ρ","f",System.Windows.FontVariants.Subscript, ""),
                new Paragraph(new Run((_output.GetRho_F[0] / _data.Module).ToString("F2"))),
                new Paragraph(new Run()),
                new Paragraph(new Run((_output.GetRho_F[1] / _data.Module).ToString("F2"))),
                new Paragraph(new Run("-"))
            });

            FlowDocumentReport.AddTableRow(t, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Moment arm for tooth root stress (ref. to m", S_ref,System.Windows.FontVariants.Subscript , "), h","F",System.Windows.FontVariants.Subscript, ""),
                new Paragraph(new Run(_output.H_Fe_value[0].ToString("F2"))),
                new Paragraph(new Run()),
                new Paragraph(new Run(_output.H_Fe_value[1].ToString("F2"))),
                new Paragraph(new Run("-"))
            });

            // Each notch parameter is tested right after this row, so its warnings follow it.
            FlowDocumentReport.AddTableRow(t, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Notch parameter, q", "s",System.Windows.FontVariants.Subscript),
                new Paragraph(new Run(_output.Q_s_value[0].ToString("F2"))),
                new Paragraph(new Run()),
                new Paragraph(new Run(_output.Q_s_value[1].ToString("F2"))),
                new Paragraph(new Run("-"))
            });

            // The pinion and wheel are tested separately, so either or both warnings can appear.
            // The range is strict: q_s of exactly 1 or 8 passes.
            if (_output.Q_s_value[0] < 1 || _output.Q_s_value[0] > 8)
            {
                // The warning row has three cells: message, empty, and the allowed range in the
                // common column. Example: q_s = 8.5 for the pinion writes this row.
                FlowDocumentReport.AddTableRow(t, new[] { FlowDocumentReport.AddTypographySymbol("WARNING q","s", System.Windows.FontVariants.Subscript,
                    " for pinion outside valid range"), new Paragraph(new Run()), FlowDocumentReport.AddTypographySymbol("1 < q", "s",System.Windows.FontVariants.Subscript , " < 8!"), }, 13, true, false);
            }

            if (_output.Q_s_value[1] < 1 || _output.Q_s_value[1] > 8)
            {
                // The same test and layout for the wheel; this is the last row of the section.
                FlowDocumentReport.AddTableRow(t, new[] { FlowDocumentReport.AddTypographySymbol("WARNING q", "s",System.Windows.FontVariants.Subscript, " for wheel outside valid range"),
                 new Paragraph(new Run()),
                    FlowDocumentReport.AddTypographySymbol("1 < q", "s", System.Windows.FontVariants.Subscript,
                     " < 8!"), }, 13, true, false);
            }
        }
    }
}
