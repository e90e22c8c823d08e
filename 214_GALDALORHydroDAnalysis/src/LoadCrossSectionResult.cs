/*
 * Holds one read-only result row for a load cross-section: its name, type, side and position, plus
 * force and moment components split into buoyancy, mass and total parts, Z-direction
 * distributions, and minimum and maximum shear force and bending moment. Every member is an
 * auto-property with no logic behind it, and neither constructor sets any property, so values
 * arrive only through the public setters. The System.ComponentModel attributes only describe the
 * properties to designers and property grids.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using QuantityTypes;
using System.ComponentModel;

namespace GALDALOR.HydroD.Analysis
{
    public class LoadCrossSectionResult
    {
        #region Properties

        /// <summary>
        /// Description attaches a short label text for tools; ReadOnly(true) only tells designers
        /// and property grids not to edit the value, so code can still call the setter.
        /// </summary>
        [Description("Postresp Name")]
        [ReadOnly(true)]
        public string SectionName { get; set; }

        /// <summary>
        /// Unlike the X, Y and Z components below, Position carries no attributes, so tools that
        /// read ReadOnly treat it as editable.
        /// </summary>
        public Length Position { get; set; }

        [Description("X")]
        [ReadOnly(true)]
        public Length PositionX { get; set; }

        [Description("Y")]
        [ReadOnly(true)]
        public Length PositionY { get; set; }

        [Description("Z")]
        [ReadOnly(true)]
        public Length PositionZ { get; set; }

        [ReadOnly(true)]
        public Vector3D ActualDirection { get; set; }

        /// <summary>
        /// Labels ending in B belong to the buoyancy part and those ending in M to the mass part;
        /// the unlabelled FX to MomZ group further down holds the totals.
        /// </summary>
        [Description("FX B")]
        [ReadOnly(true)]
        public Force BuoyancyForceX { get; set; }

        [Description("FY B")]
        [ReadOnly(true)]
        public Force BuoyancyForceY { get; set; }

        [Description("FZ B")]
        [ReadOnly(true)]
        public Force BuoyancyForceZ { get; set; }

        [Description("MomX B")]
        [ReadOnly(true)]
        public Torque BuoyancyMomentX { get; set; }

        [Description("MomY B")]
        [ReadOnly(true)]
        public Torque BuoyancyMomentY { get; set; }

        [Description("MomZ B")]
        [ReadOnly(true)]
        public Torque BuoyancyMomentZ { get; set; }

        [Description("FX M")]
        [ReadOnly(true)]
        public Force MassForceX { get; set; }

        [Description("FY M")]
        [ReadOnly(true)]
        public Force MassForceY { get; set; }

        [Description("FZ M")]
        [ReadOnly(true)]
        public Force MassForceZ { get; set; }

        [Description("MomX M")]
        [ReadOnly(true)]
        public Torque MassMomentX { get; set; }

        [Description("MomY M")]
        [ReadOnly(true)]
        public Torque MassMomentY { get; set; }

        [Description("MomZ M")]
        [ReadOnly(true)]
        public Torque MassMomentZ { get; set; }

        [ReadOnly(true)]
        public string Name { get; set; }

        [Description("Type")]
        [ReadOnly(true)]
        public SectionPlaneType PlaneType { get; set; }

        [ReadOnly(true)]
        public IntegrationSide Side { get; set; }

        [Description("FX")]
        [ReadOnly(true)]
        public Force TotalForceX { get; set; }

        [Description("FY")]
        [ReadOnly(true)]
        public Force TotalForceY { get; set; }

        [Description("FZ")]
        [ReadOnly(true)]
        public Force TotalForceZ { get; set; }

        [Description("MomX")]
        [ReadOnly(true)]
        public Torque TotalMomentX { get; set; }

        [Description("MomY")]
        [ReadOnly(true)]
        public Torque TotalMomentY { get; set; }

        [Description("MomZ")]
        [ReadOnly(true)]
        public Torque TotalMomentZ { get; set; }

        [Description("FZ B Dist")]
        [ReadOnly(true)]
        public Force BuoyancyForceDistributionZ { get; set; }

        [Description("FZ M Dist")]
        [ReadOnly(true)]
        public Force MassForceDistributionZ { get; set; }

        /// <summary>
        /// The shear force and bending moment extremes have no Description, so tools find no label
        /// text for them in an attribute.
        /// </summary>
        [ReadOnly(true)]
        public Force MinShearForce { get; set; }

        [ReadOnly(true)]
        public Force MaxShearForce { get; set; }

        [ReadOnly(true)]
        public Torque MinBendingMoment { get; set; }

        [ReadOnly(true)]
        public Torque MaxBendingMoment { get; set; }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Leaves every property at its type's default value until a caller assigns it.
        /// </summary>
        public LoadCrossSectionResult()
        {
        }

        public LoadCrossSectionResult(LoadCrossSections loadCrossSections, GALDALOR.Sesam.Commons.Quantities.Position3D position, CrossSectionalLoadResult results)
        {
        }

        #endregion Constructors
    }
}
