/*
 * Abstract base for wave spectra placed under a Water parent. It samples a derived class's
 * spectral density on a fixed period grid (0.5 s upward in 0.1 s steps, below 40 s) and wraps the
 * samples as WaveSpectrumResult rows. Those rows feed an OxyPlot model, a plottable data source,
 * and a workspace Plot concept built inside an undo scope. The same samples, reordered by
 * frequency, form an interpolation. FindFrequencyRangeFromTp widens an integration band around the
 * peak until the integral reaches (Hs/4)². Derived classes supply GetSpectrumValues and may
 * override FindFrequencyRange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.Quantities;
using GALDALOR.Sesam.Commons.ApplicationCore;
using QuantityTypes;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using GALDALOR.Commons.Mathematics;
using LineStyle = OxyPlot.LineStyle;
namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(Water))]
    public abstract class Spectrum : Concept, IConceptWithoutVisibilityControl, IPlottable, IPlottableDataSourceProvider
    {
        protected Spectrum()
            : base()
        {
        }

        protected Spectrum(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        public bool CanOpen() { return true; }

        public void Open()
        {
            // Asks views, through the event aggregator, to open a document for this spectrum;
            // CanOpen always allows it.
            this.EventAggregator.Publish((new OpenDocumentViewMessage(this)));
        }

        /// <summary>
        /// These fixed periods define the grid shared by GetWaveSpectrumResults and each derived
        /// frequency array. Changing one moves both together.
        /// </summary>
        public Time ResultPeriodStart
        {
            get { return 0.5 * Time.Second; }
        }

        public Time ResultPeriodEnd
        {
            get { return 40 * Time.Second; }
        }

        public Time ResultPeriodStep
        {
            get { return 0.1 * Time.Second; }
        }

        public Time ResultPeriodMajorInterval
        {
            get { return 2 * Time.Second; }
        }

        public PlotModel GetPlotModel()
        {
            var model = new PlotModel { Title = this.Name };
            var timeUnit = this.GetWorkspaceService().GetCurrentWorkspace().GetDisplayUnit(typeof(Time));
            var spectrumUnit = this.GetWorkspaceService().GetCurrentWorkspace().GetDisplayUnit(typeof(LengthSquaredTime));
            var xAxisUnit = timeUnit;
            var specUnit = spectrumUnit;
            // Parsing each display unit string gives a unit quantity that ConvertTo uses as its
            // target, so axes and points appear in workspace units.
            var tuao = Time.Parse(timeUnit, null);
            var lstuao = LengthSquaredTime.Parse(spectrumUnit, null);
            
            model.Axes.Add(new LinearAxis { Title = "Wave Period", Unit = xAxisUnit, MajorGridlineStyle = LineStyle.Solid, MajorGridlineColor = OxyColors.LightGray, Position = AxisPosition.Bottom, Minimum = 0, Maximum = this.ResultPeriodEnd.ConvertTo(tuao) });
            model.Axes.Add(new LinearAxis { Title = "S(T)", Unit = specUnit, Position = AxisPosition.Left, MajorGridlineStyle = LineStyle.Solid, MajorGridlineColor = OxyColors.LightGray });

            // With validation errors the model keeps both axes but has no curve, and the spectrum
            // is not computed.
            if (!this.HasErrors())
            {
                var series = new OxyPlot.Series.LineSeries();

                foreach (var spectrumDensity in this.GetWaveSpectrumResults())
                {
                    series.Points.Add(new DataPoint(spectrumDensity.WavePeriod.ConvertTo(tuao), spectrumDensity.WaveSpectralDensity.ConvertTo(lstuao)));
                }
                model.Series.Add(series);
            }

            return model;
        }

        public List<WaveSpectrumResult> GetWaveSpectrumResults()
        {
            var res = new List<WaveSpectrumResult>();
            // (40 - 0.5) / 0.1 gives about 395 samples. The int cast truncates, so the last period
            // is about 39.9 s and 40 s itself is never sampled.
            var numberOfFrequencies = (int)((this.ResultPeriodEnd - this.ResultPeriodStart) / this.ResultPeriodStep);
            var ierr = 0;
            var wsres = this.GetSpectrumValues(numberOfFrequencies, out ierr);
            // The native error code aborts the whole result; no partial list is returned.
            if (ierr != 0)
            {
                throw new InvalidOperationException("Failed to calculate spectrum values from low level library, error code returned: " + ierr);
            }

            // Create result
            for (int i = 0; i < numberOfFrequencies; i++)
            {

                // Uses the same formula as the derived frequency arrays, so wsres[i] belongs to
                // this period.
                var period = this.ResultPeriodStart + i * this.ResultPeriodStep;
                res.Add(new WaveSpectrumResult(period, wsres[i] * LengthSquaredTime.MeterSquaredSecond));
            }
            return res;
        }
        protected abstract float[] GetSpectrumValues(int numberOfFrequencies, out int ierr);

        #region IPlottable implementation

        /// <summary>
        /// The iterator body runs lazily, so the spectrum is computed only on enumeration. A
        /// spectrum with errors yields no data source at all.
        /// </summary>
        public IEnumerable<DataSource> GetPlottableDataSources()
        {
            if (!this.HasErrors())
            {
                var results = this.GetWaveSpectrumResults();

                yield return new DataSource { GroupItems = null, Items = results, Name = this.Name, Title = "Wave spectrum", CanPlot = true };
            }
        }

        public void CreatePlot()
        {
            // Complete is reached only on success; a missing Plots folder throws before it.
            using (var cmd = this.BeginUndoScope())
            {
                var workspace = this.GetWorkspace();
                var workspaceService = this.GetWorkspaceService();
                var plotFolder = workspace.FindFirst<PlotsFolder>();
                if (plotFolder == null)
                {
                    throw new InvalidOperationException("Cannot find Plots folder");
                }

                string name = this.Name;
                var plot = workspaceService.CreateConcept(typeof(Plot), plotFolder, name) as Plot;
                if (plot != null)
                {
                    plot.Title = this.Name;
                    plot.XAxisTitle = "Wave Period";
                    plot.YAxisTitle = "Wave Spectrum Density";

                    // Each data source becomes a LineSeries that points back to this spectrum and
                    // picks its items by data source name. The X and Y field names are taken from
                    // property expressions, so they follow renames.
                    foreach (var dataSource in this.GetPlottableDataSources())
                    {
                        var lineSeries = (GALDALOR.Sesam.Commons.ConceptCore.LineSeries)workspaceService.CreateConcept(typeof(GALDALOR.Sesam.Commons.ConceptCore.LineSeries), plot);
                        lineSeries.Source = new Reference<IPlottableDataSourceProvider>(this);
                        lineSeries.ItemsSource = dataSource.Name;
                        lineSeries.DataFieldX = ExpressionUtilities.GetName<WaveSpectrumResult, Time>(r => r.WavePeriod);
                        lineSeries.DataFieldY = ExpressionUtilities.GetName<WaveSpectrumResult, LengthSquaredTime>(r => r.WaveSpectralDensity);
                    }
                }

                cmd.Complete();
            }
        }

        #endregion

        #region Non-linear iteration of freeuency range

        /// <summary>
        /// Returns the start and finish frequency calculations for the numerical solution.
        /// </summary>
        public virtual void FindFrequencyRange(out double firstOmega, out double lastOmega)
        {
            // Spectra that do not override this report an empty range.
            firstOmega = 0;
            lastOmega = 0;
        }

        /// <summary>
        /// Return recalculated frequency range from exisiting range.
        /// </summary>
        protected void FindFrequencyRangeFromTp(out double firstOmega, out double lastOmega, double hs, double tp)
        {
            // Calculate first- and lastFrequency
            var interpolation = this.SpectrumInterpolationFunction;
            // The interpolation is fetched once and captured, because each read of
            // SpectrumInterpolationFunction recomputes the whole spectrum.
            double czi(double w) { return interpolation.GetValueAt(w); };

            // For Tp = 10 s the start band is 2π/50 ≈ 0.126 to 2π/5 ≈ 1.257 rad/s.
            firstOmega = 2 * Math.PI / (tp * 5);  //about 5 times the peak period
            lastOmega = 2 * Math.PI / (tp * 0.5); //half of the peak period
            const double criterion = 0.00000001; //minimum relative value change in sufficient
            const int maxIteration = 30; // maximum number of iterations allowed
            FunctionIntegrator integrator = new FunctionIntegrator();
            double value = integrator.Integrate(czi, firstOmega, lastOmega);
            // Target is the area under the spectrum, m0 = (Hs/4)^2, and is compared with the integral of the density;
            // the band widens until the relative shortfall is at most 1e-8 or 30 rounds have passed.
            double target = (0.25 * hs) * (0.25 * hs);
            double prevFirst = firstOmega, prevLast = lastOmega;
            double prevValue = value;
            int iter = 0;
            // With hs zero, or once the integral already meets the target, the condition is false
            // and the band stays as it is.
            while ((target - value) / target > criterion && iter < maxIteration)
            {
                iter++;
                // Each round widens both ends by 10% and integrates only the two new strips,
                // adding them to the running total so nothing is integrated twice. After 30 rounds
                // the factor is 1.1^30 ≈ 17.4, so for Tp = 10 s the band reaches about 0.0072 to
                // 21.9 rad/s, inside the clamps.
                firstOmega = firstOmega / 1.1;
                lastOmega *= 1.1;
                if (lastOmega > 100000)
                {
                    lastOmega = 100000;
                }

                if (firstOmega < 0.00001)
                {
                    firstOmega = 0.00001;
                }

                var d1 = integrator.Integrate(czi, firstOmega, prevFirst);
                var d2 = integrator.Integrate(czi, prevLast, lastOmega);
                value = d1 + d2 + prevValue;
                prevFirst = firstOmega;
                prevLast = lastOmega;
                prevValue = value;
            }
        }

        public Interpolation SpectrumInterpolationFunction
        {
            get
            {
                var results = this.GetWaveSpectrumResults();
                if (results != null && results.Any())
                {
                    // Results come in rising period order, so 2π/T falls. Sorting makes the
                    // frequencies ascending, and reversing the densities keeps each density paired
                    // with its frequency; this holds because the periods rise strictly.
                    var frequencies = results.Select(r => 2 * Math.PI / r.WavePeriod.Value).OrderBy(r => r).ToList();
                    var densities = results.Select(r => r.WaveSpectralDensity.Value).Reverse().ToList();
                    return new Interpolation(frequencies, densities);
                }

                return null;
            }
        }

        #endregion
    }
}
