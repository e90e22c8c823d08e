namespace GALDALOR.Nauticus.Hull.CrossSection {
    /// <summary>
    /// Defines a buckling panel
    /// </summary>
    public class MBuckPanel : MPanelObject {
        /// <summary>
        /// Contains the first stiffeners spanning the buckling panel, these panels are in the same long. position
        /// </summary>
        public int iStFirst;
        /// <summary>
        /// Number of stiffeners that spans the buckling panel
        /// </summary>
        public int nStifReg;
    }
}
