/*
 * Holds a roll GZ curve for a loading condition as a list of heel angle and GZ value pairs, which
 * can be entered or computed. ComputeFromLoadingCondition builds a load case from the parent
 * LoadingCondition, samples righting arms with GzSampler at the angles of the referenced
 * HeelAngles, and replaces the list with the results. Validation accepts an empty list, but
 * otherwise rejects invalid items, a zero heel angle with a nonzero GZ value, and duplicate
 * angles. GetGZCurveSpecifiedResults copies the pairs sorted by angle, and that sorted list feeds
 * the data source, the plot model and CreatePlot. Changes to the list call RequestUpdate, which
 * notifies the change notification service.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.Quantities;
using OxyPlot;
using OxyPlot.Axes;
using QuantityTypes;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using ModelCore = GALDALOR.Commons.ModelCore;
using LineStyle = OxyPlot.LineStyle;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Class containing the rollGZCurve data.
    /// </summary>
    [RequiredParent(typeof(LoadingCondition))]
    [ConceptMultiplicity(0, 1)]
    public class RollGZCurve : CompositeConcept, IPlottable, IPlottableDataSourceProvider, IReferencable<Guid>, IConcept
	{ 
        /// <summary>
        /// Initializes a new instance of the <see cref="RollGZCurve"/> class. 
        /// </summary>
        public RollGZCurve()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RollGZCurve"/> class.
        /// </summary>
        /// <param name="parent"> The parent compound concept.</param>
        /// <param name="name">The name of the instance.</param>
        public RollGZCurve(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        /// <summary>
        /// Registers three actions with ConceptAction, each with an execute delegate and a
        /// can-execute delegate; the static constructor runs once for the type before its first
        /// use.
        /// </summary>
        static RollGZCurve()
        { 
            // The compute action is enabled only when CanComputeFromLoadingCondition passes, and
            // that check builds and updates a load case each time it is evaluated.
            ConceptAction.Register<RollGZCurve>(
                LocalizationKeys.ComputeFromLoadingCondition,
                x => x.ComputeFromLoadingCondition(),
                x => x.CanComputeFromLoadingCondition());

            ConceptAction.Register<RollGZCurve>(
                LocalizationKeys.OpenPlotView,
                x => x.Open(),
                x => true);

            // Plot creation is disabled while the concept has validation errors; in that state
            // GetPlottableDataSources yields no source.
            ConceptAction.Register<RollGZCurve>(
                LocalizationKeys.CreatePlot,
                x => x.CreatePlot(),
                x => !x.HasErrors());
        }

        /// <inheritdoc/>
        protected override IEnumerable<object> GetDependencies()
        {
            // Each curve item is reported as a dependency, followed by the heel-angle set that the
            // reference points to.
            foreach (GZCurveItem grp in GZCurveSpecified)
            {
                yield return grp;
            }

            yield return this.HeelAngles.Value;
        }

        /// <summary>
        /// Request update of the this object.
        /// </summary>
        protected void RequestUpdate()
        {
            // While updates are suspended the request returns here without notifying anything.
            if (IsRequestUpdateSuspended)
            {
                return;
            }

            // When no change notification service is available, no update is requested.
            IChangeNotificationService changeNotificationService = this.GetChangeNotificationService();
            if (changeNotificationService != null)
            {
                changeNotificationService.RequestUpdate(this);
            }
        }

        /// <summary>
        /// Gets the loading condition.
        /// </summary>
        /// <returns>The loading condition the translation and rotation belongs to</returns>
        public LoadingCondition GetLoadingCondition()
        {
            // Callers treat a null result as a missing loading condition.
            return FindParent<LoadingCondition>();
        }

        #region Scripting

        /// <summary>
        /// Gets or sets the GzCurve parameters.
        /// </summary>
        /// <value>
        /// The GzCurve parameters.
        /// </value>
        [ModelCore.Scriptable]
        [ValidationMethod(nameof(ValidateItems))]
        [AddClearCollectionScript]
        public RelationalList<GZCurveItem> GZCurveSpecified
        {
            get
            {
                // Creates the relational list on first access and hooks
                // OnGZCurveCollectionChanged, so adds, removals and Clear all request an update.
                RelationalListHelper.InitializeRelationalList(
                    ref gzCurveSpecified,
                    this,
                    nameof(GZCurveSpecified),
                    OnGZCurveCollectionChanged);
                return gzCurveSpecified;
            }
        }

        private void OnGZCurveCollectionChanged(
            object sender, NotifyCollectionChangedEventArgs e)
        {
            // Every change raises a request, including each Add made while
            // ComputeFromLoadingCondition refills the list.
            RequestUpdate();
        }
        
        RelationalList<GZCurveItem> gzCurveSpecified;

        /// <summary>
        /// Validates the collection of GZcurve items.
        /// </summary>
        /// <param name="propertyName"> Name of the property being validated.</param>
        /// <param name="value"> value to be validated.</param>
        /// <returns>A validation result if not valid.</returns>
        private ValidationResult ValidateItems(string propertyName, object value) 
        {
            // An empty list is valid, for example before the curve has been computed or entered.
            if (GZCurveSpecified.IsNullOrEmpty())
            {
                return ValidationResult.Success;
            }

            // One invalid item fails the whole collection.
            if (GZCurveSpecified.Any(x => x.HasErrors()))
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidRollGzCurveItem);
            }

            // The zero angle is matched by exact equality and only the first such item is checked,
            // so an angle of 1e-9 is not treated as zero. ComputeFromLoadingCondition snaps
            // near-zero angles and GZ values to exactly 0.0 so that computed curves pass this
            // check.
            var zeroHeelAngle = GZCurveSpecified.FirstOrDefault(
                x => x.HeelAngle.Value == 0.0);
            if (zeroHeelAngle != null)
            {
                if (zeroHeelAngle.GZValue.Value != 0.0)
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.NonZeroGZValueForZeroHeelAngle);
                }
            }

            var angles = new List<Angle>();
            foreach (GZCurveItem gzitem in GZCurveSpecified)
            {
                angles.Add(gzitem.HeelAngle);
            }

            // Sorting places equal angles next to each other, so comparing neighbours finds any
            // duplicate. For example, angles 10, -5, 10 sort to -5, 10, 10, and the pair 10, 10
            // differs by less than 1e-12, which gives DuplicatedHeelAngle.
            var listSorted =
                (from r in angles orderby r.Value ascending select r).ToList();

            // With a single item the loop body never runs.
            for (int i = 0; i + 1 < listSorted.Count; ++i)
            {
                if (Math.Abs(listSorted[i].Value - listSorted[i + 1].Value)
                    < 1e-12)
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.DuplicatedHeelAngle);
                }
            }

            return ValidationResult.Success;
        }

        #endregion

        /// <summary>
        /// Gets the heel angles which should be used in compuation.
        /// </summary>
        public List<double> AllHeelAngles
        {
            // Rebuilt on every read. Without a heel-angle value the list is empty, and
            // CanComputeFromLoadingCondition then returns false. Angles closer than 1e-6 are
            // merged by GenerateDistinctAngles, and the rest are converted to plain degree values
            // for the sampler.
            get
            {
                var allAngles = new List<Angle>();
                var allEnteredAngles = new List<double>();
                if (this.HeelAngles.HasValue)
                {
                    allAngles =
                       this.HeelAngles.Value.GenerateDistinctAngles(1e-6);
                }

                foreach (var angle in allAngles)
                {
                    allEnteredAngles.Add(angle.ToDegrees());
                }

                return allEnteredAngles;
            }
        }

        /// <summary>
        /// Compute the gz curve from loading condition.
        /// </summary>
        public void ComputeFromLoadingCondition()
        {
            // Complete is reached only on success. When any step throws, the exception is traced
            // and not rethrown, and the scope is disposed without being completed.
            using (UndoTransactionScope undoScope = BeginUndoScope())
            {
                try
                {
                    var loadingCondition = GetLoadingCondition();

                    // These failures are raised as ConceptException with a localized key and end
                    // in the catch block below, so the action stops after tracing them.
                    if (loadingCondition == null)
                    {
                        throw new ConceptException(this, LocalizationKeys.MissingLoadingCondition);
                    }

                    if (!loadingCondition.Location.HasValue)
                    {
                        throw new ConceptException(this, LocalizationKeys.MissingLocation);
                    }

                    // Unlike CanComputeFromLoadingCondition, this call passes true as the first
                    // argument.
                    LoadCase loadCase = 
                        loadingCondition.CreateLoadCase(true, null, null, null, null);

                    if (loadCase == null)
                    {
                        throw new ConceptException(
                            this, LocalizationKeys.InvalidLoadingCondition);
                    }

                    // An azimuth of 0 degrees gives the rotation axis, and the same vector is set
                    // on both the sampler and the load case so that they heel about the same axis.
                    Vector3D rotationAxis = (0.0 * Angle.Degree).ToAzimuthVector3D();

                    // Create sampler
                    var hydrostaticsSampler =
                        new GzSampler(null)
                        {
                            Parallelize = true,
                            RotationAxis = rotationAxis,
                            FindBalanceAroundPerpendicularAxis = false,
                            UseFixedInitialValue = false
                        };

                    // The load case is initialized and its analysis load case updated before
                    // HasBuoyancyBody is queried on it.
                    loadCase.Initialize(null);
                    loadCase.RotationAxis = rotationAxis;
                    loadCase.AnalysisLoadCase.Update();

                    // Without a buoyancy body there is nothing for the sampler to heel, so the
                    // computation stops.
                    if (!loadCase.AnalysisLoadCase.HasBuoyancyBody())
                    {
                        throw new ConceptException(this, LocalizationKeys.MissingPanelModelOrMorisonModel);
                    }

                    // Sample
                    GzSampler.ResultSet sampledResultsSet =
                        hydrostaticsSampler.Sample(
                            loadCase.AnalysisLoadCase, AllHeelAngles);

                    // Computed results replace all existing items, including ones the user
                    // entered.
                    GZCurveSpecified.Clear();
                    foreach (GzSampler.Result result in sampledResultsSet.Results)
                    {
                        GZCurveItem item = new GZCurveItem();
                        GZCurveSpecified.Add(item);

                        // Near-zero angles are snapped to exactly 0, so validation's exact zero
                        // check finds them. For example, 3e-9 is stored as 0 degrees.
                        if (Math.Abs(result.AngleOfRotation) < 1e-7)
                        {
                            item.HeelAngle = 0.0 * Angle.Degree;
                        }
                        else
                        {
                            item.HeelAngle = result.AngleOfRotation * Angle.Degree;
                        }

                        // Near-zero righting arms are snapped the same way. At a snapped zero
                        // angle a GZ of 5e-8 becomes 0 metres and satisfies
                        // NonZeroGZValueForZeroHeelAngle.
                        if (Math.Abs(result.RightingArm) < 1e-7)
                        {
                            item.GZValue = 0.0 * Length.Metre;
                        }
                        else
                        {
                            item.GZValue = result.RightingArm * Length.Metre;
                        }
                    }

                    // One more update is requested after all items hold their final values.
                    RequestUpdate();
                    undoScope.Complete();
                }
                catch (Exception e)
                {
                    TraceException(e);
                }
            }
        }

        /// <summary>
        /// Check if GZ Curve can be computed.
        /// </summary>
        /// <returns>True if GZ Curve can be computed, false otherwise.</returns>
        public bool CanComputeFromLoadingCondition()
        {
            // Mirrors the checks in ComputeFromLoadingCondition but returns false instead of
            // throwing. It also requires the loading condition to be in equilibrium and at least
            // one heel angle.
            LoadingCondition loadingCondition = GetLoadingCondition();

            if (loadingCondition == null)
            {
                return false;
            }

            if (!loadingCondition.Location.HasValue)
            {
                return false;
            }

            LoadCase loadCase = loadingCondition.CreateLoadCase(false, null, null, null, null);

            if (loadCase == null)
            {
                return false;
            }

            // The equilibrium requirement appears only here and is not repeated in
            // ComputeFromLoadingCondition.
            if (!loadingCondition.IsInEquilibrium)
            {
                return false;
            }

            Vector3D rotationAxis = (0.0 * Angle.Degree).ToAzimuthVector3D();

            loadCase.Initialize(null);
            loadCase.AnalysisLoadCase.Update();
            loadCase.RotationAxis = rotationAxis;
            if (!loadCase.AnalysisLoadCase.HasBuoyancyBody())
            {
                return false;
            }

            // An empty angle list, for example when no HeelAngles is referenced, leaves nothing to
            // sample.
            if (AllHeelAngles.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the hydro model.
        /// </summary>
        /// <returns> The model instance</returns>
        public HydroModel GetHydroModel()
        {
            return this.FindParent<HydroModel>();
        }

        /// <inheritdoc/>
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);

            // When a HeelAngles object changes state, the reference is rebuilt from its Id and
            // assigned through the setter, so change flags marked AffectsResults are raised.
            if (source is HeelAngles)
            {
                this.HeelAngles = Reference<HeelAngles>.Parse(source.Id);
            }
        }

        #region IPlottableDataSourceProvider
        /// <inheritdoc />
        public IEnumerable<DataSource> GetPlottableDataSources()
        {
            // With errors no source is yielded. Otherwise exactly one source is yielded, named
            // after this concept and holding the angle-sorted results; CreatePlot binds its series
            // to that name.
            if (!this.HasErrors())
            {
                var gzCurveResults = this.GetGZCurveSpecifiedResults();
                yield return new DataSource() { GroupItems = null, Items = gzCurveResults, Name = Name, Title = "Roll GZ Curve", CanPlot = true };
            }
        }
        #endregion

        #region IOpenable members

        /// <inheritdoc />
        public bool CanOpen()
        {
            return true;
        }

        /// <inheritdoc />
        public void Open()
        {
            // Opening publishes an OpenDocumentViewMessage carrying this concept on the event
            // aggregator.
            EventAggregator.Publish<OpenDocumentViewMessage>(new OpenDocumentViewMessage(this));
        }
        #endregion

        /// <summary>
        /// Returns the GZCURVE as a plot.
        /// </summary>
        /// <returns>the plot model for the gzcurve</returns>
        public PlotModel GetPlotModel()
        {
            // Create the plot model
            var tmp = new PlotModel { Title = Name };

            // Display units come from the current workspace. They are parsed into unit quantities
            // so that ConvertTo returns plain numbers in those units; with degrees, 15 degrees
            // converts to 15.
            string angleUnitName = this.GetWorkspaceService().GetCurrentWorkspace().GetDisplayUnit(typeof(Angle));
            string lengthUnitName = this.GetWorkspaceService().GetCurrentWorkspace().GetDisplayUnit(typeof(Length));

            string heelUnit = angleUnitName;
            string gzUnit = lengthUnitName;
            Angle angleUnit = Angle.Parse(angleUnitName);
            Length lengthUnit = Length.Parse(lengthUnitName);
            var results = this.GetGZCurveSpecifiedResults();
            // X - Axis
            Angle minValue = -90 * Angle.Degree;
            // The default axis range of -90 to 90 degrees is used only when there are no results.
            Angle maxValue = 90 * Angle.Degree;
            var step = 10 * Angle.Degree;
            // Results are sorted by angle, so the first and last give the range. For example,
            // angles 0, 10 and 40 degrees give an axis from 0 to 40 with major ticks every 10
            // degrees.
            if (results.Count > 0)
            {
                minValue = results[0].HeelAngle;
                maxValue = results[results.Count - 1].HeelAngle;
            }

            tmp.Axes.Add(new LinearAxis
            {
                Title = "Heel angle",
                Unit = heelUnit,
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineColor = OxyColors.LightGray,
                Position = AxisPosition.Bottom,
                Minimum = minValue.ConvertTo(angleUnit),
                Maximum = maxValue.ConvertTo(angleUnit),
                MajorStep = step.ConvertTo(angleUnit)
            });

            // Y - Axis
            tmp.Axes.Add(new LinearAxis
            {
                Title = "GZ curve",
                Unit = gzUnit,
                Position = AxisPosition.Left,
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineColor = OxyColors.LightGray
            });

            // With validation errors the axes are still drawn, but no series is added.
            if (!this.HasErrors())
            {
                // Create stripData
                var lineSeries = new OxyPlot.Series.LineSeries();
                foreach (GZCurveResults result in results)
                {
                    // Both coordinates are converted into display units, matching the axis range
                    // and units.
                    lineSeries.Points.Add(new DataPoint(result.HeelAngle.ConvertTo(angleUnit), result.GZValue.ConvertTo(lengthUnit)));
                }

                tmp.Series.Add(lineSeries);
            }

            return tmp;
        }

        /// <summary>
        /// creates a plot a add it to the plot folder.
        /// </summary>
        public void CreatePlot()
        {
            // Complete runs only if nothing throws. A missing Plots folder throws
            // InvalidOperationException, and the scope is then disposed without completion.
            using (var scope = this.BeginUndoScope())
            {
                WorkspaceBase workspace = this.GetWorkspace();
                IWorkspaceService workspaceService = this.GetWorkspaceService();

                PlotsFolder plotsFolder = workspace.FindFirst<PlotsFolder>();
                if (plotsFolder == null)
                {
                    throw new InvalidOperationException("Cannot find Plots folder");
                }

                string name = this.Name;
                var plot =
                workspaceService.CreateConcept(typeof(Plot), plotsFolder, name) as Plot;
                // If the created concept is not a Plot, configuration is skipped but the scope
                // still completes.
                if (plot != null)
                {
                    plot.Title = this.Name;
                    plot.XAxisTitle = "Heel angle";
                    plot.YAxisTitle = "GZ curve";

                    // One line series is created per data source, so a curve with errors gets a
                    // plot with no series.
                    foreach (var source in this.GetPlottableDataSources())
                    {
                        var item = (LineSeries)workspaceService.CreateConcept(typeof(LineSeries), plot);
                        // The series points back to this provider and selects the source by name.
                        // The field names come from property expressions, so they follow any
                        // rename of GZCurveResults properties.
                        item.Source = new Reference<IPlottableDataSourceProvider>(this);
                        item.ItemsSource = source.Name;
                        item.DataFieldX = ExpressionUtilities.GetName<GZCurveResults, Angle>(r => r.HeelAngle);
                        item.DataFieldY = ExpressionUtilities.GetName<GZCurveResults, Length>(r => r.GZValue);
                    }
                }
                scope.Complete();
            }
        }

        /// <summary>
        /// Gets the GZ curve results
        /// </summary>
        /// <returns>List of roll Gz curve results</returns>
        public List<GZCurveResults> GetGZCurveSpecifiedResults()
        {
            // Each item is copied into a GZCurveResults without changing the stored list.
            var result = new List<GZCurveResults>();
            foreach (GZCurveItem gzitem in GZCurveSpecified)
            {
                result.Add(new GZCurveResults(
                    gzitem.HeelAngle, gzitem.GZValue));
            }

            // Sorted ascending by heel angle; GetPlotModel relies on this order when it takes the
            // first and last entries as the axis range.
            result.Sort((emp1, emp2) => emp1.HeelAngle.CompareTo(emp2.HeelAngle));
            return result;
        }

        /// <summary>
        /// Gets or sets the heel angles used in the computation.
        /// </summary>
        /// <value>
        /// The heel angles.
        /// </value>
        [DataMember]
        [ModelCore.Scriptable]
        public Reference<HeelAngles> HeelAngles
        {
            get
            {
                // The reference is resolved before it is returned, so callers see the current
                // target.
                ResolveReference(ref heelAngles);
                return heelAngles;
            }
            set
            {
                // Setting the value marks the change as affecting results under the HeelAngles
                // property name.
                SetReference(ref heelAngles, value, PropertyChangedFlags.AffectsResults, nameof(HeelAngles));
            }
        }

        private Reference<HeelAngles> heelAngles;

        #region Localization keys
        /// <summary>
        /// Keys used both for localized validation and error messages and for the action labels
        /// registered in the static constructor.
        /// </summary>
        private enum LocalizationKeys
        {
            MissingLoadingCondition,
            MissingLocation,
            InvalidLoadingCondition,
            ComputeFromLoadingCondition,
            MissingPanelModelOrMorisonModel,
            DuplicatedHeelAngle,
            OpenPlotView,
            CreatePlot,
            InvalidRollGzCurveItem,
            NonZeroGZValueForZeroHeelAngle
        }
        #endregion
    }
}
