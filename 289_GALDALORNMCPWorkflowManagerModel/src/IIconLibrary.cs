/*
 * Lists icon items and can add an icon, check whether one is present, or remove one; files are
 * given as strings.
 */
using System.Collections.Generic;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface IIconLibrary
    {
        IList<IIconLibraryItem> Icons { get; }

        IIconLibraryItem AddIcon(string file);

        bool IconIsInLibrary(string file);

        void RemoveIcon(IIconLibraryItem item);
    }
}
