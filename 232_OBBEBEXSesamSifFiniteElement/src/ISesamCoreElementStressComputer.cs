/*
 * Declares a stress computer for one element type. It evaluates stresses at one or many result
 * points from node displacements, and describes the result specification for those points.
 */
namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System.Collections.Generic;
    using OBBEBEX.Sesam.SifApi.Core;
    using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;
    using OBBEBEX.Sesam.SifApi.DataTypes;

    public interface ISesamCoreElementStressComputer
    {
        SesamFiniteElementType ElementType { get; }

        IElementStress ResultPointStresses(IPoint point, List<INodeDisplacement> nodeDisplacements);

        List<IElementStress> ResultPointStresses(List<IPoint> point, List<INodeDisplacement> nodeDisplacements);

        IElementStressResultSpecification ResultPointSpecification(List<IPoint> point);

        List<IPoint> NodeCoordinates { get; }
    }
}
