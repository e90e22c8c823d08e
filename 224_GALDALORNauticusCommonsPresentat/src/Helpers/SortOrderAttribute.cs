/*
 * Gives a property a numeric sort priority. Two instances are equal when their priorities match.
 * The hash code comes from the priority alone, so it agrees with Equals.
 */
using System;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Helpers
{
    [AttributeUsage(AttributeTargets.Property)]
    public class SortOrderAttribute : Attribute
    {
        /// <summary>
        /// A shared instance with priority 0, used as the reference for IsDefaultAttribute.
        /// </summary>
        public static readonly SortOrderAttribute Default = new SortOrderAttribute();

        public SortOrderAttribute() : this(0)
        {
            
        }

        public SortOrderAttribute(int priority)
        {
            Priority = priority;

        }

        public override bool Equals(object obj)
        {
            if (obj == this) return true;
            var other = obj as SortOrderAttribute;
            return (other != null) && (other.Priority == Priority);
        }

        public override bool IsDefaultAttribute()
        {
            // Any attribute with priority 0 counts as default, including one built explicitly as
            // SortOrderAttribute(0).
            return Priority == Default.Priority;
        }

        public override int GetHashCode()
        {
            return Priority.GetHashCode();
        }

        public int Priority { get; private set; }
    }
}
