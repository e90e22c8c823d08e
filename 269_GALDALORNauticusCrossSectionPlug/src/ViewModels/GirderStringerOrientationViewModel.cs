using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    /// <summary>
    /// The orientation chosen for a new girder or stringer: how its web stands (normal to the panel,
    /// vertical or horizontal), on which side of the panel the web lies, and where its flange points.
    /// </summary>
    public class GirderStringerOrientationViewModel : Observable
    {
        private bool _orientationNormal = true;
        private bool _orientationVertical;
        private bool _orientationHorizontal;
        private bool _isWebLeft;
        private bool _isWebRight;
        private FlangeOrientations _flangeOrientation;

        public bool OrientationNormal
        {
            get { return _orientationNormal; }
            set { _orientationNormal = value; RaisePropertyChanged("OrientationNormal"); }
        }

        public bool OrientationVertical
        {
            get { return _orientationVertical; }
            set { _orientationVertical = value; RaisePropertyChanged("OrientationVertical"); }
        }

        public bool OrientationHorizontal
        {
            get { return _orientationHorizontal; }
            set { _orientationHorizontal = value; RaisePropertyChanged("OrientationHorizontal"); }
        }

        public bool IsWebLeft
        {
            get { return _isWebLeft; }
            set { _isWebLeft = value; RaisePropertyChanged("IsWebLeft"); }
        }

        public bool IsWebRight
        {
            get { return _isWebRight; }
            set { _isWebRight = value; RaisePropertyChanged("IsWebRight"); }
        }

        public FlangeOrientations FlangeOrientation
        {
            get { return _flangeOrientation; }
            set { _flangeOrientation = value; RaisePropertyChanged("FlangeOrientation"); }
        }
    }
}
