namespace GALDALOR.Nauticus.Hull.R3DB
{
    /// <summary>
    /// Boundary condition types as defined for DOF direction of r3db xml.
    /// </summary>
    public enum BoundaryConditionEnum
    {
        /// <summary>
        /// The values start at 1 rather than 0, so the default of this enum is not a named member.
        /// </summary>
        Free=1,
        Fixed=2,
        Spring=3,
        Displacement=4
    }

    /// <summary>
    /// Which component to use as sigma_nx in PT1 buckling check
    /// </summary>
    public enum ResponseComponentEnum
    {
        // Store these as int values to comply with beam building xml-reading routines
        sig_Nx = 1,             // Normal stress, x (part of sig_x)
        sig_My_top = 2,			// Normal stress, y (part of sig_x)
        sig_My_bot = 3,			// Normal stress, y (part of sig_x)
        tau_Qz = 4,				// Shear stress, z (part of sig_xz)
        // Beam section forces (scaled by 1e-6 in R3DBBeamResponse.GetResponse) and relative stresses
        axial = 5,
        shear = 6,
        momentAboutSecondaryAxis = 7,
        momentAboutPrimaryAxis = 8,
        NRel = 9,
        NRelXX = 10,
        NRelYY = 11,
        TauRelYZ = 12
    }

    /// <summary>
    /// Indication of how to treat existing items of the same name
    /// </summary>
    public enum FileImportSetting
    {
        /// <summary>
        /// The comments on these members describe their intended behaviour, which this code does
        /// not enforce.
        /// </summary>
        ExtendExistingModel, // Deletes all items in target model, except for support points. Adds all found items, overwriting existing ones with same name
        UpdateExistingItemsOnly, // Overwrites loadcases, section properties and plate dimensions in model. New items are ignored
        UpdateExistingAddNewItems, // Overwrites loadcases, section properties and plate dimensions in model and adds new support points, section properties and plate dimensions existing in path
        FILTERED // the rule calculator's PSM grillage export (155): only the items it filtered in
    }
}
