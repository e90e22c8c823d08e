namespace Ixrivex.SelvaVan.UnstructGrid {
    /// <summary>
    /// Defines the locations at which a result Scalar is defined.
    /// </summary>
    public enum ResultMapping {
        /// <summary>
        /// N Results per grid, 1 per node in the grid
        /// </summary>
        PER_NODE = 1,

        /// <summary>
        /// 1 Result per grid, defined per cell
        /// </summary>
        PER_ELEMENT = 2,

        /// <summary>
        /// N Results per grid, 1 per node in each cell in the grid
        /// </summary>
        PER_ELEMENT_NODE = 3,

        /// <summary>
        /// N Results per grid, 1 per "cell side" in the grid.
        /// Allows representing multiple non-continuous results per node.
        /// </summary>
        PER_ELEMENT_SURFACE = 4,

        /// <summary>
        /// Placeholder for a mapping that was not recognised. It is set to 99, apart from the valid
        /// range 1 to 4, so new mappings can be added without reaching it.
        /// </summary>
        UNKNOWN_MAPPING = 99
    }
}
