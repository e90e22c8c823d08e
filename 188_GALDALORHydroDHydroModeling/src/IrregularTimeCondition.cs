/*
 * Builds an irregular sea-surface elevation time series for a concept placed under a Location,
 * either by summing random-phase cosine wave components drawn from wind-sea and swell spectra or
 * by reading time and elevation pairs from a text file. The user-set properties are the shared
 * state. GenerateTimeSeries calls CalculateWaveComponents, which runs FindComponentsIteration for
 * each included sea part. That method calls FindComponents repeatedly, and FindComponents uses
 * GetDirections and FindDistributionOfOmegasWithEqualEnergy to split the spectrum into frequency
 * bins and spreading directions. GetPlotModel, GetPlottableDataSources and CreatePlot feed the
 * result to an OxyPlot view or to workspace plot concepts, and they produce data only when
 * validation reports no errors.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.HydroD.Environment;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GALDALOR.Commons.Mathematics;
using GALDALOR.Commons.ModelCore;
using QuantityTypes;
using Weldetec.Mathlib;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using GALDALOR.Sesam.Commons;
using LineStyle = OxyPlot.LineStyle;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// The attribute allows this concept only under a Location parent, so workspace lookups made
    /// here run inside that hierarchy.
    /// </summary>
    [RequiredParent(typeof(Location))]
    public class IrregularTimeCondition : Concept, IPlottable, IPlottableDataSourceProvider
    {
        /// <summary>
        /// These keys look up localized text for the two registered actions, the file dialog filter
        /// and the odd-number validation message.
        /// </summary>
        protected enum LocalizationKeys
        {
            OpenPlotView,
            CreatePlot,
            FileNameFilter,
            ValueMustBeAnOddNumber
        }

        /// <summary>
        /// The reference fields are resolved lazily in their property getters, so read them through
        /// the properties and not directly.
        /// </summary>
        private Reference<Spectrum> waveSpectrumWindSea;
        private Reference<Spectrum> waveSpectrumSwell;
        private Reference<MainDirection> directionWindSea;
        private Reference<CosineSpreadingFunction> spreadingWindSea;
        private Reference<CosineSpreadingFunction> spreadingSwell;
        private Reference<MainDirection> directionSwell;
        private string waveElevationFileName;
        private IrregularTimeConditionInputType inputType;
        private bool includeWindSea;
        private int randomSeedWindSea;
        private int numberOfComponentsPerDirectionWindSea;
        private bool useSpreadingWindSea;
        private int numberOfSpreadingDirectionsWindSea;
        private IrregularTimeConditionAlgorithm algorithmWindSea;
        private Time secondsForPlot;
        private bool includeSwell;
        private int randomSeedSwell;
        private int numberOfComponentsPerDirectionSwell;
        private bool useSpreadingSwell;
        private int numberOfSpreadingDirectionsSwell;
        private IrregularTimeConditionAlgorithm algorithmSwell;
        private Time minimumPeriodPlot;

        /// <summary>
        /// Gives the requested total, not the number FindComponents actually produces, which can be
        /// lower after weak bins are dropped. With the constructor defaults (wind sea on with 200
        /// components and no spreading, swell off) it gives 200. Turning wind-sea spreading on with
        /// 7 directions gives 200 × 7 = 1400.
        /// </summary>
        [XmlIgnore]
        public int TotalNumberOfComponents
        {
            get
            {
                int result = 0;
                if (IncludeSwell)
                {
                    int numberOfComponentsPerDirection = NumberOfComponentsPerDirectionSwell;
                    if (UseSpreadingSwell)
                    {
                        int numberOfSpreadingDirections = NumberOfSpreadingDirectionsSwell;
                        result += numberOfSpreadingDirections*numberOfComponentsPerDirection;
                    }
                    else
                    {
                        result += numberOfComponentsPerDirection;
                    }
                }

                if (IncludeWindSea)
                {
                    int numberOfComponentsPerDirection = NumberOfComponentsPerDirectionWindSea;
                    if (UseSpreadingWindSea)
                    {
                        int numberOfSpreadingDirections = NumberOfSpreadingDirectionsWindSea;
                        result += numberOfSpreadingDirections*numberOfComponentsPerDirection;
                    }
                    else
                    {
                        result += numberOfComponentsPerDirection;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// The VisibleBy attributes use this flag to show the spectrum inputs only when components
        /// are generated. The InputType setter raises a change for it.
        /// </summary>
        public bool IsUserDefinedInputType
        {
            get { return InputType == IrregularTimeConditionInputType.UserDefined; }
        }

        /// <summary>
        /// This flag shows the file name and makes it required only for file input.
        /// </summary>
        public bool IsFromFileInputType
        {
            get { return InputType == IrregularTimeConditionInputType.FromFile; }
        }

        /// <summary>
        /// The RequiredReference attributes on WaveSpectrumSwell and DirectionSwell use this, so
        /// both become mandatory only when swell is generated.
        /// </summary>
        public bool IsUserDefinedAndIncludeSwell
        {
            get { return IsUserDefinedInputType && IncludeSwell; }
        }

        /// <summary>
        /// The RequiredReference attributes on the wind-sea spectrum and direction use this flag.
        /// </summary>
        public bool IsUserDefinedAndIncludeWindSea
        {
            get { return IsUserDefinedInputType && IncludeWindSea; }
        }

        /// <summary>
        /// Gets filter for file name property
        /// </summary>
        public string FileNameFilter
        {
            // The filter text comes from the localized resources under the FileNameFilter key.
            get { return this.GetLocalizedString(LocalizationKeys.FileNameFilter); }
        }

        /// <summary>
        /// SpreadingSwell becomes required only when this is true. The UseSpreadingSwell setter
        /// raises a change for it.
        /// </summary>
        public bool IsSpreadingUsedForSwell
        {
            get { return UseSpreadingSwell && IncludeSwell; }
        }

        /// <summary>
        /// SpreadingWindSea becomes required only when this is true.
        /// </summary>
        public bool IsSpreadingUsedForWindSea
        {
            get { return UseSpreadingWindSea && IncludeWindSea; }
        }

        /// <summary>
        /// Registers two actions for every instance. Opening the plot view is always offered, and
        /// creating a plot concept is offered only while HasErrors reports nothing, because
        /// GetPlottableDataSources yields nothing in that state.
        /// </summary>
        static IrregularTimeCondition()
        {
            ConceptAction.Register<IrregularTimeCondition>(
                LocalizationKeys.OpenPlotView,
                (IrregularTimeCondition x) => x.Open(),
                (IrregularTimeCondition _) => true,
                true,
                null,
                true);

            ConceptAction.Register<IrregularTimeCondition>(
                LocalizationKeys.CreatePlot,
                (IrregularTimeCondition x) => x.CreatePlot(),
                (IrregularTimeCondition x) => !x.HasErrors(),
                true,
                null,
                true);
        }

        /// <summary>
        /// Leaves every field at its type default. The defaults below are set only by the named
        /// constructor.
        /// </summary>
        public IrregularTimeCondition()
        {
        }

        /// <summary>
        /// Sets the defaults: wind sea on with 200 components per direction, swell off with 20, and
        /// seven spreading directions for each part. Seven is odd, so the spreading validation
        /// passes. The series covers 10800 one-second steps, and a 2 s minimum period caps the top
        /// frequency at 2π/2 ≈ 3.14 rad/s.
        /// </summary>
        public IrregularTimeCondition(CompositeConcept parent, string name)
            : base(parent, name)
        {
            randomSeedWindSea = 0;
            numberOfComponentsPerDirectionWindSea = 200;
            randomSeedSwell = 0;
            numberOfComponentsPerDirectionSwell = 20;
            includeWindSea = true;
            includeSwell = false;
            secondsForPlot = 10800.0 * Time.Second;
            numberOfSpreadingDirectionsSwell = 7;
            numberOfSpreadingDirectionsWindSea = 7;
            minimumPeriodPlot = 2.0 * Time.Second;
        }

        /// <summary>
        /// Checks only while swell spreading is on. An odd count makes GetDirections place one
        /// direction on the main direction. For example, 7 gives offsets of ±3π/7, ±2π/7, ±π/7 and
        /// 0.
        /// </summary>
        private ValidationResult ValidateNumberOfSpreadingDirectionsSwell(string propertyName, object value)
        {
            if (UseSpreadingSwell)
            {
                if (NumberOfSpreadingDirectionsSwell % 2 == 0)
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.ValueMustBeAnOddNumber);
                }
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// Applies the same odd-count rule to wind sea, again only while its spreading is on.
        /// </summary>
        private ValidationResult ValidateNumberOfSpreadingDirectionsWindSea(string propertyName, object value)
        {
            if (UseSpreadingWindSea)
            {
                if (NumberOfSpreadingDirectionsWindSea % 2 == 0)
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.ValueMustBeAnOddNumber);
                }
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// The setter raises changes for the two derived flags only when the value really changed,
        /// so visibility and required-field rules update with it.
        /// </summary>
        [DataMember]
        [Scriptable]
        public IrregularTimeConditionInputType InputType
        {
            get { return inputType; }
            set
            {
                var changed = SetValue(ref inputType, value);
                if (changed)
                {
                    RaisePropertyChanged(nameof(IsUserDefinedInputType));
                    RaisePropertyChanged(nameof(IsFromFileInputType));
                }
            }
        }

        [Scriptable]
        [VisibleBy("IsUserDefinedInputType")]
        [RequiredReference("IsUserDefinedAndIncludeWindSea")]
        [EnableBy("IncludeWindSea")]
        public Reference<Spectrum> WaveSpectrumWindSea
        {
            get
            {
                // The reference is resolved on every read, so the returned object reflects the
                // current workspace.
                ResolveReference(ref waveSpectrumWindSea);
                return waveSpectrumWindSea;
            }
            set
            {
                SetReference(ref waveSpectrumWindSea, value, nameof(WaveSpectrumWindSea));
            }
        }

        [Scriptable]
        [VisibleBy("IsUserDefinedInputType")]
        [EnableBy("IncludeWindSea")]
        [RequiredReference("IsUserDefinedAndIncludeWindSea")]
        public Reference<MainDirection> DirectionWindSea
        {
            get
            {
                ResolveReference(ref directionWindSea);
                return directionWindSea;
            }
            set
            {
                SetReference(ref directionWindSea, value, nameof(DirectionWindSea));
            }
        }

        [DataMember]
        [Scriptable]
        [VisibleBy("IsUserDefinedInputType")]
        public bool IncludeWindSea
        {
            get { return includeWindSea; }
            set { SetValue(ref includeWindSea, value); }
        }

        /// <summary>
        /// Seeds the Random that FindComponents creates for each call, so the same seed and inputs
        /// reproduce the same frequencies and phases.
        /// </summary>
        [DataMember]
        [Scriptable]
        [VisibleBy("IsUserDefinedInputType")]
        [EnableBy("IncludeWindSea")]
        public int RandomSeedWindSea
        {
            get { return randomSeedWindSea; }
            set { SetValue(ref randomSeedWindSea, value); }
        }

        /// <summary>
        /// With spreading on, CalculateWaveComponents multiplies this by the number of directions,
        /// and FindComponents divides that total back per direction.
        /// </summary>
        [DataMember]
        [Scriptable]
        [VisibleBy("IsUserDefinedInputType")]
        [EnableBy("IncludeWindSea")]
        [GreaterThanZero]
        public int NumberOfComponentsPerDirectionWindSea
        {
            get { return numberOfComponentsPerDirectionWindSea; }
            set { SetValue(ref numberOfComponentsPerDirectionWindSea, value); }
        }

        [DataMember]
        [Scriptable]
        [VisibleBy("IsUserDefinedInputType")]
        [EnableBy("IncludeWindSea")]
        public bool UseSpreadingWindSea
        {
            get { return useSpreadingWindSea; }
            set
            {
                SetValue(ref useSpreadingWindSea, value);
            }
        }

        [Scriptable]
        [VisibleBy("IsUserDefinedInputType")]
        [RequiredReference("IsSpreadingUsedForWindSea")]
        [EnableBy("IncludeWindSea")]
        public Reference<CosineSpreadingFunction> SpreadingWindSea
        {
            get
            {
                ResolveReference(ref spreadingWindSea);
                return spreadingWindSea;
            }
            set
            {
                SetReference(ref spreadingWindSea, value, nameof(SpreadingWindSea));
            }
        }

        /// <summary>
        /// Must be positive and odd while wind-sea spreading is on. Otherwise the value is kept but
        /// ignored, because CalculateWaveComponents passes no spreading function.
        /// </summary>
        [DataMember]
        [Scriptable]
        [VisibleBy("IsUserDefinedInputType")]
        [ValidationMethod("ValidateNumberOfSpreadingDirectionsWindSea")]
        [EnabledAndGreaterThanZero("UseSpreadingWindSea")]
        [EnableBy("UseSpreadingWindSea")]
        public int NumberOfSpreadingDirectionsWindSea
        {
            get { return numberOfSpreadingDirectionsWindSea; }
            set { SetValue(ref numberOfSpreadingDirectionsWindSea, value); }
        }

        /// <summary>
        /// In FindComponents, GenerateWaveComponentsUniform selects equal-width bins and every
        /// other value takes the equal-energy branch. FindComponentsIteration skips its count
        /// search only for GenerateWaveComponentsWithEqualEnergy.
        /// </summary>
        [DataMember]
        [Scriptable]
        [VisibleBy("IsUserDefinedInputType")]
        [EnableBy("IncludeWindSea")]
        public IrregularTimeConditionAlgorithm AlgorithmWindSea
        {
            get { return algorithmWindSea; }
            set { SetValue(ref algorithmWindSea, value); }
        }

        /// <summary>
        /// GenerateTimeSeries uses Value as a count of one-second samples, and the plot x-axis uses
        /// it as its maximum. The default 10800 gives samples at t = 0 to 10799.
        /// </summary>
        [DataMember]
        [GreaterThanZero]
        [Scriptable]
        public Time SecondsForPlot
        {
            get { return secondsForPlot; }
            set { SetValue(ref secondsForPlot, value, default(PropertyChangedFlags)); }
        }

        [DataMember]
        [Scriptable]
        [VisibleBy("IsUserDefinedInputType")]
        public bool IncludeSwell
        {
            get { return includeSwell; }
            set { SetValue(ref includeSwell, value); }
        }

        [DataMember]
        [Scriptable]
        [VisibleBy("IsUserDefinedInputType")]
        [EnableBy("IncludeSwell")]
        public int RandomSeedSwell
        {
            get { return randomSeedSwell; }
            set { SetValue(ref randomSeedSwell, value); }
        }

        [DataMember]
        [Scriptable]
        [VisibleBy("IsUserDefinedInputType")]
        [EnableBy("IncludeSwell")]
        [GreaterThanZero]
        public int NumberOfComponentsPerDirectionSwell
        {
            get { return numberOfComponentsPerDirectionSwell; }
            set { SetValue(ref numberOfComponentsPerDirectionSwell, value); }
        }

        [DataMember]
        [Scriptable]
        [VisibleBy("IsUserDefinedInputType")]
        [EnableBy("IncludeSwell")]
        public bool UseSpreadingSwell
        {
            get { return useSpreadingSwell; }
            set
            {
                bool changed = SetValue(ref useSpreadingSwell, value);
                if (changed)
                {
                    RaisePropertyChanged(nameof(IsSpreadingUsedForSwell));
                }
            }
        }

        [Scriptable]
        [VisibleBy("IsUserDefinedInputType")]
        [RequiredReference("IsSpreadingUsedForSwell")]
        [EnableBy("IncludeSwell")]
        public Reference<CosineSpreadingFunction> SpreadingSwell
        {
            get
            {
                ResolveReference(ref spreadingSwell);
                return spreadingSwell;
            }
            set
            {
                SetReference(ref spreadingSwell, value, nameof(SpreadingSwell));
            }
        }

        /// <summary>
        /// Must be positive and odd while swell spreading is on. It also divides the requested
        /// swell count in FindComponents.
        /// </summary>
        [DataMember]
        [Scriptable]
        [VisibleBy("IsUserDefinedInputType")]
        [ValidationMethod("ValidateNumberOfSpreadingDirectionsSwell")]
        [EnabledAndGreaterThanZero("UseSpreadingSwell")]
        [EnableBy("UseSpreadingSwell")]
        public int NumberOfSpreadingDirectionsSwell
        {
            get { return numberOfSpreadingDirectionsSwell; }
            set { SetValue(ref numberOfSpreadingDirectionsSwell, value); }
        }

        [DataMember]
        [Scriptable]
        [VisibleBy("IsUserDefinedInputType")]
        [EnableBy("IncludeSwell")]
        public IrregularTimeConditionAlgorithm AlgorithmSwell
        {
            get { return algorithmSwell; }
            set { SetValue(ref algorithmSwell, value); }
        }

        [RequiredReference("IsUserDefinedAndIncludeSwell")]
        [Scriptable]
        [VisibleBy("IsUserDefinedInputType")]
        [EnableBy("IncludeSwell")]
        public Reference<Spectrum> WaveSpectrumSwell
        {
            get
            {
                ResolveReference(ref waveSpectrumSwell);
                return waveSpectrumSwell;
            }
            set
            {
                SetReference(ref waveSpectrumSwell, value, nameof(WaveSpectrumSwell));
            }
        }

        [RequiredReference("IsUserDefinedAndIncludeSwell")]
        [Scriptable]
        [VisibleBy("IsUserDefinedInputType")]
        [EnableBy("IncludeSwell")]
        public Reference<MainDirection> DirectionSwell
        {
            get
            {
                ResolveReference(ref directionSwell);
                return directionSwell;
            }
            set
            {
                SetReference(ref directionSwell, value, nameof(DirectionSwell));
            }
        }

        /// <summary>
        /// CalculateWaveComponents passes Value as minT. FindComponents then sets the upper bin
        /// limit to 2π/minT, so 2 s gives about 3.14 rad/s whatever range the spectrum reports.
        /// </summary>
        [DataMember]
        [GreaterThanZero]
        [Scriptable]
        public Time MinimumPeriodPlot
        {
            get { return minimumPeriodPlot; }
            set { SetValue(ref minimumPeriodPlot, value, default(PropertyChangedFlags)); }
        }

        [DataMember]
        [InputFilePath]
        [FilterProperty("FileNameFilter")]
        [RequiredIf("IsFromFileInputType")]
        [Scriptable]
        [VisibleBy("IsFromFileInputType")]
        public string WaveElevationFileName
        {
            get { return waveElevationFileName; }
            set
            {
                // The path is stored relative to the workspace physical path, and
                // ReadTimeSeriesFromFile turns it back into an absolute path. When there is no
                // workspace, the base path passed here is null.
                SetValue(ref waveElevationFileName, GetRelativePath(value, GetWorkspace()?.GetPhysicalPath()));
            }
        }

        /// <summary>
        /// When a referenced spectrum, direction or spreading function changes state, every
        /// property that points at it is reassigned through its setter with a new reference parsed
        /// from the source id. One source can match both the wind-sea and the swell slot.
        /// </summary>
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);

            if (source is Spectrum)
            {
                if (source.Id == WaveSpectrumWindSea.Id)
                {
                    WaveSpectrumWindSea = Reference<Spectrum>.Parse(source.Id);
                }
                if (source.Id == WaveSpectrumSwell.Id)
                {
                    WaveSpectrumSwell = Reference<Spectrum>.Parse(source.Id);
                }
            }

            if (source is MainDirection)
            {
                if (source.Id == DirectionWindSea.Id)
                {
                    DirectionWindSea = Reference<MainDirection>.Parse(source.Id);
                }
                if (source.Id == DirectionSwell.Id)
                {
                    DirectionSwell = Reference<MainDirection>.Parse(source.Id);
                }
            }

            if (source is CosineSpreadingFunction)
            {
                if (source.Id == SpreadingWindSea.Id)
                {
                    SpreadingWindSea = Reference<CosineSpreadingFunction>.Parse(source.Id);
                }
                if (source.Id == SpreadingSwell.Id)
                {
                    SpreadingSwell = Reference<CosineSpreadingFunction>.Parse(source.Id);
                }
            }
        }

        /// <summary>
        /// Builds the component list once, so every sample reuses the same random frequencies and
        /// phases. Each second t, from 0 up to but not including SecondsForPlot, gets the sum of
        /// amplitude × cos(phase − ω·t) over all components, stored in metres.
        /// </summary>
        public List<IrregularTimeConditionTimeSeriesResult> GenerateTimeSeries()
        {
            var resultList = new List<IrregularTimeConditionTimeSeriesResult>();

            var waveComponents = CalculateWaveComponents(MinimumPeriodPlot.Value);

            for (int t = 0; t < SecondsForPlot.Value; t++)
            {
                var elevation = waveComponents.Sum(comp => WaveComponentHelper(comp.Amplitude, comp.Omega, comp.Phase, t));
                resultList.Add(new IrregularTimeConditionTimeSeriesResult(t*Time.Second, elevation*Length.Metre));
            }
            return resultList;
        }

        /// <summary>
        /// Converts the integer phase from degrees to radians before subtracting ω·t. Example:
        /// amplitude 2, phase 90, ω 0.5 and t 2 give 2 × cos(1.5708 − 1) = 2 × 0.8415 ≈ 1.68.
        /// </summary>
        internal static double WaveComponentHelper(double amplitude, double omega, int phase, int t)
        {
            return amplitude*Math.Cos(((double)phase) * 2 * Math.PI / 360 - omega*t);
        }

        /// <summary>
        /// A sea part contributes only when it is included and both its spectrum and its direction
        /// are set. An unset part leaves its list empty. Swell components come first in the
        /// returned list, then wind sea.
        /// </summary>
        public List<WaveComponent> CalculateWaveComponents(double? minT = null)
        {
            var componentsWindSea = new List<WaveComponent>();
            var componentsSwell = new List<WaveComponent>();

            if (IncludeWindSea &&
                WaveSpectrumWindSea.HasValue &&
                DirectionWindSea.HasValue)
            {
                // A null spreading function makes FindComponents use a single direction and ignore
                // the direction count.
                var spreading = UseSpreadingWindSea ? SpreadingWindSea : (Reference<CosineSpreadingFunction>)null;
                // The requested total counts every spreading direction. Example: 200 per direction
                // × 7 directions = 1400.
                var desiredCount = UseSpreadingWindSea
                                       ? NumberOfComponentsPerDirectionWindSea * NumberOfSpreadingDirectionsWindSea
                                       : NumberOfComponentsPerDirectionWindSea;
                FindComponentsIteration(
                    componentsWindSea,
                    RandomSeedWindSea,
                    DirectionWindSea,
                    WaveSpectrumWindSea,
                    AlgorithmWindSea,
                    spreading,
                    NumberOfSpreadingDirectionsWindSea,
                    desiredCount,
                    minT
                );
            }

            if (IncludeSwell &&
                WaveSpectrumSwell.HasValue &&
                DirectionSwell.HasValue)
            {
                var spreading = UseSpreadingSwell ? SpreadingSwell : (Reference<CosineSpreadingFunction>)null;
                var desiredCount = UseSpreadingSwell
                                       ? NumberOfComponentsPerDirectionSwell * NumberOfSpreadingDirectionsSwell
                                       : NumberOfComponentsPerDirectionSwell;
                FindComponentsIteration(
                    componentsSwell,
                    RandomSeedSwell,
                    DirectionSwell,
                    WaveSpectrumSwell,
                    AlgorithmSwell,
                    spreading,
                    NumberOfSpreadingDirectionsSwell,
                    desiredCount,
                    minT
                );
            }

            var sum = new List<WaveComponent>();
            sum.AddRange(componentsSwell);
            sum.AddRange(componentsWindSea);
            return sum;
        }

        /// <summary>
        /// Searches for the input count that makes FindComponents produce exactly the desired
        /// number of components, because bins below the energy threshold are dropped. The
        /// collection is cleared and refilled on every call, so it holds the result of the last
        /// FindComponents call made here.
        /// </summary>
        private static void FindComponentsIteration(
            ICollection<WaveComponent> components,
            int seed,
            Reference<MainDirection> direction,
            Reference<Spectrum> spectrum,
            IrregularTimeConditionAlgorithm algorithm,
            Reference<CosineSpreadingFunction> spreading,
            int numberOfSpreadingDirections,
            int desiredComponentsCount,
            double? minT)
        {
            FindComponents(
                components,
                seed,
                direction,
                spectrum,
                algorithm,
                spreading,
                desiredComponentsCount,
                numberOfSpreadingDirections,
                minT
            );
            // FindComponents never yields more than it is asked for, so a mismatch here means too
            // few components. The equal-energy algorithm accepts the first result without
            // searching.
            if (components.Count == desiredComponentsCount || algorithm == IrregularTimeConditionAlgorithm.GenerateWaveComponentsWithEqualEnergy)
            {
                return;
            }

            // The below bracket starts at the first attempt, and the above bracket is unknown
            // until some guess overshoots.
            int actualBelow = components.Count;
            int actualAbove = int.MaxValue;

            int guessBelow = desiredComponentsCount;
            int guessAbove = int.MaxValue;

            // The first retry doubles the request to look for an upper bracket.
            int guess = desiredComponentsCount * 2;
            const int maxLoopCount = 20;
            // Stops after 20 passes, or once the two bracketing results differ by at most one
            // component, which means no integer guess can land between them.
            for (int loopCount = 0; loopCount < maxLoopCount && actualAbove - actualBelow > 1; loopCount++)
            {
                FindComponents(
                    components,
                    seed,
                    direction,
                    spectrum,
                    algorithm,
                    spreading,
                    guess,
                    numberOfSpreadingDirections,
                    minT
                );
                // From the 17th pass onward, a result below the target is accepted as final.
                if (loopCount > 15)
                {
                    // if we actually have less than desired, we can abort (that's the rule in hydrod).
                    if (components.Count < desiredComponentsCount)
                    {
                        return;
                    }
                }
                if (components.Count == desiredComponentsCount)
                {
                    return;
                }
                var curResult = components.Count;
                if (curResult < desiredComponentsCount)
                {
                    guessBelow = guess;
                    actualBelow = curResult;
                    // Until an overshoot is seen, the guess keeps doubling, for example 400 to
                    // 800. After that the next guess is interpolated between the brackets.
                    guess = guessAbove != int.MaxValue
                                ? FindComponentsCountGuess(guessBelow, actualBelow, guessAbove, actualAbove, desiredComponentsCount)
                                : guess *= 2;
                }
                else // curResult > desiredComponentsCount
                {
                    guessAbove = guess;
                    actualAbove = curResult;
                    guess = FindComponentsCountGuess(guessBelow, actualBelow, guessAbove, actualAbove, desiredComponentsCount);
                }
            }
            // Reruns with the below guess so the final list comes from the closest result that
            // does not exceed the target. A loop that ends at the pass limit keeps its last result
            // instead.
            if (actualAbove - actualBelow <= 1)
            {
                FindComponents(
                    components,
                    seed,
                    direction,
                    spectrum,
                    algorithm,
                    spreading,
                    guessBelow,
                    numberOfSpreadingDirections,
                    minT
                );
            }
        }

        /// <summary>
        /// Fills the collection for one sea part. The Random is created from the seed on every
        /// call, so repeated calls with the same arguments draw the same sequence. Each component
        /// draws its frequency and then its phase, and changing that order changes every result for
        /// a given seed.
        /// </summary>
        private static void FindComponents(
            ICollection<WaveComponent> components,
            int seed,
            MainDirection direction,
            Spectrum spectrum,
            IrregularTimeConditionAlgorithm algorithm,
            CosineSpreadingFunction spreadingFunction,
            int numberOfComponentsPerDirection,
            int numberOfSpreadingDirections,
            double? minT = null)
        {
            components.Clear();
            var rand = new Random(seed);
            // The code treats the first spectrum result as the shortest period and the last as the
            // longest when it derives frequency limits.
            List<WaveSpectrumResult> spectrumResults = spectrum.GetWaveSpectrumResults();
            var numberOfDirections = 1;
            if (spreadingFunction != null)
            {
                numberOfDirections = numberOfSpreadingDirections;
                // Integer division sets the per-direction count. Example: 1400 / 7 = 200, but 1000
                // / 7 = 142, which allows at most 994 components.
                numberOfComponentsPerDirection = numberOfComponentsPerDirection / numberOfSpreadingDirections;
            }

            var spec = spectrum.SpectrumInterpolationFunction;
            Func<double, double> fn = w => spec.GetValueAt(w);
            // This frequency is the upper limit of the total-energy integral and of the last bin
            // in both algorithms, whatever lastOmega becomes.
            double highestOmega = 2*Math.PI/spectrumResults.First().WavePeriod.Value;
            double firstOmega, lastOmega;
            if (algorithm == IrregularTimeConditionAlgorithm.GenerateWaveComponentsWithEqualEnergy)
            {
                firstOmega = 2 * Math.PI / spectrumResults.Last().WavePeriod.Value;
                lastOmega = 2 * Math.PI / spectrumResults.First().WavePeriod.Value;
            }
            else
            {
                spectrum.FindFrequencyRange(out firstOmega, out lastOmega);
            }
            // An empty frequency range returns with the collection already cleared, so the caller
            // sees zero components.
            if (firstOmega == 0 && lastOmega == 0)
            {
                return;
            }
            var modifiedMinT = minT;

            if (modifiedMinT.HasValue && modifiedMinT > 0)
            {
                lastOmega = 2 * Math.PI / modifiedMinT.Value;
            }

            var integrator = new FunctionIntegrator();
            // The total covers firstOmega to highestOmega. Any bin holding less than one millionth
            // of it is skipped, and those skips are why counts can fall short.
            double totalEnergy = integrator.Integrate(fn, firstOmega, highestOmega);
            double minEnergy = totalEnergy*1e-6;

            var directions = GetDirections(numberOfDirections);
            var spreadingFactors = new List<double>();
            if (spreadingFunction != null)
            {
                // FindWeights fills one factor per direction, in the same order as directions, and
                // dIndex indexes them below.
                spreadingFunction.FindWeights(directions, spreadingFactors);
            }

            if (algorithm == IrregularTimeConditionAlgorithm.GenerateWaveComponentsUniform)
            {
                // Example: firstOmega 0.2, lastOmega 2.2 and 200 components give bins 0.01 rad/s
                // wide, so bin 5 spans 0.25 to 0.26.
                var omegaQuantum = (lastOmega - firstOmega) / numberOfComponentsPerDirection;
                for (var dIndex = 0; dIndex < directions.Count; dIndex++)
                {
                    var dir = directions[dIndex];
                    for (var quantumIndex = 0; quantumIndex < numberOfComponentsPerDirection; quantumIndex++)
                    {
                        double leftRange = firstOmega + quantumIndex * omegaQuantum;
                        // The last bin reaches highestOmega, so energy above lastOmega is added to
                        // it. The random frequency still stays within one nominal bin width.
                        double rightRange = quantumIndex == numberOfComponentsPerDirection - 1
                                                ? highestOmega
                                                : leftRange + omegaQuantum;
                        var energy = integrator.Integrate(fn, leftRange, rightRange);
                        if (energy < minEnergy)
                        {
                            continue;
                        }
                        if (spreadingFunction != null)
                        {
                            energy *= spreadingFactors[dIndex];
                        }
                        var randomOmega = leftRange + omegaQuantum * rand.NextDouble();
                        var component = new WaveComponent(
                            amplitude: Math.Sqrt(energy*2),
                            omega: randomOmega,
                            beta: (dir + direction.Angle).ToDegrees(),
                            phase: rand.Next(0, 360));
                        components.Add(component);
                    }
                }
                return;
            }
            {
                // Energy between lastOmega and highestOmega, which the last equal-energy bin takes
                // on.
                double maxX = integrator.Integrate(fn, lastOmega, highestOmega);
                // Gives bin boundaries, so n boundaries make n − 1 bins. Iteration starts at index
                // 1 to pair each boundary with the one before it.
                var omegaRanges = FindDistributionOfOmegasWithEqualEnergy(fn, firstOmega, lastOmega, numberOfComponentsPerDirection, totalEnergy);
                for (var dIndex = 0; dIndex < directions.Count; dIndex++)
                {
                    var dir = directions[dIndex];
                    for (var quantumIndex = 1; quantumIndex < omegaRanges.Count; quantumIndex++)
                    {
                        var leftRange = omegaRanges[quantumIndex-1];
                        var rightRange = omegaRanges[quantumIndex];
                        // The frequency is drawn uniformly inside the bin, before the phase, as in
                        // the uniform branch.
                        var randomOmega = rand.NextDouble() * (rightRange - leftRange) + leftRange;
                        var energy = integrator.Integrate(fn, leftRange, rightRange);
                        if (quantumIndex == omegaRanges.Count - 1)
                        {
                            energy += maxX;
                        }
                        if (energy < minEnergy)
                        {
                            continue;
                        }
                        if (spreadingFunction != null)
                        {
                            energy *= spreadingFactors[dIndex];
                        }
                        var component = new WaveComponent(
                            amplitude: Math.Sqrt(energy * 2),
                            omega: randomOmega,
                            beta: (dir + direction.Angle).ToDegrees(),
                            phase: rand.Next(0, 360));
                        components.Add(component);
                    }
                }
            }
        }

        /// <summary>
        /// Interpolates linearly between the two tried counts on their results. Example: below 200
        /// gave 180, above 400 gave 260 and the target is 200, so h = 20/80 = 0.25 and the guess is
        /// 200 × 0.75 + 400 × 0.25 = 250. Equal results return the below guess so the division
        /// cannot be by zero.
        /// </summary>
        private static int FindComponentsCountGuess(int guessBelow, int actualBelow, int guessAbove, int actualAbove, int desiredCount)
        {
            if (actualAbove == actualBelow)
            {
                return guessBelow;
            }
            var h = (double)(desiredCount - actualBelow) / (actualAbove - actualBelow);
            var guessDouble = guessBelow * (1 - h) + guessAbove * h;
            // Cannot be equal to a number we've already tried.
            if (guessDouble <= guessBelow)
            {
                guessDouble++;
            }
            if (guessDouble >= guessAbove)
            {
                guessDouble--;
            }
            // Convert.ToInt32 rounds to the nearest integer, and exact halves go to the even
            // neighbour.
            return Convert.ToInt32(guessDouble);
        }

        /// <summary>
        /// Returns boundaries from firstOmega upward, each enclosing totalEnergy/n. Example: n = 4
        /// and total 1.0 give four bins of 0.25. The total runs to highestOmega, but roots are
        /// sought only up to lastOmega. Once the energy left below lastOmega is less than one
        /// share, the root search fails and lastOmega closes the list, which then has at most n + 1
        /// entries.
        /// </summary>
        private static List<double> FindDistributionOfOmegasWithEqualEnergy(
            Func<double, double> fn,
            double firstOmega,
            double lastOmega,
            int numberOfComponents,
            double totalEnergy)
        {
            var result = new List<double>();
            var integrator = new FunctionIntegrator();
            var deltaEnergy = totalEnergy/numberOfComponents;
            // The library reports a failure by throwing (it shows no message), which the loop below catches.
            var solver = new BrentRootFindingMethod();
            var startOmega = firstOmega;
            result.Add(startOmega);
            for (var i = 0; i < numberOfComponents; i++)
            {
                try
                {
                    // We solve (integral from omega1 to omega2 = deltaE) for omega2 to find the next range.
                    var nextOmega = solver.FindRoot(
                        omega2 =>
                        integrator.Integrate(fn, startOmega, omega2) - deltaEnergy, startOmega, lastOmega,
                        1e-6);
                    // Next range starts where this range ends.
                    startOmega = nextOmega;
                    // Each boundary becomes the lower limit of the next search, so the bins tile
                    // the range without gaps.
                    result.Add(nextOmega);
                }
                    // Overflow means the end of the array and the end of our omega interval.
                catch (Exception)
                {
                    result.Add(lastOmega);
                    break;
                }
            }
            return result;
        }

        /// Gets spreading directions
        private static List<Angle> GetDirections(int numberOfDirections)
        {
            var result = new List<Angle>();
            if (numberOfDirections <= 1)
            {
                result.Add(0 * Angle.Radian);
                return result;
            }
            const double dPi = Math.PI;
            var gridSize = dPi / numberOfDirections;
            var curDir = -dPi / 2 + gridSize * 0.5;
            while (curDir < dPi / 2)
            {
                result.Add(curDir * Angle.Radian);
                curDir += gridSize;
            }
            return result;
        }

        // Chooses what objects to register as dependencies for validation
        protected override IEnumerable<object> GetDependencies()
        {
            // Directions and spectra are yielded as their resolved objects. The two spreading
            // entries below yield the reference wrappers themselves.
            yield return DirectionWindSea.Value;
            yield return DirectionSwell.Value;
            yield return WaveSpectrumWindSea.Value;
            yield return WaveSpectrumSwell.Value;
            yield return SpreadingSwell; // In order to not even think of reverifying when unselecting checkbox
            yield return SpreadingWindSea; // In order to not even think of reverifying when unselecting checkbox
        }

        /// <summary>
        /// Builds an OxyPlot model titled with the concept name, with time on the bottom axis and
        /// elevation on the left axis, both in the workspace display units. A line series is added
        /// only when validation reports no errors, so an invalid concept shows empty axes.
        /// </summary>
        public PlotModel GetPlotModel()
        {
            var model = new PlotModel(){ Title = Name};

            // The first string is the display unit for Time and the second for Length. Parsing
            // each gives the quantity every data point is converted to.
            string lengthUnit = GetWorkspaceService().GetCurrentWorkspace().GetDisplayUnit(typeof(Time));
            string lengthUnitWaveHeight = GetWorkspaceService().GetCurrentWorkspace().GetDisplayUnit(typeof(Length));

            string strLengthUnit = lengthUnit;
            string strLengthUnitForWaveHeight = lengthUnitWaveHeight;

            Time convertToUnit = Time.Parse(lengthUnit);
            Length convertToUnitForWaveHeight = Length.Parse(lengthUnitWaveHeight);

            var xAxis = new LinearAxis
                        {
                            Title = "Time",
                            Unit = strLengthUnit,
                            MajorGridlineStyle = LineStyle.Solid,
                            MajorGridlineColor = OxyColors.LightGray,
                            Position = AxisPosition.Bottom,
                            Minimum = 0.0,
                            Maximum = SecondsForPlot.Value
                        };
            model.Axes.Add(xAxis);

            var elevationAxis = new LinearAxis
                                {
                                    Title = "Elevation",
                                    Unit = strLengthUnitForWaveHeight,
                                    Position = AxisPosition.Left,
                                    MajorGridlineStyle = LineStyle.Solid,
                                    MajorGridlineColor = OxyColors.LightGray
                                };
            model.Axes.Add(elevationAxis);

            if (!HasErrors())
            {
                var series = new OxyPlot.Series.LineSeries();
                // User-defined input is generated from the spectra, and any other input type reads
                // the elevation file.
                var data = IsUserDefinedInputType
                               ? GenerateTimeSeries()
                               : ReadTimeSeriesFromFile();
                foreach (var entry in data)
                {
                    series.Points.Add(new DataPoint(entry.Time.ConvertTo(convertToUnit), entry.Elevation.ConvertTo(convertToUnitForWaveHeight)));
                }
                model.Series.Add(series);
            }

            return model;
        }

        /// <summary>
        /// Reads a text file and returns its time and elevation samples. A missing path or file
        /// gives an empty list, and so does an empty file. After the first line, three more are
        /// skipped, so the header is four lines long.
        /// </summary>
        private List<IrregularTimeConditionTimeSeriesResult> ReadTimeSeriesFromFile()
        {
            var result = new List<IrregularTimeConditionTimeSeriesResult>();
            var fileName = WaveElevationFileName;
            var workspacePath = GetWorkspace()?.GetPhysicalPath();
            if (workspacePath != null)
            {
                // The stored name is relative to the workspace, so it is made absolute before the
                // existence check.
                fileName = PathUtilities.GetAbsolutePath(workspacePath, fileName);
            }
            if (fileName == null || !File.Exists(fileName))
            {
                return result;
            }
            using var reader = new StreamReader(fileName);
            var line = reader.ReadLine();
            if (line == null)
            {
                return result;
            }
            reader.ReadLine();
            reader.ReadLine();
            reader.ReadLine();
            while (line != null)
            {
                // Each pass reads one data line, so every line after the header is used.
                line = reader.ReadLine();
                // A null separator array splits on any whitespace. Example: "12.5 0.37" gives 12.5
                // s and 0.37 m.
                var words = line?
                    .Split((char[]) null, StringSplitOptions.RemoveEmptyEntries);
                // The first line that does not hold exactly two fields ends reading, and so does
                // the end of the file. Samples read up to that point are kept.
                if (words == null || words.Length != 2)
                {
                    break;
                }
                // Parsing uses the invariant culture, so the decimal separator is always a dot. A
                // non-numeric field makes double.Parse throw to the caller.
                var timeAsReal = double.Parse(words[0], CultureInfo.InvariantCulture);
                var elevationAsReal = double.Parse(words[1], CultureInfo.InvariantCulture);
                var wpt = new IrregularTimeConditionTimeSeriesResult(timeAsReal*Time.Second, elevationAsReal*Length.Metre);
                result.Add(wpt);
            }
            return result;
        }

        /// <summary>
        /// Yields one source named after this concept while validation passes, and nothing
        /// otherwise. CreatePlot links each series back to the source through that name.
        /// </summary>
        public IEnumerable<DataSource> GetPlottableDataSources()
        {
            if (!HasErrors())
            {
                var data = IsFromFileInputType
                               ? ReadTimeSeriesFromFile()
                               : GenerateTimeSeries();
                yield return new DataSource()
                {
                    GroupItems = null,
                    Items = data,
                    Name = Name,
                    Title = "Wave elevation",
                    CanPlot = true
                };
            }
        }

        /// <summary>
        /// Creates a Plot concept in the workspace Plots folder inside one undo scope. It adds one
        /// line series per data source, each reading its x and y values from the Time and Elevation
        /// members of the result type. Complete is reached only when nothing above has thrown.
        /// </summary>
        private void CreatePlot()
        {
            using (var scope = BeginUndoScope())
            {
                var workspace = GetWorkspace();
                var workspaceService = GetWorkspaceService();
                var plotsFolder = workspace.FindFirst<PlotsFolder>();
                if (plotsFolder == null)
                {
                    // Without a Plots folder there is nowhere to put the plot, so this throws
                    // before anything is created.
                    throw new InvalidOperationException("Cannot find Plots folder");
                }
                var plotName = Name;
                var plot = workspaceService.CreateConcept(typeof(Plot), plotsFolder, plotName) as Plot;
                if (plot != null)
                {
                    plot.Title = Name;
                    plot.XAxisTitle = "Time";
                    plot.YAxisTitle = "Elevation";
                    foreach (var dataSource in GetPlottableDataSources())
                    {
                        var series = (GALDALOR.Sesam.Commons.ConceptCore.LineSeries)workspaceService.CreateConcept(typeof(GALDALOR.Sesam.Commons.ConceptCore.LineSeries), plot);
                        // The series reads its points back from this concept through the data
                        // source provider, using the source name set on the next line.
                        series.Source = new Reference<IPlottableDataSourceProvider>(this);
                        series.ItemsSource = dataSource.Name;
                        series.DataFieldX = ExpressionUtilities.GetName<IrregularTimeConditionTimeSeriesResult, Time>(r => r.Time);
                        series.DataFieldY = ExpressionUtilities.GetName<IrregularTimeConditionTimeSeriesResult, Length>(r => r.Elevation);
                    }
                }
                scope.Complete();
            }
        }

        public bool CanOpen()
        {
            return true;
        }

        /// <summary>
        /// Publishes a message asking the application to open a document view for this concept.
        /// CanOpen always allows it.
        /// </summary>
        public void Open()
        {
            EventAggregator.Publish(new OpenDocumentViewMessage(this));
        }
    }
}
