namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.WasimSetup
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Mesh info.
    /// </summary>
    public class MeshInfo
    {
        /// <summary>
        /// The along and across settings come in pairs: ElementsAlong goes with GrowthAlong and
        /// ElementsAcross with GrowthAcross. Change one direction together with its pair.
        /// </summary>
        private string name;
        /// <summary>
        /// Decides whether this mesh takes part in the matrix, per the Include property.
        /// </summary>
        private bool include;
        private int elementsAlong;
        private int elementsAcross;
        private double growthAlong;
        private double growthAcross;
        /// <summary>
        /// The intersection algorithm is on by default, per the CurveIntersection property.
        /// </summary>
        private bool curveIntersection;

        /// <summary>
        /// Mesh file name.
        /// </summary>
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => default;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Include in matrix or not.
        /// </summary>
        public bool Include
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => true;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Transverse cuts for floating structures and horizontal cuts for fixed structures.
        /// </summary>
        public int ElementsAlong
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => default;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Longitudinal cuts for floating structures and vertical cuts for fixed structures.
        /// </summary>
        public int ElementsAcross
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => default;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Element growth along the structure.
        /// </summary>
        public double GrowthAlong
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => default;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Element growth across the structure.
        /// </summary>
        public double GrowthAcross
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => default;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Include intersection algorithm. On/off, default on.
        /// </summary>
        public bool CurveIntersection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => true;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Creates a new <see cref="MeshInfo"/> instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MeshInfo()
        {
        }
    }
}
