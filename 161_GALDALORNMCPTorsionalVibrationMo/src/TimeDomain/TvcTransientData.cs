/*
 * Sets up and drives a time-domain torsional simulation of a shaft line hit by propeller ice
 * loads, with diesel engines, electric motors, gas and steam turbines and generators as torque
 * sources or loads. InitialMatrixAndTimeStep and Initialize both read TvcDataModel.Current: the
 * first builds the mass, stiffness and damping matrices and picks a time step, and the second
 * gathers the machines, builds the ice and engine excitations, and resets the per-run dictionaries
 * and impact flags. Displacement0, Velocity0 and Acceleration0 give the state at t = 0.
 * ExternalForce is then called once per step; each call moves the impact and governor state and
 * appends torque samples to the public history lists. The speed-range and phase-angle properties
 * list how many runs a sweep needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using MathNet.Numerics.LinearAlgebra;
using XmlIgnoreAttribute = System.Xml.Serialization.XmlIgnoreAttribute;

namespace GALDALOR.NMCP.TorsionalVibration.Model.TimeDomain
{
    /// <summary>
    /// Members marked XmlIgnore hold model-derived or run-time state. The plain public read/write
    /// settings are what XML serialization carries. The setters that validate skip their checks
    /// while TvcDataModelHelper.IsSerializing is set, so a saved file can be read back in any
    /// member order.
    /// </summary>
    [Serializable]
    public class TvcTransientData
    {
        #region tvc diesel

        #region fields
        /// <summary>
        /// Converts rad/s into rpm. The value is 60 / (2π), so 10 rad/s gives about 95.49 rpm.
        /// </summary>
        private const double ToRpm = 9.549296585513721;
        /// <summary>
        /// Converts rpm into rad/s. It is the inverse of ToRpm, π / 30, so 600 rpm gives about
        /// 62.83 rad/s.
        /// </summary>
        private const double ToRadPerSecond = 0.10471975511965977;
        /// <summary>
        /// Used only by GetDampingCoefficient, as the MCR-speed threshold in rpm below which the
        /// coefficient is returned as 0 and the division is skipped.
        /// </summary>
        private const double Epsilon = 0.01;
        /// <summary>
        /// Created by Initialize only when a propeller exists. IceLoadNumber, TimeStepLimit,
        /// IceExcitationList and ExternalForce all go through it, so they need Initialize to have
        /// run first.
        /// </summary>
        private IceExcitationTimeDomain _iceExcitation;
        /// <summary>
        /// Rpm ratio of each inertia, indexed by Node - 1 and filled by
        /// SetInertiaListStiffnessList. It turns element speeds into reference-shaft speeds and
        /// scales cylinder torques and damping into referred values.
        /// </summary>
        private double[] _inertiaRpmRatioList;
        /// <summary>
        /// Filter time constant in seconds for each node, indexed by Node - 1. A node that matches
        /// none of the branches in SetInertiaListStiffnessList keeps 0.
        /// </summary>
        [XmlIgnore]public double[] FilterConstants;
        /// <summary>
        /// Keyed by element Index for motors and turbines. Each value is the reciprocal of the
        /// element's DigitalControlConstant in seconds, so it is a rate in 1/s for the exponential
        /// governor ramps; a constant of 0.5 s is stored as 2.
        /// </summary>
        [XmlIgnore]public Dictionary<int, double> ControlConstant;
        private List<Inertia> _inertiaList = new List<Inertia>();
        /// <summary>
        /// Rpm ratio of each stiffness, indexed by stiffness Node - 1. The relative-damping terms
        /// read it.
        /// </summary>
        private double[] _stiffnessRpmRationList;
        [XmlIgnore]public List<Stiffness> StiffnessList = new List<Stiffness>();
        /// <summary>
        /// Keyed by diesel engine Index. DieselEngineForce appends one engine-total value in kN·m
        /// to each list per ExternalForce call.
        /// </summary>
        [XmlIgnore]public Dictionary<int, List<double>> GasForces = new Dictionary<int, List<double>>();
        [XmlIgnore]public Dictionary<int, List<double>> MassForces = new Dictionary<int, List<double>>();
        /// <summary>
        /// The outer key is the engine Index and the inner key is the cylinder Index. The inner
        /// lists are created lazily the first time DieselEngineForce meets each cylinder, then get
        /// one kN·m value per call.
        /// </summary>
        [XmlIgnore]public Dictionary<int, Dictionary<int, List<double>>> GasForceCyl = new Dictionary<int, Dictionary<int, List<double>>>();
        [XmlIgnore]public Dictionary<int, Dictionary<int, List<double>>> MassForceCyl = new Dictionary<int, Dictionary<int, List<double>>>();
        /// <summary>
        /// Per diesel engine: the torque from actual power at MCR speed (see GetActualTorque), and
        /// the engine's NominalTorqueMCR. GetEngineOverLoadTorque uses both in kN·m.
        /// </summary>
        private Dictionary<int, MomentOfForce> _engineActualTorque;
        private Dictionary<int, MomentOfForce> _engineMcrTorque;
        /// <summary>
        /// Per motor and turbine: the torque from actual power at MCR speed, and the MCR torque
        /// PowerMCR / ω_MCR. Both are in N·m, and both feed the governor torque formulas.
        /// </summary>
        private Dictionary<int, MomentOfForce> _actualTorque;
        private Dictionary<int, MomentOfForce> _mcrTorque;
        /// <summary>
        /// Free-water running speed seen at each diesel engine, and at each motor or turbine. Each
        /// is FreeWaterRunningRpm times the element's rpm ratio divided by the propeller's rpm
        /// ratio.
        /// </summary>
        private Dictionary<int, double> _refEngineFreeWaterRunningSpeed;
        private Dictionary<int, double> _refFreeWaterRunningSpeed;
        /// <summary>
        /// Highest natural frequency in rad/s. CalculateTimeStep sets it.
        /// </summary>
        private double _maxFrequency;
        /// <summary>
        /// Governor timers keyed by machine Index. They hold the seconds since the governor
        /// switched on or off, plus the torque in N·m latched at that switch. Only ExternalForce
        /// changes them after Initialize zeroes them.
        /// </summary>
        private Dictionary<int, double> _governorActiveTime;
        private Dictionary<int, double> _governorDeactiveTime;
        private Dictionary<int, double> _torqueAtActiveTime;
        private Dictionary<int, double> _torqueAtDeactivePoint;
        /// <summary>
        /// One torque value in kN·m per ExternalForce call for each machine. When the governor
        /// changes state, the last entry is read back (times 1000) as the latched starting torque.
        /// </summary>
        [XmlIgnore]public Dictionary<int, List<double>> MotorTorques = new Dictionary<int, List<double>>();
        [XmlIgnore]public Dictionary<int, List<double>> GasTurbineTorques = new Dictionary<int, List<double>>();
        [XmlIgnore]public Dictionary<int, List<double>> SteamTurbineTorques = new Dictionary<int, List<double>>();
        /// <summary>
        /// Filled in Initialize from the ice excitation's CalculateIceTorquesWithAngle. That call
        /// also returns TotalAngles as its out argument.
        /// </summary>
        [XmlIgnore]
        public List<Double> IceTorquesWithAngle = new List<double>();
        [XmlIgnore]public List<Double> TotalAngles = new List<double>();
        
        #endregion
        /// <summary>
        /// Rpm ratio keyed by element Index for motors, turbines, the propeller and generators. All
        /// of them share one key space, so Dictionary.Add in Initialize throws if two of these
        /// elements have the same Index.
        /// </summary>
        private Dictionary<int, double> RpmRatio { get; set; }
        /// <summary>
        /// The model's speed-signal reference mass. Its filtered speed in rpm drives the governor
        /// decisions and the ice-load and engine rpm inputs in ExternalForce.
        /// </summary>
        private Inertia _refSpeedSignalMass;
        private Dictionary<int, double> DieselEngineRpmRatio { get; set; }
        public string DampingMethod { get; set; }
        /// <summary>
        /// Factor on the mean speed when DampingMethod is "Dominating order" (see
        /// CalculateEquivalentPulsation).
        /// </summary>
        public double DominatingOrder { get; set; }
        private int _criticalModeNumber = 1;
        public int CriticalModeNumber
        {
            get { return _criticalModeNumber; }
            set { _criticalModeNumber = value; }
        }
        /// <summary>
        /// Natural frequency in rpm of mode CriticalModeNumber, taken from VibrationModes. It is 0
        /// when the modes are empty or the number is missing.
        /// </summary>
        [XmlIgnore]
        public double CriticalModeFrequency
        {
            get { return VibrationModes.Count > 0 && VibrationModes.ContainsKey(CriticalModeNumber) ? VibrationModes[CriticalModeNumber] : 0; }
        }
        /// <summary>
        /// Propeller running speed in rpm. The InitialMatrixAndTimeStep methods fill it from the
        /// propeller MCR speed, or from TransientUtility, when it is 0 or below.
        /// </summary>
        public double FreeWaterRunningRpm { get; set; }
        /// <summary>
        /// Mass damping is applied in ExternalForce only when this and ConsiderMassDamping are both
        /// true.
        /// </summary>
        public bool ToFilterSpeed { get; set; }
        public bool ConsiderMassDamping { get; set; }
        public bool ConsiderPropellerDamping { get; set; }
        /// <summary>
        /// InitialMatrixAndTimeStep sets this to true when the model has no diesel engines or the
        /// first one has NumberOfStrokes "4". While it is true, DieselEngineForce keeps the
        /// per-cylinder and engine-total histories at zero.
        /// </summary>
        public bool NeglectEngineExcitation { get; set; }
        [XmlIgnore] public Inertia DieselEngineReference { get; set; }
        [XmlIgnore] public Dictionary<int, List<double>> MassForceResults { get; set; }
        [XmlIgnore] public Dictionary<int, List<double>> GasForceResults { get; set; }
        [XmlIgnore] public Dictionary<int, string> TorqueCurveMethod { get; set; }
        /// <summary>
        /// Rpm ratio of RefCylinder, or of the propeller when there is no RefCylinder. It turns
        /// reference-mass rpm into the equivalent rpm used for the ice and engine phase, and
        /// propeller revolutions into crank angle in AngleBeforeIceImpact.
        /// </summary>
        private double _refPhaseAngleMassRpmRatio;

        [XmlIgnore]
        public List<DieselEngineExcitation> EngineExcitations { get; set; }

        /// <summary>The load case's time domain simulation is a generator short circuit.</summary>
        public bool IsShortCircuitSimulation { get; set; }

        /// <summary>The load case's transient torque is the propeller's ice class excitation.</summary>
        public bool IsIceClassCalculation { get; set; } = true;

        /// <summary>The ice class calculation runs in the time domain.</summary>
        public bool IsIceClassTimeDomainCalculation { get; set; } = true;

        /// <summary>Revolutions run before the short circuit starts.</summary>
        public int RevBeforeShortCircuit { get; set; }

        /// <summary>Phase angle at which the short circuit starts, in degrees.</summary>
        public double PhaseAngleShortCircuit { get; set; }

        /// <summary>
        /// Backing value in degrees. While not deserializing, the setter caps it at _cyclicAngle.
        /// </summary>
        private double _iceImpactingPhaseAngle;
        /// <summary>
        /// A value above one cycle is capped rather than wrapped. With a four-stroke first engine,
        /// 800 becomes 720; otherwise, 400 becomes 360.
        /// </summary>
        public double IceImpactingPhaseAngle
        {
            get { return _iceImpactingPhaseAngle; }
            set
            {
                _iceImpactingPhaseAngle = value;
                if (!TvcDataModelHelper.IsSerializing && _iceImpactingPhaseAngle > _cyclicAngle)
                {
                    _iceImpactingPhaseAngle = _cyclicAngle;
                }
            }
        }

        /// <summary>
        /// Worked out again on each read from TvcDataModel.Current. It is 720 when the first diesel
        /// engine has NumberOfStrokes "4", and 360 otherwise, including when no model is current.
        /// </summary>
        private double _cyclicAngle
        {
            get
            {
                double cyclicAngle = 360d;
                DieselEngine dieselEngine = null;
                if (TvcDataModel.Current != null)
                {
                    dieselEngine = TvcDataModel.Current.Data.Elements.OfType<DieselEngine>().FirstOrDefault();
                }
                if (dieselEngine != null && dieselEngine.NumberOfStrokes == "4")
                {
                    return 720d;
                }
                return cyclicAngle;
            }
        } 
        /// <summary>
        /// IsFindWorstExciAngle sweeps the ice phase angle over one cycle.
        /// IsRunSimulationForSpeedRange sweeps propeller speed. IsConsiderBarredSpeedRange skips
        /// the barred band in that speed sweep.
        /// </summary>
        public bool IsFindWorstExciAngle { get; set; }
        public bool IsRunSimulationForSpeedRange { get; set; }
        public bool IsConsiderBarredSpeedRange { get; set; }

        public string NumericMethod { get; set; }
        /// <summary>
        /// Passed to the ice excitation as IsTmaxVariable in Initialize.
        /// </summary>
        public bool IsQmaxVariable { get; set; }

        /// <summary>
        /// Step in degrees for the phase-angle sweep in PhaseAngles.
        /// </summary>
        public double PhaseAngleStep { get; set; }

        /// <summary>
        /// The machine lists stay null until Initialize assigns them. SetInertiaListStiffnessList
        /// checks these lists for null to decide which filter constant a node gets.
        /// </summary>
        [XmlIgnore]
        public List<ElectricMotor> Motors { get; private set; }

        [XmlIgnore]
        public List<SteamTurbine> SteamTurbines { get; private set; }

        [XmlIgnore]
        public List<GasTurbine> GasTurbines { get; private set; }

        [XmlIgnore]
        public List<DieselEngine> DieselEngines { get; private set; }

        [XmlIgnore]
        public List<Generator> Generators { get; private set; }

        /// <summary>
        /// Picks the engine that has a reference-mass cylinder, or else the engine with the lowest
        /// Index. It returns that engine's first cylinder whose bank A firing angle is within 1e-6
        /// of zero, and null when there are no diesels or no such cylinder. It reads DieselEngines,
        /// so it needs Initialize to have assigned that list.
        /// </summary>
        private Cylinder RefCylinder
        {
            get
            {
                bool isContainsDirectCoupledMass = false;
                if (DieselEngines.Count > 0)
                {
                    DieselEngine refEngine = null;
                    foreach (var dieselEngine in DieselEngines)
                    {
                        if (IsReferenceDieselEngine(dieselEngine))
                        {
                            isContainsDirectCoupledMass = true;
                            refEngine = dieselEngine;
                            break;
                        }
                    }
                    if (!isContainsDirectCoupledMass)
                    {
                        refEngine = DieselEngines.OrderBy(s => s.Index).First();
                    }
                    foreach (var cyl in refEngine.ListCylinder())
                    {
                        if (Math.Abs(cyl.FiringAngleBankA.Amount) < 1e-06)
                        {
                            return cyl;
                        }
                    }
                }
                return null;
            }
        }

        private double _propellerRpmStep;
        /// <summary>
        /// Must be greater than 0, but this is checked only when the speed sweep is on and the
        /// object is not being deserialized.
        /// </summary>
        public double PropellerRpmStep
        {
            get
            {
                return _propellerRpmStep;
            }
            set
            {
                _propellerRpmStep = value;
                if (!TvcDataModelHelper.IsSerializing && IsRunSimulationForSpeedRange)
                {
                    if (_propellerRpmStep <= 0)
                    {
                        throw new NmcpException("The propeller speed step should be greater than 0.");
                    }
                }
            }
        }

        private double _minPropellerRpm;
        /// <summary>
        /// The check compares against the current MaxPropellerRpm, and MaxPropellerRpm itself
        /// checks nothing. So when the sweep is on, set MaxPropellerRpm before MinPropellerRpm.
        /// </summary>
        public double MinPropellerRpm
        {
            get
            {
                return _minPropellerRpm;
            }
            set
            {
                _minPropellerRpm = value;
                if (!TvcDataModelHelper.IsSerializing && IsRunSimulationForSpeedRange)
                {
                    if (_minPropellerRpm > MaxPropellerRpm)
                    {
                        throw new NmcpException("Max propeller rpm speed should be greater than min propeller rpm speed.");
                    }
                }
            }
        }

        private double _maxPropellerRpm;
        public double MaxPropellerRpm
        {
            get { return _maxPropellerRpm; }
            set
            {
                _maxPropellerRpm = value;             
            }
        }

        private double _lowerBoundaryRpm;
        /// <summary>
        /// Checked only when both the sweep and the barred range are on. It must not exceed
        /// UpperBoundaryRpm or fall below MinPropellerRpm, so set those two first.
        /// </summary>
        public double LowerBoundaryRpm
        {
            get
            {
                return _lowerBoundaryRpm;
            }
            set
            {
                _lowerBoundaryRpm = value;
                if (!TvcDataModelHelper.IsSerializing && IsRunSimulationForSpeedRange)
                {
                    if (IsConsiderBarredSpeedRange && _lowerBoundaryRpm > UpperBoundaryRpm)
                    {
                        throw new NmcpException("Max barred rpm speed should be greater than min barred rpm speed.");
                    }
                    if (IsConsiderBarredSpeedRange && _lowerBoundaryRpm < MinPropellerRpm)
                    {
                        throw new NmcpException("Barred speed range is out of propeller rpm range.");
                    }
                }
            }
        }

        private double _upperBoundaryRpm;
        /// <summary>
        /// With the sweep and the barred range on, the upper boundary must not exceed
        /// MaxPropellerRpm.
        /// </summary>
        public double UpperBoundaryRpm
        {
            get { return _upperBoundaryRpm; }
            set
            {
                _upperBoundaryRpm = value;
                if (!TvcDataModelHelper.IsSerializing && IsRunSimulationForSpeedRange)
                {
                    if (IsConsiderBarredSpeedRange && _upperBoundaryRpm > MaxPropellerRpm)
                    {
                        throw new NmcpException("Barred speed range is out of propeller rpm range.");
                    }
                }
            }
        }

        /// <summary>
        /// With a positive step and the worst-angle search on, this lists floor(cycle / step)
        /// angles starting at 0. A step of 5 on a 360° cycle gives 72 angles, 0 to 355; a step of 5
        /// on a 720° cycle gives 144. With a positive step but no search, the list holds only
        /// IceImpactingPhaseAngle. With no step, a speed sweep still gets that single angle, and
        /// otherwise the result is null.
        /// </summary>
        [XmlIgnore]
        public List<double> PhaseAngles
        {
            get
            {
                if (PhaseAngleStep > 0)
                {
                    var list = new List<double>();
                    if (IsFindWorstExciAngle)
                    {
                        double phaseAngle = 0;
                        int phaseAngleLoopTimes = (int)(_cyclicAngle / PhaseAngleStep);
                        for (int i = 0; i < phaseAngleLoopTimes; i++)
                        {
                            list.Add(phaseAngle);
                            phaseAngle += PhaseAngleStep;
                        }
                    }
                    else
                    {
                        list.Add(IceImpactingPhaseAngle);
                    }
                    return list;
                }
                if (PhaseAngleStep <= 0 && IsRunSimulationForSpeedRange)
                {
                    return new List<double>() { IceImpactingPhaseAngle };
                }
                return null;
            }
        }

        /// <summary>
        /// The sweep runs from min to max in PropellerRpmStep increments and jumps past the barred
        /// band. It then adds the points one rpm either side of the band, skipping any already
        /// present by exact equality, and sorts the list. Example: min 100, max 140, step 10 and
        /// band 115–125 first give 100, 110, 135, because 120 falls in the band and jumps to 135.
        /// Adding 114 and 126 and sorting gives 100, 110, 114, 126, 135.
        /// </summary>
        [XmlIgnore]
        public List<double> PropellerRpmSteps
        {
            get
            {
                if (PropellerRpmStep > 0)
                {
                    var list = new List<double>();
                    if (IsRunSimulationForSpeedRange)
                    {
                        double speed = MinPropellerRpm;
                        while (speed <= MaxPropellerRpm)
                        {
                            if (IsConsiderBarredSpeedRange && speed >= LowerBoundaryRpm && speed <= UpperBoundaryRpm)
                            {
                                speed = UpperBoundaryRpm + PropellerRpmStep;
                                continue;
                            }
                            list.Add(speed);
                            speed += PropellerRpmStep;
                        }
                        if (IsConsiderBarredSpeedRange)
                        {
                            if (!list.Contains(LowerBoundaryRpm - 1.0))
                            {
                                list.Add(LowerBoundaryRpm - 1.0);
                            }
                            if (!list.Contains(UpperBoundaryRpm + 1.0))
                            {
                                list.Add(UpperBoundaryRpm + 1.0);
                            }
                        }
                        list.Sort();
                    }
                    else
                    {
                        list.Add(FreeWaterRunningRpm);
                    }
                    return list;
                }
                if (PropellerRpmStep <= 0 && IsFindWorstExciAngle)
                {
                    return new List<double>() { FreeWaterRunningRpm };
                }
                return null;
            }
        }

        /// <summary>
        /// Number of transient runs the chosen sweeps need. For example, 72 phase angles with 5
        /// speeds gives 360 runs, and the count is 1 when no sweep applies.
        /// </summary>
        [XmlIgnore]
        public int TransientCalculationTimes
        {
            get
            {
                if (IsFindWorstExciAngle && PhaseAngles != null && !IsRunSimulationForSpeedRange)
                {
                    return PhaseAngles.Count;
                }
                if (IsRunSimulationForSpeedRange && PropellerRpmSteps != null && !IsFindWorstExciAngle)
                {
                    return PropellerRpmSteps.Count;
                }
                if (IsRunSimulationForSpeedRange && IsFindWorstExciAngle && PropellerRpmSteps != null && PhaseAngles != null)
                {
                    return PhaseAngles.Count * PropellerRpmSteps.Count;
                }
                return 1;
            }
        }
        private int _revBeforeIceImpact;
        /// <summary>
        /// Must not exceed TotalPropellerRevolutions outside deserialization. This is why the
        /// constructor sets the total before this value.
        /// </summary>
        public int RevBeforeIceImpact
        {
            get { return _revBeforeIceImpact; }
            set
            {
                _revBeforeIceImpact = value;
                if (!TvcDataModelHelper.IsSerializing)
                {
                    if (_revBeforeIceImpact > TotalPropellerRevolutions)
                    {
                        throw new NmcpException("Total propeller revolutions should be greater than revolutions before ice impact.");
                    }
                }
            }
        }

        private int _totalPropellerRevolutions;
        public int TotalPropellerRevolutions
        {
            get { return _totalPropellerRevolutions; }
            set { _totalPropellerRevolutions = value; }
        }

        /// <summary>
        /// Crank angle run before the ice impact, rounded up to a whole cycle. It is 360 ×
        /// RevBeforeIceImpact × reference ratio / propeller ratio. Example: 15 revolutions, ratio
        /// 1, propeller ratio 0.4 and a 720° cycle give 13500°, which is not a whole cycle, so it
        /// becomes (18 + 1) × 720 = 13680°. The result is 0 until Initialize has filled RpmRatio.
        /// </summary>
        public double AngleBeforeIceImpact
        {
            get
            {
                if (RpmRatio == null || Propeller == null)
                {
                    return 0;
                }
                double ang = 360 * RevBeforeIceImpact * _refPhaseAngleMassRpmRatio / RpmRatio[Propeller.Index];
                if (ang % _cyclicAngle > 0)
                {
                    return ((int)(ang / _cyclicAngle) + 1) * _cyclicAngle;
                }
                return ang;
            }
        }

        /// <summary>
        /// Mode number, starting at 1, maps to natural frequency in rpm, with the modes in
        /// ascending frequency. CalculateTimeStep reads the last key as the highest mode.
        /// </summary>
        [XmlIgnore]
        public Dictionary<int, double> VibrationModes = new Dictionary<int, double>();

        /// <summary>
        /// Number of inertias in the model. Node numbers are used as 1-based indices into matrices
        /// of this size.
        /// </summary>
        [XmlIgnore]
        public int MassAmount { get; set; }

        [XmlIgnore]
        public int StiffnessAmount { get; set; }

        [XmlIgnore]
        public Matrix MassMatrix { get; set; }

        [XmlIgnore]
        public Matrix StiffnessMatrix { get; set; }

        [XmlIgnore]
        public Matrix ShaftDampingMatrix { get; set; }

        [XmlIgnore]
        public Dictionary<int, double> SpeedKnucklePoint { get; set; }

        #region recreate
        /// <summary>
        /// The propeller's bollard-condition speed divided by the rpm ratio at the propeller's
        /// node, which gives the matching reference-shaft speed. The two free-water and MCR
        /// properties below work out the same way.
        /// </summary>
        public double RefBollardCondSpeed
        {
            get
            {
                if (Propeller != null) 
                    return Propeller.SpeedBollardCondition.ConvertTo(RotationalSpeed.rpm) / _inertiaRpmRatioList[Propeller.Node - 1];
                return 0;
            }
        }

        private double RefFreeWaterRunningSpeed
        {
            get
            {
                if (Propeller != null)
                    return FreeWaterRunningRpm / _inertiaRpmRatioList[Propeller.Node - 1];
                return 0;
            }
        }

        private double RefMcrSpeed
        {
            get
            {
                if (Propeller != null)
                    return Propeller.SpeedMCR.ConvertTo(RotationalSpeed.rpm) / _inertiaRpmRatioList[Propeller.Node - 1];
                return 0;
            }
        }

        [XmlIgnore]
        public Propeller Propeller { get; private set; }

        /// <summary>
        /// Seconds per revolution at FreeWaterRunningRpm; 120 rpm gives 0.5 s.
        /// </summary>
        [XmlIgnore]
        public double BladePeriod
        {
            get { return 60/FreeWaterRunningRpm; }
        }

        /// <summary>
        /// Nq times the blade count, truncated to an integer.
        /// </summary>
        [XmlIgnore]
        public int IceLoadNumber
        {
            get { return (int) (_iceExcitation.Nq * Propeller.BladeNumber); }
        }

        [XmlIgnore]
        public int TimeStepLimit
        {
            get { return _iceExcitation.TimeStepLimit; }
            set
            {
                _iceExcitation.TimeStepLimit = value;
            }
        }


        /// <summary>
        /// Integration step in seconds. CalculateTimeStep sets it, and it is 0 when no modes were
        /// found.
        /// </summary>
        public double TimeStep { get; set; }


        [XmlIgnore]
        public List<double> IceExcitationList
        {
            get { return _iceExcitation.IceImpactList; }
        }

        /// <summary>
        /// Coefficient k of a quadratic speed law, so that torque = k·n² gives the actual torque at
        /// MCR speed. Example: 100 000 N·m at 100 rpm gives k = 10 N·m/rpm². The result is 0 when
        /// the MCR speed is below Epsilon.
        /// </summary>
        private double GetDampingCoefficient(IPowered powered)
        {
            double rpmMcr = powered.SpeedMCR.ConvertTo(RotationalSpeed.rpm);
            double torqueActive =
                GetActualTorque(powered).ConvertTo(MomentOfForce.NewtonMeter);
            if (Math.Abs(rpmMcr - 0) >= Epsilon) return torqueActive / (rpmMcr * rpmMcr);
            return 0;
        }

        /// <summary>
        /// Holds entries only for the propeller and the generators, keyed by Index.
        /// GetDampingTorque reads it.
        /// </summary>
        [XmlIgnore]
        private Dictionary<int, double> DampingCoefficientFactors { get; set; }
        #endregion

        #endregion

        #region ctor

        /// <summary>
        /// Sets the defaults only. The matrices are not built here, and TotalPropellerRevolutions
        /// must be assigned before RevBeforeIceImpact because that setter checks against it.
        /// </summary>
        public TvcTransientData()
        {
            NumericMethod = "Newmark";
            DampingMethod = "Critical mode";
            ToFilterSpeed = true;
            TotalPropellerRevolutions = 30;
            RevBeforeIceImpact = 15;
            PhaseAngleStep = 5;
            IsQmaxVariable = true;
            DominatingOrder = 1;
            _isBeforeImpact = true;
            _hasImpactHappened = false;
            _afterIceImpactTgDeactivated = false;
            IceTorquesWithAngle = new List<double>();
            TotalAngles = new List<double>();
        }
        #endregion

        #region intial matrix and time steps

        /// <summary>
        /// should be manmully called after deserialize, remove calling in constructor to avoid 0 mass error
        /// </summary>
        public void InitialMatrixAndTimeStep()
        {
            // Does nothing unless a model is current and has inertias. GenerateMatrix runs before
            // CalculateTimeStep because the time step is derived from the VibrationModes it fills.
            if (TvcDataModel.Current != null && TvcDataModel.Current.GetElements<Inertia>().Count > 0)
            {
                GenerateMatrix();
                CalculateTimeStep();
                if (FreeWaterRunningRpm <= 0)
                {
                    if (TvcDataModel.Current.Data.Propeller != null)
                        FreeWaterRunningRpm = TvcDataModel.Current.Data.Propeller.SpeedMCR.ConvertTo(RotationalSpeed.rpm);
                }
                // Engine excitation is switched off for a model with no diesel engines or with a
                // first engine having NumberOfStrokes "4"; it is never switched back on here.
                var dws = TvcDataModel.Current.Data.Diesels;
                if (dws.Count == 0)
                {
                    NeglectEngineExcitation = true;
                }
                if (dws.Count > 0)
                {
                    DieselEngine dw = dws[0];
                    if (dw != null && dw.NumberOfStrokes == "4")
                    {
                        NeglectEngineExcitation = true;
                    }
                }
            }
        }

        /// <summary>
        /// As InitialMatrixAndTimeStep; the initial running speed is the propeller's for an ice class
        /// calculation and the generator's otherwise.
        /// </summary>
        public void InitialMatrixAndTimeStep(bool isIceClassCalculation)
        {
            // Fills a default running speed before the matrices are built, choosing the
            // propeller's speed for ice class runs and the generator's otherwise.
            if (FreeWaterRunningRpm <= 0 && TvcDataModel.Current != null)
            {
                FreeWaterRunningRpm = TransientUtility.GetDefaultInitialRunningSpeed(TvcDataModel.Current, isIceClassCalculation);
            }
            InitialMatrixAndTimeStep();
        }

        /// <summary>
        /// SetNode is called first so that the Node-indexed lists, arrays and matrices built next
        /// line up with the model's nodes. The modes come last because they need both matrices.
        /// </summary>
        public void GenerateMassAndStiffnessMatrix()
        {
            if (TvcDataModel.Current != null && TvcDataModel.Current.GetElements<Inertia>().Count > 0)
            {
                //set  MassMatrix and StiffnessMatrix
                TvcDataModelHelper.SetNode(TvcDataModel.Current);
                SetInertiaListStiffnessList();
                GenerateMassMatrix();
                GenerateStiffnessMatrix();
                CalculateVibrationModes();
            }
        }

        /// <summary>
        /// The eigenvalues of K·M⁻¹ are the squared angular frequencies (rad/s)². The smallest is
        /// dropped as the rigid-body mode, and the rest are sorted, rooted and converted to rpm.
        /// Example: an eigenvalue of 10 000 gives 100 rad/s, or about 954.9 rpm. Any exception is
        /// swallowed, which leaves only the modes added before the failure.
        /// </summary>
        private void CalculateVibrationModes()
        {
            try
            {
                VibrationModes.Clear();
                var frequencysqrt = (StiffnessMatrix * MassMatrix.Inverse()).EigenvalueDecomposition.RealEigenvalues.ToList();
                frequencysqrt.Remove(frequencysqrt.Min());
                frequencysqrt.Sort();
                for (int i = 0; i < frequencysqrt.Count; i++)
                {
                    VibrationModes.Add(i + 1, (Math.Sqrt(Math.Abs(frequencysqrt[i])) * ToRpm));
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Reads the highest mode, takes a twentieth of its period, then clamps the result.
        /// Example: 6000 rpm is 100 Hz, which gives 0.0005 s, and that lies between 1e-5 and 1e-3
        /// so it is raised to 0.001 s. 300 rpm gives 0.01 s, which is kept. An empty mode table
        /// throws on the lookup, and TimeStep becomes 0.
        /// </summary>
        private void CalculateTimeStep()
        {
            try
            {
                _maxFrequency = VibrationModes[VibrationModes.Count]*ToRadPerSecond;
                var f = _maxFrequency / (2*Math.PI);
                TimeStep = 0.05 * (1 / f);
                if (TimeStep < 0.001 && TimeStep > 0.00001)
                {
                    TimeStep = 0.001;
                }
                else if (TimeStep < 0.00001)
                {
                    TimeStep = 0.0005;
                }
            }
            catch
            {
                TimeStep = 0;
            }
        }

        #endregion      

        #region Integral method
        
        /// <summary>
        /// Depth-first walk over the model's adjacency matrix from the inertia that
        /// FindFirstInertia returns. Each node reached for the first time gets its static
        /// deflection from the node it was reached from. The start node stays at 0, and so does any
        /// node the walk never reaches.
        /// </summary>
        public Matrix Displacement0()
        {
            var adjMatrix = TvcDataModelHelper.GetAdjNode(TvcDataModel.Current);
            //t=0, x0
            var displacement0 = new Matrix(MassAmount, 1, 0);
            var rot = TvcDataModelHelper.FindFirstInertia(TvcDataModel.Current, _inertiaList.Select(inertia => (Element) inertia).ToList());
            var originalNodeIndex = rot.Node;

            // The stack and the visited marks use 1-based node numbers, so both arrays have
            // MassAmount + 1 slots and slot 0 is unused.
            int[] stack = new int[MassAmount + 1];
            int stackTip = 1;
            int[] isPushed = new int[MassAmount + 1];
            isPushed[originalNodeIndex] = 1;
            stack[stackTip] = originalNodeIndex;
            // Each pass pushes at most one unvisited neighbour of the node on top of the stack.
            // When the top node has none left, it is popped.
            while (stackTip != 0)
            {
                bool isFindAdj = false;
                originalNodeIndex = stack[stackTip];
                for (int os = 1; os < MassAmount + 1; os++)
                {
                    if (adjMatrix[originalNodeIndex, os] == 1 && isPushed[os] == 0)
                    {
                        stackTip += 1;
                        stack[stackTip] = os;
                        isPushed[os] = os;
                        isFindAdj = true;
                        CalculateAbsDeflection0(displacement0, originalNodeIndex, os);
                        break;
                    }
                }
                if (!isFindAdj)
                {
                    stackTip--;
                }
            }
            return displacement0;
        }

        /// <summary>
        /// Every inertia starts at the same reference-shaft speed in rad/s. The matrices work in
        /// referred coordinates, so a uniform referred speed means no twist rate at t = 0.
        /// </summary>
        public Matrix Velocity0()
        {
            var velocity0 = new Matrix(MassAmount, 1, 0);
            double referenceInertiaFreeWaterRunningSpeed = RefFreeWaterRunningSpeed* ToRadPerSecond;
            foreach (var inertia in _inertiaList)
            {
                velocity0[inertia.Node - 1, 0] = referenceInertiaFreeWaterRunningSpeed;
            }
            return velocity0;
        }

        /// <summary>
        /// Solves M·a = F(0) − K·x0 − C·v0 for the starting accelerations. The ExternalForce call
        /// here has its usual side effects: it appends first entries to the torque histories and
        /// can move the impact flags.
        /// </summary>
        public Matrix Acceleration0()
        {
            var velocities = new double[MassAmount];
            var filteredVelocities = new double[MassAmount];
            for (int i = 0; i < MassAmount; i++)
            {
                velocities[i] = Velocity0()[i, 0];
                filteredVelocities[i] = Velocity0()[i, 0];
            }
            var extForce = ExternalForce(0, 0, filteredVelocities, filteredVelocities, Propeller, Motors, DieselEngines, Generators, GasTurbines, SteamTurbines) -
                StiffnessMatrix * Displacement0() - ShaftDampingMatrix * Velocity0();
            return MassMatrix.Solve(extForce);
        }
        /// <summary>
        /// Impact state for one run, reset by Initialize. The first flag stays true until the first
        /// positive ice load. The second becomes true at that load. The third latches once the ice
        /// load is back to zero after an impact while the reference mass runs above its free-water
        /// speed.
        /// </summary>
        private bool _isBeforeImpact;
        private bool _hasImpactHappened;
        private bool _afterIceImpactTgDeactivated;
        
        /// <summary>
        /// Builds the column of referred torques in N·m, one entry per node. Damping and loads
        /// enter with a negative sign, and machine and engine torques are added. The propeller,
        /// generators, motors and turbines have their node entries assigned with =, which replaces
        /// any mass-damping value set earlier at those nodes; diesel cylinder torques are added on
        /// top.
        /// </summary>
        public Matrix ExternalForce(double t, int timePoint, double[] actualVelocities, double[] filteredVelocities,
            Propeller propeller, List<ElectricMotor> motors, List<DieselEngine> dieselEngines,List<Generator> generators = null,
            List<GasTurbine> gasTurbines = null, List<SteamTurbine> steamTurbines = null)
        {
            var extFun = new Matrix(MassAmount, 1, 0);
            // Speeds in rpm. The propeller speed is the filtered referred speed times the
            // propeller's ratio. The reference mass speed stays on the reference shaft. The actual
            // propeller speed is unfiltered and stays referred.
            double currentPropellerSpeed = filteredVelocities[Propeller.Node - 1] * ToRpm * RpmRatio[propeller.Index];//rpm
            double referenceMassSpeed = filteredVelocities[_refSpeedSignalMass.Node - 1] * ToRpm;//rpm
            double currentActualPropellerSpeed = actualVelocities[propeller.Node - 1] * ToRpm;
            // Reference-mass rpm scaled by the reference cylinder's (or propeller's) ratio. The
            // ice and engine excitations take this as their phase rpm.
            double equivalentRpm = referenceMassSpeed * _refPhaseAngleMassRpmRatio;
            double iceLoad = _iceExcitation.IceLoad(t, timePoint, currentPropellerSpeed, equivalentRpm, TimeStep);


            // The governor is ignored in three cases: after the post-impact latch; while no ice
            // load has yet occurred; or while ice is loading and the reference mass runs above its
            // free-water speed. The && binds before the ||.
            bool neglectTorqueGovernor = _afterIceImpactTgDeactivated ||
                Math.Abs(iceLoad) < 1e-06 && _isBeforeImpact || (iceLoad > 0 && referenceMassSpeed > RefFreeWaterRunningSpeed);

            double currentEngineSpeed = 0;
            // The first positive ice load marks the impact. From then on, machine governor timers
            // start moving.
            if (_isBeforeImpact && iceLoad > 0)
            {
                _hasImpactHappened = true;
                _isBeforeImpact = false;
            }
            // Once the ice load returns to zero after an impact, with the reference mass above its
            // free-water speed, the governor is switched off for the rest of the run.
            if (!_afterIceImpactTgDeactivated && Math.Abs(iceLoad) < 1e-06 && _hasImpactHappened && referenceMassSpeed > RefFreeWaterRunningSpeed)
            {
                neglectTorqueGovernor = true;
                _afterIceImpactTgDeactivated = true;
            }

            //damping factor within the rotating system
            if (ToFilterSpeed)
            {
                // Each inertia gets a negative absolute damping torque, which grows with the gap
                // between its actual and filtered speed.
                if (ConsiderMassDamping)
                {
                    foreach (var inertia in _inertiaList)
                    {
                        //shaft damping torque
                        extFun[inertia.Node - 1, 0] = -CalculateAbsoluteDampingTorque(inertia, actualVelocities, filteredVelocities);
                    }
                }                        
            }

            // Quadratic propeller load from the actual referred speed. The ice load is added to
            // it, and the sum enters as a negative torque.
            double torqueCurrentPropeller = GetDampingTorque(currentActualPropellerSpeed, propeller.Index);
            extFun[propeller.Node - 1, 0] = -(torqueCurrentPropeller + iceLoad);
            if (ConsiderPropellerDamping)
            {
                extFun[propeller.Node - 1, 0] += -CalculatePropellerDampingTorque(propeller, actualVelocities, filteredVelocities, torqueCurrentPropeller);
            }

            //generators damping torque
            if (generators != null)
            {
                // Only generators with positive actual power get a load. Their load uses the same
                // quadratic law, applied to each generator's own actual speed.
                foreach (var generator in generators)
                {
                    if (generator != null && generator.ActualPower.Amount > 0)
                    {
                        double generatorInertiaSpeed = actualVelocities[generator.Node - 1] * ToRpm;
                        double currentGeneratorTorque = GetDampingTorque(generatorInertiaSpeed, generator.Index);
                        extFun[generator.Node - 1, 0] = -currentGeneratorTorque;
                    }
                }
            }

            if (motors != null)
            {
                foreach (var motor in motors)
                {
                    if (motor != null && motor.PowerSetting > 0)
                    {
                        // After impact, each step either advances the active timer or the inactive
                        // one. On the first step of a new state, the last recorded torque (kN·m
                        // times 1000) is latched as the starting point. The opposite state's timer
                        // and latch are zeroed. Before impact, both timers stay at zero.
                        if (_hasImpactHappened)
                        {
                            if (!neglectTorqueGovernor)
                            {
                                if (Math.Abs(_governorActiveTime[motor.Index]) < 1e-09)
                                {
                                    _torqueAtActiveTime[motor.Index] = MotorTorques[motor.Index][MotorTorques[motor.Index].Count - 1] * 1000;
                                }
                                _governorActiveTime[motor.Index] += TimeStep;
                                _governorDeactiveTime[motor.Index] = 0;
                                _torqueAtDeactivePoint[motor.Index] = 0;
                            }
                            else
                            {
                                _governorActiveTime[motor.Index] = 0;
                                _torqueAtActiveTime[motor.Index] = 0;
                                if (Math.Abs(_governorDeactiveTime[motor.Index]) < 1e-09) 
                                {
                                    _torqueAtDeactivePoint[motor.Index] = MotorTorques[motor.Index][MotorTorques[motor.Index].Count - 1] * 1000;
                                }
                                _governorDeactiveTime[motor.Index] += TimeStep;
                            }
                        }
                        // With diesel engines present, the motor's own filtered speed is used;
                        // without them, the reference mass speed is used.
                        currentEngineSpeed = dieselEngines.Count > 0 ? filteredVelocities[motor.Node - 1] * ToRpm : referenceMassSpeed;
                        // With the governor ignored, the torque relaxes from the latched torque
                        // toward the quadratic nominal. Otherwise, the motor's TorqueCurveMethod
                        // selects the knuckle-point overload ramp or the torque-curve ramp.
                        if (neglectTorqueGovernor)
                        {
                            extFun[motor.Node - 1, 0] = GetTorqueWithRpmRationCorrection(motor, currentEngineSpeed, true, _torqueAtDeactivePoint[motor.Index], 0);
                        }
                        else
                        {
                            if(TorqueCurveMethod[motor.Index] == Utility.ElectricMotorTorqueCurveMethod[0])
                            {                                
                                extFun[motor.Node - 1, 0] = GetTorqueWithRpmRationCorrection(motor, currentEngineSpeed, false, _torqueAtDeactivePoint[motor.Index], _torqueAtActiveTime[motor.Index]);
                            }
                            else if(TorqueCurveMethod[motor.Index] == Utility.ElectricMotorTorqueCurveMethod[1])
                            {
                                extFun[motor.Node - 1, 0] = GetRefTorque(motor, currentEngineSpeed, _torqueAtActiveTime[motor.Index]);
                            }
                        }
                        // Stored in kN·m. A governor switch on a later step reads this last entry
                        // back.
                        MotorTorques[motor.Index].Add((extFun[motor.Node - 1, 0]) / 1000);
                    }
                }
            }
            if (gasTurbines != null)
            {
                foreach (var gasTurbine in gasTurbines)
                {
                    // The timers move only for turbines with positive power setting after impact.
                    // The torque itself is computed and recorded on every step for every non-null
                    // turbine. With the governor active, the torque always comes from the
                    // torque-curve ramp.
                    if (gasTurbine != null && gasTurbine.PowerSetting > 0 && _hasImpactHappened)
                    {
                        if (!neglectTorqueGovernor)
                        {
                            if (Math.Abs(_governorActiveTime[gasTurbine.Index]) < 1e-09)
                            {                                    
                                _torqueAtActiveTime[gasTurbine.Index] = GasTurbineTorques[gasTurbine.Index][GasTurbineTorques[gasTurbine.Index].Count - 1] * 1000;
                            }
                            _governorActiveTime[gasTurbine.Index] += TimeStep;
                            _governorDeactiveTime[gasTurbine.Index] = 0;
                            _torqueAtDeactivePoint[gasTurbine.Index] = 0;
                        }
                        else
                        {
                            _governorActiveTime[gasTurbine.Index] = 0;
                            _torqueAtActiveTime[gasTurbine.Index] = 0;
                            if (Math.Abs(_governorDeactiveTime[gasTurbine.Index]) < 1e-09)
                            {                                    
                                _torqueAtDeactivePoint[gasTurbine.Index] = GasTurbineTorques[gasTurbine.Index][GasTurbineTorques[gasTurbine.Index].Count - 1] * 1000;
                            }
                            _governorDeactiveTime[gasTurbine.Index] += TimeStep;
                        }
                    }
                    currentEngineSpeed = dieselEngines.Count > 0 ? filteredVelocities[gasTurbine.Node - 1] * ToRpm : referenceMassSpeed;
                    if (neglectTorqueGovernor)
                    {
                        extFun[gasTurbine.Node - 1, 0] = GetTorqueWithRpmRationCorrection(gasTurbine, currentEngineSpeed, true, _torqueAtDeactivePoint[gasTurbine.Index]);
                    }
                    else
                    {
                        extFun[gasTurbine.Node - 1, 0] = GetRefTorque(gasTurbine, currentEngineSpeed, _torqueAtActiveTime[gasTurbine.Index]);
                    }                       
                    GasTurbineTorques[gasTurbine.Index].Add((extFun[gasTurbine.Node - 1, 0]) / 1000);
                }
            }
            if (steamTurbines != null)
            {                
                foreach (var steamTurbine in steamTurbines)
                {
                    if (steamTurbine != null && steamTurbine.PowerSetting > 0 && _hasImpactHappened)
                    {
                        if (!neglectTorqueGovernor)
                        {
                            if (Math.Abs(_governorActiveTime[steamTurbine.Index]) < 1e-09)
                            {
                                _torqueAtActiveTime[steamTurbine.Index] = SteamTurbineTorques[steamTurbine.Index][SteamTurbineTorques[steamTurbine.Index].Count - 1] * 1000;
                            }
                            _governorActiveTime[steamTurbine.Index] += TimeStep;
                            _governorDeactiveTime[steamTurbine.Index] = 0;
                            _torqueAtDeactivePoint[steamTurbine.Index] = 0;
                        }
                        else
                        {
                            _governorActiveTime[steamTurbine.Index] = 0;
                            _torqueAtActiveTime[steamTurbine.Index] = 0;
                            if (Math.Abs(_governorDeactiveTime[steamTurbine.Index]) < 1e-09)
                            {
                                _torqueAtDeactivePoint[steamTurbine.Index] = SteamTurbineTorques[steamTurbine.Index][SteamTurbineTorques[steamTurbine.Index].Count - 1] * 1000;
                            }
                            _governorDeactiveTime[steamTurbine.Index] += TimeStep;
                        }
                    }
                    currentEngineSpeed = dieselEngines.Count > 0 ? filteredVelocities[steamTurbine.Node - 1] * ToRpm : referenceMassSpeed;
                    if (neglectTorqueGovernor)
                    {
                        extFun[steamTurbine.Node - 1, 0] = GetTorqueWithRpmRationCorrection(steamTurbine, currentEngineSpeed, true, _torqueAtDeactivePoint[steamTurbine.Index]);
                    }
                    else
                    {
                        extFun[steamTurbine.Node - 1, 0] = GetRefTorque(steamTurbine, currentEngineSpeed, _torqueAtActiveTime[steamTurbine.Index]);
                    }                        
                    SteamTurbineTorques[steamTurbine.Index].Add((extFun[steamTurbine.Node - 1, 0]) / 1000);
                }
            }
            if (dieselEngines != null)
            {
                foreach (var dieselEngine in dieselEngines)
                {
                    // Each engine's torques land at its cylinder nodes and are added to the column
                    // built so far.
                    if (dieselEngine == null) continue;
                    extFun += DieselEngineForce(dieselEngine, t, timePoint, referenceMassSpeed, equivalentRpm, TimeStep, neglectTorqueGovernor);
                }
            }
            return extFun;
        }

        /// <summary>
        /// Finds the excitation whose EngineIndex matches the engine, and returns a zero column
        /// when none is found. Every cylinder's gas and mass torque is evaluated at the engine's
        /// own rpm, the reference speed times the engine ratio, using the governor-dependent
        /// overload torque.
        /// </summary>
        private Matrix DieselEngineForce(DieselEngine dieselEngine,double t, int timePoint, double currentEngineSpeed, double referenceRpm, double timeStep, bool neglectTorqueGovernor)
        {
            var fun = new Matrix(MassAmount, 1, 0);
            DieselEngineExcitation excitation = null;
            foreach (var engineExcitation in EngineExcitations)
            {
                if (engineExcitation.EngineIndex == dieselEngine.Index)
                {
                    excitation = engineExcitation;
                    break;
                }
            }

            if (excitation == null) return fun;
            double currentRpmRatio = DieselEngineRpmRatio[dieselEngine.Index];
            double engineOverLoadTorque = GetEngineOverLoadTorque(dieselEngine, currentEngineSpeed * currentRpmRatio, neglectTorqueGovernor);
            double currentEngineGasTorque = 0;
            double currentEngineMassTorque = 0;
            foreach (var cyl in dieselEngine.ListCylinder())
            {
                // Both torques are evaluated even when engine excitation is neglected. Their sum
                // is still written to the cylinder node.
                double gasTorque = excitation.CalculateTorqueAtGivenTime(cyl, engineOverLoadTorque, t, timePoint, currentEngineSpeed * currentRpmRatio, referenceRpm, timeStep, NeglectEngineExcitation);
                double inertiaTorque = excitation.CalculateMassTorque(cyl, t, timePoint, currentEngineSpeed * currentRpmRatio, referenceRpm, timeStep, NeglectEngineExcitation);
                if(!NeglectEngineExcitation)
                {
                    currentEngineGasTorque += gasTorque;
                    currentEngineMassTorque += inertiaTorque;
                    //calculate gas force of each cyl
                    if (GasForceCyl[dieselEngine.Index].Count < dieselEngine.ListCylinder().Count)
                    {
                        // The per-cylinder lists are created during the first call, while fewer
                        // cylinder entries exist than the engine has cylinders.
                        GasForceCyl[dieselEngine.Index].Add(cyl.Index, new List<double>());
                        MassForceCyl[dieselEngine.Index].Add(cyl.Index, new List<double>());
                    }
                    GasForceCyl[dieselEngine.Index][cyl.Index].Add(gasTorque / 1000);
                    MassForceCyl[dieselEngine.Index][cyl.Index].Add(inertiaTorque / 1000);
                }                
                // Scaled by the cylinder node's rpm ratio to give a torque referred to the
                // reference shaft.
                fun[cyl.Node - 1, 0] = (gasTorque + inertiaTorque) * _inertiaRpmRatioList[cyl.Node - 1];
            }

            //add to ui
            GasForces[dieselEngine.Index].Add(currentEngineGasTorque / 1000);
            // The engine totals are appended on every call. They stay at 0 while engine excitation
            // is neglected.
            MassForces[dieselEngine.Index].Add(currentEngineMassTorque / 1000);
            return fun;
        }

        /// <summary>
        /// With the governor ignored, or zero power setting, the result is (free-water speed / MCR
        /// speed)² × actual torque. Example: 90 / 100 rpm with 500 kN·m gives 0.81 × 500 = 405
        /// kN·m. Otherwise the torque-curve ratio at the current speed ratio multiplies the MCR
        /// torque. Both results are in kN·m.
        /// </summary>
        private double GetEngineOverLoadTorque(DieselEngine engine, double currentEngineSpeed, bool neglectTorqueGovernor)
        {
            double currentSpeedRatio = _refEngineFreeWaterRunningSpeed[engine.Index] / engine.SpeedMCR.ConvertTo(RotationalSpeed.rpm);
            if (neglectTorqueGovernor || engine.PowerSetting <= 0)
            {
                return currentSpeedRatio * currentSpeedRatio * _engineActualTorque[engine.Index].ConvertTo(MomentOfForce.KilonewtonMeter);
            }
            currentSpeedRatio = currentEngineSpeed / engine.SpeedMCR.ConvertTo(RotationalSpeed.rpm);
            return GetTorqueRatioFromTorqueCurve(currentSpeedRatio, engine.TorqueCurveSpeedRatios,
                engine.TorqueCurveTorqueRatios) * _engineMcrTorque[engine.Index].ConvertTo(MomentOfForce.KilonewtonMeter);
        }

        /// <summary>
        /// Converts the referred speed to the element's own rpm, applies k·n², and multiplies by
        /// the ratio again to refer the torque back. Example: 400 rpm at ratio 0.25 is 100 rpm;
        /// with k = 10 that gives 100 000 N·m, or 25 000 N·m referred.
        /// </summary>
        private double GetDampingTorque(double referenceMassSpeed, int index)
        {
            double dampingCoefficient = DampingCoefficientFactors[index];
            double pulsation = RpmRatio[index];
            double speed = referenceMassSpeed * pulsation;
            return dampingCoefficient * speed * speed * pulsation;
        }

        /// <summary>
        /// Needs a current model with a propeller. Every dictionary is recreated here, so this
        /// method starts a fresh run. The order matters: RpmRatio and _refPhaseAngleMassRpmRatio
        /// must be filled before AngleBeforeIceImpact is read for the ice and engine excitations,
        /// and the propeller's ratio must exist before the diesel and machine loops divide by it.
        /// </summary>
        public void Initialize(LoadCaseIceClass lcIceClass, bool needUpdateCylinderPressure = true)
        {
            _refSpeedSignalMass = TvcDataModel.Current.GetSpeedSignalRefMass();
            RpmRatio = new Dictionary<int, double>();
            DampingCoefficientFactors = new Dictionary<int, double>();
            ControlConstant = new Dictionary<int, double>();
            _refFreeWaterRunningSpeed = new Dictionary<int, double>();
            _actualTorque = new Dictionary<int, MomentOfForce>();
            _mcrTorque = new Dictionary<int, MomentOfForce>();
            _governorActiveTime = new Dictionary<int, double>();
            _governorDeactiveTime = new Dictionary<int, double>();
            _torqueAtActiveTime = new Dictionary<int, double>();
            _torqueAtDeactivePoint = new Dictionary<int, double>();
            DieselEngines = TvcDataModel.Current.Data.Elements.OfType<DieselEngine>().ToList();
            GasForceResults = new Dictionary<int, List<double>>();
            MassForceResults = new Dictionary<int, List<double>>();
            DieselEngineRpmRatio = new Dictionary<int, double>();
            _refEngineFreeWaterRunningSpeed = new Dictionary<int, double>();
            _engineActualTorque = new Dictionary<int, MomentOfForce>();
            _engineMcrTorque = new Dictionary<int, MomentOfForce>();
            GasForceCyl.Clear();
            MassForceCyl.Clear();
            GasForces.Clear();
            MassForces.Clear();
            Motors = TvcDataModel.Current.Data.Elements.OfType<ElectricMotor>().ToList();
            TorqueCurveMethod = new Dictionary<int, string>();
            SpeedKnucklePoint = new Dictionary<int, double>();
            MotorTorques.Clear();

            GasTurbines = TvcDataModel.Current.Data.Elements.OfType<GasTurbine>().ToList();
            GasTurbineTorques.Clear();

            SteamTurbines = TvcDataModel.Current.Data.Elements.OfType<SteamTurbine>().ToList();
            SteamTurbineTorques.Clear();

            Generators = TvcDataModel.Current.Data.Elements.OfType<Generator>().ToList();
            
            Propeller = TvcDataModel.Current.Data.Propeller;
            // Must come after DieselEngines is assigned, because RefCylinder reads it.
            _refPhaseAngleMassRpmRatio = RefCylinder != null ? RefCylinder.RpmRatio : Propeller.RpmRatio;
            if (Motors.Count > 0)
            {
                foreach (var motor in Motors)
                {
                    if (motor != null)
                    {
                        TorqueCurveMethod.Add(motor.Index, motor.TorqueCurveMethod);
                        RpmRatio.Add(motor.Index, motor.RpmRatio);
                        SpeedKnucklePoint.Add(motor.Index, motor.KnucklePoint);
                        // Stored as a reciprocal rate. A DigitalControlConstant of 0.5 s gives 2
                        // per second in the ramp exponent.
                        ControlConstant.Add(motor.Index, 1/motor.DigitalControlConstant.ConvertTo(GALDALOR.Brix.Units.Time.Second));
                        _actualTorque.Add(motor.Index, GetActualTorque(motor));
                        // MCR torque is power over angular speed, with ω = rpm·π/30. Example: 1 MW
                        // at 600 rpm is 1 000 000 / 62.83 ≈ 15 915 N·m. The turbine blocks below
                        // use the same formula.
                        MomentOfForce mcrTorque = ((motor.PowerMCR.ConvertTo(RateOfEnergy.W)/
                                                    (motor.SpeedMCR.ConvertTo(RotationalSpeed.rpm)*
                                                     Math.PI/30))*MomentOfForce.NewtonMeter);
                        _mcrTorque.Add(motor.Index, mcrTorque);
                        _governorActiveTime.Add(motor.Index, 0);
                        _governorDeactiveTime.Add(motor.Index, 0);
                        _torqueAtActiveTime.Add(motor.Index, 0);
                        _torqueAtDeactivePoint.Add(motor.Index, 0);
                        MotorTorques.Add(motor.Index, new List<double>());
                    }

                }
            }
            if (GasTurbines.Count > 0)
            {
                foreach (var gasTurbine in GasTurbines)
                {
                    if (gasTurbine != null)
                    {
                        RpmRatio.Add(gasTurbine.Index, gasTurbine.RpmRatio);
                        ControlConstant.Add(gasTurbine.Index, 1/gasTurbine.DigitalControlConstant.ConvertTo(GALDALOR.Brix.Units.Time.Second));
                        _actualTorque.Add(gasTurbine.Index, GetActualTorque(gasTurbine));
                        MomentOfForce mcrTorque = ((gasTurbine.PowerMCR.ConvertTo(RateOfEnergy.W) /
                                                    (gasTurbine.SpeedMCR.ConvertTo(RotationalSpeed.rpm) *
                                                     Math.PI / 30)) * MomentOfForce.NewtonMeter);
                        _mcrTorque.Add(gasTurbine.Index, mcrTorque);
                        _governorActiveTime.Add(gasTurbine.Index, 0);
                        _governorDeactiveTime.Add(gasTurbine.Index, 0);
                        _torqueAtActiveTime.Add(gasTurbine.Index, 0);
                        _torqueAtDeactivePoint.Add(gasTurbine.Index, 0);
                        GasTurbineTorques.Add(gasTurbine.Index,new List<double>());
                    }

                }
            }
            if (SteamTurbines.Count > 0)
            {
                foreach (var steamTurbine in SteamTurbines)
                {
                    if (steamTurbine != null)
                    {
                        RpmRatio.Add(steamTurbine.Index, steamTurbine.RpmRatio);
                        ControlConstant.Add(steamTurbine.Index, 1 / steamTurbine.DigitalControlConstant.ConvertTo(GALDALOR.Brix.Units.Time.Second));
                        _actualTorque.Add(steamTurbine.Index, GetActualTorque(steamTurbine));
                        MomentOfForce mcrTorque = ((steamTurbine.PowerMCR.ConvertTo(RateOfEnergy.W) /
                                                    (steamTurbine.SpeedMCR.ConvertTo(RotationalSpeed.rpm) *
                                                     Math.PI / 30)) * MomentOfForce.NewtonMeter);
                        _mcrTorque.Add(steamTurbine.Index, mcrTorque);
                        _governorActiveTime.Add(steamTurbine.Index, 0);
                        _governorDeactiveTime.Add(steamTurbine.Index, 0);
                        _torqueAtActiveTime.Add(steamTurbine.Index, 0);
                        _torqueAtDeactivePoint.Add(steamTurbine.Index, 0);
                        SteamTurbineTorques.Add(steamTurbine.Index,new List<double>());
                    }

                }
            }
            if (Propeller != null)
            {
                RpmRatio.Add(Propeller.Index, Propeller.RpmRatio);
                double bladeNumber = Propeller.BladeNumber;
                // Copies propeller data into the load case's ice data before the excitation is
                // built from it, and marks the hub and pitch ratios as manual inputs alongside.
                lcIceClass.IceCommonDataLC.PropSpeedBollardConditon = Propeller.SpeedBollardCondition.ConvertTo(RotationalSpeed.rpm);
                lcIceClass.IceCommonDataLC.IceClassNotation = Propeller.IceClass;
                lcIceClass.IceCommonDataLC.IsIceBreaker = Propeller.IsIcebreaker;
                lcIceClass.IceCommonDataLC.PropellerType = Propeller.Ducted ? "Ducted" : "Open";
                lcIceClass.IceCommonDataLC.PropellerDiameter = Propeller.DiameterPropeller.ConvertTo(Length.Meter);
                lcIceClass.IceCommonDataLC.HubDiameter = Propeller.DiameterBoss.ConvertTo(Length.Meter);
                lcIceClass.IceCommonDataLC.IsManualInputHubRatio = true;

                // Example: a 1.2 m boss on a 4 m propeller gives a hub ratio of 0.3.
                lcIceClass.IceCommonDataLC.HubRatio = Propeller.DiameterBoss.ConvertTo(Length.Meter) /
                                                        Propeller.DiameterPropeller.ConvertTo(Length.Meter);
                lcIceClass.IceCommonDataLC.PitchRatio = Propeller.PitchRatio;
                lcIceClass.IceCommonDataLC.IsManualInputPitchRatio = true;

                // AngleBeforeIceImpact is read here, so it already reflects the propeller ratio
                // and reference ratio set above.
                _iceExcitation = new IceExcitationTimeDomain(bladeNumber, lcIceClass.IceCommonDataLC, IceImpactingPhaseAngle,
                    RpmRatio[Propeller.Index]) {IsTmaxVariable = IsQmaxVariable, AngleBeforeIceImpact = AngleBeforeIceImpact};
                IceTorquesWithAngle = _iceExcitation.CalculateIceTorquesWithAngle(out TotalAngles);
                double dampingCoefficient = GetDampingCoefficient(Propeller);
                DampingCoefficientFactors.Add(Propeller.Index, dampingCoefficient);
            }
            if (Generators.Count > 0)
            {
                foreach (var generator in Generators)
                {
                    if (generator != null)
                    {
                        double dampingCoefficient = GetDampingCoefficient(generator);
                        DampingCoefficientFactors.Add(generator.Index, dampingCoefficient);
                        RpmRatio.Add(generator.Index, generator.RpmRatio);
                    }
                }
            }
            if (DieselEngines.Count > 0)
            {
                // One phase angle is shared by every engine excitation: the reference engine's
                // phase angle, in degrees.
                double refEnginePhaseAngle = GetRefEnginePhaseAngle(DieselEngines);
                EngineExcitations = new List<DieselEngineExcitation>();
                foreach (var dw in DieselEngines)
                {
                    if (dw != null)
                    {
                        DieselEngineRpmRatio.Add(dw.Index, dw.RpmRatio);
                        // Example: 120 rpm free water, engine ratio 1 and propeller ratio 0.25
                        // give 480 rpm at the engine.
                        _refEngineFreeWaterRunningSpeed.Add(dw.Index,
                            FreeWaterRunningRpm * DieselEngineRpmRatio[dw.Index] / RpmRatio[Propeller.Index]);
                        string harmonicData = TransientUtility.GetHarmonicData(dw);
                        var diExci = new DieselEngineExcitation(dw, harmonicData,
                            refEnginePhaseAngle,
                            IceImpactingPhaseAngle,
                            AngleBeforeIceImpact,
                            _refEngineFreeWaterRunningSpeed[dw.Index],
                            needUpdateCylinderPressure);
                        GasForceResults.Add(dw.Index, diExci.CalculateGasForceToDisplay());
                        MassForceResults.Add(dw.Index, diExci.CalculateMassForceToDisplay());
                        EngineExcitations.Add(diExci);
                        GasForceCyl.Add(dw.Index, new Dictionary<int, List<double>>());
                        MassForceCyl.Add(dw.Index, new Dictionary<int, List<double>>());
                        GasForces.Add(dw.Index, new List<double>());
                        MassForces.Add(dw.Index, new List<double>());
                        _engineActualTorque.Add(dw.Index, GetActualTorque(dw));
                        _engineMcrTorque.Add(dw.Index, dw.NominalTorqueMCR);
                    }
                }
            }
            if (Propeller != null && Motors.Count > 0)
            {
                foreach (var motor in Motors)
                {
                    // Motors are not null-checked here, unlike in the turbine loops below.
                    _refFreeWaterRunningSpeed.Add(motor.Index, FreeWaterRunningRpm * RpmRatio[motor.Index] / RpmRatio[Propeller.Index]);
                }
            }
            if (Propeller != null && GasTurbines.Count > 0)
            {
                foreach (var gsTurbine in GasTurbines)
                {
                    if (gsTurbine != null)
                    {
                        _refFreeWaterRunningSpeed.Add(gsTurbine.Index, FreeWaterRunningRpm * RpmRatio[gsTurbine.Index] / RpmRatio[Propeller.Index]);
                    }
                }
            }
            if (Propeller != null && SteamTurbines.Count > 0)
            {
                foreach (var stTurbine in SteamTurbines)
                {
                    if (stTurbine != null)
                    {
                        _refFreeWaterRunningSpeed.Add(stTurbine.Index, FreeWaterRunningRpm * RpmRatio[stTurbine.Index] / RpmRatio[Propeller.Index]);
                    }
                }
            }
            // Resets the impact state so that ExternalForce starts each run as before impact.
            _hasImpactHappened = false;
            _isBeforeImpact = true;
            _afterIceImpactTgDeactivated = false;
            // Rebuilds the lists and matrices. Motors and the other machine lists are now set, so
            // the filter constants pick up the machines' own values.
            GenerateMatrix();
        }

        /// <summary>
        /// Returns the phase angle in degrees of the engine that has a reference-mass cylinder, or
        /// else of the lowest-Index engine looked up in the current model. An empty list gives 0.
        /// </summary>
        public double GetRefEnginePhaseAngle(List<DieselEngine> dieselEngines)
        {
            double refEnginePhaseAngle = 0;
            bool isContainsDirectCoupledMass = false;
            foreach (var dieselEngine in dieselEngines)
            {
                if (IsReferenceDieselEngine(dieselEngine))
                {
                    isContainsDirectCoupledMass = true;
                    refEnginePhaseAngle = dieselEngine.PhaseAngle.ConvertTo(Angle.Degree);
                    break;
                }
            }
            if (!isContainsDirectCoupledMass 
                && dieselEngines.Count > 0)
            {
                int minDieselIndex = dieselEngines.Select(s => s.Index).Min();
                refEnginePhaseAngle = TvcDataModelHelper.FindElementByIndex<DieselEngine>(TvcDataModel.Current, minDieselIndex).PhaseAngle.ConvertTo(Angle.Degree);
            }
            return refEnginePhaseAngle;
        }

        /// <summary>
        /// True when any cylinder of the engine is marked as the reference mass.
        /// </summary>
        private static bool IsReferenceDieselEngine(DieselEngine dieselEngine)
        {
            bool isContainsDirectCoupledMass = false;
            foreach (var cyl in dieselEngine.ListCylinder())
            {
                if (cyl.IsReferenceMass)
                {
                    isContainsDirectCoupledMass = true;
                    break;
                }
            }
            return isContainsDirectCoupledMass;
        }

        /// <summary>
        /// Actual power divided by the angular speed at MCR, in N·m. The MCR speed is used even
        /// though the power is the actual one.
        /// </summary>
        private static MomentOfForce GetActualTorque(IPowered powered)
        {
            return (powered.ActualPower.ConvertTo(RateOfEnergy.W) / (powered.SpeedMCR.ConvertTo(RotationalSpeed.rpm) * Math.PI / 30)) * MomentOfForce.NewtonMeter;
        }

        /// <summary>
        /// Rebuilds the inertia and stiffness lists, and the per-node ratio and filter-constant
        /// arrays, from the current model in its element order. The arrays are indexed by Node - 1,
        /// so node numbers must run from 1 to the element count.
        /// </summary>
        private void SetInertiaListStiffnessList()//use in serialization and selecting case
        {
            var inertiaList = new List<Inertia>();
            var stiffnessList = new List<Stiffness>();
            MassAmount = TvcDataModel.Current.Data.Elements.OfType<Inertia>().Count();
            StiffnessAmount = TvcDataModel.Current.Data.Elements.OfType<Stiffness>().Count();
            var rpmRatioDic = new double[MassAmount];
            var stiffnessRpmRatioDic = new double[StiffnessAmount];
            FilterConstants = new double[MassAmount];
            var refSpeedSignalMass = TvcDataModel.Current.GetSpeedSignalRefMass();
            foreach (var element in TvcDataModel.Current.Data.Elements)
            {
                if (element is Inertia)
                {
                    var inertia = element as Inertia;
                    inertiaList.Add(element as Inertia);
                    rpmRatioDic[inertia.Node - 1] = inertia.RpmRatio;
                    // A machine branch applies only once its list is set by Initialize. Before
                    // that, and for all other inertias, the node falls through to the reference
                    // speed-signal mass's filter constant, or keeps 0 if there is none.
                    if (element is ElectricMotor && Motors != null)
                    {
                        FilterConstants[inertia.Node - 1] = inertia.FilterTimeConstant.ConvertTo(GALDALOR.Brix.Units.Time.Second);
                    }
                    else if (element is GasTurbine && GasTurbines != null)
                    {
                        FilterConstants[inertia.Node - 1] = inertia.FilterTimeConstant.ConvertTo(GALDALOR.Brix.Units.Time.Second);
                    }
                    else if (element is SteamTurbine && SteamTurbines != null)
                    {
                        FilterConstants[inertia.Node - 1] = inertia.FilterTimeConstant.ConvertTo(GALDALOR.Brix.Units.Time.Second);
                    }
                    else if (element is Propeller && Propeller != null)
                    {
                        FilterConstants[inertia.Node - 1] = Propeller.FilterTimeConstant.ConvertTo(GALDALOR.Brix.Units.Time.Second);
                    }
                    else if (refSpeedSignalMass != null)
                    {
                        FilterConstants[inertia.Node - 1] = refSpeedSignalMass.FilterTimeConstant.ConvertTo(GALDALOR.Brix.Units.Time.Second);
                    }
                }
                else if (element is Stiffness)
                {
                    var stiffness = element as Stiffness;
                    stiffnessList.Add(stiffness);
                    stiffnessRpmRatioDic[stiffness.Node - 1] = stiffness.RpmRatio;
                }
            }
            _inertiaList = inertiaList;
            StiffnessList = stiffnessList;
            _inertiaRpmRatioList = rpmRatioDic;
            _stiffnessRpmRationList = stiffnessRpmRatioDic;
        }


        /// <summary>
        /// Mass and stiffness come first because the damping matrix needs the rpm ratio arrays that
        /// this step refills.
        /// </summary>
        private void GenerateMatrix()
        {
            GenerateMassAndStiffnessMatrix();
            InitialDampingMatrix();
        }

        /// <summary>
        /// Every node gets the reference-shaft free-water speed, so speed-dependent damping is
        /// evaluated at one operating point.
        /// </summary>
        public void InitialDampingMatrix()
        {
            double[] freeWaterRunningSpeeds = new double[MassAmount];
            for (int i = 0; i < freeWaterRunningSpeeds.Length; i++)
                freeWaterRunningSpeeds[i] = RefFreeWaterRunningSpeed;
            GenerateDampingMatrix(freeWaterRunningSpeeds);
        }

        /// <summary>
        /// Assembles the relative shaft damping the same way as the stiffness matrix. Stiffness i
        /// reads speeds[i] and speeds[i + 1], so a non-null array needs at least
        /// StiffnessList.Count + 1 entries. A null array evaluates each term at zero speed. The
        /// method returns early, without touching the matrix, when the current model is not a
        /// TvcDataModel.
        /// </summary>
        public void GenerateDampingMatrix(double[] speeds)
        {
            var dataModel = TvcDataModel.Current as TvcDataModel;
            if (dataModel == null) return;
            //set  dampingMatrix
            ShaftDampingMatrix = new Matrix(MassAmount, MassAmount, 0);
            for (int i = 0; i < StiffnessList.Count; i++)
            {
                var originalInertia = dataModel.GetInertia(StiffnessList[i].InertiaIndexOrg);
                var destinationInertia = dataModel.GetInertia(StiffnessList[i].InertiaIndexDst);
                double dampingRelative = speeds == null ? CalculateRelativeDamping(StiffnessList[i], 0, 0) :
                    CalculateRelativeDamping(StiffnessList[i], speeds[i], speeds[i + 1]);
                // The diagonals add up the damping of every shaft attached to a node, and the
                // off-diagonal pair couples the two ends with the negative value.
                ShaftDampingMatrix[originalInertia.Node - 1, originalInertia.Node - 1] += dampingRelative;
                ShaftDampingMatrix[destinationInertia.Node - 1, destinationInertia.Node - 1] += dampingRelative;
                ShaftDampingMatrix[originalInertia.Node - 1, destinationInertia.Node - 1] = -dampingRelative;
                ShaftDampingMatrix[destinationInertia.Node - 1, originalInertia.Node - 1] = -dampingRelative;
            }
        }

        private void GenerateStiffnessMatrix()
        {
            var dataModel = TvcDataModel.Current as TvcDataModel;
            if (dataModel == null) return;

            //set stiffnessMatrix
            StiffnessMatrix = new Matrix(MassAmount, MassAmount, 0);
            foreach (var stiffness in StiffnessList)
            {
                // Stiffness referred by the square of its rpm ratio. Example: 1e6 N·m/rad at ratio
                // 0.25 gives 62 500.
                RotationalStiffness stiff = stiffness.TorsionalStiffness * Math.Pow(stiffness.RpmRatio, 2); //k/pi^2
                var originalInertia = dataModel.GetInertia(stiffness.InertiaIndexOrg);
                var destinationInertia = dataModel.GetInertia(stiffness.InertiaIndexDst);
                StiffnessMatrix[originalInertia.Node - 1, originalInertia.Node - 1] += stiff.Amount;
                StiffnessMatrix[destinationInertia.Node - 1, destinationInertia.Node - 1] += stiff.Amount;
                StiffnessMatrix[originalInertia.Node - 1, destinationInertia.Node - 1] = -stiff.Amount;
                StiffnessMatrix[destinationInertia.Node - 1, originalInertia.Node - 1] = -stiff.Amount;
            }
        }

        /// <summary>
        /// Diagonal matrix of inertias, each referred by its ratio squared. Example: 1000 kg·m² at
        /// ratio 0.25 gives 62.5.
        /// </summary>
        private void GenerateMassMatrix()
        {
            //set MassMatrix
            MassMatrix = new Matrix(MassAmount, MassAmount, 0);
            foreach (var inertia in _inertiaList)
            {
                MassMomentOfInertia momentOfInertia = inertia.MomentOfInertia * Math.Pow(inertia.RpmRatio, 2); //I/pi^2
                int index = inertia.Node;
                MassMatrix[index - 1, index - 1] = momentOfInertia.Amount;
            }
        }

        /// <summary>
        /// With a dynamic magnifier, damping is ratio² × I × ω_eq / magnifier. Otherwise a positive
        /// AbsDamping in N·m·s/rad is referred by ratio². Without either, it is 0.
        /// </summary>
        public double CalculateAbsoluteDamping(Inertia inertia, double currentInertiaSpeed)//based on rpm
        {//rpm2w = 1/60*2*pi
            double inertiaToQuery = inertia.MomentOfInertia.ConvertTo(MassMomentOfInertia.KilogramMeterSquared);//MomentOfInertia
            double abDamping = 0;
            if (inertia.DynamicMagnifier > 0) //dynamic magnifier
            {
                abDamping = Math.Pow(_inertiaRpmRatioList[inertia.Node - 1], 2) * inertiaToQuery * CalculateEquivalentPulsation(currentInertiaSpeed * _inertiaRpmRatioList[inertia.Node - 1]) / inertia.DynamicMagnifier;
            }
            else if (inertia.AbsDamping.Amount > 0)//damping ratio
            {
                abDamping = inertia.AbsDamping.ConvertTo(TvcDamping.N_s_m_per_rad) * Math.Pow(_inertiaRpmRatioList[inertia.Node - 1], 2);
            }
            return abDamping;
        }

        /// <summary>
        /// With a dynamic magnifier, damping is ratio² × k / (ω_eq × magnifier). Example: k = 1e6,
        /// magnifier 20, ω_eq 100 rad/s and ratio 1 give 500 N·m·s/rad. Otherwise a positive
        /// RelDamping is referred by ratio², and without either it is 0.
        /// </summary>
        public double CalculateRelativeDamping(Stiffness stiffness, double previousInertiaSpeed, double forwardInertiaSpeed)//based on rpm
        {//rpm2w = 1/60*2*pi
            double stiffnessToQuery = stiffness.TorsionalStiffness.ConvertTo(RotationalStiffness.NewtonMeterPerRadian);//TorsionalStiffness
            double relDamping = 0;
            if (stiffness.DynamicMagnifier > 0)
            {
                relDamping = Math.Pow(_stiffnessRpmRationList[stiffness.Node - 1], 2) * stiffnessToQuery / (CalculateEquivalentPulsation(previousInertiaSpeed * _stiffnessRpmRationList[stiffness.Node - 1], forwardInertiaSpeed * _stiffnessRpmRationList[stiffness.Node - 1]) * stiffness.DynamicMagnifier);
            }
            else if (stiffness.RelDamping.Amount > 0)
            {
                relDamping = stiffness.RelDamping.ConvertTo(TvcDamping.N_s_m_per_rad) * Math.Pow(_stiffnessRpmRationList[stiffness.Node - 1], 2);
            }
            return relDamping;
        }

        /// <summary>
        /// The DampingMethod string picks the frequency. "Dominating order" multiplies
        /// DominatingOrder by the mean of the two speeds. "Critical mode" turns the critical mode's
        /// rpm into rad/s; 600 rpm gives about 62.83. Any other value uses the reference free-water
        /// speed in rad/s.
        /// </summary>
        private double CalculateEquivalentPulsation(double previousInertiaSpeed, double forwardInertiaSpeed)
        {
            if (DampingMethod == "Dominating order")
            {
                double inertiaSpeed = (previousInertiaSpeed + forwardInertiaSpeed) / 2;
                return DominatingOrder * inertiaSpeed;
            }
            if (DampingMethod == "Critical mode")
            {
                double criticalModeFrequency = CriticalModeFrequency * 2 * Math.PI / 60;
                return criticalModeFrequency;
            }
            return RefFreeWaterRunningSpeed * Math.PI / 30;
        }

        private double CalculateEquivalentPulsation(double currentInertiaSpeed)
        {
            return CalculateEquivalentPulsation(currentInertiaSpeed, currentInertiaSpeed);
        }

        /// <summary>
        /// Linear interpolation between curve points, extrapolating along the first segment below
        /// the table and along the last segment above it; extrapolation needs at least two points.
        /// With no curve, the ratio is 1. Example: points (0.5, 0.8) and (1.0, 1.0) give 0.9 at
        /// 0.75, 0.76 at 0.4 and 1.08 at 1.2.
        /// </summary>
        public double GetTorqueRatioFromTorqueCurve(double speedRatio, List<double> speedRatios, List<double> torqueRatios)
        {
            if (speedRatios == null || speedRatios.Count <= 0)
            {
                return 1;
            }
            for (int i = 0; i < speedRatios.Count; i++)
            {
                if(speedRatio < speedRatios[0])
                {
                    return (torqueRatios[1] - torqueRatios[0]) / (speedRatios[1] - speedRatios[0]) * (speedRatio - speedRatios[1]) + torqueRatios[1];
                }
                if (Math.Abs(speedRatio - speedRatios[i]) < 1e-06)
                {
                    return torqueRatios[i];
                }
                if (speedRatio > speedRatios[i] && speedRatio < speedRatios[i + 1])
                {
                    return (torqueRatios[i + 1] - torqueRatios[i]) / (speedRatios[i + 1] - speedRatios[i]) * (speedRatio - speedRatios[i]) + torqueRatios[i];
                }
                if (speedRatio > speedRatios[speedRatios.Count - 1])
                {
                    return (torqueRatios[speedRatios.Count - 1] - torqueRatios[speedRatios.Count - 2]) / (speedRatios[speedRatios.Count - 1] - speedRatios[speedRatios.Count - 2]) * (speedRatio - speedRatios[speedRatios.Count - 1]) + torqueRatios[speedRatios.Count - 1];
                }
            }
            return 0;
        }

        /// <summary>
        /// Static twist of the shaft joining two nodes, under the torque carried at free-water
        /// speed. Transferred MCR power is scaled by the cube of the speed ratio, then divided by
        /// angular speed. Example: 1 MW at equal free-water and MCR speed of 100 rpm, ratio 1,
        /// gives 95 493 N·m; with k = 1e7 that is −0.00955 rad. The sign flips when the walk goes
        /// from the shaft's destination toward its original inertia.
        /// </summary>
        private void CalculateAbsDeflection0(Matrix displacement0, int orgNode,int desNode)
        {
            //initial displacement,  start with the largest inertia's node
            Stiffness stiffness = TvcDataModelHelper.FindStiffnessBetweenNodes(TvcDataModel.Current, orgNode, desNode);
            if (stiffness != null)
            {
                // Refreshes the shaft's transferred power before TransferredMcrPower is read.
                TvcDataModelHelper.SetTransferedPower(TvcDataModel.Current, stiffness, false);
                RotationalStiffness k = stiffness.TorsionalStiffness;
                double tFRis = Math.Pow((RefFreeWaterRunningSpeed / RefMcrSpeed), 3) * stiffness.TransferredMcrPower.ConvertTo(RateOfEnergy.W) * 30 / (RefFreeWaterRunningSpeed * stiffness.RpmRatio * Math.PI);
                double angleRad = k.Amount > 0 ? -tFRis / (k.Amount * stiffness.RpmRatio) : 0;
                var inertia = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, stiffness.OriginalInertiaOid) as Inertia;
                if (inertia != null && inertia.Node == desNode)
                {
                    angleRad = -angleRad;
                }
                // The deflection accumulates along the walk. Each node's absolute angle is its
                // parent's angle plus the twist of the shaft between them.
                double parentAbsDeflection = displacement0[orgNode - 1, 0];
                double absDeflection = angleRad + parentAbsDeflection;
                displacement0[desNode - 1, 0] = absDeflection;
            }
        }

        /// <summary>
        /// tNom is the actual torque scaled by (free-water speed / MCR speed)². With the governor
        /// ignored, the referred tNom is returned directly when there is no latched torque, and
        /// otherwise the torque decays from the latch toward it over the elapsed inactive time.
        /// With the governor active, only electric motors get a torque here; other elements get 0.
        /// </summary>
        private double GetTorqueWithRpmRationCorrection(PowerGenerateInertia element, double referenceMassSpeed,
            bool neglectTorqueGovernor = false, double tMaxDeactive = 0, double tMaxActived = 0)
        {
            if (element == null) return 0;
            double tMcr = _actualTorque[element.Index].ConvertTo(MomentOfForce.NewtonMeter);
            double adj1Speed = _refFreeWaterRunningSpeed[element.Index];
            double tNom = Math.Pow(adj1Speed / element.SpeedMCR.ConvertTo(RotationalSpeed.rpm), 2) * tMcr;
            if (neglectTorqueGovernor)//Q0ce = Qnom * pulsation
            {
                double tOutput = tNom * RpmRatio[element.Index];
                if (Math.Abs(tMaxDeactive) < 1e-06 || Math.Abs(tMaxDeactive-tOutput) < 1e-06)
                {
                    return tOutput;
                }
                return CalculateTorqueDeactived(tMaxDeactive, tOutput, ControlConstant[element.Index], _governorDeactiveTime[element.Index]);
            }
            if (element is ElectricMotor)//because, in design, torqueCurve has been updated, if tNom >= Tmax, use tNom, else, use tMax
            {
                double tMax = _mcrTorque[element.Index].ConvertTo(MomentOfForce.NewtonMeter); 
                double meanRevMotor = referenceMassSpeed * RpmRatio[element.Index];
                double knPoint = SpeedKnucklePoint[element.Index] * element.SpeedMCR.ConvertTo(RotationalSpeed.rpm);
                double tMaxMotor;
                // Above the knuckle point, the cap falls as MCR speed over speed, which keeps
                // power constant. Below it, the cap is fixed at its knuckle value. Example: 10 000
                // N·m, 1000 rpm MCR and knuckle 0.8 give 10 000 at 1000 rpm, and 12 500 at any
                // speed up to 800 rpm.
                if (meanRevMotor > knPoint)  
                {
                    tMaxMotor = tMax * element.SpeedMCR.ConvertTo(RotationalSpeed.rpm) / meanRevMotor;
                }
                else
                {
                    tMaxMotor = tMax * element.SpeedMCR.ConvertTo(RotationalSpeed.rpm) / knPoint;
                }
                
                // The latched torque is divided by the ratio before it is compared against tNom
                // and passed on.
                double tMaxInput = tMaxActived / RpmRatio[element.Index] > tNom ? tMaxActived / RpmRatio[element.Index] : tNom;
                // The ramp starts from the larger of tNom and the latched torque, unreferred, and
                // rises toward the motor cap over the active time. The result is referred again.
                return CalculateOverLoadTorque(tMaxMotor, tMaxInput, ControlConstant[element.Index], _governorActiveTime[element.Index])*
                       RpmRatio[element.Index];
            }
            return 0;
        }

        /// <summary>
        /// First-order rise from tNom toward tMax: tNom at time 0, and about 63% of the gap closed
        /// when controlConstant × time = 1.
        /// </summary>
        private static double CalculateOverLoadTorque(double tMax, double tNom, double controlConstant, double time)
        {
            return tNom + (tMax - tNom)*(1 - Math.Pow(Math.E, -controlConstant*time));
        }

        /// <summary>
        /// The mirror of the overload ramp. It starts at the latched tMax and approaches tNom at
        /// the same exponential rate.
        /// </summary>
        private static double CalculateTorqueDeactived(double tMax, double tNom, double controlConstant, double time)
        {
            return tMax - (tMax - tNom) * (1 - Math.Pow(Math.E, -controlConstant*time));
        }

        /// <summary>
        /// The cap is the torque-curve ratio at the element's own speed ratio, times the MCR
        /// torque; a speed of 0 or below uses ratio 1. The ramp starts from the larger of the
        /// latched torque, unreferred, and the quadratic nominal, and rises over the active
        /// governor time. The result is referred by the rpm ratio.
        /// </summary>
        public double GetRefTorque(PowerGenerateInertia powerGenerateInertia, double currentSpeed, double tMaxActived)
        {
            //Q = Qmcr*n^2/n2Qmcr^2
            double refSpeedOfElectricMotor = powerGenerateInertia.SpeedMCR.ConvertTo(RotationalSpeed.rpm);
            double tMcr = _mcrTorque[powerGenerateInertia.Index].ConvertTo(MomentOfForce.NewtonMeter);
            double tNom = _actualTorque[powerGenerateInertia.Index].ConvertTo(MomentOfForce.NewtonMeter);
            double adjSpeed1 = _refFreeWaterRunningSpeed[powerGenerateInertia.Index];
            double torqueDividedSpeed2 = Math.Pow(adjSpeed1 / refSpeedOfElectricMotor, 2) * tNom;
            double speedRatio = 1;
            if (currentSpeed > 0)
            {
                speedRatio = currentSpeed * RpmRatio[powerGenerateInertia.Index] / refSpeedOfElectricMotor;
            }
            double tMax = GetTorqueRatioFromTorqueCurve(speedRatio, powerGenerateInertia.TorqueCurveSpeedRatios, 
                powerGenerateInertia.TorqueCurveTorqueRatios) * tMcr;
            double tMaxInput = tMaxActived / RpmRatio[powerGenerateInertia.Index] > torqueDividedSpeed2
                ? tMaxActived / RpmRatio[powerGenerateInertia.Index]
                : torqueDividedSpeed2;
            return CalculateOverLoadTorque(tMax, tMaxInput, ControlConstant[powerGenerateInertia.Index], _governorActiveTime[powerGenerateInertia.Index])*
                   RpmRatio[powerGenerateInertia.Index];
        }

        /// <summary>
        /// Damping coefficient at the filtered speed times the absolute gap between actual and
        /// filtered speed. The result is never negative, and ExternalForce applies the sign. Null
        /// arrays give 0.
        /// </summary>
        public double CalculateAbsoluteDampingTorque(Inertia inertia, double[] actualVelocities, 
            double[] filteredVelocities)
        {
            if (filteredVelocities == null || actualVelocities == null) return 0;
            double actualSpeed = actualVelocities[inertia.Node - 1];
            double filteredSpeed = filteredVelocities[inertia.Node - 1];
            double abDampingDynamic = CalculateAbsoluteDamping(inertia, filteredSpeed);
            return abDampingDynamic * Math.Abs(actualSpeed - filteredSpeed);
        }

        /// <summary>
        /// Only the first and third entries of Utility.DampingModel produce torque; every other
        /// model returns 0. Both scale a coefficient by the absolute gap between actual and
        /// filtered speed.
        /// </summary>
        private double CalculatePropellerDampingTorque(Propeller propeller, IReadOnlyList<double> actualVelocities, 
            IReadOnlyList<double> filteredVelocities, double equivalentPropellerTorque)
        {
            if (filteredVelocities == null || actualVelocities == null) return 0;
            double actualSpeed = actualVelocities[propeller.Node - 1];
            double filteredSpeed = filteredVelocities[propeller.Node - 1];
            if (propeller.DampingModel == Utility.DampingModel[0]) //absolute damping
            {
                double absDampingDynamic = CalculateAbsoluteDamping(propeller, filteredSpeed);
                return absDampingDynamic * Math.Abs(actualSpeed - filteredSpeed);
            }
            if (propeller.DampingModel == Utility.DampingModel[2]) //archer
            {
                //propeller equivalent torque = Qce * pulsation
                double pulsationOfPropeller = RpmRatio[propeller.Index];
                // Archer damping: ArcherNumber × (unreferred torque / propeller rpm) × ratio². The
                // propeller rpm comes from the filtered speed.
                double archerDamping = propeller.ArcherNumber *
                                       (equivalentPropellerTorque / pulsationOfPropeller/
                                        (filteredSpeed * ToRpm * pulsationOfPropeller)) *
                                       Math.Pow(pulsationOfPropeller, 2);
                return archerDamping * Math.Abs(actualSpeed - filteredSpeed);
            }
            return 0;
        }

        /// <summary>
        /// Checks the lists left by the last matrix build, plus Propeller. Propeller must be set,
        /// which Initialize does. Fewer than two inertias, no shafts, non-positive inertia or
        /// stiffness, or negative magnifier or relative damping give false at once. A propeller
        /// with non-positive MCR power or speed, or fewer than one blade, also gives false.
        /// </summary>
        public bool Validate
        {
            get
            {
                bool isValid = true;
                if (_inertiaList.Count < 2 || StiffnessList.Count < 1)
                {
                    return false;
                }
                foreach (var inertia in _inertiaList)
                {
                    if (inertia.MomentOfInertia.Amount <= 0)
                    {
                        return false;
                    }
                }
                foreach (var stiffness in StiffnessList)
                {
                    if (stiffness.TorsionalStiffness.Amount <= 0 || stiffness.DynamicMagnifier < 0 || stiffness.RelDamping.Amount < 0)
                    {
                        return false;
                    }
                }
                if (Propeller.PowerMCR.Amount <= 0 || Propeller.SpeedMCR.Amount <= 0 || Propeller.BladeNumber < 1)
                {
                    isValid = false;
                }
                return isValid;
            }
        }

        #endregion
    }
}
