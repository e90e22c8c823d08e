/*
 * An icon entry holding a file name, a System.Drawing icon and an image key, and its icon can be
 * replaced from a file.
 */
using System.Drawing;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface IIconLibraryItem
    {
        string FileName { get; set; }
        Icon Icon { get; }
        string ImageKey { get; }

        void ReplaceIcon(string file);
    }
}
