using System.Collections.Generic;

namespace OcxConceptModel.OcxConceptModel
{
    /// <summary>
    /// A collection of surfaces typically defined by stiffeners (keels, e.g.) or seams (flats)
    /// </summary>
    public class Panel : PanelBase
    {
        /// <summary>
        /// Plates provides explicitly the information related to the seam in steel. A min of two plates are required to construct a seam.
        /// </summary>
        public List<Seam> Seams { get; set; }
        /// <summary>
        /// Plates provides explicitly the information related to the plate in steel.
        /// </summary>
        public List<Plate> Plates { get; set; }
        /// <summary>
        /// Plates provides explicitly the information related to the pillars in steel.
        /// </summary>
        public List<Pillar> Pillars { get; set; }
        /// <summary>
        /// Plates provides explicitly the information related to the brackets in steel.
        /// </summary>
        public List<Bracket> Brackets { get; set; }
        /// <summary>
        /// Tightness robustly defines the area that is effectively bounded by a side shell panel
        /// </summary>
        public Tightness Tightness { get; set; }
    }
}
