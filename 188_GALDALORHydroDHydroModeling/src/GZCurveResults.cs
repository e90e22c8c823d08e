using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using System.Runtime.Serialization;
using QuantityTypes;
using ModelCore = GALDALOR.Commons.ModelCore;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Defines the GZCurve results.
    /// </summary>
    public class GZCurveResults
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GZCurveResults"/> class.
        /// </summary>
        public GZCurveResults()
        {
        }

        /// <summary>
        /// Constructor for GZCurveResults.
        /// </summary>
        /// <param name="heelAngle"> the heel angle </param>
        /// <param name="gzValue"> the GZValue </param>
        public GZCurveResults(Angle heelAngle, Length gzValue)
        {
            // This plain row copies an item's two values so results can be sorted, tabled and
            // plotted apart from the workspace items.
            this.HeelAngle = heelAngle;
            this.GZValue = gzValue;
        }

        /// <summary>
        /// Gets or sets the heel angle.
        /// </summary>
        /// <value>
        /// The heel angle.
        /// </value>
        [ModelCore.Scriptable(true)]
        [DataMember]
        [TableColumnOrder(1)]
        public Angle HeelAngle { get; set; }

        /// <summary>
        /// Gets or sets the GZValue.
        /// </summary>
        /// <value>
        /// The GZValue.
        /// </value>
        [DataMember]
        [TableColumnOrder(2)]
        [ModelCore.Scriptable(true)]
        public Length GZValue { get; set; }
    }
}
