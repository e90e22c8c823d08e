/*
 * Carries index/flag pairs and a keep-first-part flag for a panel split. NumberOfSplits is the
 * list's count at construction and does not follow later changes to the list.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceConcepts.Helpers
{
    public class SplitPanelInfo
    {
        public List<KeyValuePair<int, bool>> Indices { get; }
        public bool KeepFirstPart { get; }
        public int NumberOfSplits { get; }
        public SplitPanelInfo(List<KeyValuePair<int, bool>> indices, bool keepFirstPart)
        {
            Indices = indices;
            KeepFirstPart = keepFirstPart;
            NumberOfSplits = indices.Count;
        }
    }
}
