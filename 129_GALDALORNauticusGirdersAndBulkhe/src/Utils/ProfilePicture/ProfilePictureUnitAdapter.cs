/*
 * Maps a distance along one axis to a whole-pixel offset, using the total length and zero value
 * that the axis generator source reports for that axis. It supports reversed axes and a start
 * offset. Whenever the source's element list changes, it raises a ProfileWidth change so bindings
 * recompute their positions. A result too large for an int raises InvalidDistanceException, which
 * callers such as the distance converter catch.
 */
using System;
using System.Linq.Expressions;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture
{
    public class ProfilePictureUnitAdapter : Observable, IProfilePictureUnitAdapter
    {
        private const int DefaultMaxProfileWidth = 500;
        private readonly IAxisGeneratorSource _axisGeneratorSource;

        private bool _disposed;
        private int _profileWidth;

        public ProfilePictureUnitAdapter(IAxisGeneratorSource axisGeneratorSource)
        {
            if (axisGeneratorSource == null)
            {
                throw new ArgumentNullException("axisGeneratorSource");
            }

            _axisGeneratorSource = axisGeneratorSource;
            // This subscription is removed only by Dispose(true).
            _axisGeneratorSource.ListObserver.ElementChanged += OnParametersChanged;

            // The width starts at 500 until the owner sets the real view size.
            ProfileWidth = DefaultMaxProfileWidth;
        }

        public int AxisStart { get; set; }

        public int ProfileWidth
        {
            get { return _profileWidth; }
            set
            {
                _profileWidth = value;

                RaisePropertyChanged(ExpressionUtilities.GetName(() => ProfileWidth));
            }
        }

        public AxisType AxisType { get; set; }

        public virtual double RescaleDistance(IAxisElement axisElement)
        {
            return RescaleDistance(axisElement.AxisValue);
        }

        /// <summary>
        /// For example, with total length 100, ProfileWidth 500, AxisStart 20 and distance 25:
        /// floor(25 / 100 * 480) = 120, plus 20 gives 140. On a reversed axis the result becomes
        /// 500 - 140 = 360.
        /// </summary>
        public double RescaleDistance(double distance)
        {
            var totalLength = _axisGeneratorSource.GetTotalLength(AxisType);
            var zeroValue = _axisGeneratorSource.ScaleZeroValue(AxisType);

            if (AxisType == AxisType.Vertical && distance == 0)
            {
                distance = 0 + 1e-10;
            }

            // Handles two cases before the division: a distance at the scale's zero value, and a
            // zero total length. Both go to the start edge, which is AxisStart on a reversed axis
            // and 0 otherwise.
            if (FloatingPointUtils.Equals(zeroValue, distance) || FloatingPointUtils.IsZero(totalLength))
            {
                return _axisGeneratorSource.IsReversed(AxisType) ? AxisStart : 0;
            }

            int result;
            try
            {
                // The checked cast throws on a quotient beyond the int range or on NaN. Either way
                // it is reported as InvalidDistanceException below.
                result =
                    checked((int) Math.Floor((distance)/totalLength*(ProfileWidth - AxisStart))) +
                    AxisStart;

                if (_axisGeneratorSource.IsReversed(AxisType))
                {
                    // A reversed axis is measured back from the far edge, so larger distances land
                    // nearer the start.
                    result = _profileWidth - result;
                }

            }
            catch (OverflowException)
            {
                throw new InvalidDistanceException("Calculated distance overflows integer number range.");
            }

            return result;
        }

        protected virtual void OnParametersChanged()
        {
            // Raised even though the width is unchanged, so bindings that depend on it rescale
            // with the source's new length and zero value.
            RaisePropertyChanged(ExpressionUtilities.GetName(() => ProfileWidth));
        }

        protected virtual void OnParametersChanged(object sender, EventArgs eventArgs)
        {
            OnParametersChanged();
        }

        protected virtual void Dispose(bool disposing)
        {
            // The _disposed flag makes repeated disposal a no-op, so the handler is unsubscribed
            // at most once.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _axisGeneratorSource.ListObserver.ElementChanged -= OnParametersChanged;
            }

            _disposed = true;
        }
    }

    /// <summary>
    /// Signals that a distance cannot be turned into a pixel offset. The distance converter maps it
    /// to 0.
    /// </summary>
    public class InvalidDistanceException : Exception
    {
        public InvalidDistanceException(string message) : base(message)
        {
        }
    }
}
