using System.Linq;
using System.Runtime.CompilerServices;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// Information about a compartment.
    /// </summary>
    public class CompartmentInfo : ICompartmentInfo
    {
        /// <summary>
        /// Readonly, so the owning load case information is fixed for the lifetime of this
        /// instance.
        /// </summary>
        private readonly LoadCaseInfo loadCaseInfo;

        /// <summary>
        /// Heel, trim and yaw are the orientation under which the fluid properties below were last
        /// evaluated.
        /// </summary>
        private double heel;
        private double trim;
        private double yaw;
        /// <summary>
        /// Holds the free surface level from the previous update, kept separately from freeSurfaceZ
        /// so that the two levels can be compared between updates.
        /// </summary>
        private double previousFreeSurfaceZ;
        private double fillingFraction;
        /// <summary>
        /// Nullable, because the constructor lets the caller omit the cross section. A null value
        /// means no cross section was supplied.
        /// </summary>
        private Plane? crossSection;
        private IVolumeIntegrator compartmentPartVolumeIntegrator;
        /// <summary>
        /// The fixed free surface plane, used together with isCalculationDoneForFixedFreeSurface to
        /// track whether results already exist for that surface.
        /// </summary>
        private OrientedPlane fixedSurface;
        private ICompartment compartment;
        private Point3D fluidCenterOfGravity;
        private double fluidVolume;
        private double freeSurfaceArea;
        private Point3D freeSurfaceCenter;
        /// <summary>
        /// A two-dimensional tensor about the origin, unlike freeSurfaceMomentAboutAreaCenter,
        /// which is a one-dimensional array about the free surface area centre.
        /// </summary>
        private double[,] freeSurfaceMoment;
        private double[] freeSurfaceMomentAboutAreaCenter;
        private double freeSurfaceZ;
        /// <summary>
        /// The fields from here to momentOfAreaCorrection hold the stability corrections that this
        /// compartment contributes to the load condition.
        /// </summary>
        private double totalMassCorrection;
        private double displacementVolumeCorrection;
        private Point3D totalCogCorrection;
        private Point3D cobCorrection;
        /// <summary>
        /// A two-dimensional array, matching the tensor shape of freeSurfaceMoment.
        /// </summary>
        private double[,] secondMomentOfAreaTensorCorrection;
        private double waterplaneAreaCorrection;
        private Point3D momentOfAreaCorrection;
        /// <summary>
        /// Backing field for IsCalculationDoneForFixedFreeSurface.
        /// </summary>
        private bool isCalculationDoneForFixedFreeSurface;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompartmentInfo"/> class.
        /// </summary>
        /// <param name="loadCaseInfo">The load case information.</param>
        /// <param name="c">The compartiment.</param>
        /// <param name="crossSection">The cross section.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CompartmentInfo(LoadCaseInfo loadCaseInfo, ICompartment c, Plane? crossSection = null)
        {
            this.loadCaseInfo = loadCaseInfo;
            this.compartment = c;
            this.crossSection = crossSection;
        }

        /// <summary>
        /// Gets the compartment.
        /// </summary>
        public ICompartment Compartment { [MethodImpl(MethodImplOptions.NoInlining)] get => this.compartment; [MethodImpl(MethodImplOptions.NoInlining)] private set { } }
        /// <summary>
        /// Gets the fluid center of gravity.
        /// </summary>
        public Point3D FluidCenterOfGravity { [MethodImpl(MethodImplOptions.NoInlining)] get => this.fluidCenterOfGravity; [MethodImpl(MethodImplOptions.NoInlining)] private set { } }

        /// <summary>
        /// The volume of fluid currently held in the compartment, computed together with
        /// FluidCenterOfGravity.
        /// </summary>
        public double FluidVolume { [MethodImpl(MethodImplOptions.NoInlining)] get => this.fluidVolume; [MethodImpl(MethodImplOptions.NoInlining)] private set { } }

        /// <summary>
        /// Gets the free surface area of the fluid.
        /// </summary>
        public double FreeSurfaceArea { [MethodImpl(MethodImplOptions.NoInlining)] get => this.freeSurfaceArea; [MethodImpl(MethodImplOptions.NoInlining)] private set { } }
        /// <summary>
        /// Gets the free surface center of the fluid.
        /// </summary>
        public Point3D FreeSurfaceCenter { [MethodImpl(MethodImplOptions.NoInlining)] get => this.freeSurfaceCenter; [MethodImpl(MethodImplOptions.NoInlining)] private set { } }
        /// <summary>
        /// Gets the moment of the free surface about the origin.
        /// </summary>
        public double[,] FreeSurfaceMoment { [MethodImpl(MethodImplOptions.NoInlining)] get => this.freeSurfaceMoment; [MethodImpl(MethodImplOptions.NoInlining)] private set { } }
        /// <summary>
        /// Gets the moment of the free surface about the free surface area center.
        /// </summary>
        public double[] FreeSurfaceMomentAboutAreaCenter { [MethodImpl(MethodImplOptions.NoInlining)] get => this.freeSurfaceMomentAboutAreaCenter; [MethodImpl(MethodImplOptions.NoInlining)] private set { } }
        /// <summary>
        /// Gets the angle compensated Z-position of the free surface.
        /// This is the Z-position of the free surface in fixed horizontal
        /// level.
        /// </summary>
        public double FreeSurfaceZ { [MethodImpl(MethodImplOptions.NoInlining)] get => this.freeSurfaceZ; [MethodImpl(MethodImplOptions.NoInlining)] private set { } }
        /// <summary>
        /// Gets the total mass correction.
        /// </summary>
        internal double TotalMassCorrection { [MethodImpl(MethodImplOptions.NoInlining)] get => this.totalMassCorrection; [MethodImpl(MethodImplOptions.NoInlining)] private set { } }
        /// <summary>
        /// Gets the displacement volume correction.
        /// </summary>
        internal double DisplacementVolumeCorrection { [MethodImpl(MethodImplOptions.NoInlining)] get => this.displacementVolumeCorrection; [MethodImpl(MethodImplOptions.NoInlining)] private set { } }
        /// <summary>
        /// Gets the total COG correction.
        /// </summary>
        internal Point3D TotalCogCorrection { [MethodImpl(MethodImplOptions.NoInlining)] get => this.totalCogCorrection; [MethodImpl(MethodImplOptions.NoInlining)] private set { } }
        /// <summary>
        /// Gets the COB correction.
        /// </summary>
        internal Point3D CobCorrection { [MethodImpl(MethodImplOptions.NoInlining)] get => this.cobCorrection; [MethodImpl(MethodImplOptions.NoInlining)] private set { } }
        /// <summary>
        /// Gets the tilt/heel correction.
        /// </summary>
        internal double[,] SecondMomentOfAreaTensorCorrection { [MethodImpl(MethodImplOptions.NoInlining)] get => this.secondMomentOfAreaTensorCorrection; [MethodImpl(MethodImplOptions.NoInlining)] private set { } }
        /// <summary>
        /// Gets the waterplane area correction.
        /// </summary>
        internal double WaterplaneAreaCorrection { [MethodImpl(MethodImplOptions.NoInlining)] get => this.waterplaneAreaCorrection; [MethodImpl(MethodImplOptions.NoInlining)] private set { } }
        /// <summary>
        /// Gets the moment of area correction.
        /// </summary>
        internal Point3D MomentOfAreaCorrection { [MethodImpl(MethodImplOptions.NoInlining)] get => this.momentOfAreaCorrection; [MethodImpl(MethodImplOptions.NoInlining)] private set { } }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is calculation done for fixed free surface.
        /// </summary>
        private bool IsCalculationDoneForFixedFreeSurface { [MethodImpl(MethodImplOptions.NoInlining)] get => isCalculationDoneForFixedFreeSurface; [MethodImpl(MethodImplOptions.NoInlining)] set => isCalculationDoneForFixedFreeSurface = value; }

        /// <summary>
        /// Updates the compartment information.
        /// </summary>
        /// <param name="panelModelResult">Volume integration result from the entire model.</param>
        /// <param name="calculateStabilityProperties">
        /// Calculates all other properties also, including stability properties.
        /// </param>
        /// <param name="perpendiculars">The perpendiculars.</param>
        /// <param name="dryCog">The dry cog.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void UpdateCompartmentInfo(VolumeIntegrationResult panelModelResult, bool calculateStabilityProperties, Vector3D[] perpendiculars, Point3D dryCog)
        {
            ResetComputedProperties();
            heel = loadCaseInfo.Heel;
            trim = loadCaseInfo.Trim;
            yaw = loadCaseInfo.Yaw;
            var flooded = IsCompartmentFlooded();
            // The lost waterplane of a flooded compartment is taken about the centre of flotation
            // of the whole model, the free surface of a filled one about its own centre.
            centerOfFlotation = panelModelResult?.CenterOfArea ?? Point3D.Undefined;
            CalculateVolume(dryCog, GetPartVolumeIntegrator(), compartment.GetVolumeIntegrator(), calculateStabilityProperties);
            CompleteUpdate(flooded);
        }

        private Point3D centerOfFlotation;

        /// <summary>
        /// The permeability the compartment holds fluid with: the flooded permeability when it is
        /// flooded through a submerged opening, else its intact permeability.
        /// </summary>
        private double ActualPermeability => IsCompartmentFlooded() && !compartment.IsDamaged ? compartment.FloodedPermeability : compartment.IntactPermeability;

        /// <summary>
        /// Completes the update.
        /// </summary>
        /// <param name="compartmentIsFlooded">if set to <c>true</c> [compartment is flooded].</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CompleteUpdate(bool compartmentIsFlooded)
        {
            if (compartmentIsFlooded)
            {
                // Open to the sea: the flooded volume no longer carries the vessel (lost buoyancy),
                // and its waterplane is lost from the waterplane of the vessel.
                displacementVolumeCorrection = -fluidVolume;
                cobCorrection = fluidCenterOfGravity;
                waterplaneAreaCorrection = -freeSurfaceArea;
                momentOfAreaCorrection = freeSurfaceCenter;
                secondMomentOfAreaTensorCorrection = Scale(freeSurfaceMoment, -1);
                return;
            }

            // The fluid is carried as mass; its free surface lessens the stability by the
            // second moment of the surface weighted with the density of the fluid over that of the water.
            totalMassCorrection = fluidVolume * compartment.FluidDensity;
            totalCogCorrection = fluidCenterOfGravity;
            if (compartment.HasFreeSurface && freeSurfaceMoment != null && loadCaseInfo.LoadCase.WaterDensity != 0)
                secondMomentOfAreaTensorCorrection = Scale(freeSurfaceMoment, -compartment.FluidDensity / loadCaseInfo.LoadCase.WaterDensity);
        }

        private static double[,] Scale(double[,] tensor, double factor)
        {
            if (tensor == null)
                return null;
            var scaled = (double[,])tensor.Clone();
            for (var i = 0; i < scaled.GetLength(0); i++)
                for (var j = 0; j < scaled.GetLength(1); j++)
                    scaled[i, j] *= factor;
            return scaled;
        }

        /// <summary>
        /// Calculates the volume.
        /// </summary>
        /// <param name="dryCog">The dry cog.</param>
        /// <param name="partVolumeIntegrator">The part volume integrator.</param>
        /// <param name="completeVolumeIntegrator">The complete volume integrator.</param>
        /// <param name="calculateStabilityProperties">
        /// Calculates all other properties also, including stability properties.
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private VolumeIntegrationResult CalculateVolume(Point3D dryCog, IVolumeIntegrator partVolumeIntegrator, IVolumeIntegrator completeVolumeIntegrator,
            bool calculateStabilityProperties)
        {
            if (partVolumeIntegrator == null || completeVolumeIntegrator == null)
                return null;

            var inputToGlobal = loadCaseInfo.InputToGlobalTransform;
            var globalToInput = inputToGlobal.Inverse();
            var options = new VolumeIntegrationOptions { CalculateArea = true, CorrectForSurfaceThickness = PlateThicknessCorrection };
            OrientedPlane surface;
            if (IsCompartmentFlooded())
            {
                // Flooded to the sea level outside.
                surface = new OrientedPlane(globalToInput.Transform(Point3D.Origin), globalToInput.Transform(Vector3D.UnitZ).Normalized());
                freeSurfaceZ = 0;
            }
            else
            {
                // The free surface is the horizontal level below which the compartment holds its filling.
                var fraction = compartment.FillingFraction;
                var whole = completeVolumeIntegrator.Integrate(null, options);
                if (fraction <= 0 || whole.Volume <= 0)
                    return null;
                if (fraction >= 1)
                {
                    fluidVolume = ActualPermeability * whole.Volume;
                    fluidCenterOfGravity = whole.CenterOfVolume;
                    return whole;
                }

                freeSurfaceZ = Hydrostatics.GetCompartmentWaterline(completeVolumeIntegrator, fraction * whole.Volume, inputToGlobal, PlateThicknessCorrection);
                surface = new OrientedPlane(new Point3D(0, 0, freeSurfaceZ), Vector3D.UnitZ).Transform(globalToInput);
            }

            var result = partVolumeIntegrator.Integrate(surface, options);
            var permeability = ActualPermeability;
            fluidVolume = permeability * result.Volume;
            fluidCenterOfGravity = result.CenterOfVolume;
            freeSurfaceArea = permeability * result.Area;
            freeSurfaceCenter = result.CenterOfArea;
            fixedSurface = surface;
            if (calculateStabilityProperties && result.Area > 0)
            {
                var about = IsCompartmentFlooded() && !Point3D.IsUndefined(centerOfFlotation) ? centerOfFlotation : result.CenterOfArea;
                var moments = partVolumeIntegrator.Integrate(surface, new VolumeIntegrationOptions
                {
                    CalculateArea = true,
                    CalculateSecondMoment = true,
                    CenterOfIntegration = about,
                    CorrectForSurfaceThickness = PlateThicknessCorrection
                });
                freeSurfaceMoment = Scale(moments.SecondMomentOfArea, permeability);
                freeSurfaceMomentAboutAreaCenter = new[] { freeSurfaceMoment[0, 0], freeSurfaceMoment[0, 1], freeSurfaceMoment[1, 1] };
            }

            return result;
        }

        /// <summary>
        /// Gets the part volume integrator.
        /// </summary>
        /// <summary>
        /// The settings of the compartment this information is about.
        /// </summary>
        internal bool IsDamaged => Compartment?.IsDamaged ?? false;
        internal bool IsAdjustable => (Compartment as CompartmentBase)?.IsAdjustable ?? false;
        internal bool IsDeckTank => Compartment?.IsDeckTank ?? false;
        internal double IntactPermeability => Compartment?.IntactPermeability ?? 1;
        internal bool PlateThicknessCorrection => Compartment?.PlateThicknessCorrection ?? false;
        internal Point3D CenterOfVolume => Compartment?.CenterOfVolume ?? Point3D.Undefined;
        internal double IntactFluidDensity => (Compartment as CompartmentBase)?.IntactFluidDensity ?? 0;
        internal double DamagedFluidDensity => (Compartment as CompartmentBase)?.DamagedFluidDensity ?? 0;

        /// <summary>
        /// The permeability of the compartment (its intact permeability; 1 without a compartment).
        /// </summary>
        internal double Permeability => Compartment?.IntactPermeability ?? 1;

        /// <summary>
        /// Calculates the volume of the compartment at its own permeability.
        /// </summary>
        internal VolumeIntegrationResult CalculateVolume(bool calculateStabilityProperties)
        {
            return CalculateVolume(Point3D.Origin, GetPartVolumeIntegrator(), Compartment?.GetVolumeIntegrator(), calculateStabilityProperties);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IVolumeIntegrator GetPartVolumeIntegrator()
        {
            return compartmentPartVolumeIntegrator ??= crossSection.HasValue ? compartment?.GetPartVolumeIntegrator(crossSection.Value) : compartment?.GetVolumeIntegrator();
        }

        /// <summary>
        /// Resets the computed properties.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetComputedProperties()
        {
            fluidVolume = freeSurfaceArea = freeSurfaceZ = 0;
            fluidCenterOfGravity = freeSurfaceCenter = Point3D.Undefined;
            freeSurfaceMoment = null;
            freeSurfaceMomentAboutAreaCenter = null;
            totalMassCorrection = displacementVolumeCorrection = waterplaneAreaCorrection = 0;
            totalCogCorrection = cobCorrection = momentOfAreaCorrection = Point3D.Undefined;
            secondMomentOfAreaTensorCorrection = null;
        }

        /// <summary>
        /// Determines whether compartment is flooded or not.
        /// </summary>
        /// <returns>
        /// <c>true</c> indicating that compartment is flooded, <c>false</c> otherwise.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsCompartmentFlooded()
        {
            // This returns the flooded state that CompleteUpdate is driven by.
            return compartment != null && compartment.IsCompartmentFlooded(loadCaseInfo.FloodSubmergedDeckTanks, loadCaseInfo.InputToGlobalTransform);
        }
    }
}
