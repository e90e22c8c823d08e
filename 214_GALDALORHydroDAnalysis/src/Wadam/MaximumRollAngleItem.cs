using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis.Wadam
{
    /// <summary>
    /// A wave heading with the largest roll angle the roll damping linearisation is to assume for it.
    /// </summary>
    public class MaximumRollAngleItem : WorkspaceObject
    {
        [Scriptable(true)]
        public Angle Heading { get; set; }

        [Scriptable(true)]
        public Angle MaxRollAngle { get; set; }
    }
}
