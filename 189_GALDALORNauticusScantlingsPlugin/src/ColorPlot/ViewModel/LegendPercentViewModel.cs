/*
 * Builds the percent legend's colour bands from the steps in the LegendPercentSteps setting and
 * maps a result value to the colour of its band. Settings text is parsed into LegendStep values
 * and colours. Update turns them into contiguous LegendRange bands, scaled to the height the view
 * reports. Every change to the steps or to that height rebuilds the whole band list and raises
 * change notices, including for a reversed copy used for top-down display.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Obrezo.Commons.PresentationCore.Utils;
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.Properties;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using Colors = System.Windows.Media.Colors;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.ViewModel
{
    public class LegendPercentViewModel : Observable
    {
        private string _lastSettingLoaded;
        private IEnumerable<LegendStep> _stepList;
        /// <summary>
        /// These defaults are shown only until the first Update, which clears and replaces them.
        /// </summary>
        public ObservableCollection<LegendRange> LegendRangeList { get; private set; } = new ObservableCollection<LegendRange>
            {
                new LegendRange { Color = Colors.DarkRed, From = 0, To = 80},
                new LegendRange { Color = Colors.Red, From = 80 , To = 90},
                new LegendRange { Color =  Colors.Orange, From = 90, To = 100 },
                new LegendRange { Color = Colors.Green, From = 100, To = 110 },
                new LegendRange { Color = Colors.Blue, From = 110, To = 120 },
                new LegendRange { Color = Colors.SteelBlue, From = 120, To = 135, IsLast = true }
            };

        public IEnumerable<LegendStep> StepList
        {
            get { return _stepList; }
            set
            {
                _stepList = value; Update();
            }
        }

        /// <summary>
        /// The setting is parsed only when its text differs from the text last loaded. The return
        /// value is true only when the bands were rebuilt.
        /// </summary>
        internal bool UpdateFromSettings()
        {
            string currentSetting = Settings.Default.LegendPercentSteps;
            if (currentSetting != _lastSettingLoaded)
            {
                _stepList = ParseStepString(currentSetting);
                Update();
                _lastSettingLoaded = currentSetting;
                return true;
            }

            return false;
        }

        internal void Update()
        {
            LegendRangeList.Clear();
            // Example: the steps "80 Red,90 Orange,100 Green" become 0–80 DarkRed, 80–90 Red,
            // 90–100 Orange, and then the final band 100–115 Green.
            List<LegendStep> sortedList = _stepList.OrderBy(o => o.Value).ToList();

            if (sortedList.Count < 1)
            {
                // With no steps the list stays empty, and MapColour then returns Red for every
                // valid value.
                return;
            }

            MaxValue = (sortedList.Max(o => o.Value));
            // 20 units of the reported height are held back from scaling. For example, a height of
            // 220 with a maximum step of 100 gives a factor of 2 per percent.
            double heightFactor = (_uIHeight -20) / MaxValue;
            int i = 0;
            int valueFrom = sortedList[i].Value;
            Color colorOther = Colors.DarkRed;
            if (valueFrom > 0)
            {
                // Create a first part from 0 in dark red (only used if percent do not start at 0)
                valueFrom = 0;
            }
            else
            {
                // A first step at or below 0 starts the first band at that step's value in its own
                // colour, so no DarkRed band is added. For example, "0 Red,100 Green" gives 0–100
                // Red and then 100–115 Green.
                colorOther = sortedList[0].BrushAbove == null ? Colors.LightGray : sortedList[0].BrushAbove.Color;
                i++;
            }

            for (; i < sortedList.Count; i++)
            {
                LegendRangeList.Add(new LegendRange { HeightFactor = heightFactor, From = valueFrom, To = sortedList[i].Value, Color = colorOther });
                valueFrom = sortedList[i].Value;
                // Each band uses the colour of the step below it (BrushAbove). A step without a
                // brush colours the band above it LightGray.
                colorOther = sortedList[i].BrushAbove == null ? Colors.LightGray : sortedList[i].BrushAbove.Color;
            }

            // The top band always spans 15 above the highest step and is flagged IsLast.
            LegendRangeList.Add(new LegendRange { HeightFactor = heightFactor, From = valueFrom, To = valueFrom + 15, Color = colorOther, IsLast = true });

            RaisePropertyChanged("MaxValue");
            RaisePropertyChanged("LegendRangeList");
            RaisePropertyChanged("LegendRangeListBackwards");
        }

        public static List<LegendStep> ParseStepString(string percentSteps)
        {
            List<LegendStep> parsedList = new List<LegendStep>();
            // The setting is a comma-separated list of "value colour" pairs, such as "80 Red,90
            // Orange". Entries without exactly one value and one colour are skipped silently, and an unknown
            // colour is only logged.
            foreach (string singleStep in percentSteps.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                try
                {
                    // Value and colour are separated by spaces or tabs, so "80   Red" is accepted
                    // as well.
                    string[] stepValueColor = singleStep.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (stepValueColor.Length == 2) //We require both a value and a color 
                    {
                        // Invariant culture makes the setting read the same on every machine
                        // locale.
                        if (!int.TryParse(stepValueColor[0], NumberStyles.Any, CultureInfo.InvariantCulture, out int val))
                             continue; // The value didn't parse
                        var brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(stepValueColor[1].Trim()));
                        parsedList.Add(new LegendStep { Value = val, BrushAbove = brush});
                    }
                }
                catch (Exception e)
                {
                    LogService.Error($"Don't understand option for result legend step '{singleStep}'.", e, true, false);
                }
            }

            return parsedList;
        }

        /// <summary>
        /// Scans from the top band down and returns the first whose From is at or below the value.
        /// Values beyond the last band's To still get its colour, and values below the second
        /// band's From get the first band's colour. With the defaults, 95 maps to Orange and 150
        /// maps to SteelBlue.
        /// </summary>
        internal Color MapColour(double value)
        {
            if (!ColorTable.IsValid(value))
            {
                return ColorTable.NoResultColor;
            }

            if (LegendRangeList.Count == 0)
            {
                return Colors.Red;
            }

            for (int i = LegendRangeList.Count - 1; i > 0; i--)
            {
                if (value >= LegendRangeList[i].From) {return LegendRangeList[i].Color;}
            }

            return LegendRangeList[0].Color;
        }

        public int MaxValue { get; private set; }

        private double _uIHeight;

        public double UIHeight
        {
            get { return _uIHeight; }
            set
            {
                // Equal heights are skipped, so repeated size events with no change do not rebuild
                // the bands.
                if (_uIHeight == value) { return; }
                _uIHeight = value;

                Update();
            }
        }

        public ObservableCollection<LegendRange> LegendRangeListBackwards
        {
            get
            {
                // A new reversed copy is built on every read, so the highest band comes first;
                // changes made to the copy do not affect LegendRangeList.
                return new ObservableCollection<LegendRange>(LegendRangeList.Reverse());
            }
        }

        private bool _percentVisible = false;

        public bool VisibilitySteps
        {
            get
            {
                return (!_percentVisible);
            }
        }

        public bool VisibilityPercent
        {
            get
            {
                return (_percentVisible);
            }
        }

        public void ResetIsHighlighted()
        {
            foreach (var item in LegendRangeList)
            {
                item.IsHighlighted = false;
            }
        }
    }
}
