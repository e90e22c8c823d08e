/*
 * Defines a plot concept that reads numeric fields from a plottable data source in the workspace
 * and builds an OxyPlot model from its visible LineSeries children. The user picks the data in a
 * fixed order: Source, then ItemsSource, then SubItemsSource if the items source has groups, then
 * DataFieldX, then DataFieldsY. Each of these setters re-raises change notifications for the
 * properties computed from the earlier choices. GenerateLineSeries turns the chosen Y fields into
 * child LineSeries that copy those choices. GetPlotModel derives axes and axis units from the
 * children, and Save and the Export methods render that model to PDF, SVG and PNG files under
 * OutputPath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ComponentModel.Autofac;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using PropertyTools.DataAnnotations;
using QuantityTypes;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.Quantities;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using BrowsableAttribute = PropertyTools.DataAnnotations.BrowsableAttribute;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
  /// <summary>
  /// A referencable composite concept that must live under a PlotsFolder; its children are mostly
  /// LineSeries, and CanAdd rejects folder types.
  /// </summary>
  [ExportAsTemplate]    
  [RequiredParent(typeof(PlotsFolder))]
  [ReferencableConcept]    
  public class Plot : CompositeConcept, IPlottable
  {    
    /// <summary>
    /// Keys under which the static constructor registers the three user actions of every Plot.
    /// </summary>
    private enum LocalizationKeys
    {
      OpenPlotView,
      SaveOutputFiles,
      GenerateLineSeries
    }

    /// <summary>
    /// Held relative to the workspace's physical path (see the OutputPath setter); null means "next
    /// to this concept" in GetOutputFilePath.
    /// </summary>
    private string outputPath;
    private Reference<IPlottableDataSourceProvider> source;
    private string itemsSource;
    private string subItemsSource;
    private string dataFieldX;
    /// <summary>
    /// Created lazily by the DataFieldsY getter, so it can be null until first read or after a null
    /// assignment.
    /// </summary>
    private ScriptableList<string> dataFieldsY;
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
    private string unitX;
    /// <summary>
    /// When false, OnSourceChanged, OnItemsSourceChanged and OnSubItemsSourceChanged return at once
    /// and no selections are propagated.
    /// </summary>
    private bool autoUpdateFieldsOnSourceChanged;

    /// <summary>
    /// Registered once per type; each action gets an execute delegate, a can-execute delegate and a
    /// flag; Open and Save can always run, while GenerateLineSeries waits for
    /// CanGenerateLineSeries.
    /// </summary>
    static Plot()
    {
      // Register the actions of the Plot concept type
      ConceptAction.Register<Plot>(LocalizationKeys.GenerateLineSeries,
        x => x.GenerateLineSeries(),
        x => x.CanGenerateLineSeries(),
        true);
      ConceptAction.Register<Plot>(LocalizationKeys.OpenPlotView,
        x => x.Open(),
        x => true,
        true);
      ConceptAction.Register<Plot>(LocalizationKeys.SaveOutputFiles, 
          x => x.Save(),
          x => x.CanSave(),
          true);
    }

    /// <summary>
    /// Only the auto-update flag is set here; output flags, sizes, resolution, legend and Y-axis
    /// format keep their default field values, unlike the named constructor below.
    /// </summary>
    public Plot()
    {
      autoUpdateFieldsOnSourceChanged = true;
    }

    /// <summary>
    /// Defaults give a 15 x 10 cm export in all three formats at 96 dpi, a visible legend and Y
    /// labels formatted as "{0:F2}" via InitializeYAxisFormat.
    /// </summary>
    public Plot(CompositeConcept parent, string name) : base(parent, name)
    {
      outputPdf = true;
      outputSvg = true;
      outputPng = true;
      outputWidth = (15.0 * Length.Centimetre);
      outputHeight = (10.0 * Length.Centimetre);
      outputResolution = (96.0 * TypographicResolution.DotsPerInch);
      outputPath = null;
      autoUpdateFieldsOnSourceChanged = true;
      showLegend = true;
      InitializeYAxisFormat();
    }    

    public IEnumerable<IPlottableDataSourceProvider> DataSources
    {
      get
      {
        // Every provider in the workspace, narrowed to the exact full type name in
        // SourcePropertyType when that is set, passed through ConcatNull and copied into a list
        // for the property grid's choice box.
        return GetWorkspace().FindAll<IPlottableDataSourceProvider>().Where(
          s => String.IsNullOrWhiteSpace(SourcePropertyType) ||
               s.GetType().FullName == SourcePropertyType).ConcatNull().ToList();
      }
    }

    /// <summary>
    /// Gets or sets the data source.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [DataMember]
    [ItemsSourceProperty("DataSources")]    
    public Reference<IPlottableDataSourceProvider> Source
    {
      get
      {
        // The stored reference is resolved on every read, so callers see the current target rather
        // than an unresolved id.
        ResolveReference(ref source);
        return source;
      }
      set
      {        
        // Setting the reference and its dependency bookkeeping share one undo step; the dependent
        // notifications are raised only when the value really changed.
        using (UndoTransactionScope scope = BeginUndoScope())
        {
          if (SetReferenceWithDependencies(ref source, value, nameof(Source), PropertyChangedFlags.None, OnSourceChanged))
          {
            // Every property computed from the source chain must refresh, because a new Source
            // invalidates the items source list, sub-sources, fields and units.
            RaisePropertyChanged(() => ItemsSources);
            RaisePropertyChanged(() => ItemsSource);
            RaisePropertyChanged(() => DataFields);
            RaisePropertyChanged(() => DataFieldX);
            RaisePropertyChanged(() => DataFieldsY);
            RaisePropertyChanged(() => UnitsX);
            RaisePropertyChanged(() => UnitX);
            RaisePropertyChanged(() => SubItemsSourceKeys);
            RaisePropertyChanged(() => SubItemsSource);
            RaisePropertyChanged(() => HasSubItems);
          }
          // Completed only when no exception escaped, so a failed assignment leaves the undo scope
          // uncommitted.
          scope.Complete();
        }       
      }
    }

    /// <summary>
    /// Gets or sets the key of the data field used for plotting
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [DataMember]
    [ItemsSourceProperty("ItemsSources")]
    [SelectedValuePath("Name")]
    [DependsOn("Source")]
    public string ItemsSource
    {
      get
      {
        return itemsSource;
      }
      set
      {        
        // OnItemsSourceChanged runs as part of a successful set; the notifications that follow
        // cover everything derived from the chosen items source.
        if (SetValueWithDependencies(ref itemsSource, value, nameof(ItemsSource), PropertyChangedFlags.None, OnItemsSourceChanged))
        {
          RaisePropertyChanged(() => SubItemsSourceKeys);
          RaisePropertyChanged(() => SubItemsSource);
          RaisePropertyChanged(() => HasSubItems);
          RaisePropertyChanged(() => DataFields);
          RaisePropertyChanged(() => DataFieldX);
          RaisePropertyChanged(() => DataFieldsY);
          RaisePropertyChanged(() => UnitsX);
          RaisePropertyChanged(() => UnitX);
        }        
      }
    }

    /// <summary>
    /// Gets or sets the key of the sub items data source used for plotting
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [DataMember]
    [ItemsSourceProperty("SubItemsSourceKeys")]
    [VisibleBy("HasSubItems")]
    [DependsOn("ItemsSource")]
    public string SubItemsSource
    {
      get
      {
        return subItemsSource;
      }
      set
      {        
        // A new sub-source changes which DataSource GetActualDataSource returns, so the field
        // lists and X units are re-announced.
        if (SetValueWithDependencies(ref subItemsSource, value, nameof(SubItemsSource), PropertyChangedFlags.None, OnSubItemsSourceChanged))
        {
          RaisePropertyChanged(() => DataFields);
          RaisePropertyChanged(() => DataFieldX);
          RaisePropertyChanged(() => DataFieldsY);
          RaisePropertyChanged(() => UnitsX);
          RaisePropertyChanged(() => UnitX);
        }        
      }
    }

    /// <summary>
    /// Gets or sets the key of the X data field used for plotting
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [DataMember]
    [ItemsSourceProperty("DataFields")]    
    [DependsOn("ItemsSource")]
    public string DataFieldX
    {
      get
      {
        return dataFieldX;
      }
      set
      {        
        // Only the unit list and unit depend on the X field; OnDataFieldXChanged may also
        // overwrite UnitX when the field's type changes.
        if (SetValueWithDependencies(ref dataFieldX, value, nameof(DataFieldX), PropertyChangedFlags.None, OnDataFieldXChanged))
        {
          RaisePropertyChanged(() => UnitsX);
          RaisePropertyChanged(() => UnitX);
        }        
      }
    }

    /// <summary>
    /// Gets or sets the key of the Y data field used for plotting
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [DataMember]
    [ItemsSourceProperty("DataFields")]
    [DependsOn("ItemsSource")]
    [MultipleSelection]
    public ScriptableList<string> DataFieldsY
    {
      get
      {
        // The list is bound to this concept together with an expression naming the property, and
        // is created on first read so the getter never returns null.
        return dataFieldsY ?? (dataFieldsY = new ScriptableList<string>(this, () => DataFieldsY));
      }
      set
      {
        SetValue(ref dataFieldsY, value, nameof(DataFieldsY));
      }
    }

    /// <summary>
    /// Gets the physical base path of the document.
    /// </summary>
    [XmlIgnore]
    [Browsable(false)]
    public string FileNameBasePath
    {
      get
      {
        // Returns null when the concept is not yet in a workspace; OutputPath and
        // GetOutputFilePath then treat paths as they are.
        var ws = GetWorkspace();
        return ws == null ? null : ws.GetPhysicalPath();
      }
    }

    /// <summary>
    /// Gets or sets the path to which the plot will be exported
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [DataMember]
    [Optional]
    [DirectoryPath]    
    public string OutputPath
    {
      get
      {
        return outputPath;
      }
      set
      {
        // The incoming path is converted to a path relative to FileNameBasePath before storing, so
        // it can be moved with the workspace; GetOutputFilePath combines it back.
        string relativePath = GetRelativePath(value, FileNameBasePath);
        SetValue(ref outputPath, relativePath, nameof(OutputPath));
      }
    }

    /// <summary>
    /// Gets the available data fields of items source
    /// </summary>
    [XmlIgnore]
    [Browsable(false)]
    public IList<string> DataFields
    {
      get
      {
        // Works on the sub-source when one is selected, otherwise on the items source; with no
        // data source an empty array is returned rather than null.
        var itemsSource = GetActualDataSource();
        if (itemsSource == null)
          return new string[0];
        var items = itemsSource.Items;
        var properties = items.GetDataSourcePropertyDescriptors();
        // Only properties whose type has a numeric value are offered, so text or object fields
        // never show up as X or Y choices.
        return
          properties.Where(pd => pd.PropertyType.TypeHasNumericValue())
            .Select(pd => pd.Name)
            .ToReadOnlyCollection();
      }
    }

    /// <summary>
    /// Gets the available items sources of the data source
    /// </summary>
    [XmlIgnore]
    [Browsable(false)]
    public IList<DataSource> ItemsSources
    {
      get
      {
        // Without a source the list is empty; otherwise the provider's sources are filtered by the
        // exact ItemTypeName in ItemsSourceType when that is set.
        if (!Source.HasValue)
          return new DataSource[0];

        return Source.Value.GetPlottableDataSources()
          .Where(d => String.IsNullOrWhiteSpace(this.ItemsSourceType) ||
                      d.ItemTypeName == this.ItemsSourceType)
          .ToReadOnlyCollection();
      }
    }

    [XmlIgnore]
    [Browsable(false)]
    public IList<string> SubItemsSourceKeys
    {
      get
      {
        // Names of the grouped sub-sources of the selected items source, filtered by
        // SubItemsSourceType when set; empty when nothing is selected or the source has no groups.
        var itemsSource = GetItemsSource();
        if (itemsSource == null || itemsSource.GroupItems == null)
          return new string[0];
       
        return itemsSource.GroupItems.Where(s => String.IsNullOrWhiteSpace(this.SubItemsSourceType) ||
                       s.ItemTypeName == this.SubItemsSourceType)
            .Select(g => g.Name).ToList();
      }
    }    

    [XmlIgnore]
    [Browsable(false)]
    public bool HasSubItems
    {
      get
      {
        // The provider must expose at least one grouped source at all, and then the currently
        // selected ItemsSource itself must be one of the grouped ones.
        if (Source.HasValue && Source.Value.GetPlottableDataSources().Any(s => s.GroupItems != null))
        {
          return this.ItemsSources.Any(c => c.Name == this.ItemsSource &&
                                            c.GroupItems != null);
        }
        return false;
      }
    }

    /// <summary>
    /// Gets the available units for <see cref="DataFieldX"/>.
    /// </summary>
    [Browsable(false)]
    [XmlIgnore]
    public IEnumerable<string> UnitsX
    {
      get
      {
        // Can be null when no X field is chosen, its type cannot be found, or it is not an
        // IQuantity.
        return GetUnits(DataFieldX);
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    public bool AreAllItemsSet
    {
      get
      {
        // True once a source and an items source are chosen, plus a sub-source when the selected
        // items source has groups.
        return Source.Value != null && !String.IsNullOrWhiteSpace(this.ItemsSource) &&
               (!this.HasSubItems || !String.IsNullOrWhiteSpace(this.SubItemsSource));
      }
    }    

    /// <summary>
    /// Check whether we can open this plot. Always returns true.
    /// </summary>
    public bool CanOpen()
    {
      return true;
    }

    /// <summary>
    /// Export the plot to the specified PDF file.
    /// </summary>
    /// <param name="fileName">The file name.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    public void ExportPdf(string fileName, double width, double height)
    {
      // The file is created or truncated before export, and the stream is disposed even if the
      // exporter throws.
      var model = GetPlotModel();
      if (model == null)
        return;
      using (var stream = File.Create(fileName))
      {
        PlotExportService.ExportPdf(stream, model, width, height);
      }
    }

    /// <summary>
    /// Export the plot to the specified PNG file.
    /// </summary>
    /// <param name="fileName">The file name.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="resolution">The resolution.</param>
    public void ExportPng(string fileName, int width, int height, int resolution = 96)
    {
      // Width and height are pixel counts here, unlike the PDF and SVG overloads; Save computes
      // them from the physical size and resolution.
      var model = GetPlotModel();
      if (model == null)
        return;
      using (var stream = File.Create(fileName))
      {
        PlotExportService.ExportPng(stream, model, width, height, resolution);
      }
    }

    /// <summary>
    /// Marks a plot created from a concept template; only then do source, items source and
    /// sub-source changes propagate to template-created line series.
    /// </summary>
    [Browsable(false)]
    [XmlIgnore]
    public bool FromConceptTemplate { get; set; }

    /// <summary>
    /// Optional exact full type name that restricts DataSources; blank means any provider.
    /// </summary>
    [Browsable(false)]
    [XmlIgnore]
    public string SourcePropertyType { get; set; }

    /// <summary>
    /// Optional ItemTypeName that restricts ItemsSources; blank means no filter.
    /// </summary>
    [Browsable(false)]
    [XmlIgnore]
    public string ItemsSourceType { get; set; }

    /// <summary>
    /// Optional ItemTypeName that restricts SubItemsSourceKeys; blank means no filter.
    /// </summary>
    [Browsable(false)]
    [XmlIgnore]
    public string SubItemsSourceType { get; set; }

    /// <summary>
    /// Export the plot to the specified SVG file.
    /// </summary>
    /// <param name="fileName">The file name.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    public void ExportSvg(string fileName, double width, double height)
    {
      var model = GetPlotModel();
      if (model == null)
        return;
      using (var stream = File.Create(fileName))
      {
        PlotExportService.ExportSvg(stream, model, width, height);
      }
    }

    /// <summary>
    /// Gets the paths of all files this output file depends on.
    /// </summary>
    public IEnumerable<string> GetInputFiles()
    {
      // The plot reads no files, so the sequence is always empty.
      yield break;
    }

    /// <summary>
    /// Gets the paths of all files this input file can generate.
    /// </summary>
    public IEnumerable<string> GetOutputFiles()
    {
      // Paths are yielded in PNG, PDF, SVG order for each enabled flag; the names match those Save
      // writes.
      if (OutputPng)
        yield return GetOutputFilePath(".png");
      if (OutputPdf)
        yield return GetOutputFilePath(".pdf");
      if (OutputSvg)
        yield return GetOutputFilePath(".svg");
    }

    /// <summary>
    /// Gets the plot model.
    /// </summary>
    /// <returns>The plot model.</returns>
    public PlotModel GetPlotModel()
    {
      // A new model is built on every call from the current settings and children; nothing is
      // cached.
      var model = new PlotModel
        {
          Title = Title,
        Subtitle = SubTitle,
        IsLegendVisible = ShowLegend
        };
      // Key given to the left Y axis when there are no units or more than two.
      const string key = null;

      // Distinct non-blank units across all LineSeries children, visible or not, in order of first
      // appearance.
      var unitsX = GetAxisUnit(s => s.UnitX);
      var unitsY = GetAxisUnit(s => s.UnitY);

      // Create X axis
      switch (XAxisType)
      {
        // A null minimum or maximum becomes NaN, which OxyPlot treats as "auto"; the interval is
        // used only when positive. The unit label is shown only when every series shares a single
        // X unit.
        case AxisType.Linear:
          model.Axes.Add(new LinearAxis
          {
            Title = XAxisTitle,
            Unit = unitsX.Count == 1 ? unitsX[0] : null,
            MajorGridlineStyle = OxyPlot.LineStyle.Solid,
            MajorGridlineColor = OxyColors.LightGray,
            Position = AxisPosition.Bottom,
            Minimum = XAxisMinimum.HasValue ? XAxisMinimum.Value : Double.NaN,
            Maximum = XAxisMaximum.HasValue ? XAxisMaximum.Value : Double.NaN,
            MajorStep = XAxisInterval.HasValue && XAxisInterval.Value > 0 ? XAxisInterval.Value : Double.NaN,
          });
          break;
        // The logarithmic X axis takes no interval and no gridline settings, only the bounds.
        case AxisType.Logarithmic:
          model.Axes.Add(new LogarithmicAxis
          {
            Title = XAxisTitle,
            Unit = unitsX.Count == 1 ? unitsX[0] : null,
            Position = AxisPosition.Bottom,
            Minimum = XAxisMinimum.HasValue ? XAxisMinimum.Value : Double.NaN,
            Maximum = XAxisMaximum.HasValue ? XAxisMaximum.Value : Double.NaN,
          });
          break;
      }

      // Create Y axis
      string formatString = CreateFormatString(YAxisDecimalPlace, YAxisNumericalFormat);
      // With one or two Y units the left axis is keyed by the first unit; with two, a second
      // right-hand axis is keyed by the second. For units "m" and "kN" the left key is "m" and the
      // right key is "kN".
      switch (YAxisType)
      {
        case AxisType.Linear:
          model.Axes.Add(new LinearAxis
          {
            Key = (unitsY.Count == 1 || unitsY.Count == 2) ? unitsY[0] : key, // Use key for series
            Title = YAxisTitle,
            Unit = (unitsY.Count == 1 || unitsY.Count == 2) ? unitsY[0] : null,
            Position = AxisPosition.Left,
            MajorGridlineStyle = OxyPlot.LineStyle.Solid,
            MajorGridlineColor = OxyColors.LightGray,
            Minimum = YAxisMinimum.HasValue ? YAxisMinimum.Value : Double.NaN,
            Maximum = YAxisMaximum.HasValue ? YAxisMaximum.Value : Double.NaN,
            MajorStep = YAxisInterval.HasValue && YAxisInterval.Value > 0 ? YAxisInterval.Value : Double.NaN,
            LabelFormatter = x => String.Format(formatString, x) // Use custom string format for axis
          });
          // A third unit gets no axis of its own; in that case the left axis keeps the null key
          // and series are created without a unit.
          if (unitsY.Count == 2) // Create multiple axis only if there are two units
          {            
            model.Axes.Add(new LinearAxis
            {
              Key = unitsY[1],
              Title = YAxisTitle,
              Unit = unitsY[1],
              Position = AxisPosition.Right,
              Minimum = YAxisMinimum.HasValue ? YAxisMinimum.Value : Double.NaN,
              Maximum = YAxisMaximum.HasValue ? YAxisMaximum.Value : Double.NaN,
              MajorStep = YAxisInterval.HasValue && YAxisInterval.Value > 0 ? YAxisInterval.Value : Double.NaN,
              LabelFormatter = x => String.Format(formatString, x) // Use custom string format for axis
            });
          }
          break;
        case AxisType.Logarithmic:
          // Same key and unit rules as the linear case, but the logarithmic Y axes take no
          // interval or gridline settings.
          model.Axes.Add(new LogarithmicAxis
          {
            Key = (unitsY.Count == 1 || unitsY.Count == 2) ? unitsY[0] : key, // Use key for series
            Title = YAxisTitle,
            Unit = (unitsY.Count == 1 || unitsY.Count == 2) ? unitsY[0] : null,
            Position = AxisPosition.Left,
            Minimum = YAxisMinimum.HasValue ? YAxisMinimum.Value : Double.NaN,
            Maximum = YAxisMaximum.HasValue ? YAxisMaximum.Value : Double.NaN,
            LabelFormatter = x => String.Format(formatString, x) // Use custom string format for axis
          });
          if (unitsY.Count == 2) // Create multiple axis only if there are two units
          {
            model.Axes.Add(new LogarithmicAxis
            {
              Key = unitsY[1],
              Title = YAxisTitle,
              Unit = unitsY[1],
              Position = AxisPosition.Right,
              Minimum = YAxisMinimum.HasValue ? YAxisMinimum.Value : Double.NaN,
              Maximum = YAxisMaximum.HasValue ? YAxisMaximum.Value : Double.NaN,
              LabelFormatter = x => String.Format(formatString, x) // Use custom string format for axis
            });
          }
          break;
      }

      // Create series
      foreach (var item in Children)
      {
        // Non-series children and hidden series are skipped; CreateSeries can also return null,
        // and such a series is left out.
        var plotSeries = item as LineSeries;
        if (plotSeries != null && plotSeries.IsVisible)
        {
          // With more than two Y units the series gets null instead of its own unit, since no axis
          // exists for the extra units.
          var series = plotSeries.CreateSeries(unitsY.Count > 2 ? null : plotSeries.UnitY);
          if (series != null)
          {
            // Units are appended to the legend title only when the axis cannot show a single unit:
            // a series "Force" in seconds among two X units becomes "Force x:[s]", and an empty
            // title becomes "x:[s]".
            if (unitsX.Count > 1 && !String.IsNullOrEmpty(plotSeries.UnitX))
            {
              series.Title = $"{series.Title}{(String.IsNullOrEmpty(series.Title) ? null : " ")}x:[{plotSeries.UnitX}]";
            }
            // Appended after any X suffix, so with mixed units on both axes the title reads like
            // "Force x:[s] y:[kN]".
            if (unitsY.Count > 1 && !String.IsNullOrEmpty(plotSeries.UnitY))
            {
              series.Title = $"{series.Title}{(String.IsNullOrEmpty(series.Title) ? null : " ")}y:[{plotSeries.UnitY}]";
            }
            model.Series.Add(series);
          }
        }
      }

      return model;
    }

    /// <summary>
    /// Requests a document view for this plot through the event aggregator; the same message is
    /// sent on attach when OpenWhenLoaded is set.
    /// </summary>
    public void Open()
    {
      EventAggregator.Publish(new OpenDocumentViewMessage(this));
    }

    /// <summary>
    /// When the referenced provider changes state, the reference is rebuilt from its Id through the
    /// Source setter, so notifications and OnSourceChanged run again.
    /// </summary>
    public override void OnReferenceStateChanged(Concept sourceConcept)
    {
      base.OnReferenceStateChanged(sourceConcept);
      if (sourceConcept is IPlottableDataSourceProvider)
      {
        Source = Reference<IPlottableDataSourceProvider>.Parse(sourceConcept.Id);
      }
    }

    /// <summary>
    /// Saves the files specified by <see cref="OutputSvg"/>, <see cref="OutputPdf"/>, and <see cref="OutputPng"/>.
    /// </summary>
    public void Save()
    {
      // Files are written in PDF, SVG, PNG order; each Export call regenerates the plot model.
      if (OutputPdf)
      {
        // PDF and SVG receive the physical size in centimetres.
        ExportPdf(GetOutputFilePath(".pdf"), OutputWidth.ConvertTo(Length.Centimetre), OutputHeight.ConvertTo(Length.Centimetre));
      }
      if (OutputSvg)
      {
        ExportSvg(GetOutputFilePath(".svg"), OutputWidth.ConvertTo(Length.Centimetre), OutputHeight.ConvertTo(Length.Centimetre));
      }
      if (OutputPng)
      {
        // Physical size times resolution gives a pixel count, truncated by the cast: the default
        // 15 cm at 96 dpi is about 566.9, so 566 pixels wide, and 10 cm gives 377 high.
        var width = (int)(OutputWidth * OutputResolution);
        var height = (int)(OutputHeight * OutputResolution);
        ExportPng(GetOutputFilePath(".png"), width, height, (int)OutputResolution.ConvertTo(TypographicResolution.DotsPerInch));
      }
    }

    public void GenerateLineSeries()
    {
      // The call is recorded as a script invocation, and the returned text names the undo step, so
      // all series created below form one undoable action.
      var undoName = GetScriptBuilder().InvokeMethod(null, this, ExpressionUtilities.GetName(() => GenerateLineSeries()));
      using (var scope = this.BeginUndoScope(undoName))
      {
        // One LineSeries per chosen Y field, named after that field; each copies the plot's
        // current source chain, X field and X unit.
        foreach (var dataFieldY in DataFieldsY)
        {
          var plotSeries = (LineSeries)GetWorkspaceService().CreateConcept(typeof(LineSeries), this, dataFieldY);
          // Each series gets its own reference object to the same provider rather than sharing the
          // plot's reference instance.
          plotSeries.Source = new Reference<IPlottableDataSourceProvider>(this.Source.Value);
          plotSeries.ItemsSource = this.ItemsSource;
          plotSeries.SubItemsSource = this.SubItemsSource;
          plotSeries.DataFieldX = this.DataFieldX;
          plotSeries.UnitX = this.UnitX;
          plotSeries.DataFieldY = dataFieldY;
          // The Y unit is the workspace's display unit for the field's quantity type, or null if
          // the type is not known.
          plotSeries.UnitY = GetDisplayUnit(dataFieldY);
        }
        scope.Complete();
      }
    }

    /// <summary>
    /// Folder types are refused before the base checks run; other child types follow the base
    /// rules.
    /// </summary>
    public override bool CanAdd(Type childType, bool throwException = false, bool includeMultiplicityCheck = true)
    {
      //Folders cannot be added to a plot
      return !CompositeConcept.FolderType.IsAssignableFrom(childType) && base.CanAdd(childType, throwException, includeMultiplicityCheck);
    }

    public override void UpdateForDeletion(WorkspaceObject deletedObject, IConcept parent)
    {
      // Only the removal of a direct LineSeries child asks views to re-render; other deletions are
      // ignored here.
      if (deletedObject is LineSeries && parent == this)
      {
        InvalidateView();
      }
    }

    protected override void OnAttached()
    {
      base.OnAttached();
      // Opening on attach happens after base initialisation, so the view receives a fully attached
      // concept.
      if (OpenWhenLoaded)
      {
        EventAggregator.Publish(new OpenDocumentViewMessage(this));
      }
    }

    protected override void Update(IEnumerable<IChangeable> sources, System.Threading.CancellationToken cancellationToken)
    {
      base.Update(sources, cancellationToken);
      // Any upstream change that reaches this concept triggers a re-render request after the base
      // update has run.
      InvalidateView();
    }    

    #region Plot and output settings

    /// <summary>
    /// Gets or sets the title of the plot.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [DataMember]
    public string Title
    {
      get
      {
        return title;
      }
      set
      {
        SetValue(ref title, value, nameof(Title));
      }
    }

    /// <summary>
    /// Gets or sets the sub title of the plot.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [DataMember]
    public string SubTitle
    {
      get
      {
        return subTitle;
      }
      set
      {
        SetValue(ref subTitle, value, nameof(SubTitle));
      }
    }

    /// <summary>
    /// Gets or sets whether to show the legend of the plot.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [DataMember]
    public bool ShowLegend
    {
      get
      {
        return showLegend;
      }
      set
      {
        SetValue(ref showLegend, value, nameof(ShowLegend));
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the plot will be opened in Plot View, when the file is loaded.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [DataMember]
    public bool OpenWhenLoaded
    {
      get
      {
        return openWhenLoaded;
      }
      set
      {
        SetValue(ref openWhenLoaded, value, nameof(OpenWhenLoaded));
      }
    }

    /// <summary>
    /// Gets or sets the type of the X axis.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [DataMember]
    public AxisType XAxisType
    {
      get
      {
        return xAxisType;
      }
      set
      {
        SetValue(ref xAxisType, value, nameof(XAxisType));
      }
    }

    /// <summary>
    /// Gets or sets the title of the X axis.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [DataMember]
    public string XAxisTitle
    {
      get
      {
        return xAxisTitle;
      }
      set
      {
        SetValue(ref xAxisTitle, value, nameof(XAxisTitle));
      }
    }

    /// <summary>
    /// Gets or sets the X axis minimum value.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [Optional]
    [LessThanValueOf("XAxisMaximum")]
    [DataMember]
    public double? XAxisMinimum
    {
      get
      {
        return xAxisMinimum;
      }
      set
      {
        SetValue(ref xAxisMinimum, value, nameof(XAxisMinimum));
      }
    }

    /// <summary>
    /// Gets or sets the X axis maximum value.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [Optional]
    [GreaterThanValueOf("XAxisMinimum")]
    [DataMember]
    public double? XAxisMaximum
    {
      get
      {
        return xAxisMaximum;
      }
      set
      {
        SetValue(ref xAxisMaximum, value, nameof(XAxisMaximum));
      }
    }

    /// <summary>
    /// Gets or sets the X axis interval.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [Optional]
    [GreaterThan(0.0)]
    [DataMember]
    public double? XAxisInterval
    {
      get
      {
        return xAxisInterval;
      }
      set
      {
        SetValue(ref xAxisInterval, value, nameof(XAxisInterval));
      }
    }

    /// <summary>
    /// Gets or sets the type of the Y axis.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [DataMember]    
    public AxisType YAxisType
    {
      get
      {
        return yAxisType;
      }
      set
      {
        SetValue(ref yAxisType, value, nameof(YAxisType));
      }
    }

    /// <summary>
    /// Gets or sets the title of the Y axis.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [DataMember]
    public string YAxisTitle
    {
      get
      {
        return yAxisTitle;
      }
      set
      {
        SetValue(ref yAxisTitle, value, nameof(YAxisTitle));
      }
    }

    /// <summary>
    /// Gets or sets the Y axis minimum value.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [Optional]
    [LessThanValueOf("YAxisMaximum")]
    [DataMember]    
    public double? YAxisMinimum
    {
      get
      {
        return yAxisMinimum;
      }
      set
      {
        SetValue(ref yAxisMinimum, value, nameof(YAxisMinimum));
      }
    }

    /// <summary>
    /// Gets or sets the Y axis maximum value.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [Optional]
    [GreaterThanValueOf("YAxisMinimum")]
    [DataMember]
    public double? YAxisMaximum
    {
      get
      {
        return yAxisMaximum;
      }
      set
      {
        SetValue(ref yAxisMaximum, value, nameof(YAxisMaximum));
      }
    }

    /// <summary>
    /// Gets or sets the Y axis interval.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [Optional]
    [GreaterThan(0.0)]
    [DataMember]
    public double? YAxisInterval
    {
      get
      {
        return yAxisInterval;
      }
      set
      {
        SetValue(ref yAxisInterval, value, nameof(YAxisInterval));
      }
    }

    /// <summary>
    /// Gets or sets the Y axis labels decimal place.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]    
    [DataMember]
    [GreaterThanOrEqualTo(0.0)]
    public int YAxisDecimalPlace
    {
      get { return yAxisDecimalPlace; }
      // The Refresh flag marks the change for a wider refresh, because the label format string is
      // derived from this value and YAxisNumericalFormat.
      set { SetValue(ref yAxisDecimalPlace, value, nameof(YAxisDecimalPlace), PropertyChangedFlags.Refresh); }
    }

    /// <summary>
    /// Gets or sets the Y axis labels numerical format.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]    
    [DataMember]    
    public NumericalFormat YAxisNumericalFormat
    {
      get { return yAxisNumericalFormat; }
      set { SetValue(ref yAxisNumericalFormat, value, nameof(YAxisNumericalFormat), PropertyChangedFlags.Refresh); }
    }

    /// <summary>
    /// Gets or sets the value whether the plot will be saved as SVG file.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [DataMember]
    public bool OutputSvg
    {
      get
      {
        return outputSvg;
      }
      set
      {
        SetValue(ref outputSvg, value, nameof(OutputSvg));
      }
    }

    /// <summary>
    /// Gets or sets a value whether the plot will be saved as PDF file.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [DataMember]
    public bool OutputPdf
    {
      get
      {
        return outputPdf;
      }
      set
      {
        SetValue(ref outputPdf, value, nameof(OutputPdf));
      }
    }

    /// <summary>
    /// Gets or sets a value whether the plot will be saved as PNG file.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [DataMember]    
    public bool OutputPng
    {
      get
      {
        return outputPng;
      }
      set
      {
        SetValue(ref outputPng, value, nameof(OutputPng));
      }
    }

    /// <summary>
    /// Gets or sets the output width of the plot.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [FormatString("0.##")]    
    [DataMember]
    public Length OutputWidth
    {
      get
      {
        return outputWidth;
      }
      set
      {
        SetValue(ref outputWidth, value, nameof(OutputWidth));
      }
    }

    /// <summary>
    /// Gets or sets the output height of the plot.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [FormatString("0.##")]
    [DataMember]
    public Length OutputHeight
    {
      get
      {
        return outputHeight;
      }
      set
      {
        SetValue(ref outputHeight, value, nameof(OutputHeight));
      }
    }

    /// <summary>
    /// Gets or sets the output resolution.
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [EnableBy("OutputPng")]
    [DataMember]
    public TypographicResolution OutputResolution
    {
      get
      {
        return outputResolution;
      }
      set
      {
        SetValue(ref outputResolution, value, nameof(OutputResolution));
      }
    }    

    /// <summary>
    /// Gets or sets the key of the X data field unit used for plotting
    /// </summary>
    [Scriptable(persistWhenNull: true, isNullRestoringState: true)]
    [DataMember]
    [ItemsSourceProperty("UnitsX")]
    [DependsOn("DataFieldX")]
    public string UnitX
    {
      get
      {
        return unitX;
      }
      set
      {
        // Chosen from UnitsX; OnDataFieldXChanged replaces it with a display unit when the X
        // field's type changes.
        SetValue(ref unitX, value, nameof(UnitX));
      }
    }

    /// <summary>
    /// Gets or sets whether fields such as <see cref="DataFieldX"/> or <see cref="ItemsSource"/> should be updated if <see cref="Source"/> changes.
    /// </summary>
    [Browsable(false)]
    [DataMember]
    [XmlIgnore]
    [NotDocumented]
    public bool AutoUpdateFieldsOnSourceChanged
    {
      get
      {
        return autoUpdateFieldsOnSourceChanged;
      }
      set
      {
        SetValue(ref autoUpdateFieldsOnSourceChanged, value, nameof(AutoUpdateFieldsOnSourceChanged));
      }
    }
    #endregion

    #region Internal helper methods

    /// <summary>
    /// Builds a composite format for String.Format: 2 places in Decimal gives "{0:F2}", 3 places in
    /// Scientific gives "{0:E3}", and a negative count is clamped to 0.
    /// </summary>
    private static string CreateFormatString(int decimalPlace, NumericalFormat format)
    {
      const string prefix = "{0:";
      const string suffix = "}";
      var mid = format == NumericalFormat.Scientific ? "E" : "F";
      return prefix + mid + (decimalPlace >= 0 ? decimalPlace : 0) + suffix;
    }

    private ReadOnlyCollection<string> GetAxisUnit(Func<LineSeries, string> selector)
    {
      // Every LineSeries child counts here, including hidden ones, so the axis layout does not
      // change when series are toggled.
      var series = this.Children.Where(c => c is LineSeries).Cast<LineSeries>().ToArray();
      return series.Select(selector).Where(c => !String.IsNullOrWhiteSpace(c)).Distinct().ToReadOnlyCollection();
    }

    private bool CanSave()
    {
      return true;
    }    
    
    /// <summary>
    /// Generation needs at least one Y field, an X field and an X unit, because each new series
    /// copies UnitX.
    /// </summary>
    private bool CanGenerateLineSeries()
    {
      return DataFieldsY != null && DataFieldsY.Any() &&
             !String.IsNullOrWhiteSpace(DataFieldX) && !String.IsNullOrWhiteSpace(UnitX);
    }

    private string GetOutputFilePath(string extension)
    {
      // A null OutputPath falls back to this concept's physical path; OutputPath is stored relative
      // to the workspace's physical path. The file is named after the concept plus the extension.
      var rootPath = OutputPath == null ? GetPhysicalPath() : (FileNameBasePath == null ? OutputPath : Path.Combine(FileNameBasePath, OutputPath));
      // The concept's Name is used as the file name as it stands, so plots sharing an output
      // folder need different names.
      var outputFilePath = Path.Combine(rootPath, this.Name);
      return outputFilePath + extension;
    }

    private void InvalidateView()
    {
      // The aggregator can be absent before services are attached; render requests are then
      // silently skipped.
      if (this.EventAggregator != null)
      {
        this.EventAggregator.Publish(new PlotRenderRequestMessage(this));
      }
    }

    /// <summary>
    /// Y labels default to fixed-point with two decimals, matching CreateFormatString's "{0:F2}".
    /// </summary>
    private void InitializeYAxisFormat()
    {
      yAxisDecimalPlace = 2;
      yAxisNumericalFormat = NumericalFormat.Decimal;
    }

    private DataSource GetActualDataSource()
    {
      var itemsSource = GetItemsSource();
      if (itemsSource == null)
        return null;
      // The items source is returned as it is unless it has groups, a sub-source is selected and
      // HasSubItems holds.
      if (!HasSubItems || SubItemsSource == null || itemsSource.GroupItems == null)
        return itemsSource;
      // Returns null when no group matches the chosen sub-source name, for example after the
      // source changed.
      return itemsSource.GroupItems.FirstOrDefault(g => g.Name == SubItemsSource);
    }

    private DataSource GetItemsSource()
    {
      if (!Source.HasValue)
        return null;
      // Null when there is no source, the provider returns no list, or no source carries the
      // ItemsSource name.
      var dataSources = Source.Value.GetPlottableDataSources();
      if (dataSources == null)
        return null;
      return dataSources.FirstOrDefault(ds => ds.Name == ItemsSource);
    }

    private IEnumerable<string> GetUnits(string property)
    {
      // Units are only offered for quantity-typed fields and need a workspace to look them up;
      // otherwise the result is null rather than empty.
      var type = GetFieldType(property);
      if (type == null)
        return null;
      var workspace = GetWorkspace();
      if (typeof(IQuantity).IsAssignableFrom(type) && workspace != null)
        return workspace.GetUnits(type);
      return null;
    }

    private Type GetFieldType(string property)
    {
      if (property == null)
        return null;
      // GetActualDataSource can return null, for example when no items source or matching
      // sub-source exists; GetItemsType then gives null.
      var dataSource = GetActualDataSource();
      var itemsType = dataSource.GetItemsType();
      if (itemsType == null)
        return null;
      // Type-level descriptors are the default; if the items expose custom descriptors, the first
      // item's properties replace them, so dynamic fields can be resolved by name.
      var properties = TypeDescriptor.GetProperties(itemsType);
      if (dataSource != null && dataSource.Items != null && typeof(ICustomTypeDescriptor).IsAssignableFrom(itemsType) &&
          dataSource.Items.Cast<ICustomTypeDescriptor>().Any())
      {
        properties = dataSource.Items.Cast<ICustomTypeDescriptor>().First().GetProperties();
      }
      // Unknown names return null, which callers treat as "no type" and so "no units".
      var typeProperty = properties[property];
      if (typeProperty == null)
        return null;
      var type = typeProperty.PropertyType;
      // Nullable types are unwrapped, so a double? field reports double and a nullable quantity
      // reports its quantity type.
      return Nullable.GetUnderlyingType(type) ?? type;
    }

    private void OnSourceChanged(Reference<IPlottableDataSourceProvider> oldValue,
        Reference<IPlottableDataSourceProvider> value)
    {
      if (!AutoUpdateFieldsOnSourceChanged)
        return;
      // When the new source offers exactly one items source it is selected automatically; with
      // none or several the user must choose.
      var itemSources = ItemsSources;
      if (itemSources.Count == 1)
      {
        this.ItemsSource = itemSources[0].Name;
      }
      if (FromConceptTemplate)
      {
        // Only template-created direct series that still have no source receive the new one;
        // series the user already set keep their value.
        foreach (var series in this.GetDescendants<LineSeries>(false).Where(l => l.FromConceptTemplate && !l.Source.HasValue))
        {
          series.Source = value;
        }
      }
    }

    private void OnItemsSourceChanged(string oldValue, string value)
    {
      // Ignored until services are initialised, so loading or deserialising does not rewrite the
      // child series.
      if (!AreServicesInitialized() || !AutoUpdateFieldsOnSourceChanged)
        return;

      if (FromConceptTemplate)
      {
        // Fills in only template series whose items source is blank; series that already have a
        // value keep it.
        foreach (var series in this.GetDescendants<LineSeries>(false).Where(
            l => l.FromConceptTemplate && String.IsNullOrWhiteSpace(l.ItemsSource)))
        {
          series.ItemsSource = value;
        }
      }
    }

    private void OnSubItemsSourceChanged(string oldValue, string value)
    {
      if (!AreServicesInitialized() || !AutoUpdateFieldsOnSourceChanged)
        return;
      if (FromConceptTemplate)
      {
        // Same rule as for items sources: only blank sub-sources of template series are filled.
        foreach (var series in this.GetDescendants<LineSeries>(false).Where(
            l => l.FromConceptTemplate && String.IsNullOrWhiteSpace(l.SubItemsSource)))
        {
          series.SubItemsSource = value;
        }
      }
    }

    private void OnDataFieldXChanged(string oldValue, string value)
    {
      if (!AreServicesInitialized())
        return;
      // Both types come from the current data source, so the old field's type is looked up in the
      // present source, not the one it came from.
      var oldType = GetFieldType(oldValue);
      var valueType = GetFieldType(value);
      // The unit resets only when the field type changes: switching between two length fields
      // keeps UnitX, while switching to a force field sets the force display unit.
      if (oldType != valueType)
      {
        UnitX = GetDisplayUnit(value);
      }
    }

    private string GetDisplayUnit(string property)
    {
      // Returns null when the field's type cannot be found or the concept has no workspace.
      var type = GetFieldType(property);
      if (type == null || GetWorkspace() == null)
        return null;
      return GetWorkspace().GetDisplayUnit(type);
    }
    #endregion
  }
}
