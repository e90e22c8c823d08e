/*
 * Data holders with no behaviour: AdjustItem records an item with its adjust position, cut widths
 * and start and end distances, and TrvStiffenerItemGroup pairs a StiffenerGroup with
 * TrvStiffenerItem entries holding a stiffener, its distances and a direction flag.
 */
using GALDALOR.Commons.StructuralModel.Model;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Helpers
{
    public class AdjustItem
    {
        public object Item { get; set; }
        public AdjustItemEnum AdjustPos { get; set; }
        public double CutStartWidth { get; set; }
        public double CutEndWidth { get; set; }
        public double CutStartWidthOnSelectedSegment { get; set; }
        public bool InPanelDirection { get; set; }
        public double StartDistance { get; set; }
        public double EndDistance { get; set; }
    }

    public class TrvStiffenerItemGroup
    {
        public StiffenerGroup Item { get; set; }
        /// <summary>
        /// Get-only and created empty, so callers add stiffeners to this list rather than replacing
        /// it.
        /// </summary>
        public List<TrvStiffenerItem> Stiffeners { get; } = new List<TrvStiffenerItem>();
    }

    public class TrvStiffenerItem
    {
        public Stiffener Item { get; set; }
        public double StartDist { get; set; }
        public double EndDist { get; set; }
        public bool InPanelDirection { get; set; }
    }
}
