/*
 * Counts overlapping occurrences of one string inside another by comparing every window of the
 * substring's length. For example, "aaaa" with "aa" gives 3, from positions 0, 1 and 2. A null or
 * empty argument gives 0.
 */
namespace GALDALOR.Nauticus.HullGeometry.Figures.Helpers
{
    public class SubstringOccuranceCounter
    {
        public static int Count(string countee, string substring)
        {
            if (string.IsNullOrEmpty(countee) || string.IsNullOrEmpty(substring))
            {
                return 0;
            }

            var length = substring.Length;
            var count = 0;

            for (var i = 0; i <= countee.Length - length; i++)
            {
                if (countee.Substring(i, length) == substring)
                {
                    count++;
                }
            }

            return count;
        }
    }
}
