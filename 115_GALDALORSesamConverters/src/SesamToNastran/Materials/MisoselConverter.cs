/*
 * Maps each MISOSEL card to a MAT1 with the same number, modulus, Poisson ratio, density,
 * expansion and damping, leaving shear modulus null.
 */
using GALDALOR.Sesam.Converters.Nastran.Bdf.Materials.Isotropic;
using GALDALOR.Sesam.Converters.Sesam.Sif.Materials;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Materials;

public class MisoselConverter
{
    public void ConvertAll(List<Misosel> misoselCards, List<Mat1> mat1Cards)
    {
        mat1Cards.AddRange(misoselCards.Select(misosel => new Mat1(misosel.Matno, misosel.YOUNG, null, misosel.POISS, misosel.RHO, misosel.ALPHA, misosel.DAMP)));
    }
}
