/*
 * Orders objects by a chain of property values, each key with its own sort direction; ItemList's
 * ApplySort methods hand it to List.Sort. Compare reads the current key's values through its
 * PropertyDescriptor, compares them, and flips the sign for descending keys. On a tie it recurses
 * to the next key through the shared index field.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace GALDALOR.BRIX.BRUM {
    public class DomainObjectComparer<T> : IComparer<T> {
        private PropertyDescriptor currentproperty;
        private PropertyDescriptor[] properties;
        private ListSortDirection[] directions;
        /// <summary>
        /// Index of the key being compared; Compare advances it on ties and resets it to 0 before
        /// returning.
        /// </summary>
        private int i = 0;
        private System.Collections.IComparer comparer = new System.Collections.Comparer(new CultureInfo(""));

        public DomainObjectComparer(PropertyDescriptor property, ListSortDirection direction) {
            properties = new PropertyDescriptor[] { property };
            directions = new ListSortDirection[] { direction };
        }

        public DomainObjectComparer(PropertyDescriptor[] properties, ListSortDirection[] directions) {
            this.properties = properties;
            this.directions = directions;
        }

        #region IComparer Members

        public int Compare(T x, T y) {
            currentproperty = properties[i];
            object xValue = currentproperty.GetValue(x);
            object yValue = currentproperty.GetValue(y);

            // The directions array must be at least as long as properties, since it is indexed
            // with the same i.
            int direction = directions[i] == ListSortDirection.Ascending ? 1 : -1;

            int value = comparer.Compare(xValue, yValue) * direction;

            // With keys [Name, Age] both ascending, x=(Ann,30) and y=(Ann,25) tie on Name, so i
            // becomes 1 and Age decides, giving a positive result.
            if(value == 0 && i < properties.Length - 1) {
                i++;
                value = Compare(x,y);
            }

            i = 0;

            return value;
        }

        #endregion
    }
}
