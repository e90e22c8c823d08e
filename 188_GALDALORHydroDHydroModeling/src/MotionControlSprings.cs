/*
 * Stores one set of motion control spring settings: eigenperiods and damping coefficients for
 * surge, sway and yaw, plus a spring position. Any number of these sets may sit under a
 * MotionControlSpringsProperties parent. Each setter reports its change through SetValue as
 * affecting rendering only.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(MotionControlSpringsProperties))]
    [ConceptMultiplicity(0, int.MaxValue)]
    public class MotionControlSprings : Concept
    {
        private Time eigenperiodSurge;
        private Time eigenperiodSway;
        private Time eigenperiodYaw;
        private double dampingCoefficientSurge;
        private double dampingCoefficientSway;
        private double dampingCoefficientYaw;
        private SpringPosition springPosition;

        /// <summary>
        /// Leaves every field at its type default; the starting values are set only when a parent
        /// and name are given.
        /// </summary>
        public MotionControlSprings()
        {
        }

        /// <summary>
        /// Surge and yaw start with eigenperiods of 100 s and 70 s and damping 0.05. Sway starts at
        /// zero for both, which its bounds of zero or more still accept.
        /// </summary>
        public MotionControlSprings(CompositeConcept parent, string name) : base(parent, name)
        {
            eigenperiodSurge = 100.0 * Time.Second;
            eigenperiodSway = 0.0 * Time.Second;
            eigenperiodYaw = 70.0 * Time.Second;
            dampingCoefficientSurge = 0.05;
            dampingCoefficientSway = 0.0;
            dampingCoefficientYaw = 0.05;
        }

        /// <summary>
        /// Surge is the only eigenperiod that must be strictly positive, so a zero surge period
        /// fails validation while zero sway or yaw passes.
        /// </summary>
        [DataMember]
        [Required]
        [GreaterThanZero]
        [Scriptable(true)]
        public Time EigenperiodSurge
        {
            get => eigenperiodSurge;
            set => SetValue(ref eigenperiodSurge, value, PropertyChangedFlags.AffectsRender);
        }

        [DataMember]
        [Required]
        [GreaterThanOrEqualTo(0.0)]
        [Scriptable(true)]
        public Time EigenperiodSway
        {
            get => eigenperiodSway;
            set => SetValue(ref eigenperiodSway, value, PropertyChangedFlags.AffectsRender);
        }

        [DataMember]
        [Required]
        [GreaterThanOrEqualTo(0.0)]
        [Scriptable(true)]
        public Time EigenperiodYaw
        {
            get => eigenperiodYaw;
            set => SetValue(ref eigenperiodYaw, value, PropertyChangedFlags.AffectsRender);
        }

        /// <summary>
        /// Damping coefficients are plain numbers with no unit and must be zero or more.
        /// </summary>
        [DataMember]
        [Required]
        [GreaterThanOrEqualTo(0.0)]
        [Scriptable(true)]
        public double DampingCoefficientSurge
        {
            get => dampingCoefficientSurge;
            set => SetValue(ref dampingCoefficientSurge, value, PropertyChangedFlags.AffectsRender);
        }

        [DataMember]
        [Required]
        [GreaterThanOrEqualTo(0.0)]
        [Scriptable(true)]
        public double DampingCoefficientSway
        {
            get => dampingCoefficientSway;
            set => SetValue(ref dampingCoefficientSway, value, PropertyChangedFlags.AffectsRender);
        }

        [DataMember]
        [Required]
        [GreaterThanOrEqualTo(0.0)]
        [Scriptable(true)]
        public double DampingCoefficientYaw
        {
            get => dampingCoefficientYaw;
            set => SetValue(ref dampingCoefficientYaw, value, PropertyChangedFlags.AffectsRender);
        }

        [DataMember]
        [Scriptable(true)]
        public SpringPosition SpringPosition
        {
            get => springPosition;
            set => SetValue(ref springPosition, value, PropertyChangedFlags.AffectsRender);
        }
    }
}
