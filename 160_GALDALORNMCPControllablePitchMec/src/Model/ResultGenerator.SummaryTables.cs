/*
 * Builds parts of the report's summary section with WPF flow-document types: criterion markers
 * that compare analytical and FEM pressures against a limit, and empty tables with fixed column
 * layouts. The table builders append the table to the document, create the columns and one empty
 * row group, then set pixel widths; rows are filled in elsewhere.
 */
using System.Windows.Documents;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    /// <summary>
    /// Class to generate report results from calculation results.
    /// </summary>
    public partial class ResultGenerator
    {
        /// <summary>
        /// Creates the criterion.
        /// </summary>
        /// <returns>InlineUIContainer.</returns>
        private InlineUIContainer CreateCriterion(double pressure, double pressureFem, double criteria, out InlineUIContainer PbblcmaxmaxMark2)
        {
            InlineUIContainer inlineUiContainer;
            // Both markers become exclamation marks only when FEM pressure is positive, the FEM
            // option is on, and the two pressures fall strictly on opposite sides of the
            // criterion. For example, with pressure 90, FEM pressure 110 and criterion 100, the
            // two results disagree. A value exactly equal to the criterion never counts as
            // disagreement.
            if ((pressureFem > 0) && (model.UseStressFromFemForStaticStrengthBblc) && ((pressure < criteria && pressureFem > criteria) || (pressure > criteria && pressureFem < criteria)))
            {
                inlineUiContainer = FlowDocumentReport.AddExclamationMark();
                PbblcmaxmaxMark2 = FlowDocumentReport.AddExclamationMark();
            }
            else
            {
                // Each symbol gets whether its own pressure is strictly below the criterion. For
                // example, 90 and 95 against 100 both pass true. This branch also runs when FEM is
                // disabled or non-positive, so the FEM marker is still computed, and a FEM
                // pressure of 0 counts as below.
                PbblcmaxmaxMark2 = FlowDocumentReport.AddCriterionSymbol(pressureFem < criteria, 0, 0, false);
                inlineUiContainer = FlowDocumentReport.AddCriterionSymbol(pressure < criteria, 0, 0, false);
            }
            return inlineUiContainer;
        }

        /// <summary>
        /// Creates the table for cumulative fatigue
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="tab">The tab.</param>
        private void CreateCumulativeFatigueTable(FlowDocument doc, Table tab)
        {
            // The table is appended to the document before it has any columns, so it appears after
            // any blocks already added.
            doc.Blocks.Add(tab);
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());

            // Leaves exactly one empty row group, which callers fill with rows.
            tab.RowGroups.Add(new TableRowGroup());

            // The four fixed widths total 400 device-independent units.
            tab.Columns[0].Width = new System.Windows.GridLength(80);
            tab.Columns[1].Width = new System.Windows.GridLength(80);
            tab.Columns[2].Width = new System.Windows.GridLength(120);
            tab.Columns[3].Width = new System.Windows.GridLength(120);
        }

        /// <summary>
        /// Creates the summary table.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="tab">The tab.</param>
        private void CreateSummaryTable(FlowDocument doc, Table tab)
        {
            // Seven columns in all. Column 1, at width 10, acts as a narrow spacer between the
            // label column and the value columns.
            doc.Blocks.Add(tab);
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());

            tab.RowGroups.Add(new TableRowGroup());

            // The widths total 638 units. Columns 2 and 3 are written as sums and evaluate to 83
            // and 45.
            tab.Columns[0].Width = new System.Windows.GridLength(290);
            tab.Columns[1].Width = new System.Windows.GridLength(10);
            tab.Columns[2].Width = new System.Windows.GridLength(80 + 2 + 1);
            tab.Columns[3].Width = new System.Windows.GridLength(40 + 3 + 2);
            tab.Columns[4].Width = new System.Windows.GridLength(90);
            tab.Columns[5].Width = new System.Windows.GridLength(90);
            tab.Columns[6].Width = new System.Windows.GridLength(30);
        }

        /// <summary>
        /// Creates the defined table.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="tab">The tab.</param>
        private void CreateCustomizedTable(FlowDocument doc, Table tab, double col1Width = 290, double col2Width = 10, double col3Width = (80 + 2 + 1), double col4Width = (40 + 3 + 2), double col5Width = 90, double col6Width = 30)
        {
            // The default arguments reproduce the summary table's widths for columns 0 to 4 and
            // its last column, so a call without width arguments closely matches
            // CreateSummaryTable.
            doc.Blocks.Add(tab);
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());

            tab.RowGroups.Add(new TableRowGroup());

            // Widths are applied by column index after all seven columns exist. Setting them
            // earlier would index beyond the collection.
            tab.Columns[0].Width = new System.Windows.GridLength(col1Width);
            tab.Columns[1].Width = new System.Windows.GridLength(col2Width);
            tab.Columns[2].Width = new System.Windows.GridLength(col3Width);
            tab.Columns[3].Width = new System.Windows.GridLength(col4Width);
            tab.Columns[4].Width = new System.Windows.GridLength(col5Width);
            tab.Columns[5].Width = new System.Windows.GridLength(col5Width);
            tab.Columns[6].Width = new System.Windows.GridLength(col6Width);
        }
    }
}
