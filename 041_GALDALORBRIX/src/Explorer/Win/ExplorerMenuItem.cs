/*
 * Base menu item that builds icon child items tagged with an item id and reports their clicks
 * through a single ItemSelected event carrying that id. Subclasses call AddMenuItem to build their
 * children; each child's Click is routed to menuItem_Click, which raises ItemSelected with this
 * menu item, not the clicked child, as sender.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using GALDALOR.BRIX.Win.Toolbox;

namespace GALDALOR.BRIX.Explorer.Win
{
    public class ExplorerMenuItem : MenuItem
    {
        /// <summary>
        /// Occurs when an item is selected.
        /// </summary>
        [Category("Explorer menu item")]
        [Description( "Occurs when an item is selected." )]
        [Browsable(true)]
        public event ItemIdCancelEventHandler ItemSelected = null;


        //---------------------------------------------------------------------
        // Protected methods
        //---------------------------------------------------------------------

        protected MenuItem AddMenuItem(string name, System.Guid itemId, MenuItem parent, string iconKey, bool showIcon)
        {
            IconMenuItem menuItem = new IconMenuItem(name, iconKey, showIcon);
            menuItem.ItemId = itemId;
            // Every child built here shares the same click handler, so the clicked item's id is
            // the only thing that tells the listener which entry was picked.
            menuItem.Click += new EventHandler(menuItem_Click);

            // The parent can be this item or any other MenuItem, so nested submenus can be built;
            // a null parent throws here after the item has been created.
            parent.MenuItems.Add(menuItem);

            return menuItem;
        }


        //---------------------------------------------------------------------
        // Event handlers
        //---------------------------------------------------------------------

        protected void menuItem_Click(object sender, EventArgs e)
        {
            // A sender that is not an IconMenuItem gives null, and its click raises nothing.
            IconMenuItem menuItem = ( sender as IconMenuItem );

            if ( ItemSelected != null && menuItem != null)
            {
                ItemSelected(this, new ItemIdCancelEventArgs(menuItem.ItemId));
            }
        }
    }
}
