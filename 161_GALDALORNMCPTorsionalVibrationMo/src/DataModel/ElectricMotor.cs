/*
 * Models an electric motor in the shaft line and writes it as a text block for the analysis input.
 * The block holds the motor's rating, its excitation settings and four order/amplitude pairs. The
 * string settings are checked against converter lists. Invalid values throw NmcpException, but
 * while TvcDataModelHelper.IsSerializing is set they are silently dropped and the old value is
 * kept. GetParameterLine lets the base class write first, then appends the ELECTRICMOTOR lines to
 * componentPart only. The constant frequency check reads ExcitationType, so set the type before
 * the frequency.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    using System;
    using System.ComponentModel;
    using System.Text;
    using GALDALOR.Brix.Units;
    using GALDALOR.NMCP.Common.Core;
    using GALDALOR.NMCP.Common.MVVM;
    using GALDALOR.NMCP.Common.Unit;
    using GALDALOR.NMCP.TorsionalVibration.Model.Unit;

    /// <summary>
    /// Electric motor driving the shaft line: torque capacity curve (standard with a knuckle point,
    /// or a custom curve file) and up to four harmonic excitation orders, either speed related or
    /// at a constant frequency.
    /// </summary>
    [Serializable]
    public class ElectricMotor : PowerGenerateInertia
    {
        /// <summary>
        /// Each choice starts at the first entry of its Utility list. The frequency starts as a
        /// default Frequency, assigned to the field directly, so the setter's positive-value check
        /// does not run on it.
        /// </summary>
        private string _excitationType = Utility.ElectricMotorExcitationType[0];
        private Frequency _constExcitationFrequency = new Frequency();
        private string _excitationOrderNumber = Utility.ExcitationOrderNumber[0];
        private string _torqueCurveMethod = Utility.ElectricMotorTorqueCurveMethod[0];

        /// <summary>
        /// Writes the ELECTRICMOTOR block after the base lines: index, power [kW], speed [rpm],
        /// order count, excitation type (0 speed related, 1 constant frequency) and the constant
        /// frequency [Hz]; then the four orders and the four amplitudes in percent.
        /// </summary>
        public override void GetParameterLine(StringBuilder inertiaPart, StringBuilder stiffnessPart, StringBuilder componentPart)
        {
            // The base lines come first so the component block follows them in the output.
            base.GetParameterLine(inertiaPart, stiffnessPart, componentPart);
            // Each numeric field is padded by its own length plus three, so fields are always
            // three spaces apart whatever their width; an index of 12 becomes "12" followed by
            // three spaces.
            componentPart.AppendLine("ELECTRICMOTOR".PadRight(20) + Index.ToString().PadRight(Index.ToString().Length + 3));
            componentPart.Append(Index.ToString().PadRight(Index.ToString().Length + 3));
            // Converted to kW and written with three decimals in US culture, so the decimal mark
            // is always a point whatever the machine's locale; 1500 kW gives "1500.000".
            componentPart.Append(PowerMCR.ConvertTo(RateOfEnergy.kW).ToString("F3", Utility.UsCulture).PadRight(PowerMCR.ConvertTo(RateOfEnergy.kW).ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.Append(SpeedMCR.ConvertTo(RotationalSpeed.rpm).ToString("F3", Utility.UsCulture).PadRight(SpeedMCR.ConvertTo(RotationalSpeed.rpm).ToString("F3", Utility.UsCulture).Length + 3));
            // The order count string is written verbatim, padded to a fixed width of 20.
            componentPart.Append(ExcitationOrderNumber.PadRight(20));
            // Array.IndexOf gives the position of the type in the list, or -1 if the string is not
            // in it.
            componentPart.Append(Array.IndexOf(Utility.ElectricMotorExcitationType, ExcitationType).ToString().PadRight(4));
            // The constant frequency is always written, even for speed-related excitation; as the
            // last field on the line it gets no trailing padding.
            componentPart.Append(ConstExcitationFrequency.ConvertTo(Frequency.Hertz).ToString("F3", Utility.UsCulture));
            componentPart.AppendLine();
            // All four orders are written whatever ExcitationOrderNumber says, each with one
            // decimal, so 2 becomes "2.0".
            foreach (var order in new[] { OrderOne, OrderTwo, OrderThree, OrderFour })
            {
                componentPart.Append(order.ToString("F1", Utility.UsCulture).PadRight(order.ToString("F1", Utility.UsCulture).Length + 3));
            }
            componentPart.AppendLine();
            foreach (var amplitude in new[] { TorqueAmplitudeOne, TorqueAmplitudeTwo, TorqueAmplitudeThree, TorqueAmplitudeFour })
            {
                // Amplitudes are held as fractions and multiplied by 100 for percent, so 0.025 is
                // written as "2.500".
                componentPart.Append((amplitude * 100).ToString("F3", Utility.UsCulture).PadRight((amplitude * 100).ToString("F3", Utility.UsCulture).Length + 3));
            }
            componentPart.AppendLine();
            // The extra empty line separates this block from whatever is appended next.
            componentPart.AppendLine();
        }

        #region Torque capacity curve

        /// <summary>
        /// "Standard" (flat torque up to the knuckle point, constant power above) or "Custom" (the
        /// curve in TorqueCurvePath).
        /// </summary>
        [Description("Torque capacity curve: standard (knuckle point) or custom (curve file)")]
        [Category("\rTimeDomainRelatedData")]
        [TypeConverter(typeof(ElectricMotorTorqueCurveMethodTypeConverter))]
        [Browsable(true)]
        [DisplayName("\r\r\rTorqueCurveMethod")]
        public string TorqueCurveMethod
        {
            get { return _torqueCurveMethod; }
            set
            {
                // When validation fails during serialization, nothing is assigned, so loading data
                // never throws here and the field keeps its previous value.
                if (ElectricMotorTorqueCurveMethodTypeConverter.ValidateValue(value))
                {
                    _torqueCurveMethod = value;
                }
                else if (!TvcDataModelHelper.IsSerializing)
                {
                    throw new NmcpException("Not valid torque curve method");
                }
            }
        }

        /// <summary>
        /// Speed ratio up to which the standard curve keeps its maximum torque (Example: 0.9).
        /// </summary>
        [Description("Speed ratio where the standard torque capacity curve turns from constant torque to constant power")]
        [Category("\rTimeDomainRelatedData")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [Browsable(true)]
        [DisplayName("\r\rKnucklePoint")]
        [QuantityRangeValue(0.0, 1.1)]
        public double KnucklePoint { get; set; } = 1.0;

        #endregion

        #region Excitation

        /// <summary>
        /// Index 1 of the type list is the constant-frequency case that the frequency setter tests
        /// for.
        /// </summary>
        [Description("Excitation speed related, or at a constant frequency")]
        [Category("\rExcitation")]
        [TypeConverter(typeof(ElectricMotorExcitationTypeConverter))]
        [Browsable(true)]
        [DisplayName("\r\r\r\r\r\r\rExcitationType")]
        public string ExcitationType
        {
            get { return _excitationType; }
            set
            {
                if (ElectricMotorExcitationTypeConverter.ValidateValue(value))
                {
                    _excitationType = value;
                }
                else if (!TvcDataModelHelper.IsSerializing)
                {
                    throw new NmcpException("Not valid excitation type value");
                }
            }
        }

        [Description("Excitation frequency when the excitation is at a constant frequency")]
        [Category("\rExcitation")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F2")]
        [Browsable(true)]
        [DisplayName("\r\r\r\r\r\rConstExcitationFrequency")]
        public Frequency ConstExcitationFrequency
        {
            get { return _constExcitationFrequency; }
            set
            {
                // A zero or negative amount is rejected only when the current type is constant
                // frequency and no serialization is running. The check uses ExcitationType as it
                // is at this moment.
                if (value.Amount <= 0 && ExcitationType == Utility.ElectricMotorExcitationType[1] && !TvcDataModelHelper.IsSerializing)
                {
                    throw new NmcpException(Utility.ElectricMotorConstExcitationErrorMessage);
                }
                _constExcitationFrequency = value;
            }
        }

        /// <summary>
        /// The chosen string is written verbatim into the parameter block.
        /// </summary>
        [Description("Total number of motor excitation order(s)")]
        [Category("\rExcitation")]
        [TypeConverter(typeof(ExcitationOrderNumberConverter))]
        [Browsable(true)]
        [DisplayName("\r\r\r\r\rOrder Number")]
        public string ExcitationOrderNumber
        {
            get { return _excitationOrderNumber; }
            set
            {
                if (ExcitationOrderNumberConverter.ValidateValue(value))
                {
                    _excitationOrderNumber = value;
                }
                else if (!TvcDataModelHelper.IsSerializing)
                {
                    throw new NmcpException("Not valid excitation order number value");
                }
            }
        }

        /// <summary>
        /// Orders one to four pair with TorqueAmplitude one to four. Order values are written with
        /// one decimal.
        /// </summary>
        [Category("\rExcitation")] [Browsable(true)] [DisplayName("\r\r\r\rOrder1")]
        public double OrderOne { get; set; }

        /// <summary>
        /// The amplitude is a fraction limited to 0 to 1 and is written as a percent, so 0.5
        /// appears as 50.000.
        /// </summary>
        [Category("\rExcitation")] [Browsable(true)] [DisplayName("\r\r\r\rTorqueAmplitude1")] [QuantityRangeValue(0.0, 1.0)]
        public double TorqueAmplitudeOne { get; set; }

        [Category("\rExcitation")] [Browsable(true)] [DisplayName("\r\r\rOrder2")]
        public double OrderTwo { get; set; }

        [Category("\rExcitation")] [Browsable(true)] [DisplayName("\r\r\rTorqueAmplitude2")] [QuantityRangeValue(0.0, 1.0)]
        public double TorqueAmplitudeTwo { get; set; }

        [Category("\rExcitation")] [Browsable(true)] [DisplayName("\r\rOrder3")]
        public double OrderThree { get; set; }

        [Category("\rExcitation")] [Browsable(true)] [DisplayName("\r\rTorqueAmplitude3")] [QuantityRangeValue(0.0, 1.0)]
        public double TorqueAmplitudeThree { get; set; }

        [Category("\rExcitation")] [Browsable(true)] [DisplayName("\rOrder4")]
        public double OrderFour { get; set; }

        /// <summary>
        /// This is the last pair; its amplitude is written as the final field of the amplitude
        /// line.
        /// </summary>
        [Category("\rExcitation")] [Browsable(true)] [DisplayName("\rTorqueAmplitude4")] [QuantityRangeValue(0.0, 1.0)]
        public double TorqueAmplitudeFour { get; set; }

        #endregion
    }
}
