/*
 * Describes a sea state at a location in one of two modes, chosen by UseWaveHeightSurface: a
 * referenced wave height surface, or a list of spectrum items with a duration and optional cosine
 * spreading. The computed flags NotUseWaveHeightSurface and IsSpreadingEnable decide which
 * properties are enabled and required. The UseWaveHeightSurface and UseSpreading setters raise
 * change notifications for the properties that hinge on them. GetDirectionalSpectrum picks the
 * spectrum for a heading from the items' start headings.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Environment;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(Location))]
    [Feature("Wadam")]
    public class SeaState : Concept
    {
        /// <summary>
        /// Default constructor is required by serialization
        /// </summary>
        public SeaState()
        { }

        /// <summary>
        /// Constructor for creating a new node in the model view tree
        /// </summary>
        /// <param name="parent">Parent of the SeaState</param>
        /// <param name="name">Name of the SeaState</param>
        public SeaState(CompositeConcept parent, string name) : base(parent, name)
        {
            // Only this constructor sets the 3-hour default duration and validates; the
            // parameterless one leaves duration at its default value.
            duration = 3 * Time.Hour;
            Validate();
        }

        /// <summary>
        /// Keys for the localized messages that ValidateDuration returns.
        /// </summary>
        private enum LocalizationKeys
        {
            ValueNotSpecified,
            ValueInvalid,
        }

        private RelationalList<SpectrumItem> spectrumItems;

        private bool useWaveHeightSurface;
        private Reference<WaveHeightSurface> waveHeightSurface;

        private Time duration;
        private bool useSpreading;
        private Reference<CosineSpreadingFunction> spreadingFunction;

        [DataMember]
        [Scriptable]
        [EnableBy(nameof(NotUseWaveHeightSurface))]
        [SpectrumItemsValidation]
        public RelationalList<SpectrumItem> SpectrumItems
        {
            get
            {
                // Created on first access with this object as owner, so the list is never null
                // when read through the property.
                spectrumItems ??= new RelationalList<SpectrumItem>(this, nameof(SpectrumItems));
                return spectrumItems;
            }
        }

        public bool NotUseWaveHeightSurface
        {
            get
            {
                return !UseWaveHeightSurface;
            }
        }

        public bool IsSpreadingEnable
        {
            get
            {
                return NotUseWaveHeightSurface && UseSpreading;
            }
        }

        /// <summary>
        /// The checks only apply in spectrum mode. There, a missing value yields ValueNotSpecified,
        /// and a value of zero or less, such as 0 h, yields ValueInvalid. When a wave height
        /// surface is in use, any value passes.
        /// </summary>
        private ValidationResult ValidateDuration(string propertyName, Time? value)
        {
            if (NotUseWaveHeightSurface)
            {
                if (value == null)
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.ValueNotSpecified);
                }
                if (value.Value.Value <= 0)
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.ValueInvalid);
                }
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// Returns null when there are no items. Otherwise it picks the item before the first one
        /// that starts after the heading, and the last item covers the rest of the turn. This
        /// assumes the items are in ascending order of start heading. With starts of 0°, 90° and
        /// 180°, a heading of 100° selects 90° and 330° selects 180°.
        /// </summary>
        public Spectrum? GetDirectionalSpectrum(Angle heading)
        {
            if (SpectrumItems.Count == 0)
            {
                return null;
            }
            // The heading is shifted by whole turns into the range from the first item's start to
            // one turn above it, so -30° becomes 330° when the first start is 0°. The field is
            // already created because SpectrumItems was read above.
            while (heading < spectrumItems[0].StartHeading)
            {
                heading += 2 * Math.PI * Angle.Radian;
            }
            while (heading > spectrumItems[0].StartHeading + 2 * Math.PI * Angle.Radian)
            {
                heading -= 2 * Math.PI * Angle.Radian;
            }
            for (int i = 0; i < SpectrumItems.Count; i++)
            {
                SpectrumItem item = SpectrumItems[i];
                // The 1e-8 rad tolerance lets a heading just below a start heading count as
                // reaching it, so that item is chosen instead of the one before.
                if (item.StartHeading > heading + 1.0e-8 * Angle.Radian)
                {
                    return (i == 0) ? item.Spectrum.Value : SpectrumItems[i - 1].Spectrum.Value;
                }
            }

            return SpectrumItems[SpectrumItems.Count - 1].Spectrum.Value;
        }

        protected override IEnumerable<object> GetDependencies()
        {
            foreach (SpectrumItem item in SpectrumItems)
            {
                yield return item;
            }

            // Both referenced values are yielded whatever the mode flags say.
            yield return this.WaveHeightSurface.Value;
            yield return this.SpreadingFunction.Value;
        }

        [DataMember]
        [Scriptable]
        public bool UseWaveHeightSurface
        {
            get
            {
                return useWaveHeightSurface;
            }
            set
            {
                // Only when SetValue reports a change are the dependent properties re-announced,
                // so their enabled and required state follows the new mode.
                if (SetValue(ref useWaveHeightSurface, value, PropertyChangedFlags.AffectsResults, nameof(this.UseWaveHeightSurface)))
                {
                    RaisePropertyChanged(nameof(this.Duration));
                    RaisePropertyChanged(nameof(this.UseSpreading));
                    RaisePropertyChanged(nameof(this.SpreadingFunction));
                    RaisePropertyChanged(nameof(this.NotUseWaveHeightSurface));
                    RaisePropertyChanged(nameof(this.IsSpreadingEnable));
                    RaisePropertyChanged(nameof(this.SpectrumItems));
                    RaisePropertyChanged(nameof(this.WaveHeightSurface));
                }
            }
        }

        [DataMember]
        [Scriptable]
        [EnableBy(nameof(UseWaveHeightSurface))]
        [RequiredReference(nameof(UseWaveHeightSurface))]
        public Reference<WaveHeightSurface> WaveHeightSurface
        {
            get
            {
                this.ResolveReference(ref waveHeightSurface);
                return waveHeightSurface;
            }
            set
            {
                SetReference(ref waveHeightSurface, value, PropertyChangedFlags.AffectsResults, nameof(this.WaveHeightSurface));
            }
        }

        /// <summary>
        /// ValidateDuration adds the mode-dependent checks on top of ValidNumber.
        /// </summary>
        [DataMember]
        [ValidNumber]
        [Scriptable]
        [ValidationMethod(nameof(ValidateDuration))]
        [EnableBy(nameof(NotUseWaveHeightSurface))]
        public Time Duration
        {
            get
            {
                return duration;
            }
            set
            {
                SetValue(ref duration, value, PropertyChangedFlags.AffectsResults, nameof(this.Duration));
            }
        }

        [DataMember]
        [Scriptable]
        [EnableBy(nameof(NotUseWaveHeightSurface))]
        public bool UseSpreading
        {
            get
            {
                return useSpreading;
            }
            set
            {
                // On a change, IsSpreadingEnable and SpreadingFunction are re-announced, since
                // whether the spreading function is enabled and required depends on this flag.
                if (SetValue(ref useSpreading, value, PropertyChangedFlags.AffectsResults, nameof(this.UseSpreading)))
                {
                    RaisePropertyChanged(nameof(this.IsSpreadingEnable));
                    RaisePropertyChanged(nameof(this.SpreadingFunction));
                }
            }
        }

        /// <summary>
        /// Enabled and required only when spectrum mode and UseSpreading are both on.
        /// </summary>
        [DataMember]
        [Scriptable]
        [EnableBy(nameof(IsSpreadingEnable))]
        [RequiredReference(nameof(IsSpreadingEnable))]
        public Reference<CosineSpreadingFunction> SpreadingFunction
        {
            get
            {
                this.ResolveReference(ref spreadingFunction);
                return spreadingFunction;
            }
            set
            {
                SetReference(ref spreadingFunction, value, PropertyChangedFlags.AffectsResults, nameof(this.SpreadingFunction));
            }
        }
    }
}
