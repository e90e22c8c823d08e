/*
 * Wraps native ellib stress output and node results in read-only objects. EllibStressResultFactory
 * pairs an ordered list of result points with the stress component specification and a flat sigma
 * array. NodeResultFactory chooses a NodeResult subclass from the result type, so callers receive
 * the matching typed interface. Constructors store the given lists and arrays by reference and
 * check no lengths, so the caller must keep sigma and the real and imaginary arrays consistent
 * with the point and component counts.
 */
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;
using OBBEBEX.Sesam.SifApi.DataTypes;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    // Factory for turning output from ellib into standard sife output
    public static class EllibStressResultFactory
    {
        /// <summary>
        /// Factory for turning output from ellib into standard sife output
        /// </summary>
        /// <param name="resultPoints"></param>
        /// <param name="stressComponents"></param>
        /// <param name="sigma"></param>
        /// <returns></returns>
        public static IBasicStressResult Create(System.Collections.Generic.List<IPoint> resultPoints, RdstressCompRef[] stressComponents, double[] sigma)
        {
            // No checks are made here; sigma must hold one block of stress components per result
            // point, in the order of resultPoints.
            return new BasicStressResult(resultPoints, stressComponents, sigma);
        }
    }

    // Creates basic stress including basic stress components
    public class BasicStressResult : IBasicStressResult
    {
        public BasicStressResult(System.Collections.Generic.List<IPoint> resultPoints,
                                                RdstressCompRef[] stressComponents, double[] sigma)
        {
            // Count is taken once at construction; later changes to the stored list do not update
            // it.
            NumberOfResultPoints = resultPoints.Count;
            ResultPoints = resultPoints;
            StressComponents = stressComponents;
            Sigma = sigma;
        }

        public int NumberOfResultPoints { get; }

        public System.Collections.Generic.List<IPoint> ResultPoints { get; }

        public RdstressCompRef[] StressComponents { get; } 

        /// <summary>
        /// Data array ordering:
        /// for j in result points:
        ///     for i stress in stress components:
        ///         sigmaj[i]
        /// </summary>
        public double[] Sigma { get; }
    }

    // Translating of elliblisa node result
    // in to our generic result format
    public static class NodeResultFactory
    {
        /// <summary>
        /// Maps each of the four supported result types to its typed subclass, which sets
        /// NodeResultType itself. Any other value throws ApplicationException naming the type.
        /// </summary>
        public static INodeResult Create(ISifIndex id, bool complex, NodeResultType nodeResultType, NodeComponents[] nodeComponents, double[] nodeResultsReal, double[] nodeResultsImag)
        {
            switch (nodeResultType)
            {
                case NodeResultType.Acceleration:
                    return new NodeAcceleration(id, complex, nodeComponents, nodeResultsReal, nodeResultsImag);
                case NodeResultType.Displacement:
                    return new NodeDisplacement(id, complex, nodeComponents, nodeResultsReal, nodeResultsImag);
                case NodeResultType.Velocity:
                    return new NodeVelocity(id, complex, nodeComponents, nodeResultsReal, nodeResultsImag);
                case NodeResultType.ModalLoadFactor:
                    return new NodeModalLoadFactor(id, complex, nodeComponents, nodeResultsReal, nodeResultsImag);
                default:
                    throw new System.ApplicationException("NodeResultFactory - Unknown node result type = " + nodeResultType.ToString());
            }
        }
    }


    /// <summary>
    /// Base holder shared by the four typed node results; the subclasses add only an interface and
    /// a fixed NodeResultType.
    /// </summary>
    public class NodeResult : INodeResult
    {
        public NodeResult(ISifIndex id, bool complex, NodeResultType nodeResultType, NodeComponents[] nodeComponents,
                                                                                double[] nodeResultsReal, double[] nodeResultsImag)
        {
            Id = id;
            Complex = complex;
            NodeResultType = nodeResultType;
            NodeResultComponents = nodeComponents;
            NodeResultsReal = nodeResultsReal;
            NodeResultsImag = nodeResultsImag;
        }

        public ISifIndex Id { get; }

        public bool Complex { get; }

        public NodeResultType NodeResultType { get; }

        public NodeComponents[] NodeResultComponents { get; }

        public double[] NodeResultsReal { get; }       
        
        /// <summary>
        /// The stress computer reads these imaginary parts only when Complex is true.
        /// </summary>
        public double[] NodeResultsImag { get; }
    }


    /// <summary>
    /// The result type is fixed to Acceleration, so callers cannot pass a mismatched
    /// NodeResultType.
    /// </summary>
    public class NodeAcceleration : NodeResult, INodeAcceleration
    {
        public NodeAcceleration(ISifIndex id, bool complex, NodeComponents[] nodeComponents, double[] nodeResultsReal, double[] nodeResultsImag) :
                                  base(id, complex, NodeResultType.Acceleration, nodeComponents, nodeResultsReal, nodeResultsImag)
        { }
    }


    public class NodeDisplacement : NodeResult, INodeDisplacement
    {
        public NodeDisplacement(ISifIndex id, bool complex, NodeComponents[] nodeComponents, double[] nodeResultsReal, double[] nodeResultsImag) :
                                  base(id, complex, NodeResultType.Displacement, nodeComponents, nodeResultsReal, nodeResultsImag)
        { }
    }


    public class NodeVelocity : NodeResult, INodeVelocity
    {
        public NodeVelocity(ISifIndex id, bool complex, NodeComponents[] nodeComponents, double[] nodeResultsReal, double[] nodeResultsImag) :
                              base(id, complex, NodeResultType.Velocity, nodeComponents, nodeResultsReal, nodeResultsImag)
        { }
    }


    /// <summary>
    /// Modal load factor results, exposed through IModalLoadFactor rather than a node-prefixed
    /// interface.
    /// </summary>
    public class NodeModalLoadFactor : NodeResult, IModalLoadFactor
    {
        public NodeModalLoadFactor(ISifIndex id, bool complex, NodeComponents[] nodeComponents, double[] nodeResultsReal, double[] nodeResultsImag) :
                                          base(id, complex, NodeResultType.ModalLoadFactor, nodeComponents, nodeResultsReal, nodeResultsImag)
        { }
    }
}
