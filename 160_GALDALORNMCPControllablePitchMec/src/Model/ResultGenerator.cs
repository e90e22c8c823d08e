/*
 * Turns a solver run into report text. Generate first runs the error and warning steps, then sets
 * the output's display flags from the static error collection and this instance's warning flags.
 * It finally either writes a "No Data Available" notice or fills the intermediate, summary, input
 * and header documents in turn. Each ResultGenerator holds one model and output pair, and its
 * warning flags start false.
 */
namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    #region using directives
    using System.Windows.Documents;
    using GALDALOR.NMCP.Common.Core;
    using GALDALOR.NMCP.Common.Win;
    #endregion

    /// <summary>
    /// This class generates text for Result title item.
    /// </summary>
    public partial class ResultGenerator
    {
        private readonly SolverOutput output;
        private readonly DataModel model;

        /// <summary>
        /// These start false in the constructor, and Generate only turns the matching output flag
        /// on when they are true, never off.
        /// </summary>
        private bool hasOutOfRangeWarning;
        private bool hasOverrideDefaultValueWarning;

        private const string PushPullRodWarningHeard = " - Push-pull Rod/Sleeve";

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultGenerator"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="output">The result.</param>
        public ResultGenerator(DataModel model, SolverOutput output)
        {
            this.model = model;
            this.output = output;
            this.hasOutOfRangeWarning = false;
            this.hasOverrideDefaultValueWarning = false;
        }

        /// <summary>
        /// Generate result.
        /// </summary>
        public void Generate()
        {
            this.GenerateErrorWarning();
            this.GenerateOutofRangeWarning();
            this.GenerateOverrideDefaultValueWarning();

            // The error collection is static on DataModel, so any error present at this point
            // shows the error section, whichever run added it.
            if (DataModel.ErrorCollection.Count != 0)
            {
                this.output.ShowError = true;
            }
            else
            {
                this.output.ShowError = false;
            }

            // The flags are read only after the three warning steps have run, so anything those
            // steps record is reflected; a flag already true on the output stays true.
            if (this.hasOutOfRangeWarning)
            {
                this.output.ShowOutOfRangeWarning = true;
            }

            if (this.hasOverrideDefaultValueWarning)
            {
                this.output.ShowOverrideDefaultWarning = true;
            }

            // No data overrides everything above: all three display flags are cleared, so a run
            // with errors but no data shows only the notice.
            if (this.output.IsNoDataAvailable)
            {
                this.output.ShowError = false;
                this.output.ShowOutOfRangeWarning = false;
                this.output.ShowOverrideDefaultWarning = false;

                FlowDocumentReport.WriteText(this.output.ResultsSummaryDoc, "No Data Available", true, true);
                FlowDocumentReport.WriteText(this.output.IntermediateCalcDoc, "No Data Available", true, true);
            }
            else
            {
                this.GenerateIntermediateResult();

                this.GenerateSummaryOfResult();

                this.GenerateInputData();

                this.GenerateOptionalInputData();

                this.GenerateIceClassInputData();

                // The header text goes into the separate header documents, not the body documents
                // filled by the calls above.
                this.GenerateHeader();
            }
        }

        /// <summary>
        /// Generate top part of result section.
        /// </summary>
        private void GenerateHeader()
        {
            // intermediate result part
            FlowDocument content = this.output.IntermediateCalcHeader;
            FlowDocumentReport.WriteText(content, string.Empty, true, false);
            FlowDocumentReport.WriteText(content, string.Empty, true, false);
            FlowDocumentReport.WriteText(content, "Intermediate calculations", true, true);
            FlowDocumentReport.WriteText(content, string.Empty, true, false);

            // summary part
            FlowDocument result = this.output.ResultSummaryHeader;
            FlowDocumentReport.WriteText(result, string.Empty, true, false);
            FlowDocumentReport.WriteText(result, string.Empty, true, false);
            FlowDocumentReport.WriteText(result, "Output", true, true);
            FlowDocumentReport.WriteText(result, string.Empty, true, false);
        }
    }
}
