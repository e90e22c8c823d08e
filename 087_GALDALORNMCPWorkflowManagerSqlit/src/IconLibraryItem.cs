/*
 * Holds an icon's file name, image and image key as plain settable properties; ReplaceIcon leaves
 * all of them unchanged.
 */
using System.Drawing;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    public class IconLibraryItem : IIconLibraryItem
    {
        public string FileName { get; set; }

        public Icon Icon { get; set; }

        public string ImageKey { get; set; }

        #region Public Methods

        public void ReplaceIcon(string file)
        {
        }
        #endregion
    }
}
