/*
 * Plain data holders that group a UV segment with the plates, stiffeners, cut-outs and girders on
 * it, plus its split selection and start and end values. No list is created by default, so each
 * list may be null until it is assigned.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class SegmentWithScantlings
    {
        public UVSegment Segment { get; set; }
        public bool IsSelectedForSplit { get; set; }
        public double StartSegment { get; set; }
        public double EndSegment { get; set; }

        public List<ScantlingsItemOnSegment> Plates { get; set; }
        public List<ScantlingsItemOnSegment> Stiffeners { get; set; }
        public List<CutOut> CutOuts { get; set; }
        public List<GirderItem> Girders { get; set; }
    }
    public class ScantlingsItemOnSegment
    {
        public ScantlingsObjectBase Item { get; set; }
        /// <summary>
        /// Paired with Item to place a scantling along its segment.
        /// </summary>
        public double DistanceFromSegmentStart { get; set; }
    }

    public class GirderItem
    {
        public object girder { get; set; }
        public bool SnapPanelUDefined { get; set; }
        public bool SnapPanelVDefined { get; set; }
    }
}
