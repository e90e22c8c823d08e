/*
 * Holds the points of one chart series together with how that series should be drawn: a name,
 * whether it shows as lines, as scatter or not at all, which markers are visible, and a marker
 * style. The constructor starts with lines, makes markers 0 through 5 visible, and builds the
 * marker style from the requested shape, which is a circle by default. The display mode is kept
 * only as two Visibility values that are derived whenever ShowStatus is set.
 */
using ActiproSoftware.Windows.Controls.Charts;
using System.Collections.ObjectModel;
using System.Windows;

namespace GALDALOR.Commons.GenericDataControl.Helpers
{
    public class XYChartCollection : ObservableCollection<XYChartEntry>
    {
        public enum ShowStatusEnum
        {
            ShowStatus_Nothing = 0,
            ShowStatus_Lines = 1,
            ShowStatus_Scatter = 2
        }

        private Style _markerStyle;

        public XYChartCollection(string collectionName, ChartMarkerShapeKind chartMarkerShapeKind = ChartMarkerShapeKind.Circle)
        {
            CollectionName = collectionName;
            ShowStatus = ShowStatusEnum.ShowStatus_Lines;
            // The flags are combined with bitwise OR, so Marker0 through Marker5 are all visible
            // at once.
            MarkerVisibility = ChartMarkerVisibility.Marker0 | ChartMarkerVisibility.Marker1 | ChartMarkerVisibility.Marker2 |
                                ChartMarkerVisibility.Marker3 | ChartMarkerVisibility.Marker4 | ChartMarkerVisibility.Marker5;

            MarkerStyle = GetMarkerStyle(chartMarkerShapeKind);
        }

        /// <summary>
        /// Builds a style for ChartMarker with one setter for ShapeKindProperty, so every marker
        /// that uses it takes the given shape.
        /// </summary>
        private Style GetMarkerStyle(ChartMarkerShapeKind chartMarkerShapeKind)
        {
            var setter = new Setter
            {
                Property = ChartMarker.ShapeKindProperty,
                Value = chartMarkerShapeKind
            };

            // create the style
            var style = new Style
            {
                // the style targets a marker instance
                TargetType = typeof(ChartMarker)
            };
            style.Setters.Add(setter);
            return style;
        }


        public string CollectionName { get; set; }
        /// <summary>
        /// Write-only: the value itself isn't kept, only the two visibilities it sets. At most one
        /// of them is Visible, and Nothing collapses both.
        /// </summary>
        public ShowStatusEnum ShowStatus
        {
            set
            {
                switch (value)
                {

                    case ShowStatusEnum.ShowStatus_Nothing:
                        {
                            VisibilityScatter = Visibility.Collapsed;
                            VisibilityLine = Visibility.Collapsed;
                            break;
                        }
                    case ShowStatusEnum.ShowStatus_Lines:
                        {
                            VisibilityScatter = Visibility.Collapsed;
                            VisibilityLine = Visibility.Visible;
                            break;
                        }
                    case ShowStatusEnum.ShowStatus_Scatter:
                        {
                            VisibilityScatter = Visibility.Visible;
                            VisibilityLine = Visibility.Collapsed;
                            break;
                        }
                    // A value outside the three named members, such as a cast integer, leaves both
                    // visibilities as they were.
                    default:
                        return;

                }
            }
        }
        public Visibility VisibilityScatter { get; set; }
        public Visibility VisibilityLine { get; set; }

        public ChartMarkerVisibility MarkerVisibility { get; set; }

        public Style MarkerStyle
        {
            get
            {
                return _markerStyle;
            }
            set
            {
                _markerStyle = value;
            }
        }
    }
}
