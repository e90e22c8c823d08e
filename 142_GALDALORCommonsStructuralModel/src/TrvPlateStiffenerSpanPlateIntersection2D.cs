/*
 * Wraps one stiffener-span-to-plate intersection; the private setter means the value is fixed once
 * the constructor runs.
 */
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel
{
    public class TrvPlateStiffenerSpanPlateIntersection2D
    {
        public TrvPlateStiffenerSpanPlateIntersection2D(StiffenerSpanPlateIntersection stiffenerSpanPlateIntersection)
        {
            StiffenerSpanPlateIntersection = stiffenerSpanPlateIntersection;
        }

        public StiffenerSpanPlateIntersection StiffenerSpanPlateIntersection { get; private set; }
    }
}
