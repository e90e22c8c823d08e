namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{

    using OBBEBEX.One.Geometry;
    using GALDALOR.Sesam.Commons.Geometry.Evaluation;

    /// <summary>
    /// Test hull shape that builds a triangular mesh of its surface for the projected-area code.
    /// </summary>
    public class WigleyHull
    {
        /// <summary>
        /// This parameter controls how pointy the bow and stern are.
        /// </summary>
        private double bowSternExponent;

        /// <summary>
        /// This parameter controls how boxy the midsection is.
        /// </summary>
        private double midsectionExponent;

        /// <summary>
        /// This scaling parameter makes the bow/stern shape less aggressive.
        /// </summary>
        private double bowSternScale;

        /// <summary>
        /// X-position where the starboard side meets the bottom
        /// </summary>
        private int starboardBottomX;

        /// <summary>
        /// X-position where the port side meets the bottom.
        /// </summary>
        private int portBottomX;

        /// <summary>
        /// Kept in a field and exposed read-only through HullGeometry, so callers share this one
        /// mesh instance.
        /// </summary>
        private TriangularMesh3D hullGeometry;

        /// <summary>
        /// Single-length constructor; its parameter has no separate beam or draft.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public WigleyHull(double length)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WigleyHull"/> class.
        /// </summary>
        /// <param name="length">Length in both X and Y-direction.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public WigleyHull(double length, double beam, double draft, int nx = 40, int nz = 20)
        {
        }

        /// <summary>
        /// Beam, Draft and Length have private setters, so only this class sets them.
        /// </summary>
        public double Beam
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set;
        }

        public double Draft
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set;
        }

        public TriangularMesh3D HullGeometry
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.hullGeometry;
        }

        public double Length
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set;
        }

        /// <summary>
        /// Panel counts along X and Z; the main constructor takes them as nx and nz, defaulting to
        /// 40 and 20.
        /// </summary>
        public int NumberOfPanelsX
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set;
        }

        public int NumberOfPanelsZ
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set;
        }

        /// <summary>
        /// bothSides selects whether the mesh covers one side or both sides of the hull.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TriangularMesh3D CreateMesh(int nx, int nz, bool bothSides)
        {
            return null;
        }

        /// <summary>
        /// Takes a position x along the hull and a depth z, and returns a y value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double GetY(double x, double z)
        {
            return 0;
        }
    }
}
