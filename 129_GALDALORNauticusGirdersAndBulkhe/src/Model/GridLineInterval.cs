/*
 * Holds an x position with a fore/aft side tag and a length value, and compares query positions
 * against it using a fixed tolerance of 1e-5 meters. Both length parameters are created lazily on
 * first read. Their setters copy only the expression, with data flow suspended. Every comparison
 * first tests the position with the tolerance. When the positions match within tolerance, the
 * result depends on the side tags, and FwdAndAft counts as overlapping either side.
 */
#region

using System;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

#endregion

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model {
    public class GridLineInterval : WorkspaceObject {
        #region Private fields

        /// <summary>
        /// Defaults to FwdAndAft, which the overlap checks treat as matching any side.
        /// </summary>
        private FwdAndAftDirections _fwdAndAft = FwdAndAftDirections.FwdAndAft;

        private RelationalProperty<LengthParameter> _xPos;

        private RelationalProperty<LengthParameter> _value;

        /// <summary>
        /// Absolute tolerance in meters for every position comparison; for example, 2.000004 m and
        /// 2.0 m count as equal.
        /// </summary>
        private const double _tolerance = 1e-5;
        #endregion

        #region Constructor

        public GridLineInterval() {
        }

        public GridLineInterval(CompositeConcept parent, string name) : base(parent, name) {

        }

        #endregion

        #region Public properties

        public LengthParameter XPos {
            get {
                if (_xPos == null) {
                    // Created on first read, so the setter below also goes through this getter to
                    // obtain the instance it writes into.
                    _xPos = new RelationalProperty<LengthParameter>(this, "XPos",
                        CreateParameterWithoutDataFlow<LengthParameter>);
                }
                return _xPos.Value;
            }
            set {
                // Copies only the expression of the given parameter into the existing one, so the
                // owned parameter object stays the same; data flow is suspended during the copy.
                using (new SuspendDataFlowServiceScope()) {
                    XPos.Expression = value.Expression;
                }
            }
        }

        public FwdAndAftDirections FwdAndAft {
            get { return _fwdAndAft; }
            set { SetValue(ref _fwdAndAft, value, () => FwdAndAft); }
        }

        public LengthParameter Value {
            get {
                if (_value == null) {
                    _value = new RelationalProperty<LengthParameter>(this, "Value",
                        CreateParameterWithoutDataFlow<LengthParameter>);
                    // Unlike XPos, this parameter is also registered through AddReference when it
                    // is first created.
                    AddReference(_value.Value);
                }
                return _value.Value;
            }
            set {
                using (new SuspendDataFlowServiceScope()) {
                    Value.Expression = value.Expression;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns true for the same instance and false for null. Otherwise it needs positions
        /// within tolerance and overlapping sides: Fwd and FwdAndAft overlap, but Fwd and Aft do
        /// not.
        /// </summary>
        public bool XEqualsAndFwdAftOverlapping(GridLineInterval other) {
            if (this == other) {
                return true;
            }

            if (other == null) {
                return false;
            }

            return Math.Abs(XPos.ValueInMeter - other.XPos.ValueInMeter) < _tolerance &&
                   FwdAndAftOverlapping(FwdAndAft, other.FwdAndAft);
        }

        public bool Equals(LengthParameter xPos, FwdAndAftDirections fwdAndAft) {
            return Equals(xPos.ValueInMeter, fwdAndAft);
        }

        /// <summary>
        /// Unlike the overlap check, this is not symmetric. The side matches only if it equals this
        /// object's side or this object is FwdAndAft, so an Fwd object does not equal a FwdAndAft
        /// query.
        /// </summary>
        public bool Equals(double xPosInMeter, FwdAndAftDirections fwdAndAft) {
            return PositionEquals(xPosInMeter) && FwdAndAftEqualsOrOnRightSide(fwdAndAft);
        }

        private bool PositionEquals(double xPosInMeter) {
            return Math.Abs(XPos.ValueInMeter - xPosInMeter) < _tolerance;
        }

        /// <summary>
        /// True when x lies beyond XPos by more than the tolerance, or when it equals this object
        /// by position and side. With XPos at 5 m on an Fwd object, x = 5.000001 with Aft gives
        /// false.
        /// </summary>
        public bool IsGreaterThanOrEqual(double xInMeter, FwdAndAftDirections fwdAndAft) {
            return xInMeter > XPos.ValueInMeter + _tolerance || Equals(xInMeter, fwdAndAft);
        }

        /// <summary>
        /// True when x is below XPos by more than the tolerance. Within tolerance it is also true
        /// when this object is Fwd and the query is Aft, so the aft side ranks before the fore side
        /// at the same x.
        /// </summary>
        public bool IsLessThan(double xInMeter, FwdAndAftDirections fwdAndAft) {
            return xInMeter < XPos.ValueInMeter - _tolerance ||
                   (FwdAndAft == FwdAndAftDirections.Fwd &&
                    fwdAndAft == FwdAndAftDirections.Aft && xInMeter < XPos.ValueInMeter + _tolerance);
        }

        /// <summary>
        /// Mirror of IsLessThan: at the same x within tolerance, an Fwd query ranks above an Aft
        /// object.
        /// </summary>
        public bool IsGreaterThan(double xInMeter, FwdAndAftDirections fwdAndAft) {
            return xInMeter > XPos.ValueInMeter + _tolerance ||
                   (FwdAndAft == FwdAndAftDirections.Aft &&
                    fwdAndAft == FwdAndAftDirections.Fwd && xInMeter > XPos.ValueInMeter - _tolerance);
        }

        public bool IsLessThanOrEqual(double xInMeter, FwdAndAftDirections fwdAndAft) {
            return xInMeter < XPos.ValueInMeter - _tolerance || Equals(xInMeter, fwdAndAft);
        }

        /// <summary>
        /// An Aft object covers every x below XPos, and an Fwd object every x above it. Within
        /// tolerance of XPos, the sides must overlap. Any other side value, such as FwdAndAft,
        /// covers every x.
        /// </summary>
        public bool IsOnInterval(double xInMeter, FwdAndAftDirections fwdAndAft) {
            if (FwdAndAft == FwdAndAftDirections.Aft) {
                if (xInMeter < XPos.ValueInMeter - _tolerance) {
                    return true;
                }

                if (xInMeter > XPos.ValueInMeter + _tolerance) {
                    return false;
                }

                return FwdAndAftOverlapping(FwdAndAft, fwdAndAft);
            }

            if (FwdAndAft == FwdAndAftDirections.Fwd) {
                if (xInMeter < XPos.ValueInMeter - _tolerance) {
                    return false;
                }

                if (xInMeter > XPos.ValueInMeter + _tolerance) {
                    return true;
                }

                return FwdAndAftOverlapping(FwdAndAft, fwdAndAft);
            }

            return true;
        }

        /// <summary>
        /// Symmetric: the sides overlap when they are equal or when either one is FwdAndAft.
        /// </summary>
        private static bool FwdAndAftOverlapping(FwdAndAftDirections fa1, FwdAndAftDirections fa2) {
            return fa1 == fa2 || (fa1 == FwdAndAftDirections.FwdAndAft || fa2 == FwdAndAftDirections.FwdAndAft);
        }

        private bool FwdAndAftEqualsOrOnRightSide(FwdAndAftDirections fa) {
            return FwdAndAft == fa || FwdAndAft == FwdAndAftDirections.FwdAndAft;
        }

        public override string ToString() {
            // Shows the unevaluated expressions, not the computed values.
            return "GridLineInterval (x=" + XPos.Expression + ", " + FwdAndAft + ", " + Value.Expression;
        }
        #endregion
    }
}
