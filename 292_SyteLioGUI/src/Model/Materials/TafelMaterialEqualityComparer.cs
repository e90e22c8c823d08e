using System.Collections.Generic;


namespace SyteLio.GUI.Model.Materials 
{
    /// <summary>
    /// Equiality comparer for test materials as binary (pointer) comparison.
    /// </summary>
    internal class TafelMaterialEqualityComparer : IEqualityComparer<MTT>
    {
        /// <summary>
        /// Relies on the == operator of MTT, so GetHashCode below must agree with it.
        /// </summary>
        public bool Equals( MTT m1, MTT m2 )
        {
            return m1 == m2;
        }

        /// <summary>
        /// mat must not be null; a null argument throws here.
        /// </summary>
        public int GetHashCode( MTT mat )
        {
            return mat.GetHashCode();
        }
    }
}
