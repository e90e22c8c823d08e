/*
 * Exposes the icon library through IIconLibrary, wrapping each base icon in an
 * IconLibraryItemAdapter built from its Protocol.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class IconLibraryAdapter : IconLibrary, IIconLibrary
    {
        IList<IIconLibraryItem> IIconLibrary.Icons => base.Icons.Select((icon) => new IconLibraryItemAdapter(icon.Protocol)).Cast<IIconLibraryItem>().ToList();

        IIconLibraryItem IIconLibrary.AddIcon(string file)
        {
            var item = base.AddIcon(file);
            // A null from the base add stays null instead of being wrapped.
            return item == null ? null : new IconLibraryItemAdapter(item.Protocol);
        }

        void IIconLibrary.RemoveIcon(IIconLibraryItem item)
        {
            // Items that are not IconLibraryItem instances are ignored without error.
            var libraryItem = item as IconLibraryItem;
            if (libraryItem != null)
                base.RemoveIcon(libraryItem);
        }
    }
}
