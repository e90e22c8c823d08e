using System;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Context for WaveChar mesh
    /// </summary>
    [Serializable]
    public class FreeSurfaceMeshContext
    {
        /// <summary>
        /// Extension of the waterline
        /// </summary>
        public Double?  ExtensionOfWaterline   { get; set; }
        /// <summary>
        /// AspectRatioRadialGrid
        /// </summary>
        public Double   AspectRatioRadialGrid  { get; set; }
        /// <summary>
        /// Total mesh radius as expansion.
        /// </summary>
        public Double   TotalMeshRadius        { get; set; }
        /// <summary>
        /// Number of elements along waterline
        /// </summary>

        public Int32?  NumberOfElementsAlongWaterline { get; set; }
        /// <summary>
        /// Minimum number of panels across wake sheet
        /// </summary>
        public Int32 MinimumNumberOfPanelsAcrossWakeSheet { get; set; }
        /// <summary>
        /// Enforce wake sheet panels at the free surface
        /// </summary>
        public Boolean EnforceWakeSheet { get; set; } = true;

        /// <summary>
        /// Minimum number of panels between hulls
        /// </summary>
        public Int32 MinimumNumberOfPanelsBetweenHulls  { get; set; }

        /// <summary>
        /// Mesh refinement region near hull
        /// </summary>
        public Boolean MeshRefinementRegionNearHull { get; set; } = true;

        /// <summary>
        /// Size of refined region.
        /// </summary>
        public Double SizeOfRefinedRegion { get; set; }


        /// <summary>
        /// Number of elements in refined region.
        /// </summary>
        public Int32? NumberOfElementsInRefinedRegion { get; set; }
    }
}
