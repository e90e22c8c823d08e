/*
 * Describes a finite element on top of the warp control contract. It exposes the element's node
 * numbers, global and unit-domain node coordinates, and thicknesses. It builds nodal and
 * result-point transformation matrices and maps result points to global coordinates. It also turns
 * global displacements into local ones and computes stresses from a material, result points and
 * those local displacements.
 */
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System.Collections.Generic;
    using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

    public interface ISesamCoreElement : ISesamCoreWarpControl
    {
        SesamFiniteElementType ElementType { get; }
        
        bool DisplacementsInLocalCoordinatesForStresses { get; }

        int ElementNumber { get; set; }

        int NumberOfNodes { get; }

        double ThicknessInAPoint(IPoint point);

        int[] NodeNumbers { get; }

        List<IPoint> NodeCoordinates { get; }
        
        double[] NodeThicknesses { get; }

        List<IPoint> UnitDomainNodeCoordinates { get; }

        List<ITransformationMatrix> NodalTransformationMatrices();

        /// <summary>
        /// The nodalTransformationMatrices argument has the same type as the list
        /// NodalTransformationMatrices returns.
        /// </summary>
        ITransformationMatrix ResultPointTransformationMatrix(
            IPoint point,
            List<ITransformationMatrix> nodalTransformationMatrices);

        List<ITransformationMatrix> ResultPointTransformationMatrices(List<IPoint> points);

        IPoint ResultPointGlobalCoordinates(IPoint point);

        /// <summary>
        /// When the caller passes no option, SesamCoreMethodOption.CopyTheOptionsForTheInput is
        /// used.
        /// </summary>
        List<IPoint> ResultPointGlobalCoordinates(List<IPoint> points, SesamCoreMethodOption option = SesamCoreMethodOption.CopyTheOptionsForTheInput);

        double[] ComputeTheLocalDisplacementVector(double[] globalDisplacements);

        /// <summary>
        /// localDisplacements is a local vector of the kind ComputeTheLocalDisplacementVector
        /// returns.
        /// </summary>
        IBasicStressResult ComputeTheFiniteElementStresses(ISesamCoreMaterial material, List<IPoint> point, double[] localDisplacements);

        List<double> TheRegularIjkPlanesInGlobalCoordinates(List<IPoint> resultPointUnitDomainCoordinates);

        RdstressCompRef[] StressComponentSpecification();
    }
}
