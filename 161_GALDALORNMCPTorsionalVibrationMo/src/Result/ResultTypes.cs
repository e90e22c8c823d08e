/*
 * Result category names kept as const strings, where each value is the readable label and not an
 * identifier. Because they are constants, the values can serve as switch case labels, which
 * ResolveChartCategory relies on to map the shorter chart labels back to their full categories.
 * Many quantities come in several forms: synthesis only, single order and synthesis, and a chart
 * label.
 */
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    public struct ResultTypes
    {
        /// <summary>
        /// Acceleration, Displacement and Velocity are plain one-word labels, unlike the
        /// descriptive labels of most other categories.
        /// </summary>
        public const string Acceleration = "Acceleration";
        /// <summary>
        /// Each amplitude quantity has a synthesis-only category and a single order and synthesis
        /// category; the second one is what the matching chart label resolves to.
        /// </summary>
        public const string AngularAccelerationAmplitudesSynthesis = "Angular acceleration amplitudes (synthesis)";
        public const string AngularAccelerationAmplitudes = "Angular acceleration amplitudes (single order and synthesis)";
        public const string AngularDeflectionAmplitudesSynthesis = "Angular deflection amplitudes (synthesis)";
        public const string AngularDeflectionAmplitudes = "Angular deflection amplitudes (single order and synthesis)";
        public const string AngularVelocityAmplitudesSynthesis = "Angular velocity amplitudes (synthesis)";
        public const string AngularVelocityAmplitudes = "Angular velocity amplitudes (single order and synthesis)";
        public const string ResultantVibrationAmplitudeAtRotors= "Resultant vibration amplitude at rotors";
        public const string VibratoryInertiaTorqueAtRotor = "Vibratory inertia torque at rotors";
        public const string Displacement = "Displacement";
        /// <summary>
        /// The constant name mentions a shaft but the label does not, so text matching must use the
        /// value Heat dissipated (synthesis).
        /// </summary>
        public const string HeatDissipatedInShaft = "Heat dissipated (synthesis)";
        public const string VariablePropellerDamping = "Variable propeller damping";
        /// <summary>
        /// Two input data reports: the mass elastic list alone, or all input data.
        /// </summary>
        public const string InputDataMassElasticListOnly = "Input data (mass elastic list only)";
        public const string InputDataAll = "Input data (all data)";
        public const string NaturalFrequency = "Natural frequencies and mode shapes";
        public const string LoadCaseSetting = "Load case settings";
        /// <summary>
        /// Named Overview, but its label is Engine firing status.
        /// </summary>
        public const string Overview = "Engine firing status";
        public const string PowerLossInDamperOrCoupling = "Power loss in damper or coupling";
        public const string RelativeDeflections = "Relative deflections";
        public const string RelativeTorques = "Relative shaft torques";
        public const string ModeShapes = "Mode shapes";
        public const string TorqueAmplitudesSynthesis = "Torque amplitudes (synthesis)";
        public const string TorqueSingleOrderAmplitudes = "Torque amplitudes (single order and synthesis)";
        /// <summary>
        /// The name says torsional stress, while the label covers torque and stress maxima; the
        /// next constant adds the nominal value.
        /// </summary>
        public const string TorsionalStressMaximumAmplitudes = "Torque and stress amplitudes (maximum)";
        public const string TorqueStressMaximumAmplitudesWithNominal = "Torque and stress amplitudes with nominal value (maximum)";
        public const string TorsionalStressSynthesisAmplitudes = "Torsional stress amplitudes (synthesis)";
        public const string TorsionalStressSingleOrderAmplitudes = "Torsional stress amplitudes (single order and synthesis)";
        /// <summary>
        /// Synthesis results that include the nominal torque or stress, separate from the plain
        /// synthesis categories above.
        /// </summary>
        public const string NominalTorqueAmplitude = "Torque amplitudes (synthesis with nominal torque)";
        public const string NominalStressAmplitude = "Torsional stress amplitudes (synthesis with nominal stress)";
        /// <summary>
        /// The name says steady state while the label speaks of ice impacting; it is the
        /// counterpart of ApplicationFactorInTimeDomain below.
        /// </summary>
        public const string ApplicationFactorSteadyState="Application factor of ice impacting";
        public const string DampingTorqueAmplitudesSynthesis = "Damping torque amplitudes (synthesis)";
        public const string DampingTorqueSingleOrderAmplitudes = "Damping torque amplitudes (single order and synthesis)";
        /// <summary>
        /// Chart labels are the single order and synthesis labels without the parenthesised suffix,
        /// and ResolveChartCategory maps all six back.
        /// </summary>
        public const string TorqueSingleOrderAmplitudesChart = "Torque amplitudes";
        public const string DampingTorqueSingleOrderAmplitudesChart = "Damping torque amplitudes";
        public const string TorsionalStressSingleOrderAmplitudesChart = "Torsional stress amplitudes";
        public const string AngularAccelerationAmplitudesChart = "Angular acceleration amplitudes";
        public const string AngularDeflectionAmplitudesChart = "Angular deflection amplitudes";
        public const string AngularVelocityAmplitudesChart = "Angular velocity amplitudes";
        public const string Velocity = "Velocity";
        public const string VectorSums = "Vector sums";
        public const string PropellerCurve = "Propeller curve";
        public const string IceExcitationData = "Ice excitation harmonic components data";

        /// <summary>
        /// Cylinder pressure categories in general, at MCR and under misfiring, all labelled as
        /// absolute pressure.
        /// </summary>
        public const string CylinderPressures = "Absolute cylinder pressure";
        public const string AbsoluteCylinderPressureAtMcr = "Absolute cylinder pressure at MCR";
        public const string CylinderPressureMisfiring = "Absolute cylinder pressure (Misfiring)";
        /// <summary>
        /// Time domain results; IceTorqueWithRotationalAngle is labelled as an excitation sequence
        /// rather than by angle.
        /// </summary>
        public const string IceTorqueInTimeDomain = "Ice torque in time domain";
        public const string IceTorqueWithRotationalAngle = "Ice torque excitation sequence";
        public const string ElasticTorqueInTimeDomain = "Elastic torque in time domain";
        public const string ShaftTorqueInTimeDomain = "Shaft torque in time domain";
        public const string AngularVelocityInTimeDomain = "Rotational speed in time domain";
        public const string WorstPhaseAngles = "Worst phase angles";
        public const string WorstFreeRunningRpms = "Worst free water running speeds";
        public const string IceImpactingSetting = "Ice impacting setting";
        public const string ShaftTorqueAndIceImpact = "Shaft torque and ice impact";
        /// <summary>
        /// Mass and gas torque appear against crank angle and in the time domain, and again as
        /// totals in the time domain.
        /// </summary>
        public const string MassTorqueCrankangle = "Mass torque with crank angle";
        public const string GasTorqueCrankangle = "Gas torque with crank angle";
        public const string MassTorqueInTimeDomain = "Mass torque in time domain";
        public const string GasTorqueInTimeDomain = "Gas torque in time domain";
        public const string TotalMassTorqueInTimeDomain = "Total mass torque in time domain";
        public const string TotalGasTorqueInTimeDomain = "Total gas torque in time domain";
        public const string ShaftStressInTimeDomain = "Shaft stress in time domain";
        public const string PeakTorqueRefersToPhaseAngle = "Peak torque with phase angle";
        /// <summary>
        /// One torque capacity curve category for each prime mover kind: electric motor, gas
        /// turbine, steam turbine and diesel engine.
        /// </summary>
        public const string TorqueCapacityCurveMotor = "Torque capacity curve (Electric Motor)";
        public const string TorqueCapacityCurveGasTurbine = "Torque capacity curve (Gas Turbine)";
        public const string TorqueCapacityCurveSteamTurbine = "Torque capacity curve (Steam Turbine)";
        public const string TorqueCapacityCurveEngine = "Torque capacity curve (Diesel Engine)";
        /// <summary>
        /// Prime mover torques in the time domain, covering the capacity curve kinds above except
        /// the diesel engine.
        /// </summary>
        public const string MotorTorqueInTimeDomain = "Electric motor torque in time domain";
        public const string GasTurbineTorqueInTimeDomain = "Gas Turbine torque in time domain";
        public const string SteamTurbineTorqueInTimeDomain = "Steam Turbine torque in time domain";
        public const string VibratoryTorqueWithRelDisplacement = "Shaft torque with relative displacement";
        public const string ApplicationFactorInTimeDomain = "Application factor in time domain";
        public const string PeakTorqueDueToIceImpacting = "Peak torque due to ice impacting";
        public const string AllowableTimePassingBSR = "Allowable time passing BSR";
        public const string CampbellDiagram = "Campbell diagram";
        public const string BarredSpeedRangeSummary = "Barred speed range summary";
        /// <summary>
        /// Unlike its neighbours, this label capitalises every word, and lookups must match the
        /// exact text.
        /// </summary>
        public const string WorstMisfiringSummary = "Worst Misfiring Summary";
        public const string ShortCircuitSetting = "Short circuit setting";
        public const string ShortCircuitTorqueInTimeDomain = "Short circuit torque in time domain";
        public const string ShaftTorqueAndGeneratorExcitation = "Shaft torque and generator excitation";
        public const string PeakTorqueDueToGen = "Peak torque due to generator excitation";
        public const string MeanIndicatedPressureCurve = "Mean indicated pressure curve";
        public const string ResultantTorqueAmplitude = "Resultant torque amplitude";

        /// <summary>
        /// The result category of a chart category: the chart variants name their single order
        /// and synthesis result without the parenthesised part.
        /// </summary>
        public static string ResolveChartCategory(string chartCategory)
        {
            // Cases compare with ordinal string equality, so a match must be exact and
            // case-sensitive. Torque amplitudes maps to Torque amplitudes (single order and
            // synthesis), while torque amplitudes comes back unchanged.
            switch (chartCategory)
            {
                case TorqueSingleOrderAmplitudesChart: return TorqueSingleOrderAmplitudes;
                case DampingTorqueSingleOrderAmplitudesChart: return DampingTorqueSingleOrderAmplitudes;
                case TorsionalStressSingleOrderAmplitudesChart: return TorsionalStressSingleOrderAmplitudes;
                case AngularAccelerationAmplitudesChart: return AngularAccelerationAmplitudes;
                case AngularDeflectionAmplitudesChart: return AngularDeflectionAmplitudes;
                case AngularVelocityAmplitudesChart: return AngularVelocityAmplitudes;
                // Anything other than the six chart labels, including full categories and null, is
                // returned as given, so resolving twice gives the same result.
                default: return chartCategory;
            }
        }
    }
}
