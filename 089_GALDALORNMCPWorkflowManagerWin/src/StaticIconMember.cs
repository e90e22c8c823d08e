using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    /// <summary>
    /// The icons the workflow screens share: one image list keyed by image key, and the icon
    /// library they were last loaded from.
    /// </summary>
    public static class StaticIconMember
    {
        public static ImageList Icons { get; } = new ImageList { ColorDepth = ColorDepth.Depth32Bit };

        private static IIconLibrary _iconlib;

        /// <summary>
        /// The icon library the image list was filled from; loaded on first use.
        /// </summary>
        public static IIconLibrary Iconlib
        {
            get { return _iconlib ?? (_iconlib = ServiceContainer.Current.GetObject<IIconLibrary>()); }
        }

        /// <summary>
        /// A freshly loaded icon library; the one the image list was filled from stays until the
        /// caller has moved its icons over.
        /// </summary>
        public static IIconLibrary Reload()
        {
            return ServiceContainer.Current.GetObject<IIconLibrary>();
        }
    }
}
