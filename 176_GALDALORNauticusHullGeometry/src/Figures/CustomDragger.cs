using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DynamicGeometry;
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

        /// <summary>Raised when a drag of UV nodes ends, with the moved nodes (a plain drag keeps their master-slave
        /// links: false).</summary>
        public event Action<IEnumerable<GrUVNode>, bool> NodesMoved;

        /// <summary>Whether a click on overlapping figures lists them to choose the one to select.</summary>
        public bool UseSelectionList { get; set; }

        public override void MouseDown(object sender, MouseButtonEventArgs e)
        {
            base.MouseDown(sender, e);
            if (!UseSelectionList || e.LeftButton != MouseButtonState.Pressed) return;
            var foundItems = HitTestMany(Coordinates(e)).ToList();
            if (foundItems.Count > 1)
            {
                AskWhatToSelect(foundItems, figure =>
                {
                    found = figure;
                    UpdateSelection();
                    Drawing.RaiseSelectionChanged();
                });
            }
        }

        public override void MouseUp(object sender, MouseButtonEventArgs e)
        {
            var movedNodes = startedMoving ? moving.OfType<GrUVNode>().ToList() : new List<GrUVNode>();
            base.MouseUp(sender, e);
            if (movedNodes.Count > 0) NodesMoved?.Invoke(movedNodes, false);
        }

        /// <summary>Clears the tooltip the pointer left on the drawing's canvas.</summary>
        public void ResetHighlightedAndTooltip(DrawingControl drawingControl)
        {
            if (ParentCanvas != null) ParentCanvas.ToolTip = null;
        }

        /// <summary>Ends a rubberband box still being drawn when the pointer leaves the drawing.</summary>
        public void ProcessRubberbandBox() => ResetRubberbandBox();

        /// <summary>The context menu's context for the figures selected in the drawing, for a context command started
        /// from the ribbon.</summary>
        public ContextMenuContext BuildContext()
        {
            var workspace = GALDALOR.Commons.Plugin.Model.PluginWorkspace.CurrentInstance();
            var undoRedoService = GALDALOR.Commons.ComponentModel.ServiceContainer.Current.Resolve<GALDALOR.Commons.ModelCore.IUndoRedoService>();
            return new ContextMenuContext(Drawing.GetSelectedFigures(), undoRedoService, Drawing, workspace, null, ViewCaseProvider, Projection2DProvider);
        }
    }
}
