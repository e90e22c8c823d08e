using System;
using System.IO;
using System.Linq;


namespace GALDALOR.Sesam.Converters.Sesam.Sif.Constraints
{
    /// <summary>
    /// Defines the boundary conditions for the specified node
    /// Reference from SESAM manual for the FIXA: 
    /// [0 = Free : No boundary conditions specified 1 = Fixed : Restrained (0.0D0)
    /// 2 = Dx(or Dx'), i.e. restrained and forced (use additional parameter) 
    /// 3 = Restrained and one additional DOF added to node 
    /// 4 = Node will be retained when using substructuring
    /// 5 = Same as 3 for RSUPR]
    /// </summary>
    public class Bnbcd
    {
        public int NODENO;    /*NODENO*/
        public int NDOF;      /*NDOF*/
        private DegreeOfFreedomFixType[] fix;       /*FIX*/

        /// <summary>
        /// Initializes the BNBCD class with the reference number for the specific node as well as the amount of dof
        /// used by this node 
        /// </summary>
        /// <param name="nodeno">Reference to the specific node</param>
        /// <param name="ndof">Number of dof's this application is dependant on. </param>
        public Bnbcd(int nodeno, int ndof)
            : this()
        {
            NODENO = nodeno;
            NDOF = ndof;
        }

        /// <summary>
        /// default constructor
        /// </summary>
        public Bnbcd()
        {
            // Starts with six entries, all at the enum's default value, which is what IsFree tests
            // for.
            Fix = new DegreeOfFreedomFixType[6];
        }

        public DegreeOfFreedomFixType[] Fix
        {
            get { return fix; }
            set
            {
                // The setter rejects any array that is not exactly six long, so MergeWith can
                // index 0 to 5 safely. A null value throws a NullReferenceException.
                if (value.Length != 6)
                {
                    throw new InvalidDataException("Wrong initialization of BNBCD card. Should always contain defintion of exactly 6 boundary conditions.");
                }
                fix = value;
            }
        }

        /// <summary>
        /// Merges bnbcds together. 
        /// Rules: if source isFixedAs0 and target isPrescribedDisplacement then target overrides the source.
        /// </summary>
        /// <param name="bnbcd">The bnbcd to merge this one with.</param>
        public void MergeWith(Bnbcd bnbcd)
        {
            if (Fix.Length != 6)
            {
                throw new InvalidDataException("Wrong initialization of BNBCD card. Should always contain defintion of exactly 6 boundary conditions.");
            }
            for (int dof = 0; dof < 6; dof++)
            {
                // This changes this instance in place. The other card's Fix array is only read.
                Fix[dof] = MergeDof(Fix[dof], bnbcd.Fix[dof]);
            }
        }

        private DegreeOfFreedomFixType MergeDof(DegreeOfFreedomFixType source, DegreeOfFreedomFixType target)
        {
            // A free DOF takes whatever restraint the other card has.
            if (source.IsFree() && !target.IsFree())
            {
                return target;
            }

            // A prescribed displacement wins over a plain fixed-at-zero, but only in that
            // direction. If the roles are swapped, the source is prescribed and the target is
            // fixed, which differ, so the conflict check below throws.
            if (source == DegreeOfFreedomFixType.FixedAtZero1 && target == DegreeOfFreedomFixType.PrescribedDisplacement2)
            {
                return target;
            }

            // Two different non-free restraints on the same DOF cannot be combined, so this
            // throws. Identical ones, or a free target, keep the source.
            if (!source.IsFree() && !target.IsFree() && target != source)
            {
                throw new NotSupportedException(string.Format("Multiple boundary condtions for node {0} are in conflict.", NODENO));
            }
            return source;
        }

        public bool IsSuperElementNode()
        {
            // One DOF retained for substructuring is enough to mark the node as a superelement
            // node.
            return Fix.Any(value => value == DegreeOfFreedomFixType.RetainDegreeOfFreedom4);
        }
    }
}
