using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using System.Runtime.Serialization;
using QuantityTypes;
using ModelCore = GALDALOR.Commons.ModelCore;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// One entered point of a roll righting-arm curve, a heel angle and its GZ lever, stored as a
    /// workspace object so its edits can be validated and serialized.
    /// </summary>
    public class GZCurveItem : WorkspaceObject
    {
        public GZCurveItem()
        {
        }

        /// <summary>
        /// Gets or sets the heel angle.
        /// </summary>
        /// <value>
        /// The heel angle.
        /// </value>
        [ModelCore.Scriptable]
        [ValidNumber]
        [DataMember]
        public Angle HeelAngle
        {
            // SetValue goes through the base workspace object, so edits are not plain field
            // writes.
            get { return heelAngle; }
            set { SetValue(ref heelAngle, value); }
        }
        private Angle heelAngle;

        /// <summary>
        /// Gets or sets the GZ value.
        /// </summary>
        /// <value>
        /// The GZ value.
        /// </value>
        [ModelCore.Scriptable]
        [ValidNumber]
        [DataMember]
        public Length GZValue
        {
            // The lever is a Length, so it is stored with its unit and can be converted for
            // display.
            get { return gzValue; }
            set { SetValue(ref gzValue, value); }
        }
        private Length gzValue;
    }
}
