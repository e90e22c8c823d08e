/*
 * Holds a structural member's span lengths as plain doubles that are written to XML. The Has flags
 * are computed from these values and are not serialized. Only a strictly positive value counts as
 * present, so zero means the value is absent.
 */
using System;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class SpanValues
    {
        /// <summary>
        /// All seven values start at zero, which makes every Has flag false.
        /// </summary>
        public SpanValues()
        {
            Span = 0.0;
            Span2ndAft = 0.0;
            Span2ndFwd = 0.0;
            BendingSpan = 0.0;
            ShearSpan = 0.0;
            Xe_HS1 = 0.0;
            Xe_HS2 = 0.0;
        }
        /// <summary>
        /// Copies the seven values one by one, so a new property must also be added here and in the
        /// default constructor, or copies will lose it. A null argument throws
        /// NullReferenceException.
        /// </summary>
        public SpanValues(SpanValues spanValues)
        {
            Span    = spanValues.Span;
            Span2ndAft = spanValues.Span2ndAft;
            Span2ndFwd = spanValues.Span2ndFwd;
            BendingSpan = spanValues.BendingSpan;
            ShearSpan = spanValues.ShearSpan;
            Xe_HS1 = spanValues.Xe_HS1;
            Xe_HS2 = spanValues.Xe_HS2;
        }

        public double Span { get; set; } 
        public double Span2ndAft { get; set; }
        public double Span2ndFwd { get; set; }
        public double BendingSpan { get; set; }
        public double ShearSpan { get; set; }

        public double Xe_HS1 { get; set; }
        public double Xe_HS2 { get; set; }

        /// <summary>
        /// These flags have no setter and are derived from the values, so XmlIgnore keeps them out
        /// of the XML. For example, a Span of 0.0 or -1.5 gives false and 2.4 gives true.
        /// </summary>
        [XmlIgnore()]
        public bool HasSpan { get { return (Span > 0.0); } }
        [XmlIgnore()]
        public bool HasSpan2ndAft { get { return (Span2ndAft > 0.0); } }
        [XmlIgnore()]
        public bool HasSpan2ndFwd { get { return (Span2ndFwd > 0.0); } }
        [XmlIgnore()]
        public bool HasBendingSpan { get { return (BendingSpan > 0.0); } }
        [XmlIgnore()]
        public bool HasXe_HS1 { get { return (Xe_HS1 > 0.0); } }
        [XmlIgnore()]
        public bool HasXe_HS2 { get { return (Xe_HS2 > 0.0); } }
        [XmlIgnore()]
        public bool HasShearSpan { get { return (ShearSpan > 0.0); } }
    }
}
