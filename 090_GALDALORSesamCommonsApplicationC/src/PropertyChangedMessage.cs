using System;
using System.ComponentModel;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Contains the source as well as the actual values of the <see cref="INotifyPropertyChanged.PropertyChanged"/> event.
    /// </summary>
    public class PropertyChangedMessage : IEquatable<PropertyChangedMessage>
    {
        public PropertyChangedMessage(object source, PropertyChangedEventArgs arguments)
        {
            Source = source;
            Arguments = arguments;
        }

        public PropertyChangedEventArgs Arguments { get; private set; }
        public object Source { get; private set; }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="System.Object"/> to compare with this instance.</param>
        public override bool Equals(object other)
        {
            // A null or any non-message object becomes null here and compares unequal.
            return Equals(other as PropertyChangedMessage);
        }

        /// <summary>
        /// Determines whether the specified <see cref="PropertyChangedMessage"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="PropertyChangedMessage"/> to compare with this instance.</param>
        public bool Equals(PropertyChangedMessage other)
        {
            // The static object.Equals compares Source and Arguments with null on either side
            // allowed.
            return other != null &&
                Equals(Source, other.Source) &&
                Equals(Arguments, other.Arguments);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Unchecked lets overflow wrap instead of throwing in checked builds.
            unchecked
            {
                const int start = 13;
                const int step = 7;

                // With source hash s and argument hash a, the result is (13 * 7 + s) * 7 + a.
                int hashCode = start;

                hashCode = (hashCode * step) + Source.GetHashCode();
                hashCode = (hashCode * step) + Arguments.GetHashCode();

                return hashCode;
            }
        }
    }
}
