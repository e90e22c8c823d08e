/*
 * Holds bindable grid settings: cut type, a cut length, guide curve, continuity criterion,
 * mirroring and point grid type. Each setter stores the value and raises PropertyChanged with the
 * property's name, even when the value has not changed, so listeners may get repeated
 * notifications for the same value.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
{
    public class GridOptions : Observable
    {
        private EnumCutType _cutType;
        /// <summary>
        /// Created once and exposed without a setter, so callers edit this LengthParameter in
        /// place, and this class raises no CutValue change notification for those edits.
        /// </summary>
        private readonly LengthParameter cutValue = new LengthParameter();
        private bool _guideCurve;
        /// <summary>
        /// A plain double kept separate from CutValue; nothing in this class copies a value between
        /// the two.
        /// </summary>
        private double _oldCutValue;
        private EnumContinuityType _continuityCriterion;
        private bool _mirror;
        private EnumPointGridType _pointGridType;

        public EnumCutType CutType
        {
            get { return _cutType; }
            set
            {
                _cutType = value;
                RaisePropertyChanged("CutType");
            }
        }

        public LengthParameter CutValue
        {
            get { return cutValue; }
        }

        public bool GuideCurve
        {
            get { return _guideCurve; }
            set
            {
                _guideCurve = value;
                RaisePropertyChanged("GuideCurve");
            }
        }

        public double OldCutValue
        {
            get { return _oldCutValue; }
            set
            {
                _oldCutValue = value;
                RaisePropertyChanged("OldCutValue");
            }
        }

        public EnumContinuityType ContinuityCriterion
        {
            get { return _continuityCriterion; }
            set
            {
                _continuityCriterion = value;
                RaisePropertyChanged("ContinuityCriterion");
            }
        }

        public bool Mirror
        {
            get { return _mirror; }
            set
            {
                _mirror = value;
                RaisePropertyChanged("Mirror");
            }
        }

        public EnumPointGridType PointGridType
        {
            get { return _pointGridType; }
            set
            {
                _pointGridType = value;
                RaisePropertyChanged("PointGridType");
            }
        }
    }
}
