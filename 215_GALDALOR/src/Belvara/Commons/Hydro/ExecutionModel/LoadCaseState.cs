/*
 * Holds one load case's floating position: waterline height, heel, trim and yaw angles, plus an
 * integer step.
 */
using QuantityTypes;

namespace GALDALOR.Belvara.Commons.Hydro.ExecutionModel
{
    public class LoadCaseState
    {
        public Length WaterLineZ { get; set; }
        public Angle Heel { get; set; }
        public Angle Trim { get; set; }
        public Angle Yaw { get; set; }
        public int Step { get; set; }
    }
}
