/*
 * Meets the icon library contract without any storage: the icon list is always empty, adding
 * returns null, no file is reported as present, and removal has no effect.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    /// <summary>
    /// A class representing an icon library and the contained icons.
    /// </summary>
    public class IconLibrary : IIconLibrary
    {
        /// <summary>
        /// Each read builds a new empty list, so anything a caller adds to it is not kept.
        /// </summary>
        public IList<IIconLibraryItem> Icons => new List<IIconLibraryItem>();

        public IIconLibraryItem AddIcon(string file)
        {
            return null;
        }

        public bool IconIsInLibrary(string file)
        {
            return false;
        }

        public void RemoveIcon(IIconLibraryItem item)
        {
        }
    }
}
