/*
 * Lets a class set the order of its property grid categories. Each use pairs a category name with
 * a priority, so a class can carry several. Two instances are equal when both name and priority
 * match.
 */
using System;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Helpers
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true )]
    public class CategorySortOrderAttribute : Attribute
    {
        /// <summary>
        /// Takes priority 0 when only the category name is given.
        /// </summary>
        public CategorySortOrderAttribute(string categoryName) : this(categoryName, 0)
        {
            
        }

        public CategorySortOrderAttribute(string categoryName, int priority)
        {
            CategoryName = categoryName;
            Priority = priority;
        }

        public string CategoryName { get; private set; }

        public override bool Equals(object obj)
        {
            if (obj == this) return true;
            var other = obj as CategorySortOrderAttribute;
            // Both fields must match, so the same category with different priorities gives unequal
            // attributes.
            return (other != null) && (other.CategoryName == CategoryName) && (other.Priority == Priority);
        }

        public override bool IsDefaultAttribute()
        {
            // No instance counts as a default attribute.
            return false;
        }

        public override int GetHashCode()
        {
            // XORs in the name's hash only when a name is set, so equal attributes always give
            // equal hashes.
            int hash = Priority.GetHashCode();
            if (CategoryName != null)
            {
                hash = hash ^ CategoryName.GetHashCode();
            }
            return hash;
        }

        public int Priority { get; private set; }
    }
}
