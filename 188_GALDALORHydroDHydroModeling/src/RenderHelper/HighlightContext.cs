using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling.RenderHelper
{
    /// <summary>
    /// Pre-computes highlight keys for filtered selection highlighting during content rendering.
    /// 
    /// Only highlighted objects of the element type that pass the optional filter contribute
    /// keys, so renderers can tell which cached keys belong to highlighted elements.
    /// </summary>
    public class HighlightContext<TElement, TKey>
    {
        /// <summary>
        /// Snapshot of the highlighted workspace objects taken at construction; null when the
        /// render state or its highlight set is missing, so later highlight changes are not seen by
        /// this instance.
        /// </summary>
        private readonly HashSet<object> highlightedObjects;
        /// <summary>
        /// Stays null unless at least one object was highlighted, which makes ShouldSkip return
        /// false for every key in that case.
        /// </summary>
        private readonly HashSet<TKey> highlightedKeys;

        public HighlightContext(
            RenderOptions options,
            Func<TElement, TKey> keySelector,
            Func<TElement, bool>? filter = null)
        {
            // Copies the highlight set into a new HashSet so lookups in IsHighlighted use set
            // membership.
            highlightedObjects = options.State?.HighlightedWorkspaceObjects is null ? null
                : [.. options.State.HighlightedWorkspaceObjects];

            if (highlightedObjects?.Count > 0)
            {
                highlightedKeys = [];
                // Objects of another type, or ones rejected by the filter, add no key; a missing
                // filter accepts every element.
                foreach (var obj in highlightedObjects)
                {
                    // Several highlighted elements may share one key; the set keeps it once.
                    if (obj is TElement element && (filter?.Invoke(element) ?? true))
                        highlightedKeys.Add(keySelector(element));
                }
            }
        }

        public bool HasHighlights => highlightedObjects?.Count > 0;

        /// <summary>
        /// Membership uses the default equality of the stored objects, so the element must be the
        /// same object or compare equal to a highlighted one.
        /// </summary>
        public bool IsHighlighted(TElement element) =>
            highlightedObjects?.Contains(element) ?? false;

        /// <summary>
        /// Returns true when the element itself is not highlighted but its key belongs to a highlighted element.
        /// </summary>
        public bool ShouldSkip(TElement element, TKey key) =>
            !IsHighlighted(element) && (highlightedKeys?.Contains(key) ?? false);
    }
}
