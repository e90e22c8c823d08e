/*
 * Holds a start and end date plus two bottom-up bounds on the end. Its setters keep start no later
 * than end by moving the other side. Changing the end resets both bounds to the new end. Any real
 * change raises OnChanged with checkComponents true. Two windows are equal when their start and
 * end match, whatever their bottom-up bounds are.
 */
using System;

namespace GALDALOR.BRIX.BRUM {

    public class TimeWindow {
        #region Events

        public delegate void TimeWindowChangedEvent(bool checkComponents, TimeWindow window);

        public event TimeWindowChangedEvent OnChanged;

        #endregion

        #region Attributes

        /// <summary>
        /// These initializers run per instance, so each field starts at midnight of the day the
        /// object is built.
        /// </summary>
        protected DateTime startTimeWindow         = System.DateTime.Today;
        protected DateTime earliestEndTimeWindowBottomUp = System.DateTime.Today;
        protected DateTime latestEndTimeWindowBottomUp   = System.DateTime.Today;
        protected DateTime endTimeWindow           = System.DateTime.Today;

        #endregion

        #region Constructors

        public TimeWindow() {}   

        public TimeWindow(DateTime startTimeWindow, DateTime endTimeWindow) {
            // A reversed pair collapses to a zero-length window at the end date.
            if (startTimeWindow > endTimeWindow) 
                startTimeWindow = endTimeWindow;

            this.startTimeWindow = startTimeWindow;
            this.endTimeWindow = endTimeWindow;
            earliestEndTimeWindowBottomUp = endTimeWindow;
            latestEndTimeWindowBottomUp = endTimeWindow;
        }

        #endregion

        #region Properties

        public virtual DateTime StartTimeWindow {
            get { return startTimeWindow; }
            set {
                bool change = (startTimeWindow != value);
                // Setting a start later than the current end drags the end forward to that start.
                if (change &&  endTimeWindow < value)
                    endTimeWindow = value;
                startTimeWindow = value;
                NotifyChange(change);
            }
        }

        public virtual DateTime EndTimeWindow {
            get { return endTimeWindow; }
            set {
                bool change = (endTimeWindow != value);
                if (change) {
                    // A new end replaces both bottom-up bounds. An end earlier than the start also
                    // pulls the start back to it.
                    earliestEndTimeWindowBottomUp = value;
                    latestEndTimeWindowBottomUp = value;
                    if (value < startTimeWindow)
                        startTimeWindow = value;
                }
                endTimeWindow = value;
                // NotifyChange runs even when nothing changed; it only fires the event when change
                // is true.
                NotifyChange(change);
            }
        }

        public virtual DateTime EarliestEndTimeWindowBottomUp {
            get { return earliestEndTimeWindowBottomUp; }
            set {
                bool change = (earliestEndTimeWindowBottomUp != value);
                earliestEndTimeWindowBottomUp = value;
                NotifyChange(change);
            }
        }

        public virtual DateTime LatestEndTimeWindowBottomUp {
            get { return latestEndTimeWindowBottomUp; }
            set {
                bool change = (latestEndTimeWindowBottomUp != value);
                latestEndTimeWindowBottomUp = value;
                NotifyChange(change);
            }
        }

        #endregion

        #region Protected

        /// <summary>
        /// Subscribers always receive true as the first argument.
        /// </summary>
        protected void NotifyChange(bool change) {
            if (change && OnChanged != null)
                OnChanged(true, this);

        }

        #endregion

        #region Compare functionality

        public static bool operator==(TimeWindow x, TimeWindow y) {
            // Reference checks come first, so two nulls are equal and null against a window is
            // unequal without touching properties.
            if (object.ReferenceEquals(x, y))
                return true;

            if (object.ReferenceEquals(y, null))
                return false;

            if (object.ReferenceEquals(x, null))
                return false;

            // This reads the virtual properties, so RelativeTimeWindow instances compare by their
            // computed dates.
            return (x.EndTimeWindow == y.EndTimeWindow && x.StartTimeWindow == y.StartTimeWindow);

        }
        public static bool operator!=(TimeWindow x, TimeWindow y) {
            return !(x == y);

        }

        override public bool Equals(Object obj) {
            if (obj is TimeWindow) return (this == (TimeWindow)obj);
            return false;
        }

        override public int GetHashCode() {
            // Hashes the same two values that == compares, so equal windows hash alike.
            return EndTimeWindow.GetHashCode() + StartTimeWindow.GetHashCode();
        }
        #endregion
    }
}
