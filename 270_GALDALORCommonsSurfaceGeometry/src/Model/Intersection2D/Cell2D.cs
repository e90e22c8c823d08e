/*
 * Holds the segments bounding a 2D cell and its owning compartment, and serializes to JSON only
 * the SegmentIds of its Segment2D entries. Reading JSON stores those IDs as pending, and
 * ResolveSegmentReferences must turn them back into segment objects before the cell is used.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D
{
    [Serializable]
    public class Cell2D : ICell2D
    {
        private List<ISegment2D> _segments = new List<ISegment2D>();

        [JsonIgnore]
        public IList<ISegment2D> Segments => _segments;

        /// <summary>
        /// Segment IDs for lazy loading — populated by JSON deserializer, resolved later.
        /// </summary>
        [JsonIgnore]
        internal List<int>? _pendingSegmentIds;

        [JsonPropertyName("SegmentIds")]
        public List<int> SegmentIdsJson
        {
            // Only Segment2D entries have IDs, so other ISegment2D kinds are left out of the JSON.
            get => _segments.OfType<Segment2D>().Select(s => s.SegmentId).ToList();
            // Setting this leaves Segments untouched until the IDs are resolved.
            set => _pendingSegmentIds = value;
        }

        /// <summary>
        /// Resolves pending segment IDs into actual Segment2D references.
        /// Must be called before any spatial operations.
        /// </summary>
        internal void ResolveSegmentReferences(Dictionary<int, Segment2D> segmentLookup)
        {
            // Without pending IDs the call does nothing, so repeating it is harmless.
            if (_pendingSegmentIds == null) return;

            _segments.Clear();
            foreach (int id in _pendingSegmentIds)
            {
                // IDs missing from the lookup are skipped, so the list can end up shorter than the
                // ID list.
                if (segmentLookup.TryGetValue(id, out var seg))
                    _segments.Add(seg);
            }
            _pendingSegmentIds = null;
        }

        [JsonIgnore]
        public ICompartment2D Compartment2D { get; set; }
 
    }
}
