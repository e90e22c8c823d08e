using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Constraint
{
    /// <summary>
    /// Uses the same field layout as SPC; only the card name and description change.
    /// </summary>
    public class Spcd : Spc
    {
        public Spcd()
        {
        }

        /// <summary>
        /// Constructor for test purposes only
        /// </summary>
        /// <param name="SID">Identification number of an SPCD entry (Integer &gt; 0)</param>
        /// <param name="G">Grid or scalar point identification number (Integer &gt; 0)</param>
        /// <param name="C">Component numbers (Any unique combination of the Integers 1 through 6)</param>
        /// <param name="D">Prescribed value at grid points G (Real)</param>
        public Spcd(int SID, int G, int C, double D)
        {
            this.SID = SID;
            Gi = new List<int> {G};
            Ci = new List<int> {C};
            Di = new List<double> {D};
        }

        public override string Name => "SPCD";
        public override string Description => "Enforced Motion Value";
    }
}
