namespace Ixrivex.SelvaVan.UnstructGrid {
    /// <summary>
    /// Use Engineering Strain (shear factor 2 used in strains) or
    /// Standart infinitesimal Strain (pure tensor values)
    /// </summary>
    public enum StrainType {
        /// <summary>
        /// Is indicating that strain factors are defined according to the engineering notion
        /// </summary>
        ENGINEERING_STRAIN = 1,
        /// <summary>
        /// Pure tensor values with no factor 2 on the shear terms. Engineering shear strain is
        /// twice this tensor shear value.
        /// </summary>
        STANDARD_STRAIN = 2,
        NO_STRAIN_TYPE = 99
    }
}
