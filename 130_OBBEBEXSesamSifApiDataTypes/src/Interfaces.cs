/*
 * Declares read-only contracts for element definitions, materials, S-N curve data, nodal
 * coordinates and transformations, result point layouts, and node and element results. The
 * contracts fit together by composition: IElementStressResult holds a result point definition, its
 * coordinates and a stress component definition. Node and element results share an Id through
 * IResult and a Complex flag through IComplex, and keep real and imaginary values in separate
 * arrays. ISifMetaElementData has the same members as IElementDataDefinition and
 * IReferenceToElementData together, but inherits from neither.
 */
using System.Collections.Generic;
using OBBEBEX.Sesam.Sif.FiniteElement.Helper;
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    #region Elements

    /// <summary>
    /// Keys one element in one result case and carries the three definitions needed to place and
    /// label its stress values.
    /// </summary>
    public interface IElementStressResult
    {
        int ElementNumber { get; }
        int ResultCaseNumber { get; }
        bool Complex { get; }

        IElementResultPointDefinition ElementResultPointDefinition { get; }
        IElementResultPointCoordinates ElementResultPointCoordinates { get; }
        IStressComponentDefinition StressComponentDefinition { get; }
    }

    /// <summary>
    /// Exposes both an internal and an external element number, so callers must choose which
    /// numbering they match on.
    /// </summary>
    public interface IElementDataDefinition
    {
        int ElementNumber { get; }
        int ExternalElementNumber { get; }
        int ElementType { get; }
        int NumberOfNodes { get; }
        int[] ElementNodes { get; }
    }

    /// <summary>
    /// One material number but a list of geometry numbers, so an element can refer to several
    /// geometry records.
    /// </summary>
    public interface IReferenceToElementData
    {
        int MaterialNumber { get; }
        List<int> GeometryNumbers { get; }
    }


    #region Materials

    public interface IElementMaterial
    {
        int MaterialNumber { get; }
        string MaterialName { get; }
    }

    /// <summary>
    /// Modulus, shear modulus and Poisson ratio are separate getters; the interface does not tie
    /// them together.
    /// </summary>
    public interface IElasticMaterial : IElementMaterial
    {
        double ElasticityModule { get; }
        double ShearModulus { get; }
        double PoissonRatio { get; }
        double Density { get; }
        double DampingCoefficient { get; }
        double ThermalExpansionCoefficient { get; }
    }

    #endregion

    #region Transformations

    /// <summary>
    /// Every curve parameter is exposed whatever SnCurveType is; the table on m0 tells which subset
    /// applies to each type.
    /// </summary>
    public interface IRvsncurv
    {
        /// <summary>
        /// Name Snc name, left adjusted in a 16-character string.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// STC Snc type.
        /// </summary>
        int SnCurveType { get; }

        /// <summary>
        /// The five float parameters for the Snc property are to be
        /// interpreted according to the scheme set in field 4 (STC), as defined in the table below:
        /// |STC | Interpretation   |
        /// | 1  |   M0 M1 M2       |
        /// | 2  |   N0 N1          |
        /// | 3  |   S0 S1          |
        /// | 4  |   LogA0 LogA1  LogA2|
        /// | 5  |   LOOK LOOK LOOK |
        /// </summary>
        double m0 { get; }

        double m1 { get; }

        double m2 { get; }

        double N0 { get; }

        double N1 { get; }

        double S0 { get; }

        double S1 { get; }

        double LogA0 { get; }

        double LogA1 { get; }

        double LogA2 { get; }

        double LogK0 { get; }

        /// <summary>
        /// Standard deviation of log(N).
        /// </summary>
        double sigma { get; }

        /// <summary>
        /// Thickness exponent.
        /// </summary>
        double t_exp { get; }

        /// <summary>
        /// Reference thickness.
        /// </summary>
        double t_ref { get; }

        /// <summary>
        /// Cut-off thickness.
        /// </summary>
        double t_cut { get; }
    }

    /// <summary>
    /// The mandatory variant also takes the element type, so the points it returns can depend on
    /// the type, while ComputeAllResultPoints uses only ipoint.
    /// </summary>
    public interface IRdielcor
    {
        List<IPoint> ComputeAllResultPoints(double[] ipoint);
        List<IPoint> ComputeMandatoryResultPoints(SesamFiniteElementType elementType, double[] ipoint);
    }

    #endregion
    #region Transformations
    /// <summary>
    /// Pairs a node number with its X, Y and Z coordinates.
    /// </summary>
    public interface INodalCoordinates
    {
        int NodeNumber { get; }
        double X { get; }
        double Y { get; }
        double Z { get; }
    }

    #endregion

    #endregion

    #region Results

    /// <summary>
    /// Exposes the point count separately from the ResultPoints list.
    /// </summary>
    public interface IResultPointLayer
    {
        int NumberOfResultPoint { get; }
        List<IPoint> ResultPoints { get; }
    }

    /// <summary>
    /// The matrices are flat double arrays, and ExtrapolationMatrixOrder is exposed as a separate
    /// integer. ComputeTex and ComputeTexMex return nothing, so any result they produce can only
    /// show up through this object's state. ElementSupportExtrapolationToNodes lets callers check
    /// support before they use the extrapolation matrices.
    /// </summary>
    public interface IElementResultPointCoordinates
    {
        void ComputeTex(double[] ipoint);

        void ComputeTexMex();

        double[] ExtrapolationMatrixToCornerNodes { get; }
        int ExtrapolationMatrixOrder { get; }
        double[] ExtrapolationMatrixToMidSideNodes { get; }
        double[] ExtrapolationMatrixToSurface { get; }
        double[] InterpolationMatrixToCentroid { get; }
        bool ElementSupportExtrapolationToNodes();

        /// <summary>
        /// Returns two layer lists in one KeyValuePair, while the next method returns a single
        /// list.
        /// </summary>
        KeyValuePair<List<IResultPointLayer>, List<IResultPointLayer>> ComputeMAndNonMResultPointLayers(SesamFiniteElementType elementType, double[] ipoint);
        List<IResultPointLayer> ComputeMandatoryResultPointLayers(SesamFiniteElementType elementType, double[] ipoint);
    }
    /// <summary>
    /// Global coordinates come as three parallel arrays, and GetTransformation returns one flat
    /// array for each index i.
    /// </summary>
    public interface IElementResultPointDefinition
    {
        int ElementNumber { get; }
        int ResultPointAlternative { get; }
        int Nrp { get; }
        int Ijkdim { get; }
        SesamFiniteElementType Ieltyp { get; }
        double[] Ipoint { get; }
        double[] Xglob { get; }
        double[] Yglob { get; }
        double[] Zglob { get; }

        double[] GetTransformation(int i);
    }

    public interface IElementResultSpecification
    {
        IElementResultPointDefinition Rdpoints { get; }

        IElementResultPointCoordinates Rdielcor { get; }
    }

    public interface IElementStressResultSpecification : IElementResultSpecification
    {
        IStressComponentDefinition Rdstress { get; }
    }

    /// <summary>
    /// Both transformation directions are stored as flat arrays, so a caller picks the direction
    /// instead of inverting a matrix.
    /// </summary>
    public interface INodalTransformation
    {
        int NodeNumber { get; }
        double[] GlobalToLocalTransformation { get; }
        double[] LocalToGlobalTransformation { get; }
    }



    /// <summary>
    /// Exposes the component count next to the StressComponents array.
    /// </summary>
    public interface IStressComponentDefinition
    {
        int StressComponentDefinitionNumber { get; }
        int NumberOfStressComponents { get; }
        RdstressCompRef[] StressComponents { get; }
    }

    #region Results - Interfaces related to results

    /// <summary>
    /// Is used by the ResultCase (unique) to handle the reference type.
    /// </summary>
    public interface IExternalResultCase
    {
        int InternalResultCaseReferenceNumber { get; }
        int RunNumber { get; }
        int ExternalResultCaseIdentificationNumber { get; }
        int SesamCalculationTypeNumber { get; }
        bool ComplexResults { get; }
    }

    public interface IResult
    {
        ISifIndex Id { get; }
    }

    /// <summary>
    /// NodeResultsReal and NodeResultsImag are separate arrays, and Complex tells whether the
    /// results are complex.
    /// </summary>
    public interface INodeResult : IResult, IComplex
    {
        NodeResultType NodeResultType { get; }
        NodeComponents[] NodeResultComponents { get; }

        double[] NodeResultsReal { get; }
        double[] NodeResultsImag { get; }
    }

    /// <summary>
    /// Adds no members, so displacement results differ from other node results only by type.
    /// </summary>
    public interface INodeDisplacement : INodeResult { }

    public interface INodeVelocity : INodeResult { }

    public interface INodeAcceleration : INodeResult { }

    public interface IModalLoadFactor : INodeResult { }

    /// <summary>
    /// Each element result carries a single IPoint, so one object holds the values for one point.
    /// </summary>
    public interface IElementResult : IResult, IComplex
    {
        ElementResultType ElementResultType { get; }
        IPoint Point { get; }
        double[] ElementResultsReal { get; }
        double[] ElementResultsImag { get; }
    }

    public interface IComplex
    {
        /// <summary>
        /// True when results are complex.
        /// </summary>
        bool Complex { get; }
    }

    /// <summary>
    /// Labels the values with stress component references, whereas IElementForce below uses force
    /// component references.
    /// </summary>
    public interface IElementStress : IElementResult
    {
        RdstressCompRef[] StressComponents { get; }
    }

    public interface IElementForce : IElementResult
    {
        RdforcesCompRef[] ForceComponents { get; }
    }
    #endregion
    #endregion

}

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System.Collections.Generic;

    /// <summary>
    /// Flat form that holds both the element definition and its material and geometry references in
    /// one object.
    /// </summary>
    public interface ISifMetaElementData
    {
        int ElementNumber { get; }
        int ExternalElementNumber { get; }
        int ElementType { get; }
        int NumberOfNodes { get; }
        int[] ElementNodes { get; }
        int MaterialNumber { get; }
        List<int> GeometryNumbers { get; }
    }

    /// <summary>
    /// Declares no members, so it can only be used to mark implementing types.
    /// </summary>
    public interface IElementResultPointData
    {
    }
}
