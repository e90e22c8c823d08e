using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using QuantityTypes;
using Length = QuantityTypes.Length;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	[ExportAsTemplate]
	[RequiredParent(typeof(PlotsFolder))]
	[ReferencableConcept]
	public class Plot : CompositeConcept, IContainsResults, IPlottable, IOpenable, IInputOutputFileProvider, IPlottableDataSourceReferencer, IDataSourceInfo, IConceptFromTemplate
	{
		public IEnumerable<IPlottableDataSourceProvider> DataSources
		{
			get
			{
				// When SourcePropertyType is set, only providers whose runtime type has exactly
				// that full name are offered.
				return GetWorkspace().FindAll<IPlottableDataSourceProvider>().
					Where(s => string.IsNullOrWhiteSpace(this.SourcePropertyType) || s.GetType().FullName == this.SourcePropertyType).ConcatNull().ToList();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether auto update fields on source changed.
		/// </summary>
		/// <value>
		/// true to auto update fields on source changed, false to not.
		/// </value>
		[DataMember, Scriptable(showInTextView: false, hideInBrowser: true)]
		[Browsable(false)]
		[XmlIgnore]
		public bool AutoUpdateFieldsOnSourceChanged
		{
			get
			{
				return this.autoUpdateFieldsOnSourceChanged;
			}

			set
			{
				this.SetValue(ref this.autoUpdateFieldsOnSourceChanged, value, PropertyChangedFlags.None, nameof(this.AutoUpdateFieldsOnSourceChanged));
			}
		}

		/// <summary>
		/// Gets or sets the selected data source.
		/// </summary>
		/// <value>
		/// The selected data source.
		/// </value>
		[ItemsSourceProperty(nameof(DataSources))]
		[DataMember, Scriptable(showInTextView: true, hideInBrowser: true)]
		public Reference<IPlottableDataSourceProvider> Source
		{
			get
			{
				this.ResolveReference(ref this.source);
				return this.source;
			}

			set
			{
				using (UndoTransactionScope undoScope = this.BeginUndoScope())
				{
					// OnSourceChanged runs inside the same undo scope, so an automatic ItemsSource
					// selection and child updates undo together with the source change.
					if (this.SetReferenceWithDependencies(ref this.source, value, nameof(this.Source), PropertyChangedFlags.AffectsVerification, this.OnSourceChanged))
					{
						// Every property derived from Source is re-announced, so that bound
						// pickers refresh their option lists.
						this.RaisePropertyChanged(nameof(this.ItemsSources));
						this.RaisePropertyChanged(nameof(this.ItemsSource));
						this.RaisePropertyChanged(nameof(this.DataFields));
						this.RaisePropertyChanged(nameof(this.DataFieldX));
						this.RaisePropertyChanged(nameof(this.DataFieldsY));
						this.RaisePropertyChanged(nameof(this.UnitsX));
						this.RaisePropertyChanged(nameof(this.UnitX));
						this.RaisePropertyChanged(nameof(this.SubItemsSourceKeys));
						this.RaisePropertyChanged(nameof(this.SubItemsSource));
						this.RaisePropertyChanged(nameof(this.HasSubItems));
					}

					undoScope.Complete();
				}
			}
		}

		/// <summary>
		/// Gets or sets the selected data source of <see cref="ItemsSources"/>.
		/// </summary>
		/// <value>
		/// The selected data source of <see cref="ItemsSources"/>.
		/// </value>
		[ItemsSourceProperty(nameof(ItemsSources))]
		[SelectedValuePath(nameof(DataSource.Name))]
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DependsOn(nameof(Source))]
		[DataMember]
		public string ItemsSource
		{
			get
			{
				return this.itemsSource;
			}

			set
			{
				if (this.SetValueWithDependencies(ref this.itemsSource, value, nameof(this.ItemsSource), PropertyChangedFlags.None, this.OnItemsSourceChanged))
				{
					this.RaisePropertyChanged(nameof(this.SubItemsSourceKeys));
					this.RaisePropertyChanged(nameof(this.SubItemsSource));
					this.RaisePropertyChanged(nameof(this.HasSubItems));
					this.RaisePropertyChanged(nameof(this.DataFields));
					this.RaisePropertyChanged(nameof(this.DataFieldX));
					this.RaisePropertyChanged(nameof(this.DataFieldsY));
					this.RaisePropertyChanged(nameof(this.UnitsX));
					this.RaisePropertyChanged(nameof(this.UnitX));
				}
			}
		}

		/// <summary>
		/// Gets or sets the selected data source of <see cref="SubItemsSourceKeys"/>.
		/// </summary>
		/// <value>
		/// The selected data source of <see cref="SubItemsSourceKeys"/>.
		/// </value>
		/// <remarks>
		/// This is optional and will not be in the value collection unless <see cref="ItemsSource"/> has any subitem.
		/// </remarks>
		[ItemsSourceProperty(nameof(SubItemsSourceKeys))]
		[VisibleBy(nameof(HasSubItems))]
		[DependsOn(nameof(ItemsSource))]
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public string SubItemsSource
		{
			get
			{
				return this.subItemsSource;
			}

			set
			{
				if (this.SetValueWithDependencies(ref this.subItemsSource, value, nameof(this.SubItemsSource), PropertyChangedFlags.None, this.OnSubItemsSourceChanged))
				{
					this.RaisePropertyChanged(nameof(this.DataFields));
					this.RaisePropertyChanged(nameof(this.DataFieldX));
					this.RaisePropertyChanged(nameof(this.DataFieldsY));
					this.RaisePropertyChanged(nameof(this.UnitsX));
					this.RaisePropertyChanged(nameof(this.UnitX));
				}
			}
		}

		/// <summary>
		/// Gets or sets the data field for the x axis.
		/// </summary>
		/// <value>
		/// The data field for the x axis.
		/// </value>
		[ItemsSourceProperty(nameof(DataFields))]
		[DependsOn(nameof(ItemsSource))]
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public string DataFieldX
		{
			get
			{
				return this.dataFieldX;
			}

			set
			{
				if (this.SetValueWithDependencies(ref this.dataFieldX, value, nameof(this.DataFieldX), PropertyChangedFlags.None, this.OnDataFieldXChanged))
				{
					this.RaisePropertyChanged(nameof(this.UnitsX));
					this.RaisePropertyChanged(nameof(this.UnitX));
				}
			}
		}

		/// <summary>
		/// Gets or sets the data field of <see cref="DataFields"/>s.
		/// </summary>
		/// <value>
		/// The data field of <see cref="DataFields"/>s.
		/// </value>
		[ItemsSourceProperty(nameof(DataFields))]
		[DependsOn(nameof(ItemsSource))]
		[MultipleSelection]
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public ScriptableList<string> DataFieldsY
		{
			get
			{
				return this.dataFieldsY ?? (this.dataFieldsY = new ScriptableList<string>(this, nameof(this.DataFieldsY)));
			}

			set
			{
				this.SetValue(ref this.dataFieldsY, value, PropertyChangedFlags.None, nameof(this.DataFieldsY));
			}
		}

		/// <summary>
		/// Gets the base path used to make <see cref="OutputPath"/> relative.
		/// </summary>
		/// <value>
		/// The physical path of the workspace, or null if there is no workspace.
		/// </value>
		[Browsable(false)]
		[XmlIgnore]
		public string FileNameBasePath
		{
			get
			{
				WorkspaceBase workspace = this.GetWorkspace();
				if (workspace == null)
				{
					return null;
				}

				return workspace.GetPhysicalPath();
			}
		}

		/// <summary>
		/// Gets or sets output directory
		/// </summary>
		/// <value>
		/// The output directory.
		/// </value>
		[Optional]
		[DirectoryPath]
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public string OutputPath
		{
			get
			{
				return this.outputPath;
			}

			set
			{
				// The path is stored relative to the workspace folder, so the workspace can be
				// moved without breaking the output location.
				string relativePath = this.GetRelativePath(value, this.FileNameBasePath);
				this.SetValue(ref this.outputPath, relativePath, PropertyChangedFlags.None, nameof(this.OutputPath));
			}
		}

		/// <summary>
		/// Gets the names of the numeric data fields of the selected data source.
		/// </summary>
		/// <returns>
		/// A list <see cref="string"/>.
		/// </returns>
		[XmlIgnore]
		[Browsable(false)]
		public IList<string> DataFields
		{
			get
			{
				DataSource selectedItemsSource = this.GetActualDataSource();
				// Only numeric fields are listed, sorted by name. No data source gives an empty
				// list.
				return selectedItemsSource == null ? (IList<string>)new string[0] : selectedItemsSource.Items.GetDataSourcePropertyDescriptors().Where(pd => pd.PropertyType.TypeHasNumericValue()).Select(pd => pd.Name).OrderBy(x => x).ToReadOnlyCollection();
			}
		}

		/// <summary>
		/// Gets the plottable data sources of <see cref="Source"/>.
		/// </summary>
		/// <returns>
		/// A list <see cref="DataSource"/>.
		/// </returns>
		[XmlIgnore]
		[Browsable(false)]
		public IList<DataSource> ItemsSources => this.Source.HasValue ? this.Source.Value.GetPlottableDataSources().Where(d => string.IsNullOrWhiteSpace(this.ItemsSourceType) || d.ItemTypeName == this.ItemsSourceType).ToReadOnlyCollection() : (IList<DataSource>)new DataSource[0];

		/// <summary>
		/// Gets the names of items in <see cref="ItemsSource"/> which is a <see cref="PlottableGroupItem"/>
		/// </summary>
		/// <value>
		/// The name of items in <see cref="ItemsSource"/> which is a <see cref="PlottableGroupItem"/>
		/// </value>
		[XmlIgnore]
		[Browsable(false)]
		public IList<string> SubItemsSourceKeys
		{
			get
			{
				DataSource itemsSource = this.GetItemsSource();
				// Blank SubItemsSourceType means no filter, so every group item is offered.
				return itemsSource == null || itemsSource.GroupItems == null ? (IList<string>)new string[0] : itemsSource.GroupItems.Where(s => string.IsNullOrWhiteSpace(this.SubItemsSourceType) || s.ItemTypeName == this.SubItemsSourceType).Select(g => g.Name).ToList();
			}
		}

		/// <summary>
		/// Gets a value indicating whether this plot has sub items.
		/// </summary>
		/// <value>
		/// true if this plot has sub items, false if not.
		/// </value>
		[XmlIgnore]
		[Browsable(false)]
		public bool HasSubItems =>
			this.Source.HasValue &&
			this.Source.Value.GetPlottableDataSources().Any(s => s.GroupItems != null) &&
			this.ItemsSources.Any(c => c.Name == this.ItemsSource && c.GroupItems != null);

		/// <summary>
		/// Gets the available units of the x axis.
		/// </summary>
		/// <returns>
		/// A list of unit names.
		/// </returns>
		[XmlIgnore]
		[Browsable(false)]
		public IEnumerable<string> UnitsX => this.GetUnits(this.DataFieldX);

		[XmlIgnore]
		[Browsable(false)]
		public bool AreAllItemsSet => this.Source.Value != null && !string.IsNullOrWhiteSpace(this.ItemsSource) && (!this.HasSubItems || !string.IsNullOrWhiteSpace(this.SubItemsSource));

		/// <inheritdoc />
		[XmlIgnore]
		[Browsable(false)]
		public bool FromConceptTemplate { get; set; }

		/// <summary>
		/// Gets or sets the type name of the property to get <see cref="IPlottableDataSourceProvider"/>
		/// </summary>
		/// <remarks>
		/// This is only used when <see cref="FromConceptTemplate"/> is true.
		/// </remarks>
		[XmlIgnore]
		[Browsable(false)]
		public string SourcePropertyType { get; set; }

		/// <summary>
		/// Gets or sets the name of <see cref="PlottableItems"/> type.
		/// </summary>
		/// <remarks>
		/// This is only used when <see cref="FromConceptTemplate"/> is true.
		/// </remarks>
		[XmlIgnore]
		[Browsable(false)]
		public string ItemsSourceType { get; set; }

		/// <summary>
		/// Gets or sets the name of <see cref="PlottableGroupItem"/> type.
		/// </summary>
		/// <remarks>
		/// This is only used when <see cref="FromConceptTemplate"/> is true.
		/// </remarks>
		[XmlIgnore]
		[Browsable(false)]
		public string SubItemsSourceType { get; set; }

		public bool CanOpen()
		{
			return true;
		}

		/// <summary>
		/// Exports this <see cref="Plot"/> to pdf format.
		/// </summary>
		/// <param name="fileName">Filename of the file.</param>
		/// <param name="width">Width of the view port</param>
		/// <param name="height">Height of the view port</param>
		public void ExportPdf(string fileName, double width, double height)
		{
			var plotModel = this.GetPlotModel();
			// A null model means nothing to draw, so no file is created.
			if (plotModel == null)
			{
				return;
			}

			// File.Create truncates any existing file of the same name.
			using (var stream = File.Create(fileName))
			{
				this.PlotExportService.ExportPdf(stream, plotModel, width, height);
			}
		}

		/// <summary>
		/// Exports this <see cref="Plot"/> to png format.
		/// </summary>
		/// <param name="fileName">Filename of the file.</param>
		/// <param name="width">Width of the view port</param>
		/// <param name="height">Height of the view port</param>
		/// <param name="resolution">Resolution </param>
		public void ExportPng(string fileName, int width, int height, int resolution = 96)
		{
			var plotModel = this.GetPlotModel();
			if (plotModel == null)
			{
				return;
			}

			using (var stream = File.Create(fileName))
			{
				this.PlotExportService.ExportPng(stream, plotModel, width, height, resolution);
			}
		}

		/// <summary>
		/// Exports this <see cref="Plot"/> to svg format.
		/// </summary>
		/// <param name="fileName">Filename of the file.</param>
		/// <param name="width">Width of the view port</param>
		/// <param name="height">Height of the view port</param>
		public void ExportSvg(string fileName, double width, double height)
		{
			var plotModel = this.GetPlotModel();
			if (plotModel == null)
			{
				return;
			}

			using (var stream = File.Create(fileName))
			{
				this.PlotExportService.ExportSvg(stream, plotModel, width, height);
			}
		}

		public IEnumerable<string> GetInputFiles()
		{
			yield break;
		}

		public IEnumerable<string> GetOutputFiles()
		{
			if (this.OutputPng)
			{
				yield return this.GetOutputFilePath(".png");
			}

			if (this.OutputPdf)
			{
				yield return this.GetOutputFilePath(".pdf");
			}

			if (this.OutputSvg)
			{
				yield return this.GetOutputFilePath(".svg");
			}
		}

		/// <summary>
		/// Gets a <see cref="PlotModel"/> model that can be used for rendering.
		/// </summary>
		/// <returns>
		/// The model for rendering.
		/// </returns>
		public PlotModel GetPlotModel()
		{
			string title = this.Title;
			if (string.IsNullOrEmpty(this.Title) && !string.IsNullOrEmpty(this.ItemsSource))
			{
				title = this.ItemsSource;
			}

			var model = new PlotModel
				        {
					        Title = title,
					        Subtitle = this.SubTitle,
					        IsLegendVisible = this.ShowLegend
				        };

			var unitX = this.GetAxisUnit(s => s.UnitX);
			var unitsY = this.GetAxisUnit(s => s.UnitY);

			switch (this.XAxisType)
			{
				case AxisType.Linear:
					model.Axes.Add(
						new LinearAxis
						    {
							    Title = this.XAxisTitle,
							    Unit = unitX.Count == 1 ? unitX[0] : null,
							    MajorGridlineStyle = LineStyle.Solid,
							    MajorGridlineColor = OxyColors.LightGray,
							    Position = AxisPosition.Bottom,
							    Minimum = this.XAxisMinimum ?? double.NaN,
							    Maximum = this.XAxisMaximum ?? double.NaN,
							    MajorStep = this.XAxisInterval > 0 ? this.XAxisInterval.Value : double.NaN
						    });
					break;
				case AxisType.Logarithmic:
					model.Axes.Add(
						new LogarithmicAxis
						    {
							    Title = this.XAxisTitle,
							    Unit = unitX.Count == 1 ? unitX[0] : null,
							    Position = AxisPosition.Bottom,
							    Minimum = this.XAxisMinimum ?? double.NaN,
							    Maximum = this.XAxisMaximum ?? double.NaN
						    });
					break;
			}

			// The label format is built once and captured by every Y axis label formatter, so both
			// left and right axes format alike.
			string formatString = CreateFormatString(this.YAxisDecimalPlace, this.YAxisNumericalFormat);
			switch (this.YAxisType)
			{
				case AxisType.Linear:
					model.Axes.Add(
						new LinearAxis
						    {
							    Key = unitsY.Count == 1 || unitsY.Count == 2 ? unitsY[0] : null,
							    Title = this.YAxisTitle,
							    Unit = unitsY.Count == 1 || unitsY.Count == 2 ? unitsY[0] : null,
							    Position = AxisPosition.Left,
							    MajorGridlineStyle = LineStyle.Solid,
							    MajorGridlineColor = OxyColors.LightGray,
							    Minimum = this.YAxisMinimum ?? double.NaN,
							    Maximum = this.YAxisMaximum ?? double.NaN,
							    MajorStep = this.YAxisInterval > 0 ? this.YAxisInterval.Value : double.NaN,
							    LabelFormatter = x => string.Format(formatString, x)
						    });

					// A second Y unit gets its own right-hand axis, keyed by that unit, so curves
					// with that UnitY are drawn against it.
					if (unitsY.Count == 2)
					{
						model.Axes.Add(
							new LinearAxis
							    {
								    Key = unitsY[1],
								    Title = this.YAxisTitle,
								    Unit = unitsY[1],
								    Position = AxisPosition.Right,
								    Minimum = this.YAxisMinimum ?? double.NaN,
								    Maximum = this.YAxisMaximum ?? double.NaN,
								    MajorStep = this.YAxisInterval > 0 ? this.YAxisInterval.Value : double.NaN,
								    LabelFormatter = x => string.Format(formatString, x)
							    });
					}

					break;
				case AxisType.Logarithmic:
					model.Axes.Add(
						new LogarithmicAxis
						    {
							    Key = unitsY.Count == 1 || unitsY.Count == 2 ? unitsY[0] : null,
							    Title = this.YAxisTitle,
							    Unit = unitsY.Count == 1 || unitsY.Count == 2 ? unitsY[0] : null,
							    Position = AxisPosition.Left,
							    Minimum = this.YAxisMinimum ?? double.NaN,
							    Maximum = this.YAxisMaximum ?? double.NaN,
							    LabelFormatter = x => string.Format(formatString, x)
						    });

					if (unitsY.Count == 2)
					{
						model.Axes.Add(
							new LogarithmicAxis
							    {
								    Key = unitsY[1],
								    Title = this.YAxisTitle,
								    Unit = unitsY[1],
								    Position = AxisPosition.Right,
								    Minimum = this.YAxisMinimum ?? double.NaN,
								    Maximum = this.YAxisMaximum ?? double.NaN,
								    LabelFormatter = x => string.Format(formatString, x)
							    });
					}

					break;
			}

			foreach (Concept concept in this.Children)
			{
				var curve = concept as LineSeries;
				if (curve != null && curve.IsVisible)
				{
					// When there are more than two distinct Y units, no axis carries a unit key,
					// so the curve gets null and falls back to the default axis. With one or two
					// units, the curve's UnitY matches the Key of the left or right axis.
					Series series = curve.CreateSeries(unitsY.Count > 2 ? null : curve.UnitY);
					if (series != null)
					{
						// The unit is added to the legend title only when the curves disagree on a
						// unit. When every curve shares one unit, that unit is already shown on
						// the axis.
						if (unitX.Count > 1 && !string.IsNullOrEmpty(curve.UnitX))
						{
							// A space goes in only if there is already a title, so an untitled
							// curve gets "x:[unit]" with no leading blank.
							series.Title = $"{series.Title}{(string.IsNullOrEmpty(series.Title) ? null : " ")}x:[{curve.UnitX}]";
						}

						if (unitsY.Count > 1 && !string.IsNullOrEmpty(curve.UnitY))
						{
							series.Title = $"{series.Title}{(string.IsNullOrEmpty(series.Title) ? null : " ")}y:[{curve.UnitY}]";
						}

						model.Series.Add(series);
					}
				}
			}

			return model;
		}

		public void Open()
		{
			this.EventAggregator.Publish(new OpenDocumentViewMessage(this));
		}

		public override void OnReferenceStateChanged(WorkspaceObject sourceConcept)
		{
			base.OnReferenceStateChanged(sourceConcept);
			if (sourceConcept is IPlottableDataSourceProvider)
			{
				// The reference is rebuilt from the provider's Id, so the stored link follows the
				// referenced concept when it changes.
				this.Source = Reference<IPlottableDataSourceProvider>.Parse(sourceConcept.Id);
			}
		}

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Public API")]
		public void Save()
		{
			using (UndoTransactionScope undoScope = this.BeginInvokeMethodUndoScope(null, this, nameof(this.Save)))
			{
				// The folder is created first, because File.Create in the export methods fails if
				// the directory is missing.
				if (!Directory.Exists(this.OutputFolderPath))
				{
					Directory.CreateDirectory(this.OutputFolderPath);
				}

				if (this.OutputPdf)
				{
					// PDF and SVG sizes are passed in centimetres, while the PNG size is passed in
					// pixels.
					this.ExportPdf(this.GetOutputFilePath(".pdf"), this.OutputWidth.ConvertTo(Length.Centimetre), this.OutputHeight.ConvertTo(Length.Centimetre));
				}

				if (this.OutputSvg)
				{
					this.ExportSvg(this.GetOutputFilePath(".svg"), this.OutputWidth.ConvertTo(Length.Centimetre), this.OutputHeight.ConvertTo(Length.Centimetre));
				}

				if (this.OutputPng)
				{
					// OutputWidth times OutputResolution gives a pixel count, so 15 cm at 96 dpi
					// becomes about 567 pixels and 10 cm becomes about 377. The cast truncates
					// toward zero rather than rounding.
					var width = (int)(this.OutputWidth * this.OutputResolution);
					var height = (int)(this.OutputHeight * this.OutputResolution);
					// The resolution handed to the exporter is converted to dots per inch and
					// truncated to an int, so a fractional dpi loses its fraction here.
					this.ExportPng(this.GetOutputFilePath(".png"), width, height, (int)this.OutputResolution.ConvertTo(TypographicResolution.DotsPerInch));
				}

				undoScope.Complete();
			}
		}

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Public API")]
		public void GenerateLineSeries()
		{
			using (UndoTransactionScope undoScope = this.BeginInvokeMethodUndoScope(null, this, nameof(this.GenerateLineSeries)))
			{
				// One curve is created per selected Y field, each copying this plot's source,
				// items, X field and X unit. Its Y unit is the workspace display unit for that
				// field.
				foreach (string dataField in this.DataFieldsY)
				{
					var curve = (LineSeries)this.GetWorkspaceService().CreateConcept(typeof(LineSeries), this, dataField);
					// A new Reference is built from the resolved value instead of sharing this
					// plot's reference object.
					curve.Source = new Reference<IPlottableDataSourceProvider>(this.Source.Value);
					curve.ItemsSource = this.ItemsSource;
					curve.SubItemsSource = this.SubItemsSource;
					curve.DataFieldX = this.DataFieldX;
					curve.UnitX = this.UnitX;
					curve.DataFieldY = dataField;
					curve.UnitY = this.GetDisplayUnit(dataField);
				}

				undoScope.Complete();
			}
		}

		/// <inheritdoc />
		public override bool CanAdd(Type childType, bool throwException = false, bool includeMultiplicityCheck = true)
		{
			// Folders cannot be nested inside a plot. All other child types defer to the base
			// rules.
			return !FolderType.IsAssignableFrom(childType) && base.CanAdd(childType, throwException, includeMultiplicityCheck);
		}

		/// <inheritdoc />
		public override void UpdateForDeletion(WorkspaceObject deletedObject, IConcept parent)
		{
			// Only deleting a direct LineSeries child forces a redraw.
			if (deletedObject is LineSeries && parent == this)
			{
				this.InvalidateView();
			}
		}

		/// <inheritdoc />
		protected override void OnAttachedOverride()
		{
			base.OnAttachedOverride();
			if (this.OpenWhenLoaded)
			{
				this.EventAggregator.Publish(new OpenDocumentViewMessage(this));
			}
		}

		/// <inheritdoc />
		protected override void Update(CancellationToken cancellationToken)
		{
			base.Update(cancellationToken);
			// This is raised before the redraw request, so the view sees the current up-to-date
			// state.
			this.RaisePropertyChanged(nameof(this.AreResultsUpToDate));
			this.InvalidateView();
		}

		private static string CreateFormatString(int decimalPlace, NumericalFormat format)
		{
			string tag = format == NumericalFormat.Scientific ? "E" : "F";
			// A negative decimal place is clamped to 0. For example, Decimal with 2 gives
			// "{0:F2}", and Scientific with 3 gives "{0:E3}".
			return "{0:" + tag + (decimalPlace >= 0 ? decimalPlace : 0) + "}";
		}

		/// <summary>
		/// This returns the distinct non-blank unit strings of the direct LineSeries children, in
		/// child order. Its count decides how many axes are built and whether units appear in
		/// legends.
		/// </summary>
		private ReadOnlyCollection<string> GetAxisUnit(Func<LineSeries, string> selector)
		{
			// Children are snapshotted with ToArray before the cast, so the query walks a fixed
			// list.
			return this.Children.Cast<Concept>().Where(c => c is LineSeries).ToArray().Cast<LineSeries>().Select(selector).Where(c => !string.IsNullOrWhiteSpace(c)).Distinct().ToReadOnlyCollection();
		}

		private bool CanSave()
		{
			return true;
		}

		private bool CanGenerateLineSeries()
		{
			// Generation needs at least one selected Y field that still exists in the current data
			// source, plus an X field and an X unit.
			return
				this.DataFieldsY != null &&
				this.DataFields.Intersect(this.DataFieldsY).Any() &&
				!string.IsNullOrWhiteSpace(this.DataFieldX) &&
				!string.IsNullOrWhiteSpace(this.UnitX);
		}

		/// <summary>
		/// With no OutputPath, files go to this concept's own physical path.
		/// </summary>
		private string OutputFolderPath => this.OutputPath == null ? this.GetPhysicalPath() : (this.FileNameBasePath == null ? this.OutputPath : Path.Combine(this.FileNameBasePath, this.OutputPath));

		private string GetOutputFilePath(string extension)
		{
			// Output files are named after the plot, one per extension, so saving again overwrites
			// the earlier files.
			return Path.Combine(this.OutputFolderPath, this.Name) + extension;
		}

		private void InvalidateView()
		{
			// No aggregator means no view to notify, for example before services are attached.
			if (this.EventAggregator != null)
			{
				this.EventAggregator.Publish(new PlotRenderRequestMessage(this));
			}
		}

		private void InitializeYAxisFormat()
		{
			this.yAxisDecimalPlace = 2;
			this.yAxisNumericalFormat = NumericalFormat.Decimal;
		}

		/// <summary>
		/// This resolves the DataSource that fields are read from. When the selected items source
		/// has group items, a sub item must also be chosen, and until it is, null is returned.
		/// </summary>
		private DataSource GetActualDataSource()
		{
			DataSource itemsSource = this.GetItemsSource();
			if (itemsSource == null)
			{
				return null;
			}

			if (!this.HasSubItems)
			{
				return itemsSource;
			}

			if (string.IsNullOrEmpty(this.SubItemsSource))
			{
				return null;
			}

			if (itemsSource.GroupItems == null)
			{
				return null;
			}

			return itemsSource.GroupItems.FirstOrDefault(g => g.Name == this.SubItemsSource);
		}

		private DataSource GetItemsSource()
		{
			if (!this.Source.HasValue)
			{
				return null;
			}

			IEnumerable<DataSource> dataSources = this.Source.Value.GetPlottableDataSources();
			if (dataSources == null)
			{
				return null;
			}

			return dataSources.FirstOrDefault(ds => ds.Name == this.ItemsSource);
		}

		/// <summary>
		/// This returns null rather than an empty list when the field is unknown, is not an
		/// IQuantity, or there is no workspace.
		/// </summary>
		private IEnumerable<string> GetUnits(string property)
		{
			Type type = this.GetFieldType(property);
			if (type == null)
			{
				return null;
			}

			WorkspaceBase unitProductProvider = this.GetWorkspace();
			if (typeof(IQuantity).IsAssignableFrom(type) && unitProductProvider != null)
			{
				return unitProductProvider.GetUnits(type);
			}

			return null;
		}

		private Type GetFieldType(string property)
		{
			if (property == null)
			{
				return null;
			}

			DataSource selectedItemsSource = this.GetActualDataSource();
			// GetActualDataSource may return null here, in which case there is no items type.
			Type itemsType = selectedItemsSource?.GetItemsType();
			if (itemsType == null)
			{
				return null;
			}

			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(itemsType);

			// Items that supply their own type descriptor may expose properties the static type
			// lacks, so the first item's descriptor set is used instead. This relies on all items
			// sharing one property set.
			if (selectedItemsSource != null && selectedItemsSource.Items != null && typeof(ICustomTypeDescriptor).IsAssignableFrom(itemsType) && selectedItemsSource.Items.Cast<ICustomTypeDescriptor>().Any())
			{
				properties = selectedItemsSource.Items.Cast<ICustomTypeDescriptor>().First().GetProperties();
			}

			PropertyDescriptor propertyDescriptor = properties[property];
			if (propertyDescriptor == null)
			{
				return null;
			}

			Type type = propertyDescriptor.PropertyType;
			// Nullable field types are unwrapped so that, for example, a nullable quantity still
			// counts as a quantity for unit lookup.
			return Nullable.GetUnderlyingType(type) ?? type;
		}

		private void OnSourceChanged(Reference<IPlottableDataSourceProvider> oldValue, Reference<IPlottableDataSourceProvider> value)
		{
			if (!this.AutoUpdateFieldsOnSourceChanged)
			{
				return;
			}

			// A source with exactly one plottable data source selects it automatically. With zero
			// or several, the selection is left for the user.
			IList<DataSource> itemsSources = this.ItemsSources;
			if (itemsSources.Count == 1)
			{
				this.ItemsSource = itemsSources[0].Name;
			}

			if (this.FromConceptTemplate)
			{
				// Only template-created curves that have no source of their own inherit the new
				// source, so explicit curve settings are never overwritten.
				foreach (LineSeries lineSeries in this.GetDescendants<LineSeries>().Where(l => l.FromConceptTemplate && !l.Source.HasValue))
				{
					lineSeries.Source = value;
				}
			}
		}

		private void OnItemsSourceChanged(string oldValue, string value)
		{
			// This is skipped until services exist, so that setting values during loading or
			// deserialization does not push them into child curves.
			if (!this.AreServicesInitialized() || !this.AutoUpdateFieldsOnSourceChanged)
			{
				return;
			}

			if (this.FromConceptTemplate)
			{
				foreach (LineSeries lineSeries in this.GetDescendants<LineSeries>().Where(l => l.FromConceptTemplate && string.IsNullOrWhiteSpace(l.ItemsSource)))
				{
					lineSeries.ItemsSource = value;
				}
			}
		}

		private void OnSubItemsSourceChanged(string oldValue, string value)
		{
			if (!this.AreServicesInitialized() || !this.AutoUpdateFieldsOnSourceChanged)
			{
				return;
			}

			if (this.FromConceptTemplate)
			{
				foreach (LineSeries lineSeries in this.GetDescendants<LineSeries>().Where(l => l.FromConceptTemplate && string.IsNullOrWhiteSpace(l.SubItemsSource)))
				{
					lineSeries.SubItemsSource = value;
				}
			}
		}

		private void OnDataFieldXChanged(string oldValue, string value)
		{
			if (!this.AreServicesInitialized())
			{
				return;
			}

			// The display unit is reset only when the field's type changes. Switching between two
			// fields of the same quantity type keeps the user's chosen unit.
			Type oldType = this.GetFieldType(oldValue);
			Type type = this.GetFieldType(value);
			if (oldType != type)
			{
				this.UnitX = this.GetDisplayUnit(value);
			}
		}

		private string GetDisplayUnit(string property)
		{
			Type type = this.GetFieldType(property);
			if (type == null || this.GetWorkspace() == null)
			{
				return null;
			}

			return this.GetWorkspace().GetDisplayUnit(type);
		}

		/// <summary>
		/// True when there are no curves. Otherwise it requires every descendant curve to be up to
		/// date.
		/// </summary>
		public bool AreResultsUpToDate => this.GetDescendants<LineSeries>().Aggregate(true, (current, lineSeries) => current && lineSeries.AreResultsUpToDate);

		protected override IEnumerable<object> GetDependencies()
		{
			// The source is yielded even when it has no value.
			yield return this.Source.Value;

			foreach (LineSeries lineSeries in this.GetDescendants<LineSeries>())
			{
				yield return lineSeries;
			}
		}

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>
		/// The title.
		/// </value>
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public string Title
		{
			get
			{
				return this.title;
			}

			set
			{
				this.SetValue(ref this.title, value, PropertyChangedFlags.None, nameof(this.Title));
			}
		}

		/// <summary>
		/// Gets or sets the sub title.
		/// </summary>
		/// <value>
		/// The sub title.
		/// </value>
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public string SubTitle
		{
			get
			{
				return this.subTitle;
			}

			set
			{
				this.SetValue(ref this.subTitle, value, PropertyChangedFlags.None, nameof(this.SubTitle));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the show legend should be shown.
		/// </summary>
		/// <value>
		/// true if show legend, false if not.
		/// </value>
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public bool ShowLegend
		{
			get
			{
				return this.showLegend;
			}

			set
			{
				this.SetValue(ref this.showLegend, value, PropertyChangedFlags.None, nameof(this.ShowLegend));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Plot"/> should be opened when this instance is loaded.
		/// </summary>
		/// <value>
		/// true if open when loaded, false if not.
		/// </value>
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public bool OpenWhenLoaded
		{
			get
			{
				return this.openWhenLoaded;
			}

			set
			{
				this.SetValue(ref this.openWhenLoaded, value, PropertyChangedFlags.None, nameof(this.OpenWhenLoaded));
			}
		}

		/// <summary>
		/// Gets or sets the x axis type.
		/// </summary>
		/// <value>
		/// The type of the axis.
		/// </value>
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public AxisType XAxisType
		{
			get
			{
				return this.xAxisType;
			}

			set
			{
				this.SetValue(ref this.xAxisType, value, PropertyChangedFlags.None, nameof(this.XAxisType));
			}
		}

		/// <summary>
		/// Gets or sets the x axis title.
		/// </summary>
		/// <value>
		/// The x axis title.
		/// </value>
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public string XAxisTitle
		{
			get
			{
				return this.xAxisTitle;
			}

			set
			{
				this.SetValue(ref this.xAxisTitle, value, PropertyChangedFlags.None, nameof(this.XAxisTitle));
			}
		}

		/// <summary>
		/// Gets or sets the x axis minimum.
		/// </summary>
		/// <value>
		/// The x axis minimum.
		/// </value>
		[LessThanValueOf(nameof(XAxisMaximum))]
		[Optional]
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public double? XAxisMinimum
		{
			get
			{
				return this.xAxisMinimum;
			}

			set
			{
				this.SetValue(ref this.xAxisMinimum, value, PropertyChangedFlags.None, nameof(this.XAxisMinimum));
			}
		}

		/// <summary>
		/// Gets or sets the x axis maximum.
		/// </summary>
		/// <value>
		/// The x axis maximum.
		/// </value>
		[GreaterThanValueOf(nameof(XAxisMinimum))]
		[Optional]
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public double? XAxisMaximum
		{
			get
			{
				return this.xAxisMaximum;
			}

			set
			{
				this.SetValue(ref this.xAxisMaximum, value, PropertyChangedFlags.None, nameof(this.XAxisMaximum));
			}
		}

		/// <summary>
		/// Gets or sets the x axis interval.
		/// </summary>
		/// <value>
		/// The x axis interval.
		/// </value>
		[GreaterThan(0)]
		[Optional]
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public double? XAxisInterval
		{
			get
			{
				return this.xAxisInterval;
			}

			set
			{
				this.SetValue(ref this.xAxisInterval, value, PropertyChangedFlags.None, nameof(this.XAxisInterval));
			}
		}

		/// <summary>
		/// Gets or sets the y axis type.
		/// </summary>
		/// <value>
		/// The type of the axis.
		/// </value>
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public AxisType YAxisType
		{
			get
			{
				return this.yAxisType;
			}

			set
			{
				this.SetValue(ref this.yAxisType, value, PropertyChangedFlags.None, nameof(this.YAxisType));
			}
		}

		/// <summary>
		/// Gets or sets the y axis title.
		/// </summary>
		/// <value>
		/// The y axis title.
		/// </value>
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public string YAxisTitle
		{
			get
			{
				return this.yAxisTitle;
			}

			set
			{
				this.SetValue(ref this.yAxisTitle, value, PropertyChangedFlags.None, nameof(this.YAxisTitle));
			}
		}

		/// <summary>
		/// Gets or sets the y axis minimum.
		/// </summary>
		/// <value>
		/// The y axis minimum.
		/// </value>
		[LessThanValueOf(nameof(YAxisMaximum))]
		[Optional]
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public double? YAxisMinimum
		{
			get
			{
				return this.yAxisMinimum;
			}

			set
			{
				this.SetValue(ref this.yAxisMinimum, value, PropertyChangedFlags.None, nameof(this.YAxisMinimum));
			}
		}

		/// <summary>
		/// Gets or sets the y axis maximum.
		/// </summary>
		/// <value>
		/// The y axis maximum.
		/// </value>
		[GreaterThanValueOf(nameof(YAxisMinimum))]
		[Optional]
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public double? YAxisMaximum
		{
			get
			{
				return this.yAxisMaximum;
			}

			set
			{
				this.SetValue(ref this.yAxisMaximum, value, PropertyChangedFlags.None, nameof(this.YAxisMaximum));
			}
		}

		/// <summary>
		/// Gets or sets the y axis interval.
		/// </summary>
		/// <value>
		/// The y axis interval.
		/// </value>
		[GreaterThan(0)]
		[Optional]
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public double? YAxisInterval
		{
			get
			{
				return this.yAxisInterval;
			}

			set
			{
				this.SetValue(ref this.yAxisInterval, value, PropertyChangedFlags.None, nameof(this.YAxisInterval));
			}
		}

		/// <summary>
		/// Gets or sets the decimal place to format y axis labels.
		/// </summary>
		/// <value>
		/// The decimal place.
		/// </value>
		[GreaterThanOrEqualTo(0)]
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public int YAxisDecimalPlace
		{
			get
			{
				return this.yAxisDecimalPlace;
			}

			set
			{
				this.SetValue(ref this.yAxisDecimalPlace, value, PropertyChangedFlags.AffectsVerification, nameof(this.YAxisDecimalPlace));
			}
		}

		/// <summary>
		/// Gets or sets the numerical format to format y axis labels.
		/// </summary>
		/// <value>
		/// The format.
		/// </value>
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public NumericalFormat YAxisNumericalFormat
		{
			get
			{
				return this.yAxisNumericalFormat;
			}

			set
			{
				this.SetValue(ref this.yAxisNumericalFormat, value, PropertyChangedFlags.AffectsVerification, nameof(this.YAxisNumericalFormat));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the output in svg format.
		/// </summary>
		/// <value>
		/// true to output svg, false if not.
		/// </value>
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public bool OutputSvg
		{
			get
			{
				return this.outputSvg;
			}

			set
			{
				this.SetValue(ref this.outputSvg, value, PropertyChangedFlags.None, nameof(this.OutputSvg));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the output in pdf format.
		/// </summary>
		/// <value>
		/// true to output pdf, false if not.
		/// </value>
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public bool OutputPdf
		{
			get
			{
				return this.outputPdf;
			}

			set
			{
				this.SetValue(ref this.outputPdf, value, PropertyChangedFlags.None, nameof(this.OutputPdf));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the output in png format.
		/// </summary>
		/// <value>
		/// true to output png, false if not.
		/// </value>
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public bool OutputPng
		{
			get
			{
				return this.outputPng;
			}

			set
			{
				this.SetValue(ref this.outputPng, value, PropertyChangedFlags.None, nameof(this.OutputPng));
			}
		}

		/// <summary>
		/// Gets or sets the output width.
		/// </summary>
		/// <value>
		/// The width.
		/// </value>
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public Length OutputWidth
		{
			get
			{
				return this.outputWidth;
			}

			set
			{
				this.SetValue(ref this.outputWidth, value, PropertyChangedFlags.None, nameof(this.OutputWidth));
			}
		}

		/// <summary>
		/// Gets or sets the output height.
		/// </summary>
		/// <value>
		/// The height.
		/// </value>
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public Length OutputHeight
		{
			get
			{
				return this.outputHeight;
			}

			set
			{
				this.SetValue(ref this.outputHeight, value, PropertyChangedFlags.None, nameof(this.OutputHeight));
			}
		}

		/// <summary>
		/// Gets or sets the resolution of the output in png format.
		/// </summary>
		/// <value>
		/// The resolution.
		/// </value>
		/// <remarks>
		/// This value is being used only for png output. For other format no effect.
		/// </remarks>
		[EnableBy(nameof(OutputPng))]
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public TypographicResolution OutputResolution
		{
			get
			{
				return this.outputResolution;
			}

			set
			{
				this.SetValue(ref this.outputResolution, value, PropertyChangedFlags.None, nameof(this.OutputResolution));
			}
		}

		[ItemsSourceProperty(nameof(UnitsX))]
		[DependsOn(nameof(DataFieldX))]
		[Scriptable(showInTextView: true, hideInBrowser: true)]
		[DataMember]
		public string UnitX
		{
			get
			{
				return this.unitX;
			}

			set
			{
				this.SetValue(ref this.unitX, value, PropertyChangedFlags.None, nameof(this.UnitX));
			}
		}

		private string outputPath;
		private Reference<IPlottableDataSourceProvider> source;
		private string itemsSource;
		private string subItemsSource;
		private string dataFieldX;
		private ScriptableList<string> dataFieldsY;
		private bool autoUpdateFieldsOnSourceChanged;
		private string title;
		private string subTitle;
		private bool showLegend;
		private bool openWhenLoaded;
		private AxisType xAxisType;
		private string xAxisTitle;
		private double? xAxisMinimum;
		private double? xAxisMaximum;
		private double? xAxisInterval;
		private AxisType yAxisType;
		private string yAxisTitle;
		private double? yAxisMinimum;
		private double? yAxisMaximum;
		private double? yAxisInterval;
		private int yAxisDecimalPlace;
		private NumericalFormat yAxisNumericalFormat;
		private bool outputSvg;
		private bool outputPdf;
		private bool outputPng;
		private Length outputWidth;
		private Length outputHeight;
		private TypographicResolution outputResolution;

		private enum LocalizationKeys
		{
			OpenPlotView,
			SaveOutputFiles,
			GenerateLineSeries
		}

		static Plot()
		{
			// Each action pairs a localization key with its handler and its enable check.
			ConceptAction.Register<Plot>(LocalizationKeys.GenerateLineSeries, x => x.GenerateLineSeries(), x => x.CanGenerateLineSeries());
			ConceptAction.Register<Plot>(LocalizationKeys.OpenPlotView, x => x.Open(), x => true);
			ConceptAction.Register<Plot>(LocalizationKeys.SaveOutputFiles, x => x.Save(), x => x.CanSave());
		}

		/// <summary>
		/// Initializes a new instance of <see cref="Plot"/>
		/// </summary>
		public Plot()
		{
			// The parameterless constructor sets only the auto-update flag. Output size and
			// resolution keep their default values.
			this.autoUpdateFieldsOnSourceChanged = true;
		}

		/// <summary>
		/// Initializes a new instance of <see cref="Plot"/> by templates
		/// </summary>
		/// <param name="name">
		/// The name.
		/// </param>
		/// <param name="parent">
		/// The parent.
		/// </param>
		public Plot(CompositeConcept parent, string name) : base(parent, name)
		{
			this.outputPdf = false;
			this.outputSvg = false;
			this.outputPng = true;
			// The template defaults are a 15 by 10 cm PNG at 96 dpi, a legend shown, and the files
			// placed beside the plot.
			this.outputWidth = 15 * Length.Centimetre;
			this.outputHeight = 10 * Length.Centimetre;
			this.outputResolution = 96 * TypographicResolution.DotsPerInch;
			this.outputPath = null;
			this.autoUpdateFieldsOnSourceChanged = true;
			this.showLegend = true;
			this.InitializeYAxisFormat();
		}

		private string unitX;
	}
}
