using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// Defines how the initial filling fractions for internal compartment fluids are to be calculated
    /// </summary>
    [PublicAPI]
    public enum CompartmentFluidDistributionMethod
    {
        /// <summary>
        /// Initial filling fractions are computed using CenterFirst loading: filling starts in the center
        /// of the hull and the bilge, and ends in the outer ends.
        /// </summary>
        CenterFirst,
        /// <summary>
        /// Initial filling fractions are computed using a uniform loading rule: The initial filling
        /// fractions for all compartments are computed by starting with a uniform filling level,
        /// uniformly. The filling level is computed such that the draught corresponds to the 
        /// compartment's initial filling fraction and the free surface moment adjusters of all
        /// compartments with free surface (i.e. not completely filled) are zero.
        /// </summary>
        Uniform,
        /// <summary>
        /// Initial filling fractions are provided by the user, or uniform filling fractions with each compartment's
        /// initial filling fraction is used unless modified by the user.
        /// </summary>
        Custom,
    }

    /// <summary>
    /// Defines how internal compartment fluids are to be redistributed when one or more ballast tanks is damaged
    /// </summary>
    [PublicAPI]
    public enum CompartmentFluidRedistributionMethod
    {
        /// <summary>
        /// Internal compartment fluids are redistributed by using the FillCenterDrainOuter method: Ballast destination
        /// tanks are filled starting in the tanks closest to the center of the ship and moving to the outer tanks, and
        /// damaged tanks are drained starting at the outer tanks and moving to the tanks closest to the center of the
        /// ship.
        /// </summary>
        FillCenterDrainOuter = 0,
        /// <summary>
        /// Internal compartment fluids are redistributed by adjusting several degrees of freedom, so that
        /// trim, heel, weight, and buoyancy remain (essentially) unchanged, while at same time redistributing
        /// fluid levels to minimize the ship's air-in-tank moment produced by ballast tanks with free surface.
        /// </summary>
        /// <remarks>
        /// As the name implies, this function balances 3 ship properties (heel, trim and waterline), which means
        /// it balances 3 static stability properties (mass and G, buoyancy and B, and free surface moment).
        /// </remarks>
        Balance3 = 1,
        /// <summary>
        /// Internal compartment fluids are redistributed by using the FillCenterDrainOuter method to adjust draught
        /// and mass and static stability properties.  Then free surface moment is minimized by slashing and emptying
        /// tanks on a trial-and-error basis, while still maintaining the same mass and static stability.
        /// </summary>
        Combined = 2,
    }
}
