using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Representation of a data source
    /// </summary>
    public class DataSource
    {

        public DataSource()
        {
            // Plotting stays off until a caller enables it explicitly.
            CanPlot = false;
        }

        /// <summary>
        /// Gets the source of items.
        /// </summary>
        /// <value>The items source.</value>
        public IList Items { get; set; }

        /// <summary>
        /// Gets or sets a list containing all items.
        /// </summary>
        public IList TotalItems { get; set; }

        /// <summary>
        /// Gets or sets a data source which masters the items in this source.
        /// </summary>
        /// <remarks>
        /// If the value is null the GroupItems is not used.
        /// </remarks>
        public IList<DataSource> GroupItems { get; set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets the title of the data source.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets if all items in list should be plotted.
        /// </summary>
        public bool CanPlot { get; set; }

        public string ItemTypeName
        {
            get
            {
                // Returns null rather than throwing when no items are set.
                if (Items == null) return null;
                // The element type comes from the list's static type, not from its contents, so an
                // untyped list yields a general element type even when it holds specific items.
                return PropertyTools.Wpf.TypeHelper.GetListElementType(Items.GetType()).FullName;
            }
        }
        
        public IEnumerable AllItems
        {
            get {
                // Totals are appended after the ordinary items, so the total rows always come
                // last.
                if (TotalItems != null)
                    return Items.Cast<object>().Concat(TotalItems.Cast<object>());

                // When there are no totals this is Items itself, which may be null.
                return Items;
            }
        }

        public override string ToString()
        {
            return Title;
        }
    }
}
