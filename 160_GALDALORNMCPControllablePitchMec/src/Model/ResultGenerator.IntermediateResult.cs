using System.Linq;
using System.Reflection;
using System.Windows.Documents;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public partial class ResultGenerator
    {
        /// <summary>
        /// Writes the intermediate calculations into output.IntermediateCalcDoc: one table with
        /// every scalar value the solver computed (by its name, in the solver's order), for
        /// checking the way to the summary.
        /// </summary>
        private void GenerateIntermediateResult()
        {
            var document = output.IntermediateCalcDoc;
            FlowDocumentReport.WriteText(document, "Intermediate Results", true, true);
            FlowDocumentReport.WriteText(document, string.Empty, false, false);
            var table = new Table();
            CreateIntermediateResultTable(document, table);
            foreach (var property in typeof(SolverOutput).GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.PropertyType == typeof(double)))
            {
                var value = (double)property.GetValue(output);
                FlowDocumentReport.AddTableRow(table, property.Name, string.Empty, value.ToString("F3"), string.Empty);
            }
        }
    }
}
