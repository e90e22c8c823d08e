using System;
using System.Diagnostics;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Specification of boundary conditions.
    /// 
    /// SIF-card description:
    /// BNBCD
    /// 
    /// NODENO    NDOF    FIX    ..
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Nodeno = {Nodeno}   Ndof = {Ndof}")]
    public class Bnbcd : Card
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Bnbcd"/> class.
        /// </summary>
        public Bnbcd()
            : base("BNBCD   ")
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="Bnbcd"/> class from a data array.
        /// </summary>
        /// <param name="data">data array with LFSI or SIF data.</param>
        /// <param name="isSifData">True if data comes from a SIF file, false if from an LFSI file..</param>
        public Bnbcd(double[] data, bool isSifData = true)
            : base("BNBCD   ")
        {
            // The isSifData flag picks the layout: true for the SIF layout, false for the LF
            // layout that starts with NFIELD.
            if (isSifData)
                InitializeSif(data);
            else
                Initialize(data);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Bnbcd"/> class as copy of the given instance.
        /// </summary>
        /// <param name="bnbcd">The instance to be copied.</param>
        public Bnbcd(Bnbcd bnbcd)
            : base("BNBCD   ")
        {
            // Nodeno, Ndof, the Fix codes and the flags are copied.
            Nodeno = bnbcd.Nodeno;
            IsRetained = bnbcd.IsRetained;
            IsFixed = bnbcd.IsFixed;
            HasBoundaryConditions = bnbcd.HasBoundaryConditions;
            Ndof = bnbcd.Ndof;

            Fix = new BoundaryConditionCodes[Ndof];
            for (int i = 0; i < Ndof; i++) Fix[i] = bnbcd.Fix[i];
        }
    
        /// <summary>
        /// Boundary condition code array (one code for each Global analysis degree of freedom on the node)
        /// used to specify fixity of degree of freedom and is given in order of code-numbers (1 = fixed, 4 = retained,
        /// 0 = dependent).
        /// </summary>
        public BoundaryConditionCodes[] Fix { get; private set; }

        /// <summary>
        /// Number of DOf's in this array. Should be equal to the number of analysis DOF's for the node.
        /// </summary>
        public int Ndof { get; private set; }

        /// <summary>
        /// Node number.
        /// </summary>
        public int Nodeno { get; private set; }

        /// <summary>
        /// True if this Bnbcd instance indicates that its node is retained.
        /// </summary>
        public bool IsRetained { get; private set; }

        /// <summary>
        /// True if this Bnbcd instance indicates that its node is fixed.
        /// </summary>
        public bool IsFixed { get; private set; }

        /// <summary>
        /// True if this Bnbcd instance indicates that its node has boundary conditions. If it has boundary
        /// codes different from all 0's it returns True.
        /// </summary>
        public bool HasBoundaryConditions { get; private set; }

        /// <summary>
        /// Initialize from a double[] of data.
        /// </summary>
        /// <param name="dataArray">The data array for BNBCD card</param>
        public sealed override void Initialize(double[] dataArray)
        {
            Nodeno = (int)dataArray[1];
            Ndof = (int)dataArray[2];
            Fix = new BoundaryConditionCodes[Ndof];
            InitializeFixed(3, dataArray);
        }

        /// <summary>
        /// Initialize from a double[] of data.
        /// </summary>
        /// <param name="dataArray">The data array to be initialized from. Assumed not to include NFIELD and CARD NAME</param>
        public sealed override void InitializeSif(double[] dataArray)
        {
            Nodeno         = (int)dataArray[0];
            Ndof           = (int)dataArray[1];
            Fix = new BoundaryConditionCodes[Ndof];

            InitializeFixed(2, dataArray);
        }

        private void InitializeFixed(int firstIndex, double[] dataArray)
        {
            // Each flag starts at its value for an all-dependent or empty node. IsRetained stays
            // true when Ndof is 0.
            HasBoundaryConditions = false;
            IsRetained = true;
            IsFixed = false;

            // These locals only stop each flag from being set again after its first change.
            bool isRetained = true;
            bool isFixed = true;
            bool hasBoundaryConditions = true;

            for (int i = 0; i < Ndof; i++)
            {
                Fix[i] = (BoundaryConditionCodes)(int)dataArray[firstIndex + i];

                // The node is retained only if every code is retained.
                if (isRetained)
                    if (Fix[i] != BoundaryConditionCodes.RetainedDegree)
                    {
                        IsRetained = false;
                        isRetained = false;
                    }

                // One fixed code anywhere is enough to mark the node fixed.
                if (isFixed)
                    if (Fix[i] == BoundaryConditionCodes.FixedAtZero)
                    {
                        IsFixed = true;
                        isFixed = false;
                    }

                // Any code other than dependent counts as a boundary condition.
                if (hasBoundaryConditions)
                    if (Fix[i] != BoundaryConditionCodes.LinearlyDependent)
                    {
                        HasBoundaryConditions = true;
                        hasBoundaryConditions = false;
                    }
            }
        }
        public override double[] GetLfData()
        {
            // The length is taken from Fix.Length, but the loop writes Ndof codes, so the two must
            // match.
            int size = 3 + Fix.Length;
            double[] dataArray = new double[size];
            dataArray[0] = size;             // NFIELD
            dataArray[1] = Nodeno;           // NODENO
            dataArray[2] = Ndof;             // NDOF
            for (int i = 0; i < Ndof; i++) dataArray[3 + i] = (int)(Fix[i]); 

            return dataArray;
        }

        public override double[] GetSifDataArray()
        {
            int size = 2 + Fix.Length;
            double[] dataArray = new double[size];
            dataArray[0] = Nodeno;             // NODENO
            dataArray[1] = Ndof;               // NDOF
            for (int i = 0; i < Ndof; i++) dataArray[2 + i] = (int)(Fix[i]); 

            return dataArray;
        }
    }
}
