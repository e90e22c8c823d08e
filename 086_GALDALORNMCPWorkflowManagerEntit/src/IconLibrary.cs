using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    /// <summary>
    /// A library of icons.
    /// </summary>
    public class IconLibrary : IIconLibrary
    {
        /// <summary>
        /// A list of the icons in the library
        /// </summary>
        public IList<IIconLibraryItem> Icons
        {
            // Each read queries the database again and returns a new list.
            get
            {
                return new IconServices().FindAllIcons().Cast<IIconLibraryItem>().ToList();
            }
        }

        /// <summary>
        /// Adds the File to the local library if it is a new local icon.
        /// </summary>
        /// <param name="filePath"></param>
        public IIconLibraryItem AddIcon(string filePath)
        {
            // Duplicate icons are rejected by returning null.
            if (IconIsInLibrary(filePath)) return null;
            return new IconServices().CreateIconEntity(filePath);
        }

        /// <summary>
        /// Removes this icon.
        /// </summary>
        /// <param name="item"></param>
        public void RemoveIcon(IIconLibraryItem item)
        {
            new IconServices().DeleteIconEntity(item as IconEntity);
        }

        /// <summary>
        /// Returns true if the icon is already in the library.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool IconIsInLibrary(string filePath)
        {
            // A throwaway entity is built only to compute the key that would be produced for this
            // path.
            IconEntity untitledIcon = new IconEntity(filePath);
            // The Icons getter is read once before the loop, so the database is queried a single
            // time per check.
            foreach (IIconLibraryItem icon in Icons)
            {
                if (icon.ImageKey == untitledIcon.ImageKey)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
