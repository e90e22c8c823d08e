using System.ComponentModel;
using System.Xml.Serialization;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Class to display summary for a loading condition.
    /// </summary>
    public class LoadingConditionSummary
    {
        /// <summary>
        /// Set the loading condition.
        /// </summary>
        /// <param name="loadingCondition">loading condition to be evaluated</param>
        public LoadingConditionSummary(LoadingCondition loadingCondition)
        {
            // The summary keeps a reference, not a snapshot, so every property reads the loading
            // condition's current values each time it is shown.
            this.LoadingCondition = loadingCondition;
        }

        /// <summary>
        /// Gets the name of loading condition.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string Name => this.LoadingCondition.Name;

        /// <summary>
        /// Gets the displacement of loading condition.
        /// </summary>        
        [Description("DISPM")]
        public Mass? Displacement => this.LoadingCondition.Displacement;

        /// <summary>
        /// Gets the mass of all compartment contents.
        /// </summary>
        [Description("M Wet")]
        public Mass? CompartmentContentMass => this.LoadingCondition.CompartmentContentMass;

        /// <summary>
        /// Gets the draft at aft perpendicular.
        /// </summary>
        [Description("TA")]
        public Length? DraftAft => this.LoadingCondition.DraftAft;

        /// <summary>
        /// Gets the draft at fore perpendicular.
        /// </summary>
        [Description("TF")]
        public Length? DraftFore => this.LoadingCondition.DraftFore;

        /// <summary>
        /// Gets the trim of loading condition.
        /// </summary>
        public Length? Trim => this.LoadingCondition.Trim;

        /// <summary>
        /// Gets the transverse metacenter.
        /// </summary>
        [Description("M Trans")]
        public Length? TransverseMetacenter
        {
            get
            {
                // A null metacenter gives a null height rather than zero, so an unevaluated
                // condition shows as empty.
                if (this.LoadingCondition.TransverseMetacenter.HasValue)
                {
                    // Only the Y component of the metacenter position is reported as the
                    // transverse value.
                    return this.LoadingCondition.TransverseMetacenter.Value.Y;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the keel to COG.
        /// </summary>
        [Description("KG0")]
        public Length? KeelToCenterOfGravity => this.LoadingCondition.KeelToCenterOfGravity;

        /// <summary>
        /// Gets the transverse dry metacentric height .
        /// </summary>
        [Description("GM0 Trans")]
        public Length? TransverseDryMetacentricHeight => this.LoadingCondition.TransverseDryMetacentricHeight;

        /// <summary>
        /// Gets the transverse metacentric height correction.
        /// </summary>
        [Description("GMCORR Trans")]
        public Length? TransverseMetacentricHeightCorrection => this.LoadingCondition.FreeSurfaceCorrection;

        /// <summary>
        /// Gets the transverse metacentric height.
        /// </summary>
        [Description("GM Trans")]
        public Length? TransverseMetacentricHeight => this.LoadingCondition.TransverseMetacentricHeight;

        /// <summary>
        /// Gets the total keel to COG position.
        /// </summary>
        [Description("KG")]
        public Length? KeelToCenterOfGravityCorrected => this.LoadingCondition.KeelToCenterOfGravity + this.LoadingCondition.FreeSurfaceCorrection;

        /// <summary>
        /// Every property dereferences this, so a null loading condition makes each getter throw.
        /// </summary>
        private LoadingCondition LoadingCondition { get; set; }
    }
}
