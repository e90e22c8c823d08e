/*
 * A view model that drives the horizontal and vertical rulers of a profile picture. SetAxisSource
 * builds one cached unit adapter per axis from the view size and start offsets, plus one
 * tick-generator list (ruler ticks and labels) shared by both axes. It then creates an axis
 * generator and a change watcher per axis. A null source clears the adapters, generators and
 * source. Resize pushes a new size into the adapters and Refresh regenerates both axes, so both
 * need SetAxisSource with a non-null source first.
 */
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;
using GALDALOR.Nauticus.ShipData.Plugin.Annotations;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture
{
    public class ProfileControlViewModel : ViewModelBase
    {
        private IAxisGeneratorSource _axisGeneratorSource;
        /// <summary>
        /// The width of the digit "1" in 8-point Arial, truncated to whole units. It is measured
        /// once and used as the per-character estimate for label space.
        /// </summary>
        private int _digitWidth;
        private CachedProfilePictureUnitAdapter _xAxisAdapter;
        private CachedProfilePictureUnitAdapter _yAxisAdapter;
        
        /// <summary>
        /// The watchers are stored only so they stay referenced for as long as the view model.
        /// Nothing in this class reads them.
        /// </summary>
        [UsedImplicitly] private AxisChangeWatcher _xAxisChangeWatcher;
        private AxisGenerator _xAxisGenerator;
        [UsedImplicitly] private AxisChangeWatcher _yAxisChangeWatcher;
        private AxisGenerator _yAxisGenerator;

        public ProfileControlViewModel()
        {
            GetCharacterWidth();
        }

        public CachedProfilePictureUnitAdapter XAxisAdapter
        {
            get { return _xAxisAdapter; }
            set
            {
                _xAxisAdapter = value;
                RaisePropertyChanged("XAxisAdapter");
            }
        }

        public CachedProfilePictureUnitAdapter YAxisAdapter
        {
            get { return _yAxisAdapter; }
            set
            {
                _yAxisAdapter = value;
                RaisePropertyChanged("YAxisAdapter");
            }
        }

        public IAxisGeneratorSource AxisGeneratorSource
        {
            get { return _axisGeneratorSource; }
            set
            {
                _axisGeneratorSource = value;
                RaisePropertyChanged("AxisGeneratorSource");
            }
        }

        public AxisGenerator YAxisGenerator
        {
            get { return _yAxisGenerator; }
            set
            {
                _yAxisGenerator = value;
                RaisePropertyChanged("YAxisGenerator");
            }
        }

        public AxisGenerator XAxisGenerator
        {
            get { return _xAxisGenerator; }
            set
            {
                _xAxisGenerator = value;
                RaisePropertyChanged("XAxisGenerator");
            }
        }

        private void GetCharacterWidth()
        {
            var ft = new FormattedText("1", System.Globalization.CultureInfo.CurrentUICulture,
                                       FlowDirection.LeftToRight,
                                       new Typeface(new FontFamily("Arial"), FontStyles.Normal,
                                                    FontWeights.Normal, FontStretches.Normal), 8.0, Brushes.Black);

            // The cast truncates, so a measured width of 4.9 becomes 4. This rounds label space
            // down slightly.
            _digitWidth = (int) ft.Width;
        }

        /// <summary>
        /// The vertical adapter takes the height as its ProfileWidth, because that is the length
        /// along which the Y axis is laid out.
        /// </summary>
        public void Resize(double width, double height)
        {
            XAxisAdapter.ProfileWidth = (int) width;
            YAxisAdapter.ProfileWidth = (int) height;
            Refresh();
        }

        public void SetAxisSource(AxisViewParameters axisViewParameters, IAxisGeneratorSource axisGeneratorSource)
        {
            if (axisGeneratorSource == null)
            {
                ClearDataSource();

                return;
            }

            // Both adapters wrap the same source. They differ only in orientation, length in
            // pixels, and the pixel offset the axis starts at.
            XAxisAdapter = new CachedProfilePictureUnitAdapter(axisGeneratorSource)
                {
                    ProfileWidth = (int) axisViewParameters.Width,
                    AxisType = AxisType.Horizontal,
                    AxisStart = axisViewParameters.XAxisStart
                };
            YAxisAdapter = new CachedProfilePictureUnitAdapter(axisGeneratorSource)
                {
                    ProfileWidth = (int) axisViewParameters.Height,
                    AxisType = AxisType.Vertical,
                    AxisStart = axisViewParameters.YAxisStart
                };

            // The same generator instances serve both axes, so they must not keep per-axis state
            // between calls.
            var generators = new List<ITickMarksGenerator>
                {
                    new RulerTickMarksGenerator(),
                    new AxisLabelGenerator(element =>
                        {
                            // A null label counts as empty, so a horizontal one still reserves a
                            // single digit width.
                            var label = element.Label ?? string.Empty;

                            if (element.AxisType != AxisType.Horizontal)
                            {
                                return _digitWidth + 5;
                            }

                            return (label.Count() + 1)*_digitWidth;
                        })
                };

            XAxisGenerator = new AxisGenerator(XAxisAdapter, axisGeneratorSource, generators);
            _xAxisChangeWatcher = new AxisChangeWatcher(XAxisGenerator, axisGeneratorSource);

            YAxisGenerator = new AxisGenerator(YAxisAdapter, axisGeneratorSource, generators);

            _yAxisChangeWatcher = new AxisChangeWatcher(YAxisGenerator, axisGeneratorSource);

            // The source is assigned last, after adapters and generators exist, so anything
            // reacting to its change finds them already in place.
            AxisGeneratorSource = axisGeneratorSource;
        }

        public void Refresh()
        {
            // The adapters and generators are always set and cleared together, so each adapter
            // check also guards its generator. The Y axis is generated before the X axis.
            if (YAxisAdapter != null)
            {
                YAxisGenerator.Generate();
            }

            if (XAxisAdapter != null)
            {
                XAxisGenerator.Generate();
            }
        }

        private void ClearDataSource()
        {
            XAxisAdapter = null;
            YAxisAdapter = null;
            XAxisGenerator = null;
            YAxisGenerator = null;
            AxisGeneratorSource = null;
        }

        /// <summary>
        /// An immutable bundle of the initial view width and height and the pixel offset where each
        /// axis starts.
        /// </summary>
        public class AxisViewParameters
        {
            private readonly double _height;
            private readonly double _width;
            private readonly int _xAxisStart;
            private readonly int _yAxisStart;

            public AxisViewParameters(double width, double height, int xAxisStart, int yAxisStart)
            {
                _width = width;
                _height = height;
                _xAxisStart = xAxisStart;
                _yAxisStart = yAxisStart;
            }

            public double Width
            {
                get { return _width; }
            }

            public double Height
            {
                get { return _height; }
            }

            public int XAxisStart
            {
                get { return _xAxisStart; }
            }

            public int YAxisStart
            {
                get { return _yAxisStart; }
            }
        }
    }
}
