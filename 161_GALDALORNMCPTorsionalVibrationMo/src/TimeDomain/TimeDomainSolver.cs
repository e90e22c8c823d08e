/*
 * Simulates how a shaft line twists and vibrates over time under an ice load. It turns the raw
 * solution into per-inertia speeds and per-shaft torques, stresses, relative displacements and
 * application factors, all stored in a TimeDomainResult. CalculateForcedVibration is the entry
 * point: it either runs one simulation or sweeps phase angles, propeller speeds or both through
 * CalculateWorstCase, then reruns the worst combination so the stored results belong to it. Each
 * simulation goes through CalculateTransientVibration, which initializes the shared
 * TvcTransientData and integrates with Newmark or a fixed-step Runge–Kutta scheme, optionally
 * low-pass filtering speeds as it goes. Fields such as _velocityReach0 and _filteredVelocityRad
 * carry state from the integrators to the post-processing, so the call order matters.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.NMCP.TorsionalVibration.Model.Result;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using MathNet.Numerics.LinearAlgebra;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.Brix.Units;
using System.Linq;


namespace GALDALOR.NMCP.TorsionalVibration.Model.TimeDomain
{
    /// <summary>
    /// Holds one transient input and one result object for its whole life. The sweeps write
    /// IceImpactingPhaseAngle and FreeWaterRunningRpm into that shared input, and
    /// CalculateForcedVibration puts the original values back only after its final rerun completes.
    /// </summary>
    public class TimeDomainSolver
    {
        /// <summary>
        /// Integration step copied from TvcTransientData.TimeStep at the start of every run.
        /// </summary>
        private double _deltaT;
        /// <summary>
        /// Cleared at the start of each run and set by either integrator when an inertia speed
        /// falls to zero (Newmark) or below zero (Runge–Kutta) and the run stops;
        /// CalculateWorstCase reads it straight after each run.
        /// </summary>
        private bool _velocityReach0;
        /// <summary>
        /// A step index rather than a time: it is compared with the integrators' loop counter i, so
        /// step i counts as after the impact start only when i is greater than this value.
        /// </summary>
        private double _timePointStartIceImpacting;
        /// <summary>
        /// Shared with the caller; the sweeps overwrite its phase angle and running rpm, and the
        /// Runge–Kutta path appends to its IceExcitationList.
        /// </summary>
        private readonly TvcTransientData _tvcTransientData;
        /// <summary>
        /// Receives the stored results of every run; CalculateWorstCase cleans it after reading
        /// each sweep step.
        /// </summary>
        private readonly TimeDomainResult _tmResult;
        /// <summary>
        /// Total iteration number
        /// </summary>
        private int _totalIterationNumber;

        /// <summary>
        /// initial iteration number
        /// </summary>
        private int _initialIterationNumber;

        /// <summary>
        /// Progress callback, run through _owner.Invoke on the control's thread; progress is
        /// skipped whenever either this or _owner is null.
        /// </summary>
        private UpdateProcessBarEventHandle _updateProcessBarEventHandle;
        private UserControl _owner;
        /// <summary>
        /// True makes progress count whole simulations (per sweep step or single run); false lets
        /// Newmark report every 100 integration steps instead.
        /// </summary>
        private bool _showProgressAtLoadCaseLevel;

        /// <summary>
        /// One row per integration step after step 0, holding filtered speeds in rad/s per inertia.
        /// Each integrator creates it anew, FilterSpeedWhileCalculating appends to it, and
        /// CalculateTransientVibration reads and then clears it.
        /// </summary>
        private List<double[]> _filteredVelocityRad;
        /// <summary>
        /// Text is only ever appended, so messages from several runs accumulate in one string.
        /// </summary>
        public string SpeedFilterErrorMessage { get; set; } = "";
        /// <summary>
        /// The worst-criteria reference shaft is looked up once here from TvcDataModel.Current, so
        /// a model change after construction is not seen. Newmark is chosen only when NumericMethod
        /// equals "Newmark" exactly; any other value takes the Runge–Kutta path.
        /// </summary>
        public TimeDomainSolver(TvcTransientData tvcTransientData, TimeDomainResult tmResult, int totalIterationNumber = 0, int initialIterationNumber = 0, UpdateProcessBarEventHandle updateProcessBarEventHandle = null, UserControl owner = null, bool showProgressAtLoadCaseLevel = false)
        {
            _updateProcessBarEventHandle = updateProcessBarEventHandle;
            _owner = owner;
            _totalIterationNumber = totalIterationNumber;
            _initialIterationNumber = initialIterationNumber;
            _showProgressAtLoadCaseLevel = showProgressAtLoadCaseLevel;
            _tvcTransientData = tvcTransientData;
            this.IsNewmarkMethod = tvcTransientData.NumericMethod == "Newmark";
            _tmResult = tmResult;
            _worstCriteriaShaft = TvcDataModelHelper.GetWorstPhaseAngleRefShaft(TvcDataModel.Current);
            WithSpeedFilterError = false; ;
        }

        /// <summary>
        /// Set by Newmark when speed filtering fails before the ice impact; only the constructor
        /// resets it, so once true every later CalculateForcedVibration call on this instance
        /// returns false.
        /// </summary>
        public bool WithSpeedFilterError { get; set; }
        public bool IsNewmarkMethod { get; set; }
        [XmlIgnore]
        public double[] TimeResults { get; set; }
        [XmlIgnore]
        public double[] LoadResults { get; set; }
        /// <summary>
        /// results of inertia speed
        /// </summary>
        [XmlIgnore]
        public List<double[]> VelocityResults { get; set; }
        /// <summary>
        /// results of filtered inertia speed
        /// </summary>
        [XmlIgnore]
        public List<double[]> FilteredVelocityResults { get; set; }
        /// <summary>
        /// results of elastic torque
        /// </summary>
        [XmlIgnore]
        public List<double[]> ElasticTorqueResults { get; set; }
        /// <summary>
        /// results of shaft torque
        /// </summary>
        [XmlIgnore]
        public List<double[]> ShaftTorqueResults { get; set; }
        /// <summary>
        /// stress of ref shaft's torque
        /// </summary>
        [XmlIgnore]
        public List<double[]> StressResults { get; set; }
        /// <summary>
        /// results of relative displacement
        /// </summary>
        [XmlIgnore]
        public List<List<double>> RelDiaplacements { get; set; }
        /// <summary>
        /// results of application factors
        /// </summary>
        [XmlIgnore]
        public List<List<double>> ApplicationFactors { get; set; }
        /// <summary>
        /// results of peak torques at ice impact
        /// </summary>
        [XmlIgnore]
        public List<List<double>> PeakTorquesIceImpact { get; set; }
        /// <summary>
        /// results of dissipate for TVC shaft
        /// </summary>
        [XmlIgnore]
        public List<double[]> HeatDissipateResults { get; set; }

        /// <summary>
        /// Its Index is used as a 1-based position into ShaftTorqueResults when the sweeps extract
        /// reference-shaft torques.
        /// </summary>
        private Stiffness _worstCriteriaShaft;

        #region CalculateForcedVibration
        /// <summary>
        /// Returns false when any exception is thrown or a speed filter error is flagged, true
        /// otherwise. The three ref strings come from the last simulation run; in the sweep paths
        /// calculationTime is then replaced by the total elapsed time of the whole sweep. Every
        /// sweep branch requires an IceExcitationPattern other than "No Case"; anything else falls
        /// to a single run with the current angle and speed.
        /// </summary>
        public bool CalculateForcedVibration(LoadCaseIceClass lcIceClass, ref string methodName, ref string timeStep,
            ref string calculationTime)
        {           
            try
            {
                // Original angle and speed, restored into the input after the final rerun.
                double iceImpactingPhaseAngle = _tvcTransientData.IceImpactingPhaseAngle;
                double runningSpeed = _tvcTransientData.FreeWaterRunningRpm;
                double finalResultSpeed = runningSpeed;
                double finalResultAngle = iceImpactingPhaseAngle;
                System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
                watch.Start();
                bool runTransientVibration=true;

                // Phase-angle sweep at the current running speed.
                if (_tvcTransientData.IsFindWorstExciAngle && _tvcTransientData.PhaseAngles != null && !_tvcTransientData.IsRunSimulationForSpeedRange&& lcIceClass.IceExcitationPattern != "No Case")
                {
                    List<double> steps = _tvcTransientData.PhaseAngles;
                    double worstCasePeakTorqueAngle;
                    var solution = CalculateWorstCase(true, lcIceClass, steps, out worstCasePeakTorqueAngle,
                        out double worstTorqueAmplitudeAngle);
                    // The angle with the highest peak torque is always recorded; the
                    // highest-amplitude angle is added as a second entry only when it differs by
                    // more than 0.001. For example 30 and 45 give two entries, 30 and 30.0005 give
                    // one.
                    _tmResult.WorstPhaseAngles.Add(worstCasePeakTorqueAngle, solution[worstCasePeakTorqueAngle]);
                    if (Math.Abs(worstTorqueAmplitudeAngle - worstCasePeakTorqueAngle) > 0.001)
                    {
                        _tmResult.WorstPhaseAngles.Add(worstTorqueAmplitudeAngle, solution[worstTorqueAmplitudeAngle]);
                    }
                    // Keeps the [max, min, half-range] triple for every swept angle.
                    _tmResult.TorquesWithPhaseAngles = solution;
                    finalResultAngle = worstCasePeakTorqueAngle;
                    _tmResult.WorstAngle = worstCasePeakTorqueAngle;
                }
                else if (_tvcTransientData.IsRunSimulationForSpeedRange && _tvcTransientData.PropellerRpmSteps != null && !_tvcTransientData.IsFindWorstExciAngle&& lcIceClass.IceExcitationPattern != "No Case")
                {
                    List<double> steps = _tvcTransientData.PropellerRpmSteps;
                    double worstPeakTorqueSpeed, worstTorqueAmplitudeSpeed;
                    var solution = CalculateWorstCase(false, lcIceClass, steps, out worstPeakTorqueSpeed, out worstTorqueAmplitudeSpeed);
                    _tmResult.WorstFreeWaterRpms.Add(worstPeakTorqueSpeed, solution[worstPeakTorqueSpeed]);
                    if (Math.Abs(worstTorqueAmplitudeSpeed - worstPeakTorqueSpeed) > 0.001)
                    {
                        _tmResult.WorstFreeWaterRpms.Add(worstTorqueAmplitudeSpeed, solution[worstTorqueAmplitudeSpeed]);
                    }
                    finalResultSpeed = worstPeakTorqueSpeed;
                    _tmResult.WorstSpeed = worstPeakTorqueSpeed;
                }
                else if (_tvcTransientData.IsRunSimulationForSpeedRange && _tvcTransientData.IsFindWorstExciAngle && _tvcTransientData.PropellerRpmSteps!=null && _tvcTransientData.PhaseAngles!=null&& lcIceClass.IceExcitationPattern != "No Case")
                {
                    double worstPeakSpeedTorque = 0, worstResultSum = 0, worstPeakSumAngle=0, worstPeakSumSpeed=0;

                    double sumPeakSpeedTorque = 0;
                    List<double> worstResult = new List<double>();
                    List<double> worstResultSumSpeed = new List<double>();

                    foreach (double speedStep in _tvcTransientData.PropellerRpmSteps)
                    {
                        // Overwrites the input speed for this sweep; the original goes back after
                        // the final rerun.
                        _tvcTransientData.FreeWaterRunningRpm = speedStep;

                        var solution = CalculateWorstCase(true, lcIceClass, _tvcTransientData.PhaseAngles,
                            out double worstPeakTorqueRpm, out double worstTorqueAmplitudeRpm);
                        // Moves the progress base past this speed's angle sweep so the next sweep
                        // continues the count. With 12 angles and a base of 0, the second speed
                        // reports 13 to 24.
                        _initialIterationNumber = _initialIterationNumber+ _tvcTransientData.PhaseAngles.Count;
                        if (solution[worstPeakTorqueRpm][0] >= worstPeakSpeedTorque)
                        {
                            worstPeakSpeedTorque = solution[worstPeakTorqueRpm][0];
                            finalResultSpeed = speedStep;
                            finalResultAngle = worstPeakTorqueRpm;
                            worstResult = solution[worstPeakTorqueRpm];
                        }

                        if (solution[worstTorqueAmplitudeRpm][2] >= worstResultSum)
                        {
                            worstResultSum = solution[worstTorqueAmplitudeRpm][2];
                            worstPeakSumSpeed = speedStep;
                            worstPeakSumAngle = worstTorqueAmplitudeRpm;
                            worstResultSumSpeed = solution[worstTorqueAmplitudeRpm];
                            sumPeakSpeedTorque = solution[worstTorqueAmplitudeRpm][0];
                        }
                    }

                    _tmResult.WorstPhaseAngles.Add(finalResultAngle, worstResult);

                    // The amplitude-worst pair is added only when both its angle and its peak
                    // torque differ from the peak-worst pair by more than 0.001.
                    if (Math.Abs(finalResultAngle - worstPeakSumAngle) > 0.001 && Math.Abs(worstPeakSpeedTorque- sumPeakSpeedTorque) > 0.001 )
                    {
                        _tmResult.WorstPhaseAngles.Add(worstPeakSumAngle, worstResultSumSpeed);
                    }

                    _tmResult.WorstFreeWaterRpms.Add(finalResultSpeed, worstResult);
                   
                    if (Math.Abs(finalResultSpeed - worstPeakSumSpeed) > 0.001 && Math.Abs(worstPeakSpeedTorque - sumPeakSpeedTorque) > 0.001)
                    {
                        _tmResult.WorstFreeWaterRpms.Add(worstPeakSumSpeed, worstResultSumSpeed);
                    }
                    _tmResult.WorstAngle = finalResultAngle;
                    _tmResult.WorstSpeed = finalResultSpeed;
                }
                else
                {
                    // Single run with inIteration false, so the engine, motor and turbine time
                    // histories are stored.
                    CalculateTransientVibration(lcIceClass, out methodName, out timeStep, out calculationTime, false);
                    runTransientVibration = false;
                    if (_showProgressAtLoadCaseLevel)
                    {
                        if (_updateProcessBarEventHandle != null)
                        {
                            if (_owner != null)
                            {
                                // Advances progress by one simulation as long as that stays within
                                // the total.
                                if (_initialIterationNumber + 1 <= _totalIterationNumber)
                                {
                                    _initialIterationNumber++;
                                    _owner.Invoke(_updateProcessBarEventHandle, _totalIterationNumber, _initialIterationNumber);
                                }
                            }
                        }
                    }
                }
                // Reruns the chosen worst angle and speed as a full run, so the result object ends
                // up holding that case's complete histories rather than the last sweep step's
                // reduced data.
                if (runTransientVibration)
                {
                    _tvcTransientData.IceImpactingPhaseAngle = finalResultAngle;
                    _tvcTransientData.FreeWaterRunningRpm = finalResultSpeed;
                    CalculateTransientVibration(lcIceClass, out methodName, out timeStep, out calculationTime, false);
                    watch.Stop();
                    // Total sweep time in seconds: 12345 ms becomes "12.345 S".
                    calculationTime = watch.ElapsedMilliseconds / 1000.0 + " S";
                    _tvcTransientData.FreeWaterRunningRpm = runningSpeed;
                    _tvcTransientData.IceImpactingPhaseAngle = iceImpactingPhaseAngle;
                }
            }
            catch
            {
                // On this path the input's phase angle and running speed are not put back.
                return false;
            }
            if (this.WithSpeedFilterError)
                return false;

            return true;
        }
        #endregion
        /// <summary>
        /// Runs one reduced simulation (inIteration true) for each step value, treated as a phase
        /// angle or as a propeller rpm. From each run it extracts [max, min, half-range] of the
        /// reference shaft torque inside the ice-impact window and keys that triple by step. The
        /// out values are the steps with the largest peak (index 0) and the largest half-range
        /// (index 2). An empty step list makes GetHighestValue throw, and that exception reaches
        /// CalculateForcedVibration's catch.
        /// </summary>
        private Dictionary<double,List<double>>  CalculateWorstCase(bool isCriteriaPhaseAngle, LoadCaseIceClass lcIceClass,
            List<double> steps, out double worstCasePeakTorque, out double worstTorqueAmplitude)
        {
            int index = _worstCriteriaShaft.Index;
            var worstCaseResult = new Dictionary<double, List<double>>();
            //find criteria shaft and max torque
            
            bool isFirstStep = true;
            List<double> velocityReach0 = new List<double>();
            bool hasAtLeastOneReach0 = false;
            int count = 1;
            foreach (double step in steps)
            {
                if (isCriteriaPhaseAngle) _tvcTransientData.IceImpactingPhaseAngle = step;
                else _tvcTransientData.FreeWaterRunningRpm = step;

                // isFirstStep stays true only while steps equal the first one within 0.001, and it
                // is passed on as needUpdateCylinderPressure. Steps [0, 0, 10, 0] give true, true,
                // false, false.
                if (isFirstStep && Math.Abs(step - steps[0]) > 0.001)
                {
                    isFirstStep = false;
                }
                CalculateTransientVibration(lcIceClass,
                    out string methodName, out string timeStep, out string calculationTime, true, isFirstStep);

                if (_showProgressAtLoadCaseLevel)
                {
                    if (_updateProcessBarEventHandle != null)
                    {
                        if (_owner != null)
                        {
                            // Reports base + count for the step just finished; the bound check
                            // uses the size of the whole sweep.
                            if (_initialIterationNumber + steps.Count <= _totalIterationNumber)
                            {
                                _owner.Invoke(_updateProcessBarEventHandle, _totalIterationNumber, _initialIterationNumber + count);
                            }
                        }
                    }
                }
                count = count + 1;

                // The window spans the first through the last sample with positive ice load (end
                // exclusive). These indices are not clamped here; with no positive sample the
                // start is -1 and the later RemoveRange throws.
                int indexOfImpactStart = _tmResult.LoadResults.FindIndex(t => t > 0);
                int indexEndOfImpact = _tmResult.LoadResults.FindLastIndex(t => t > 0) + 1;


                // A stopped run records the current phase angle. In speed mode the list is stored
                // under the current rpm only if that rpm is not already a key. The same list
                // object keeps receiving angles, so anything added later is also visible under
                // keys stored earlier.
                if (_velocityReach0)
                {
                    hasAtLeastOneReach0 = true;
                    velocityReach0.Add(_tvcTransientData.IceImpactingPhaseAngle);
                    if (!isCriteriaPhaseAngle && !_tmResult.ShutDownSpeedAndAngles.ContainsKey(_tvcTransientData.FreeWaterRunningRpm)) _tmResult.ShutDownSpeedAndAngles.Add(_tvcTransientData.FreeWaterRunningRpm, velocityReach0);
                }
                // A repeated step value keeps the result of its first run.
                if (!worstCaseResult.ContainsKey(step))
                    worstCaseResult.Add(step, GetWorstAngleRefShaftTorques(indexOfImpactStart, indexEndOfImpact, index));

                // The result object is cleaned only after this step's LoadResults and shaft
                // torques have been read.
                _tmResult.CleanResults();
            }

            // In angle mode one entry is stored for the sweep's rpm, holding every angle that
            // stopped.
            if(isCriteriaPhaseAngle& hasAtLeastOneReach0)
                if (!_tmResult.ShutDownSpeedAndAngles.ContainsKey(_tvcTransientData.FreeWaterRunningRpm))
                {
                    _tmResult.ShutDownSpeedAndAngles.Add(_tvcTransientData.FreeWaterRunningRpm, velocityReach0);
                }

            // Both maxima come from these same values, so the lookups below always find a match.
            // The first key within 1e-9 wins, whatever the tie rule in GetHighestValue picks.
            var maxTorque = GetHighestValue(worstCaseResult.Values.ToList(),0);
            var maxTorqueAmpy = GetHighestValue(worstCaseResult.Values.ToList(), 2);

            worstCasePeakTorque = worstCaseResult.FirstOrDefault(x => Math.Abs(x.Value[0] - maxTorque) < 1e-9).Key;
            worstTorqueAmplitude = worstCaseResult.FirstOrDefault(x => Math.Abs(x.Value[2] - maxTorqueAmpy) < 1e-9).Key;

            return worstCaseResult;
        }
        #region Transient Liner Vibration
        /// <summary>
        /// Runs one simulation from initialization through post-processing into _tmResult.
        /// inIteration true skips storing the engine, motor and turbine torque histories;
        /// needUpdateCylinderPressure goes straight to Initialize, which must run first because the
        /// step size, force lists and matrices read below come from it.
        /// </summary>
        private void CalculateTransientVibration(LoadCaseIceClass lcIceClass,
            out string methodName, out string timeStep, out string calculationTime, bool inIteration, bool needUpdateCylinderPressure = true)
        {
            _tvcTransientData.Initialize(lcIceClass,needUpdateCylinderPressure);

            //calculate liner vibration
            _deltaT = _tvcTransientData.TimeStep;
            // Step count is whole steps per blade period times revolutions: a period-to-step ratio
            // of 50.0 and 20 revolutions give j = 1000.
            int j = (int)(_tvcTransientData.BladePeriod / _deltaT) * _tvcTransientData.TotalPropellerRevolutions;
            // The cast avoids integer division: with j = 1000, 5 revolutions before impact and 20
            // in total, impact starts after step 250.
            _timePointStartIceImpacting = j * ((double)_tvcTransientData.RevBeforeIceImpact / _tvcTransientData.TotalPropellerRevolutions);
            double[] timeArr = new double[j];
            for (int i = 0; i < j; i++)
            {
                timeArr[i] = i * _deltaT;
            }
            // Only placeholders; Newmark replaces both through its out parameters.
            List<double[]> displacement = new List<double[]>(j + 100);
            List<double[]> velocity = new List<double[]>(j + 100);
            List<double[]> odeResults = new List<double[]>();
            DateTime startCalculationTime = DateTime.Now;
            bool toFilterSpeed = _tvcTransientData.ToFilterSpeed;

            // These references are taken after Initialize so that they belong to this run.
            _tmResult.GasTorqueResults = _tvcTransientData.GasForceResults;
            _tmResult.MassTorqueResults = _tvcTransientData.MassForceResults;
            _tmResult.IceTorquesWithAngleResults = _tvcTransientData.IceTorquesWithAngle;
            _tmResult.TotalAngles = _tvcTransientData.TotalAngles;
            // Cleared before integration so a stop from the previous run is not reported again.
            _velocityReach0 = false;
            if (IsNewmarkMethod)
            {
                Newmark(timeArr, _deltaT, _tvcTransientData.Displacement0(), _tvcTransientData.Velocity0(), _tvcTransientData.Acceleration0(),
                    out displacement, out velocity, out List<double[]> acceleration, toFilterSpeed);
                methodName = "NewMark";
            }
            else
            {
                odeResults = OdeExplicitRk45(timeArr, _tvcTransientData.Displacement0(), _tvcTransientData.Velocity0(), _deltaT, toFilterSpeed);
                methodName = "RuggeKutta";
            }

            DateTime calculationEndTime = DateTime.Now;
            // Wall time of the integration alone, for example "01m 02.500s".
            calculationTime = (calculationEndTime - startCalculationTime).ToString(@"mm\m\ ss\.fff") + "s";
            // Reports the full step count, before it is clipped to the ice excitation length.
            timeStep = j.ToString("F0");
            //save liner vibration results, the number saved here is limited.
            if (_tvcTransientData.IceExcitationList.Count < j) j = _tvcTransientData.IceExcitationList.Count;
            // A stride of 1 keeps every step. limitCount, the possibly clipped j, sizes every
            // per-element result array below.
            int count = 1;
            int limitCount = j;
            _tmResult.TimeResults = new List<double>();
            _tmResult.LoadResults = new List<double>();
            for (int i = 0; i < j; i += count)
            {
                double time = timeArr[i];
                // Dividing by 1000 turns, for example, 250000 into 250, matching the kN·m torques
                // below.
                double iLoad = _tvcTransientData.IceExcitationList[i] / 1000;
                _tmResult.TimeResults.Add(time);
                _tmResult.LoadResults.Add(iLoad);
            }

            double[] loadResults = _tmResult.LoadResults.ToArray();
            // ConvertDoubleArray is applied to the array and its return value is not used; the
            // list is rebuilt from that array.
            loadResults.ConvertDoubleArray<MomentOfForce>();
            _tmResult.LoadResults = loadResults.ToList();
            // Per-cylinder and per-engine torque histories are stored only for full runs with
            // diesel engines whose excitation is not neglected.
            if (TvcDataModel.Current.GetElements<DieselEngine>().Count > 0 && !_tvcTransientData.NeglectEngineExcitation&& !inIteration)
            {
                _tmResult.GasTorqueInTimeResults.Clear();
                _tmResult.MassTorqueInTimeResults.Clear();
                _tmResult.TotalGasTorqueInTimeResults.Clear();
                _tmResult.TotalMassTorqueInTimeResults.Clear();

                // The copy constructors copy the entries before the source dictionaries are
                // cleared below; the lists they refer to are the same objects.
                _tmResult.TotalGasTorqueInTimeResults =
                    new Dictionary<int, List<double>>(_tvcTransientData.GasForces);
                _tmResult.TotalMassTorqueInTimeResults =
                    new Dictionary<int, List<double>>(_tvcTransientData.MassForces);
                foreach (DieselEngine de in _tvcTransientData.DieselEngines)
                {
                    _tmResult.GasTorqueInTimeResults.Add(de.Index, _tvcTransientData.GasForceCyl[de.Index]);
                    _tmResult.MassTorqueInTimeResults.Add(de.Index, _tvcTransientData.MassForceCyl[de.Index]);
                    foreach (Cylinder cy in de.ListCylinder())
                    {
                        _tmResult.GasTorqueInTimeResults[de.Index][cy.Index]
                            .ConvertDoubleArray<MomentOfForce>();
                        _tmResult.MassTorqueInTimeResults[de.Index][cy.Index].ConvertDoubleArray<MomentOfForce>();
                    }
                    _tmResult.TotalGasTorqueInTimeResults[de.Index].ConvertDoubleArray<MomentOfForce>();
                    _tmResult.TotalMassTorqueInTimeResults[de.Index].ConvertDoubleArray<MomentOfForce>();
                    _tmResult.GasTorqueResults[de.Index].ConvertDoubleArray<MomentOfForce>();
                    _tmResult.MassTorqueResults[de.Index].ConvertDoubleArray<MomentOfForce>();
                }
            }
            // Cleared after every run, full or reduced, so per-cylinder force data never carries
            // over into the next run.
            _tvcTransientData.GasForceCyl.Clear();
            _tvcTransientData.MassForceCyl.Clear();
            _tvcTransientData.GasForces.Clear();
            _tvcTransientData.MassForces.Clear();

            // Motor and turbine histories are stored by reference, and only for full runs.
            if (TvcDataModel.Current.GetElements<ElectricMotor>().Count > 0 && !inIteration)
            {
                _tmResult.MotorTorqueInTimeResults = _tvcTransientData.MotorTorques;
            }
            if (TvcDataModel.Current.GetElements<GasTurbine>().Count > 0 && !inIteration)
            {
                _tmResult.GasTurbineTorqueInTimeResults = _tvcTransientData.GasTurbineTorques;
            }
            if (TvcDataModel.Current.GetElements<SteamTurbine>().Count > 0 && !inIteration)
            {
                _tmResult.SteamTurbineTorqueInTimeResults = _tvcTransientData.SteamTurbineTorques;
            }

            //calculate other canshu
            VelocityResults = new List<double[]>(_tvcTransientData.MassAmount + 10);
            // Fresh lists per run; the MassAmount + 10 capacity is only a sizing hint.
            FilteredVelocityResults = new List<double[]>(_tvcTransientData.MassAmount + 10);
            ElasticTorqueResults = new List<double[]>(_tvcTransientData.MassAmount + 10);
            ShaftTorqueResults = new List<double[]>(_tvcTransientData.MassAmount + 10);
            StressResults = new List<double[]>(_tvcTransientData.MassAmount + 10);
            RelDiaplacements = new List<List<double>>(_tvcTransientData.MassAmount + 10);
            ApplicationFactors = new List<List<double>>(_tvcTransientData.MassAmount + 10);
            HeatDissipateResults = new List<double[]>(_tvcTransientData.MassAmount + 10);

            {
                int i = 0;
                int massAmount = _tvcTransientData.MassAmount;
                // Inertias are processed in Node order, and Node - 1 is their column in the
                // integrator output rows, one row per time step.
                foreach (Inertia p in TvcDataModel.Current.GetElements<Inertia>().Cast<Inertia>().OrderBy(element => element.Node).ToList())
                {
                    double[] speedArray = new double[limitCount];
                    double[] filteredSpeedArray = new double[limitCount];
                    double effectiveRatio = p.RpmRatio;
                    i = 0;
                    for (int j1 = 0; j1 < j; j1 += count)
                    {
                        if (IsNewmarkMethod)
                        {  
                            // Rad/s to rpm scaled by the inertia's rpm ratio: 10 rad/s × 30 / π ≈
                            // 95.49 rpm, and with a ratio of 2 it is ≈ 190.99 rpm.
                            speedArray[i] = velocity[j1][p.Node - 1] * 30 / Math.PI * effectiveRatio;
                        }
                        else
                        {
                            // Runge–Kutta rows hold all angles first and then all velocities, so
                            // the speed of node n sits at massAmount + n - 1.
                            speedArray[i] = odeResults[j1][massAmount + p.Node - 1] * 30 / Math.PI * effectiveRatio;
                        }
                        if (toFilterSpeed)
                        {
                            if (this._filteredVelocityRad.Count > 0)
                            {
                                // Filtered row j1 holds the filter output after step j1 + 1. Row
                                // and column indices past the end, such as for the last step or a
                                // stopped run, reuse the last available value. With no rows at all
                                // the filtered speeds stay 0.
                                int rowIndex = j1;
                                int nodeIndex = p.Node - 1;
                                if (rowIndex >= this._filteredVelocityRad.Count)
                                    rowIndex = this._filteredVelocityRad.Count - 1;
                                if (nodeIndex >= this._filteredVelocityRad[rowIndex].Length)
                                    nodeIndex = this._filteredVelocityRad[rowIndex].Length - 1;
                                filteredSpeedArray[i] = this._filteredVelocityRad[rowIndex][nodeIndex] * 30 / Math.PI * effectiveRatio;
                            }
                        }
                        i++;
                    }
                    VelocityResults.Add(speedArray);
                    if (toFilterSpeed)
                    {
                        FilteredVelocityResults.Add(filteredSpeedArray);
                    }
                }
                // Emptied after use; the next integrator call creates a new list anyway.
                _filteredVelocityRad.Clear();
                Propeller pro = _tvcTransientData.Propeller;
                // MCR speed and the propeller's rpm ratio are used to scale the rated speed to
                // each shaft's own ratio.
                double mcrSpeed = pro.SpeedMCR.ConvertTo(RotationalSpeed.rpm);
                double proRatio = pro.RpmRatio;

                // Shafts are processed in Node order, so position k in ShaftTorqueResults is the
                // k-th stiffness by Node; index-based lookups elsewhere rely on this.
                foreach (Stiffness s in TvcDataModel.Current.GetElements<Stiffness>().Cast<Stiffness>().OrderBy(element => element.Node).ToList())
                {
                    double[] elasticTorqueArray = new double[limitCount];
                    double[] shaftTorqueArray = new double[limitCount];
                    double[] stressArray = new double[limitCount];
                    List<double> relDisplacements = new List<double>();
                    List<double> appFactors = new List<double>();
                    double effectiveRatio = s.RpmRatio;
                    // Destination and original inertias; when either is missing its angle and
                    // speed stay 0 in the torque formulas.
                    Inertia inertia1 = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, s.DestinationInertiaOid) as Inertia;
                    Inertia inertia2 = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, s.OriginalInertiaOid) as Inertia;
                    double theRunningRpm = mcrSpeed * (effectiveRatio / proRatio);//RunningRPM(rating power)
                    // MCR torque in kN·m from power in kW and speed in rpm: 1000 kW at 100 rpm
                    // gives 1000 × 30 / (100 × π) ≈ 95.49 kN·m.
                    double theMcrTorque = s.TransferredMcrPower.ConvertTo(RateOfEnergy.kW) * 30d / (theRunningRpm * Math.PI);
                    i = 0;
                    for (int j1 = 0; j1 < j; j1 += count)
                    {
                        double currentStiffness = 0, theta2 = 0, speedInertia1 = 0, speedInertia2 = 0;
                        if (IsNewmarkMethod)
                        {
                            if (inertia1 != null)
                            {
                                // currentStiffness receives the destination inertia's angle scaled
                                // by the shaft's rpm ratio, not a stiffness value.
                                currentStiffness = displacement[j1][inertia1.Node - 1] * effectiveRatio;
                                speedInertia1 = velocity[j1][inertia1.Node - 1] * effectiveRatio;
                            }
                            if (inertia2 != null)
                            {
                                theta2 = displacement[j1][inertia2.Node - 1] * effectiveRatio;
                                speedInertia2 = velocity[j1][inertia2.Node - 1] * effectiveRatio;
                            }
                        }
                        else
                        {
                            if (inertia1 != null)
                            {
                                currentStiffness = odeResults[j1][inertia1.Node - 1] * effectiveRatio;
                                speedInertia1 = odeResults[j1][inertia1.Node - 1 + massAmount] * effectiveRatio;
                            }
                            if (inertia2 != null)
                            {
                                theta2 = odeResults[j1][inertia2.Node - 1] * effectiveRatio;
                                speedInertia2 = odeResults[j1][inertia2.Node - 1 + massAmount] * effectiveRatio;
                            }
                        }
                        // Elastic torque is stiffness times the twist (original minus destination
                        // angle): 2e6 N·m/rad × 0.01 rad = 20000 N·m.
                        double elasticTorque = s.TorsionalStiffness.ConvertTo(RotationalStiffness.NewtonMeter) * (theta2 - currentStiffness);
                        // The damping torque uses the relative damping for the current speed pair
                        // and is divided by the squared rpm ratio.
                        double shaftTorque = elasticTorque + (speedInertia2 - speedInertia1) *
                            _tvcTransientData.CalculateRelativeDamping(s, speedInertia2, speedInertia1) / Math.Pow(effectiveRatio, 2);
                        // Division by 1000 gives kN·m. The stress line below multiplies kN·m by
                        // Radius and divides by PolarMomentOfInertia × 1000, which works out to
                        // MPa when radius is in m and polar moment in m^4.
                        elasticTorqueArray[i] = elasticTorque / 1000;
                        shaftTorqueArray[i] = shaftTorque / 1000;
                        // convert MPa
                        stressArray[i] = shaftTorqueArray[i] * s.Radius / (s.PolarMomentOfInertia * 1000);

                        // Only couplings and dampers record relative twist in degrees; other
                        // shafts keep an empty list so positions still match the stiffness order.
                        if (s is Coupling || s is DamperStiffness)
                        {
                            relDisplacements.Add((theta2 - currentStiffness) * (180 / Math.PI));
                        }
                        // Computed before unit conversion, so both values are in kN·m: 47.7 /
                        // 95.49 ≈ 0.5.
                        appFactors.Add(shaftTorqueArray[i] / theMcrTorque);
                        i++;
                    }
                    // The unit conversions run only after the application factors have used the
                    // raw kN·m values.
                    elasticTorqueArray.ConvertDoubleArray<MomentOfForce>();
                    ElasticTorqueResults.Add(elasticTorqueArray);//kNm
                    shaftTorqueArray.ConvertDoubleArray<MomentOfForce>();
                    ShaftTorqueResults.Add(shaftTorqueArray);//kNm
                    stressArray.ConvertDoubleArray<Stress>();
                    StressResults.Add(stressArray);//M Pa
                    RelDiaplacements.Add(relDisplacements);//deg
                    ApplicationFactors.Add(appFactors);
                }

                // The raw integration arrays are no longer needed once speeds and torques are
                // extracted.
                velocity.Clear();
                displacement.Clear();
                // Must run while this run's ShaftTorqueResults and _tmResult.LoadResults are still
                // filled.
                PeakTorquesIceImpact = GetAllPeakTorques();

                _tmResult.PeakTorquesIceImpact.Clear();
                // Capacity is preset to the incoming count plus one before copying.
                _tmResult.PeakTorquesIceImpact.Capacity = PeakTorquesIceImpact.Count + 1;

                foreach (var peakTorqueIceImpact in PeakTorquesIceImpact)
                {
                    _tmResult.PeakTorquesIceImpact.Add(peakTorqueIceImpact.ToList());
                }

                PeakTorquesIceImpact.Clear();

                _tmResult.InertiaSpeedResults.Clear();
                _tmResult.InertiaSpeedResults.Capacity = VelocityResults.Count + 1;

                foreach (double[] v in VelocityResults)
                {
                    _tmResult.InertiaSpeedResults.Add(v.ToList());//rpm
                }
                VelocityResults.Clear();

                if (toFilterSpeed)
                {
                    _tmResult.FilteredSpeed.Clear();
                    _tmResult.FilteredSpeed.Capacity = FilteredVelocityResults.Count + 1;

                    foreach (double[] v in FilteredVelocityResults)
                    {
                        _tmResult.FilteredSpeed.Add(v.ToList());//rpm
                    }
                    FilteredVelocityResults.Clear();
                }

                _tmResult.ElasticTorqueResults.Clear();
                _tmResult.ElasticTorqueResults.Capacity = ElasticTorqueResults.Count + 1;

                foreach (double[] v in ElasticTorqueResults)
                {
                    _tmResult.ElasticTorqueResults.Add(v.ToList());
                }
                ElasticTorqueResults.Clear();

                // ShaftTorqueResults is not cleared after copying, unlike the other lists, and
                // CalculateWorstCase reads it through GetWorstAngleRefShaftTorques after this
                // method returns.
                _tmResult.ShaftTorqueResults.Clear();
                _tmResult.ShaftTorqueResults.Capacity = ShaftTorqueResults.Count + 1;

                foreach (double[] v in ShaftTorqueResults)
                {
                    _tmResult.ShaftTorqueResults.Add(v.ToList());
                }

                _tmResult.ShaftStressResults.Clear();
                _tmResult.ShaftStressResults.Capacity = StressResults.Count + 1;

                foreach (double[] v in StressResults)
                {
                    _tmResult.ShaftStressResults.Add(v.ToList());
                }
                StressResults.Clear();

                _tmResult.RelDisplacements.Clear();
                _tmResult.RelDisplacements.Capacity = RelDiaplacements.Count + 1;
                foreach (List<double> v in RelDiaplacements)
                {
                    // Inner lists are stored by reference; clearing RelDiaplacements afterwards
                    // empties only the outer list.
                    _tmResult.RelDisplacements.Add(v);//degree
                }
                RelDiaplacements.Clear();

                _tmResult.ApplicationFactors.Clear();
                _tmResult.ApplicationFactors.Capacity = ApplicationFactors.Count + 1;
                foreach (List<double> v in ApplicationFactors)
                {
                    _tmResult.ApplicationFactors.Add(v);
                }
                ApplicationFactors.Clear();
            }

        }
        #endregion
        /// <summary>
        /// Newmark Method
        /// </summary>
        private void Newmark(double[] t, double deltaT, Matrix displacement0, Matrix velocity0, Matrix acceleration0,
            out List<double[]> displacement, out List<double[]> velocity, out List<double[]> acceleration, bool toFilterSpeed)
        {
            // Newmark integration with β = 0.25 and γ = 0.5 (constant average acceleration). Each
            // step solves (K + a0·M + a1·C)·u = F + M·(…) + C·(…) for the new angles, then updates
            // acceleration and velocity. Output gets one row per time step, with zero rows once
            // the run stops. Speeds in rad/s, raw or filtered, are fed back into the external
            // force and, for "Dominating order" damping, into the damping matrix.
            int massAmount = _tvcTransientData.MassAmount;
            Matrix stiffness = _tvcTransientData.StiffnessMatrix;
            Matrix mass = _tvcTransientData.MassMatrix;
            // a0 = 1/(β·Δt²), a1 = γ/(β·Δt), a2 = 1/(β·Δt); with Δt = 0.001 these are 4e6, 2000
            // and 4000.
            double currentCoff = 1d / (0.25 * deltaT * deltaT);
            double lastCoff = 0.5 / (0.25 * deltaT);
            double accelCofff = 1d / (0.25 * deltaT);
            double lastVeloctyCoff = 1d;
            double lastAccelerationCoff = 1d;
            // The Δt/2·(γ/β − 2) damping term on acceleration is 0 for these β and γ; the velocity
            // and acceleration coefficients of 1 are γ/β − 1 and 1/(2β) − 1.
            double lastAcceFilterCoff = deltaT / 2 * 0;
            double filterCoff = deltaT * 0.5;
            double tCof = 0.5 * deltaT;
            int length = t.Count();
            displacement = new List<double[]>(length + 100);
            velocity = new List<double[]>(length + 100);
            acceleration = new List<double[]>(length + 100);

            // Row 0 is the initial state, so row i always matches t[i].
            displacement.Add(displacement0.GetColumnVector(0).CopyToArray());
            velocity.Add(velocity0.GetColumnVector(0).CopyToArray());
            _tvcTransientData.TimeStepLimit = length;
            _tvcTransientData.TimeStep = deltaT;

            _filteredVelocityRad = new List<double[]>();

            //for speed ode filter
            double[] lastFilteredVelocities = new double[massAmount];
            double[] lastFilteredAccelerations = new double[massAmount];

            double[] tempFilteredVelocityResult = new double[massAmount];
            double[] tempFilteredAccelerationResult = new double[massAmount];

            // Filter state starts at the initial speed with zero derivative, so a steady input
            // passes through unchanged from the first step.
            for (int m = 0; m < massAmount; m++)
            {
                lastFilteredVelocities[m] = velocity0[m, 0];
                tempFilteredAccelerationResult[m] = velocity0[m, 0];
                tempFilteredVelocityResult[m] = velocity0[m, 0];
            }

            bool alreadyStopped = false;

            var propeller = _tvcTransientData.Propeller;
            var motors = _tvcTransientData.Motors;
            var dieselEngines = _tvcTransientData.DieselEngines;
            var generator = _tvcTransientData.Generators;
            var gasTurbines = _tvcTransientData.GasTurbines;
            var steamTurbines = _tvcTransientData.SteamTurbines;
            // Effective stiffness; constant unless damping is regenerated each step.
            Matrix matrixLeft = stiffness + currentCoff * mass + lastCoff * _tvcTransientData.ShaftDampingMatrix;
            for (int i = 1; i < length; i++)
            {
                //update process bar
                if (!_showProgressAtLoadCaseLevel)
                {
                    if (_updateProcessBarEventHandle != null)
                    {
                        if (_owner != null)
                        {
                            // Progress is reported every 100 steps as base + i, only if the whole
                            // run fits within the total.
                            if (_initialIterationNumber + length <= _totalIterationNumber && i % 100 == 0)
                            {
                                _owner.Invoke(_updateProcessBarEventHandle, _totalIterationNumber, _initialIterationNumber + i);
                            }
                        }
                    }
                }

                // "Dominating order" damping changes the damping matrix at the end of every step,
                // so the left side must be rebuilt before the next solve.
                if (_tvcTransientData.DampingMethod == "Dominating order")
                {
                    matrixLeft = stiffness + currentCoff * mass + lastCoff * _tvcTransientData.ShaftDampingMatrix;
                }

                if (!alreadyStopped)
                {
                    // The load is evaluated at t[i]. The array passed as
                    // tempFilteredAccelerationResult holds the latest unfiltered velocities;
                    // tempFilteredVelocityResult holds the filtered ones when filtering is on,
                    // otherwise the raw ones.
                    Matrix matrixRight = _tvcTransientData.ExternalForce(t[i - 1] + deltaT, i, tempFilteredAccelerationResult,
                        tempFilteredVelocityResult, propeller, motors, dieselEngines, generator, gasTurbines,
                        steamTurbines) + mass * (currentCoff * displacement0
                        + accelCofff * velocity0 + lastVeloctyCoff * acceleration0) + _tvcTransientData.ShaftDampingMatrix
                        * (lastCoff * displacement0 + lastAccelerationCoff * velocity0 + lastAcceFilterCoff * acceleration0);

                    // Solving each step avoids keeping an inverse of a matrix that may change
                    // every step.
                    Matrix disTemp = matrixLeft.Solve(matrixRight);
                    // New acceleration from the angle change; the velocity then averages old and
                    // new acceleration over the step.
                    Matrix accelTemp = currentCoff * (disTemp - displacement0) - accelCofff * velocity0 - lastVeloctyCoff * acceleration0;
                    Matrix velTemp = velocity0 + filterCoff * acceleration0 + tCof * accelTemp;

                    displacement0 = disTemp;
                    acceleration0 = accelTemp;
                    velocity0 = velTemp;

                    // Raw velocities are the default feedback; filtering below may replace them.
                    tempFilteredVelocityResult = velocity0.GetColumnVector(0).CopyToArray();

                    //speed filter
                    tempFilteredAccelerationResult = velocity0.GetColumnVector(0).CopyToArray();

                    // After the impact starts, any inertia speed at or below zero stops the run,
                    // and every later row is zero.
                    if (i > _timePointStartIceImpacting && tempFilteredAccelerationResult.Min() <= 0)
                    {
                        alreadyStopped = true;
                        _velocityReach0 = true;
                    }

                    // Before the impact a non-positive speed stops the run only when filtering is
                    // on, and then it also flags the filter error; without filtering the run
                    // continues.
                    if (i <= _timePointStartIceImpacting && tempFilteredAccelerationResult.Min() <= 0 && toFilterSpeed)
                    {
                        alreadyStopped = true;
                        _velocityReach0 = true;
                        this.SpeedFilterErrorMessage = this.SpeedFilterErrorMessage+ "The propeller RPM free water running speed is too low to perform the speed filtering!";
                        WithSpeedFilterError = true;
                    }

                    // Only steps that did not stop are stored and filtered, which keeps
                    // velocity[i] and velocity[i - 1] valid for the filter.
                    if (!alreadyStopped)
                    {
                        //save results
                        displacement.Add(displacement0.GetColumnVector(0).CopyToArray());
                        velocity.Add(velocity0.GetColumnVector(0).CopyToArray());

                        if (toFilterSpeed)
                        {
                            // Filter state is updated in place, and its output becomes the speed
                            // fed back on the next step.
                            FilterSpeedWhileCalculating(velocity[i], velocity[i - 1], deltaT, ref lastFilteredVelocities, ref lastFilteredAccelerations);
                            tempFilteredVelocityResult = lastFilteredVelocities;
                        }
                    }

                    // update the damping matrix
                    if (_tvcTransientData.DampingMethod == "Dominating order")
                    {
                        // Regenerated from the speed that was just fed back, filtered when
                        // filtering is on.
                        _tvcTransientData.GenerateDampingMatrix(tempFilteredVelocityResult);
                    }
                }
                // Stopped steps add zero rows so the output still has one row per time point.
                if (alreadyStopped)
                {
                    double[] zeros = new double[massAmount];
                    displacement.Add(zeros);
                    velocity.Add(zeros);
                    continue;
                }

            }
        }

        /// <summary>
        /// Number algorithm to solve Ordinary Differential Equations
        /// </summary>
        /// <param name="t">time array, initial value fixed at t[0]</param>
        /// <param name="displacement0">initial displacement</param>
        /// <param name="velocity0">initial velocity</param>
        /// <param name="deltaT">time step</param>
        /// <returns>ode result: x[0] x[1] x[2]... x[n] x'[0] x'[1]... x'[n]</returns>
        private List<double[]> OdeExplicitRk45(double[] t, Matrix displacement0, Matrix velocity0, double deltaT, bool toFilterSpeed)
        {
            // The inverse mass matrix is computed once; only the damping block is rebuilt when
            // damping changes.
            int massAmount = _tvcTransientData.MassAmount;
            Matrix massInverse = _tvcTransientData.MassMatrix.Inverse();
            Matrix stiffness = _tvcTransientData.StiffnessMatrix;
            List<double[]> stepResults = new List<double[]>();
            Matrix unitZeroMatrix = new Matrix(massAmount, massAmount, 0);
            Matrix unitMatrix = Matrix.Identity(massAmount, massAmount);
            // State-space form y' = A·y + B·F with y = [angles; velocities] and A = [[0, I],
            // [−M⁻¹K, −M⁻¹C]].
            Matrix stiffnessMatrix = -1 * (massInverse * stiffness);
            Matrix damperMatrix = -1 * (massInverse * _tvcTransientData.ShaftDampingMatrix);

            Matrix a = new Matrix(2 * massAmount, 2 * massAmount, 0);
            Matrix y = new Matrix(2 * massAmount, 1, 0);
            // Angles fill rows 0 to massAmount − 1 and velocities the rest, the layout the
            // post-processing indexes into.
            y.SetMatrix(0, massAmount - 1, 0, 0, displacement0);
            y.SetMatrix(massAmount, 2 * massAmount - 1, 0, 0, velocity0);
            Matrix inverseMass = massInverse;
            // B places M⁻¹·F only in the velocity half, so external torque drives accelerations.
            Matrix b = new Matrix(2 * massAmount, massAmount, 0);
            b.SetMatrix(massAmount, 2 * massAmount - 1, 0, massAmount - 1, inverseMass);
            double[] velocityArr = new double[massAmount];
            double[] filteredVelocities = new double[massAmount];
            double[] filteredAccelerations = new double[massAmount];
            double[] tempFilteredAccelerations = new double[massAmount];
            // Filter state starts at the initial speeds with zero derivative.
            for (int i = 0; i < massAmount; i++)
            {
                filteredVelocities[i] = velocity0[i, 0];
                filteredAccelerations[i] = 0;
                velocityArr[i] = velocity0[i, 0];
                tempFilteredAccelerations[i] = velocity0[i, 0];
            }
            // Row 0 holds the initial state.
            stepResults.Add(y.GetColumnVector(0).CopyToArray());
            _tvcTransientData.TimeStep = deltaT;

            _filteredVelocityRad = new List<double[]>();

            int start = 1;
            bool alreadyStopped = false;
            var propeller = _tvcTransientData.Propeller;
            var motors = _tvcTransientData.Motors;
            var dieselEngines = _tvcTransientData.DieselEngines;
            var generator = _tvcTransientData.Generators;
            var gasTurbines = _tvcTransientData.GasTurbines;
            var steamTurbines = _tvcTransientData.SteamTurbines;
            // Classical fixed-step fourth-order Runge–Kutta; each iteration adds one row to
            // stepResults.
            for (int i = start; i < t.Length; i++)
            {
                if (_tvcTransientData.DampingMethod == "Dominating order")
                {
                    damperMatrix = -1 * (massInverse * _tvcTransientData.ShaftDampingMatrix);
                }

                // All four blocks are rewritten every step, though only the damping block can
                // change.
                a.SetMatrix(0, massAmount - 1, 0, massAmount - 1, unitZeroMatrix);
                a.SetMatrix(0, massAmount - 1, massAmount, 2 * massAmount - 1, unitMatrix);
                a.SetMatrix(massAmount, 2 * massAmount - 1, 0, massAmount - 1, stiffnessMatrix);
                a.SetMatrix(massAmount, 2 * massAmount - 1, massAmount, 2 * massAmount - 1, damperMatrix);

                _tvcTransientData.TimeStepLimit = i - 1;
                // Forces are taken at t[i], at t[i] + Δt/2 and at t[i] + Δt, the last one using
                // index i + 1.
                Matrix f1 = b * _tvcTransientData.ExternalForce(t[i], i, tempFilteredAccelerations, velocityArr, propeller, motors, dieselEngines, generator, gasTurbines, steamTurbines);
                Matrix f2 = b * _tvcTransientData.ExternalForce(t[i] + deltaT / 2.0, i, tempFilteredAccelerations, velocityArr, propeller, motors, dieselEngines, generator, gasTurbines, steamTurbines);
                // Both midpoint stages use the same load, so it is evaluated only once.
                Matrix f3 = f2;
                Matrix f4 = b * _tvcTransientData.ExternalForce(t[i] + deltaT, i + 1, tempFilteredAccelerations, velocityArr, propeller, motors, dieselEngines, generator, gasTurbines, steamTurbines);

                // The four slopes are combined with weights 1, 2, 2, 1 over Δt/6.
                Matrix k1 = a * y + f1;
                Matrix k2 = a * (y + (deltaT / 2.0) * k1) + f2;
                Matrix k3 = a * (y + (deltaT / 2.0) * k2) + f3;
                Matrix k4 = a * (y + deltaT * k3) + f4;

                Matrix k = k1 + 2.0 * k2 + 2.0 * k3 + k4;
                y = y + (deltaT / 6.0) * k;
                // velocityArr gets the raw speeds here and is replaced by the filtered ones below
                // when filtering is on; tempFilteredAccelerations keeps the raw speeds.
                for (int m = 0; m < massAmount; m++)
                {
                    velocityArr[m] = y[massAmount + m, 0];
                    tempFilteredAccelerations[m] = y[massAmount + m, 0];
                }
                // After the impact starts, a strictly negative speed ends the loop. The
                // Runge–Kutta path has no stop before the impact.
                if (i > _timePointStartIceImpacting && tempFilteredAccelerations.Min() < 0)
                {
                    alreadyStopped = true;
                    _velocityReach0 = true;
                    break;
                }
                // Stored before filtering, so the filter reads stepResults[i] and stepResults[i -
                // 1].
                stepResults.Add(y.GetColumnVector(0).CopyToArray());

                //speed filter
                if (toFilterSpeed)
                {
                    // The filtered speeds replace the feedback speeds for the next force and
                    // damping evaluation.
                    FilterSpeedWhileCalculating(stepResults[i], stepResults[i - 1], deltaT, ref filteredVelocities, ref filteredAccelerations);
                    filteredVelocities.CopyTo(velocityArr, 0);
                }

                // update the damping matrix
                if (_tvcTransientData.DampingMethod == "Dominating order")
                {
                    // Damping is regenerated from the speeds that are fed back.
                    _tvcTransientData.GenerateDampingMatrix(velocityArr);
                }
            }
            //add to meet length with time step setting
            if (alreadyStopped)
            {
                // The state at the stop is stored, with negative entries above index massAmount
                // set to 0, and zero rows fill the output up to t.Length.
                double[] temp = new double[2 * massAmount];
                for (int i = 0; i < 2 * massAmount; i++)
                {
                    temp[i] = y[i, 0];
                    if (i > massAmount && y[i, 0] < 0)
                    {
                        temp[i] = 0;
                    }
                }
                stepResults.Add(temp);
                while (stepResults.Count < t.Length)
                {
                    stepResults.Add(new double[2 * massAmount]);
                }
            }
            //add to meet length with iceExcitation list
            double lastIceExcitation = _tvcTransientData.IceExcitationList[_tvcTransientData.IceExcitationList.Count - 1];
            // Appends a copy of the last ice excitation value, so after a Runge–Kutta run the list
            // is one entry longer.
            _tvcTransientData.IceExcitationList.Add(lastIceExcitation);
            return stepResults;
        }

        /// <summary>
        /// Advances the second-order speed filter by one step Δt for every inertia using RK4 on the
        /// state [filtered speed, its derivative]. The raw speed is linearly interpolated, with the
        /// midpoint taken as the average of the previous and current values. Newmark rows hold
        /// speeds at index i, Runge–Kutta rows at index massAmount + i. The ref arrays are updated
        /// in place and one row of filtered speeds is appended to _filteredVelocityRad.
        /// </summary>
        private void FilterSpeedWhileCalculating(double[] currentStepResults, double[] previousStepResults, double deltaT, ref double[] lastFilteredVelocities, ref double[] lastFilteredAccelerations)
        {
            int massAmount = _tvcTransientData.MassAmount;
            double halfStep = deltaT / 2;

            double[] temp = new double[2];
            double[] newResults = new double[massAmount];
            for (int i = 0; i < massAmount; i++)
            {
                temp[0] = lastFilteredVelocities[i];
                temp[1] = lastFilteredAccelerations[i];

                // Midpoint input for the k2 and k3 stages.
                double currentMiddleResult = IsNewmarkMethod ? (previousStepResults[i] + currentStepResults[i]) / 2 :
                    (previousStepResults[i + massAmount] + currentStepResults[i + massAmount]) / 2;

                // k1 uses the previous step's speed, k4 the current one.
                double[] k1 = IsNewmarkMethod ? this.SpeedFilterOrder2(previousStepResults[i], temp, _tvcTransientData.FilterConstants[i]):
                this.SpeedFilterOrder2(previousStepResults[i + massAmount], temp, _tvcTransientData.FilterConstants[i]);

                double[] a = ArrayCal(temp, k1, halfStep);
                double[] k2 = this.SpeedFilterOrder2(currentMiddleResult, a, _tvcTransientData.FilterConstants[i]);
                a = ArrayCal(temp, k2, halfStep);

                double[] k3 = this.SpeedFilterOrder2(currentMiddleResult, a, _tvcTransientData.FilterConstants[i]);
                a = ArrayCal(temp, k3, deltaT);

                double[] k4 = IsNewmarkMethod ? this.SpeedFilterOrder2(currentStepResults[i], a, _tvcTransientData.FilterConstants[i]):
                this.SpeedFilterOrder2(currentStepResults[i + massAmount], a, _tvcTransientData.FilterConstants[i]);

                // Standard RK4 combination; with a constant input equal to the filtered speed and
                // zero derivative, all slopes are zero and the state stays unchanged.
                temp[0] = temp[0] + (deltaT / 6.0) * (k1[0] + 2 * k2[0] + 2 * k3[0] + k4[0]);
                temp[1] = temp[1] + (deltaT / 6.0) * (k1[1] + 2 * k2[1] + 2 * k3[1] + k4[1]);

                lastFilteredVelocities[i] = temp[0];
                lastFilteredAccelerations[i] = temp[1];
                newResults[i] = temp[0];
            }
            // One row per call, which keeps the filtered rows aligned with integration steps from
            // step 1 on.
            _filteredVelocityRad.Add(newResults);//for velocity speed
        }

        /// <summary>
        /// Derivative of the filter state: [y1, (u − y0)/τ² − 2·y1/τ], a critically damped filter
        /// whose steady state equals the input. filterConstant must be non-zero.
        /// </summary>
        private double[] SpeedFilterOrder2(double unFilteredSpeed, double[] y, double filterConstant)
        {
            return new[]{y[1],
                       -(1d / Math.Pow(filterConstant, 2d)) * y[0] - 2 * (1d/filterConstant) * y[1] + (1d / Math.Pow(filterConstant, 2d)) * unFilteredSpeed};
        }

        #region private functions
        /// <summary>
        /// Returns a new array array1 + array2·num; neither input is changed.
        /// </summary>
        private double[] ArrayCal(double[] array1, double[] array2, double num)
        {
            double[] c = ArrayMuilplyNum(array2, num);
            return ArrayAddArray(array1, c);
        }

        /// <summary>
        /// Element-wise sum sized by array1; array2 must be at least as long.
        /// </summary>
        private double[] ArrayAddArray(double[] array1, double[] array2)
        {
            double[] c = new double[array1.Count()];
            for (int i = 0; i < array1.Count(); i++)
            {
                c[i] = array1[i] + array2[i];
            }
            return c;
        }

        /// <summary>
        /// Returns a new scaled copy of array.
        /// </summary>
        private double[] ArrayMuilplyNum(double[] array, double num)
        {
            double[] c = new double[array.Count()];
            for (int i = 0; i < array.Count(); i++)
            {
                c[i] = array[i] * num;
            }
            return c;
        }
        /// <summary>
        /// is indexOfIceImpact spot of time list to search max then return max value
        /// </summary>
        private List<double> GetWorstAngleRefShaftTorques(int indexOfIceImpact, int indexEndOfImpact, int worstCriteriaShaftIndex)
        {
            // The result is [max, min, (max − min)/2]; a window with max 120 and min −40 gives
            // [120, −40, 80]. An empty window makes Max throw.
            List<double> result = new List<double>();
            var absoluteTorqueList = GetTorqueAtWorstAngleRefShaftAfterIceImpact(indexOfIceImpact, indexEndOfImpact, worstCriteriaShaftIndex);
            var maxTorque = absoluteTorqueList.Max();
            var minTorque = absoluteTorqueList.Min();
            result.Add(maxTorque);
            result.Add(minTorque);
            result.Add((maxTorque - minTorque) / 2);
            return result;
        }

        /// <summary>
        /// One [max, min, half-range] triple for each shaft in StiffnessList over this run's ice
        /// window, looked up by its 1-based Index in ShaftTorqueResults.
        /// </summary>
        private List<List<double>> GetAllPeakTorques()
        {
            List<List<double>> result = new List<List<double>>();
            List<Stiffness> listStiffness = _tvcTransientData.StiffnessList;

            int indexOfImpactStart = _tmResult.LoadResults.FindIndex(t => t > 0);
            // Clamping keeps at least a one-sample window: with no positive load the window is
            // just sample 0.
            if (indexOfImpactStart < 0)
                indexOfImpactStart = 0;

            int indexEndOfImpact = _tmResult.LoadResults.FindLastIndex(t => t > 0) + 1;
            if (indexEndOfImpact < 1)
                indexEndOfImpact = 1;
            foreach (var stiff in listStiffness)
            {
                result.Add(GetWorstAngleRefShaftTorques(indexOfImpactStart, indexEndOfImpact, stiff.Index));
            }
            return result;
        }

        /// <summary>
        /// Returns a copy of one shaft's torques limited to [indexOfIceImpact, indexEndOfImpact).
        /// With 10 samples, start 3 and end 7, the first removal leaves 7 entries and the second
        /// removes 3, leaving samples 3 to 6.
        /// </summary>
        private List<double> GetTorqueAtWorstAngleRefShaftAfterIceImpact(int indexOfIceImpact, int indexEndOfImpact,
            int worstCriteriaShaftIndex)
        {
            List<double> torques = ShaftTorqueResults[worstCriteriaShaftIndex - 1].ToList();
            torques.RemoveRange(0, indexOfIceImpact);
            torques.RemoveRange(indexEndOfImpact - indexOfIceImpact, torques.Count - indexEndOfImpact + indexOfIceImpact);
            return torques;
        }

        /// <summary>
        /// Get the highest torque value in all results
        /// </summary>
        /// <param name="torqueResults">All torque results for iteration</param>
        /// <param name="index"> 0 maxPeakTorque, 2 maxAmplitudeTorque</param>
        /// <returns>the highest value</returns>
        private double GetHighestValue(List<List<double>> torqueResults, int index)
        {
            // An empty list throws here; the loop starts from the first entry.
            double the_max = torqueResults[0][index];
            for(int i = 1; i < torqueResults.Count; i ++)
            {
                // <= lets a later equal value replace the current maximum.
                if(the_max <= torqueResults[i][index])
                {
                    the_max = torqueResults[i][index];
                }
            }
            return the_max; 
        }
        #endregion
    }
}
