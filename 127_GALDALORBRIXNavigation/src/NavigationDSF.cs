/*
 * Compares two timestamp byte arrays byte by byte; they are equal only when both are non-null, the
 * same length and identical at every position, so two nulls compare unequal.
 */
namespace GALDALOR.BRIX.Navigation
{
    internal static class NavigationDSF
    {
        public static bool CompareTimeStamps(byte[] timeStamp1, byte[] timeStamp2)
        {
            if ((timeStamp1 == null) || (timeStamp2 == null)) return false;

            if (timeStamp1.Length != timeStamp2.Length) return false;
            
            for(int i = 0; i < timeStamp1.Length; i++ )
            {
                if (timeStamp1[i] != timeStamp2[i]) return false;
            }

            return true;
        }
    }
}
