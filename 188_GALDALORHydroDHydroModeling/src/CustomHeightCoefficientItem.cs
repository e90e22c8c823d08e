/*
 * Editable workspace row that gives a dimensionless Value to the height band from Over up to
 * NotExceeding, both stored as Length. Every setter passes through the inherited SetValue with
 * Refresh and AffectsResults, so any edit to a bound or to the value is reported to the base class
 * in the same way. DataMember marks all three for serialization, and the attributes require each
 * one to be a valid number of at least zero.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GALDALOR.HydroD.HydroModeling
{
    public class CustomHeightCoefficientItem : WorkspaceObject
    {
        private Length over;
        private Length notExceeding;
        private double value;

        /// <summary>
        /// Leaves both bounds at their Length default and Value at 0 until the properties are set.
        /// </summary>
        public CustomHeightCoefficientItem()
        {
        }

        /// <summary>
        /// Assigns through the properties rather than the fields, so construction takes the same
        /// SetValue path as a later edit.
        /// </summary>
        public CustomHeightCoefficientItem(Length over, Length notExceeding, double value)
        {
            Over = over;
            NotExceeding = notExceeding;
            Value = value;
        }

        [DataMember]
        [GreaterThanOrEqualToAttribute(0)]
        [Scriptable(true)]
        [ValidNumber()]
        public Length Over
        {
            get { return over; }
            set { SetValue(ref over, value, PropertyChangedFlags.Refresh | PropertyChangedFlags.AffectsResults, "Over"); }
        }

        [DataMember]
        [GreaterThanOrEqualToAttribute(0)]
        [Scriptable(true)]
        [ValidNumber()]
        public Length NotExceeding
        {
            get { return notExceeding; }
            set { SetValue(ref notExceeding, value, PropertyChangedFlags.Refresh | PropertyChangedFlags.AffectsResults, "NotExceeding"); }
        }

        [DataMember]
        [GreaterThanOrEqualToAttribute(0)]
        [Scriptable(true)]
        [ValidNumber]
        public double Value
        {
            get { return value; }
            // The setter's implicit parameter is also named value, so the field must be written as
            // this.value.
            set { SetValue(ref this.value, value, PropertyChangedFlags.Refresh | PropertyChangedFlags.AffectsResults, "Value"); }
        }
    }
}
