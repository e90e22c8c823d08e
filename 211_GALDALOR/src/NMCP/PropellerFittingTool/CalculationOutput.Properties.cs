/*
 * Holds the results of one calculation as doubles whose units appear only in each display name,
 * plus a list of warning messages. Values can be written only from inside the assembly, and
 * outside code reads them through the getters. Warnings are gathered through LogWarning into one
 * observable collection that a view can bind to. None of the numeric properties raise change
 * events, so a view sees new numbers only when it reads them again.
 */
using System.Collections.ObjectModel;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PropellerFittingTool
{
    /// <summary>
    /// Results of one calculation; set only inside this assembly, with a pair of values per
    /// temperature case.
    /// </summary>
    public class CalculationOutput
    {
        /// <summary>
        /// Temperature marks which case the Max and Min pairs below belong to, in degrees Celsius.
        /// </summary>
        [ParameterDescription(DisplayName = "Temperature [C]")]
        public double Temperature { get; internal set; }

        /// <summary>
        /// Max and Min are separate doubles, and nothing here keeps Max at or above Min.
        /// </summary>
        [ParameterDescription(DisplayName = "Interference [mm] Max")]
        public double InterferenceMax { get; internal set; }

        [ParameterDescription(DisplayName = "Interference [mm] Min")]
        public double InterferenceMin { get; internal set; }

        [ParameterDescription(DisplayName = "Pull-up distance [mm] Max")]
        public double PullUpDistanceMax { get; internal set; }

        [ParameterDescription(DisplayName = "Pull-up distance [mm] Min")]
        public double PullUpDistanceMin { get; internal set; }

        [ParameterDescription(DisplayName = "Surface pressure [N/mm2] Max")]
        public double SurfacePressureMax { get; internal set; }

        [ParameterDescription(DisplayName = "Surface pressure [N/mm2] Min")]
        public double SurfacePressureMin { get; internal set; }

        [ParameterDescription(DisplayName = "Stresses [N/mm2] Hub Max")]
        public double StressHubMax { get; internal set; }

        [ParameterDescription(DisplayName = "Stresses [N/mm2] Hub Min")]
        public double StressHubMin { get; internal set; }

        [ParameterDescription(DisplayName = "Stresses [N/mm2] Shaft Max")]
        public double StressShaftMax { get; internal set; }

        [ParameterDescription(DisplayName = "Stresses [N/mm2] Shaft Min")]
        public double StressShaftMin { get; internal set; }

        [ParameterDescription(DisplayName = "Torque factor Max")]
        public double TorqueFactorMax { get; internal set; }

        [ParameterDescription(DisplayName = "Torque factor Min")]
        public double TorqueFactorMin { get; internal set; }

        /// <summary>
        /// Pull-up loads are in newtons, while the pressures and stresses are in N/mm2.
        /// </summary>
        [ParameterDescription(DisplayName = "Maximum Pull-up load [N]")]
        public double PullUpLoadMax { get; internal set; }

        [ParameterDescription(DisplayName = "Minimum Pull-up load [N]")]
        public double PullUpLoadMin { get; internal set; }

        /// <summary>
        /// Tangential hub stress at the pull-up limits, reported at the reference temperature.
        /// </summary>
        [ParameterDescription(DisplayName = "Tangential stress at max. pull-up (0³C)")]
        public double TangentialStressAtMaxPullUp { get; internal set; }

        [ParameterDescription(DisplayName = "Tangential stress at min. pull-up (0³C)")]
        public double TangentialStressAtMinPullUp { get; internal set; }

        /// <summary>
        /// Keyway figures apply only when a keyway connection is used.
        /// </summary>
        [ParameterDescription(DisplayName = "Keaway side pressure - shaft [N/mm2]")]
        public double KeawaySidePressureShaft { get; internal set; }

        [ParameterDescription(DisplayName = "Keaway side pressure - hub [N/mm2]")]
        public double KeawaySidePressureHub { get; internal set; }

        /// <summary>
        /// Allowable pressures are given for shaft, hub and key, but computed side pressures only
        /// for shaft and hub.
        /// </summary>
        [ParameterDescription(DisplayName = "Allowable pressure - shaft [N/mm2]")]
        public double AllowablePressureShaft { get; internal set; }

        [ParameterDescription(DisplayName = "Allowable pressure - hub [N/mm2]")]
        public double AllowablePressureHub { get; internal set; }

        [ParameterDescription(DisplayName = "Allowable pressure - key [N/mm2]")]
        public double AllowablePressureKey { get; internal set; }

        [ParameterDescription(DisplayName = "Key shear stress [N/mm2]")]
        public double KeyShearStress { get; internal set; }

        /// <summary>
        /// This is the limit that KeyShearStress is compared with.
        /// </summary>
        [ParameterDescription(DisplayName = "Allowable shear stress [N/mm2]")]
        public double AllowableShearStress { get; internal set; }

        /// <summary>
        /// A single list lives for the whole object, so bindings to Warnings stay valid.
        /// </summary>
        private readonly ObservableCollection<string> _warnings = new ObservableCollection<string>();

        /// <summary>
        /// Warnings has no setter, so callers can add to or clear the returned collection but
        /// cannot replace it.
        /// </summary>
        public ObservableCollection<string> Warnings { get { return _warnings; } }

        /// <summary>
        /// Duplicate messages are dropped, so each warning shows once however often it is logged.
        /// </summary>
        public void LogWarning(string warning)
        {
            // Contains uses ordinal string equality, so messages that differ only in case or
            // spacing are both kept.
            if (!_warnings.Contains(warning))
            {
                // Adding raises the collection's change event, so any bound list shows the new
                // warning.
                _warnings.Add(warning);
            }
        }
    }
}
