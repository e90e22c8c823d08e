using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.Plugin.Model
{
    /// <summary>
    /// Class used to set and get the last used view from a workspace.
    /// Used for restoring view when opening a workspace.
    /// </summary>
    public class ViewContext
    {
        /// <summary>
        /// Contains the views for each system. Each physical model will have its own modelview.
        /// Primarily used in Sesam.
        /// </summary>
        private List<ModelView> _modelViews = new List<ModelView>();

        /// <summary>
        /// Contructor for ViewContext. Creates a default model view.
        /// </summary>
        public ViewContext()
        {
            // The list always holds at least this default view.
            var modelView = ModelView.CreateDefaultModelView();
            _modelViews.Add(modelView);
        }
        public ModelView GetCurrentModelView()
        {
            // Only the first model view is returned. The constructor guarantees it exists.
            return _modelViews[0];
        }
        public void ReleaseObjects()
        {
            // Releases the selected-object references in every stored view.
            foreach (var modelView in _modelViews)
            {
                modelView.ReleaseObjects();
            }
        }
    }
}
