/*
 * Wraps an optional Angle as an observable view model. Name is the angle's text, or empty when
 * there is no angle. Equality and hash depend only on the wrapped value, so two separate instances
 * holding the same angle, or both holding none, are equal and hash alike.
 */
using System;
using GALDALOR.Sesam.Commons.ApplicationCore;
using Angle = QuantityTypes.Angle;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class AngleViewModel : ObservableObject, IEquatable<AngleViewModel>
    {
        public AngleViewModel(Angle? angle)
        {
            Angle = angle;
        }

        public string Name
        {
            get { return !Angle.HasValue ? string.Empty : Angle.Value.ToString(); }
        }

        public Angle? Angle { get; private set; }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Requires the exact type, so an instance of a derived class never equals an
            // AngleViewModel.
            if (other.GetType() != typeof(AngleViewModel))
            {
                return false;
            }

            return Equals((AngleViewModel)other);
        }

        public bool Equals(AngleViewModel other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // One side has an angle and the other has none, so they differ.
            if ((other.Angle != null) != (Angle != null))
            {
                return false;
            }

            // Here both sides are null or both hold a value. The lifted == is true for two nulls
            // and otherwise compares the two angles.
            return other.Angle == Angle || Angle == null;
        }

        public override int GetHashCode()
        {
            // 0 for an empty view model keeps the hash in line with Equals, which treats all empty
            // instances as equal.
            return Angle.HasValue ? Angle.GetHashCode() : 0;
        }
    }
}
