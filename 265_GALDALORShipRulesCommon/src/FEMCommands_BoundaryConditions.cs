using System.Globalization;
using System.IO;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Base of the rule sets' boundary-condition commands (the dialog's inputs in the rule set's data file and the
    /// CUTRES input that cuts the cargo hold model for sectional forces).
    /// </summary>
    public class FEMCommands_BoundaryConditions : FEMCommands_Parent
    {
        public FEMCommands_BoundaryConditions(CsisShip csisShip)
            : base(csisShip)
        {
        }

        /// <summary>Writes the CUTRES input for the model's results; the rule sets read their model ends from their data file.</summary>
        public virtual void CreateCutresInputFile(string cutresFileName, string sinFileDirectory, string sinFileName, int segmentsInHold)
        {
        }

        /// <summary>
        /// Writes the CUTRES input: the results file, then one cut position (m) a line. Each hold between the model
        /// ends and the main transverse bulkheads inside them gets <paramref name="cuts"/> evenly spaced inner cuts,
        /// leaving out those closer than <paramref name="splitDistance"/> to a bulkhead.
        /// </summary>
        protected void CreateCutresInputFile(string cutresFileName, string sinFileDirectory, string sinFileName,
                                             double aftx, double fwdx, int cuts, List<double> bulkheadPositions, double splitDistance)
        {
            var ends = new List<double> { aftx };
            ends.AddRange(bulkheadPositions.Where(x => x > aftx && x < fwdx).OrderBy(x => x));
            ends.Add(fwdx);

            var positions = new List<double>();
            for (int i = 0; i < ends.Count - 1; i++)
            {
                double length = ends[i + 1] - ends[i];
                for (int j = 1; j <= cuts; j++)
                {
                    double x = ends[i] + length * j / (cuts + 1);
                    if (bulkheadPositions.All(b => System.Math.Abs(x - b) >= splitDistance))
                        positions.Add(x);
                }
            }

            using (var writer = new StreamWriter(cutresFileName, false))
            {
                writer.WriteLine(Path.Combine(sinFileDirectory, sinFileName));
                foreach (double x in positions)
                    writer.WriteLine(x.ToString("0.000", CultureInfo.InvariantCulture));
            }
        }
    }
}
