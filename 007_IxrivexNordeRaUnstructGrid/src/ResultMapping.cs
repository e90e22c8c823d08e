namespace Ixrivex.NordeRa.UnstructGrid
{
    /// <summary>
    /// Mapping onto the grid.
    /// </summary>
    public enum ResultMapping
    {
        /// <summary>
        /// Values defined pr ordinary element node, one value per node shared by multiple elements 
        /// will be averaged. 
        /// </summary>
        PER_NODE = 1,

        /// <summary>
        /// Values defined pr element, corner values are same as element values
        /// </summary>
        PER_ELEMENT = 2,

        /// <summary>
        /// Values pr element node, unaveraged
        /// </summary>
        PER_ELEMENT_NODE = 3,

        /// <summary>
        /// Values pr element surface with identical values. Typically used for convective heat/mass
        /// </summary>
        PER_ELEMENT_SURFACE = 4,

        /// <summary>
        /// Unknown mapping
        /// </summary>
        UNKNOWN_MAPPING = 99
    };
}
