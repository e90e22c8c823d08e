using System.Collections.Generic;
using GALDALOR.Belvara.Commons.Hydro.Analysis;
using GALDALOR.Belvara.Commons.Hydro.ExecutionModel.Intersections;
using GALDALOR.Belvara.Commons.Quantities;

namespace GALDALOR.Belvara.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Holds the flooding-related state of one opening for a load case.
    /// </summary>
    public class Opening 
    {
        /// <summary>
        /// This field is exposed read-only through AnalysisOpening; no public setter assigns it.
        /// </summary>
        private AnalysisOpening analysisOpening;
        private LoadCase loadCase;

        public Opening() {}

        public AnalysisOpening AnalysisOpening
        {
            get { return analysisOpening; }
        }
        /// <summary>
        /// Gets or sets a collection of connected compartment numbers
        /// </summary>
        public List<int> ConnectedCompartments { get; set; }

        /// <summary>
        /// Gets whether there is at least one opening in weathertight state => intact or flooded.
        /// </summary>
        public bool IsWeathertight { get; set; } = true;

        /// <summary>
        /// Gets whether there is at least one opening in weathertight state => intact and connected to an intact compartment.
        /// This state is equal to "IntactCandidate" in the opening state diagram.
        /// </summary>
        public bool IsConnectedToIntactCompartment { get; set; } = true;
        /// <summary>
        /// Position is used to judge submergence relative to the waterline.
        /// </summary>
        public Position3D Position { get; set; }
        public string Name { get; set; }
        public string Id { get; set; }
            
        public Opening Clone()
        {
            return null;
        }

        public void Initialize(LoadCase lc) { }
        public override string ToString() { return null; }
    }
}
