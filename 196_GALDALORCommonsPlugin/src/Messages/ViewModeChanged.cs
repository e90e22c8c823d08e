using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Commons.Plugin.Messages
{
    /// <summary>
    ///     Message class for the view model
    /// </summary>
    public class ViewModeChanged
    {
        /// <summary>
        /// The object that raised the change; receivers can compare it to themselves to skip their
        /// own messages.
        /// </summary>
        public object Sender { get; set; }

        /// <summary>
        ///     New Mode which must not be null
        /// </summary>
        public PanelViewModeEnum NewMode { get; set; }

        /// <summary>
        ///     Holds the case for views that have cases may be null if not
        /// </summary>
        public IViewCase NewViewCase { get; set; }

        /// <summary>
        ///     Represents the item the view is presenting.
        ///     In Team Geometry edit case this is the GeometryModelItem, for any 3DP views it is the current model
        /// </summary>
        public IWorkspaceItem Item { get; set; }

        /// <summary>
        /// Did this change show a 2D view
        /// </summary>
        public bool Is2d
        {
            // Any message without a view case counts as 2D, so a view that has cases must always
            // set NewViewCase or it will be reported as 2D.
            get { return NewViewCase == null; }
        }

        public bool ForceUpdate { get; set; }
    }
}
