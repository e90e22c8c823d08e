namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    using System;
    using System.ComponentModel;
    using System.Text;
    using GALDALOR.NMCP.Common.MVVM;
    using GALDALOR.NMCP.Common.Unit;
    using Unit = GALDALOR.NMCP.TorsionalVibration.Model.Unit;

    /// <summary>
    /// Implementation of gas turbine, a gas turbine always drives the propeller with
    /// a reduction gear in between.
    /// </summary>
    [Serializable]
    public class GasTurbine : PowerGenerateInertia
    {
        /// <summary>
        /// Default 0.3 s; c in T_N + (T_Max - T_N)(1 - e^(-t/c)). At t = c the torque has climbed
        /// about 63% of the way from T_N to T_Max.
        /// </summary>
        private Brix.Units.Time _digitalControlConstant = 0.3 * Brix.Units.Time.Second;

        /// <summary>
        /// Return the string element torsional script
        /// </summary>
        /// <param name="inertiaPart">
        /// The inertia part of the Parameter.
        /// </param>
        /// <param name="stiffnessPart">
        /// The stiffness part of the Parameter.
        /// </param>
        /// <param name="componentPart">
        /// The component part of the Parameter.
        /// </param>
        public override void GetParameterLine(StringBuilder inertiaPart, StringBuilder stiffnessPart, StringBuilder componentPart)
        {
            // The base part is written first; the turbine lines follow in componentPart.
            base.GetParameterLine(inertiaPart, stiffnessPart, componentPart);
            // Keyword padded to 20 columns, then the index with three trailing spaces, e.g. "7"
            // becomes "7   ".
            componentPart.AppendLine("GASTURBINE".PadRight(20) + Index.ToString().PadRight(Index.ToString().Length + 3)); 
            componentPart.Append(Index.ToString().PadRight(Index.ToString().Length + 3));   
            // Power in kW and speed in rpm with 3 decimals in US culture, each followed by three
            // spaces, e.g. "5000.000   " then "3600.000   ".
            componentPart.Append(PowerMCR.ConvertTo(RateOfEnergy.kW).ToString("F3", Utility.UsCulture).PadRight(PowerMCR.ConvertTo(RateOfEnergy.kW).ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.Append(SpeedMCR.ConvertTo(RotationalSpeed.rpm).ToString("F3", Utility.UsCulture).PadRight(SpeedMCR.ConvertTo(RotationalSpeed.rpm).ToString("F3", Utility.UsCulture).Length + 3));
            componentPart.AppendLine();
        }

        /// <summary>
        /// Gets or sets the DigitalControlConstant.
        /// </summary>
        [System.ComponentModel.Description("The constant of 'c' in the digital control formula: T_Motor(t) = T_N + (T_Max - T_N)*(1 - e^-(t/c)). The formula is to simulate the turbine torque increaing from norminal value to maximum value.")]
        [System.ComponentModel.Category("\rTimeDomainRelatedData")]
        [System.ComponentModel.TypeConverter(typeof(Unit.TvcTypeConverter))]
        [LargerThanZero]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DisplayName("\rDigitalTimeConstant")]
        public override Brix.Units.Time DigitalControlConstant
        {
            get
            {
                return _digitalControlConstant;
            }
            set
            {
                _digitalControlConstant = value;
            }
        }

        /// <summary>
        /// Gets or sets the torque curve path.
        /// </summary>
        [Browsable(true)]
        public override string TorqueCurvePath
        {
            // The override only adds Browsable(true) so the path shows in the grid; loading and
            // validation still run in the base setter.
            get
            {
                return base.TorqueCurvePath;
            }

            set
            {
                base.TorqueCurvePath = value;
            }
        }
    }
}
