/*
 * Plain data holder for one BEISTE load with public fields; TiPosZ and TiNegZ are null until
 * assigned, and LLC comes from ILoad.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Loads
{
    using System.Collections.Generic;

    public class BEISTE : ILoad
    {
        public int LOTYP;

        public int TOP;

        public int ELNO;

        public int NNOD;

        public int INTNO;

        public List<double> TiPosZ;

        public List<double> TiNegZ;

        public int LLC { get; set; }
    }
}
