/*
 * Time window whose start and end are whole-day offsets from a reference date. It computes
 * absolute dates from them instead of using the base class's fields. Its setters raise the base
 * change event only when a value really differs.
 */
using System;

namespace GALDALOR.BRIX.BRUM {
    public class RelativeTimeWindow : TimeWindow {
        #region Attributes

        protected int relativeStart     = 0;
        protected int relativeEnd       = 0;
        protected DateTime relativeToDate = DateTime.MinValue;

        #endregion

        #region Constructors

        public RelativeTimeWindow(int relativeStart, int relativeEnd, DateTime relativeTo) : base() {
            this.relativeStart = relativeStart;
            this.relativeEnd = relativeEnd;
            this.relativeToDate = relativeTo;
        }

        #endregion

        #region Properties

        public int RelativeStart {
            get { return relativeStart; }
            set {
                bool change = (relativeStart != value);
                relativeStart = value;
                NotifyChange(change);

            }
        }

        public int RelativeEnd {
            get { return relativeEnd; }
            set {
                bool change = (relativeEnd != value);
                relativeEnd = value;
                NotifyChange(change);
            }
        }

        public DateTime RelativeToDate {
            get { return relativeToDate; }
            set {
                // Changing the reference date moves both ends, because each end is computed from
                // it.
                bool change = (relativeToDate != value);
                relativeToDate = value;
                NotifyChange(change);
            }
        }

        public override DateTime StartTimeWindow {
            get {
                // With RelativeStart -7, the start is seven days before RelativeToDate.
                return RelativeToDate.AddDays(RelativeStart);
            }
            set {
                // Days truncates toward zero, so 36 hours after the reference gives 1 and 12 hours
                // before gives 0; any time of day is lost. Unlike the base setter, this does not
                // move the end to keep start before end.
                RelativeStart = value.Subtract(RelativeToDate).Days;
            }
        }

        public override DateTime EndTimeWindow {
            get {
                return RelativeToDate.AddDays(RelativeEnd);
            }
            set {
                RelativeEnd = value.Subtract(RelativeToDate).Days;
            }
        }

        #endregion
    }
}
