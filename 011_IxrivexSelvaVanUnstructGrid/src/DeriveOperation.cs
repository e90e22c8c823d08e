namespace Ixrivex.SelvaVan.UnstructGrid {
    /// <summary>
    /// Operation to be applied to simulation results
    /// </summary>
    public enum DeriveOperation {
        // Basic modes
        /// <summary>No operation applied, data is used directly</summary>
        NOT_DERIVED,

        // Vector modes
        /// <summary>X component extracted from vector data</summary>
        X_COMPONENT,
        /// <summary>Y component extracted from vector data</summary>
        Y_COMPONENT,
        /// <summary>Z component extracted from vector data</summary>
        Z_COMPONENT,
        /// <summary>Magnitude computed from vector data</summary>
        MAGNITUDE,

        // Symmetric Tensor Modes
        /// <summary>X-X component extracted from symmetric tensor data</summary>
        XX_COMPONENT,
        /// <summary>Y-Y component extracted from symmetric tensor data</summary>
        YY_COMPONENT,
        /// <summary>Z-Z component extracted from symmetric tensor data</summary>
        ZZ_COMPONENT,
        /// <summary>X-Y component extracted from symmetric tensor data</summary>
        XY_COMPONENT,
        /// <summary>Y-Z component extracted from symmetric tensor data</summary>
        YZ_COMPONENT,
        /// <summary>Z-X component extracted from symmetric tensor data</summary>
        ZX_COMPONENT,
        /// <summary>Von Mises value computed from symmetric tensor data</summary>
        VON_MISES,
        /// <summary>First principal computed from symmetric tensor data</summary>
        FIRST_PRINCIPAL,
        /// <summary>Second principal computed from symmetric tensor data</summary>
        SECOND_PRINCIPAL,
        /// <summary>Third principal computed from symmetric tensor data</summary>
        THIRD_PRINCIPAL,
        /// <summary>First principal vector computed from symmetric tensor data</summary>
        FIRST_PRINCIPAL_VECTOR,
        /// <summary>Second principal vector computed from symmetric tensor data</summary>
        SECOND_PRINCIPAL_VECTOR,
        /// <summary>Third principal vector computed from symmetric tensor data</summary>
        THIRD_PRINCIPAL_VECTOR,

        // Misc modes
        DISPLACEMENT_VECTOR, // Deformed position

        /// <summary>An unknown derive operation was supplied</summary>
        UNKNOWN_DERIVE_OPERATION = 99
    }
}
