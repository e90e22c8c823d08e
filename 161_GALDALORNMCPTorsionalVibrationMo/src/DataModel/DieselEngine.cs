/*
 * Models a diesel engine built from the inertias and Cylinder elements in TvcDataModel.Current,
 * shows its data in a property grid and writes it as a text block for the solver. Cylinder counts,
 * stiffness lists and firing-order strings are worked out again on each read by resolving
 * ListInertiaOid. Setters for strokes, V-angle, firing type and firing order push new firing
 * angles into the Cylinder objects, and UpdateFiringOrder later reads them back. Many setters skip
 * checks or side effects while TvcDataModelHelper.IsSerializing is true, and AfterDeSerialized
 * then rebinds ExcitationData. GetParameterLine uses either the empirical pressure chain or
 * imported harmonic file bytes, both held in the nested excitation-data types.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    using GALDALOR.Brix.Units;
    using GALDALOR.NMCP.Common.Core;
    using GALDALOR.NMCP.Common.MVVM;
    using GALDALOR.NMCP.Common.Unit;
    using GALDALOR.NMCP.ShaftFatigue.Solver;
    using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
    using GALDALOR.NMCP.WorkflowManager.BL;
    using GALDALOR.NMCP.WorkflowManager.BRUM;
    using GALDALOR.NMCP.WorkflowManager.Models;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using OfflineService = GALDALOR.NMCP.WorkflowManager.Models.OfflineService;
    using ServiceContainer = GALDALOR.NMCP.Common.Core.ServiceContainer;

    /// <summary>
    /// DieselEngine object.
    /// </summary>
    [System.Serializable]

    [TypeConverter(typeof(DieselEngineTypeConverter))]
    public partial class DieselEngine : BaseComponent, IPowered
    {
        /// <summary>
        /// Number of pressure levels built by CalculateMips and looped over by CalculatePressures.
        /// With a start factor of 0.1 and a step of 0.1, the 11 levels run from about 0.1 to 1.1
        /// times the MIP at MCR, so changing this count also moves the top factor.
        /// </summary>
        private const int NumberOfMips = 11;
        /// <summary>
        /// Category text for the property grid. Grouping matches the exact string, leading carriage
        /// returns included. Several attributes below repeat the same text as literals instead of
        /// using these constants, so both must change together or a property lands in a separate
        /// group.
        /// </summary>
        private const string _tempDieselenginedata = "\r\r\r\r\r\rDiesel engine data";
        private const string _tempCylinderspecificdata = "\r\r\r\r\rCylinder specific data";
        private const string _tempOperatingmode = "\r\r\r\rOperating mode data";

        /// <summary>
        /// Holds whichever of EmpiricalMethod, HarmonicsMethod or PressureTableMethod is active.
        /// ExcitationData is not XML-serialized, so OnExcitationMethodChanged reassigns this field
        /// after construction, on every ExcitationMethod change and after loading.
        /// </summary>
        private DieselEngine.ExcitationDataBase m_excitationData;

        /// <summary>
        /// Stroke count kept as text. The setter admits only "2" and "4", and the calculations
        /// either compare it as a string or turn it into an int with int.Parse, so any other
        /// spelling never reaches them.
        /// </summary>
        private string m_numberOfStrokes = "2";
        private string m_crankThrow;
        /// <summary>
        /// Power and speed start as default-constructed quantities. Their setters reject only
        /// negative amounts, so zero is accepted, and later divisions by speed (torque, MEP) can
        /// meet a zero divisor.
        /// </summary>
        private RateOfEnergy m_powerMCR = new RateOfEnergy();
        private RotationalSpeed m_speedMCR = new RotationalSpeed();

        private RotationalSpeed m_minBarredSpeed = new RotationalSpeed();
        /// <summary>
        /// Left null until MaxBarredSpeed is set. While it is null, the getter derives 0.8 ×
        /// SpeedMCR on each read, so the default follows later changes to SpeedMCR.
        /// </summary>
        private RotationalSpeed m_maxBarredSpeed;

        private DieselType m_engineType;
        private Angle m_Vangle;
        private Angle m_phaseAngle;
        private string m_firingType;
        private ExcitationMethodType m_excitationMethod;
        private string m_firingOrderVee;
        private string m_firingOrder;
        /// <summary>
        /// Written only by UpdateFiringOrder, which resets it to Even and switches it to Uneven
        /// when the sorted angles stray from an even pattern.
        /// </summary>
        private FiringIntervals m_firingInterval;
        /// <summary>
        /// Dash-joined firing angles in degrees, rebuilt by UpdateFiringOrder in the same sorted
        /// order as m_firingOrder.
        /// </summary>
        private string m_firingPhase;


        /// <summary>
        /// Gets or sets the power speed data.
        /// </summary>
        /// <value>
        /// The power speed data.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public byte[] PowerSpeedCurveData
        {
            get
            {
                // GetProperties with a null second argument selects the operating-mode entry that
                // every mode-dependent property in this class uses. When no entry is found, each
                // getter falls back to null, an empty string, false or 0, and most setters throw
                // instead of storing the value.
                OperatingModeDependentProperties _operatingModeDepen = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses, null);
                if (_operatingModeDepen != null)
                {
                    return _operatingModeDepen.PowerSpeedCurveData;
                }
                return null;
            }
            set
            {
                OperatingModeDependentProperties _operatingModeDepen = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses, null);
                if (_operatingModeDepen != null)
                {
                    _operatingModeDepen.PowerSpeedCurveData = value;
                }
                else
                {
                    // A value set while no operating-mode entry exists would have no place to be
                    // kept, so the setter reports it rather than dropping it.
                    throw new NmcpException("No valid operating mode.");
                }
            }
        }

        /// <summary>
        /// Gets or sets the power speed path.
        /// </summary>
        /// <value>
        /// The power speed path.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public string PowerSpeedCurvePath
        {
            get
            {
                OperatingModeDependentProperties _operatingModeDepen = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses, null);
                if (_operatingModeDepen != null)
                {
                    return _operatingModeDepen.PowerSpeedCurvePath;
                }
                // Empty rather than null when no operating-mode entry exists, unlike the list and
                // byte-array properties.
                return string.Empty;
            }
            set
            {
                // Storing the path is handed to TvcDataModelHelper.UpdateCustomCurveData, with
                // this engine passed as the owner. Unlike the sibling setters, this setter raises
                // no NmcpException of its own when no operating-mode entry exists.
                TvcDataModelHelper.UpdateCustomCurveData(OperatingModeDependentPropertieses, value, this);
            }
        }

        /// <summary>
        /// Gets or sets the speeds.
        /// </summary>
        /// <value>
        /// The speeds.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public List<double> Speeds
        {
            get
            {
                OperatingModeDependentProperties _operatingModeDepen = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses, null);
                if (_operatingModeDepen != null)
                {
                    return _operatingModeDepen.Speeds;
                }
          
                return null;
            }
            set
            {
                OperatingModeDependentProperties _operatingModeDepen = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses, null);
                if (_operatingModeDepen != null)
                {
                    _operatingModeDepen.Speeds = value;
                }
                else
                {
                    throw new NmcpException("No valid operating mode.");
                }
            }
        }

        /// <summary>
        /// Gets or sets the powers.
        /// </summary>
        /// <value>
        /// The powers.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public List<double> Powers
        {
            get
            {
                OperatingModeDependentProperties _operatingModeDepen = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses, null);
                if (_operatingModeDepen != null)
                {
                    return _operatingModeDepen.Powers;
                }
                return null;
            }
            set
            {
                OperatingModeDependentProperties _operatingModeDepen = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses, null);
                if (_operatingModeDepen != null)
                {
                    _operatingModeDepen.Powers = value;
                }
                else
                {
                    throw new NmcpException("No valid operating mode.");
                }
            }
        }

   
        /// <summary>
        /// Gets or sets the limited power.
        /// </summary>
        /// <value>
        /// The limited power.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public double LimitedPower { get; set; }
            
        /// <summary>
        /// Gets or sets the pitch ratios.
        /// </summary>
        /// <value>
        /// The pitch ratios.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public List<double> PitchRatios
        {
            get
            {
                OperatingModeDependentProperties _operatingModeDepen = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses, null);

                if (_operatingModeDepen != null)
                {
                    return _operatingModeDepen.PitchRatios;
                }
                return null;
            }
            set
            {
                OperatingModeDependentProperties _operatingModeDepen = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses, null);
                if (_operatingModeDepen != null)
                {
                    _operatingModeDepen.PitchRatios = value;
                }
                else
                {
                    throw new NmcpException("No valid operating mode.");
                }
            }
        }

        /// <summary>
        /// Gets or sets the entrained waters.
        /// </summary>
        /// <value>
        /// The entrained waters.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public List<List<double>> EntrainedWaters
        {
            get
            {
                OperatingModeDependentProperties _operatingModeDepen = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses, null);
                if (_operatingModeDepen != null)
                {
                    return _operatingModeDepen.EntrainedWaters;
                }
                return null;
            }
            set
            {
                OperatingModeDependentProperties _operatingModeDepen = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses, null);
                if (_operatingModeDepen != null)
                {
                    _operatingModeDepen.EntrainedWaters = value;
                }
                else
                {
                    throw new NmcpException("No valid operating mode.");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is custom load.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is custom load; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public bool IsCustomLoad
        {
            get
            {
                OperatingModeDependentProperties _operatingModeDepen = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses, null);
                // Returns false rather than null when no operating-mode entry exists, because the
                // property is a plain bool.
                return _operatingModeDepen != null ? _operatingModeDepen.IsCustomLoad : false;
            }
            set
            {
                OperatingModeDependentProperties _operatingModeDepen = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses, null);
                if (_operatingModeDepen != null)
                {
                    _operatingModeDepen.IsCustomLoad = value;
                }
                else
                {
                    throw new NmcpException("No valid operating mode.");
                }
            }
        }

        /// <summary>
        /// Gets the list stiffness.
        /// </summary>
        /// <value>
        /// The list stiffness.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public List<Stiffness> ListStiffness 
        { 
            get
            {
                List<Stiffness> listStiff = new List<Stiffness>();
                // Walks neighbouring pairs of ListInertiaOid, so n inertias give at most n − 1
                // stiffnesses; with no inertias, Count − 1 is −1 and the loop does not run. Pairs
                // with no stiffness between them are skipped, so list positions need not line up
                // with inertia positions.
                for (int i = 0; i < ListInertiaOid.Count - 1; i++)
                {
                    Stiffness stiff = TvcDataModelHelper.FindStiffnessBetweenInertias(TvcDataModel.Current, ListInertiaOid[i], ListInertiaOid[i + 1]);
                    if (stiff != null)
                    {
                        listStiff.Add(stiff);
                    }
                }
                return listStiff;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DieselEngine"/> class.
        /// </summary>
        public DieselEngine()
        {
            // Default quantities are created before anything reads them. The three excitation
            // method objects must exist before OnExcitationMethodChanged binds one of them to
            // ExcitationData. Vangle, PhaseAngle and FiringType go through their setters, so those
            // side effects run against whatever cylinders the base component already lists.
            PowerMCR = new RateOfEnergy();
            SpeedMCR = new RotationalSpeed();
            Vangle = new Angle();
            PhaseAngle = new Angle();
            Bore = new Length();
            ReciprocatingMass = new Mass();
            StrokeLength = new Length();
            EmpiricalMethod = new ExcitationDataEmpiricalMethod();
            HarmonicsMethod = new ExcitationDataHarmonicsMethod();
            PressureTableMethod = new ExcitationDataPressureTableMethod();
            EngineType = DieselType.Inline;
            // FiringType accepts only entries of Utility.VeeFiringType, so the first entry is
            // taken as the default.
            FiringType = Utility.VeeFiringType[0];

            // Default mechanical efficiency; it feeds the MIP at MCR, the MIP at zero load and the
            // efficiency column of the parameter block.
            this.EfficiencyMechanical = 0.9;

            ////Set to default which is EmpiricalMethod
            OnExcitationMethodChanged();

            this.CrankThrow = string.Empty;
        }

        /// <summary>
        /// Gets or sets the torque speed path.
        /// </summary>
        /// <value>
        /// The torque speed path.
        /// </value>
        [Browsable(true)]
        public override string TorqueCurvePath
        {
            get
            {
                return base.TorqueCurvePath;
            }
            set
            {
                base.TorqueCurvePath = value;
            }
        }

        /// <summary>
        /// Gets the low-pass filter time constant.  This is calculated on the fly.
        /// </summary>
        /// <value>
        /// The filter time constant.
        /// </value>
        [Browsable(false)]
        public override Time FilterTimeConstant
        {
            get
            {
                return base.FilterTimeConstant;
            }
        }

        /// <summary>
        /// Gets the number of cylinders (per bank for V-engines).
        /// </summary>
        /// <value>
        /// The number of cylinders.
        /// </value>
        [Description("Number of cylinders (per bank for V-engines")]
        [Category(_tempCylinderspecificdata)]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public int NumberOfCylinders
        {
            get
            {
                // Counts the Cylinder elements among this engine's inertia ids, resolved against
                // TvcDataModel.Current. Ids that resolve to other element types, or to nothing,
                // add nothing.
                int count = 0;
                foreach (var oid in ListInertiaOid)
                {
                    Element iner = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, oid);
                    if (iner is Cylinder)
                    {
                        count++;
                    }
                }

                // For a Vee engine each Cylinder element stands for one cylinder per bank, so the
                // count doubles: six Cylinder elements report 12. GetParameterLine writes the
                // undoubled element count instead.
                if (this.EngineType == DieselType.Vee)
                {
                    count = count * 2;
                }

                return count;
            }
        }

        /// <summary>
        /// Gets the power per cylinder (total power divided by number of normal firing cylinders).
        /// </summary>
        /// <value>
        /// The power per cylinder.
        /// </value>
        [Description("Power per cylinder (total power divided by number of normal firing cylinders)")]
        [Category(_tempCylinderspecificdata)]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F2")]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public RateOfEnergy PowerPerCylinder
        {
            get
            {
                // Divides total MCR power by the doubled Vee count. For example, an amount of
                // 12,000 over six Cylinder elements of a Vee engine gives 12,000 / 12 = 1,000.
                // With no cylinders the divisor is zero.
                return new RateOfEnergy(PowerMCR.Amount / NumberOfCylinders);
            }
        }

        /// <summary>
        /// Gets or sets the cylinder diameter.
        /// </summary>
        /// <value>
        /// The bore.
        /// </value>
        [Description("Cylinder diameter")]
        [Category(_tempCylinderspecificdata)]
        [TypeConverter(typeof(TvcTypeConverter))]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        [TvcDisplayFormat(DisplayFormat = "F1")]
        public Length Bore
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the length of stroke.
        /// </summary>
        /// <value>
        /// The length of the stroke.
        /// </value>
        [Description("Length of stroke")]
        [Category(_tempCylinderspecificdata)]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F1")]
        public Length StrokeLength
        {
            get;
            set;
        }

        /// <summary>
        /// Backing field; it starts at 0, which lies inside the setter's accepted range.
        /// </summary>
        private double connectingRodRatio;

        /// <summary>
        /// Connecting rod ratio = 0.5 *  Stroke length / Connecting rod length.
        /// </summary>
        /// <value>
        /// The connecting rod ratio.
        /// </value>
        [Description("Connecting rod ratio = 0.5 *  Stroke length / Connecting rod length")]
        [Category(_tempCylinderspecificdata)]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [Browsable(true)]
        public double ConnectingRodRatio
        {
            get
            {
                return this.connectingRodRatio;
            }

            set
            {
                // Accepted range is 0 inclusive to 1 exclusive: 0.25 is stored, 1.0 is refused.
                if (value >= 0 && value < 1)
                {
                    this.connectingRodRatio = value;
                }
                else
                {
                    // While loading, an out-of-range value is dropped silently and the previous
                    // ratio stays, so a stored file does not abort on it. At other times the
                    // caller gets an NmcpException.
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        throw new NmcpException("ConnectingRodRatio must be between 0 and 1");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the reciprocating mass per cylinder.
        /// </summary>
        /// <value>
        /// The reciprocating mass.
        /// </value>
        [Description("Reciprocating mass per cylinder")]
        [Category(_tempCylinderspecificdata)]
        [TypeConverter(typeof(TvcTypeConverter))]
        [Browsable(true)]
        public Mass ReciprocatingMass
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the number of strokes.
        /// </summary>
        /// <value>
        /// The number of strokes.
        /// </value>
        [DisplayName("\r\r\r\rNumberOfStrokes")]
        [Description("Number of strokes (2- or 4-stroke engines)")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [TypeConverter(typeof(StrokeTypeConvertor))]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public string NumberOfStrokes
        {
            get
            {
                return this.m_numberOfStrokes;
            }

            set
            {
                // Only the two literal strings pass. Anything else throws even during loading,
                // unlike the numeric setters.
                if (value == "2" || value == "4")
                {
                    this.m_numberOfStrokes = value;
                    // During loading only the text is stored. The refresh steps below run only for
                    // interactive changes. PressureTableMethod.Stroke is brought in line later by
                    // OnExcitationMethodChanged, and only when the pressure-table method is
                    // active.
                    if (TvcDataModelHelper.IsSerializing)
                    {
                        return;
                    }

                    // Order matters here. Each cylinder first recomputes its own angles for the
                    // new stroke count. Then the stored firing-order string is replayed, so bank A
                    // angles are spaced by 360/N or 720/N inline, or 720/N or 1440/N for Vee with
                    // the doubled N.
                    UpdateCylinderAngle();
                    if (this.EngineType == DieselType.Inline)
                    {
                        // Replays m_firingOrder. SetFiringOrder throws on a dashed order that no
                        // longer matches the current cylinders, and by that point the new stroke
                        // text and cylinder angles are already in place.
                        SetFiringOrder(this.m_firingOrder);
                    }

                    if (this.EngineType == DieselType.Vee)
                    {
                        this.SetFiringOrderVee(this.m_firingOrderVee);
                    }
                    // Keeps the pressure-table excitation in step with the engine's stroke count,
                    // whichever excitation method is active.
                    this.PressureTableMethod.Stroke = value;
                }
                else
                {
                    throw new NmcpException("Number of stroke can only be 2 or 4");
                }
            }
        }

        /// <summary>
        /// Gets or sets the crank throw.
        /// </summary>
        /// <value>
        /// The crank throw.
        /// </value>
        [DisplayName("\r\r\r\r\r\rCrankThrow")]
        [Description("Crank throw")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public string CrankThrow
        {
            get
            {
                return this.m_crankThrow;
            }

            set
            {
                this.m_crankThrow = value;
            }
        }

        /// <summary>
        /// Gets or sets the power MCR.
        /// </summary>
        /// <value>
        /// The power MCR.
        /// </value>
        [DisplayName("\r\r\r\rPowerMCR")]
        [Description("Total power of engine at MCR")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F2")]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public RateOfEnergy PowerMCR
        {
            get
            {
                return this.m_powerMCR;
            }

            set
            {
                // Zero is accepted. Negative amounts throw outside loading and are ignored while
                // loading, keeping the earlier value.
                if (value.Amount >= 0)
                {
                    this.m_powerMCR = value;
                }
                else
                {
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        throw new NmcpException("PowerMCR must be larger than 0.0");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the speed MCR.
        /// </summary>
        /// <value>
        /// The speed MCR.
        /// </value>
        [DisplayName("\r\r\rSpeedMCR")]
        [Description("Rotational speed (RPM) at MCR")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public RotationalSpeed SpeedMCR
        {
            get
            {
                return this.m_speedMCR;
            }

            set
            {
                // Same rule as PowerMCR: an amount of zero or more is stored, and negatives throw
                // unless loading.
                if (value.Amount >= 0)
                {
                    this.m_speedMCR = value;
                }
                else
                {
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        throw new NmcpException("PowerMCR must be larger than 0.0");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [check pass BSR].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [check pass BSR]; otherwise, <c>false</c>.
        /// </value>
        [DisplayName("\rCheckPassBSR")]
        [Description("Set as ‘True’ to calculate the required time passing barred speed range according to OBBEBEX Rule Pt.4 Ch.4 Sec.2 [2.5.3]")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public bool CheckPassBSR { get; set; }

        /// <summary>
        /// Gets or sets the barred speed.
        /// </summary>
        /// <value>
        /// The minimum barred speed.
        /// </value>
        [DisplayName("\r\rMinBarredSpeed")]
        [Description("Minimum barrd speed (RPM)")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public RotationalSpeed MinBarredSpeed
        {
            get
            {
                return this.m_minBarredSpeed;
            }

            set
            {
                // The upper bound is the current MaxBarredSpeed, which defaults to 0.8 × SpeedMCR;
                // with SpeedMCR at 100 rpm, any minimum from 0 to 80 rpm passes. When raising both
                // limits, set MaxBarredSpeed first, or the minimum is checked against the old
                // maximum.
                if (value.Amount >= 0 && value.Amount <= MaxBarredSpeed.Amount)
                {
                    this.m_minBarredSpeed = value;
                }
                else
                {
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        throw new NmcpException("MinBarredSpeed must be between 0 and MaxBarredSpeed");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the barred speed.
        /// </summary>
        /// <value>
        /// The minimum barred speed.
        /// </value>
        [DisplayName("\r\rMaxBarredSpeed")]
        [Description("A barred speed range above 80% of the MCR speed is normally not permitted")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public RotationalSpeed MaxBarredSpeed
        {
            get
            {
                ////It  to be set to 0.8*SpeedMCR in the first place.
                if (m_maxBarredSpeed == null)
                {
                    // Derived on each read while no value has been set; for example, SpeedMCR 120
                    // rpm yields 96 rpm. Once a value is set it no longer follows SpeedMCR, and
                    // assigning null restores the derived default.
                    return 0.8 * SpeedMCR;
                }

                return this.m_maxBarredSpeed;
            }

            set
            {
                // No comparison with MinBarredSpeed is made here; that check happens only when
                // MinBarredSpeed is assigned.
                this.m_maxBarredSpeed = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the engine.
        /// </summary>
        /// <value>
        /// The type of the engine.
        /// </value>
        [DisplayName("\r\r\r\r\r\rEngineType")]
        [Description("Inline or V-engine")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public DieselType EngineType
        {
            get
            {
                return m_engineType;
            }

            set
            {
                // Changing the type triggers no recomputation. Bank B angles and firing strings
                // are refreshed only when Vangle, FiringType, NumberOfStrokes or a firing order is
                // set afterwards, or when FiringOrder or FiringPhase is read.
                this.m_engineType = value;
            }
        }

        /// <summary>
        /// Gets or sets the Vangle.
        /// </summary>
        /// <value>
        /// The Vangle.
        /// </value>
        [DisplayName("\rV-angle")]
        [Description("Firing angle between the banks")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [TypeConverter(typeof(VAngleTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F3", Scope = "DieselEngine&Cylinder")]
        [Browsable(true)]
        public Angle Vangle
        {
            get
            {
                return m_Vangle;
            }

            set
            {
                m_Vangle = value;
                // Outside loading, bank B angles are rebuilt from bank A plus the new angle.
                // UpdateFiringOrder then rewrites the order, phase and interval strings from the
                // updated cylinders.
                if (!TvcDataModelHelper.IsSerializing)
                {
                    UpdataVangle();
                    UpdateFiringOrder();
                }
            }
        }

        /// <summary>
        /// Gets or sets the phase angle relative to reference mass.
        /// </summary>
        /// <value>
        /// The phase angle.
        /// </value>
        [DisplayName("\r\r\r\rPhaseAngle")]
        [Description("Phase angle relative to reference mass")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [TypeConverter(typeof(PhaseAngleConverter))]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [Browsable(true)]
        public Angle PhaseAngle
        {
            get
            {
                return this.m_phaseAngle;
            }

            set
            {
                this.m_phaseAngle = value;
                // The upper limit is one cycle: 360° for a two-stroke, 720° otherwise. For
                // example, 400° on a two-stroke is clamped to 360°, while on a four-stroke it
                // stays. Only the upper bound is enforced, and a later change to NumberOfStrokes
                // does not clamp again.
                double ul = 720;
                if (this.m_numberOfStrokes == "2")
                {
                    ul = 360;
                }

                if (this.m_phaseAngle.ConvertTo(Angle.Degree) > ul)
                {
                    this.m_phaseAngle = ul * Angle.Degree;
                }
            }
        }

        /// <summary>
        /// Gets the nominal torque in this branch at MCR.
        /// </summary>
        /// <value>
        /// The nominal torque MCR.
        /// </value>
        [ReadOnly(false)]
        [DisplayName("\rNominalTorqueMCR")]
        [Description("Nominal torque in this branch at MCR")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [TvcDisplayFormat(DisplayFormat = "E3")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public MomentOfForce NominalTorqueMCR
        {
            get
            {
                // Null when either MCR quantity is missing.
                if (PowerMCR == null || SpeedMCR == null)
                {
                    return null;
                }

                // Torque is P / ω with ω = rpm × 2π / 60. For example, 10,000,000 W at 100 rpm
                // gives 10,000,000 / 10.472 ≈ 954,930 N·m. At zero speed the divisor is zero.
                return (PowerMCR.ConvertTo(RateOfEnergy.W) / (SpeedMCR.ConvertTo(RotationalSpeed.rpm) * 2 * System.Math.PI / 60)) * MomentOfForce.NewtonMeter;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [genset flag].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [genset flag]; otherwise, <c>false</c>.
        /// </value>
        [Browsable(false)]
        public bool GensetFlag { get; set; }

        /// <summary>
        /// Returns the list of cylinders.
        /// </summary>
        /// <returns>List of Cylinders</returns>
        public List<Cylinder> ListCylinder()
        {
            // Cylinders come back in ListInertiaOid order; ids that resolve to other element
            // types, or to nothing, are skipped. Each call builds a new list by resolving every id
            // again against the current model.
            List<Cylinder> listCylinder = new List<Cylinder>();
            foreach (var oid in this.ListInertiaOid)
            {
                Element iner = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, oid);
                if (iner != null && iner is Cylinder)
                {
                    Cylinder cylinder = iner as Cylinder;
                    listCylinder.Add(cylinder);
                }
            }

            return listCylinder;
        }

        /// <summary>
        /// Rebuilds every cylinder's bank B angle from its bank A angle; bank A itself is not
        /// touched here.
        /// </summary>
        private void UpdataVangle()
        {
            List<Cylinder> listCylinder = ListCylinder();

            foreach (Cylinder cylinder in listCylinder)
            {
                if (this.EngineType == DieselType.Vee)
                {
                    // For the first firing type, bank B fires Vangle after bank A; for the second
                    // type, a further 360° later. Bank A at 30° with Vangle 45° gives 75° or 435°.
                    // A firing type matching neither entry leaves bank B unchanged.
                    if (this.FiringType == Utility.VeeFiringType[0])
                    {
                        cylinder.FiringAngleBankB = (cylinder.FiringAngleBankA.ConvertTo(Angle.Degree) + this.Vangle.ConvertTo(Angle.Degree)) * Angle.Degree;
                    }
                    else if (this.FiringType == Utility.VeeFiringType[1])
                    {
                        cylinder.FiringAngleBankB = (cylinder.FiringAngleBankA.ConvertTo(Angle.Degree) + this.Vangle.ConvertTo(Angle.Degree) + 360) * Angle.Degree;
                    }
                }
                else
                {
                    // Inline engines have no second bank, so bank B is set to zero.
                    cylinder.FiringAngleBankB = 0 * Angle.Degree;
                }
            }
        }

        /// <summary>
        /// Lets each Cylinder recompute both bank angles itself after a stroke change. The caller
        /// replays the firing order afterwards.
        /// </summary>
        private void UpdateCylinderAngle()
        {
            List<Cylinder> listCylinder = ListCylinder();

            foreach (Cylinder cylinder in listCylinder)
            {
                cylinder.UpdateFiringAngleA();
                cylinder.UpdateFiringAngleB();
            }
        }

        /// <summary>
        /// Gets or sets the type of the firing.
        /// </summary>
        /// <value>
        /// The type of the firing.
        /// </value>
        [DisplayName("\r\r\r\rFiringType")]
        [Description("Consecutive or non-consecutive firing between the banks (consecutive means that bank B will e.g. 50 degrees after bank B, while it will be 50 + 360 for a non-consecutive firing in an inline-engine)")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [TypeConverter(typeof(VeeFiringTypeTypeConverter))]
        [TvcDisplayFormat(Scope = "DieselEngine&Cylinder")]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public string FiringType
        {
            get
            {
                return this.m_firingType;
            }

            set
            {
                // The value must equal one of Utility.VeeFiringType's entries by string equality.
                // Anything else throws, even during loading.
                bool isexist = false;
                foreach (string str in Utility.VeeFiringType)
                {
                    if (value == str)
                    {
                        isexist = true;
                        break;
                    }
                }

                if (isexist)
                {
                    this.m_firingType = value;
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        // Outside loading, bank B angles are recomputed for the new type. The
                        // firing-order strings wait until the next FiringOrder or FiringPhase
                        // read.
                        UpdataVangle();
                    }
                }
                else
                {
                    throw new System.InvalidOperationException("The input is not valid!");
                }
            }
        }

        /// <summary>
        /// Gets or sets the efficiency mechanical.
        /// </summary>
        /// <value>
        /// The efficiency mechanical.
        /// </value>
        [DisplayName("\r\r\r\r\r\rEfficiencyMechanical")]
        [Description("Mechanical efficiency (Example: 7% = 0.07)")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F4")]
        [QuantityRangeValue(0.0, 1.0)]
        [Browsable(true)]
        public double EfficiencyMechanical { get; set; }

        /// <summary>
        /// Gets or sets the excitation method.
        /// </summary>
        /// <value>
        /// The excitation method.
        /// </value>
        [Description("Excitation method (empirical or based on harmonic components)")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [DisplayName("\r\r\r\r\r\rExcitation\rMethod")]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public ExcitationMethodType ExcitationMethod
        {
            get
            {
                return this.m_excitationMethod;
            }

            set
            {
                this.m_excitationMethod = value;
                // Rebinds ExcitationData to the matching method object every time, even when the
                // same value is assigned again.
                OnExcitationMethodChanged();
            }
        }

        /// <summary>
        /// Gets or sets the firing order vee.
        /// </summary>
        /// <value>
        /// The firing order vee.
        /// </value>
        [DisplayName("\r\r\r\r\rFiringOrderVee")]
        [TypeConverter(typeof(FiringOrderTypeVeeConverter))]
        [Description("Firing order for cylinder (Example: 1-7-2-5-4-3-6 for a seven cylinder engine)")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public string FiringOrderVee
        {
            get
            {
                return this.m_firingOrderVee;
            }

            set
            {
                // The text is stored before the engine-type check, so it stays even when the
                // exception below is thrown. Any later FiringOrder or FiringPhase read overwrites
                // it with the order derived from bank A angles.
                this.m_firingOrderVee = value;
                if (!TvcDataModelHelper.IsSerializing)
                {
                    if (this.EngineType == DieselType.Vee)
                    {
                        this.SetFiringOrderVee(value);
                    }
                    else
                    {
                        throw new System.InvalidOperationException("FiringOrderVee cannot be set to inline engine!");
                    }
                }
                else
                {
                    // While loading, SetFiringOrderVee still validates against the cylinders, but
                    // its angle updates are skipped.
                    this.SetFiringOrderVee(value);
                }
            }
        }

        private void SetFiringOrderVee(string value)
        {
            if (this.EngineType == DieselType.Vee)
            {
                // A dash must appear after the first character. An order that fails this test or
                // IsFiringOrderCorrect is ignored without an error, whereas the inline
                // SetFiringOrder throws on a dashed order that fails validation.
                if (value.IndexOf('-') > 0)
                {
                    string[] st = value.Split('-');
                    if (IsFiringOrderCorrect(st))
                    {
                        if (!TvcDataModelHelper.IsSerializing)
                        {
                            // Angle step between successive bank A firings: 720/N for a two-stroke
                            // and 1440/N otherwise, with N the doubled Vee count. Six Cylinder
                            // elements give N = 12, so the step is 60° or 120°, the same spacing
                            // an inline six would get.
                            double dis = 0;
                            if (NumberOfStrokes == "2")
                            {
                                dis = 720d / NumberOfCylinders;
                            }
                            else
                            {
                                dis = 1440d / NumberOfCylinders;
                            }

                            // Position j in the order sets bank A to j × step. For "1-4-2-6-3-5"
                            // at 60°, cylinder 1 gets 0°, cylinder 4 gets 60°, cylinder 2 gets
                            // 120°, and so on. Each token already matched a cylinder index string
                            // in IsFiringOrderCorrect.
                            for (int j = 0; j < st.Length; j++)
                            {
                                int index = int.Parse(st[j]);
                                foreach (Cylinder cy in ListCylinder())
                                {
                                    if (cy.CylinderIndex == index)
                                    {
                                        cy.FiringAngleBankA = j * dis * Angle.Degree;
                                        if (this.FiringType == Utility.VeeFiringType[0])
                                        {
                                            // Bank B follows the same firing-type rule as
                                            // UpdataVangle: Vangle after bank A, or Vangle plus
                                            // 360° for the second type.
                                            cy.FiringAngleBankB = cy.FiringAngleBankA + this.Vangle;
                                        }
                                        else if (this.FiringType == Utility.VeeFiringType[1])
                                        {
                                            cy.FiringAngleBankB = cy.FiringAngleBankA + this.Vangle + 360 * Angle.Degree;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private bool IsFiringOrderCorrect(string[] firingOrders)
        {
            // Builds the allowed tokens from the cylinders' CylinderIndex values in invariant
            // culture, one per Cylinder element, not doubled for Vee.
            List<string> values = new List<string>();
            for (int i = 0; i < ListCylinder().Count; i++)
            {
                values.Add(ListCylinder()[i].CylinderIndex.ToString(CultureInfo.InvariantCulture));
            }

            bool flag = true;
            // An order is accepted only with one token per cylinder, no repeats and every token a
            // known index. With cylinders 1 to 4, "1-3-4-2" passes, "1-3-3-2" fails on the repeat
            // and "1-3-4" fails on the count. Tokens are compared as exact strings, so "03" or "
            // 3" do not match 3.
            if (firingOrders.Length != values.Count)
            {
                flag = false;
            }
            else if (firingOrders.Distinct().Count() != firingOrders.Length)
            {
                flag = false;
            }
            else
            {
                foreach (string st in firingOrders)
                {
                    if (values.IndexOf(st) < 0)
                    {
                        flag = false;
                    }
                }
            }

            return flag;
        }

        /// <summary>
        /// Gets or sets the firing order.
        /// </summary>
        /// <value>
        /// The firing order.
        /// </value>
        [DisplayName("\r\r\r\rFiringOrder")]
        [TypeConverter(typeof(FiringOrderTypeConverter))]
        [Description("Firing order for cylinder (Example: 1-7-2-5-4-3-6 for a seven cylinder engine)")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public string FiringOrder
        {
            get
            {
                // Reading recomputes the order from the cylinders' current angles, so the getter
                // reports the derived order, not necessarily the last string assigned.
                UpdateFiringOrder();
                return this.m_firingOrder;
            }

            set
            {
                // Outside loading, only inline engines accept a firing order here. During loading,
                // SetFiringOrder stores the string as it is, whatever the engine type.
                if (!TvcDataModelHelper.IsSerializing)
                {
                    if (this.EngineType == DieselType.Inline)
                    {
                        SetFiringOrder(value);
                    }
                    else
                    {
                        throw new System.InvalidOperationException("Firing order cannot be set to Vee engine!");
                    }
                }
                else
                {
                    SetFiringOrder(value);
                }
            }
        }

        private void SetFiringOrder(string value)
        {
            if (TvcDataModelHelper.IsSerializing)
            {
                // Loading keeps the raw text without touching cylinders; it is replaced by the
                // derived order on the next FiringOrder read.
                this.m_firingOrder = value;
            }
            else
            {
                if (this.EngineType == DieselType.Vee)
                {
                    throw new System.InvalidOperationException("Firing order cannot be set to Vee engine!");
                }

                // Text without a dash after the first character is ignored, with no change and no
                // error.
                if (value.IndexOf('-') > 0)
                {
                    string[] st = value.Split('-');
                    if (IsFiringOrderCorrect(st))
                    {
                        // Inline spacing is one cycle divided by the cylinder count: 360/N for a
                        // two-stroke and 720/N for a four-stroke. A six-cylinder four-stroke gets
                        // 720/6 = 120°.
                        double dis = 0;
                        if (NumberOfStrokes == "2")
                        {
                            dis = 360d / NumberOfCylinders;
                        }
                        else
                        {
                            dis = 720d / NumberOfCylinders;
                        }

                        // Runs NumberOfCylinders times, which for an inline engine equals the
                        // token count that IsFiringOrderCorrect just confirmed.
                        for (int j = 0; j < NumberOfCylinders; j++)
                        {
                            int index = int.Parse(st[j]);
                            foreach (Cylinder cy in ListCylinder())
                            {
                                if (cy.CylinderIndex == index)
                                {
                                    // Only bank A angles are assigned here; UpdateFiringOrder
                                    // later derives the order string from them.
                                    cy.FiringAngleBankA = j * dis * Angle.Degree;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A dashed order that fails IsFiringOrderCorrect is refused. Validation
                        // runs before any assignment, so no cylinder angle has changed.
                        throw new System.InvalidOperationException("The input is not valid!");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the firing interval.
        /// READONLY
        /// </summary>
        /// <value>
        /// The firing interval.
        /// </value>
        [DisplayName("\r\r\r\r\rFiringInterval")]
        [Description("Even or uneven firing intervals")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [ReadOnly(true)]
        [Browsable(true)]
        public FiringIntervals FiringInterval
        {
            get
            {
                return this.m_firingInterval;
            }
        }

        /// <summary>
        /// Gets the firing phase.
        /// READONLY
        /// </summary>
        /// <value>
        /// The firing phase.
        /// </value>
        [DisplayName("\r\r\r\rFiringPhase")]
        [Description("Phase adjustment compared to reference mass")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [ReadOnly(true)]
        [Browsable(true)]
        public string FiringPhase
        {
            get
            {
                // Recomputed on read, like FiringOrder, so both strings come from the same sort of
                // the cylinders' angles.
                UpdateFiringOrder();
                return this.m_firingPhase;
            }
        }

        /// <summary>
        /// Gets the RPM ratio (ratio between this mass and reference mass rotational speed).
        /// </summary>
        /// <value>
        /// The RPM ratio.
        /// </value>
        [Description("RPM reduction ratio (ratio between this mass and reference mass rotational speed)")]
        [Category("\r\r\r\r\r\r\r\r\r\rGeneral data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [ReadOnly(true)]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double RpmRatio
        {
            get
            {
                // With no inertias, or while loading, the ratio is 1 and the model is not
                // consulted.
                if (ListInertiaOid.Count > 0 && !TvcDataModelHelper.IsSerializing)
                {
                    PoweredInertia pi = TvcDataModel.Current.GetReferenceMass();

                    if (pi != null)
                    {
                        // If this engine contains the reference mass, that mass's ratio is used
                        // directly. Otherwise the ratio is scaled by MCR speeds: an engine at 600
                        // rpm against a reference at 100 rpm with ratio 1 gives 600 / 100 × 1 = 6.
                        // A reference speed amount of zero returns 1 instead of dividing.
                        if (ListInertiaOid.Contains(pi.Oid))
                        {
                            return pi.RpmRatio;
                        }
                        else
                        {
                            if (pi.SpeedMCR.Amount == 0)
                            {
                                return 1;
                            }

                            return SpeedMCR.Amount / pi.SpeedMCR.Amount * pi.RpmRatio;
                        }
                    }
                }

                return 1;
            }
        }

        /// <summary>
        /// Gets or sets the power setting.
        /// </summary>
        /// <value>
        /// The power setting.
        /// </value>
        [Description("Actual power in percentage of MCR power (Example: 50% = 0.5)")]
        [Category("\r\r\r\rOperating mode data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F2")]
        [QuantityRangeValue(0.0, 1.0)]
        [XmlIgnore]
        [Browsable(false)]
        public double PowerSetting
        {
            get
            {
                // Fraction of MCR power for the current operating mode, such as 0.5 for half
                // power; 0 when no operating-mode entry exists.
                OperatingModeDependentProperties _operatingModeDepen = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses, null);
                if (_operatingModeDepen != null)
                {
                    return _operatingModeDepen.PowerSetting;
                }
                else
                {
                    return 0;
                }
            }

            set
            {
                OperatingModeDependentProperties _operatingModeDepen = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses, null);
                if (_operatingModeDepen != null)
                {
                    _operatingModeDepen.PowerSetting = value;
                    // Outside loading, the same fraction is copied into every cylinder's
                    // current-mode entry, so the engine and its cylinders agree. Cylinders without
                    // such an entry are skipped. During loading each object keeps its own stored
                    // value.
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        foreach (Cylinder cylinder in ListCylinder())
                        {
                            OperatingModeDependentProperties omd = OperatingModeDependentProperties.GetProperties(cylinder.OperatingModeDependentPropertieses, null);
                            if (omd != null)
                            {
                                omd.PowerSetting = value;
                            }
                        }
                    }
                }
                else
                {
                    throw new NmcpException("No valid operating mode.");
                }
            }
        }

        /// <summary>
        /// Gets or sets the power percentage.
        /// </summary>
        /// <value>
        /// The power percentage.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public Percentage PowerPercentage
        {
            get
            {
                // Expresses PowerSetting as a Percentage: 0.5 becomes 50 × Percentage.Hundredth.
                return Percentage.Hundredth * this.PowerSetting * 100;
            }

            set
            {
                // A null percentage is ignored instead of clearing the setting.
                if (null == value)
                {
                    return;
                }
                // An amount of 75 becomes a PowerSetting of 0.75. The value goes through
                // PowerSetting, so cylinders are updated too, and a missing operating mode throws.
                this.PowerSetting = value.Amount / 100;
            }
        }

        /// <summary>
        /// Gets the actual power.
        /// </summary>
        /// <value>
        /// The actual power.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public RateOfEnergy ActualPower
        {
            get
            {
                RateOfEnergy _actualPower = new RateOfEnergy();
                // The PowerMCR amount is scaled by PowerSetting into a new default-constructed
                // quantity; an amount of 8,000 at 0.5 gives 4,000.
                _actualPower.Amount = PowerMCR.Amount * this.PowerSetting;
                return _actualPower;
            }
        }

        /// <summary>
        /// Gets the actual torque.
        /// </summary>
        /// <value>
        /// The actual torque.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public MomentOfForce ActualTorque
        {
            get
            {
                // Actual power over ω at MCR speed (rpm × π / 30, the same as 2π / 60). An actual
                // power of 5,000,000 W at 100 rpm gives ≈ 477,465 N·m. The speed is always
                // SpeedMCR, even at part load.
                return (this.ActualPower.ConvertTo(RateOfEnergy.W) / (this.SpeedMCR.ConvertTo(RotationalSpeed.rpm) * System.Math.PI / 30)) * MomentOfForce.NewtonMeter;
            }
        }

        ////generate pressure during simulation

        /// <summary>
        /// Gets or sets the normal firing path.
        /// </summary>
        /// <value>
        /// The normal firing path.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public string NormalFiringPath
        {
            // Given a new temporary file name on every GetParameterLine call and written into the
            // DIESEL block. For harmonics it is blanked when no normal-firing bytes exist.
            get; set;
        }

        /// <summary>
        /// Gets or sets the mis firing path.
        /// </summary>
        /// <value>
        /// The mis firing path.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public string MisFiringPath
        {
            // Same lifecycle as NormalFiringPath; for harmonics it is blanked when no misfiring
            // bytes exist, which leaves an empty line in the block.
            get; set;
        }

        /// <summary>
        /// Gets or sets the excitation data.
        /// </summary>
        /// <value>
        /// The excitation data.
        /// </value>
        [Description("Detailed data for empirical method or harmonic component approach")]
        [Category("\r\r\r\r\r\rDiesel engine data")]
        [DisplayName("\r\r\r\r\r\rExcitationData")]
        [XmlIgnore]
        [Browsable(true)]
        public DieselEngine.ExcitationDataBase ExcitationData
        {
            // Holds a reference to one of the three method objects, so edits made through it
            // change that object directly.
            get { return m_excitationData; }
            set { m_excitationData = value; }
        }

        /////This properties are used in this model.Not show on UI anymore

        /// <summary>
        /// Gets or sets the empirical method.
        /// </summary>
        /// <value>
        /// The empirical method.
        /// </value>
        [Browsable(false)]
        public ExcitationDataEmpiricalMethod EmpiricalMethod
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the harmonics method.
        /// </summary>
        /// <value>
        /// The harmonics method.
        /// </value>
        [Browsable(false)]
        public ExcitationDataHarmonicsMethod HarmonicsMethod
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the pressure table method.
        /// </summary>
        /// <value>
        /// The pressure table method.
        /// </value>
        [Browsable(false)]
        public ExcitationDataPressureTableMethod PressureTableMethod
        {
            get;
            set;
        }

        /// <summary>
        /// Called after deserialization.
        /// </summary>
        public override void AfterDeSerialized()
        {
            base.AfterDeSerialized();
            // ExcitationData is not serialized, so after loading it is rebound from the loaded
            // ExcitationMethod. For the pressure-table method this also sets
            // PressureTableMethod.Stroke.
            this.OnExcitationMethodChanged();
        }

        private void OnExcitationMethodChanged()
        {
            // Any method other than empirical or harmonics falls through to the pressure table,
            // whose stroke is brought in line first.
            if (this.ExcitationMethod == ExcitationMethodType.Empirical)
            {
                this.ExcitationData = this.EmpiricalMethod;
            }
            else if (this.ExcitationMethod == ExcitationMethodType.Harmonics)
            {
                this.ExcitationData = this.HarmonicsMethod;
            }
            else
            {
                PressureTableMethod.Stroke = this.NumberOfStrokes;
                this.ExcitationData = this.PressureTableMethod;
            }
        }

        /// <summary>
        /// Gets the parameter line.
        /// </summary>
        /// <param name="inertiaPart">The inertia part.</param>
        /// <param name="stiffnessPart">The stiffness part.</param>
        /// <param name="componentPart">The component part.</param>
        public override void GetParameterLine(StringBuilder inertiaPart, StringBuilder stiffnessPart, StringBuilder componentPart)
        {
            // Writes this engine's block into componentPart; inertiaPart and stiffnessPart are not
            // touched here. Every call creates two new temporary files, and for the empirical
            // method both file names are handed to PressureTableMethod.FormFiringPath.
            List<Cylinder> listCylinder = this.ListCylinder();

            // Numeric codes for the block: v is 1 for Vee and 0 for inline. iidle is the index of
            // FiringType in Utility.VeeFiringType and stays 0 without a match. errors is 1 when
            // GensetFlag is set. cast is 1 unless the method is harmonics or empirical.
            int v = 0;
            if (this.EngineType == DieselType.Vee)
            {
                v = 1;
            }

            int iidle = 0;
            for (int i = 0; i < Utility.VeeFiringType.Length; i++)
            {
                if (this.FiringType == Utility.VeeFiringType[i])
                {
                    iidle = i;
                    break;
                }
            }

            int errors = 0;
            if (this.GensetFlag)
            {
                errors = 1;
            }

            int cast = 1;
            // Temporary names are created before the method is checked, so the pressure-table case
            // gets them too. They appear in the block only for harmonics and empirical.
            this.NormalFiringPath = Path.GetTempFileName();
            this.MisFiringPath = Path.GetTempFileName();

            if (this.ExcitationMethod == ExcitationMethodType.Harmonics || this.ExcitationMethod == ExcitationMethodType.Empirical)
            {
                cast = 0;
                if (this.ExcitationMethod == ExcitationMethodType.Empirical)
                {
                    // Empirical: the 11 levels from CalculateMips are passed, with both file
                    // names, to PressureTableMethod.FormFiringPath.
                    double[] mip = CalculateMips();
                    this.PressureTableMethod.FormFiringPath(mip, this.NormalFiringPath, this.MisFiringPath);
                }
                else if (this.ExcitationMethod == ExcitationMethodType.Harmonics)
                {
                    // Harmonics: imported bytes are copied into the temporary files. A missing
                    // data set blanks the matching path instead, so its line in the block is
                    // empty.
                    if (this.HarmonicsMethod.NormalFiringData == null)
                    {
                        this.NormalFiringPath = string.Empty;
                    }
                    else
                    {
                        File.WriteAllBytes(this.NormalFiringPath, this.HarmonicsMethod.NormalFiringData ?? new byte[0]);
                    }

                    if (this.HarmonicsMethod.MisfiringData == null)
                    {
                        this.MisFiringPath = string.Empty;
                    }
                    else
                    {
                        File.WriteAllBytes(this.MisFiringPath, this.HarmonicsMethod.MisfiringData ?? new byte[0]);
                    }
                }
            }

            // Without Cylinder elements nothing is written, although the temporary files were
            // already created above.
            if (listCylinder.Count > 0)
            {
                // Header line: "DIESEL" padded to 20 characters, then Index and Name, each
                // followed by three spaces.
                componentPart.AppendLine("DIESEL".PadRight(20) + Index.ToString().PadRight(Index.ToString().Length + 3) + Name.PadRight(Name.Length + 3));
                // Each field is followed by three spaces via PadRight(length + 3), so values are
                // space-separated rather than fixed-width. A power of 1234.5 kW is written as
                // "1234.500" plus three spaces. Numbers use F3 in Utility.UsCulture, not the
                // user's culture.
                componentPart.Append(PowerMCR.ConvertTo(RateOfEnergy.kW).ToString("F3", Utility.UsCulture).PadRight(PowerMCR.ConvertTo(RateOfEnergy.kW).ToString("F3", Utility.UsCulture).Length + 3));
                componentPart.Append(SpeedMCR.ConvertTo(RotationalSpeed.rpm).ToString("F3", Utility.UsCulture).PadRight(SpeedMCR.ConvertTo(RotationalSpeed.rpm).ToString("F3", Utility.UsCulture).Length + 3));
                componentPart.Append(this.NumberOfStrokes.PadRight(this.NumberOfStrokes.Length + 3));

                // The count written is the number of Cylinder elements, not the doubled
                // NumberOfCylinders used for Vee spacing.
                componentPart.Append(listCylinder.Count.ToString().PadRight(listCylinder.Count.ToString().Length + 3));
                componentPart.Append(this.PhaseAngle.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).PadRight(this.PhaseAngle.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).Length + 3));
                componentPart.Append(v.ToString().PadRight(v.ToString().Length + 3));
                componentPart.Append(this.Vangle.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).PadRight(this.Vangle.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).Length + 3));
                // errors ends the line with no trailing padding.
                componentPart.Append(errors.ToString());

                componentPart.AppendLine();

                string firingOrder = string.Empty;
                string veeFiringOrderA = string.Empty;
                string vee = string.Empty;
                string firingStatusA = string.Empty;
                string firingStatusB = string.Empty;
                string firingPercentA = string.Empty;
                string firingPercentB = string.Empty;

                // Builds seven parallel lines with one entry per cylinder in ListCylinder order:
                // indices, bank A angles, bank B angles, A and B status codes, and A and B firing
                // percentages.
                foreach (Cylinder cy in listCylinder)
                {
                    firingOrder += cy.Index.ToString().PadRight(cy.Index.ToString().Length + 3);
                    veeFiringOrderA += cy.FiringAngleBankA.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).PadRight(cy.FiringAngleBankA.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).Length + 3);
                    vee += cy.FiringAngleBankB.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).PadRight(cy.FiringAngleBankB.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).Length + 3);

                    // Status is looked up with the model's current operating-mode and load-case
                    // indices, which index each cylinder's FiringStatusA and FiringStatusB lists.
                    int mepPressures = TvcDataModel.Current.CurrentOperatingModeIndex;
                    int loads = TvcDataModel.Current.CurrentLoadCaseIndex;

                    // With no load case selected, both banks are marked "1" padded to 4, and no
                    // percentages are added, so the percent lines stay empty.
                    if (loads < 0)
                    {
                        ////A, B
                        firingStatusA += "1".PadRight(4);
                        firingStatusB += "1".PadRight(4);
                    }
                    else
                    {
                        // Statuses are read only when both indices are in range.
                        // Utility.FiringStatus entry k is written as code k + 1, padded to 6. A
                        // status matching none of the five entries adds no code, while its
                        // percentage is still appended.
                        if (mepPressures < cy.FiringStatusA.Count && loads < cy.FiringStatusA[mepPressures].ListCylinderFiringStatus.Count)
                        {
                            ////this is for firingstatusA
                            if (cy.FiringStatusA[mepPressures].ListCylinderFiringStatus[loads].FiringStatus == Utility.FiringStatus[0])
                            {
                                firingStatusA += "1".PadRight(6);
                            }
                            else if (cy.FiringStatusA[mepPressures].ListCylinderFiringStatus[loads].FiringStatus == Utility.FiringStatus[1])
                            {
                                firingStatusA += "2".PadRight(6);
                            }
                            else if (cy.FiringStatusA[mepPressures].ListCylinderFiringStatus[loads].FiringStatus == Utility.FiringStatus[2])
                            {
                                firingStatusA += "3".PadRight(6);
                            }
                            else if (cy.FiringStatusA[mepPressures].ListCylinderFiringStatus[loads].FiringStatus == Utility.FiringStatus[3])
                            {
                                firingStatusA += "4".PadRight(6);
                            }
                            else if (cy.FiringStatusA[mepPressures].ListCylinderFiringStatus[loads].FiringStatus == Utility.FiringStatus[4])
                            {
                                firingStatusA += "5".PadRight(6);
                            }

                            // Percentage written with one decimal in US culture, padded to 6
                            // characters.
                            firingPercentA += cy.FiringStatusA[mepPressures].ListCylinderFiringStatus[loads].FiringPercent.ToString("F1", Utility.UsCulture).PadRight(6);
                        }

                        if (mepPressures < cy.FiringStatusB.Count && loads < cy.FiringStatusB[mepPressures].ListCylinderFiringStatus.Count)
                        {
                            if (cy.FiringStatusB[mepPressures].ListCylinderFiringStatus[loads].FiringStatus == Utility.FiringStatus[0])
                            {
                                firingStatusB += "1".PadRight(6);
                            }
                            else if (cy.FiringStatusB[mepPressures].ListCylinderFiringStatus[loads].FiringStatus == Utility.FiringStatus[1])
                            {
                                firingStatusB += "2".PadRight(6);
                            }
                            else if (cy.FiringStatusB[mepPressures].ListCylinderFiringStatus[loads].FiringStatus == Utility.FiringStatus[2])
                            {
                                firingStatusB += "3".PadRight(6);
                            }
                            else if (cy.FiringStatusB[mepPressures].ListCylinderFiringStatus[loads].FiringStatus == Utility.FiringStatus[3])
                            {
                                firingStatusB += "4".PadRight(6);
                            }
                            else if (cy.FiringStatusB[mepPressures].ListCylinderFiringStatus[loads].FiringStatus == Utility.FiringStatus[4])
                            {
                                firingStatusB += "5".PadRight(6);
                            }

                            firingPercentB += cy.FiringStatusB[mepPressures].ListCylinderFiringStatus[loads].FiringPercent.ToString("F1", Utility.UsCulture).PadRight(6);
                        }
                    }
                }

                // All seven lines are written, even when some are empty.
                componentPart.AppendLine(firingOrder);
                componentPart.AppendLine(veeFiringOrderA);
                componentPart.AppendLine(vee);
                componentPart.AppendLine(firingStatusA);
                componentPart.AppendLine(firingStatusB);
                componentPart.AppendLine(firingPercentA);
                componentPart.AppendLine(firingPercentB);

                ////WriteAll cylinder properties out.

                componentPart.Append(Bore.ConvertTo(Length.Millimeter).ToString("F3", Utility.UsCulture).PadRight(Bore.ConvertTo(Length.Millimeter).ToString("F3", Utility.UsCulture).Length + 3));
                // Stroke follows the bore, both in millimetres with F3 and three trailing spaces.
                // The line goes on with rod ratio, reciprocating mass in kg, and mechanical
                // efficiency scaled to percent, so 0.9 is written as 90.000.
                componentPart.Append(StrokeLength.ConvertTo(Length.Millimeter).ToString("F3", Utility.UsCulture).PadRight(StrokeLength.ConvertTo(Length.Millimeter).ToString("F3", Utility.UsCulture).Length + 3));
                componentPart.Append(ConnectingRodRatio.ToString("F3", Utility.UsCulture).PadRight(ConnectingRodRatio.ToString("F3", Utility.UsCulture).Length + 3));
                componentPart.Append(ReciprocatingMass.ConvertTo(Mass.Kilogram).ToString("F3", Utility.UsCulture).PadRight(ReciprocatingMass.ConvertTo(Mass.Kilogram).ToString("F3", Utility.UsCulture).Length + 3));
                componentPart.Append((this.EfficiencyMechanical * 100).ToString("F3", Utility.UsCulture).PadRight((this.EfficiencyMechanical * 100).ToString("F3", Utility.UsCulture).Length + 3));

                // cast and iidle close the geometry line; cast is 0 for harmonics or empirical and
                // 1 otherwise.
                componentPart.Append(cast.ToString().PadRight(cast.ToString().Length + 3));
                componentPart.Append(iidle.ToString().PadRight(iidle.ToString().Length + 3));

                componentPart.AppendLine();

                // Harmonics and empirical both append the two firing-file paths, and the misfiring
                // path line may be empty.
                if (this.ExcitationMethod == ExcitationMethodType.Harmonics || this.ExcitationMethod == ExcitationMethodType.Empirical)
                {
                    ////Always using 'New parameter method'
                    componentPart.AppendLine(this.NormalFiringPath);

                    ////can be empty if there isn't misfiring path
                    componentPart.AppendLine(this.MisFiringPath);
                }
                else if (this.ExcitationData is ExcitationDataEmpiricalMethod)
                {
                    // Writes empirical parameters inline: maximum, compression and charge-air
                    // pressures in bar, exponents, compression ratio and charge-air temperature in
                    // °C. A second line holds thermal efficiency in percent, form factor and the
                    // five angles in degrees, then a blank line.
                    ExcitationDataEmpiricalMethod excitationdata = this.ExcitationData as ExcitationDataEmpiricalMethod;

                    // For Empirical
                    componentPart.Append(excitationdata.PressureMax.ConvertTo(Pressure.Bar).ToString("F3", Utility.UsCulture).PadRight(excitationdata.PressureMax.ConvertTo(Pressure.Bar).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(excitationdata.PressureCompression.ConvertTo(Pressure.Bar).ToString("F3", Utility.UsCulture).PadRight(excitationdata.PressureCompression.ConvertTo(Pressure.Bar).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(excitationdata.ExponentCompression.ToString("F3", Utility.UsCulture).PadRight(excitationdata.ExponentCompression.ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(excitationdata.ExponentExpansion.ToString("F3", Utility.UsCulture).PadRight(excitationdata.ExponentExpansion.ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(excitationdata.CompressionRatio.ToString("F3", Utility.UsCulture).PadRight(excitationdata.CompressionRatio.ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(excitationdata.PressureChargeAir.ConvertTo(Pressure.Bar).ToString("F3", Utility.UsCulture).PadRight(excitationdata.PressureChargeAir.ConvertTo(Pressure.Bar).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(excitationdata.TemperatureChargeAir.ConvertTo(Temperature.DegreeCelsius).ToString("F3", Utility.UsCulture).PadRight(excitationdata.TemperatureChargeAir.ConvertTo(Temperature.DegreeCelsius).ToString("F3", Utility.UsCulture).Length + 3));

                    componentPart.AppendLine();

                    componentPart.Append((excitationdata.EfficiencyThermal * 100).ToString("F3", Utility.UsCulture).PadRight((excitationdata.EfficiencyThermal * 100).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(excitationdata.FormFactor.ToString("F3", Utility.UsCulture).PadRight(excitationdata.FormFactor.ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(excitationdata.AngleIgnition.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).PadRight(excitationdata.AngleIgnition.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(excitationdata.AngleEndOfCombustion.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).PadRight(excitationdata.AngleEndOfCombustion.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(excitationdata.AngleExhaustStart.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).PadRight(excitationdata.AngleExhaustStart.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(excitationdata.AngleInletStart.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).PadRight(excitationdata.AngleInletStart.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(excitationdata.AngleInletClose.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).PadRight(excitationdata.AngleInletClose.ConvertTo(Angle.Degree).ToString("F3", Utility.UsCulture).Length + 3));

                    componentPart.AppendLine();
                    componentPart.AppendLine();
                }
            }
        }

        /// <summary>
        /// Updates the firing order.
        /// </summary>
        public void UpdateFiringOrder()
        {
            // Clears all derived strings and assumes even firing before rebuilding. With no
            // cylinders, the strings stay empty and the interval stays Even.
            this.m_firingOrderVee = string.Empty;
            this.m_firingOrder = string.Empty;
            this.m_firingPhase = string.Empty;
            m_firingInterval = FiringIntervals.Even;
            List<Pair> pairs = new List<Pair>();
            List<Pair> veepairs = new List<Pair>();
            List<Cylinder> listCylinder = ListCylinder();
            if (listCylinder.Count > 0)
            {
                List<double> angles = new List<double>();
                // n is the number of firing events per cycle: the cylinder count for inline, twice
                // the element count for Vee.
                int n = this.EngineType == DieselType.Inline ? listCylinder.Count : listCylinder.Count * 2;
                for (int i = 0; i < listCylinder.Count; i++)
                {
                    var cy = listCylinder[i];
                    // Vee engines list both banks as A<index> and B<index>, with bank B's angle
                    // passed through Utility.AdjustFiringAngle. veepairs holds bank A alone and
                    // feeds the Vee order string.
                    if (EngineType == DieselType.Vee)
                    {
                        pairs.Add(new Pair { CylinderName = "A" + cy.CylinderIndex.ToString(), FiringAngle = cy.FiringAngleBankA.ConvertTo(Angle.Degree) });
                        pairs.Add(new Pair { CylinderName = "B" + cy.CylinderIndex.ToString(), FiringAngle = Utility.AdjustFiringAngle(cy.FiringAngleBankB, this) });
                        veepairs.Add(new Pair { CylinderName = cy.CylinderIndex.ToString(), FiringAngle = cy.FiringAngleBankA.ConvertTo(Angle.Degree) });
                    }
                    else
                    {
                        pairs.Add(new Pair { CylinderName = cy.CylinderIndex.ToString(), FiringAngle = cy.FiringAngleBankA.ConvertTo(Angle.Degree) });
                    }

                    // Ideal angles for an even pattern, one per Cylinder element: i × 360/n or i ×
                    // 720/n. An inline four-cylinder four-stroke expects 0, 180, 360 and 540.
                    if (NumberOfStrokes == "2")
                    {
                        angles.Add(i * (360 / (double)n));
                    }
                    else
                    {
                        angles.Add(i * (720 / (double)n));
                    }
                }

                // Pair sorts by angle, then by name, so the order string lists cylinders in firing
                // sequence.
                pairs.Sort();
                ////sort veepairs
                veepairs.Sort();

                // If any of the first angles.Count sorted angles is more than 0.1° from its ideal,
                // the interval is Uneven. For Vee this compares that many of the 2 × count bank
                // entries.
                if (angles.Where((t, i) => System.Math.Abs(pairs[i].FiringAngle - t) > 0.1).Any())
                {
                    m_firingInterval = FiringIntervals.Uneven;
                }

                // Builds dash-joined strings. An inline engine with cylinder 1 at 0°, 3 at 180°, 4
                // at 360° and 2 at 540° yields the order "1-3-4-2" and the phase "0-180-360-540".
                // Angles use F0 in the current culture.
                foreach (var item in pairs)
                {
                    this.m_firingOrder = this.m_firingOrder + item.CylinderName + "-";
                    this.m_firingPhase = this.m_firingPhase + item.FiringAngle.ToString("F0") + "-";
                }

                foreach (var item in veepairs)
                {
                    this.m_firingOrderVee = this.m_firingOrderVee + item.CylinderName + "-";
                }

                // Drops the trailing dash added after the last entry.
                if (this.m_firingPhase != string.Empty)
                {
                    this.m_firingPhase = this.m_firingPhase.Substring(0, this.m_firingPhase.Length - 1);
                }

                if (this.m_firingOrder != string.Empty)
                {
                    this.m_firingOrder = this.m_firingOrder.Substring(0, this.m_firingOrder.Length - 1);
                }

                if (this.m_firingOrderVee != string.Empty)
                {
                    this.m_firingOrderVee = this.m_firingOrderVee.Substring(0, this.m_firingOrderVee.Length - 1);
                }
            }
        }

        /// <summary>
        /// Adds the specified inertia.
        /// </summary>
        /// <param name="inertia">The inertia.</param>
        /// <exception cref="NmcpException">Can not add the inertia to the script.</exception>
        public virtual void Add(Inertia inertia)
        {
            // Only exact Inertia objects or Cylinders are accepted, and not ones already grouped
            // into another component. && binds tighter than ||, so the grouped check applies to
            // every inertia.
            if (inertia.GetType() != typeof(Inertia) && !(inertia is Cylinder) || TvcDataModelHelper.IsInertiaGrouped<BaseComponent>(TvcDataModel.Current, inertia))
            {
                throw new NmcpException(string.Format("{0} can not be added to {1}", inertia.Name, this.ScriptableName));
            }

            // Pending inertias are kept per component in a static dictionary on
            // TvcDataModelHelper, created on first use. The lists therefore last across calls and
            // are shared process-wide.
            if (TvcDataModelHelper.ScriptElements == null)
            {
                TvcDataModelHelper.ScriptElements = new Dictionary<BaseComponent, IList<Inertia>>();
            }

            if (!TvcDataModelHelper.ScriptElements.Keys.Contains(this))
            {
                TvcDataModelHelper.ScriptElements.Add(this, new List<Inertia>());
            }

            // Adding the same inertia twice keeps a single pending entry.
            if (!TvcDataModelHelper.ScriptElements[this].Contains(inertia))
            {
                TvcDataModelHelper.ScriptElements[this].Add(inertia);
            }

            // Each connected inertia already pending for this engine must be linked by a plain
            // Stiffness or a Crankthrow. Any other stiffness subtype removes the new inertia from
            // the pending list again and throws.
            var inerList = TvcDataModelHelper.FindAllConnectedInertia(TvcDataModel.Current, inertia);

            foreach (Inertia iner in inerList)
            {
                if (TvcDataModelHelper.ScriptElements[this].Contains(iner))
                {
                    Stiffness stif = TvcDataModelHelper.FindStiffnessBetweenInertias(TvcDataModel.Current, inertia.Oid, iner.Oid);
                    if (stif != null && stif.GetType() != typeof(Stiffness))
                    {
                        if (!(stif is Crankthrow))
                        {
                            TvcDataModelHelper.ScriptElements[this].Remove(inertia);
                            throw new NmcpException(string.Format("{0} can not be added to {1}", inertia.Name, this.ScriptableName));
                        }
                    }
                }
            }

            // The static ContainsCylinder flag turns on when a Cylinder arrives or the engine
            // already holds an inertia; until then, plain inertias wait in the pending list. Once
            // it is on, every pending inertia not yet in the engine goes through base.Add in
            // pending order. If the flag was off, adding a plain Inertia and then a Cylinder to an
            // empty engine adds both on the second call.
            if (inertia is Cylinder || ListInertiaOid.Count >= 1)
            {
                TvcDataModelHelper.ContainsCylinder = true;
            }

            if (TvcDataModelHelper.ContainsCylinder)
            {
                foreach (Inertia iner in TvcDataModelHelper.ScriptElements[this])
                {
                    if (!this.Contains(iner))
                    {
                        base.Add(iner);
                    }
                }
            }
        }

        /// <summary>
        /// Validates the script.
        /// </summary>
        /// <exception cref="NmcpException">The script is not a whole.</exception>
        public override void Validate()
        {
            // If IsOrphan returns true, validation stops with an NmcpException before
            // base.Validate runs.
            if (this.IsOrphan(TvcDataModel.Current))
            {
                throw new NmcpException(string.Format("Can not create {0}", this.ScriptableName));
            }

            base.Validate();
        }

        /// <summary>
        /// Validates the excitation data for empirical method.
        /// </summary>
        /// <exception cref="NmcpException">The Excitation data table is not specified for the empirical excitation method</exception>
        public void ValidateExcitationDataForEmpiricalMethod()
        {
            if (this.ExcitationMethod == ExcitationMethodType.Empirical)
            {
                // The empirical method needs at least one row in
                // PressureTableMethod.EmpricalPressureDatas, so null and empty lists both fail.
                // Other methods pass without a check.
                if (this.PressureTableMethod.EmpricalPressureDatas == null || this.PressureTableMethod.EmpricalPressureDatas.Count <= 0)
                {
                    throw new NmcpException(string.Format("Error: The Excitation data table is not specified for the empirical excitation method of {0}", this.Name));
                }
            }
        }

        /// <summary>
        /// Calculates the mep at mcr.
        /// </summary>
        /// <returns></returns>
        public double CalculateMepAtMcr()
        {
            // stroke / 2 is integer division: 1 for a two-stroke and 2 for a four-stroke.
            int stroke = int.Parse(this.NumberOfStrokes);
            double diameter = this.Bore.ConvertTo(Length.Meter);
            double length = this.StrokeLength.ConvertTo(Length.Meter);
            double speed = this.SpeedMCR.ConvertTo(RotationalSpeed.rpm);
            // MEP = cylinder power / (rpm × π·D²/4 × stroke length / (60 × stroke/2)). Take
            // 1,000,000 W per cylinder, 100 rpm, bore 0.5 m, stroke 2.0 m, two-stroke: 100 ×
            // 0.19635 × 2 / 60 = 0.6545, so MEP ≈ 1,527,887 Pa. A four-stroke halves that divisor
            // and doubles the result. A zero speed or bore gives a zero divisor.
            return this.PowerPerCylinder.ConvertTo(RateOfEnergy.W) / (speed * System.Math.PI * (System.Math.Pow(diameter, 2) / 4) * length / (60 * (stroke / 2)));
        }

        /// <summary>
        /// Calculates the mip at mcr.
        /// </summary>
        /// <returns></returns>
        public double CalculateMipAtMcr()
        {
            // Divides by mechanical efficiency: 1,527,887 Pa at 0.9 gives ≈ 1,697,652 Pa. An
            // EfficiencyMechanical of 0 makes this a division by zero, since the property setter
            // does not check its range.
            return this.CalculateMepAtMcr() / this.EfficiencyMechanical;
        }

        /// <summary>
        /// Calculates the mip at zero load.
        /// </summary>
        /// <returns></returns>
        public double CalculateMipAtZeroLoad()
        {
            // Uses MEP, not MIP: (1 − 0.9) × 1,527,887 ≈ 152,789 Pa. CalculateActualSpeed treats
            // this level as zero speed.
            return (1d - this.EfficiencyMechanical) * this.CalculateMepAtMcr();
        }

        /// <summary>
        /// Calculates the mips.
        /// </summary>
        /// <returns></returns>
        public double[] CalculateMips()
        {
            // Eleven levels at factors 0.1, 0.2 … 1.1 of the MIP at MCR. The factor grows by
            // repeated + 0.1, so later factors carry small floating-point error (the third is
            // 0.30000000000000004).
            double[] values = new double[NumberOfMips];
            double maxMep = this.CalculateMipAtMcr();
            double factor = 0.1;
            for (int i = 0; i < NumberOfMips; i++)
            {
                values[i] = maxMep * factor;
                factor = factor + 0.1;
            }

            return values;
        }

        /// <summary>
        /// Calculates the actual speed.
        /// </summary>
        /// <param name="mip">The mip.</param>
        /// <returns></returns>
        public double CalculateActualSpeed(double mip)
        {
            // Speed follows a square-root law: MCR speed × √((mip − mip0) / (mipMCR − mip0)). With
            // the figures above at 100 rpm, mip = 0.1 × 1,697,652 gives (169,765 − 152,789) /
            // 1,544,863 ≈ 0.011, so ≈ 10.5 rpm; the MCR level gives 100 rpm and 1.1 × gives ≈ 105
            // rpm. Below mip0 the ratio is negative and Math.Sqrt returns NaN.
            double speedMCR = this.SpeedMCR.ConvertTo(RotationalSpeed.rpm);
            double proporation = (mip - this.CalculateMipAtZeroLoad()) / (this.CalculateMipAtMcr() - this.CalculateMipAtZeroLoad());
            return speedMCR * System.Math.Sqrt(proporation);
        }

        /// <summary>
        /// Calculates the actual power.
        /// </summary>
        /// <param name="mip">The mip.</param>
        /// <returns></returns>
        public double CalculateActualPower(double mip)
        {
            // Cube law from per-cylinder MCR power: half the MCR speed gives one eighth of it, so
            // 1,000,000 W becomes 125,000 W. A NaN speed passes through as NaN.
            double ratioPower = this.PowerPerCylinder.ConvertTo(RateOfEnergy.W);
            double oriSpeed = this.SpeedMCR.ConvertTo(RotationalSpeed.rpm);
            return ratioPower / Math.Pow(oriSpeed, 3) * Math.Pow(this.CalculateActualSpeed(mip), 3);
        }

        /// <summary>
        /// Calculates the pressures.
        /// </summary>
        /// <param name="compressionOnly">if set to <c>true</c> [compression only].</param>
        /// <returns></returns>
        public List<List<double>> CalculatePressures(bool compressionOnly)
        {
            double error = 0;

            int stroke = int.Parse(this.NumberOfStrokes);

            // One cycle of samples: 360 entries for a two-stroke and 720 for a four-stroke. The
            // same buffer is reused for every pressure level.
            int length = stroke == 2 ? 360 : 720;

            double[] pressureValues = new double[length];

            double cylinderDiameter = this.Bore.ConvertTo(Length.Meter);
            double strokeLength = this.StrokeLength.ConvertTo(Length.Meter);
            double conRodRatio = this.ConnectingRodRatio;
            double compRatio = this.EmpiricalMethod.CompressionRatio;
            // Solver inputs are gathered once, in Pa, m and W where converted, except temperature
            // in °C and angles in degrees. All are passed by reference.
            double pIn = this.EmpiricalMethod.PressureChargeAir.ConvertTo(Pressure.Pa);
            double tIn = this.EmpiricalMethod.TemperatureChargeAir.ConvertTo(Temperature.DegreeCelsius);
            double pMax = this.EmpiricalMethod.PressureMax.ConvertTo(Pressure.Pa);
            double pCompression = this.EmpiricalMethod.PressureCompression.ConvertTo(Pressure.Pa);
            double expComp = this.EmpiricalMethod.ExponentCompression;
            double expExp = this.EmpiricalMethod.ExponentExpansion;
            double etaTh = this.EmpiricalMethod.EfficiencyThermal;
            double etaMec = this.EfficiencyMechanical;
            double formFact = this.EmpiricalMethod.FormFactor;
            double tiMec = this.EmpiricalMethod.AngleIgnition.ConvertTo(Angle.Degree);
            double tfCombustion = this.EmpiricalMethod.AngleEndOfCombustion.ConvertTo(Angle.Degree);
            double tfExaust = this.EmpiricalMethod.AngleExhaustStart.ConvertTo(Angle.Degree);
            double tfIn = this.EmpiricalMethod.AngleInletStart.ConvertTo(Angle.Degree);
            double tfInClosed = this.EmpiricalMethod.AngleInletClose.ConvertTo(Angle.Degree);
            double powerCylinder = this.PowerPerCylinder.ConvertTo(RateOfEnergy.W);
            double powerSpeed = this.SpeedMCR.ConvertTo(RotationalSpeed.rpm);

            double[] mips = this.CalculateMips();

            List<List<double>> jsondatas = new List<List<double>>();

            // One pressure curve per MIP level. Each level's speed and power come from the
            // square-root and cube laws above, and the solver receives a reference to the buffer's
            // first element.
            for (int i = 0; i < NumberOfMips; i++)
            {
                double speed = this.CalculateActualSpeed(mips[i]);
                double power = this.CalculateActualPower(mips[i]);
                // compressionOnly is forwarded by reference; CalculateCylinderPressures passes
                // true for the misfiring set and false for normal firing.
                Solver.THEORETICALCYLINDERPRESSURE(ref powerCylinder, ref powerSpeed, ref compressionOnly, ref stroke, ref cylinderDiameter, ref strokeLength, ref conRodRatio, ref compRatio, ref pIn, ref tIn, ref speed, ref power, ref pMax, ref pCompression, ref expComp, ref expExp, ref etaTh, ref etaMec, ref formFact, ref tiMec, ref tfCombustion, ref tfExaust, ref tfIn, ref tfInClosed, ref pressureValues[0], ref error);

                double[] pressures = new double[length];

                for (int j = 0; j < length; j++)
                {
                    // NaN samples are replaced by 0, so each curve holds only numbers.
                    pressureValues[j] = double.IsNaN(pressureValues[j]) ? 0 : pressureValues[j];
                }

                Pressure[] cylPressures = new Pressure[pressureValues.Length];
                for (int j = 0; j < cylPressures.Length; j++)
                {
                    // Each sample is wrapped in a Pressure with the type's default unit and
                    // converted to bar in a new array. The returned lists therefore do not share
                    // the reused buffer.
                    cylPressures[j] = new Pressure(pressureValues[j]);
                    pressures[j] = cylPressures[j].ConvertTo(Pressure.Bar);
                }

                List<double> datas = pressures.ToList();
                jsondatas.Add(datas);
            }

            return jsondatas;
        }

        /// <summary>
        /// Calculates the cylinder pressures.
        /// </summary>
        /// <param name="misfiringPressure">The misfiring pressure.</param>
        /// <returns></returns>
        public List<List<double>> CalculateCylinderPressures(out List<List<double>> misfiringPressure)
        {
            // Only the empirical method yields curves: the misfiring (compression-only) set goes
            // into the out parameter and the normal-firing set is the result, each a list of 11
            // curves. Every other method returns null for both.
            if (this.ExcitationMethod == ExcitationMethodType.Empirical)
            {
                misfiringPressure = this.CalculatePressures(true);
                return this.CalculatePressures(false);
            }

            misfiringPressure = null;
            return null;
        }

        /// <summary>
        /// Pair class for sorting
        /// </summary>
        private class Pair : IComparable<Pair>
        {
            /// <summary>
            /// Gets or sets the name of the cylinder.
            /// </summary>
            /// <value>
            /// The name of the cylinder.
            /// </value>
            public string CylinderName { get; set; }

            /// <summary>
            /// Gets or sets the firing angle.
            /// </summary>
            /// <value>
            /// The firing angle.
            /// </value>
            public double FiringAngle { get; set; }

            /// <summary>
            /// Compares to.
            /// </summary>
            /// <param name="other">The other.</param>
            /// <returns></returns>
            public int CompareTo(Pair other)
            {
                // Ascending by angle. Equal angles fall back to string.CompareTo on the name,
                // which is culture-sensitive, so "A1" precedes "B1" at the same angle.
                if (this.FiringAngle > other.FiringAngle)
                {
                    return 1;
                }
                else if (this.FiringAngle < other.FiringAngle)
                {
                    return -1;
                }

                return this.CylinderName.CompareTo(other.CylinderName);
            }
        }

        /// <summary>
        /// ExcitationDataBase
        /// </summary>
        [Serializable]
        [XmlInclude(typeof(ExcitationDataEmpiricalMethod))]
        [XmlInclude(typeof(ExcitationDataHarmonicsMethod))]
        [XmlInclude(typeof(ExcitationDataPressureTableMethod))]
        [TypeConverter(typeof(ExcitationDataConverter))]
        public class ExcitationDataBase
        {
        }

        /// <summary>
        /// ExcitationDataEmpiricalMethod
        /// </summary>
        [Serializable]
        public class ExcitationDataEmpiricalMethod : ExcitationDataBase
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ExcitationDataEmpiricalMethod"/> class.
            /// </summary>
            public ExcitationDataEmpiricalMethod()
            {
                // Defaults for a new instance: zero pressures, a charge-air temperature of 40 in
                // the type's default unit, thermal efficiency 0.4, ignition −5°, end of combustion
                // 55°, exponents 1.39 and 1.33, and form factor 1.
                PressureMax = new Pressure();
                PressureCompression = new Pressure();
                PressureChargeAir = new Pressure();
                TemperatureChargeAir = new Temperature(40);
                EfficiencyThermal = 0.4;
                AngleIgnition = new Angle();
                AngleIgnition = -5 * Angle.Degree;
                AngleEndOfCombustion = new Angle();
                AngleEndOfCombustion = 55 * Angle.Degree;
                AngleExhaustStart = new Angle();
                AngleInletStart = new Angle();
                AngleInletClose = new Angle();
                ExponentCompression = 1.39;
                ExponentExpansion = 1.33;
                FormFactor = 1;
                // Each new instance gets a fresh Guid. XmlSerializer calls the public Oid setter
                // after construction, so a loaded object keeps its stored id.
                Oid = Guid.NewGuid();
            }

            /// <summary>
            /// Gets or sets the oid.
            /// </summary>
            /// <value>
            /// The oid.
            /// </value>
            [Browsable(false)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Guid Oid
            {
                get;
                set;
            }
            ////Max cylinder pressure at MCR

            /// <summary>
            /// Gets or sets the pressure max.
            /// </summary>
            /// <value>
            /// The pressure max.
            /// </value>
            [Description("Max cylinder pressure at MCR")]
            [TypeConverter(typeof(TvcTypeConverter))]
            [Browsable(true)]
            public Pressure PressureMax
            {
                get;
                set;
            }

            ////Compression pressure at MCR

            /// <summary>
            /// Gets or sets the pressure compression.
            /// </summary>
            /// <value>
            /// The pressure compression.
            /// </value>
            [Description("Compression pressure at MCR")]
            [TypeConverter(typeof(TvcTypeConverter))]
            [Browsable(true)]
            public Pressure PressureCompression
            {
                get;
                set;
            }

            ////Compression exponent (default 1.39)

            /// <summary>
            /// Gets or sets the exponent compression.
            /// </summary>
            /// <value>
            /// The exponent compression.
            /// </value>
            [Description("Compression exponent (default 1.39)")]
            [Browsable(true)]
            public double ExponentCompression
            {
                get;
                set;
            }

            ////Expansion exponent (default 1.33)

            /// <summary>
            /// Gets or sets the exponent expansion.
            /// </summary>
            /// <value>
            /// The exponent expansion.
            /// </value>
            [Description("Expansion exponent (default 1.33)")]
            [Browsable(true)]
            public double ExponentExpansion
            {
                get;
                set;
            }

            ////Ratio of the volume of the combustion chamber from its largest capacity to its smallest capacity

            /// <summary>
            /// Gets or sets the compression ratio.
            /// </summary>
            /// <value>
            /// The compression ratio.
            /// </value>
            [Description("Ratio of the volume of the combustion chamber from its largest capacity to its smallest capacity")]
            [Browsable(true)]
            public double CompressionRatio
            {
                get;
                set;
            }

            ////Charge air pressure (absolute, at MCR)

            /// <summary>
            /// Gets or sets the pressure charge air.
            /// </summary>
            /// <value>
            /// The pressure charge air.
            /// </value>
            [Description("Charge air pressure (absolute, at MCR)")]
            [TypeConverter(typeof(TvcTypeConverter))]

            [Browsable(true)]
            public Pressure PressureChargeAir
            {
                get;
                set;
            }

            ////Charge air temperature (after cooler, default 40 degC)

            /// <summary>
            /// Gets or sets the temperature charge air.
            /// </summary>
            /// <value>
            /// The temperature charge air.
            /// </value>
            [Description("Charge air temperature (after cooler, default 40 degC)")]
            [TypeConverter(typeof(TvcTypeConverter))]

            [Browsable(true)]
            public Temperature TemperatureChargeAir
            {
                get;
                set;
            }

            ////Thermal efficiency (Example: 40% = 0.04)

            /// <summary>
            /// Gets or sets the efficiency thermal.
            /// </summary>
            /// <value>
            /// The efficiency thermal.
            /// </value>
            [Description("Thermal efficiency (Example: 40% = 0.04)")]
            [TypeConverter(typeof(TvcTypeConverter))]
            [TvcDisplayFormat(DisplayFormat = "F2")]
            [QuantityRangeValue(0.0, 1.0)]
            [Browsable(true)]
            public double EfficiencyThermal
            {
                get;
                set;
            }

            ////Form factor for rate of heat release (default 1.0)

            /// <summary>
            /// Gets or sets the form factor.
            /// </summary>
            /// <value>
            /// The form factor.
            /// </value>
            [Description("Form factor for rate of heat release (default 1.0)")]
            [TypeConverter(typeof(TvcTypeConverter))]
            [TvcDisplayFormat(DisplayFormat = "F2")]
            [Browsable(true)]
            public double FormFactor
            {
                get;
                set;
            }

            ////Ignition angle (negative before FTDC, default -5 deg)

            /// <summary>
            /// Gets or sets the angle ignition.
            /// </summary>
            /// <value>
            /// The angle ignition.
            /// </value>
            [Description("Ignition angle (negative before FTDC, default -5 deg)")]
            [TypeConverter(typeof(TvcTypeConverter))]
            [TvcDisplayFormat(DisplayFormat = "F1")]
            [Browsable(true)]
            public Angle AngleIgnition
            {
                get;
                set;
            }

            ////End of combustion (0=FTDC, default 55 deg)

            /// <summary>
            /// Gets or sets the angle end of combustion.
            /// </summary>
            /// <value>
            /// The angle end of combustion.
            /// </value>
            [Description("End of combustion (0=FTDC, default 55 deg)")]
            [TypeConverter(typeof(TvcTypeConverter))]
            [TvcDisplayFormat(DisplayFormat = "F1")]
            [Browsable(true)]
            public Angle AngleEndOfCombustion
            {
                get;
                set;
            }

            ////Exhaust starts (0=FTDC)

            /// <summary>
            /// Gets or sets the angle exhaust start.
            /// </summary>
            /// <value>
            /// The angle exhaust start.
            /// </value>
            [Description("Exhaust starts (0=FTDC)")]
            [TypeConverter(typeof(TvcTypeConverter))]
            [TvcDisplayFormat(DisplayFormat = "F1")]
            [Browsable(true)]
            public Angle AngleExhaustStart
            {
                get;
                set;
            }

            ////Inlet starts (0=FTDC)

            /// <summary>
            /// Gets or sets the angle inlet start.
            /// </summary>
            /// <value>
            /// The angle inlet start.
            /// </value>
            [Description("Inlet starts (0=FTDC)")]
            [TypeConverter(typeof(FourStokeTvcTypeConverter))]
            [TvcDisplayFormat(DisplayFormat = "F1")]
            [Browsable(true)]
            public Angle AngleInletStart
            {
                get;
                set;
            }

            ////Inlet/exhaust close (0=FTDC)

            /// <summary>
            /// Gets or sets the angle inlet close.
            /// </summary>
            /// <value>
            /// The angle inlet close.
            /// </value>
            [Description("Inlet/exhaust close (0=FTDC)")]
            [TypeConverter(typeof(FourStokeTvcTypeConverter))]
            [TvcDisplayFormat(DisplayFormat = "F1")]
            [Browsable(true)]
            public Angle AngleInletClose
            {
                get;
                set;
            }
        }

        /// <summary>
        /// ExcitationData converter.
        /// </summary>
        private class ExcitationDataConverter : ExpandableObjectConverter
        {
            /// <summary>
            /// Determines whether this instance can convert to the specified destination type.
            /// </summary>
            /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
            /// <param name="destinationType">A <see cref="T:System.Type" /> that represents the type to convert to.</param>
            /// <returns>
            /// true if this converter can perform the conversion; otherwise, false.
            /// </returns>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                // Display-only converter: no conversion to or from text is offered and ConvertTo
                // yields an empty string. The grid shows the row without a value and lists only
                // its children.
                return false;
            }

            /// <summary>
            /// Converts to the specified object.
            /// </summary>
            /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
            /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo" />. If null is passed, the current culture is assumed.</param>
            /// <param name="value">The <see cref="T:System.Object" /> to convert.</param>
            /// <param name="destinationType">The <see cref="T:System.Type" /> to convert the <paramref name="value" /> parameter to.</param>
            /// <returns>
            /// An <see cref="T:System.Object" /> that represents the converted value.
            /// </returns>
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                return string.Empty;
            }

            /// <summary>
            /// Determines whether this instance can convert from the specified source type.
            /// </summary>
            /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
            /// <param name="sourceType">A <see cref="T:System.Type" /> that represents the type to convert from.</param>
            /// <returns>
            /// true if this converter can perform the conversion; otherwise, false.
            /// </returns>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                return false;
            }

            /// <summary>
            /// Returns a value indicating whether this converter can convert an object to the given destination type using the context.
            /// </summary>
            /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
            /// <returns>
            /// true if the <see cref="M:System.ComponentModel.TypeConverter.ConvertTo(System.ComponentModel.ITypeDescriptorContext,System.Globalization.CultureInfo,System.Object,System.Type)" /> method can perform the conversion; otherwise, false.
            /// </returns>
            public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
                // Turns on expansion, so the grid lists the active method object's own properties.
                return true;
            }

            /// <summary>
            /// Returns a collection of properties for the type of array specified by the value parameter, using the specified context and attributes.
            /// </summary>
            /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
            /// <param name="value">An <see cref="T:System.Object" /> that specifies the type of array for which to get properties.</param>
            /// <param name="attributes">An array of type <see cref="T:System.Attribute" /> that is used as a filter.</param>
            /// <returns>
            /// A <see cref="T:System.ComponentModel.PropertyDescriptorCollection" /> with the properties that are exposed for this data type, or null if there are no properties.
            /// </returns>
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
                // For a DieselEngine using the empirical method, the properties of
                // ExcitationDataEmpiricalMethod are returned with the five angle properties first
                // in the listed order and the rest after them by name. Any other case uses the
                // default list for the value.
                DieselEngine _instance = context.Instance as DieselEngine;

                if (_instance != null && _instance.ExcitationMethod == ExcitationMethodType.Empirical)
                {
                    return TypeDescriptor.GetProperties(typeof(ExcitationDataEmpiricalMethod), attributes).Sort(new[] { "AngleIgnition", "AngleEndOfCombustion", "AngleExhaustStart", "AngleInletStart", "AngleInletClose" });
                }
                return base.GetProperties(context, value, attributes);
            }
        }

        /// <summary>
        /// ExcitationDataHarmonicsMethod
        /// </summary>
        [Serializable]
        public class ExcitationDataHarmonicsMethod : ExcitationDataBase
        {
            #region Class members

            /// <summary>
            /// Imported excitation bytes in preview form, as produced by GetExcitationData;
            /// GetParameterLine writes them to temporary files.
            /// </summary>
            private byte[] _normalFiringData;
            private byte[] _misfiringData;

            /// <summary>
            /// Gets or sets the normal firing serial number.
            /// </summary>
            /// <value>
            /// The normal firing serial number.
            /// </value>
            [Browsable(false)]
            public string NormalFiringSerialNumber
            {
                get
                {
                    return this._normalFiringSerialNumber;
                }

                set
                {
                    this._normalFiringSerialNumber = value;
                }
            }

            /// <summary>
            /// Gets or sets the mis firing serial number.
            /// </summary>
            /// <value>
            /// The mis firing serial number.
            /// </value>
            [Browsable(false)]
            public string MisFiringSerialNumber
            {
                get
                {
                    return this._misFiringSerialNumber;
                }

                set
                {
                    this._misFiringSerialNumber = value;
                }
            }

            /// <summary>
            /// Imports an excitation file. XML files are loaded directly; other files are offered
            /// to five format parsers in a fixed order. On success, the preview text of the parsed
            /// data goes to a temp file, is read back into excitationData, and true is returned. A
            /// missing file or a failed parse returns false and leaves both ref targets as they
            /// were.
            /// </summary>
            private bool GetExcitationData(string path, ref byte[] excitationData, ref string _serialNumber, bool isNormalFiring)
            {
                // Parser order matters, because only the first parser whose IsFile accepts the
                // file is tried. The fourth receives isNormalFiring in its constructor.
                List<ExcitationFile> listExciationFile = new List<ExcitationFile>();
                listExciationFile.Add(new MANBWExcitationFile());
                listExciationFile.Add(new NauticusExcitationFile());
                listExciationFile.Add(new WartsilaSwitzerlandExcitationFile());
                listExciationFile.Add(new MANBw4StrokeExcitaitionFile(isNormalFiring));
                listExciationFile.Add(new MeasuredExcitationFile());
                Excitation excFile = new Excitation();
                FileInfo fileinfo = new FileInfo(path);
                bool bval = false;
                if (fileinfo.Exists)
                {
                    ////in case it is xml file
                    if (XmlValidator.Validate(fileinfo.FullName))
                    {
                        // In the XML branch the serial number is not updated and no library prompt
                        // appears.
                        excFile = ObjectXMLSerializer<Excitation>.Load(fileinfo.FullName);

                        ////preview of imported data
                        string tempFile = System.IO.Path.GetTempFileName();
                        // The preview text is written with Encoding.Default to a new temp file and
                        // read back as bytes.
                        string strResult = Excitation.PreviewConvertedData(excFile);
                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(tempFile, false, Encoding.Default))
                        {
                            sw.Write(strResult);
                        }

                        bval = true;
                        excitationData = File.ReadAllBytes(tempFile);
                    }
                    else
                    {
                        // i counts the parsers tried, starting at 1, so i == 4 marks the fourth
                        // entry in the list.
                        int i = 0;
                        bool isMeasured = false;
                        foreach (ExcitationFile exfile in listExciationFile)
                        {
                            i++;
                            if (exfile.IsFile(fileinfo))
                            {
                                // If the accepting parser fails, the search stops; no later parser
                                // is tried and false is returned.
                                if (!exfile.ParseFile(fileinfo, excFile))
                                {
                                    break;
                                }

                                if (i == 4)
                                {
                                    isMeasured = true;
                                }

                                bval = true;
                                // After a successful parse, the data is completed and its serial
                                // number is stored through the ref parameter before any prompt.
                                excFile.CompleteExcitationData();
                                _serialNumber = excFile.SerialNumber;
                                string strContent = File.ReadAllText(fileinfo.FullName);
                                // Files under the system temp path never trigger the library
                                // prompt.
                                bool isInTempDir = fileinfo.FullName.Contains(System.IO.Path.GetTempPath());
                                // The prompt is offered when isMeasured is set or the trimmed path
                                // is not yet in the static listExcitationFile. That list grows
                                // only when the user agrees while online, so a declined file is
                                // asked about again on the next import.
                                if (isMeasured || !listExcitationFile.Contains(path.Trim()))
                                {
                                    // No prompt appears during undo/redo, without a current model
                                    // or scripting service, or while a script runs.
                                    if (!GALDALOR.NMCP.Common.Core.UndoRedo.UndoRedoService.IsAddingRedoUndoAction && TvcDataModel.Current != null && TvcDataModel.Current.ScriptingService != null && !TvcDataModel.Current.ScriptingService.IsExcuting && !isInTempDir)
                                    {
                                        // isSuppress tells MessageBoxHelper that unit testing or
                                        // loading is active; the helper decides how to answer in
                                        // that case.
                                        bool isSuppress = TvcDataModelHelper.IsUnitTesting || TvcDataModelHelper.IsSerializing;
                                        if (MessageBoxHelper.Show(isSuppress, "Excitation file is automatically converted to Nauticus General Format. \nDo you want it added to the excitation library?", "Excitation file", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                        {
                                            // When offline, nothing is stored and the user is told
                                            // so instead.
                                            if (!OfflineService.IsOffline)
                                            {
                                                listExcitationFile.Add(path.Trim());
                                                IExcitationLibrary library = ObjectContainer.GenerateExcitationLibrary(ExcitationLibraryType.EngineExcitation);
                                                IEngineExcitationFile timefile = ServiceContainer.Current.GetObject<IEngineExcitationFile>();
                                                timefile.LastModifiedDate = System.DateTime.Now;
                                                timefile.LastModifiedBy = System.Environment.UserName;
                                                // Library metadata: the matching parser's format
                                                // name, the file name as engine mark, and the firing
                                                // type from the parsed data. The other fields are
                                                // fixed text, with the current time and the OS user
                                                // name as the last change.
                                                timefile.DataFormat = exfile.FormatName;
                                                timefile.EngineType = "N/A";
                                                timefile.EngineMark = fileinfo.Name;
                                                timefile.EngineFamily = "N/A";
                                                timefile.FiringType = excFile.IsNormalFiring ? "NORMAL FIRING" : "MISFIRING";
                                                timefile.FileType = "EngineExcitationFile";
                                                timefile.FileTypeOriginal = "EngineExcitationFile";
                                                timefile.FileName = "Nauticus Engine excitation file";
                                                timefile.FileNameOriginal = "Other Engine excitation file";
                                                byte[] excData;
                                                // The parsed data is serialized to XML in a stream,
                                                // rewound and copied into excData. The raw file text
                                                // goes in as excConvertedData. AddFile receives
                                                // both, and the library then reloads from its
                                                // database.
                                                using (Stream stream = ObjectXMLSerializer<Excitation>.Save(excFile))
                                                {
                                                    stream.Flush();
                                                    stream.Seek(0, SeekOrigin.Begin);
                                                    excData = new byte[stream.Length];
                                                    stream.Read(excData, 0, excData.Length);
                                                }

                                                byte[] excConvertedData = Encoding.Default.GetBytes(strContent);
                                                library.AddFile(timefile, excConvertedData, excData);
                                                library.GetFilesFromDataBase();

                                                MessageBoxHelper.Show(isSuppress, "The excitation file is added to the engine library successfully.", "Successful", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            }
                                            else
                                            {
                                                MessageBoxHelper.Show(isSuppress, "The excitation file cannot be added to the engine library when the user is offline.", "Failed", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            }
                                        }
                                    }
                                }

                                // Preview for the stored bytes, as in the XML branch, but written
                                // with WriteLine so it ends with a line break.
                                string tempFile = System.IO.Path.GetTempFileName();
                                string strResult = Excitation.PreviewConvertedData(excFile);
                                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(tempFile, false, Encoding.Default))
                                {
                                    sw.WriteLine(strResult);
                                }

                                excitationData = File.ReadAllBytes(tempFile);
                                break;
                            }
                        }
                    }
                }

                // False when the file does not exist, no parser accepts it, or the accepting
                // parser fails.
                return bval;
            }

            /// <summary>
            /// Setting a path imports the file at once. The trimmed path is stored only if the
            /// import succeeds; otherwise the previous path, data and serial number stay. Null or
            /// empty clears the path and data but keeps the serial number.
            /// </summary>
            [DisplayName("\r\r\r\rNormalFiringDataPath")]
            [Editor(typeof(NormalFiringFileDialogEditor), typeof(UITypeEditor))]
            [Browsable(true)]
            public string NormalFiringDataPath
            {
                get
                {
                    return this._normalFiringDataPath;
                }

                set
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        string path = value.Trim();
                        if (this.GetExcitationData(path, ref this._normalFiringData, ref this._normalFiringSerialNumber, true))
                        {
                            this._normalFiringDataPath = path;
                        }
                    }
                    else
                    {
                        this._normalFiringDataPath = string.Empty;
                        this._normalFiringData = null;
                    }
                }
            }

            /// <summary>
            /// Gets or sets the normal firing content.
            /// </summary>
            /// <value>
            /// The normal firing content.
            /// </value>
            [DisplayName("\r\r\rNormalFiringContent")]
            [ReadOnly(true)]
            [Editor(typeof(NormalFiringFileFileContentEditor), typeof(UITypeEditor))]
            [Browsable(true)]
            public string NormalFiringContent
            {
                get
                {
                    // Returns a fixed prompt text. There is no setter, so the content itself is
                    // never stored here.
                    return this._normalFiringContent;
                }
            }

            /// <summary>
            /// Gets or sets the normal firing data.
            /// </summary>
            /// <value>
            /// The normal firing data.
            /// </value>
            [Browsable(false)]
            public byte[] NormalFiringData
            {
                get
                {
                    return this._normalFiringData;
                }

                set
                {
                    this._normalFiringData = value;
                }
            }

            /// <summary>
            /// Same rules as NormalFiringDataPath, importing with isNormalFiring set to false into
            /// the misfiring data and serial number.
            /// </summary>
            [DisplayName("\r\rMisfiringDataPath")]
            [Editor(typeof(MisFiringFileDialogEditor), typeof(UITypeEditor))]
            [Browsable(true)]
            public string MisfiringDataPath
            {
                get
                {
                    return this._misfiringDataPath;
                }

                set
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        if (this.GetExcitationData(value.Trim(), ref this._misfiringData, ref this._misFiringSerialNumber, false))
                        {
                            this._misfiringDataPath = value.Trim();
                        }
                    }
                    else
                    {
                        this._misfiringDataPath = string.Empty;
                        this._misfiringData = null;
                    }
                }
            }

            /// <summary>
            /// Gets or sets the misfiring data.
            /// </summary>
            /// <value>
            /// The misfiring data.
            /// </value>
            [Browsable(false)]
            public byte[] MisfiringData
            {
                get
                {
                    return this._misfiringData;
                }

                set
                {
                    this._misfiringData = value;
                }
            }

            /// <summary>
            /// Gets or sets the mis firing content.
            /// </summary>
            /// <value>
            /// The mis firing content.
            /// </value>
            [DisplayName("\rMisfiringContent")]
            [ReadOnly(true)]
            [Editor(typeof(MisfiringFileFileContentEditor), typeof(UITypeEditor))]
            [Browsable(true)]
            public string MisFiringContent
            {
                get
                {
                    return this._misFiringContent;
                }
            }
            #endregion

            #region Implementation

            /// <summary>
            /// Serial numbers start empty and change only on a successful non-XML import.
            /// </summary>
            private string _normalFiringSerialNumber = string.Empty;
            private string _misFiringSerialNumber = string.Empty;

            private string _normalFiringDataPath = string.Empty;
            private string _normalFiringContent = "Click to show normal firing data";

            private string _misfiringDataPath = string.Empty;
            private string _misFiringContent = "Click to show the misfiring data";

            /// <summary>
            /// Static, so the paths already added to the library are shared by every instance for
            /// the life of the process, and XmlSerializer does not write them.
            /// </summary>
            private static List<string> listExcitationFile = new List<string>();
            #endregion
        }
    }
}
