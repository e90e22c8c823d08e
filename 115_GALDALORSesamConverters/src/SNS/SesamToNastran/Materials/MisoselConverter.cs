/*
 * Converts each Misosel into a Mat1 card and appends it to the given list. It passes Matno, YOUNG,
 * POISS, RHO, ALPHA and DAMP in that order, with null in the third position.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Materials;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.Isotropic;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Materials
{
    public class MisoselConverter
    {
        public void ConvertAll(List<Misosel> misoselCards, List<Mat1> mat1Cards)
        {
            mat1Cards.AddRange(misoselCards.Select(misosel => new Mat1(misosel.Matno, misosel.YOUNG, null, misosel.POISS, misosel.RHO, misosel.ALPHA,
                                                                       misosel.DAMP)));
        }
    }
}
