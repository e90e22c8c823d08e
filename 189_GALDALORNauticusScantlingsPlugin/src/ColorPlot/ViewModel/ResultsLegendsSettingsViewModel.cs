/*
 * Edits the colour-plot legend options: percent steps with colours, the corner the legend sits in,
 * an optional frame, the background colour, and whether entries are limited by a number or by plot
 * height. The constructor loads everything from the application settings. Save writes back only
 * the values that differ and then copies the stored settings into DisplayOptions. The step list is
 * shared with LegendPercentViewModel, which is recomputed when the list changes or when any
 * LegendStep anywhere changes its value or brush. ResetToDefault works in memory only, so nothing
 * is persisted until Save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.ViewModel
{
   public class ResultsLegendsSettingsViewModel : Observable, IOptionsEntryViewModel
   {
      #region Constructors
      /// <summary>
      /// Reads every option from Properties.Settings.Default. The alignment fields are set directly
      /// rather than through the corner properties, so no corner notifications fire here.
      /// </summary>
      public ResultsLegendsSettingsViewModel(IPreferencesService preferencesService)
      {
         _preferencesService = preferencesService;

         Name = "Colour coding";

         string locationString = Properties.Settings.Default.LegendLocation;
         // The location is decoded by substring: text without "Bottom" means top and text without
         // "Right" means left. So "Bottom Right" gives bottom-right, and an empty string gives
         // top-left.
         _alignTop = !locationString.Contains("Bottom");
         _alignLeft = !locationString.Contains("Right");

         // Save stores 0 in height mode, so any stored count below 5 selects height mode with 15
         // entries. For example, a stored 8 selects number mode with 8 entries.
         if (Properties.Settings.Default.LegendNumberOFEntries >= MinNumberOfLegendEntries)
         {
            NumberOfLegendEntries = Properties.Settings.Default.LegendNumberOFEntries;
            LimitByNumber = true;
         }
         else
         {
            NumberOfLegendEntries = DefaultNumberOfLegendEntries;
            LimitByHeight = true;
         }

         // The collection must exist before ParseStepString fills it, and LegendPercentVM is then
         // built around this same instance.
         LegendStepsList = new ObservableCollection<LegendStep>();
         string s = Properties.Settings.Default.LegendPercentSteps;
         ParseStepString(s);

         LegendPercentVM = new LegendPercentViewModel { StepList = LegendStepsList };

         // Handlers are attached only after the initial fill, so loading does not call Update.
         // From here on, each Clear and Add in ParseStepString triggers one Update.
         LegendStepsList.CollectionChanged += LegendStepsList_CollectionChanged;
         // LegendStep.Changed is static, so this handler runs for changes to any LegendStep
         // instance, not only those in LegendStepsList.
         LegendStep.Changed += LegendStep_LegendStepChanged;
         // _addFrame starts false, so a stored false is a no-op and FrameThickness stays 0. A
         // stored true also sets FrameThickness to 1.
         AddFrame = Properties.Settings.Default.LegendFrame;
         // An empty setting keeps the transparent default brush. A non-empty one must be text
         // ColorConverter can parse, such as the Brush.ToString form that Save writes.
         if (!string.IsNullOrEmpty(Properties.Settings.Default.LegendBackgroundColour))
         {
            BrushBackground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Properties.Settings.Default.LegendBackgroundColour));
         }
      }

      /// <summary>
      /// Replaces the contents in place instead of swapping the collection, so LegendPercentVM and
      /// the CollectionChanged subscription keep working. For example, the six-step default string
      /// yields one Reset and six Add notifications.
      /// </summary>
      private void ParseStepString(string percentSteps)
      {
         LegendStepsList.Clear();
         IEnumerable<LegendStep> legendSteps = LegendPercentViewModel.ParseStepString(percentSteps);
         foreach (LegendStep step in legendSteps)
         {
            LegendStepsList.Add(step);
         }
      }

      #endregion Constructors

      #region Event Handling

      /// <summary>
      /// Recomputes the percent legend after a step's Value or BrushAbove changes. LegendStep's
      /// setters skip unchanged values, so no-op assignments never reach here.
      /// </summary>
      private void LegendStep_LegendStepChanged([NotNull] object sender, [NotNull] EventArgs e)
      {
         LegendPercentVM.Update();
      }

      private void LegendStepsList_CollectionChanged(object sender, [NotNull] NotifyCollectionChangedEventArgs e)
      {
         LegendPercentVM.Update();
      }

      #endregion Event Handling

      #region Properties

      public ObservableCollection<LegendStep> LegendStepsList { get; private set; }

      /// <summary> 
      /// Gets or sets a value indicating whether the legends are located in the upper right corner.
      /// </summary> 
      public bool UpperRight
      {
         get
         {
            return _alignTop && !_alignLeft;
         }

         set
         {
            // Only true has an effect: it sets top and clears left, which also makes the other
            // three corner getters false. Assigning false leaves the flags untouched and only
            // raises the notification.
            if (value)
            {
               _alignTop = value;
               _alignLeft = !value;
            }
            RaisePropertyChanged();
         }
      }

      /// <summary> 
      /// Gets or sets a value indicating whether the legends are located in the upper left corner.
      /// </summary> 
      public bool UpperLeft
      {
         get
         {
            return _alignTop && _alignLeft;
         }

         set
         {
            // As with UpperRight, only true writes the flags, here setting both top and left.
            if (value)
            {
               _alignTop = value;
               _alignLeft = value;
            }

            RaisePropertyChanged();
         }
      }

      /// <summary> 
      /// Gets or sets a value indicating whether the legends are located in the lower right corner.
      /// </summary> 
      public bool LowerRight
      {
         get
         {
            return !_alignTop && !_alignLeft;
         }

         set
         {
            // True clears both flags to give bottom-right; false changes nothing but the
            // notification.
            if (value)
            {
               _alignTop = !value;
               _alignLeft = !value;
            }

            RaisePropertyChanged();
         }
      }

      /// <summary> 
      /// Gets or sets a value indicating whether the legends are located in the lower left corner.
      /// </summary> 
      public bool LowerLeft
      {
         get
         {
            return !_alignTop && _alignLeft;
         }

         set
         {
            // True clears top and sets left to give bottom-left; false changes nothing but the
            // notification.
            if (value)
            {
               _alignTop = !value;
               _alignLeft = value;
            }

            RaisePropertyChanged();
         }
      }

      public LegendPercentViewModel LegendPercentVM { get; private set; }

      /// <summary> 
      /// Gets or sets the background brush of the legends.
      /// </summary> 
      public Brush BrushBackground
      {
         get
         {
            return _brushBackground;
         }

         set
         {
            // Brushes are compared by reference, so a new brush of the same colour still counts as
            // a change.
            if (_brushBackground == value)
            {
               return;
            }
            _brushBackground = value;
            RaisePropertyChanged();
         }
      }

      /// <summary> 
      /// Gets or sets a value indicating whether frames around the legends should be used.
      /// </summary> 
      public bool AddFrame
      {
         get
         {
            return _addFrame;
         }

         set
         {
            if (_addFrame == value)
            {
               return;
            }

            _addFrame = value;
            // Thickness follows the flag, 1 when on and 0 when off, and its notification is raised
            // before AddFrame's own.
            FrameThickness = _addFrame ? 1.0 : 0.0;
            RaisePropertyChanged();
         }
      }

      /// <summary> 
      /// Gets or sets a value indicating the thickness of the legend frame.
      /// </summary> 
      public double FrameThickness
      {
         get
         {
            return _frameThickness;
         }

         set
         {
            // Differences under 0.00001 count as equal, so floating-point noise raises no
            // notification.
            if (Math.Abs(_frameThickness - value) < 0.00001)
            {
               return;
            }

            _frameThickness = value;
            RaisePropertyChanged();
         }
      }

      /// <summary> 
      /// Gets or sets the number of legend entries shown in the color plot.
      /// </summary> 
      public int NumberOfLegendEntries
      {
         get
         {
            return _numberOfLegendEntries;
         }

         set
         {
            if (_numberOfLegendEntries == value)
            {
               return;
            }

            // The equality check runs before clamping, so values below 5 are stored as 5. For
            // example, setting 3 while the value is 15 stores 5 and notifies.
            _numberOfLegendEntries = value < MinNumberOfLegendEntries
               ? MinNumberOfLegendEntries
               : value;
            RaisePropertyChanged();
         }
      }

      /// <summary> 
      /// Gets or sets a value indicating whether the legend should be limited by the NumberOfLegendEntries.
      /// </summary> 
      public bool LimitByNumber
      {
         get
         {
            return _limitByNumber;
         }

         set
         {
            // Both modes share the single _limitByNumber flag. Assigning false to either is
            // ignored; assigning true sets the flag and notifies both mode properties plus
            // NumberOfLegendEntries.
            if (!value)
            {
               return;
            }

            _limitByNumber = true;
            RaisePropertyChanged();
            RaisePropertyChanged("LimitByHeight");
            RaisePropertyChanged("NumberOfLegendEntries");
         }
      }

      /// <summary> 
      /// Gets or sets a value indicating whether the legend should be limited by the height of the plot.
      /// </summary> 
      public bool LimitByHeight
      {
         get
         {
            return !_limitByNumber;
         }

         set
         {
            // Mirror of LimitByNumber: true clears the flag, and false is ignored.
            if (!value)
            {
               return;
            }

            _limitByNumber = false;
            RaisePropertyChanged();
            RaisePropertyChanged("LimitByNumber");
            RaisePropertyChanged("NumberOfLegendEntries");
         }
      }

      public string Name { get; }

      /// <summary>
      /// Always collapsed, in line with CanSave returning true.
      /// </summary>
      public Visibility ValidationMessageVisibility
      {
         get
         {
            return Visibility.Collapsed;
         }
      }
      #endregion Properties

      #region Methods

      #region Public Methods

      /// <summary>
      /// Restores defaults in memory only: the six default steps, top-left corner, no frame,
      /// transparent light-gray background, and height mode with 15 entries. The corner fields are
      /// set directly, so all four corner properties are notified by hand.
      /// </summary>
      internal void ResetToDefault()
      {
         ParseStepString(DefaultStepString);
         _alignLeft = true;
         _alignTop = true;

         RaisePropertyChanged("UpperRight");
         RaisePropertyChanged("UpperLeft");
         RaisePropertyChanged("LowerRight");
         RaisePropertyChanged("LowerLeft");

         AddFrame = false;
         BrushBackground = new SolidColorBrush(DefaultBackgroundColor);
         LimitByHeight = true;
         NumberOfLegendEntries = DefaultNumberOfLegendEntries;
      }

      public void Save()
      {
         try
         {
            {
               Properties.Settings settings = Properties.Settings.Default;
               bool bSaveNeeded = false;

               // Steps are sorted by Value, and each becomes "value colour" with the colour in
               // Color's hex ARGB text. For example, steps 100 Green and 80 Red give "80
               // #FFFF0000,100 #FF008000".
               string newPercentSteps = string.Join(",",
                   from step in LegendStepsList
                   orderby step.Value
                   select step.ToString());
               if (settings.LegendPercentSteps != newPercentSteps)
               {
                  Properties.Settings.Default.LegendPercentSteps = newPercentSteps;
                  bSaveNeeded = true;
               }

               // The trailing spaces yield "Top Left", "Top Right", "Bottom Left" or "Bottom
               // Right", which the constructor decodes by the "Bottom" and "Right" substrings.
               const string bottom = "Bottom "; // Note the space at the end
               const string right = "Right";
               const string top = "Top ";
               const string left = "Left";
               string newLocation = (_alignTop ? top : bottom) +
                   (_alignLeft ? left : right);
               if (newLocation != settings.LegendLocation)
               {
                  settings.LegendLocation = newLocation;
                  bSaveNeeded = true;
               }
               if (AddFrame != settings.LegendFrame)
               {
                  settings.LegendFrame = AddFrame;
                  bSaveNeeded = true;
               }
               // For a SolidColorBrush this is its colour text, which the constructor turns back
               // into a brush through ColorConverter.
               string brushString = BrushBackground.ToString();
               if (brushString != settings.LegendBackgroundColour)
               {
                  settings.LegendBackgroundColour = brushString;
                  bSaveNeeded = true;
               }

               // Height mode is persisted as 0, which the constructor reads as below the minimum
               // of 5 and so restores height mode.
               int legendNumberOFEntries = LimitByHeight
                   ? 0
                   : NumberOfLegendEntries;
               if (legendNumberOFEntries != settings.LegendNumberOFEntries)
               {
                  settings.LegendNumberOFEntries = legendNumberOFEntries;
                  bSaveNeeded = true;
               }

               // The settings are written and DisplayOptions refreshed only when at least one
               // value differed.
               if (bSaveNeeded)
               {
                  settings.Save();
                  SynchronizeSettings2d3d();
               }
            }
         }
         catch (Exception ex)
         {
            // Any exception is logged and not rethrown, so Save never throws to its caller.
            LogService.Error("Fail to save colour coding options.", ex);
         }
      }

      /// <summary>
      /// Copies the persisted settings, not this view model's fields, into the static
      /// DisplayOptions, so unsaved edits are not reflected. It also copies FontSizeText, which
      /// this class does not edit, and being static it runs without an instance.
      /// </summary>
      public static void SynchronizeSettings2d3d()
      {
         // Set settings to DisplayOptions
         DisplayOptions.LegendLocation = Properties.Settings.Default.LegendLocation;
         DisplayOptions.LegendFrame = Properties.Settings.Default.LegendFrame;
         DisplayOptions.LegendBackgroundColour = Properties.Settings.Default.LegendBackgroundColour;
         DisplayOptions.LegendNumberOFEntries = Properties.Settings.Default.LegendNumberOFEntries;
         DisplayOptions.FontSizeText = Properties.Settings.Default.FontSizeText;
         DisplayOptions.LegendPercentSteps = Properties.Settings.Default.LegendPercentSteps;
      }

      public bool CanSave()
      {
         return true;
      }
      #endregion Public Methods

      #endregion Methods

      #region Fields

      /// <summary>
      /// Light gray's RGB with alpha 0, so the default background is fully transparent.
      /// </summary>
      private static readonly Color DefaultBackgroundColor = new Color
                                                             {
                                                                A = 0,
                                                                R = Colors.LightGray.R,
                                                                G = Colors.LightGray.G,
                                                                B = Colors.LightGray.B
                                                             };

      /// <summary>
      /// Six comma-separated "value colour" pairs in ascending order, the same shape Save writes,
      /// parsed by LegendPercentViewModel.ParseStepString.
      /// </summary>
      private const string DefaultStepString = "0 DarkRed,80 Red,90 Orange,100 Green,110 Blue,120 DeepSkyBlue";

      /// <summary>
      /// Floor for NumberOfLegendEntries and the threshold the constructor uses to tell number mode
      /// from height mode.
      /// </summary>
      private const int MinNumberOfLegendEntries = 5;

      /// <summary>
      /// Entry count used in height mode and after a reset.
      /// </summary>
      private const int DefaultNumberOfLegendEntries = 15;

      private readonly IPreferencesService _preferencesService;

      private readonly IEventAggregator _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

      /// <summary>
      /// Together with _alignTop, this flag encodes the legend corner; the four corner properties
      /// read and write only these two.
      /// </summary>
      private bool _alignLeft;

      private bool _alignTop;

      private Brush _brushBackground = new SolidColorBrush(DefaultBackgroundColor);

      private bool _addFrame;

      private double _frameThickness;

      private int _numberOfLegendEntries = DefaultNumberOfLegendEntries;

      /// <summary>
      /// Single flag behind both LimitByNumber (true) and LimitByHeight (false).
      /// </summary>
      private bool _limitByNumber;
      #endregion Fields
   }
}
