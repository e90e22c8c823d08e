using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using MathNet.Numerics.LinearAlgebra;
using GALDALOR.Brix.Units;
using Time = GALDALOR.Brix.Units.Time;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    /// <summary>
    /// Generator data, including: general data, dynamic magnifier,torque amplitude and operation mode data.
    /// </summary>
    [Serializable]
    public partial class Generator : PowerConsumerInertia
    {
        /// <summary>
        /// backup field of pole pairs.
        /// </summary>
        protected int _polePairs;
        private string _excitationOrderNumber;

        /// <summary>
        /// Initializes a new instance of the <see cref="Generator"/> class.
        /// Default order, torque amplitude are zero
        /// </summary>
        public Generator()
        {
            // The order count starts at the first entry of the shared list, which makes every
            // Order and TorqueAmplitude field read-only through the GeneratorOrderNumber
            // converters until the user picks a higher count.
            _excitationOrderNumber=Utility.ExcitationOrderNumber[0];
            // Default of one pole pair. Nothing in this class reads it back, so any use of it lies
            // outside this file.
            _polePairs = 1;
            // Acceptance limits start as unit objects instead of null, so the property grid and
            // the converters always have an instance to show.
            MaxResultantVibrationAmplitude = new Angle();
            MaxVibratoryInertiaTorque = new MomentOfForce();
        }

        /// <summary>
        /// Gets the filter time constant.
        /// </summary>
        /// <value>The filter time constant.</value>
        [Browsable(false)]
        public override Time FilterTimeConstant
        {
            get
            {
                // Only overridden so that Browsable(false) hides the inherited filter time
                // constant for generators. The value itself is unchanged.
                return base.FilterTimeConstant;
            }
        }

        /// <summary>
        /// Get generator data string in term format.
        /// </summary>
        /// <param name="inertiaPart">The inertia PART.</param>
        /// <param name="stiffnessPart">The stiffness PART.</param>
        /// <param name="componentPart">The component PART.</param>
        public override void GetParameterLine(StringBuilder inertiaPart, StringBuilder stiffnessPart, StringBuilder componentPart)
        {
            // The base class writes its own lines first, and the GENERATOR block follows it in
            // componentPart. The solver input relies on that order.
            base.GetParameterLine(inertiaPart, stiffnessPart, componentPart);
            // Every field is padded to its own length plus three spaces, so fields are separated
            // by three spaces instead of sitting in fixed columns. For example, index 12 becomes
            // "12   ".
            componentPart.AppendLine("GENERATOR".PadRight(20) + Index.ToString().PadRight(Index.ToString().Length + 3));

            componentPart.Append(Index.ToString().PadRight(Index.ToString().Length + 3));
            // Power goes out in kW and speed in rpm, using F3 and the US culture so the decimal
            // separator is always a dot, whatever the machine locale is.
            componentPart.Append(PowerMCR.ConvertTo(RateOfEnergy.kW).ToString("F3", Utility.UsCulture).PadRight(PowerMCR.ConvertTo(RateOfEnergy.kW).ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.Append(SpeedMCR.ConvertTo(RotationalSpeed.rpm).ToString("F3", Utility.UsCulture).PadRight(SpeedMCR.ConvertTo(RotationalSpeed.rpm).ToString("F3", Utility.UsCulture).Length + 3));
            // Written as the literal string chosen in the grid, padded to 20 characters.
            componentPart.Append(ExcitationOrderNumber.PadRight(20));
            componentPart.AppendLine();

            // All four orders are always written, including ones locked by the chosen order count.
            // Their pad width comes from the length of the Index text, not from the order value.
            componentPart.Append(OrderOne.ToString(Utility.UsCulture).PadRight(Index.ToString().Length + 3));
            componentPart.Append(OrderTwo.ToString(Utility.UsCulture).PadRight(Index.ToString().Length + 3));
            componentPart.Append(OrderThree.ToString(Utility.UsCulture).PadRight(Index.ToString().Length + 3));
            componentPart.Append(OrderFour.ToString(Utility.UsCulture).PadRight(Index.ToString().Length + 3));
            componentPart.AppendLine();
            // Amplitudes are stored as fractions and written as percent, so 0.007 becomes 0.7. The
            // value and its pad width both use the F3 form with the US culture.
            componentPart.Append((TorqueAmplitudeOne * 100).ToString("F3", Utility.UsCulture).PadRight((TorqueAmplitudeOne * 100).ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.Append((TorqueAmplitudeTwo * 100).ToString("F3", Utility.UsCulture).PadRight((TorqueAmplitudeTwo * 100).ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.Append((TorqueAmplitudeThree * 100).ToString("F3", Utility.UsCulture).PadRight((TorqueAmplitudeThree * 100).ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.Append((TorqueAmplitudeFour * 100).ToString("F3", Utility.UsCulture).PadRight((TorqueAmplitudeFour * 100).ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.AppendLine();
            // The blank line closes the generator block in componentPart.
            componentPart.AppendLine();
        }

        #region General data
        /// <summary>
        /// Gets or sets the pole pairs of generator.
        /// </summary>
        /// <value>The pole pairs.</value>
        [Description("Number of pole pairs")]
        [CategoryAttribute("\r\r\rGeneral mass data")]
        [Browsable(true)]
        [DisplayName("\r\r\r\r\rPolePairs")]
        [ToolTip(ShowToolTip = true)]
        public int PolePairs
        {
            get { return _polePairs; }
            set { _polePairs = value; }
        }
        #endregion

        #region Acceptance criteria
        /// <summary>
        /// Gets or sets the max resultant vibration amplitude.
        /// </summary>
        /// <value>The max resultant vibration amplitude.</value>
        [Description("Max resultant vibration amplitude")]
        [Category("Acceptance criteria")]
        [TypeConverterAttribute(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F2")]
        [DisplayName("\r\r\r\r\r\rMaxResultantVibrationAmplitude")]
        [ReadOnly(false)]
        [ToolTip(ShowToolTip = true)]
        public Angle MaxResultantVibrationAmplitude
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the max vibratory inertia torque.
        /// </summary>
        /// <value>The max vibratory inertia torque.</value>
        [Description("Max vibratory inertia torque")]
        [Category("Acceptance criteria")]
        [TypeConverterAttribute(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F2")]
        [DisplayName("\r\r\r\r\rMaxVibratoryInertiaTorque")]
        [ReadOnly(false)]
        [ToolTip(ShowToolTip = true)]
        public MomentOfForce MaxVibratoryInertiaTorque
        {
            get;
            set;
        }
        #endregion

        #region Excitation
        /// <summary>
        /// Gets or sets the excitation order number.
        /// </summary>
        /// <value>The excitation order number.</value>
        [Description("Total number of generator excitation order(s)")]
        [Category("\rExcitation")]
        [TypeConverterAttribute(typeof(ExcitationOrderNumberConverter))]
        [Browsable(true)]
        [DisplayName("\r\r\r\r\rOrder Number")]
        public string ExcitationOrderNumber
        {
            get
            {
                return _excitationOrderNumber;
            }
            set
            {
                // The converter decides which strings are accepted, so the property holds only
                // values it approves.
                if (ExcitationOrderNumberConverter.ValidateValue(value))
                {
                    _excitationOrderNumber = value;
                }
                else
                {
                    // During deserialization a bad value is dropped without an error, so loading a
                    // file never fails here and the previous order count is kept.
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        throw new NmcpException("Not valid excitation order number value");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the order one.
        /// </summary>
        /// <value>The order one.</value>
        [Description("Generator excitation order. (Example: 6th = 6)")]
        [Category("\rExcitation")]
        [TypeConverterAttribute(typeof(GeneratorOrderNumberOne))]
        [TvcDisplayFormat(DisplayFormat = "F1")]
        [Browsable(true)]
        [DisplayName("\r\r\r\rOrder1")]
        public double OrderOne
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the torque amplitude of order one.
        /// </summary>
        /// <value>The torque amplitude one.</value>
        [Description("Torque amplitude percentage at order1 (Example: 0.7% = 0.007)")]
        [Category("\rExcitation")]
        [TypeConverterAttribute(typeof(GeneratorOrderNumberOne))]
        [TvcDisplayFormat(DisplayFormat = "F4")]
        [Browsable(true)]
        [DisplayName("\r\r\r\rTorqueAmplitude1")]
        [QuantityRangeValue(0.0, 1.0)]
        public double TorqueAmplitudeOne
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the order two.
        /// </summary>
        /// <value>The order two.</value>
        [Description("Generator excitation order. (Example: 6th = 6)")]
        [Category("\rExcitation")]
        [TypeConverterAttribute(typeof(GeneratorOrderNumberTwo))]
        [TvcDisplayFormat(DisplayFormat = "F1")]
        [Browsable(true)]
        [DisplayName("\r\r\rOrder2")]
        public double OrderTwo
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the torque amplitude of order two.
        /// </summary>
        /// <value>The torque amplitude two.</value>
        [Description("Torque amplitude percentage at order2 (Example: 0.7% = 0.007)")]
        [Category("\rExcitation")]
        [TypeConverterAttribute(typeof(GeneratorOrderNumberTwo))]
        [TvcDisplayFormat(DisplayFormat = "F4")]
        [Browsable(true)]
        [DisplayName("\r\r\rTorqueAmplitude2")]
        [QuantityRangeValue(0.0, 1.0)]
        public double TorqueAmplitudeTwo
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the order three.
        /// </summary>
        /// <value>The order three.</value>
        [Description("Generator excitation order. (Example: 6th = 6)")]
        [Category("\rExcitation")]
        [TypeConverterAttribute(typeof(GeneratorOrderNumberThree))]
        [TvcDisplayFormat(DisplayFormat = "F1")]
        [Browsable(true)]
        [DisplayName("\r\rOrder3")]
        public double OrderThree
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the torque amplitude of order three.
        /// </summary>
        /// <value>The torque amplitude three.</value>
        [Description("Torque amplitude percentage at order3 (Example: 0.7% = 0.007)")]
        [Category("\rExcitation")]
        [TypeConverterAttribute(typeof(GeneratorOrderNumberThree))]
        [TvcDisplayFormat(DisplayFormat = "F4")]
        [Browsable(true)]
        [DisplayName("\r\rTorqueAmplitude3")]
        [QuantityRangeValue(0.0, 1.0)]
        public double TorqueAmplitudeThree
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the order four.
        /// </summary>
        /// <value>The order four.</value>
        [Description("Generator excitation order. (Example: 6th = 6)")]
        [Category("\rExcitation")]
        [TypeConverterAttribute(typeof(GeneratorOrderNumberFour))]
        [TvcDisplayFormat(DisplayFormat = "F1")]
        [Browsable(true)]
        [DisplayName("\rOrder4")]
        public double OrderFour
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the torque amplitude of order four.
        /// </summary>
        /// <value>The torque amplitude four.</value>
        [Description("Torque amplitude percentage at order4 (Example: 0.7% = 0.007)")]
        [Category("\rExcitation")]
        [TypeConverterAttribute(typeof(GeneratorOrderNumberFour))]
        [TvcDisplayFormat(DisplayFormat = "F4")]
        [Browsable(true)]
        [DisplayName("\rTorqueAmplitude4")]
        [QuantityRangeValue(0.0, 1.0)]
        public double TorqueAmplitudeFour
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether a short circuit of the generator is simulated in the time domain.
        /// The transient simulation of this model computes no short circuit torque; the flag and
        /// the load case's short circuit settings are only kept.
        /// </summary>
        [Browsable(false)]
        public bool ShortCircuitSimulation { get; set; }

        #endregion
    }

    /// <summary>
    /// GeneratorOrderNumberOne  type convert define, order 2 order 3 order 4 field is not editable
    /// </summary>
    internal sealed class GeneratorOrderNumberOne : TvcTypeConverter
    {
        /// <summary>
        /// can convert from a specific type or not.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <returns>available or not.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // A null context would throw here. A non-generator instance, such as a multi-selection
            // array, makes the field read-only.
            Generator generator = context.Instance as Generator;
            if (generator != null)
            {
                // Order 1 is locked only when the count is the first list entry. Any other count,
                // including counts not in the list, allows editing.
                if (generator.ExcitationOrderNumber == Utility.ExcitationOrderNumber[0])
                {
                    return false;
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// GeneratorOrderNumberTwo  type convert define, order 3 order 4 field is not editable
    /// </summary>
    internal sealed class GeneratorOrderNumberTwo : TvcTypeConverter
    {
        /// <summary>
        /// can convert from a specific type or not.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <returns>available or not.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            Generator generator = context.Instance as Generator;
            if (generator != null)
            {
                // Order 2 opens only once the count is past the second list entry. This relies on
                // the list running in rising order.
                if (generator.ExcitationOrderNumber == Utility.ExcitationOrderNumber[0] || generator.ExcitationOrderNumber == Utility.ExcitationOrderNumber[1])
                {
                    return false;
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// GeneratorOrderNumberThree  type convert define, order 4 field is not editable
    /// </summary>
    internal sealed class GeneratorOrderNumberThree : TvcTypeConverter
    {
        /// <summary>
        /// can convert from a specific type or not.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <returns>available or not.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            Generator generator = context.Instance as Generator;
            if (generator != null)
            {
                // Order 3 opens only once the count is past the third list entry.
                if (generator.ExcitationOrderNumber == Utility.ExcitationOrderNumber[0] || generator.ExcitationOrderNumber == Utility.ExcitationOrderNumber[1]
                    || generator.ExcitationOrderNumber == Utility.ExcitationOrderNumber[2])
                {
                    return false;
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// GeneratorOrderNumberFour type convert define, all excitations field is editable
    /// </summary>
    internal sealed class GeneratorOrderNumberFour : TvcTypeConverter
    {
        /// <summary>
        /// can convert from a specific type or not.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <returns>available or not.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            Generator generator = context.Instance as Generator;
            if (generator != null)
            {
                // Order 4 opens only past the fourth entry, so the list must hold at least five
                // entries. Otherwise every count would lock order 4.
                if (generator.ExcitationOrderNumber == Utility.ExcitationOrderNumber[0] || generator.ExcitationOrderNumber == Utility.ExcitationOrderNumber[1]
                    || generator.ExcitationOrderNumber == Utility.ExcitationOrderNumber[2] || generator.ExcitationOrderNumber == Utility.ExcitationOrderNumber[3])
                {
                    return false;
                }
                return true;
            }
            return false;
        }
    }
}
