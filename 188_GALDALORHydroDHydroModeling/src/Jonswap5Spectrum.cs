/*
 * Models a Jonswap5 wave spectrum from peakedness, sigma A and B, Hs, and a peak period Tp and
 * zero-crossing period Tz kept in step through GetTpTzRatio. Setting Tp, Tz or Peakedness runs a
 * change handler that recomputes the other period, validates it and raises its change
 * notification. DefinedBy picks which period is the input, which validator applies and which field
 * is enabled. Spectral values come from the native Eflib Jonswap routine, which is always driven
 * by Tp and evaluated on the base class period grid. The static constructor registers open-plot
 * and create-plot actions; create-plot is offered only without validation errors.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using OBBEBEX.Sesam.Eflib.Net.APIDLL;

namespace GALDALOR.HydroD.HydroModeling
{
    public class Jonswap5Spectrum : Spectrum, IOpenable
    {
        /// <summary>
        /// Selects the input period; IsDefinedByTp, IsDefinedByTz, the EnableBy attributes and both
        /// period validators read it.
        /// </summary>
        private Jonswap5SpectrumType definedBy;
        private double? peakedness;
        private Time tp;
        private Time tz;
        private Length? hs;

        /// <summary>
        /// Width parameters passed straight to the native routine; when null it falls back to 0.07
        /// and 0.09.
        /// </summary>
        private double? sigmaA;
        private double? sigmaB;

        /// <summary>
        /// These keys name the registered actions and the localized validation messages; the Hs and
        /// sigma keys are used by the attributes below.
        /// </summary>
        protected enum LocalizationKeys
        {
            OpenPlotView,
            InvalidPeriod,
            InvalidPeakedness,
            CreatePlot,
            InvalidSigmaA,
            InvalidSigmaB,
            InvalidHs,
        }

        public Jonswap5Spectrum()
        {
        }

        static Jonswap5Spectrum()
        {
            // Register action to open the plot view noted on the IOpenable interface
            ConceptAction.Register<Jonswap5Spectrum>(LocalizationKeys.OpenPlotView, x => x.Open(), x => true, true, null, true);
            // Plot creation requires no validation errors, so the spectrum is not computed from
            // invalid input through this action.
            ConceptAction.Register<Jonswap5Spectrum>(LocalizationKeys.CreatePlot, x => x.CreatePlot(), x => !(x as ValidatableObject).HasErrors(), true, null, true);
        }

        public Jonswap5Spectrum(CompositeConcept parent, String name)
            : base(parent, name)
        {
            // Set initial values matching default values in MELVENIX-OS-C205
            this.Peakedness = 3.3;
            this.SigmaA = 0.07;
            this.SigmaB = 0.09;
            this.Hs = 10 * Length.Metre;
            // Setters run their change handlers, so setting Tp after Peakedness lets OnTpChanged
            // derive Tz with the ratio for 3.3 (about 1.267): 10 s / 1.267 ≈ 7.89 s. The following
            // Tz assignment stores that same value.
            this.Tp = 10 * Time.Second;
            double tpTzRatio = this.GetTpTzRatio();
            this.Tz = this.Tp / tpTzRatio;
        }

        public bool IsDefinedByTp
        {
            get
            {
                return this.DefinedBy == Jonswap5SpectrumType.Tp;
            }
        }

        public bool IsDefinedByTz
        {
            get
            {
                return this.DefinedBy == Jonswap5SpectrumType.Tz;
            }
        }

        /// <summary>
        /// Tz is checked only while it is the input period. Null and the derived case pass;
        /// otherwise the quantity's stored value must be positive.
        /// </summary>
        private ValidationResult ValidateTz(string propertyName, object value)
        {
            if (value == null)
            {
                return ValidationResult.Success;
            }

            if (!this.IsDefinedByTz)
            {
                return ValidationResult.Success;
            }

            if ((value is IQuantity) &&
                ((value as IQuantity).Value > 0))
            {
                return ValidationResult.Success;
            }

            // Invalid value or mean period should be specified
            return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidPeriod);
        }

        /// <summary>
        /// Same rule as ValidateTz, applied to the peak period only while DefinedBy selects Tp.
        /// </summary>
        private ValidationResult ValidateTp(string propertyName, object value)
        {
            if (value == null)
            {
                return ValidationResult.Success;
            }

            if (!this.IsDefinedByTp)
            {
                return ValidationResult.Success;
            }

            if ((value is IQuantity) &&
                ((value as IQuantity).Value > 0))
            {
                return ValidationResult.Success;
            }

            // Invalid value or peak period should be specified
            return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidPeriod);
        }

        /// <summary>
        /// Unlike the period validators, a missing peakedness is an error. A present value must lie
        /// in the same (0, 20] range that gates the period recalculation.
        /// </summary>
        private ValidationResult ValidatePeakedness(string propertyName, object value)
        {
            if (value == null)
            {
                // Invalid value or peakedness should be specified
                return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidPeakedness);
            }

            if (IsValidPeakedness(Convert.ToDouble(value)))
            {
                return ValidationResult.Success;
            }

            // Invalid value or peakedness should be specified
            return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidPeakedness);
        }

        /// <summary>
        /// Ratio is 1.407 * (1 - 0.287 ln γ)^0.25, with null γ treated as 3.3. For γ = 3.3: ln 3.3
        /// ≈ 1.194, so 1 - 0.343 = 0.657, its fourth root ≈ 0.900, giving ≈ 1.267. γ = 1 gives
        /// 1.407 and γ = 20 gives about 0.861. Above γ ≈ 32.6 the base turns negative; the (0, 20]
        /// check in the change handlers keeps γ below that.
        /// </summary>
        public double GetTpTzRatio()
        {
            return 1.407 * Math.Pow(1.0 - 0.287 * Math.Log((this.Peakedness != null) ? (double)this.Peakedness : 3.3, Math.E), 0.25);
        }

        private static bool IsValidPeakedness(double peakedness)
        {
            return (peakedness > 0 && peakedness <= 20);
        }

        /// <summary>
        /// Recomputes Tz from Tp whatever DefinedBy says. A non-positive period, or a missing or
        /// out-of-range peakedness, leaves Tz unchanged. The tz field is written directly rather
        /// than through the setter, so OnTzChanged does not fire and the two handlers cannot call
        /// each other back. Tz is then validated and announced by hand.
        /// </summary>
        private void OnTpChanged(Time oldValue, Time value)
        {
            if (value.Value <= 0)
            {
                return;
            }

            if (this.Peakedness == null)
            {
                return;
            }

            if (!IsValidPeakedness((double)this.Peakedness))
            {
                return;
            }

            double tpTzRatio = this.GetTpTzRatio();
            this.tz = this.Tp / tpTzRatio;
            ValidateProperty("Tz");
            this.RaisePropertyChanged("Tz");
        }

        private void OnTzChanged(Time oldValue, Time value)
        {
            if (value.Value <= 0)
            {
                return;
            }

            if (this.Peakedness == null)
            {
                return;
            }

            if (!IsValidPeakedness((double)this.Peakedness))
            {
                return;
            }

            double tpTzRatio = this.GetTpTzRatio();
            // This goes through the Tp setter, so when SetValue reports a change OnTpChanged also
            // runs and rewrites tz from the new Tp. That reproduces this Tz up to rounding.
            this.Tp = this.Tz * tpTzRatio;
            ValidateProperty("Tp");
            this.RaisePropertyChanged("Tp");
        }

        /// <summary>
        /// Both null checks see the new value, because the setter has already stored it. Re-running
        /// the handler of the input period with identical old and new values recomputes the other
        /// period with the new ratio. Any DefinedBy other than Tp is treated as Tz.
        /// </summary>
        private void OnPeakednessChanged(double? oldValue, double? value)
        {
            if (this.Peakedness == null)
            {
                return;
            }

            if (value == null)
            {
                return;
            }

            if (!IsValidPeakedness((double)value))
            {
                return;
            }

            if (this.IsDefinedByTp)
            {
                this.OnTpChanged(tp, tp);
            }
            else
            {
                this.OnTzChanged(tz, tz);
            }
        }

        protected override float[] GetSpectrumValues(int numberOfFrequencies, out int ierr)
        {
            var frequencies = new Single[numberOfFrequencies];
            // Create frequency array
            for (var i = 0; i < numberOfFrequencies; i++)
            {
                // ω = 2π/T on the base period grid, so frequencies fall with the index: T = 0.5 s
                // gives 12.566 rad/s at index 0, and T = 39.9 s gives about 0.157 rad/s. Index i
                // lines up with period i in GetWaveSpectrumResults.
                frequencies[i] = (float)(2 * Math.PI / (this.ResultPeriodStart + i * this.ResultPeriodStep).ConvertTo(Time.Second));
            }

            // With the new code we need to calculate K directly and not approximate (Sesam limitation)
            // Eflib wants regular float so we convert from double here.
            var g = (float)Acceleration.StandardGravity.ConvertTo(Acceleration.MetrePerSecondSquared);
            // Null parameters fall back to the constructor defaults. Tp is used even when Tz is
            // the input, since the change handlers keep Tp derived from Tz.
            var gamma = this.Peakedness ?? 3.3;
            var sigmaA = this.SigmaA ?? 0.07;
            var sigmaB = this.SigmaB ?? 0.09;
            var hs = (this.Hs != null) ? (this.Hs.Value / Length.Metre) : 10;
            // ierr is handed back unchanged, and GetWaveSpectrumResults throws when it is
            // non-zero.
            var wsres = EflibNetNative.CalculateJonswapSpectrumTp(frequencies, (float)hs,
                (float)(this.Tp / Time.Second), (float)gamma, (float)sigmaA, (float)sigmaB, g, out ierr);
            return wsres;
        }

        /// <summary>
        /// Returns the start and finish frequency calculations for the numerical solution.
        /// </summary>
        public override void FindFrequencyRange(out double firstOmega, out double lastOmega)
        {
            // Hs sets the target area of the range search, so without it an empty range (0, 0) is
            // returned.
            if (this.Hs == null)
            {
                firstOmega = 0;
                lastOmega = 0;
                return;
            }

            // The first Value unwraps the nullable; the second reads the quantity's stored number,
            // as Tp.Value does.
            this.FindFrequencyRangeFromTp(out firstOmega, out lastOmega, this.Hs.Value.Value, this.Tp.Value);
        }

        /// <summary>
        /// The way the Jonswap5 Spectrum is defined (either by Tz or Tp) if Peakedness coefficient is defined
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public Jonswap5SpectrumType DefinedBy
        {
            get
            {
                return this.definedBy;
            }
            set
            {
                // These notifications let views re-evaluate EnableBy and refresh both period
                // fields. Neither period is recomputed here.
                if (this.SetValue(ref this.definedBy, value, PropertyChangedFlags.AffectsResults, "DefinedBy"))
                {
                    this.RaisePropertyChanged("IsDefinedByTz");
                    this.RaisePropertyChanged("IsDefinedByTp");
                    this.RaisePropertyChanged("Tp");
                    this.RaisePropertyChanged("Tz");
                }
            }
        }

        /// <summary>
        /// Gets or sets the peakedness coefficient.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [ValidationMethod("ValidatePeakedness")]
        public double? Peakedness
        {
            get
            {
                return this.peakedness;
            }
            set
            {
                var oldValue = this.peakedness;
                // oldValue is read before SetValue overwrites the field, and the handler runs only
                // when SetValue reports a change.
                if (this.SetValue(ref this.peakedness, value, PropertyChangedFlags.AffectsResults, "Peakedness"))
                {
                    OnPeakednessChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the wave spectrum peak period
        /// </summary>
        [DataMember]
        [EnableBy("IsDefinedByTp")]
        [Scriptable(true)]
        [ValidationMethod("ValidateTp")]
        public Time Tp
        {
            get
            {
                return this.tp;
            }
            set
            {
                var oldValue = this.tp;
                // OnTpChanged runs even while Tz is the input, for example from a script, and then
                // rewrites Tz.
                if (this.SetValue(ref this.tp, value, PropertyChangedFlags.AffectsResults, "Tp"))
                {
                    OnTpChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the wave spectrum mean zero-crossing period
        /// </summary>
        [DataMember]
        [EnableBy("IsDefinedByTz")]
        [Scriptable(true)]
        [ValidationMethod("ValidateTz")]
        public Time Tz
        {
            get
            {
                return this.tz;
            }
            set
            {
                var oldValue = this.tz;
                if (this.SetValue(ref this.tz, value, PropertyChangedFlags.AffectsResults, "Tz"))
                {
                    OnTzChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the significant wave height
        /// </summary>
        [DataMember]
        [GreaterThan(0.0, true, Jonswap5Spectrum.LocalizationKeys.InvalidHs)]
        [ValidNumber(true, Jonswap5Spectrum.LocalizationKeys.InvalidHs)]
        [RequiredEx(Jonswap5Spectrum.LocalizationKeys.InvalidHs)]
        [Scriptable(true)]
        public Length? Hs
        {
            get
            {
                return this.hs;
            }
            set
            {
                // Changing Hs triggers no recalculation; it only feeds the native call and the
                // range search target.
                this.SetValue(ref this.hs, value, PropertyChangedFlags.AffectsResults, "Hs");
            }
        }

        /// <summary>
        /// Gets or sets the sigma A (Only applicable for peakedness factor > 0.0)
        /// </summary>
        [DataMember]
        [GreaterThan(0.0, true, Jonswap5Spectrum.LocalizationKeys.InvalidSigmaA)]
        [ValidNumber(true, Jonswap5Spectrum.LocalizationKeys.InvalidSigmaA)]
        [RequiredEx(Jonswap5Spectrum.LocalizationKeys.InvalidSigmaA)]
        [Scriptable(true)]
        public double? SigmaA
        {
            get
            {
                return this.sigmaA;
            }
            set
            {
                this.SetValue(ref this.sigmaA, value, PropertyChangedFlags.AffectsResults, "SigmaA");
            }
        }

        /// <summary>
        /// Gets or sets the sigma B (Only applicable for peakedness factor > 0.0)
        /// </summary>
        [DataMember]
        [GreaterThan(0.0, true, Jonswap5Spectrum.LocalizationKeys.InvalidSigmaB)]
        [ValidNumber(true, Jonswap5Spectrum.LocalizationKeys.InvalidSigmaB)]
        [RequiredEx(Jonswap5Spectrum.LocalizationKeys.InvalidSigmaB)]
        [Scriptable(true)]
        public double? SigmaB
        {
            get
            {
                return this.sigmaB;
            }
            set
            {
                this.SetValue(ref this.sigmaB, value, PropertyChangedFlags.AffectsResults, "SigmaB");
            }
        }
    }
}
