/*
 * Models a wave spectrum from Hs and a pair of linked periods, Tz and Tp, which are kept in step
 * by the fixed factor 0.71. Setting either period through its property writes the other one's
 * backing field directly, then validates it and raises its change, so the two setters never call
 * each other. Spectrum values come from a native routine. It is given angular frequencies built
 * from the inherited result-period grid, plus Hs, Tz and standard gravity. The frequency range is
 * found from Hs and Tp instead.
 */
using System;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using static OBBEBEX.Sesam.Eflib.Net.APIDLL.EflibNetNative;

namespace GALDALOR.HydroD.HydroModeling
{
    public class BretschneiderSpectrum : Spectrum, IOpenable
    {
        private Length hs;

        private Time tz;
        private Time tp;

        static BretschneiderSpectrum()
        {
            // The static constructor runs once per type: Open is always enabled, while CreatePlot
            // is enabled only while the concept reports no errors.
            ConceptAction.Register<BretschneiderSpectrum>(LocalizationKeys.OpenPlotView, x => x.Open(), x => true, true, null, true);
            ConceptAction.Register<BretschneiderSpectrum>(LocalizationKeys.CreatePlot, x => x.CreatePlot(), x => !x.HasErrors(), true, null, true);
        }

        public BretschneiderSpectrum()
        {
        }

        public BretschneiderSpectrum(CompositeConcept parent, string name) : base(parent, name)
        {
            // Tz is set through its property, so Tp is also filled in: 10 s / 0.71 gives about
            // 14.08 s.
            this.Hs = 10 * Length.Metre;
            this.Tz = 10 * Time.Second;
        }

        private void OnTpChanged(Time oldValue, Time value)
        {
            // The field is written rather than the property, so OnTzChanged does not fire back;
            // for example Tp = 14 s gives Tz = 9.94 s.
            this.tz = 0.71 * value;
            this.ValidateProperty(nameof(this.Tz));
            this.RaisePropertyChanged(nameof(this.Tz));
        }

        private void OnTzChanged(Time oldValue, Time value)
        {
            // This is the inverse of OnTpChanged; it writes the field for the same reason, so no
            // change loop forms.
            this.tp = value / 0.71;
            this.ValidateProperty(nameof(this.Tp));
            this.RaisePropertyChanged(nameof(this.Tp));
        }

        protected override float[] GetSpectrumValues(int numberOfFrequencies, out int ierr)
        {
            var frequencies = new float[numberOfFrequencies];
            for (var i = 0; i < numberOfFrequencies; i++)
            {
                // Each step of the period grid becomes an angular frequency 2π/T; with start 2 s
                // and step 1 s, i = 3 gives T = 5 s and ω ≈ 1.257 rad/s.
                frequencies[i] = (float)(2 * Math.PI / (this.ResultPeriodStart + i * this.ResultPeriodStep).ConvertTo(Time.Second));
            }

            var gravity = (float)(Acceleration.StandardGravity.ConvertTo(Acceleration.MetrePerSecondSquared));
            // Quantities are reduced to plain floats in metres and seconds before the native call,
            // which reports its status through ierr.
            return CalculateBrechtScneiderSpectrum(frequencies, (float)(this.hs / Length.Metre), (float)(this.tz / Time.Second), gravity, out ierr);
        }

        public override void FindFrequencyRange(out double firstOmega, out double lastOmega)
        {
            this.FindFrequencyRangeFromTp(out firstOmega, out lastOmega, this.Hs.Value, this.Tp.Value);
        }

        [DataMember]
        [GreaterThan(0)]
        [ValidNumber]
        [Scriptable(true)]
        public Length Hs
        {
            get => this.hs;
            set => this.SetValue(ref this.hs, value, nameof(this.Hs));
        }

        [DataMember]
        [GreaterThan(0)]
        [ValidNumber]
        [Scriptable(true)]
        public Time Tz
        {
            get => this.tz;
            set
            {
                var oldValue = this.tz;
                // The linked Tp is updated only when SetValue reports that Tz actually changed.
                if (this.SetValue(ref this.tz, value, nameof(this.Tz)))
                {
                    this.OnTzChanged(oldValue, value);
                }
            }
        }
        
        [DataMember]
        [GreaterThan(0)]
        [ValidNumber]
        [Scriptable(true)]
        public Time Tp
        {
            get => this.tp;
            set
            {
                var oldValue = this.tp;
                if (this.SetValue(ref this.tp, value, nameof(this.Tp)))
                {
                    this.OnTpChanged(oldValue, value);
                }
            }
        }

        protected enum LocalizationKeys
        {
            OpenPlotView,
            CreatePlot
        }
    }
}
