using System;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// Common data for ice excitation calculation 
    /// </summary>
    [Serializable]
    public class IceCommonData
    {
        private bool _isIceBreaker;
        private double _powerBollardCondition;
        private double _referenceSpeedBollardCondition;
        private double _propSpeedBollardConditon;
        private double _DepthOfPropellerCentreline_LIWL;
        private double _pitchBollardConditon;
        private bool _isManualInputPitchRatio;
        private double _pitchRatio;
        private double _propDiameter;
        private double _hubDiameter;
        private bool _isManualInputHubRatio;
        private double _hubRatio;
        /// <summary>
        /// A const is compiled into every caller, so changing this value means rebuilding all code
        /// that reads it. It is not stored per instance and is never serialized.
        /// </summary>
        public const double WeibullShapeParameter = 1;
        private double _inertiaRatio;
        private string _iceClassNotation = "No ice class";
        private string _propellerLocation = "";
        private string _propellerType = "";
        private string _PropellerApplication = "";
        private string _propellerDriver = "";
        private string _propellerPitchType = "";
        private int _twin = 1;

        /// <summary>
        /// Binary serialization skips this list. Field initializers do not run on binary
        /// deserialization, so the field is null afterwards until it is assigned again.
        /// </summary>
        [NonSerialized]
        private List<double[]> _iceExcitationHarmonicSinPart = new List<double[]>();

        [NonSerialized]
        private List<double[]> _iceExcitationHarmonicCosPart = new List<double[]>();

        [NonSerialized]
        private List<double> _maxPropellerIceTorqueList = new List<double>();

        /// <summary>
        /// Starts every string at a non-null value so the string comparisons in the getters never
        /// see null. With an empty IceExcitationPattern, every *Default property returns its base
        /// value.
        /// </summary>
        public IceCommonData()
        {
            IceClassNotation = "No ice class";
            PropellerLocation = string.Empty;
            PropellerType = string.Empty;
            PropellerApplication = string.Empty;
            PropellerDriver = string.Empty;
            PropellerPitchType = string.Empty;
            IceExcitationPattern = string.Empty;
            _isIceBreaker = false;
        }

        /// <summary>
        /// Property to specify whether it's standard ice data or not
        /// </summary>
        public bool IsIceBreaker { get { return _isIceBreaker; } set { _isIceBreaker = value; } }

        /// <summary>
        /// Engine side power condition
        /// </summary>
        public double PowerBollardCondition { get { return _powerBollardCondition; } set { _powerBollardCondition = value; } }

        /// <summary>
        /// Propeller side power condition
        /// </summary>
        public virtual double PropPowerBollardCondition { get; set; }

        /// <summary>
        /// Ship speed for bollard condition (Reference speed)
        /// </summary>
        public double ReferenceSpeedBollardCondition { get { return _referenceSpeedBollardCondition; } set { _referenceSpeedBollardCondition = value; } }

        /// <summary>
        /// Propeller speed for bollard condition
        /// </summary>
        public double PropSpeedBollardConditon { get { return _propSpeedBollardConditon; } set { _propSpeedBollardConditon = value; } }

        /// <summary>
        /// Speed ratio between bollard condition and propeller
        /// </summary>
        public double SpeedRatio { get { return PropSpeedBollardConditon > 0 ? ReferenceSpeedBollardCondition / PropSpeedBollardConditon : 1.0; } }

        /// <summary>
        /// Depth of Propeller centreline in LIWL
        /// </summary>
        public double DepthOfPropellerCentreline_LIWL { get { return _DepthOfPropellerCentreline_LIWL; } set { _DepthOfPropellerCentreline_LIWL = value; } }

        /// <summary>
        /// Pitch = propDiameter * pitchRatio (bollard condition); if manually input the pitch ratio, the pitch will be recalculated
        /// </summary>
        public double PitchBolardCondition {
            // This getter has a side effect: it overwrites the stored pitch whenever the ratio is
            // manual or either value is zero. Example: diameter 4 and pitch ratio 0.8 give a
            // stored pitch of 3.2.
            get
            {
                // Reads the field _pitchRatio rather than the PitchRatio property, so no ratio
                // estimate is triggered from here.
                if (IsManualInputPitchRatio || _pitchBollardConditon == 0 || PropellerDiameter == 0)
                    _pitchBollardConditon = PropellerDiameter * _pitchRatio;
                return _pitchBollardConditon;
            }
            set { _pitchBollardConditon = value; }
        }

        /// <summary>
        /// check if it's manual input 
        /// </summary>
        public bool IsManualInputPitchRatio { get { return _isManualInputPitchRatio; } set { _isManualInputPitchRatio = value; } }        

        /// <summary>
        /// If manually input the pitch ratio, The property is manually calculated
        /// </summary>
        public double PitchRatio
        {
            get
            {
                // With no manual ratio, the ratio is reset to 0 and then rebuilt from pitch and
                // diameter. If neither is available, it is estimated from power and speed.
                if (IsManualInputPitchRatio == false)
                {
                    //running-through input cases
                    _pitchRatio = 0;
                    // A zero product means either the diameter or the stored pitch is missing, so
                    // the plain division below cannot be used.
                    if (PropellerDiameter * _pitchBollardConditon == 0)
                    {
                        // Propeller types other than "Open" and "Ducted" leave the ratio at 0.
                        if (PropellerType == "Open")
                        {
                            // The guard keeps the power expression from dividing by zero. Example:
                            // speed 2, diameter 4 and power 8192 give 700 * sqrt(8192 / (8 *
                            // 1024)) = 700.
                            if ((PropSpeedBollardConditon * PropellerDiameter) > 0)
                                _pitchRatio = 700 * Math.Sqrt(PropPowerBollardCondition / (Math.Pow(PropSpeedBollardConditon, 3) * Math.Pow(PropellerDiameter, 5)));
                        }
                        else if (PropellerType == "Ducted")
                        {
                            if ((PropSpeedBollardConditon * PropellerDiameter) > 0)
                                _pitchRatio = 900 * Math.Sqrt(PropPowerBollardCondition / (Math.Pow(PropSpeedBollardConditon, 3) * Math.Pow(PropellerDiameter, 5)));
                        }
                    }
                    else
                    {
                        // Example: pitch 3.2 over diameter 4 gives 0.8.
                        _pitchRatio = _pitchBollardConditon / PropellerDiameter;
                    }
                }
                // With a manual ratio, the last assigned value is returned unchanged.
                return _pitchRatio;
            }
            set { _pitchRatio = value; }
        }

        /// <summary>
        /// Propeller diameter
        /// </summary>
        public double PropellerDiameter { get { return _propDiameter; } set { _propDiameter = value; } }

        /// <summary>
        /// Hub diamter = propDiameter * hubRatio; if manually input the hub ratio, the hub diameter will be recalculated
        /// </summary>
        public double HubDiameter
        {
            get
            {
                // Same rule as the pitch: the stored hub diameter is overwritten when the ratio is
                // manual or a value is zero. Example: diameter 4 and hub ratio 0.25 give 1.
                if (IsManualInputHubRatio || _hubDiameter == 0 || PropellerDiameter == 0)
                    _hubDiameter = PropellerDiameter*_hubRatio;
                return _hubDiameter;
            }
            set { _hubDiameter = value; }
        }

        /// <summary>
        /// check if it's manual input
        /// </summary>
        public bool IsManualInputHubRatio { get { return _isManualInputHubRatio; } set { _isManualInputHubRatio = value; } }

        /// <summary>
        /// If manually input the hub ratio, this property will be calculated manually
        /// </summary>
        public double HubRatio
        {
            get
            {
                // Defaults depend on polar class and pitch type. Unlike the pitch ratio, the field
                // is not reset first, so an unrecognised pitch type keeps whatever ratio was
                // stored before.
                if (IsManualInputHubRatio == false)
                {   
                    //running-through input cases
                    if (PropellerDiameter * _hubDiameter == 0)
                    { if (IsPolarIceClass && PropellerPitchType == "Fixed pitch")
                        {
                            _hubRatio = 0.20;
                            // PC1 and PC2 raise the fixed-pitch default from 0.20 to 0.25.
                            if (IceClassNotation == "PC1" || IceClassNotation == "PC2")
                                _hubRatio = 0.25;
                        }
                        else if (IsPolarIceClass && PropellerPitchType == "Controllable pitch")
                        {
                            _hubRatio = 0.30;
                            // PC1 and PC2 raise the controllable-pitch default from 0.30 to 0.35.
                            if (IceClassNotation == "PC1" || IceClassNotation == "PC2")
                                _hubRatio = 0.35;
                        }
                        else if (IsPolarIceClass == false && PropellerPitchType == "Fixed pitch")
                            _hubRatio = 0.17;
                        else if (IsPolarIceClass == false && PropellerPitchType == "Controllable pitch")
                            _hubRatio = 0.25;
                    }
                    else
                    {
                        // Example: hub 1 over diameter 4 gives 0.25.
                        _hubRatio = _hubDiameter / PropellerDiameter;
                    }
                }
                return _hubRatio;
            }
            set { _hubRatio = value; }
        }


        /// <summary>
        /// Propeller factor
        /// </summary>
        public double K1_PropellerLocationFactor { get; set; }

        /// <summary>
        /// Propeller type factor
        /// </summary>
        public double K2_PropellerTypeFactor { get; set; }

        /// <summary>
        /// Application type factor
        /// </summary>
        public double K3_PropellerApplicationFactor { get; set; }

        /// <summary>
        /// Submersion factor
        /// </summary>
        public double K4_SubmersionFactor { get; set; }

        /// <summary>
        /// Load cycles factor
        /// </summary>
        public double Nice_LoadCycles { get; set; }

        /// <summary>
        /// Resistance factor
        /// </summary>
        public double Nclass { get; set; }

        /// <summary>
        /// Check if it is Basic Ice Class ICE E / ICE C
        /// </summary>
        public bool IsBasicIceClass { get {
            // Matching is exact and case-sensitive, so "ice c" is not recognised.
            return string.IsNullOrEmpty(IceClassNotation) == false && (IceClassNotation == "ICE E" || IceClassNotation == "ICE C");
        } }

        /// <summary>
        /// Check if it is Common Ice Class ( non No ice class, not Basic Ice Class, not polar)
        /// </summary>
        public bool IsCommonIceClass { get {
            // Any non-empty notation except the three listed counts here, including polar and
            // Baltic notations such as "PC3" or "ICE-1A".
            return string.IsNullOrEmpty(IceClassNotation) == false && IceClassNotation != "No ice class" && 
                IceClassNotation != "ICE C" && IceClassNotation != "ICE E";
        } }

        /// <summary>
        /// Check if it is Polar Ice Class ( PC - PC7 )
        /// </summary>
        public bool IsPolarIceClass { get {
            // Only PC1 to PC7 are accepted, matched exactly and case-sensitively.
            return string.IsNullOrEmpty(IceClassNotation) == false && ( IceClassNotation == "PC1" || IceClassNotation == "PC2" || 
                IceClassNotation == "PC3" || IceClassNotation == "PC4" || IceClassNotation == "PC5" ||
                IceClassNotation == "PC6" || IceClassNotation == "PC7" );
        } }

        /// <summary>
        /// Check if it is Baltic Ice Class (ICE-1A,ICE-1A*,ICE-1B,ICE-1C)
        /// </summary>
        public bool IsBalticIceClass {
            get
            {
                return string.IsNullOrEmpty(IceClassNotation) == false && (IceClassNotation == "ICE-1A" || IceClassNotation == "ICE-1A*" ||IceClassNotation == "ICE-1B" ||
                    IceClassNotation == "ICE-1C");
            }
        }

        /// <summary>
        /// Design ice thickness
        /// </summary>
        public double Hice_IceThickness { get; set; }

        /// <summary>
        /// Ice class
        /// </summary>
        public string IceClassNotation { get { return _iceClassNotation; } set { _iceClassNotation = value; } }

        /// <summary>
        /// Easier to use than factor
        /// </summary>
        public string PropellerLocation { get { return _propellerLocation; } set { _propellerLocation = value; } }

        /// <summary>
        /// Easier to use than factor
        /// </summary>
        public string PropellerType { get { return _propellerType; } set { _propellerType = value; } }

        /// <summary>
        /// Easier to use than factor
        /// </summary>
        public string PropellerApplication { get { return _PropellerApplication; } set { _PropellerApplication = value; } }

        /// <summary>
        /// Easier to use than factor
        /// </summary>
        public string PropellerDriver { get { return _propellerDriver; } set { _propellerDriver = value; } }

        /// <summary>
        /// Easier to use than factor
        /// </summary>
        public string PropellerPitchType { get { return _propellerPitchType; } set { _propellerPitchType = value; } }          

        /// <summary>
        /// Total of inertia
        /// </summary>
        public double InertiaTotal { get; set; }

        /// <summary>
        /// Engine side of inertia 
        /// </summary>
        public double InertiaEngineSide { get; set; }
        
        /// <summary>
        /// The ratio of two attributes upon about
        /// </summary>
        public double InertiaRatio
        {
            get
            {
                // Capped at 1 on read. Stored values above 1 read as 1, while negative values pass
                // through unchanged.
                return _inertiaRatio >= 1 ? 1 : _inertiaRatio;
            }
            set { _inertiaRatio = value; }
        }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double MaxPropellerIceTorque { get; set; }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double VibratoryTorque { get; set; }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public bool DirectlyCoupled { get; set; }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double MaxIceTorqueAmplitudeDesign
        {
            get
            {
                // Example: speed ratio 0.5, inertia ratio 0.8 and torque 100 give 1/0.5 * 0.8 *
                // 100 = 160. A zero propeller speed makes SpeedRatio 1, and a non-positive ratio
                // yields 0.
                double tq = this.SpeedRatio > 0 ? 1 / this.SpeedRatio * InertiaRatio * MaxPropellerIceTorque : 0;
                // Only a directly coupled drive adds the vibratory torque on top.
                if (DirectlyCoupled == false)
                    return tq;
                else
                {
                    if (this.SpeedRatio > 0)
                        return tq + this.VibratoryTorque;
                    else
                        return 0;
                }
            }
        }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double IcePeakTorque { get; set; }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double IceMinTorque { get; set; }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double IceReversablePeakTorque { get; set; }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double IceAverageTorque
        {
            get
            {
                // Example: peak 100 and minimum -20 give an average of 40 and, below, an amplitude
                // of 60.
                return (IcePeakTorque + IceMinTorque) / 2;
            }
        }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double MaxIceTorqueAmplitude
        {
            get
            {
                return (IcePeakTorque - IceMinTorque) / 2;
            }

        }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double IceTorqueRange
        {
            get
            {
                // The range uses the lower of the minimum and the reversing peak. Example: peak
                // 100, minimum -20 and reversing -50 give 150.
                double torqueMin = Math.Min(IceMinTorque, IceReversablePeakTorque);
                return IcePeakTorque - torqueMin;
            }
        }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public int NoOfBlades { get; set; }

        /// <summary>
        /// Returns the magnitude only; the signed value stays available in GearRatio.
        /// </summary>
        public double GearRatioAbs { get { return Math.Abs(GearRatio); } }

        public double GearRatio { get; set; }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double Nice_wheel { get; set; }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double Nice_pinion { get; set; }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public int Twin { get { return _twin; } set { _twin = value; if (_twin <= 0) _twin = 1; } }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double Alphai { get; set; }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double AlphaiDefault
        {
            get
            {
                // An unknown or empty pattern gives 0. For Case 1, 5 and 6 blades give 360/5 = 72
                // and 360/6 = 60; 3 or 4 blades and any other count keep 90.
                double v = 0;
                if (IceExcitationPattern == "Case 1")
                {
                    v = 90;
                    switch (this.NoOfBlades)
                    {
                        case 3: case 4: v = 90; break;
                        case 5: v = 72; break;
                        case 6: v = 60; break;
                    }
                }
                if (IceExcitationPattern == "Case 2")
                {
                    // Case 2 does not depend on the blade count.
                    v = 135;
                }
                if (IceExcitationPattern == "Case 3" || IceExcitationPattern == "Case 4")
                {
                    // Cases 3 and 4 use half the Case 1 angle, for example 36 for 5 blades; other
                    // counts keep 45.
                    v = 45;
                    switch (this.NoOfBlades)
                    {
                        case 3: case 4: v = 45; break;
                        case 5: v = 36; break;
                        case 6: v = 30; break;
                    }
                }
                return v;
            }
        }


        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public string IceExcitationPattern { get; set; }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double Cq { get; set; }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double CqDefault
        {
            get
            {
                double v = 0;
                // Cq depends on the case only, not on blades or ice class. An unknown pattern
                // gives 0.
                if (IceExcitationPattern == "Case 1")
                {
                    v = 0.75;
                }
                if (IceExcitationPattern == "Case 2")
                {
                    v = 1;
                }
                if (IceExcitationPattern == "Case 3" || IceExcitationPattern == "Case 4")
                {
                    v = 0.5;
                }
                return v;
            }

        }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double Cq0 { get; set; }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double Cq0Default
        {
            get
            {
                double v = 0;
                // Unlike Alphai, blade counts outside 3 to 6 fall through to 0 here and in the
                // other coefficient tables below.
                if (IceExcitationPattern == "Case 1")
                {
                    switch (this.NoOfBlades)
                    {
                        case 3: v = 0.375; break;
                        case 4: v = 0.450; break;
                        case 5: v = 0.450; break;
                        case 6: v = 0.450; break;
                    }
                }
                if (IceExcitationPattern == "Case 2")
                {
                    switch (this.NoOfBlades)
                    {
                        case 3: v = 0.700; break;
                        case 4: v = 0.9375; break;
                        case 5: v = 1.19; break;
                        case 6: v = 1.435; break;
                    }
                }
                if (IceExcitationPattern == "Case 3")
                {
                    switch (this.NoOfBlades)
                    {
                        case 3: v = 0.25; break;
                        case 4: v = 0.25; break;
                        case 5: v = 0.3; break;
                        case 6: v = 0.3; break;
                    }
                }
                if (IceExcitationPattern == "Case 4")
                {
                    switch (this.NoOfBlades)
                    {
                        case 3: v = 0.2; break;
                        case 4: v = 0.2; break;
                        case 5: v = 0.2; break;
                        case 6: v = 0.2; break;
                    }
                }
                return v;
            }

        }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double Cq1 { get; set; }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double Cq1Default
        {
            get
            {
                double v = 0;
                if (IceExcitationPattern == "Case 1")
                {
                    switch (this.NoOfBlades)
                    {
                        // Polar classes use 0.375 instead of 0.36, but only for 3 and 6 blades.
                        case 3:
                            v = 0.36;
                            if (IsPolarIceClass == true) v = 0.375;
                            break;
                        case 4: v = 0.36; break;
                        case 5: v = 0.36; break;
                        case 6: v = 0.36;
                            if (IsPolarIceClass == true) v = 0.375; break;
                    }
                }
                if (IceExcitationPattern == "Case 2")
                {
                    switch (this.NoOfBlades)
                    {
                        case 3: v = 0.33; break;
                        case 4: v = 0; break;
                        case 5: v = 0.17; break;
                        case 6: v = 0.10; break;
                    }
                }
                if (IceExcitationPattern == "Case 3")
                {
                    switch (this.NoOfBlades)
                    {
                        case 3: v = 0.25; break;
                        case 4: v = 0.25;
                            // Only 4-blade Case 3 differs for polar classes, by 0.001.
                            if (IsPolarIceClass == true) v = 0.251;
                            break;
                        case 5: v = 0.25; break;
                        case 6: v = 0.25; break;
                    }
                }
                if (IceExcitationPattern == "Case 4")
                {
                    switch (this.NoOfBlades)
                    {
                        case 3: v = 0.25; break;
                        case 4: v = 0.25; break;
                        case 5: v = 0.25; break;
                        case 6: v = 0.25; break;
                    }
                }
                return v;
            }
        }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double Cq2 { get; set; }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double Cq2Default
        {
            get
            {
                double v = 0;
                if (IceExcitationPattern == "Case 1")
                {
                    switch (this.NoOfBlades)
                    {
                        case 3: v = 0.0; break;
                        case 4: v = 0.06; break;
                        case 5: v = 0.06; break;
                        case 6: v = 0.05; break;
                    }
                }
                if (IceExcitationPattern == "Case 2")
                {
                    switch (this.NoOfBlades)
                    {
                        case 3: v = 0.05; break;
                        case 4: v = 0.0625; break;
                        case 5: v = 0.02; break;
                        case 6: v = .0; break;
                    }
                }
                if (IceExcitationPattern == "Case 3")
                {
                    switch (this.NoOfBlades)
                    {
                        case 3: v = 0.0; break;
                        case 4: v = 0.0; break;
                        case 5: v = 0.048; break;
                        case 6: v = 0.048; break;
                    }
                }
                if (IceExcitationPattern == "Case 4")
                {
                    switch (this.NoOfBlades)
                    {
                        case 3: v = 0.05; break;
                        case 4: v = 0.05; break;
                        case 5: v = 0.05; break;
                        case 6: v = 0.05; break;
                    }
                }
                return v;
            }
        }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double Alpha1 { get; set; }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double Alpha1Default
        {
            get
            {
                double v = 0;
                if (IceExcitationPattern == "Case 1")
                {
                    // Cases 1 to 3 share -90; only Case 4 uses 0.
                    v = -90;
                }
                if (IceExcitationPattern == "Case 2")
                {
                    v = -90;
                }
                if (IceExcitationPattern == "Case 3")
                {
                    v = -90;
                }
                if (IceExcitationPattern == "Case 4")
                {
                    v = 0;
                }
                return v;
            }
        }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double Alpha2 { get; set; }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public double Alpha2Default
        {
            get
            {
                double v = 0;
                if (IceExcitationPattern == "Case 1")
                {
                    switch (this.NoOfBlades)
                    {
                        case 3: v = 0; break;
                        case 4: v = -90; break;
                        case 5: v = -90; break;
                        case 6: v = -90; break;
                    }
                }
                if (IceExcitationPattern == "Case 2")
                {
                    switch (this.NoOfBlades)
                    {
                        case 3: v = -45; break;
                        case 4: v = -90; break;
                        case 5: v = -90; break;
                        case 6: v = 0; break;
                    }
                }
                if (IceExcitationPattern == "Case 3")
                {
                    switch (this.NoOfBlades)
                    {
                        case 3: v = 0; break;
                        case 4: v = 0; break;
                        case 5: v = -90; break;
                        case 6: v = -90; break;
                    }
                }
                if (IceExcitationPattern == "Case 4")
                {
                    switch (this.NoOfBlades)
                    {
                        case 3: v = -90; break;
                        case 4: v = -90; break;
                        case 5: v = -90; break;
                        case 6: v = -90; break;
                    }
                }
                return v;
            }
        }


        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        public int E0Default
        {
            get
            {
                // Only Case 3 uses 2; every other pattern, including an unknown one, uses 1.
                int v = 1;
                if (IceExcitationPattern == "Case 3")
                {
                    v = 2;
                }
                return v;
            }
        }
        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        [XmlIgnore]
        public List<double[]> IceExcitationHarmonicSinPart { get { return _iceExcitationHarmonicSinPart; } set { _iceExcitationHarmonicSinPart = value; } }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        [XmlIgnore]
        public List<double[]> IceExcitationHarmonicCosPart { get { return _iceExcitationHarmonicCosPart; } set { _iceExcitationHarmonicCosPart = value; } }

        /// <summary>
        /// For API of ice-torque calculation
        /// </summary>
        [XmlIgnore]
        public List<double> MaxPropellerIceTorqueList { get { return _maxPropellerIceTorqueList; } set { _maxPropellerIceTorqueList = value; } }
    }
}
