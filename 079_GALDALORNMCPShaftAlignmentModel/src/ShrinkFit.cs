/*
 * Models a shrink-fitted hub as a shaft element whose two contact lengths must fit together within
 * its total length. The property setters enforce that rule while the user edits, but let any
 * values through while the model is being serialized, and the constructors set the fields
 * directly. The attributes place the properties in the general group of the property grid, shown
 * in the small length unit.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// A shrink-fitted hub on the shaft. It bears on the shaft over its aft and forward contact
    /// lengths; the space between may hold a spacer ring. Its weight acts at mid-length moved by
    /// Shift.
    /// </summary>
    public class ShrinkFit : Shaft
    {
        private const string ShrinkFitDefaultDescription = "Shrink fit";

        private Length _aftLength = new Length(0.1);
        private Length _forwardLength = new Length(0.1);
        private Length _shift = new Length();
        private Length _spacerRingLength = new Length();

        /// <summary>
        /// With these defaults the hub is 0.4 long with 0.1 of contact at each end, leaving 0.2
        /// between them; the inner diameter is not set here.
        /// </summary>
        public ShrinkFit()
        {
            Description = ShrinkFitDefaultDescription;
            Length = new Length(0.4);
            DiameterOuterAft = new Length(1.2);
            DiameterOuterFwd = new Length(1.2);
            Type = ShaftTypeEnum.ShrinkFit.ToString();
            Oid = Guid.NewGuid();
        }

        /// <summary>
        /// Fields are written directly, so contact lengths that together exceed the length are not
        /// rejected here. The spacer ring stays zero, so ContainSpacerRing is false.
        /// </summary>
        public ShrinkFit(string description, double length, double aftLength, double forwardLength, double diamOuter,
            double shift, double diamInner)
        {
            Description = description;
            Length = new Length(length);
            DiameterOuterAft = new Length(diamOuter);
            DiameterOuterFwd = new Length(diamOuter);
            DiameterInner = new Length(diamInner);
            _aftLength = new Length(aftLength);
            _forwardLength = new Length(forwardLength);
            _shift = new Length(shift);
            Type = ShaftTypeEnum.ShrinkFit.ToString();
            Oid = Guid.NewGuid();
        }

        [Description("Contact length at the aft end of the shrink fit")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]
        public Length AftLength
        {
            get { return _aftLength; }
            set
            {
                // The check uses the current forward length: with Length 0.4 and ForwardLength
                // 0.1, AftLength 0.3 is accepted and 0.35 throws. During serialization the check
                // is skipped, so loading does not depend on the order in which Length and the
                // contact lengths are read.
                if (!ObjectXMLSerializerHelper.IsSerializing && (value.Amount < 0 || value.Amount + _forwardLength.Amount > Length.Amount))
                    throw new NmcpException("AftLength should be between zero and the length less ForwardLength");
                _aftLength = value;
            }
        }

        [Description("Contact length at the forward end of the shrink fit")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]
        public Length ForwardLength
        {
            get { return _forwardLength; }
            set
            {
                // Mirrors the aft check, so to move contact from one end to the other, the side
                // that shrinks must be set first.
                if (!ObjectXMLSerializerHelper.IsSerializing && (value.Amount < 0 || value.Amount + _aftLength.Amount > Length.Amount))
                    throw new NmcpException("ForwardLength should be between zero and the length less AftLength");
                _forwardLength = value;
            }
        }

        [Description("Shift of the centre of gravity from mid-length (positive forward)")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]
        public Length Shift
        {
            get { return _shift; }
            set { _shift = value; }
        }

        [Description("Length of a spacer ring between the contact lengths (0 for none)")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]
        public Length SpacerRingLength
        {
            get { return _spacerRingLength; }
            set { _spacerRingLength = value; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool ContainSpacerRing
        {
            // False when the length is missing or not positive; being derived, it is hidden from
            // the grid and not saved.
            get { return _spacerRingLength != null && _spacerRingLength.Amount > 0; }
        }
    }
}
