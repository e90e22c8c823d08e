/*
 * Holds a node's six FIX codes, whose values are listed in Fixities. It merges another record's
 * codes into this one and refuses settings that conflict.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes
{
    using System;

    public class BNBCD
    {
        /// <summary>
        /// Codes of the FIX fields: free, fixed at zero, prescribed displacement.
        /// </summary>
        public static class Fixities
        {
            public const int FREE = 0;
            public const int BLOCK = 1;
            public const int PRESCRIBED = 2;
        }

        public int NODENO;

        public int NDOF;

        public int FIX1;

        public int FIX2;

        public int FIX3;

        public int FIX4;

        public int FIX5;

        public int FIX6;

        public BNBCD(int nodeno, int ndof)
        {
            this.NODENO = nodeno;
            this.NDOF = ndof;
        }

        public BNBCD()
        {
        }

        /// <summary>
        /// Merges the six codes in turn through MergeDof; NODENO and NDOF are not touched. If a
        /// later position conflicts, the exception is thrown after the earlier positions have
        /// already been updated, so the record can be left partly merged.
        /// </summary>
        public void MergeWith(BNBCD bnbcd)
        {
            this.FIX1 = this.MergeDof(this.FIX1, bnbcd.FIX1);
            this.FIX2 = this.MergeDof(this.FIX2, bnbcd.FIX2);
            this.FIX3 = this.MergeDof(this.FIX3, bnbcd.FIX3);
            this.FIX4 = this.MergeDof(this.FIX4, bnbcd.FIX4);
            this.FIX5 = this.MergeDof(this.FIX5, bnbcd.FIX5);
            this.FIX6 = this.MergeDof(this.FIX6, bnbcd.FIX6);
        }

        /// <summary>
        /// source is this record's code and target is the other record's code; 0 counts as unset.
        /// An unset source takes target, and equal or one-sided values keep source, while two
        /// different set values throw. For example, 0 with 1 gives 1, 2 with 0 gives 2, 1 with 1
        /// gives 1, and 1 with 2 throws NotSupportedException.
        /// </summary>
        private int MergeDof(int source, int target)
        {
            if (!this.IsSet(source) && this.IsSet(target))
            {
                return target;
            }

            if (this.IsSet(source) && this.IsSet(target) && target != source)
            {
                throw new NotSupportedException(string.Format("Multiple boundary condtions for node {0} are in conflict.", this.NODENO));
            }

            return source;
        }

        private bool IsSet(int dof)
        {
            return dof != 0;
        }
    }
}
