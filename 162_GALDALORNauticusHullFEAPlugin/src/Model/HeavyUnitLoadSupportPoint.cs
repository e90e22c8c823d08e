/*
 * Observable support point for a heavy-unit load, holding an index, an x position both as a
 * frame-number string and in millimetres, and y and z coordinates. Each setter stores its value
 * and raises a change notice named by a string literal.
 */
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Model
{
    public class HeavyUnitLoadSupportPoint : Observable
    {
        private int _pointIndex;
        private string _xPosFrameNo;
        /// <summary>
        /// Kept separate from the frame number; neither setter updates the other.
        /// </summary>
        private double _xPosInMillimeter;
        private double _yPos;
        private double _zPos;

        /// <summary>
        /// Starts from an empty frame number and all numbers at zero, so a new point sits at the
        /// origin.
        /// </summary>
        public HeavyUnitLoadSupportPoint()
        {
            _pointIndex = 0;
            _xPosFrameNo = "";
            _xPosInMillimeter = 0.0;
            _yPos= 0.0;
            _zPos = 0.0;
        }

        public int PointIndex
        {
            get { return _pointIndex; }
            set
            {
                _pointIndex = value;
                // The notice names are plain strings, so renaming a property means changing its
                // string too, or bound listeners stop being told.
                RaisePropertyChanged("PointIndex");
            }
        }

        public string XPosFrameNo
        {
            get { return _xPosFrameNo; }
            set
            {
                _xPosFrameNo = value;
                RaisePropertyChanged("XPosFrameNo");
            }
        }

        public double XPosInMillimeter
        {
            get { return _xPosInMillimeter; }
            set
            {
                _xPosInMillimeter= value;
                RaisePropertyChanged("XPosInMillimeter");
            }
        }

        public double YPos
        {
            get { return _yPos; }
            set
            {
                _yPos = value;
                RaisePropertyChanged("YPos");
            }
        }

        public double ZPos
        {
            get { return _zPos; }
            set
            {
                _zPos = value;
                RaisePropertyChanged("ZPos");
            }
        }
    }
}
