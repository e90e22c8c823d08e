using OBBEBEX.One.Geometry;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.NastranToSesam.Elements.RigidElements
{
    public class CouplingCalculator : ICouplingCalculator
    {
        /// <summary>
        /// Returns an array of coefficients to be used in Bldep cards. The coefficients are hardcoded values calculated based on Independent (Ci) and Dependent (Cd) nodes coordinates.
        /// The order of Nastran manual (page 1077) is respected while performing these calculations, because of its impact on the final result.
        /// </summary>
        /// <param name="depNode">Dependent (Cd) node.</param>
        /// <param name="indNode">Independent (Ci) node.</param>
        /// <param name="dofVals">Array containing the dofs corresponding to Cd nodes.</param>
        public List<FactorEntry> CalculateCouplingBetweenTranslationAndRotation(Point3D depNode, Point3D indNode, int[] dofVals)
        {
            var entries = new List<FactorEntry>();

            for (int j = 0; j < 6; ++j)
            {
                // Only dofs flagged with 1 produce entries; dofVals must hold at least six values.
                if (dofVals[j] == 1)
                {
                    int comp = j;
                    // Rows and columns are 1-based: Tx..Tz are 1 to 3 and Rx..Rz are 4 to 6.
                    int row = comp + 1;
                    int col = comp + 1;
                    AddFactor(entries, row, col, 1.0f);
                    AddContributionsFromRotationsToTranslations(comp, depNode, indNode, entries, row);
                }
            }

            return entries;
        }

        /// <summary>
        /// Compute contributions from Tx, Ty and Tz
        /// </summary>
        /// <param name="comp">Current translation (0 -> Tx, 1 -> Ty and 2 -> Tz)</param>
        private static void AddContributionsFromRotationsToTranslations(int comp, Point3D depNode, Point3D indNode, List<FactorEntry> entries, int row)
        {
            // order by appearance in nastran documentation...

            switch (comp)
            {
                case 0:
                    // Offsets are (independent minus dependent) in single precision; for example
                    // dep (0,0,0) and ind (2,3,4) give Tx row factors 3 for Rz and -4 for Ry.
                    AddFactor(entries, row, 6, (float)indNode.Y - (float)depNode.Y);
                    AddFactor(entries, row, 5, -1.0f * ((float)indNode.Z - (float)depNode.Z));
                    break;
                case 1:
                    AddFactor(entries, row, 4, (float)indNode.Z - (float)depNode.Z);
                    AddFactor(entries, row, 6, -1.0f * ((float)indNode.X - (float)depNode.X));
                    break;
                case 2:
                    AddFactor(entries, row, 5, (float)indNode.X - (float)depNode.X);
                    AddFactor(entries, row, 4, -1.0f * ((float)indNode.Y - (float)depNode.Y));
                    break;
            }
        }

        private static void AddFactor(ICollection<FactorEntry> entries, int row, int col, float factor)
        {
            FactorEntry entry = new FactorEntry(row, col, factor);
            entries.Add(entry);
        }
    }

    public class FactorEntry
    {
        public FactorEntry(int row, int column, float factor)
        {
            Row = row;
            Col = column;
            Factor = factor;
        }

        public int Row { get; private set; }
        public int Col { get; private set; }
        public float Factor { get; private set; }

        /// <summary>
        /// Compares factors for exact float equality, with no tolerance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
                return true;
            if (obj == null)
                return false;
            var entry = obj as FactorEntry;
            return entry != null
                   && Col == entry.Col
                   && Row == entry.Row
                   && Factor == entry.Factor;
        }

        public override int GetHashCode()
        {
            // Truncating the factor to int means entries with close factors can share a hash,
            // which is consistent with Equals.
            return 17 * Col + 23 * Row + (int)(31 * Factor);
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", Row, Col, Factor);
        }
    }
}
