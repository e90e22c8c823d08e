namespace Ixrivex.SelvaVan.UnstructGrid {
    /// <summary>
    /// Describing the type of result available
    /// </summary>
    public enum ResultType {
        /// <summary>
        /// A scalar value
        /// </summary>
        SCALAR = 1,

        /// <summary>
        /// A generic vector of 3 scalars
        /// </summary>
        VECTOR = 2,

        /// <summary>
        /// A deformation vector of 3 scalars
        /// </summary>
        DISPLACEMENT = 3,

        /// <summary>
        /// Special Symmetric Tensor containing 6 scalars
        /// </summary>
        SYMMETRIC_TENSOR = 4,

        /// <summary>
        /// Scalar where value {0,1} are used for discrete visibility
        /// </summary>
        VISIBILITY = 5,

        /// <summary>
        /// Used for Element Id's as one of the 5 basic possibilities
        /// </summary>
        ELEMENT = 6,

        /// <summary>
        /// Used for cells without results
        /// </summary>
        NO_RESULT_TYPE = 7,

        /// <summary>
        /// Obtained from reader on unrecognized type
        /// </summary>
        UNKNOWN_RESULT_TYPE = 99
    }
}
