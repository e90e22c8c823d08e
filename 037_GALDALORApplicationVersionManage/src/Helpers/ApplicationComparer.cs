/*
 * Orders Application objects by one named column in the direction fixed at construction. Compare
 * picks the comparison for that column and multiplies it by plus or minus one, so descending
 * simply reverses ascending. An unknown column name returns zero, so every pair compares equal.
 */
using System;
using System.Collections;
using System.ComponentModel;
using GALDALOR.ApplicationVersionManager.Core;

namespace GALDALOR.ApplicationVersionManager.Tool.Helpers
{
    public class ApplicationComparer : IComparer
    {
        private readonly string _name;
        private readonly ListSortDirection _sortDirection;

        public ApplicationComparer(string name, ListSortDirection sortDirection)
        {
            _name = name;
            _sortDirection = sortDirection;
        }

        public int Compare(object x, object y)
        {
            var a = (Application) x;
            var b = (Application) y;

            // A factor of -1 flips the sign of any result; for example, an ordinal result of 3
            // becomes -3 when descending.
            var direction = _sortDirection == ListSortDirection.Ascending ? 1 : -1;

            var result = 0;
            switch (_name)
            {
                case "Name":
                    // Ordinal comparison goes by character code, so it is case-sensitive.
                    result = direction*String.CompareOrdinal(a.Name, b.Name);
                    break;

                case "Version":
                    result = direction*VersionComparer.CompareVersion(a.VersionNumber, b.VersionNumber);
                    break;

                case "Default":
                    // True counts as 1 and false as 0, so ascending order puts non-default items
                    // first (0 - 1 = -1).
                    result = direction*((a.IsDefault ? 1 : 0) - (b.IsDefault ? 1 : 0));
                    break;

                case "Category":
                    result = direction*String.CompareOrdinal(a.Category, b.Category);
                    break;

                case "Platform":
                    result = direction*String.CompareOrdinal(a.Platform, b.Platform);
                    break;

                case "Product Type":
                    result = direction*String.CompareOrdinal(a.ProductType, b.ProductType);
                    break;
            }
            return result;
        }
    }
}
