/*
 * A composite model that owns a selection manager and forwards selection queries and hits to it.
 * Each constructor creates a DefaultSelectionManager with yellow highlighting. The public setter
 * lets callers replace the manager, and each member checks it for null, doing nothing or returning
 * null when it is absent.
 */
using System.Collections.Generic;
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Models
{
    public class SelectableCompositeModel : CompositeModel, IPartSelection
    {
        public ISelectionManager SelectionManager { get; set; }

        public SelectableCompositeModel(IGraphicsFactory factory)
            : base(factory)
        {
            SelectionManager = new DefaultSelectionManager(factory, Colors.Yellow);
        }

        public SelectableCompositeModel(IGraphicsFactory factory, params Model[] children)
            : base(factory, children)
        {
            SelectionManager = new DefaultSelectionManager(factory, Colors.Yellow);
        }

        public SelectableCompositeModel(IGraphicsFactory factory, IEnumerable<Model> children)
            : base(factory, children)
        {
            SelectionManager = new DefaultSelectionManager(factory, Colors.Yellow);
        }

        public void ClearSelection()
        {
            SelectionManager?.ClearSelection();
        }

        /// <summary>
        /// Returns the same selected-model sequence as GetSelectedPartModels, typed as object.
        /// </summary>
        public object GetSelectedInformation()
        {
            return SelectionManager?.GetSelectedModels();
        }

        public IEnumerable<Model> GetSelectedPartModels()
        {
            return SelectionManager?.GetSelectedModels();
        }

        public void HandleHits(PointHitTestResult hitTestResult, SelectionModifier modifier)
        {
            var hitModel = hitTestResult.Model;
            // A hit without a model leaves the selection unchanged.
            if (hitModel == null)
            {
                return;
            }

            // The hit model is wrapped in a one-item list because the manager's Select takes a
            // collection along with the modifier.
            var models = new List<Model>
                         {
                             hitModel
                         };

            SelectionManager?.Select(models, modifier);
        }
    }
}
