/*
 * Presents an icon library item through IIconLibraryItem, forwarding the file name, icon, image
 * key and replacement to the base class. The internal constructor lets the library adapter wrap
 * items from their Protocol.
 */
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class IconLibraryItemAdapter : IconLibraryItem, IIconLibraryItem
    {
        public IconLibraryItemAdapter(string file,int index) : base(file,index){}

        internal IconLibraryItemAdapter(GALDALOR.BRIX.BRUM.Protocol p) : base(p)
        {
        }

        string IIconLibraryItem.FileName { get => base.FileName; set => base.FileName = value; }
        System.Drawing.Icon IIconLibraryItem.Icon => base.Icon;
        string IIconLibraryItem.ImageKey => base.ImageKey;
        void IIconLibraryItem.ReplaceIcon(string file) => base.ReplaceIcon(file);
    }
}
