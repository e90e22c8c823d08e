/*
 * Builds the hardness-margin part of a flow-document report for either the pinion or the wheel.
 * Each margin is read either from the simplified ice-class results or from the results of one load
 * case. The material type of the chosen gear then decides which rows go into a new table. A
 * hardness picture may be appended below it. The pinion value goes in the second cell of a row and
 * the wheel value in the fourth, so the two gears fill different columns. Unless
 * simplifiedIceClass is true, iLc must be a 1-based load case number, because results are read at
 * iLc - 1.
 */
using System.Windows.Forms;
using System.IO;
using System.Windows.Documents;
using System.Windows;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;


namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucFull : TabPageBaseClass
    {
        #region "Flow Documents"

        /// <summary>
        /// Output Hardness Margin for wheel or pinion.
        /// </summary>
        private void OutputHardnessMarginPinWheel(FlowDocument doc, int iLc, int iPw, bool simplifiedIceClass, Stream pHardnessImage, Stream wHardnessImage)
        {

            // The table is created before the material type is checked, so it is added to the
            // document whatever rows follow.
            Table tab = AddTable(doc);


            // Input parameters and calc margins.
            double del550 = simplifiedIceClass ? _output.Del550IceClassSimple[0] : _output.LoadCaseResults[iLc - 1].Del550[0];
            // Index 0 of each margin array feeds the pinion rows and index 1, kept in the _p
            // variables, feeds the wheel rows. When simplifiedIceClass is true iLc is never read.
            // Otherwise iLc = 1 reads LoadCaseResults[0].
            double del550_p = simplifiedIceClass ? _output.Del550IceClassSimple[1] : _output.LoadCaseResults[iLc - 1].Del550[1];

            // The t400 margins are shown in both the first and the second material band.
            double del400 = simplifiedIceClass ? _output.Del400IceClassSimple[0] : _output.LoadCaseResults[iLc - 1].Del400[0];
            double del400_p = simplifiedIceClass ? _output.Del400IceClassSimple[1] : _output.LoadCaseResults[iLc - 1].Del400[1];

            // The t300 margins are read for every call but only shown in the first band, and only
            // when that gear's core hardness is below 300.
            double del300 = simplifiedIceClass ? _output.Del300IceClassSimple[0] : _output.LoadCaseResults[iLc - 1].Del300[0];
            double del300_p = simplifiedIceClass ? _output.Del300IceClassSimple[1] : _output.LoadCaseResults[iLc - 1].Del300[1];

            // The HVmin margins are shown only in the third band, below QuenchedAndTempered.
            double delHVmin = simplifiedIceClass ? _output.DelHVminIceClassSimple[0] : _output.LoadCaseResults[iLc - 1].DelHVmin[0];
            double delHVmin_p = simplifiedIceClass ? _output.DelHVminIceClassSimple[1] : _output.LoadCaseResults[iLc - 1].DelHVmin[1];

            // The surface margins are shown in the first and third bands but not in the t400-only
            // band.
            double delHVsurf = simplifiedIceClass ? _output.DelHVsurfIceClassSimple[0] : _output.LoadCaseResults[iLc - 1].DelHVsurf[0];
            double delHVsurf_p = simplifiedIceClass ? _output.DelHVsurfIceClassSimple[1] : _output.LoadCaseResults[iLc - 1].DelHVsurf[1];

            // iPw 0 selects the pinion material and any other value selects the wheel material, so
            // the row branches below treat every non-zero iPw as the wheel.
            var materialType = (iPw == 0 ? _data.PMaterialType : _data.WMaterialType);

            #region Structer tables

            // Main table structure
            if ((iPw == 0) && (materialType < MaterialType.QuenchedAndTempered))
            {
                // A single-cell heading row, written only for materials below QuenchedAndTempered,
                // which are the cases that go on to add margin rows.
                FlowDocumentReport.AddTableRow(tab,
                        "Pinion:");
            }
            else
                if (materialType < MaterialType.QuenchedAndTempered)
                {
                    // Reached for any non-zero iPw, so the heading matches the wheel rows added
                    // further down.
                    FlowDocumentReport.AddTableRow(tab,
                        "Wheel:");
                }


            // These branches depend on the declared order of MaterialType. Types below
            // GasNitridedApprovedGrade get the depth rows. Types below InductionHardenedRoot get
            // only t400. Types below QuenchedAndTempered get HVmin and the surface row. Types at or
            // above QuenchedAndTempered get no rows, so the table stays empty. Reordering the enum
            // changes which rows appear.
            if (materialType < MaterialType.GasNitridedApprovedGrade)
            {
                // Pinion rows have five cells: the label, the value in the second cell, two empty
                // cells and the unit HV. The values are formatted with F2, so 12.345 shows as
                // 12.35.
                if (iPw == 0)
                {
                    FlowDocumentReport.AddTableRow(tab,
                        FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "550", FontVariants.Subscript),
                        new Paragraph(new Run(del550.ToString("F2"))),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("HV")));


                    FlowDocumentReport.AddTableRow(tab,
                        FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "400", FontVariants.Subscript),
                        new Paragraph(new Run(del400.ToString("F2"))),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("HV")));

                    // The t300 row depends on the pinion core hardness. For example, 280 adds the
                    // row, while 300 or more skips it and the surface row follows t400 directly.
                    if (_data.PCoreHardness < 300)
                    {
                        FlowDocumentReport.AddTableRow(tab,
                        FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "300", FontVariants.Subscript),
                        new Paragraph(new Run(del300.ToString("F2"))),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("HV")));
                    }


                    // The label is built from alternating text and subscript parts: the subscript
                    // z, the text "= 0.5 a", the subscript H and an empty trailing text.
                    FlowDocumentReport.AddTableRow(tab,
                        FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "z", FontVariants.Subscript, "= 0.5 a", "H", FontVariants.Subscript, ""),
                        new Paragraph(new Run(delHVsurf.ToString("F2"))),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("HV")));

                }
                else
                {
                    // Wheel rows keep the same five-cell layout but leave the second cell empty
                    // and put the index-1 value in the fourth cell.
                    FlowDocumentReport.AddTableRow(tab,
                        FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "550", FontVariants.Subscript),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run(del550_p.ToString("F2"))),
                        new Paragraph(new Run("HV")));


                    FlowDocumentReport.AddTableRow(tab,
                        FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "400", FontVariants.Subscript),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run(del400_p.ToString("F2"))),
                        new Paragraph(new Run("HV")));
                    // The wheel checks its own core hardness, so the pinion and wheel tables can
                    // differ in whether the t300 row appears.
                    if (_data.WCoreHardness < 300)
                    {
                        FlowDocumentReport.AddTableRow(tab,
                            FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "300", FontVariants.Subscript),
                            new Paragraph(new Run("")),
                            new Paragraph(new Run("")),
                            new Paragraph(new Run(del300_p.ToString("F2"))),
                            new Paragraph(new Run("HV")));
                    }

                    FlowDocumentReport.AddTableRow(tab,
                        FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "z", FontVariants.Subscript, "= 0.5 a", "H", FontVariants.Subscript, ""),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run(delHVsurf_p.ToString("F2"))),
                        new Paragraph(new Run("HV")));
                }

            }
            else if (materialType < MaterialType.InductionHardenedRoot)
            {
                // The second band, from GasNitridedApprovedGrade up to InductionHardenedRoot,
                // shows a single t400 row in the chosen gear's column.
                if (iPw == 0)
                {
                    FlowDocumentReport.AddTableRow(tab,
                        FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "400", FontVariants.Subscript),
                        new Paragraph(new Run(del400.ToString("F2"))),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("HV")));
                }
                else
                {
                    FlowDocumentReport.AddTableRow(tab,
                        FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "400", FontVariants.Subscript),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run(del400_p.ToString("F2"))),
                        new Paragraph(new Run("HV")));
                }


            }
            else if (materialType < MaterialType.QuenchedAndTempered)
            {
                // The third band, from InductionHardenedRoot up to QuenchedAndTempered, shows the
                // HVmin margin followed by the surface margin.
                if (iPw == 0)
                {
                    // The same label builder is used with "HVmin" as the subscript part.
                    FlowDocumentReport.AddTableRow(tab,
                        FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "HVmin", FontVariants.Subscript),
                        new Paragraph(new Run(delHVmin.ToString("F2"))),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("HV")));


                    FlowDocumentReport.AddTableRow(tab,
                        FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "z", FontVariants.Subscript, "= 0.5 a", "H", FontVariants.Subscript, ""),
                        new Paragraph(new Run(delHVsurf.ToString("F2"))),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("HV")));

                }
                else
                {
                    // The wheel HVmin row uses the index-1 margin in the fourth cell, as in the
                    // other wheel rows.
                    FlowDocumentReport.AddTableRow(tab,
                        FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "HVmin", FontVariants.Subscript),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run(delHVmin_p.ToString("F2"))),
                        new Paragraph(new Run("HV")));


                    FlowDocumentReport.AddTableRow(tab,
                        FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "z", FontVariants.Subscript, "= 0.5 a", "H", FontVariants.Subscript, ""),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run("")),
                        new Paragraph(new Run(delHVsurf_p.ToString("F2"))),
                        new Paragraph(new Run("HV")));
                }
            }

            #endregion


            // The picture step is skipped entirely when both streams are null.
            if (pHardnessImage != null || wHardnessImage != null)
            {


                // This reads the pinion material from _data directly rather than from
                // materialType. For iPw 0 these are the same value, so the picture follows the
                // same QuenchedAndTempered cut-off as the heading row.
                if (iPw == 0 && _data.PMaterialType < MaterialType.QuenchedAndTempered)
                {
                    // Write image to document
                    FlowDocumentReport.AddPicture(doc, pHardnessImage);
                }
                // Unlike the row branches, this test needs iPw to be exactly 1. A call with any
                // other non-zero iPw gets wheel rows but no picture.
                if (iPw == 1 && _data.WMaterialType < MaterialType.QuenchedAndTempered)
                {
                    // Write image to document
                    FlowDocumentReport.AddPicture(doc, wHardnessImage);
                }

            }

        }
        #endregion

    }
}
