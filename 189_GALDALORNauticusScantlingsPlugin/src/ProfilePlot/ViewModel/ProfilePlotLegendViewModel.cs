/*
 * Backs the profile plot legend overlay and its floating scale slider. Visibility combines a shown
 * flag, set by the update calls, with a collapsed flag the user toggles. The legend shows either
 * positive/negative labels or three percent band labels, with frame and background taken from user
 * settings. A slider request message opens a floating dialog seeded with the last scale. Closing
 * it, by message or by unloading, copies the slider's value back into _currentScaleValue, so the
 * next dialog starts there.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.View;
using GALDALOR.Nauticus.Scantlings.Plugin.Properties;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.ViewModel
{
    public class ProfilePlotLegendViewModel : ViewModelBase
    {
        private readonly SubscriptionToken _onProfilePlotSliderVisibilityChanged;
        /// <summary>
        /// Rebuilt on every opening and kept afterwards, so the scale can be read back when the
        /// slider closes.
        /// </summary>
        private ProfilePlotSliderView _sliderView;
        private string _labelPositive = "Pos";
        private string _labelNegative = "Neg";
        private bool _isVisible;
        private bool _isCollapsed;
        private RelayCommand _toggleCollapsedCommand;
        private string _plotTitle;
        private string _plotTooltip;

        private readonly IDockDialogService _dockDialogService;
        private const string SliderTitle = "Adjust Plot Scale";
        /// <summary>
        /// Scale carried between slider sessions; it starts at 1.0 and changes only when a slider
        /// closes.
        /// </summary>
        private double _currentScaleValue;

        /// <summary>
        /// Visible and not collapsed shows the legend; visible and collapsed shows only the expand
        /// button; not visible shows neither.
        /// </summary>
        public bool IsVisibile => _isVisible && !_isCollapsed;

        /// <summary>
        /// Both derived flags IsVisibile and ShowExpandButton depend on _isVisible, so each change
        /// raises both.
        /// </summary>
        public void SetVisibility(bool isVisible)
        {
            _isVisible = isVisible;
            RaisePropertyChangedVisibility();
        }

        public bool IsCollapsed
        {
            get => _isCollapsed;
            set
            {
                _isCollapsed = value;
                RaisePropertyChangedVisibility();
            }
        }

        public bool ShowExpandButton => _isVisible && _isCollapsed;

        public ICommand ToggleCollapsedCommand => _toggleCollapsedCommand ?? (_toggleCollapsedCommand =
                    new RelayCommand(p =>
                    {
                        IsCollapsed = !IsCollapsed;
                    })
                );

        private void RaisePropertyChangedVisibility()
        {
            RaisePropertyChanged(nameof(IsVisibile));
            RaisePropertyChanged(nameof(ShowExpandButton));
        }

        public string PlotTitle
        {
            get => _plotTitle;
            set
            {
                _plotTitle = value;
                RaisePropertyChanged(nameof(PlotTitle));
            }
        }

        public string PlotTooltip
        {
            get => _plotTooltip;
            set
            {
                _plotTooltip = value;
                RaisePropertyChanged(nameof(PlotTooltip));
            }
        }

        /// <summary>
        /// Subscribes to slider requests only when an event aggregator resolves. Starts hidden with
        /// scale 1.0, then applies the stored frame and background settings.
        /// </summary>
        public ProfilePlotLegendViewModel()
        {
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            if (eventAggregator != null)
            {
                _onProfilePlotSliderVisibilityChanged = eventAggregator.Subscribe<ProfilePlotSliderVisibilityChanged>(OnProfilePlotSliderVisibilityChanged);
            }

            if (_dockDialogService == null)
            {
                _dockDialogService = ServiceContainer.Current.Resolve<IDockDialogService>();
            }

            SetVisibility(false);
            _currentScaleValue = 1.0;
            UpdateFromSettings();
            RaisePropertyChangedVisibility();
        }

        /// <summary>
        /// Can be called again after settings change. The background is replaced only for a
        /// non-empty colour string, otherwise the translucent default stays; ColorConverter throws
        /// on a string it cannot parse.
        /// </summary>
        public void UpdateFromSettings()
        {
            AddFrame = Settings.Default.LegendFrame;
            if (!string.IsNullOrEmpty(Settings.Default.LegendBackgroundColour))
            {
                BrushBackground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Settings.Default.LegendBackgroundColour));
            } 
        }

        private void OnProfilePlotSliderVisibilityChanged(ProfilePlotSliderVisibilityChanged obj)
        {
            // A null message throws; otherwise the requested visibility drives
            // IsProfilePlotSliderOpen.
            if(obj == null)
                throw new ArgumentNullException();
            IsProfilePlotSliderOpen = obj.Visibility;
        }

        private bool _isProfilePlotSliderOpen;

        /// <summary>
        /// Setting the same value does nothing. Opening builds a new slider view, seeds its view
        /// model with the last scale, hooks Unloaded and shows the view floating under SliderTitle.
        /// Closing first copies the slider scale back, then closes the dialog by that same title
        /// and unhooks the handler.
        /// </summary>
        public bool IsProfilePlotSliderOpen
        {
            get => _isProfilePlotSliderOpen;
            set
            {
                if(value == _isProfilePlotSliderOpen)
                    return;
                _isProfilePlotSliderOpen = value;
                if (value)
                {
                    _sliderView = new ProfilePlotSliderView();
                    if (_sliderView.LegendSlider.DataContext is ProfilePlotSliderViewModel viewModel)
                    {
                        // Seeding goes through the SliderValue setter, so it also publishes a
                        // scale change unless the value already matches.
                        viewModel.SliderValue = _currentScaleValue;
                    }
                    _sliderView.Visibility = Visibility.Visible;
                    _sliderView.Unloaded += dialog_Unloaded;
                    _dockDialogService.ShowFloating(_sliderView, SliderTitle, true, false);
                }
                else
                {
                    if (_sliderView != null)
                    {
                        UpdateCurrentScaleValue();
                    }
                    _dockDialogService.Close(SliderTitle);
                    if (_sliderView != null)
                    {
                        _sliderView.Unloaded -= dialog_Unloaded;
                    }
                }
            }
        }

        private void UpdateCurrentScaleValue()
        {
            if (_sliderView.LegendSlider.DataContext is ProfilePlotSliderViewModel viewModel)
            {
                _currentScaleValue = viewModel.SliderValue;
            }
        }

        /// <summary>
        /// Runs when the slider view unloads. It saves the scale and clears the backing field
        /// directly, skipping the setter, so no Close call and no notification follow, yet the next
        /// open request is no longer ignored as a repeat.
        /// </summary>
        private void dialog_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_sliderView != null)
            {
                UpdateCurrentScaleValue();
            }
            _isProfilePlotSliderOpen = false;
        }

        private bool _percentValues;

        /// <summary>
        /// StandardValues is the negation of this flag, so its notification is raised here too.
        /// </summary>
        public bool PercentValues
        {
            get => _percentValues;
            set
            {
                _percentValues = value;
                RaisePropertyChanged(nameof(PercentValues));
                RaisePropertyChanged(() => StandardValues);
            }
        }

        public bool StandardValues => !_percentValues;
        
        /// <summary>
        /// Switches to positive/negative mode and sets visibility. Labels change only when the
        /// legend ends up visible, so a call that hides it keeps the previous labels.
        /// </summary>
        public void UpdateProfilePlotLegend(bool isVisible, string labelPositive, string labelNegative)
        {
            PercentValues = false;
            RaisePropertyChanged(nameof(PercentValues));
            RaisePropertyChanged(nameof(StandardValues));
            SetVisibility(isVisible);
            if(!_isVisible)
                return;
            LabelPositive = labelPositive;
            LabelNegative = labelNegative;
            RaisePropertyChanged(nameof(LabelPositive));
            RaisePropertyChanged(nameof(LabelNegative));
        }

        public string LabelPositive
        {
            get => _labelPositive;
            set
            {
                _labelPositive = value;
                RaisePropertyChanged(nameof(LabelPositive));
            }
        }

        public string LabelNegative
        {
            get => _labelNegative;
            set
            {
                _labelNegative = value;
                RaisePropertyChanged(nameof(LabelNegative));
            }
        }



        /// <summary>
        /// Default background is light gray with alpha 100 of 255, so it is partly transparent;
        /// UpdateFromSettings may replace it.
        /// </summary>
        private Brush _brushBackground = new SolidColorBrush(new Color
        {
            A = 100,
            R = Colors.LightGray.R,
            G = Colors.LightGray.G,
            B = Colors.LightGray.B
        });

        public Brush BrushBackground
        {
            get => _brushBackground;
            set
            {
                if (Equals(_brushBackground, value))
                    return;
                _brushBackground = value;
                RaisePropertyChanged(nameof(BrushBackground));
            }
        }
        
        /// <summary>
        /// Derived from FrameThickness: any non-zero thickness reads as true, and setting it writes
        /// 1.0 or 0.0. No separate AddFrame notification is raised.
        /// </summary>
        public bool AddFrame
        {
            get => !(_frameThickness == 0);
            set => FrameThickness = value ? 1.0 : 0.0;
        }

        private double _frameThickness = 1;
        public double FrameThickness
        {
            get => _frameThickness;
            set
            {
                if (_frameThickness == value)
                    return;
                _frameThickness = value;
                RaisePropertyChanged(nameof(FrameThickness));
            }
        }
        
        /// <summary>
        /// Defaults used before the first percent update; Label100 starts empty.
        /// </summary>
        private string _label100 = "";
        private string _label95 = "(<95%)";
        private string _label85 = "(<85%)";
        
        /// <summary>
        /// Switches to percent mode; as in the standard update, labels change only when visible.
        /// The two lower bands get a fixed suffix, so label95 "Grade A" becomes "Grade A
        /// (&lt;95%)", while label100 is used as given.
        /// </summary>
        public void UpdateProfilePlotLegendPercent(bool isVisible, string label100, string label95, string label85)
        {
            PercentValues = true;
            RaisePropertyChanged(nameof(PercentValues));
            RaisePropertyChanged(nameof(StandardValues));
            SetVisibility(isVisible);
            if (!_isVisible)
                return;
            Label100 = label100;
            Label95 = label95 + " (<95%)";
            Label85 = label85 + " (<85%)";
            RaisePropertyChanged(nameof(Label100));
            RaisePropertyChanged(nameof(Label95));
            RaisePropertyChanged(nameof(Label85));
        }

        public string Label100
        {
            get => _label100;
            set
            {
                _label100 = value;
                RaisePropertyChanged(nameof(Label100));
            }
        }

        public string Label95
        {
            get => _label95;
            set
            {
                _label95 = value;
                RaisePropertyChanged(nameof(Label95));
            }
        }

        public string Label85
        {
            get => _label85;
            set
            {
                _label85 = value;
                RaisePropertyChanged(nameof(Label85));
            }
        }
    }
}
