/*
 * Describes a steam turbine as a power-generating inertia. It adds a component block to the
 * parameter text built by the base class, and holds the time constant of the digital control
 * formula. It also makes the torque curve path visible in the property display.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    [Serializable]
    public class SteamTurbine : PowerGenerateInertia
    {
        /// <summary>
        /// The default is 0.3 s. With c = 0.3 s, the torque at t = 0.3 s has covered 1 - e^-1, or
        /// about 63%, of the rise from T_N to T_Max.
        /// </summary>
        private Time _digitalControlConstant = .3 * Time.Second;

        public override void GetParameterLine(StringBuilder inertiaPart, StringBuilder stiffnessPart, StringBuilder componentPart)
        {
            // The base lines are written first, so the turbine block follows whatever the base
            // appends to componentPart.
            base.GetParameterLine(inertiaPart, stiffnessPart, componentPart);
            // The header line is the keyword padded to 20 characters, followed by the Index and
            // three trailing spaces. For example, Index 5 gives "STEAMTURBINE" plus 8 spaces, then
            // "5" plus 3 spaces.
            componentPart.AppendLine("STEAMTURBINE".PadRight(20) + Index.ToString().PadRight(Index.ToString().Length + 3));
            componentPart.Append(Index.ToString().PadRight(Index.ToString().Length + 3));
            // Power is written in kW and speed in rpm, each with three decimals (1234.5 kW becomes
            // "1234.500") and followed by three spaces. Utility.UsCulture is passed explicitly, so
            // the current thread culture is not used.
            componentPart.Append(PowerMCR.ConvertTo(RateOfEnergy.kW).ToString("F3", Utility.UsCulture).PadRight(PowerMCR.ConvertTo(RateOfEnergy.kW).ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.Append(SpeedMCR.ConvertTo(RotationalSpeed.rpm).ToString("F3", Utility.UsCulture).PadRight(SpeedMCR.ConvertTo(RotationalSpeed.rpm).ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.AppendLine();
        }

        /// <summary>
        /// The constant of 'c' in the digital control formula: T_Motor(t) = T_N + (T_Max - T_N)*(1 - e^-(t/c)). 
        /// The formula is to simulate the turbine torque increaing from norminal value to maximum value.
        /// </summary>
        [Description("The constant of 'c' in the digital control formula: T_Motor(t) = T_N + (T_Max - T_N)*(1 - e^-(t/c)). " +
              "The formula is to simulate the turbine torque increaing from norminal value to maximum value.")]
        [Category("\rTimeDomainRelatedData")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [LargerThanZeroAttribute]
        [Browsable(true)]
        [DisplayName("\rDigitalTimeConstant")]
        public override Time DigitalControlConstant
        {
            get
            {
                return _digitalControlConstant;
            }
            set
            {
                // The setter stores any value as given; a value larger than zero is only declared
                // through LargerThanZeroAttribute.
                _digitalControlConstant = value;
            }
        }

        [Browsable(true)]
        public override string TorqueCurvePath
        {
            get
            {
                return base.TorqueCurvePath;
            }
            set
            {
                // Both accessors forward to the base property with no extra logic; this override
                // carries the Browsable(true) attribute.
                base.TorqueCurvePath = value;
            }
        }
    }
}
