/*
 * Holds four observable lists of doubles, minor and major values for the y and z axes. All four
 * start empty and can be bound to a view. In the shown code they are only assigned in the
 * constructor, so only their contents change.
 */
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.FrameTable.Plugin.ViewModels
{
    public class CoordinateGridIllustrationViewModel
    {
        public ObservableCollection<double> YMinor { get; private set; }
        public ObservableCollection<double> YMajor { get; private set; }
        public ObservableCollection<double> ZMinor { get; private set; }
        public ObservableCollection<double> ZMajor { get; private set; }

        public CoordinateGridIllustrationViewModel()
        {
            YMinor = new ObservableCollection<double>();
            YMajor = new ObservableCollection<double>();
            ZMinor = new ObservableCollection<double>();
            ZMajor = new ObservableCollection<double>();
        }
    }
}
