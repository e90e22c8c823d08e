/*
 * Delegate type for a callback receiving the selected Stiffener.
 */
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public delegate void StiffenerSelectedHandler(Stiffener stiffenerSelected);

}
