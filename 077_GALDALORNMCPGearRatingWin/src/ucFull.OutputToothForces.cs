/*
 * Writes the nominal tooth-force section of a report for one load case into a WPF FlowDocument. It
 * first calls _data.GetLoadData(iLc), then reads every value from _output.LoadCaseResults[iLc -
 * 1]. For cylindrical gears it appends four force rows to one table, in kN. For other gears it
 * writes fixed-width text lines of axial, radial and tilt-moment values, then adds two tangential
 * rows and, under ISO 10300, a normal-force row.
 */
using System.Windows;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;

using System.Windows.Documents;
using System.Windows.Controls;
using Table = System.Windows.Documents.Table;
using FontVariants = System.Windows.FontVariants;

namespace GALDALOR.NMCP.GearRating.Win
{
	public partial class ucFull : TabPageBaseClass
    {
        /// <summary>
        /// iLc is 1-based: iLc = 1 reads LoadCaseResults[0], and iLc = 0 would index -1 and throw.
        /// </summary>
        private void OutputToothForces(FlowDocument doc, int iLc)
        {
            // Called before any result is read, with the same iLc that is later shifted to a
            // zero-based index.
            _data.GetLoadData(iLc);

            Table t1 = AddTable(doc);
            // A one-cell blank row goes ahead of the heading row in the new table.
            FlowDocumentReport.AddTableRow(t1, new[] { "" });
            FlowDocumentReport.AddTableRow(t1, new[] { "Nominal tooth forces" }, 13, true);
            if (_output.IsCylGear)
            {
                // t, t2, t3 and t4 are only aliases of t1, so every row lands in the same table in
                // the order written.
                Table t = t1;
                // Each row has five cells: a label ending in a subscripted symbol, a blank, the
                // value, a blank and the unit. The value is divided by 1000 and formatted with
                // "F2", so 12340 becomes "12.34".
                t.AddTableRow(new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Tangential force at reference diameter, F", "t", FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run((_output.LoadCaseResults[iLc - 1].F_t_TangentLoad/1000).ToString("F2"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("kN"))
                });
                Table t2 = t1;
                t2.AddTableRow(new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Tangential force at base diameter, F", "bt", FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run((_output.LoadCaseResults[iLc - 1].F_bt_TangBaseLoad/1000).ToString("F2"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("kN"))
                });
                Table t3 = t1;
                t3.AddTableRow(new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Radial force, F", "r", FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run((_output.LoadCaseResults[iLc - 1].F_r_RadialForce/1000).ToString("F2"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("kN"))
                });
                Table t4 = t1;
                t4.AddTableRow(new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Axial force, F", "a", FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run((_output.LoadCaseResults[iLc - 1].F_a_AxialForce/1000).ToString("F2"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("kN"))
                });
            }
            else
            {
                // In this branch the force and moment grid is written as plain text lines through
                // doc.WriteText, not as table rows.
                doc.WriteText("TOOTH FORCE REACTIONS (kN) AND TILT MOMENTS (kNm) :");
                doc.WriteText("HELIX ANGLE AND DIRECTION OF ROTATION ...");
                doc.WriteText("NOTE: THE SHAFT ROTATION IS VIEWED FROM THE CONE APEX");
                // The eight header columns are four rotation and driving cases, each with a pinion
                // value and a wheel value.
                doc.WriteText("               ...EQUAL       ...OPPOSITE       ...EQUAL       ...OPPOSITE:");
                doc.WriteText("           PINION DRIVING                   GEAR WHEEL DRIVING");
                doc.WriteText("           PINION   WHEEL  PINION   WHEEL   PINION   WHEEL  PINION   WHEEL");

                // The nine-space prefix indents each value line past the row labels such as "AXIAL
                // :".
                string space = "         ";
                doc.WriteText("AXIAL    :");
                // The gear-wheel-driving half repeats the pinion-driving values with the pairs
                // swapped: 11, 21, 12, 22 are followed by 12, 22, 11, 21. The fifth value passes 9
                // where the others pass 8, which sets off the second half.
                doc.WriteText(space +
                          _output.LoadCaseResults[iLc - 1].Faxial11.Fmt(2, 8) +
                          _output.LoadCaseResults[iLc - 1].Faxial21.Fmt(2, 8) +
                          _output.LoadCaseResults[iLc - 1].Faxial12.Fmt(2, 8) +
                          _output.LoadCaseResults[iLc - 1].Faxial22.Fmt(2, 8) +
                          _output.LoadCaseResults[iLc - 1].Faxial12.Fmt(2, 9) +
                          _output.LoadCaseResults[iLc - 1].Faxial22.Fmt(2, 8) +
                          _output.LoadCaseResults[iLc - 1].Faxial11.Fmt(2, 8) +
                          _output.LoadCaseResults[iLc - 1].Faxial21.Fmt(2, 8));

                doc.WriteText("RADIAL   :");
                // The radial line uses the same column order and widths as the axial line.
                doc.WriteText(space +
                          _output.LoadCaseResults[iLc - 1].Fradial11.Fmt(2, 8) +
                          _output.LoadCaseResults[iLc - 1].Fradial21.Fmt(2, 8) +
                          _output.LoadCaseResults[iLc - 1].Fradial12.Fmt(2, 8) +
                          _output.LoadCaseResults[iLc - 1].Fradial22.Fmt(2, 8) +
                          _output.LoadCaseResults[iLc - 1].Fradial12.Fmt(2, 9) +
                          _output.LoadCaseResults[iLc - 1].Fradial22.Fmt(2, 8) +
                          _output.LoadCaseResults[iLc - 1].Fradial11.Fmt(2, 8) +
                          _output.LoadCaseResults[iLc - 1].Fradial21.Fmt(2, 8));

                doc.WriteText("TILT MOM.:");
                // Tilt moments follow the same order and widths. The header gives their unit as
                // kNm.
                doc.WriteText(space +
                          _output.LoadCaseResults[iLc - 1].Tiltm11.Fmt(2, 8) +
                          _output.LoadCaseResults[iLc - 1].Tiltm21.Fmt(2, 8) +
                          _output.LoadCaseResults[iLc - 1].Tiltm12.Fmt(2, 8) +
                          _output.LoadCaseResults[iLc - 1].Tiltm22.Fmt(2, 8) +
                          _output.LoadCaseResults[iLc - 1].Tiltm12.Fmt(2, 9) +
                          _output.LoadCaseResults[iLc - 1].Tiltm22.Fmt(2, 8) +
                          _output.LoadCaseResults[iLc - 1].Tiltm11.Fmt(2, 8) +
                          _output.LoadCaseResults[iLc - 1].Tiltm21.Fmt(2, 8));
                // This row reads the same F_t_TangentLoad field as the cylindrical branch, but
                // labels it as the force at mid section.
                Table t = t1;
                t.AddTableRow(new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Tangential force at mid section, F", "mt", FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run((_output.LoadCaseResults[iLc - 1].F_t_TangentLoad/1000).ToString("F2"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("kN"))
                });
                // Likewise, F_bt_TangBaseLoad is shown here under a mid-section, base-diameter
                // label.
                Table t2 = t1;
                t2.AddTableRow(new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Tangential force at mid section, base diameter, F", "mbt", FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run((_output.LoadCaseResults[iLc - 1].F_bt_TangBaseLoad/1000).ToString("F2"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run("kN"))
                });
                // The normal-force row is added only when IsISO10300 is set. Otherwise this branch
                // adds just the two tangential rows.
                if (_output.IsISO10300)
                {
                    Table t3 = t1;
                    t3.AddTableRow(new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Nominal normal force of the virtual cylindrical, F", "n", FontVariants.Subscript),
                        new Paragraph(new Run()),
                        new Paragraph(new Run((_output.LoadCaseResults[iLc - 1].F_n/1000).ToString("F2"))),
                        new Paragraph(new Run()),
                        new Paragraph(new Run("kN"))
                    });
                }
            }
        }

	}
}
