/*
 * Links a plate to its parent panel and holds a 2D graphic for it; the plate must have a
 * ParentGroup, because the constructor reads the panel through it.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel
{
    public class TrvPlate2DIntersect: ITrvPlate2DIntersect
    {
        public IModel2D Model2DGrafic { get; set; }

        public TrvPlate2DIntersect(Plate plate)
        {
            Plate = plate;
            ParentPanel = plate.ParentGroup.ParentPanel;
        }

        public Plate Plate { get; }

        public IPanel ParentPanel { get; }

	}
}
