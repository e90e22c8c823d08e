/*
 * Appends a "Calculated nominal bending stresses" section to a WPF FlowDocument: a blank line, a
 * heading, then a four-column table whose rows each hold a description, a symbol, a value and a
 * unit. Values come from fields of the partial CalculationResult class and are formatted to two
 * decimals. Rows for max and min quantities appear only when Model.CurrentMethodName is "Load",
 * and the oil bore rows appear only when Model.Geometry.ShowOilBoreResults is true. Layout, sub-
 * and superscript symbols and row creation go through the FlowDocumentReport helpers.
 */
using GALDALOR.NMCP.Common.Win;
using GALDALOR.Brix.Units;
using System.Windows.Documents;
using System.Windows;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    /// <summary>
    /// Calculation results from the threshold methods.
    /// </summary>
    public partial class CalculationResult
    {
        /// <summary>
        /// Builds the section in place on the caller's document and returns nothing. The rows come
        /// out in a fixed order, and the two switches above only leave out groups of rows inside
        /// that order.
        /// </summary>
        private void AddNominalBendingStress(FlowDocument builder)
        {
			// Widths are fixed GridLength values in device-independent units. The four columns
			// total 621 and take, in order, the description, the symbol, the value and the unit.
			double column1Width = 438;
			double column2Width = 50;
			double column3Width = 90;
			double column4Width = 43;

			FlowDocumentReport.AppendLine(builder);
			FlowDocumentReport.WriteText(builder, "Calculated nominal bending stresses", true, false);

			var table = new Table();
			// The table is added to the document before it is filled. WPF holds the same object,
			// so rows added later still show in the output.
			builder.Blocks.Add(table);
			table.Columns.Add(new TableColumn());
			table.Columns.Add(new TableColumn());
			table.Columns.Add(new TableColumn());
			table.Columns.Add(new TableColumn());

			// Columns are indexed only after the four Add calls above; indexing a column before it
			// exists would throw.
			table.Columns[0].Width = new GridLength(column1Width);
			table.Columns[1].Width = new GridLength(column2Width);
			table.Columns[2].Width = new GridLength(column3Width);
			table.Columns[3].Width = new GridLength(column4Width);

			// A WPF Table holds rows only through a TableRowGroup, so a group must exist before
			// any row is added.
			table.RowGroups.Add(new TableRowGroup());

			// The empirical factor has no unit, but an empty fourth cell is still passed so that
			// every row has four cells.
			FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Empirical factor")),
							FlowDocumentReport.AddTypographySymbol("K", "e", FontVariants.Subscript),
							new Paragraph(new Run(dKe.ToString("F2"))),
							new Paragraph(new Run(string.Empty)));

			// "F2" uses the current culture, so the decimal separator follows it; 12345.678 prints
			// as "12345.68". The stored value is multiplied by the ratio of the two Volume unit
			// constants so that it matches the mm³ label in the last cell.
			FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("First moment of area (cross section of web)")),
							FlowDocumentReport.AddTypographySymbol("W", "eqw", FontVariants.Subscript),
							new Paragraph(new Run((dWeqw * (Volume.MeterCubed / Volume.MillimeterCubed)).ToString("F2"))),
							FlowDocumentReport.AddTypographySymbol("mm", "3", FontVariants.Superscript));

			// Same scaling as above, using the ratio of the Area unit constants to match the mm²
			// label.
			FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Area (cross section of web)")),
							new Paragraph(new Run("F")),
							new Paragraph(new Run((dF * (Area.MeterSquared / Area.MillimeterSquared)).ToString("F2"))),
							FlowDocumentReport.AddTypographySymbol("mm", "2", FontVariants.Superscript));

			// The method name is compared exactly and case-sensitively. Under any other name the
			// max and min moment rows are left out, and the alternating and mean rows follow the
			// area row directly.
			if (Model.CurrentMethodName == "Load")
			{
				FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Max bending moment (center of web)")),
							FlowDocumentReport.AddTypographySymbol("M", "BRFmax", FontVariants.Subscript),
							new Paragraph(new Run(dMBRFmax.ToString("F2"))),
							new Paragraph(new Run("Nm")));

				FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Min bending moment (center of web)")),
							FlowDocumentReport.AddTypographySymbol("M", "BRFmin", FontVariants.Subscript),
							new Paragraph(new Run(dMBRFmin.ToString("F2"))),
							new Paragraph(new Run("Nm")));
			}

			// Alternating and mean moments are printed under every method, so these rows do not
			// depend on the "Load" check.
			FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Alternating bending moment (center of web)")),
							FlowDocumentReport.AddTypographySymbol("M", "BRFN", FontVariants.Subscript),
							new Paragraph(new Run(dMBRFN.ToString("F2"))),
							new Paragraph(new Run("Nm")));

			FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Mean bending moment (center of web)")),
							FlowDocumentReport.AddTypographySymbol("M", "BRFNM", FontVariants.Subscript),
							new Paragraph(new Run(dMBRFNM.ToString("F2"))),
							new Paragraph(new Run("Nm")));

			FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Alternating bending stress (web cross section)")),
							FlowDocumentReport.AddTypographySymbol("σ", "BFN", FontVariants.Subscript),
							new Paragraph(new Run(dSigmaBFN.ToString("F2"))),
							FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));

			FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Mean compressive stress (web cross section)")),
							FlowDocumentReport.AddTypographySymbol("σ", "BFNM", FontVariants.Subscript),
							new Paragraph(new Run(dSigmaBFNM.ToString("F2"))),
							FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));

			// Max and min radial forces on the web follow the same "Load" rule as the bending
			// moments above.
			if (Model.CurrentMethodName == "Load")
			{
				FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Max radial force related to web")),
							FlowDocumentReport.AddTypographySymbol("Q", "RFmax", FontVariants.Subscript),
							new Paragraph(new Run(dQRFmax.ToString("F2"))),
							new Paragraph(new Run("N")));

				FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Min radial force related to web")),
							FlowDocumentReport.AddTypographySymbol("Q", "RFmin", FontVariants.Subscript),
							new Paragraph(new Run(dQRFmin.ToString("F2"))),
							new Paragraph(new Run("N")));
			}
           
            FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Alternating radial force related to web")),
							FlowDocumentReport.AddTypographySymbol("Q", "RFN", FontVariants.Subscript),
							new Paragraph(new Run(dQRFN.ToString("F2"))),
							new Paragraph(new Run("N")));

			FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Mean radial force related to web")),
								FlowDocumentReport.AddTypographySymbol("Q", "RFNM", FontVariants.Subscript),
								new Paragraph(new Run(dQRFNM.ToString("F2"))),
								new Paragraph(new Run("N")));

			FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Alternating compressive stress (web cross section)")),
							FlowDocumentReport.AddTypographySymbol("σ", "QFN", FontVariants.Subscript),
							new Paragraph(new Run(dSigmaQFN.ToString("F2"))),
							FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));

			FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Mean compressive stress (web cross section)")),
							FlowDocumentReport.AddTypographySymbol("σ", "QFNM", FontVariants.Subscript),
							new Paragraph(new Run(dSigmaQFNM.ToString("F2"))),
							FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));

			// The value gets the same Volume ratio scaling as the web row at the top of the table.
			FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("First moment of area")),
							FlowDocumentReport.AddTypographySymbol("W", "e", FontVariants.Subscript),
							new Paragraph(new Run((dWe * (Volume.MeterCubed / Volume.MillimeterCubed)).ToString("F2"))),
							FlowDocumentReport.AddTypographySymbol("N/mm", "3", FontVariants.Superscript));

			// The whole oil bore block, covering both the crankpin and the journal outlets, is
			// skipped when ShowOilBoreResults is false, and the table then goes straight to the
			// connecting rod rows.
			if (Model.Geometry.ShowOilBoreResults)
			{
				// Inside the oil bore block the max and min rows still need the "Load" method, so
				// both conditions must hold for these two rows.
				if (Model.CurrentMethodName == "Load")
				{
					FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Max bending moment (outlet of crankpin oil bore)")),
							FlowDocumentReport.AddTypographySymbol("M", "BOmax", FontVariants.Subscript),
							new Paragraph(new Run(dMBOmax.ToString("F2"))),
							new Paragraph(new Run("Nm")));

					FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Min bending moment (outlet of crankpin oil bore)")),
							FlowDocumentReport.AddTypographySymbol("M", "BOmin", FontVariants.Subscript),
							new Paragraph(new Run(dMBOmin.ToString("F2"))),
							new Paragraph(new Run("Nm")));
				}

				FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Alternating bending moment (outlet of crankpin oil bore)")),
							FlowDocumentReport.AddTypographySymbol("M", "BON", FontVariants.Subscript),
							new Paragraph(new Run(dMBON.ToString("F2"))),
							new Paragraph(new Run("Nm")));

				FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Mean bending moment (outlet of crankpin oil bore)")),
							FlowDocumentReport.AddTypographySymbol("M", "BONM", FontVariants.Subscript),
							new Paragraph(new Run(dMBONM.ToString("F2"))),
							new Paragraph(new Run("Nm")));

				FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Alt. bending stress (outlet of crankpin oil bore)")),
							FlowDocumentReport.AddTypographySymbol("σ", "BON", FontVariants.Subscript),
							new Paragraph(new Run(dSigmaBON.ToString("F2"))),
							FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));

				FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Mean bending stress (outlet of crankpin oil bore)")),
							FlowDocumentReport.AddTypographySymbol("σ", "BONM", FontVariants.Subscript),
							new Paragraph(new Run(dSigmaBONM.ToString("F2"))),
							FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));

				if (Model.CurrentMethodName == "Load")
				{
					// The max and min rows for the journal oil bore print a literal "-" in the
					// value cell and read no field.
					FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Max bending moment (outlet of journal oil bore)")),
							FlowDocumentReport.AddTypographySymbol("M", "BOGmax", FontVariants.Subscript),
							new Paragraph(new Run("-")),
							new Paragraph(new Run("Nm")));

					FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Min bending moment (outlet of journal oil bore)")),
							FlowDocumentReport.AddTypographySymbol("M", "BOGmin", FontVariants.Subscript),
							new Paragraph(new Run("-")),
							new Paragraph(new Run("Nm")));
				}

				FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Alternating bending moment (outlet of journal oil bore)")),
							FlowDocumentReport.AddTypographySymbol("M", "BONG", FontVariants.Subscript),
							new Paragraph(new Run(dMBONG.ToString("F2"))),
							new Paragraph(new Run("Nm")));

                // Under "Load" an exact zero prints as "-" in place of "0.00". Under any other
                // method a zero prints as "0.00", and a nonzero value prints normally either way,
                // so 0 gives "-" only with "Load".
                string strMessage = (Model.CurrentMethodName == "Load" && dMBONGM == 0) ? "-" : dMBONGM.ToString("F2");

				FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Mean bending moment (outlet of journal oil bore)")),
							FlowDocumentReport.AddTypographySymbol("M", "BONGM", FontVariants.Subscript),
							new Paragraph(new Run(strMessage)),
							new Paragraph(new Run("Nm")));

				// The alternating stress has no dash rule, so a zero here always prints as "0.00".
				FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Alt. bending stress (outlet of journal oil bore)")),
							FlowDocumentReport.AddTypographySymbol("σ", "BONG", FontVariants.Subscript),
							new Paragraph(new Run(dSigmaBONG.ToString("F2"))),
							FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));

                // The same string variable is reused with the same rule, now applied to the mean
                // stress: "-" only when the method is "Load" and the value is exactly zero.
                strMessage = (Model.CurrentMethodName == "Load" && dSigmaBONGM == 0) ? "-" : dSigmaBONGM.ToString("F2");

				FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Mean bending stress (outlet of journal oil bore)")),
							FlowDocumentReport.AddTypographySymbol("σ", "BONGM", FontVariants.Subscript),
							new Paragraph(new Run(strMessage)),
							FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
			}

			// The connecting rod force rows come last and appear only under "Load", whatever the
			// oil bore setting.
			if (Model.CurrentMethodName == "Load")
			{
				FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Max radial force from connecting rod")),
							FlowDocumentReport.AddTypographySymbol("R", "max", FontVariants.Subscript),
							new Paragraph(new Run(dRmax.ToString("F2"))),
							new Paragraph(new Run("N")));

				FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Min radial force from connecting rod")),
							FlowDocumentReport.AddTypographySymbol("R", "min", FontVariants.Subscript),
							new Paragraph(new Run(dRmin.ToString("F2"))),
							new Paragraph(new Run("N")));
			}
		}
	}
}
