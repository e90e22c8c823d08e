/*
 * Builds two sections of a WPF FlowDocument report for a crankshaft fatigue result: a table of
 * manually specified alternating loads and a table of crankshaft geometry. Each method appends a
 * spacer line and a heading through FlowDocumentReport, then adds a fixed-width four-column Table
 * to builder.Blocks and fills it row by row through FlowDocumentReport.AddTableRow. The
 * manual-load values come from this class's own fields, and the geometry values come from
 * Model.Geometry, with lengths and angles converted and labelled through CalculationContext. Both
 * methods only read Model and CalculationContext. Because each call appends to the end of
 * builder.Blocks, the order in which a caller invokes them fixes the order of the sections in the
 * report.
 */
namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    #region Using directives
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    using GALDALOR.Brix.Units;
    using GALDALOR.NMCP.Common.MVVM;
    using GALDALOR.NMCP.Common.Unit;
    using GALDALOR.NMCP.Common.Win;
    using static GALDALOR.NMCP.CrankShaftFatigue.Model.Utility;
    #endregion
    public partial class CalculationResult
    {
        /// <summary>
        /// Adds the section only when the current calculation method is manual input, so for any
        /// other method this call leaves builder untouched, heading included. The table has
        /// thirteen rows, each a max/min pair except the single stress row: a label, a symbol with
        /// a subscript, the value and its unit.
        /// </summary>
        private void AddManualInputData(FlowDocument builder)
        {
            // C# string == is an ordinal, case-sensitive comparison, so "manual input" or a value
            // with a trailing space skips the whole section.
            if (Model.CurrentMethodName == "Manual input")
            {
                // GridLength(double) gives a fixed width in device-independent units (1/96 inch),
                // so the table is 248 + 62 + 248 + 62 = 620 units wide. The columns hold the
                // label, symbol, value and unit, which is why columns 0 and 2 are wide and 1 and 3
                // narrow.
                const double ColWidth1 = 248;
                const double ColWidth2 = 62;
                const double ColWidth3 = 248;
                const double ColWidth4 = 62;
                FlowDocumentReport.AppendLine(builder);
                FlowDocumentReport.WriteText(builder, "Specify alternating forces", true, false);
                var sectionTable = new Table();
                // The Table is attached to the document before its columns and rows exist. The
                // document holds this same object, so everything added below still appears in the
                // rendered table.
                builder.Blocks.Add(sectionTable);
                sectionTable.Columns.Add(new TableColumn());
                sectionTable.Columns.Add(new TableColumn());
                sectionTable.Columns.Add(new TableColumn());
                sectionTable.Columns.Add(new TableColumn());

                // Widths are set by index only after all four columns are added. Indexing
                // Columns[3] before the fourth Add would throw ArgumentOutOfRangeException.
                sectionTable.Columns[0].Width = new GridLength(ColWidth1);
                sectionTable.Columns[1].Width = new GridLength(ColWidth2);
                sectionTable.Columns[2].Width = new GridLength(ColWidth3);
                sectionTable.Columns[3].Width = new GridLength(ColWidth4);
                // This is the only row group created for the table, and AddTableRow is handed just
                // the table, not the group, so the group has to exist before the first row is
                // written.
                sectionTable.RowGroups.Add(new TableRowGroup());
                // The values use "F2" with no format provider, so the current culture picks the
                // decimal separator and no grouping is added. For example, 1234.567 prints as
                // "1234.57".
                FlowDocumentReport.AddTableRow(sectionTable,
                    new Paragraph(new Run("Max torque (used calculation of Minimum interference fit - plasticity)")),
                    FlowDocumentReport.AddTypographySymbol("M", "Tmax", FontVariants.Subscript),
                     new Paragraph(new Run(DMTmax.ToString("F2"))), new Paragraph(new Run("Nm")));
                // Each minimum row directly follows its maximum, and the report reads in that
                // max/min pair order.
                FlowDocumentReport.AddTableRow(sectionTable, new Paragraph(new Run("Min torque")),
                                FlowDocumentReport.AddTypographySymbol("M", "Tmin", FontVariants.Subscript),
                                new Paragraph(new Run(dMTmin.ToString("F2"))), new Paragraph(new Run("Nm")));

                // Stress is the only row whose unit cell is built with AddTypographySymbol. The
                // superscript "2" renders N/mm² instead of the plain strings "Nm" or "N" used by
                // the other rows.
                FlowDocumentReport.AddTableRow(sectionTable, new Paragraph(new Run("Max stress")),
                            FlowDocumentReport.AddTypographySymbol("τ", "max", FontVariants.Subscript),
                            new Paragraph(new Run(dTaumax.ToString("F2"))),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));

                // These two rows cover the bending moment at the web centre. Moments are labelled
                // Nm, while the radial force rows below use N.
                FlowDocumentReport.AddTableRow(sectionTable,
                            new Paragraph(new Run("Max bending moment (center of web)")),
                            FlowDocumentReport.AddTypographySymbol("M", "BRFmax", FontVariants.Subscript),
                            new Paragraph(new Run(dMBRFmax.ToString("F2"))), new Paragraph(new Run("Nm")));

                FlowDocumentReport.AddTableRow(sectionTable,
                            new Paragraph(new Run("Min bending moment (center of web)")),
                            FlowDocumentReport.AddTypographySymbol("M", "BRFmin", FontVariants.Subscript),
                            new Paragraph(new Run(dMBRFmin.ToString("F2"))), new Paragraph(new Run("Nm")));
                // These rows hold the radial force acting on the web, shown in N with the same two
                // decimals as the moments.
                FlowDocumentReport.AddTableRow(sectionTable,
                            new Paragraph(new Run("Max radial force related to web")),
                            FlowDocumentReport.AddTypographySymbol("Q", "RFmax", FontVariants.Subscript),
                            new Paragraph(new Run(dQRFmax.ToString("F2"))), new Paragraph(new Run("N")));
                FlowDocumentReport.AddTableRow(sectionTable,
                            new Paragraph(new Run("Min radial force related to web")),
                            FlowDocumentReport.AddTypographySymbol("Q", "RFmin", FontVariants.Subscript),
                            new Paragraph(new Run(dQRFmin.ToString("F2"))), new Paragraph(new Run("N")));

                // These rows hold the bending moment at the crankpin oil bore outlet. The journal
                // oil bore pair at the end of the table mirrors them with the BOG subscripts.
                FlowDocumentReport.AddTableRow(sectionTable,
                            new Paragraph(new Run("Max bending moment (outlet of crankpin oil bore)")),
                            FlowDocumentReport.AddTypographySymbol("M", "BOmax", FontVariants.Subscript),
                            new Paragraph(new Run(dMBOmax.ToString("F2"))), new Paragraph(new Run("Nm")));
                FlowDocumentReport.AddTableRow(sectionTable,
                            new Paragraph(new Run("Min bending moment (outlet of crankpin oil bore)")),
                            FlowDocumentReport.AddTypographySymbol("M", "BOmin", FontVariants.Subscript),
                            new Paragraph(new Run(dMBOmin.ToString("F2"))), new Paragraph(new Run("Nm")));
                // These rows hold the connecting-rod radial force. Its symbol is R with a plain
                // max/min subscript rather than a location code.
                FlowDocumentReport.AddTableRow(sectionTable,
                            new Paragraph(new Run("Max radial force from connecting rod")),
                            FlowDocumentReport.AddTypographySymbol("R", "max", FontVariants.Subscript),
                            new Paragraph(new Run(dRmax.ToString("F2"))), new Paragraph(new Run("N")));
                FlowDocumentReport.AddTableRow(sectionTable,
                            new Paragraph(new Run("Min radial force from connecting rod")),
                            FlowDocumentReport.AddTypographySymbol("R", "min", FontVariants.Subscript),
                            new Paragraph(new Run(dRmin.ToString("F2"))), new Paragraph(new Run("N")));

                // The last pair is the journal oil bore outlet, which closes the manual-input
                // table.
                FlowDocumentReport.AddTableRow(sectionTable,
                            new Paragraph(new Run("Max bending moment (outlet of journal oil bore)")),
                            FlowDocumentReport.AddTypographySymbol("M", "BOGmax", FontVariants.Subscript),
                            new Paragraph(new Run(dMBOGmax.ToString("F2"))), new Paragraph(new Run("Nm")));
                FlowDocumentReport.AddTableRow(sectionTable,
                            new Paragraph(new Run("Min bending moment (outlet of journal oil bore)")),
                            FlowDocumentReport.AddTypographySymbol("M", "BOGmin", FontVariants.Subscript),
                            new Paragraph(new Run(dMBOGmin.ToString("F2"))), new Paragraph(new Run("Nm")));
            }
        }

        /// <summary>
        /// Appends the "Crankshaft geometry" heading and a four-column table to the document. Which
        /// rows appear depends on the crankshaft type and on isMELVENIX.
        /// </summary>
        private void AddGeometryData(FlowDocument builder, bool isMELVENIX, bool isCIMAC)
        {
            // The total width is 369 + 31 + 157 + 62 = 619 units. The narrow second column is the
            // symbol column, which most rows here fill with string.Empty, so only the angle rows
            // below put a symbol in it.
            const double ColWidth1 = 369;
            const double ColWidth2 = 31;
            const double ColWidth3 = 157;
            const double ColWidth4 = 62;
            FlowDocumentReport.AppendLine(builder);
            FlowDocumentReport.WriteText(builder, "Crankshaft geometry", true, false);
            var sectionTable = new Table();
            builder.Blocks.Add(sectionTable);
            sectionTable.Columns.Add(new TableColumn());
            sectionTable.Columns.Add(new TableColumn());
            sectionTable.Columns.Add(new TableColumn());
            sectionTable.Columns.Add(new TableColumn());

            sectionTable.Columns[0].Width = new GridLength(ColWidth1);
            sectionTable.Columns[1].Width = new GridLength(ColWidth2);
            sectionTable.Columns[2].Width = new GridLength(ColWidth3);
            sectionTable.Columns[3].Width = new GridLength(ColWidth4);
            sectionTable.RowGroups.Add(new TableRowGroup());
            // Any Type other than SemiBuilt prints "Solid forged", not only an explicit
            // solid-forged value.
            FlowDocumentReport.AddTableRow(sectionTable, "Type of Crankshaft", string.Empty,
                Model.Geometry.Type == CrankShaftType.SemiBuilt ? "Semibuilt" : "Solid forged", string.Empty);
            // The value and the unit label both come from CalculationContext for the same
            // quantity. The unit is looked up from the quantity's runtime type via GetType(), so
            // the label follows the quantity's type. "F1" rounds to one decimal, for example
            // 45.678 shows as "45.7".
            FlowDocumentReport.AddTableRow(sectionTable, "Diameter (D)", string.Empty, CalculationContext.GetDisplayUnitAmount2(Model.Geometry.CrankpinDiameter).ToString("F1"),
                CalculationContext.GetUnitName(Model.Geometry.CrankpinDiameter.GetType()));
            FlowDocumentReport.AddTableRow(sectionTable, "Axial bore (DBH)", string.Empty,
                CalculationContext.GetDisplayUnitAmount2(Model.Geometry.CrankpinBoreDiameter).ToString("F1"), CalculationContext.GetUnitName(Model.Geometry.CrankpinBoreDiameter.GetType()));
            FlowDocumentReport.AddTableRow(sectionTable, "Fillet radius (RH)", string.Empty,
                CalculationContext.GetDisplayUnitAmount2(Model.Geometry.CrankpinFilletRadius).ToString("F1"), CalculationContext.GetUnitName(Model.Geometry.CrankpinFilletRadius.GetType()));
            FlowDocumentReport.AddTableRow(sectionTable, "Fillet recess (TH)", string.Empty,
                CalculationContext.GetDisplayUnitAmount2(Model.Geometry.CrankpinRecess).ToString("F1"), CalculationContext.GetUnitName(Model.Geometry.CrankpinRecess.GetType()));
            FlowDocumentReport.AddTableRow(sectionTable, "Diameter (DG)", string.Empty,
                CalculationContext.GetDisplayUnitAmount2(Model.Geometry.JournalDiameter).ToString("F1"), CalculationContext.GetUnitName(Model.Geometry.JournalDiameter.GetType()));
            FlowDocumentReport.AddTableRow(sectionTable, "Axial bore (DBG)", string.Empty,
                CalculationContext.GetDisplayUnitAmount2(Model.Geometry.JournalBoreDiameter).ToString("F1"), CalculationContext.GetUnitName(Model.Geometry.JournalBoreDiameter.GetType()));
            FlowDocumentReport.AddTableRow(sectionTable, "Fillet radius (RG)", string.Empty,
                CalculationContext.GetDisplayUnitAmount2(Model.Geometry.JournalFilletRadius).ToString("F1"), CalculationContext.GetUnitName(Model.Geometry.JournalFilletRadius.GetType()));
            // Only the journal recess depends on the type. The crankpin recess (TH) above is
            // printed for every crankshaft type.
            if (Model.Geometry.Type != CrankShaftType.SemiBuilt)
            {
                FlowDocumentReport.AddTableRow(sectionTable, "Fillet recess (TG)", string.Empty,
                    CalculationContext.GetDisplayUnitAmount2(Model.Geometry.JournalRecess).ToString("F1"),
                    CalculationContext.GetUnitName(Model.Geometry.JournalRecess.GetType()));
            }
            FlowDocumentReport.AddTableRow(sectionTable, "Web thickness (W)*", string.Empty,
                CalculationContext.GetDisplayUnitAmount2(Model.Geometry.WebThickness).ToString("F1"), CalculationContext.GetUnitName(Model.Geometry.WebThickness.GetType()));
            FlowDocumentReport.AddTableRow(sectionTable, "Web width (B)*", string.Empty,
                CalculationContext.GetDisplayUnitAmount2(Model.Geometry.WebWidth).ToString("F1"), CalculationContext.GetUnitName(Model.Geometry.WebWidth.GetType()));
            FlowDocumentReport.AddTableRow(sectionTable, "Pin eccentricity (E)", string.Empty,
                CalculationContext.GetDisplayUnitAmount2(Model.Geometry.CrankpinEccentricity).ToString("F1"), CalculationContext.GetUnitName(Model.Geometry.CrankpinEccentricity.GetType()));
            FlowDocumentReport.AddTableRow(sectionTable, "Pin overlap (S)", string.Empty,
                CalculationContext.GetDisplayUnitAmount2(Model.Geometry.CrankpinOverlap).ToString("F1"), CalculationContext.GetUnitName(Model.Geometry.CrankpinOverlap.GetType()));

            // The semibuilt branch adds seven shrink-fit rows in place of the oil bore rows.
            // Shrink-fit lengths use "F2" where most lengths use "F1", for example 0.035 shows as
            // "0.04" rather than "0.0".
            if (Model.Geometry.Type == CrankShaftType.SemiBuilt)
            {
                // These two factors are plain doubles formatted directly, with no unit conversion
                // and an empty unit cell. Friction uses "F3", so 0.15 prints as "0.150".
                FlowDocumentReport.AddTableRow(sectionTable, "Safety factor against slipping (SR)", string.Empty,
                    Model.Geometry.SafetyAgainstSlipping.ToString("F1"), string.Empty);
                FlowDocumentReport.AddTableRow(sectionTable, "Coefficient of static friction (μ)", string.Empty,
                    Model.Geometry.FrictionCoefficient.ToString("F3"), string.Empty);
                FlowDocumentReport.AddTableRow(sectionTable, "Shrink diameter (DS)", string.Empty,
                    CalculationContext.GetDisplayUnitAmount2(Model.Geometry.DiameterShrinkfit).ToString("F2"), CalculationContext.GetUnitName(Model.Geometry.DiameterShrinkfit.GetType()));
                FlowDocumentReport.AddTableRow(sectionTable, "Length of shrink-fit (LS)", string.Empty,
                    CalculationContext.GetDisplayUnitAmount2(Model.Geometry.LengthShrinkfit).ToString("F2"), CalculationContext.GetUnitName(Model.Geometry.LengthShrinkfit.GetType()));
                // This row uses the same F2 conversion as the other shrink-fit dimensions. The
                // "see fig. 8" text is part of the printed label.
                FlowDocumentReport.AddTableRow(sectionTable, "Outside diameter of web (2X) or (DA), see fig. 8", string.Empty,
                    CalculationContext.GetDisplayUnitAmount2(Model.Geometry.DiameterWeb).ToString("F2"), CalculationContext.GetUnitName(Model.Geometry.DiameterWeb.GetType()));
                // This distance uses "F1", unlike its F2 neighbours in this branch.
                FlowDocumentReport.AddTableRow(sectionTable, "Distance between adjacent generating lines of journal and pin (y)", string.Empty,
                    CalculationContext.GetDisplayUnitAmount2(Model.Geometry.DistanceBetweenAdjacentBearings).ToString("F1"), CalculationContext.GetUnitName(Model.Geometry.DistanceBetweenAdjacentBearings.GetType()));
                // The upper and lower shrink-fit amounts are printed as separate rows from two
                // separate geometry properties.
                FlowDocumentReport.AddTableRow(sectionTable, "Amount of shrink-fit (upper tolerance)", string.Empty,
                    CalculationContext.GetDisplayUnitAmount2(Model.Geometry.Oversize).ToString("F2"), CalculationContext.GetUnitName(Model.Geometry.Oversize.GetType()));
                FlowDocumentReport.AddTableRow(sectionTable, "Amount of shrink-fit (lower tolerance)", string.Empty,
                    CalculationContext.GetDisplayUnitAmount2(Model.Geometry.OverSizeLower).ToString("F2"), CalculationContext.GetUnitName(Model.Geometry.OverSizeLower.GetType()));
            }
            else
            {
                // These two extra angle rows appear only when isMELVENIX is set. The order stays
                // crankpin position, crankpin deviation, lower crankpin position, journal
                // deviation, journal position.
                if (isMELVENIX)
                {
                    // The angle rows use the Paragraph overload so the symbol column can show a
                    // Greek letter with a subscript. Angles also pass through
                    // GetDisplayUnitAmount2 and GetUnitName, so their unit text comes from the
                    // quantity's type, like the lengths.
                    FlowDocumentReport.AddTableRow(sectionTable, new Paragraph(new Run("Angular position of crankpin oil bore")),
                        FlowDocumentReport.AddTypographySymbol("Ψ", "H", FontVariants.Subscript),
                        new Paragraph(new Run(CalculationContext.GetDisplayUnitAmount2(Model.Geometry.PSIH).ToString("F1"))),
                           new Paragraph(new Run(CalculationContext.GetUnitName(Model.Geometry.PSIH.GetType()))));
                    FlowDocumentReport.AddTableRow(sectionTable, new Paragraph(new Run("Angular deviation of crankpin oil hole")),
                        FlowDocumentReport.AddTypographySymbol("Φ", "H", FontVariants.Subscript),
                        new Paragraph(new Run(CalculationContext.GetDisplayUnitAmount2(Model.Geometry.PhiH).ToString("F1"))),
                           new Paragraph(new Run(CalculationContext.GetUnitName(Model.Geometry.PhiH.GetType()))));
                }
                // This is the ψ row with an empty subscript string. It is printed for every
                // non-semibuilt crankshaft, whatever isMELVENIX is.
                FlowDocumentReport.AddTableRow(sectionTable, new Paragraph(new Run("Angular position of crankpin oil hole")),
                                FlowDocumentReport.AddTypographySymbol("ψ", "", FontVariants.Subscript),
                               new Paragraph(new Run(CalculationContext.GetDisplayUnitAmount2(Model.Geometry.PsiHlower).ToString("F1"))),
                            new Paragraph(new Run(CalculationContext.GetUnitName(Model.Geometry.PsiHlower.GetType()))));
                // This is the same isMELVENIX condition as above. It is split so that the
                // unconditional ψ row stays between the crankpin and journal angle rows.
                if (isMELVENIX)
                {
                    FlowDocumentReport.AddTableRow(sectionTable, new Paragraph(new Run("Angular deviation of journal oil hole")),
                        FlowDocumentReport.AddTypographySymbol("Φ", "G", FontVariants.Subscript),
                        new Paragraph(new Run(CalculationContext.GetDisplayUnitAmount2(Model.Geometry.PhiG).ToString("F1"))),
                           new Paragraph(new Run(CalculationContext.GetUnitName(Model.Geometry.PhiG.GetType()))));
                    FlowDocumentReport.AddTableRow(sectionTable, new Paragraph(new Run("Angular position of journal oil bore")),
                        FlowDocumentReport.AddTypographySymbol("Ψ", "G", FontVariants.Subscript),
                        new Paragraph(new Run(CalculationContext.GetDisplayUnitAmount2(Model.Geometry.PSIG).ToString("F1"))),
                           new Paragraph(new Run(CalculationContext.GetUnitName(Model.Geometry.PSIG.GetType()))));
                }
                // The oil bore diameters appear only in the non-semibuilt branch, after the angle
                // rows.
                FlowDocumentReport.AddTableRow(sectionTable, "Diam. of oil bore in crankpin (DO)", string.Empty,
                    CalculationContext.GetDisplayUnitAmount2(Model.Geometry.CrankpinOilholeDiameter).ToString("F1"), CalculationContext.GetUnitName(Model.Geometry.CrankpinOilholeDiameter.GetType()));
                FlowDocumentReport.AddTableRow(sectionTable, "Diam. of oil bore in journal (DOG)", string.Empty,
                    CalculationContext.GetDisplayUnitAmount2(Model.Geometry.JournalOilholeDiameter).ToString("F1"), CalculationContext.GetUnitName(Model.Geometry.JournalOilholeDiameter.GetType()));
            }
            // The five distance rows are shared by both branches and close the table. Counting
            // every row, a semibuilt shaft gives 8 + 4 + 7 + 5 = 24 rows, and any other type gives
            // 21, or 25 when isMELVENIX adds its four angle rows.
            FlowDocumentReport.AddTableRow(sectionTable, "Distance (L3)", string.Empty,
                CalculationContext.GetDisplayUnitAmount2(Model.Geometry.L3).ToString("F1"), CalculationContext.GetUnitName(Model.Geometry.L3.GetType()));
            FlowDocumentReport.AddTableRow(sectionTable, "Distance (L1, left)", string.Empty,
                CalculationContext.GetDisplayUnitAmount2(Model.Geometry.L1Left).ToString("F1"), CalculationContext.GetUnitName(Model.Geometry.L1Left.GetType()));
            // The left and right L1 and L2 values are separate properties and are printed one
            // after another as left, right.
            FlowDocumentReport.AddTableRow(sectionTable, "Distance (L1, right)", string.Empty,
                CalculationContext.GetDisplayUnitAmount2(Model.Geometry.L1Right).ToString("F1"), CalculationContext.GetUnitName(Model.Geometry.L1Right.GetType()));
            FlowDocumentReport.AddTableRow(sectionTable, "Distance (L2, left)", string.Empty,
                CalculationContext.GetDisplayUnitAmount2(Model.Geometry.L2Left).ToString("F1"), CalculationContext.GetUnitName(Model.Geometry.L2Left.GetType()));
            FlowDocumentReport.AddTableRow(sectionTable, "Distance (L2, right)", string.Empty,
                CalculationContext.GetDisplayUnitAmount2(Model.Geometry.L2Right).ToString("F1"), CalculationContext.GetUnitName(Model.Geometry.L2Right.GetType()));
        }
    }

}
