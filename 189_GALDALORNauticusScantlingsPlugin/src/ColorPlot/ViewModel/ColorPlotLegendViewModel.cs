/*
 * Chooses which colour-plot legend is shown (the percent legend or the verify-model legend) from
 * the active element colour case. It owns both child view models and refreshes their settings on
 * construction. UpdateResult2DLegend marks the one active case, publishes a hide for the range
 * slider when leaving the percent case, and sets the header, title and tooltip. Visibility
 * combines the active case with a user-toggled collapsed flag, and the view gets change notices
 * for the visibility properties. Frame and background are read from application settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Scantlings.Plugin.Properties;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.ViewModel
{
    public class ColorPlotLegendViewModel : Observable
    {
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// One flag per colour case; at most one is true after SetCurrentElementCaseVisible. Before
        /// the first update all are false, so the legend is hidden.
        /// </summary>
        private readonly Dictionary<ElementColorCase, bool> _visibility = new Dictionary<ElementColorCase, bool>
            { { ElementColorCase.VerifyModelDesign, false}, { ElementColorCase.VerifyModelBuckle, false}, { ElementColorCase.VerifyModelUltimate, false}, { ElementColorCase.PercentModel, false}, { ElementColorCase.NoResult, false}, { ElementColorCase.FilteredElements, false } };

        /// <summary>
        /// Default background is LightGray at alpha 100 out of 255, so it is partly transparent
        /// until a setting replaces it.
        /// </summary>
        private SolidColorBrush brushBackground = new SolidColorBrush(new System.Windows.Media.Color()
        {
            A = 100,
            R = Colors.LightGray.R,
            G = Colors.LightGray.G,
            B = Colors.LightGray.B
        });

        private double frameThickness = 1;

        public ColorPlotLegendViewModel()
        {
            // Order matters here: the percent steps are loaded from settings, then the verify
            // legend gets its entry count, and only then are this legend's frame and background
            // read.
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
        
            LegendPercentVM = new LegendPercentViewModel();
            LegendPercentVM.UpdateFromSettings();
            LegendVerifyModelVM = new LegendVerifyModelViewModel();
            LegendVerifyModelVM.UpdateNumberOfEntries(Settings.Default.LegendNumberOFEntries);
            UpdateFromSettings();
        }

     
        public void UpdateFromSettings()
        {
            AddFrame = Settings.Default.LegendFrame;
            if (!String.IsNullOrEmpty(Settings.Default.LegendBackgroundColour))
            {
                // The setting is parsed by WPF's ColorConverter, which accepts names or hex such
                // as "#64D3D3D3". A string it cannot parse throws here.
                BrushBackground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(Settings.Default.LegendBackgroundColour));
            }
        }

        public LegendPercentViewModel LegendPercentVM { get; private set; }

        public LegendVerifyModelViewModel LegendVerifyModelVM { get; private set; }


        /// <summary>
        /// Any case other than PercentModel publishes a hide for the range slider if the percent
        /// legend was showing. Every enum value is then written, so the selected case is the only
        /// true flag and values missing from the initial dictionary are added.
        /// </summary>
        private void SetCurrentElementCaseVisible(ElementColorCase elementColorCase)
        {
            if (_visibility[ElementColorCase.PercentModel] && elementColorCase != ElementColorCase.PercentModel)
            {
                _eventAggregator.Publish(new RangeSliderVisibleChanged() { IsShown = false }); 
            }
            foreach (ElementColorCase elCase in Enum.GetValues(typeof(ElementColorCase)))
            {
                _visibility[elCase] = (elCase == elementColorCase);
            }
        }

        public bool VisibilityPercentVM => _visibility[ElementColorCase.PercentModel];

        /// <summary>
        /// Three verify-model cases and FilteredElements all use the verify legend. NoResult
        /// selects neither legend, so the whole legend is hidden.
        /// </summary>
        public bool VisibilityVerifyModelVM => _visibility[ElementColorCase.VerifyModelDesign] ||
                                               _visibility[ElementColorCase.VerifyModelUltimate] ||
                                               _visibility[ElementColorCase.VerifyModelBuckle] ||
                                               _visibility[ElementColorCase.FilteredElements];

        /// <summary>
        /// Should this legend be visible?
        /// If the legend is showing, it can be collapsed.
        /// If it is invisible, it can't be collapsed.
        /// </summary>
        private bool _isVisible => VisibilityPercentVM || VisibilityVerifyModelVM;

        public bool IsVisible
        {
            // Visible only when a legend case is active and the user has not collapsed it.
            get { return (_isVisible && !IsCollapsed); }
        }

        private bool _isCollapsed = false;
        public bool IsCollapsed
        {
            get { return _isCollapsed; }
            set
            {
                _isCollapsed = value;
                // Collapsing changes IsVisible and ShowExpandButton, so all visibility notices are
                // raised and not just one for this property.
                RaisePropertyChangedForAllTypes();
            }
        }

        public bool ShowExpandButton
        {
            // The expand button is the counterpart of IsVisible: it shows only when a legend
            // exists but is collapsed. Both are false when no case is active.
            get { return (_isVisible && IsCollapsed); }
        }

        private RelayCommand _toggleCollapsedCommand;
        public ICommand ToggleCollapsedCommand
        {
            // Created lazily on first access, and the same instance is returned afterwards.
            get { return _toggleCollapsedCommand ?? (_toggleCollapsedCommand = new RelayCommand(p => { IsCollapsed = !IsCollapsed; })); }
        }

        private string _header;
        public string Header
        { 
            get { return _header; }
            private set
            {
                _header = value;
                RaisePropertyChanged("Header");
            }
        }

        private string _plotTitle;
        public string PlotTitle
        {
            get { return _plotTitle; }
            private set
            {
                _plotTitle = value;
                RaisePropertyChanged("PlotTitle");
            }
        }

        private string _plotTooltip;
        public string PlotTooltip
        {
            get { return _plotTooltip; }
            private set
            {
                _plotTooltip = value;
                RaisePropertyChanged("PlotTooltip");
            }
        }
        
        private void Update(ElementColorCase elementColorCase)
        {
            SetCurrentElementCaseVisible(elementColorCase);
            RaisePropertyChangedForAllTypes();
        }

        public void UpdateResult2DLegend(ElementColorCase elementColorCase, string header, string plotTitle, string description)
        {
            Update(elementColorCase);
            Header = header;
            PlotTitle = plotTitle;
            // An empty description falls back to the plot title for the tooltip. A null
            // description is not "" and is stored as null.
            PlotTooltip = description == "" ? plotTitle : description;
            // Percent highlights are cleared on every legend change, so a highlight from an
            // earlier plot does not carry over.
            LegendPercentVM.ResetIsHighlighted();
            RaisePropertyChangedForAllTypes();
        }

        public void UpdateColorMapping(ColorPlotDataChanged colorPlot)
        {
            LegendVerifyModelVM.UpdateColorMapping(colorPlot);
        }

        private void RaisePropertyChangedForAllTypes()
        {
            RaisePropertyChanged("VisibilityPercentVM");
            RaisePropertyChanged("VisibilityVerifyModelVM");
            RaisePropertyChanged("IsVisible");
            RaisePropertyChanged("ShowExpandButton");
        }

        public Brush BrushBackground
        {
            get { return brushBackground; }
            set
            {
                if (Equals(brushBackground, value))
                {
                    return;
                }
                // Only SolidColorBrush values are kept; other brush types are stored as null.
                brushBackground = value as SolidColorBrush;
                RaisePropertyChanged("BrushBackground");
            }
        }

        public bool AddFrame
        {
            // Any non-zero thickness reads as a frame, while setting the flag only ever writes 1
            // or 0.
            get { return frameThickness != 0; }
            set { FrameThickness = value ? 1 : 0; }
        }

        public double FrameThickness
        {
            get { return frameThickness; }
            set
            {
                if (frameThickness == value)
                    return;
                frameThickness = value;
                RaisePropertyChanged("FrameThickness");
            }
        }
    }
}
