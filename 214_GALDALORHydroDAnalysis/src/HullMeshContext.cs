using System;
using GALDALOR.HydroD.Analysis.Wasim;

using Position3D = GALDALOR.Sesam.Commons.Quantities.Position3D;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// HullMeshContext
    /// </summary>
    [Serializable]
    public class HullMeshContext
    {
        /// <summary>
        /// MinimumAspectRatio
        /// </summary>
        public Double MinimumAspectRatio { get; set; }

    
        /// <summary>
        /// Heaving
        /// </summary>
        public Double AddHeave { get; set; }

        /// <summary>
        /// Pitching
        /// </summary>
        public Double AddPitch { get; set; }

        /// <summary>
        /// Reference point for pitching and heaving
        /// </summary>
        public Position3D ReferencePoint { get; set; }

        /// <summary>
        /// Global origin
        /// </summary>
        public WasimAnalysisOptions.GlobalOriginType GlobalOriginType { get; set; }

        /// <summary>
        /// Stored as given; nothing here checks or parses it.
        /// </summary>
        public String SectionModel { get; set; }


        /// <summary>
        /// Nullable, so an unset value stays distinct from zero.
        /// </summary>
        public Double? AP { get; set; }

        public Double? Zwl { get; set; }

        public Double? FP { get; set; }

        /// <summary>
        /// Null means no value was given, which is different from an explicit zero.
        /// </summary>
        public Double? Trim { get; set; }


        /// <summary>
        /// Null means no value was given, which is different from an explicit zero.
        /// </summary>
        public Double? Heel { get; set; }

    }
}
