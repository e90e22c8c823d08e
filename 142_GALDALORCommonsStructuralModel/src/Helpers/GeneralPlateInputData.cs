using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using System.Collections.Generic;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// Describes the input args contributed to a plate topology
    /// </summary>
    public sealed class GeneralPlateInputData
    {
        /// <summary>
        /// The thickness of plate
        /// </summary>
        public LengthParameter Thickness { get; set; }

        /// <summary>
        /// The plate's material side
        /// </summary>
        public EnumMaterialSides MaterialSide { get; set; }
        
        /// <summary>
        /// The material reference number of the plate
        /// </summary>
        public int Material { get; set; }
        
        /// <summary>
        /// The panel that plate is part of
        /// </summary>
        public Panel Panel { get; set; }

        /// <summary>
        /// The seams of the plate
        /// </summary>
        public List<PlateSeamLimit> Seams { get; set; }

        /// <summary>
        /// The limits of the plate
        /// </summary>
        public List<SurfaceObjectLimitData> Limits { get; set; }
    }
}
