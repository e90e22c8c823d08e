/*
 * Describes one range of waterline heights as From, To and Step lengths, which
 * HydrostaticsTable.GenerateWaterlines expands into separate heights. The attributes ask for To at
 * or above From and a Step above zero, but GenerateWaterlines also skips intervals that break
 * either rule.
 */
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using GALDALOR.Commons.ModelCore;
using System.Runtime.Serialization;
using GALDALOR.Sesam.Commons.ApplicationCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    public class WaterlineZInterval : WorkspaceObject
    {
        private Length fromWaterlineZ;
        private Length toWaterlineZ;
        private Length step;

        /// <summary>
        /// The defaults give an interval from 0 m to 0 m with a 1 m step, which expands to the
        /// single height 0 m.
        /// </summary>
        public WaterlineZInterval()
        {
            FromWaterlineZ = 0 * Length.Metre;
            ToWaterlineZ = 0 * Length.Metre;
            Step = 1 * Length.Metre;
        }

        public WaterlineZInterval(Length fromWaterlineZ, Length toWaterlineZ, Length step)
        {
            FromWaterlineZ = fromWaterlineZ;
            ToWaterlineZ = toWaterlineZ;
            Step = step;
        }

        [DataMember, Scriptable(transferOwnership: true), ValidNumber]
        public Length FromWaterlineZ
        {
            get { return this.fromWaterlineZ; }
            set { SetValue(ref this.fromWaterlineZ, value); }
        }

        [DataMember, Scriptable(transferOwnership: true), ValidNumber, GreaterThanOrEqualToValueOf("FromWaterlineZ")]
        public Length ToWaterlineZ
        {
            get { return this.toWaterlineZ; }
            set { SetValue(ref this.toWaterlineZ, value); }
        }

        /// <summary>
        /// Must be positive; a step below one micrometre is ignored when the heights are generated.
        /// </summary>
        [DataMember, Scriptable(transferOwnership: true), ValidNumber, GreaterThanZero]
        public Length Step
        {
            get { return this.step; }
            set { SetValue(ref this.step, value); }
        }
    }
}
