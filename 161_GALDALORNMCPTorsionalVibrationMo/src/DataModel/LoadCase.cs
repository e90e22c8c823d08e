/*
 * Holds one load case of an operating mode: the sweep range, firing and ice settings, and slots
 * for results that are not serialized. Most setters drop out-of-range input silently and throw
 * only for a few caps. While TvcDataModelHelper.IsSerializing is set, the speed setters store
 * values without checks, so a loaded model keeps its saved numbers. What the sweep covers depends
 * on Type: the settings at LoadCaseSettings index 2 and 4 count MinPercent to MaxPercent by
 * StepValue, and the others count MinSpeed to MaxSpeed by StepSpeed. The global pitch-ratio mode
 * changes the allowed speed limits, which Reset and Validate also consult.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    using GALDALOR.Brix.Units;
    using GALDALOR.NMCP.Common.Core;
    using GALDALOR.NMCP.Common.Core.Interface;
    using GALDALOR.NMCP.Common.Unit;
    using GALDALOR.NMCP.TorsionalVibration.Model;
    using GALDALOR.NMCP.TorsionalVibration.Model.TimeDomain;
    using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Xml.Serialization;

    [Serializable]
    public partial class LoadCase : TvcObject, IValidate
    {
        private string _firingStatus;
        private string _iceExcitationCase;
        private bool _enable;
        private double _minSpeed;
        private double _maxSpeed;
        private double _constSpeed;
        private double _stepSpeed;
        private double _minPercent;
        private double _maxPercent;
        private double _stepValue;
        private string _type;
        private string _scriptableName;
        /// <summary>
        /// Holds the step-based filter value; the StepSpeed and StepValue setters overwrite it, and
        /// the UserDefinedFilterValue getter raises it to a floor.
        /// </summary>
        private double _userDefinedFilterValue;
        private TvcTransientData _tvcTransientData;

        /// <summary>
        /// Fields are set directly here, so defaults that the setters would refuse stay in place,
        /// such as zero speeds. With these defaults a percent-based type gives nine points (0.8 to
        /// 1.2 by 0.05), and a speed-based type gives zero because StepSpeed is 0. Type stays null
        /// until it is assigned.
        /// </summary>
        public LoadCase()
        {
            this._firingStatus = "NormalFiring...";
            this._iceExcitationCase = "No ice excitation...";
            this._enable = true;
            this._minSpeed = 0.0;
            this._maxSpeed = 0.0;
            this._constSpeed = 0.0;
            this._stepSpeed = 0.0;
            this._minPercent = 0.8;
            this._maxPercent = 1.2;
            this._stepValue = 0.05;
            this.LoadCaseIce = new LoadCaseIceClass();
            this.TvcTransientDataLc = new TvcTransientData();
            this.IceCalculationAnalysisMethod = "Time domain";
        }

        /// <summary>
        /// Writes the fields directly and so bypasses the setter checks. In plain speed mode, a
        /// range with MinSpeed at or below 0 or MaxSpeed under 2 is replaced; for example,
        /// Reset(750) gives 1 to 750 in steps of 10. In pitch-ratio mode, a range with a minimum of
        /// at least 5 or a maximum of at least 10 becomes 0 to maxSpeed in steps of 0.1. Any other
        /// range is left untouched.
        /// </summary>
        public void Reset(double maxSpeed)
        {
            if (!TvcDataModelHelper.IsUsePitchRatioForAxis(null))
            {
                if ((this._minSpeed <= 0.0) || (this._maxSpeed < 2.0))
                {
                    this._maxSpeed = maxSpeed;
                    this._minSpeed = 1.0;
                    // The step is picked after MaxSpeed is written, so it follows the new maximum:
                    // 200 or less gives a step of 1, and anything above gives 10.
                    this._stepSpeed = (this.MaxSpeed <= 200.0) ? 1.0 : 10.0;
                    return;
                }
            }
            if (TvcDataModelHelper.IsUsePitchRatioForAxis(null) && ((this._minSpeed >= 5.0) || (this._maxSpeed >= 10.0)))
            {
                this._minSpeed = 0.0;
                this._maxSpeed = maxSpeed;
                this._stepSpeed = 0.1;
            }
        }

        /// <summary>
        /// Yields text only for the type at LoadCaseSettings index 4, with one line per engine
        /// entry giving the engine index, maximum pressure and compression pressure in bar to four
        /// decimals, separated by three spaces. For every other type the builder comes back empty.
        /// </summary>
        public StringBuilder GetGetSetData()
        {
            StringBuilder builder = new StringBuilder();
            if (this.Type == Utility.LoadCaseSettings[4])
            {
                foreach (DieselEngineParameters parameters in this.ListDieselEngineParameters)
                {
                    builder.Append(parameters.Diesel.Index.ToString() + "   ");
                    builder.Append(parameters.MaxPressure.ConvertTo(Pressure.Bar).ToString("F4") + "   ");
                    builder.AppendLine(parameters.ComPressure.ConvertTo(Pressure.Bar).ToString("F4"));
                }
            }
            return builder;
        }

        /// <summary>
        /// Skipped during serialization. The type at LoadCaseSettings index 4 passes only when
        /// MinSpeed and MaxSpeed lie less than 1 apart and the parent operating mode is not in
        /// pitch-ratio mode. For example, 500 to 500.5 passes, while 500 to 501 throws.
        /// </summary>
        public void Validate()
        {
            if (!TvcDataModelHelper.IsSerializing)
            {
                DataModel.OperatingMode parentOperatingMode = TvcDataModelHelper.FindParentOperatingMode(TvcDataModel.Current, this);
                if (((this.Type == Utility.LoadCaseSettings[4]) && (Math.Abs(this.MinSpeed - this.MaxSpeed) >= 1.0)) && !TvcDataModelHelper.IsUsePitchRatioForAxis(parentOperatingMode))
                {
                    throw new NmcpException(string.Format("The generator setting in operating mode {0}: load case {1} is not defined.\r\n", parentOperatingMode.Index, this.Index));
                }
                if ((this.Type == Utility.LoadCaseSettings[4]) && TvcDataModelHelper.IsUsePitchRatioForAxis(parentOperatingMode))
                {
                    throw new NmcpException(string.Format("Operating mode {0} load case {1}: load type 'Generator set - constant speed and variable MIP' is not valid for this customized operating mode. Please reset the load case type.\r\n", parentOperatingMode.Index, this.Index));
                }
            }
        }

        public double MinSpeed
        {
            get
            {
                return this._minSpeed;
            }
            // Values that are unchanged, negative, above MaxSpeed, or zero outside pitch-ratio
            // mode are ignored without an error. Because values above MaxSpeed are dropped, moving
            // a range of 10 to 20 up to 30 to 40 needs MaxSpeed set first; setting MinSpeed to 30
            // first is lost.
            set
            {
                if (TvcDataModelHelper.IsSerializing)
                {
                    this._minSpeed = value;
                }
                else
                {
                    if (((Math.Abs((double) (this._minSpeed - value)) < 1E-06) || (value < 0.0)) || ((value > this.MaxSpeed) || (!TvcDataModelHelper.IsUsePitchRatioForAxis(null) && (Math.Abs(value) < 1E-06))))
                    {
                        return;
                    }
                    // This cap is reached only after the silent checks above, so it throws just
                    // for a value between 150 and the current MaxSpeed.
                    if (((this.Type != null) && (this.Type == Utility.LoadCaseSettings[2])) && (value > 150.0))
                    {
                        throw new NmcpException("MinSpeed must be between 0 and 150");
                    }
                    if (TvcDataModelHelper.IsUsePitchRatioForAxis(null))
                    {
                        if ((value < 0.0) || (value > 10.0))
                        {
                            throw new NmcpException("Min pitch ratio must be between 0 and 10");
                        }
                        this._minSpeed = value;
                    }
                    else
                    {
                        this._minSpeed = value;
                    }
                }
            }
        }

        public string Name { get; set; }

        public double MaxSpeed
        {
            get
            {
                return this._maxSpeed;
            }
            // Mirrors MinSpeed: values that are unchanged, zero or negative, or below MinSpeed are
            // dropped quietly, and only the type cap and the pitch-ratio cap throw.
            set
            {
                if (TvcDataModelHelper.IsSerializing)
                {
                    this._maxSpeed = value;
                }
                else
                {
                    if (((Math.Abs((double) (this._maxSpeed - value)) < 1E-06) || (value <= 0.0)) || (value < this.MinSpeed))
                    {
                        return;
                    }
                    if (((this.Type != null) && (this.Type == Utility.LoadCaseSettings[2])) && (value > 150.0))
                    {
                        throw new NmcpException("MaxSpeed must be between 0 and 150");
                    }
                    if (TvcDataModelHelper.IsUsePitchRatioForAxis(null))
                    {
                        if ((value < 0.0) || (value > 10.0))
                        {
                            throw new NmcpException("Max pitch ratio must be between 0 and 10");
                        }
                        this._maxSpeed = value;
                    }
                    else
                    {
                        this._maxSpeed = value;
                    }
                }
            }
        }

        public double ConstSpeed
        {
            get
            {
                return this._constSpeed;
            }
            set
            {
                // Zero and negative values are ignored rather than rejected, and there is no upper
                // limit.
                if ((Math.Abs((double) (this._constSpeed - value)) >= 1E-06) && (value > 0.0))
                {
                    this._constSpeed = value;
                }
            }
        }

        public double StepSpeed
        {
            get
            {
                return this._stepSpeed;
            }
            // Unlike the range setters, a non-positive step throws. Outside serialization an
            // accepted step also resets the filter value to the step itself.
            set
            {
                if (Math.Abs((double) (this._stepSpeed - value)) >= 1E-06)
                {
                    if (value <= 0.0)
                    {
                        throw new NmcpException("StepSpeed must be larger than zero");
                    }
                    if (((this.Type != null) && (this.Type == Utility.LoadCaseSettings[2])) && (value > 150.0))
                    {
                        throw new NmcpException("StepSpeed must be between 0 and 150");
                    }
                    this._stepSpeed = value;
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        this._userDefinedFilterValue = this._stepSpeed;
                    }
                }
            }
        }

        public string Type
        {
            get
            {
                return this._type;
            }
            // The value must match an entry of Utility.LoadCaseSettings exactly, so null or text
            // in a different case throws. The error text lists every setting except the one at
            // index 2, even though that setting is accepted.
            set
            {
                bool isKnownType = false;
                foreach (string setting in Utility.LoadCaseSettings)
                {
                    if (setting == value)
                    {
                        isKnownType = true;
                        break;
                    }
                }
                if (!isKnownType)
                {
                    string validSettings = string.Empty;
                    foreach (string listedSetting in Utility.LoadCaseSettings)
                    {
                        if (listedSetting != Utility.LoadCaseSettings[2])
                        {
                            validSettings = validSettings + listedSetting + "\r\n";
                        }
                    }
                    throw new NmcpException(string.Format("The type value: \"{0}\" is incorrect. Please input a correct type value:\r\n{1}", value, validSettings));
                }
                this._type = value;
                // _type is assigned before this clamp, so the setters called below already apply
                // their 150 cap. For example, a range of 300 to 800 with a step of 200 becomes 60
                // to 140 with a step of 60.
                if (value == Utility.LoadCaseSettings[2])
                {
                    if (this.MinSpeed > 150.0)
                    {
                        this.MinSpeed = 60.0;
                    }
                    if (this.MaxSpeed > 150.0)
                    {
                        this.MaxSpeed = 140.0;
                    }
                    if (this.StepSpeed > 150.0)
                    {
                        this.StepSpeed = this.MinSpeed;
                    }
                }
            }
        }

        public string FiringStatus
        {
            get
            {
                return this._firingStatus;
            }
            set
            {
                this._firingStatus = value;
            }
        }

        public string IceExcitationCase
        {
            get
            {
                return this._iceExcitationCase;
            }
            set
            {
                this._iceExcitationCase = value;
            }
        }

        /// <summary>
        /// Math.Round to six places absorbs floating-point error before the cast truncates: (1.2 -
        /// 0.8) / 0.05 evaluates just under 8, and without rounding it would give 8 points instead
        /// of 9. A speed range of 1 to 750 by 10 gives 74.9, which truncates to 74, so the count is
        /// 75. An inverted range or a non-positive step gives 0.
        /// </summary>
        public int SpeedCount
        {
            get
            {
                if (Type == Utility.LoadCaseSettings[2] || Type == Utility.LoadCaseSettings[4])
                {
                    if (MaxPercent < MinPercent || StepValue <= 0.0)
                    {
                        return 0;
                    }
                    return (int)Math.Round((MaxPercent - MinPercent)/StepValue, 6) + 1;
                }
                else
                {
                    if (MaxSpeed < MinSpeed || StepSpeed <= 0.0)
                    {
                        return 0;
                    }

                    return (int)Math.Round((MaxSpeed - MinSpeed)/StepSpeed, 6) + 1;
                }
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override string ScriptableName
        {
            // The name is built once and cached, for example "LoadCase2_3" for load case 3 under
            // operating mode 2, or "LoadCase3" when no parent mode is found. Assigning null or an
            // empty string makes the next get build it again. GetType gives the runtime type, so a
            // subclass uses its own name.
            get
            {
                if (!string.IsNullOrEmpty(this._scriptableName))
                {
                    return this._scriptableName;
                }
                Type type = base.GetType();
                OperatingMode parentOperatingMode = TvcDataModelHelper.FindParentOperatingMode(TvcDataModel.Current, this);
                if (parentOperatingMode != null)
                {
                    this._scriptableName = type.Name + parentOperatingMode.Index + "_" + base.Index;
                    return this._scriptableName;
                }
                this._scriptableName = type.Name + base.Index;
                return this._scriptableName;
            }
            set
            {
                this._scriptableName = value;
            }
        }

        public bool Enable
        {
            get
            {
                return this._enable;
            }
            set
            {
                this._enable = value;
            }
        }

        public double MinPercent
        {
            get
            {
                return this._minPercent;
            }
            // An unchanged value, a value that is not positive, or one above MaxPercent is dropped
            // without an error; as with the speeds, widen the bound on the side of the move first.
            set
            {
                if ((this._minPercent != value) && ((value > 0.0) && (value <= this.MaxPercent)))
                {
                    this._minPercent = value;
                }
            }
        }

        public double MaxPercent
        {
            get
            {
                return this._maxPercent;
            }
            set
            {
                // Dropped quietly when unchanged, negative, or below MinPercent.
                if ((this._maxPercent != value) && ((value >= 0.0) && (value >= this.MinPercent)))
                {
                    this._maxPercent = value;
                }
            }
        }

        public double StepValue
        {
            get
            {
                return this._stepValue;
            }
            // A non-positive step is ignored rather than rejected. Outside serialization the
            // filter value becomes the step times 100, so 0.05 gives 5.
            set
            {
                if ((this._stepValue != value) && (value > 0.0))
                {
                    this._stepValue = value;
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        this._userDefinedFilterValue = this._stepValue * 100.0;
                    }
                }
            }
        }

        public double UserDefinedFilterValue
        {
            // The getter raises the stored value and writes it back. For the type at index 4 the
            // floor is StepValue × 100, so with a step of 0.05 a stored 3 becomes 5. The else
            // branch also runs for that type once the first floor is met, so StepSpeed can raise
            // the value further. The setter stores the value raw, and the floor applies on the
            // next read.
            get
            {
                if ((this.Type == Utility.LoadCaseSettings[4]) && (this._userDefinedFilterValue < (this.StepValue * 100.0)))
                {
                    this._userDefinedFilterValue = this.StepValue * 100.0;
                }
                else if (this._userDefinedFilterValue < this.StepSpeed)
                {
                    this._userDefinedFilterValue = this.StepSpeed;
                }
                return this._userDefinedFilterValue;
            }
            set
            {
                this._userDefinedFilterValue = value;
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public List<DieselEngineParameters> ListDieselEngineParameters { get; set; }

        /// <summary>
        /// Whether the worst misfiring cylinder is to be searched for in this load case; the search
        /// itself stands in no part, so the solver runs the load case with its stored firing statuses.
        /// </summary>
        [Browsable(false)]
        public bool FindWorstMisfiring { get; set; }

        /// <summary>
        /// XmlIgnore keeps this flag, TmResult, LoadCaseFolderPath and BSRResult out of the XML, so
        /// they are empty after a model is loaded.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public bool IsTimeDomainCalculationSucceed { get; set; }

        public string IceCalculationAnalysisMethod { get; set; }

        public LoadCaseIceClass LoadCaseIce { get; set; }

        [Browsable(false)]
        public TvcTransientData TvcTransientDataLc
        {
            get
            {
                return this._tvcTransientData;
            }
            set
            {
                this._tvcTransientData = value;
            }
        }

        [Browsable(false), XmlIgnore]
        public TimeDomainResult TmResult { get; set; }

        [XmlIgnore]
        public string LoadCaseFolderPath { get; set; }

        [Browsable(false)]
        public BSRSetting BSRSetting { get; set; } = new BSRSetting();

        /// <summary>Display text of the barred speed ranges set, for example "[300, 350] rpm".</summary>
        [Browsable(false)]
        public string BSRDescrpition { get; set; }

        [Browsable(false), XmlIgnore]
        public BSRResult BSRResult { get; set; }
    }
}
