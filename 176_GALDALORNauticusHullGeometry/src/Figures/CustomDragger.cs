using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    /// <summary>
    /// The drawing's default pointer behaviour: the common dragger (select, drag nodes, rubberband box) for a view
    /// that tells its view case and its projection; the pickers derive from it.
    /// </summary>
    public class CustomDragger : CommonDragger
    {
        public CustomDragger()
        {
        }

        public CustomDragger(IViewCaseProvider viewCaseProvider, IProjection2DProvider projection2DProvider)
        {
            ViewCaseProvider = viewCaseProvider;
            Projection2DProvider = projection2DProvider;
        }

        public IViewCaseProvider ViewCaseProvider { get; }

        public IProjection2DProvider Projection2DProvider { get; }

        /// <summary>Raised with true when the pointer is over a place where the action would fail.</summary>
        public event CustomDraggerChangeCursorHandler ChangeCursorEvent;

        protected void OnChangeCursor(bool error) => ChangeCursorEvent?.Invoke(error);
    }
}
