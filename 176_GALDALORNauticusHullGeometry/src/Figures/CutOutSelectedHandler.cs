/*
 * Delegate type for a callback receiving a ClickData point and a Panel.
 */
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;


namespace GALDALOR.Nauticus.HullGeometry.Figures
{

    public delegate void CutOutSelectedHandler(ClickData point, Panel panel);

}
