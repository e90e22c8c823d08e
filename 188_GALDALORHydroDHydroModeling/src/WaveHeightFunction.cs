using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Wave height as a function of wave period (a table of period and height pairs), used by deterministic
    /// conditions.
    /// </summary>
    [RequiredParent(typeof(Water))]
    public class WaveHeightFunction : Concept, IReferencableConcept
    {
        private RelationalList<WaveHeightFunctionItem> items;

        public WaveHeightFunction()
        {
        }

        public WaveHeightFunction(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        [Scriptable]
        [NotEmptyList]
        public RelationalList<WaveHeightFunctionItem> Items
        {
            get
            {
                RelationalListHelper.InitializeRelationalList(ref this.items, this, nameof(Items), (sender, args) => RequestUpdate());
                return this.items;
            }
        }
    }

    /// <summary>
    /// One wave period and the wave height at it.
    /// </summary>
    public class WaveHeightFunctionItem : WorkspaceObject
    {
        private Time wavePeriod;
        private Length waveHeight;

        [DataMember]
        [Scriptable]
        [GreaterThanZero]
        public Time WavePeriod
        {
            get { return this.wavePeriod; }
            set { SetValue(ref this.wavePeriod, value); }
        }

        [DataMember]
        [Scriptable]
        [GreaterThanZero]
        public Length WaveHeight
        {
            get { return this.waveHeight; }
            set { SetValue(ref this.waveHeight, value); }
        }
    }
}
