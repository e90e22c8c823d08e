using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Selection changed event arguments
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor for the class
        /// </summary>
        /// <param name="addedToSelection"></param>
        /// <param name="removedFromSelection"></param>
        public SelectionChangedEventArgs(IEnumerable<Model> addedToSelection, IEnumerable<Model> removedFromSelection)
        {
            // Either list may be null; Select passes null for removed models and DeSelect and
            // ClearSelection pass null for added ones.
            AddedToSelection = addedToSelection;
            RemovedFromSelection = removedFromSelection;
        }

        /// <summary>
        /// Added to the selection
        /// </summary>
        public IEnumerable<Model> AddedToSelection { get; private set; }

        /// <summary>
        /// Removed from the selection
        /// </summary>
        public IEnumerable<Model> RemovedFromSelection { get; private set; }
    }
}
