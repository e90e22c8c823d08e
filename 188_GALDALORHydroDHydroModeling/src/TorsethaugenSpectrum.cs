/*
 * Models a Torsethaugen wave spectrum defined only by significant wave height and peak period.
 * Densities come from the native Eflib routine evaluated on the base class period grid. The range
 * search uses Hs and Tp directly. The static constructor registers the same open-plot and
 * create-plot actions as the Jonswap5 spectrum.
 */
using System;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using System.ComponentModel.DataAnnotations;
using OBBEBEX.Sesam.Eflib.Net.APIDLL;

namespace GALDALOR.HydroD.HydroModeling
{
    public class TorsethaugenSpectrum : Spectrum, IOpenable
    {
        private Length hs;

        private Time tp;

        protected enum LocalizationKeys
        {
            OpenPlotView,
            CreatePlot,
        }

        public TorsethaugenSpectrum()
        {
        }

        static TorsethaugenSpectrum()
        {
            ConceptAction.Register<TorsethaugenSpectrum>(LocalizationKeys.OpenPlotView, x => x.Open(), x => true, true, null, true);
            // Plot creation is offered only while the object has no validation errors.
            ConceptAction.Register<TorsethaugenSpectrum>(LocalizationKeys.CreatePlot, x => x.CreatePlot(), x => !(x as ValidatableObject).HasErrors(), true, null, true);
        }

        public TorsethaugenSpectrum(CompositeConcept parent, String name)
            : base(parent, name)
        {
            // Defaults are written to the fields, not through the setters, so construction raises
            // no change notification.
            this.hs = 10 * Length.Metre;
            this.tp = 10 * Time.Second;
        }

        protected override float[] GetSpectrumValues(int numberOfFrequencies, out int ierr)
        {
            var frequencies = new Single[numberOfFrequencies];
            // Create frequency array
            for(var i=0; i<numberOfFrequencies; i++)
            {
                frequencies[i] = (float)(2 * Math.PI / (this.ResultPeriodStart + i * this.ResultPeriodStep).ConvertTo(Time.Second));
            }

            // The routine takes the peak as angular frequency: Tp = 10 s gives ωp = 2π/10 ≈ 0.628
            // rad/s, with g as standard gravity in m/s².
            float omegap = (float)(2.0f * Math.PI / this.Tp.ConvertTo(Time.Second));
            float g = (float)Acceleration.StandardGravity.ConvertTo(Acceleration.MetrePerSecondSquared);
            // Hs is passed in metres, and ierr goes back to GetWaveSpectrumResults, which throws
            // when it is non-zero.
            var wsres = EflibNetNative.CalculateTorsethaugenSpectrum(frequencies, (float)(this.hs / Length.Metre), omegap, g, out ierr);
            return wsres;
        }

        /// <summary>
        /// Returns the start and finish frequency calculations for the numerical solution.
        /// </summary>
        public override void FindFrequencyRange(out double firstOmega, out double lastOmega)
        {
            // Hs is not nullable here, so there is no empty-range branch; the stored values of Hs
            // and Tp go straight to the base search.
            this.FindFrequencyRangeFromTp(out firstOmega, out lastOmega, this.Hs.Value, this.Tp.Value);
        }

        /// <summary>
        /// Gets or sets the significant wave height
        /// </summary>
        [DataMember]
        [GreaterThan(0.0)]
        [ValidNumber]
        [Scriptable(true)]
        public Length Hs
        {
            get
            {
                return this.hs;
            }
            set
            {
                this.SetValue(ref this.hs, value, PropertyChangedFlags.AffectsResults, "Hs");
            }
        }

        /// <summary>
        /// Gets or sets the wave spectrum peak period.
        /// </summary>
        [DataMember]
        [GreaterThan(0.0)]
        [ValidNumber]
        [Scriptable(true)]
        public Time Tp
        {
            get
            {
                return this.tp;
            }
            set
            {
                this.SetValue(ref this.tp, value, PropertyChangedFlags.AffectsResults, "Tp");
            }
        }
    }
}
