using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Model;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.Elements
{
    /// <summary>
    /// Class used to encapsulate the Gelmnt1 sif structure.
    /// </summary>
    public class Gelmnt1 : IIdentity
    {
        #region Nested Types

        /// <summary>
        /// Element type dof=3 is the same as Element type dof=6, where the last three dof is restrained.
        /// </summary>
        private static readonly List<int> dof3Type = new List<int>
                                        {
                                            3, //Truss
                                            6,  8, //Two-node beam element
                                            9, //Triangular membrane with fixed node at the third node 
                                            10, //Quadrilateral membrane with fixed nodes at the third and fourth nodes 
                                            20, //Triangular thin plate bending element 
                                            30, //Immersed submersible or ship hull 
                                            32, //Wave load
                                            
                                            // Fluid and acoustic analysis (graph appreach)
                                            21, //Sponge layer acoustic elemen
                                            31, //Thin layer acoustic element
                                            33, //Fluid-filled cavity (can be used as 3DOF Sloshing)
                                            36, //Axisymmetric velocity potential cavity element
                                            37, //Non-axisymmetric velocity potential cavity element
                                            38, //Axisymmetric velocity potential source element
                                            42, //Boundary element.
                                            43, //Axisymmetric boundary element.
                                            44, //Non-axisymmetric velocity potential cavity element

                                            53, //Immersed submersible or ship hull(Morison version)
                                            55, //Asymmetric viscous fluid-filled cavity with 3 DOFs per node.
                                            56, //Asymmetric viscous fluid-filled cavity with 4 DOFs per node.
                                            57, //ALE element
                                            58 //Polynomial sheel element.
                                        };

        #endregion

        /// <summary>
        /// Creates new GELMNT1
        /// </summary>
        /// <param name="idExternal">Reference to the id external in the SES file</param>
        /// <param name="idInternal">Reference to the id internal in the SES file</param>
        /// <param name="eltyp">Element type. All the element types can be found in the SESAM manual.</param>
        /// <param name="eltyad">Element addition property reference</param>
        /// <param name="nodes">Explicit internal id's</param>
        public Gelmnt1(int idExternal, int idInternal, int eltyp, double eltyad, int[] nodes)
        {
            IdExternal = idExternal;
            IdInternal = idInternal;
            ELTYP = eltyp;
            ELTYAD = eltyad;
            // Copies the node ids element by element so later changes to the caller's array do not
            // reach this element. A null nodes array throws here.
            InternalNodes = new int[nodes.Length];
            for (int i = 0; i < nodes.Length; ++i)
            {
                InternalNodes[i] = nodes[i];
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public Gelmnt1()
        {
        }

        /// <summary>
        /// Number of dof required for elements.
        /// Element type dof=3 is the same as Element type dof=6, where the last three dofs are restrained.
        /// </summary>
        public int RequiredDofForNodes
        {
            get
            {
                // Types in the dof3Type list need three degrees of freedom per node. Every other
                // type, including unknown ones, falls back to six.
                if (dof3Type.Contains(ELTYP))
                {
                    return 3;
                }
                return 6;
            }
        }

        /// <summary>
        /// The SES internal ID.
        /// </summary>
        public int IdInternal { get; set; }

        /// <summary>
        /// The SES external ID.
        /// </summary>
        public int IdExternal { get; set; }

        /// <summary>
        /// Takes the first two internal nodes as the beam ends and returns end minus start. For
        /// example, a start of (0,0,0) and an end of (2,0,1) gives (2,0,1). This needs at least two
        /// nodes, or indexing throws.
        /// </summary>
        public Vector3D GetBeamVector(SesamModelWrapper sesam)
        {
            Point3D start = sesam.GetGcoordPoint(InternalNodes[0]);
            Point3D end = sesam.GetGcoordPoint(InternalNodes[1]);
            
            return end - start;
        }

        public double ELTYAD; /* ELTYAD */
        public int ELTYP; /* ELTYP */
        /// <summary>
        /// These are indices into the GCOORD points. They are passed straight to GetGcoordPoint
        /// without being stored in the file.
        /// </summary>
        public int[] InternalNodes; /* Not stored in ses - refers to the GCORD element indeces */
    }
}
