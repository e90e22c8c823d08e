/*
 * Delegate type for a callback receiving a ScantlingsAddMode, a ClickData point and a Panel.
 */
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public delegate void ItemAddedHandler(ScantlingsAddMode mode, ClickData point, Panel currentPanel);

}
