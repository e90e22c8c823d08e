/*
 * Defines the reusable settings of one TLP: length, pretension, stiffness and a horizontal offset
 * pair. Length is validated against the offsets, so changing either offset announces Length as
 * changed and its check runs again. Length and offset changes flag results as affected, while
 * pretension and stiffness changes flag only rendering.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(TLPProperties))]
    public class TLPProperty : Concept
    {
        private Length length;
        private Force preTension;
        private Stiffness stiffness;
        private Length offsetX;
        private Length offsetY;

        public TLPProperty()
        { }
        /// <summary>
        /// Only this constructor sets these starting values; the parameterless one leaves every
        /// field at its type default. With zero offsets, the 500 m length passes its check.
        /// </summary>
        public TLPProperty(CompositeConcept parent, string name) : base(parent, name)
        {
            length = 500.0 * Length.Metre;
            preTension = 5000.0 * Force.Newton;
            stiffness = 50000.0 * Stiffness.NewtonPerMetre;
            offsetX = 0.0 * Length.Metre;
            offsetY = 0.0 * Length.Metre;
        }

        /// <summary>
        /// First rejects a length whose raw value is zero or negative. Then, working in metres, it
        /// requires the length to reach at least the horizontal offset distance. For example,
        /// offsets of 300 m and 400 m give 300² + 400² = 250000, so 500 m passes because 250000 is
        /// not less, and 499 m fails because 249001 is less.
        /// </summary>
        private ValidationResult ValidateLength(string propertyName, object value)
        {
            if (Length.Value <= 0)
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.NegativeOrZeroLength);
            }
            
            var length = Length.ConvertTo(Length.Metre);
            var offsetX = OffsetX.ConvertTo(Length.Metre);
            var offsetY = OffsetY.ConvertTo(Length.Metre);
            if (Math.Pow(length, 2) < Math.Pow(offsetX, 2) + Math.Pow(offsetY, 2))
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidLength);
            }
            
            return ValidationResult.Success;
        }
        
        #region localized ValidationResult message

        enum LocalizationKeys
        {
            InvalidLength,
            NegativeOrZeroLength
        }

        #endregion
        
        [DataMember]
        [Required]
        [Scriptable(true)]
        [ValidationMethod(nameof(ValidateLength))]
        public Length Length
        {
            get => length;
            set => SetValue(ref length, value, PropertyChangedFlags.AffectsResults);
        }
        
        [DataMember]
        [Required]
        [Scriptable(true)]
        public Force PreTension
        {
            get => preTension;
            set => SetValue(ref preTension, value, PropertyChangedFlags.AffectsRender);
        }
        
        /// <summary>
        /// Stiffness must be zero or more, while pretension has no bound.
        /// </summary>
        [DataMember]
        [Required]
        [Scriptable(true)]
        [GreaterThanOrEqualTo(0.0)]
        public Stiffness Stiffness
        {
            get => stiffness;
            set => SetValue(ref stiffness, value, PropertyChangedFlags.AffectsRender);
        }
        
        /// <summary>
        /// Only a real change of the offset re-announces Length, since SetValue reports whether the
        /// value changed.
        /// </summary>
        [DataMember]
        [Required]
        [Scriptable(true)]
        public Length OffsetX
        {
            get => offsetX;
            set
            {
                if (SetValue(ref offsetX, value, PropertyChangedFlags.AffectsResults))
                {
                    RaisePropertyChanged(nameof(Length));
                }
            }
        }
        
        [DataMember]
        [Required]
        [Scriptable(true)]
        public Length OffsetY
        {
            get => offsetY;
            set
            {
                if (SetValue(ref offsetY, value, PropertyChangedFlags.AffectsResults))
                {
                    RaisePropertyChanged(nameof(Length));
                }
            }
        }
    }
}
