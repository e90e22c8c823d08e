namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System.Collections.Generic;
    using SifApi.DataTypes;
    using SifApi.Core;
    using CoreDefinitions = SifApi.Core.CoreDefinitions;

    /// <summary>
    /// For quad Sesam-type finite element.
    /// </summary>
    public class SesamCoreElementQuad : SesamCoreElement2DFlat
    {
        /// <summary>
        /// An instance of the SesamCoreWarpControlFactory whose task it
        /// is to compute the unit domain warp penalty for the quadrilateral element family
        /// </summary>
        protected readonly ISesamCoreWarpControl SesamCoreWarpControl;

        /// <summary>
        /// Constructs the SesamCoreQuad instance.
        /// The base constructor gets local nodal coordinates.
        /// </summary>
        /// <param name="elementType">Mainly tria-3, tria-6, quad-4 and quad-8</param>
        /// <param name="nodeCoordinates">Unmodified global x-, y- and z-coordinates</param>
        /// <param name="nodeThicknesses">Element thicknesses</param>
        public SesamCoreElementQuad(CoreDefinitions.SesamFiniteElementType elementType,
            List<IPoint> nodeCoordinates,
            List<double> nodeThicknesses)
            : base(elementType, nodeCoordinates, nodeThicknesses)
        {
            // The warp control is built from local coordinates during construction, so it needs
            // coordinates to be already assigned.
            SesamCoreWarpControl = SesamCoreWarpControlFactory.Create(this.GetLocalNodeCoordinates());
        }

        /// <summary>
        /// Constructs the SesamCoreQuad instance when the coordinates of
        /// the element are not known. Such an element cannot perform any
        /// matrix manipulations that require the coordinates of the element
        /// </summary>
        /// <param name="elementType">Mainly tria-3, tria-6, quad-4 and quad-8</param>
        /// <param name="nodeThicknesses">Element thicknesses</param>
        public SesamCoreElementQuad(CoreDefinitions.SesamFiniteElementType elementType,
            List<double> nodeThicknesses)
            : base(elementType, nodeThicknesses)
        {
            // This constructor has no coordinates, so GetLocalNodeCoordinates throws an
            // ApplicationException and this overload cannot finish.
            SesamCoreWarpControl = SesamCoreWarpControlFactory.Create(this.GetLocalNodeCoordinates());
        }

        /// <summary>
        /// This override bears no difference from what the base tells it to do, but is included for safety.
        /// </summary>
        /// <returns>The local node coordinates</returns>
        protected sealed override List<IPoint> GetLocalNodeCoordinates()
        {
            return base.GetLocalNodeCoordinates();
        }

        /// <summary>
        /// Obtains the local displacements and calls the SesamCoreWarpControl.ComputeThePurgedDisplacementVector method.
        /// </summary>
        /// <param name="localDisplacements">Displacements in the local element system</param>
        /// <returns>The purged displacements</returns>
        public override double[] ComputeThePurgedDisplacementVector(double[] localDisplacements)
        {
            // Unlike the flat base, which returns its input unchanged, quadrilaterals pass the
            // displacements through the warp control.
            return this.SesamCoreWarpControl.ComputeThePurgedDisplacementVector(localDisplacements);
        }

        /// <summary>
        /// Whether the warping corrector is used, as decided by the warp control.
        /// </summary>
        public override bool UseTheWarpingCorrector => this.SesamCoreWarpControl.UseTheWarpingCorrector;
    }
}
