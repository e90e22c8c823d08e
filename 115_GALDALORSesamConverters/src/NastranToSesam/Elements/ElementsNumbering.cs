using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.NastranToSesam.Elements
{
    /// <summary>
    /// Hands out internal element numbers 1, 2, 3 and so on in the order elements are converted.
    /// </summary>
    public class ElementsNumbering
    {
        private readonly SortedDictionary<int, int> extToIntElementNumber;
        private int lastUsedElementNumber;

        public ElementsNumbering()
        {
            extToIntElementNumber = new SortedDictionary<int, int>();
            lastUsedElementNumber = 0;
        }

        public int AddInternalElementNumber(int ExternalId)
        {
            lastUsedElementNumber++;
            // A duplicate external id throws here, but the counter has already been incremented,
            // which leaves a gap in the numbering.
            extToIntElementNumber.Add(ExternalId, lastUsedElementNumber);
            return lastUsedElementNumber;
        }

        /// <summary>
        /// An unknown id comes back as its negative, for example 12 becomes -12, the same
        /// convention used for nodes.
        /// </summary>
        public int GetInternalElementNumber(int externalId)
        {
            try
            {
                return extToIntElementNumber[externalId];
            }
            catch
            {
                //If element is not yet converted or not found it is outside of analysis scope - those we will convert during external SE load scanning
                return -externalId;
            }
        }
    }
}
