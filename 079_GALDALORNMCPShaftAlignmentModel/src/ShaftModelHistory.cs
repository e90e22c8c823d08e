// Description: Record history data model.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.ShaftAlignment.Model {
    /// <summary>
    /// Record history data model
    /// </summary>
    public class ShaftModelHistory {
        #region Fields

        /// <summary>
        /// Upper bound on stored items. When it is 0, the trim step in AddChange removes each item
        /// right after it is added. The parameterless constructor sets no practical bound.
        /// </summary>
        private readonly int _maxItems;
        /// <summary>
        /// Compared by reference via IndexOf. A null or removed item gives index -1, which means
        /// "before the first item".
        /// </summary>
        private HistoryItem _currentItem;
        private readonly List<HistoryItem> _history = new List<HistoryItem>();

        #endregion

        public ShaftModelHistory() {
            this._maxItems = int.MaxValue;
        }

        public ShaftModelHistory(int maxItems) {
            this._maxItems = maxItems;
        }

        #region Public Methods

        /// <summary>
        /// Adds a new change to the history.
        /// </summary>
        /// <param name="model">The current model</param>
        /// <param name="change">Description of the change</param>
        public void AddChange(DataModel model, string change) {
            HistoryItem item = new HistoryItem(model, change);

            // if current item is not the last item, delete the following items
            int currentItemIndex = _history.IndexOf(_currentItem);
            // Drops the redo branch after the current item. With 5 items and the current one at
            // index 2, indices 4 and 3 go, then the new item makes 4. At index -1, every item is
            // removed.
            for (int i = _history.Count - 1; i > currentItemIndex; i--) {
                _history.RemoveAt(i);
            }

            _history.Add(item);
            _currentItem = item;

            // only store the maximum number of changes
            if (_history.Count > _maxItems) {
                // Only the oldest item goes. _currentItem is a reference, so it still points to
                // the new last item.
                _history.RemoveAt(0);
            }
        }

        /// <summary>
        /// Undos the last change
        /// </summary>
        /// <returns>The previous model</returns>
        public HistoryItem GetPreviousModel() {
            int currentItemIndex = _history.IndexOf(_currentItem);

            // At the first item this returns null and clears the current item. A later redo then
            // starts again from item 0.
            HistoryItem item = currentItemIndex <= 0 ? null : _history[currentItemIndex - 1];
            _currentItem = item;

            return item;
        }

        /// <summary>
        /// Redos the last change
        /// </summary>
        /// <returns>The next model</returns>
        public HistoryItem GetNextModel() {
            int currentItemIndex = _history.IndexOf(_currentItem);

            // From index -1 this returns item 0. At the last item it returns null and clears the
            // current item.
            HistoryItem item = currentItemIndex == _history.Count - 1 ? null : _history[currentItemIndex + 1];
            _currentItem = item;

            return item;
        }

        /// <summary>
        /// Determines if redo (next) operation is available
        /// </summary>
        /// <returns>True if redo (next) operation is available</returns>
        public bool CanRedo() {
            // Also true at index -1, which matches GetNextModel returning item 0.
            return _history.IndexOf(_currentItem) != (_history.Count - 1) && _history.Count != 0;
        }

        /// <summary>
        /// Determines if undo (previous) operation is available
        /// </summary>
        /// <returns>True if undo (previous) operation is available</returns>
        public bool CanUndo() {
            return _history.IndexOf(_currentItem) >= 1 && _history.Count >= 1;
        }

        #endregion
    }
}
