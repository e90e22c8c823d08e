using System;
using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.TensionCompression.Library
{
    public static class SifCardModifier
    {
        /// <summary>
        /// Determines whether this instance is tension compression.
        /// </summary>
        /// <param name="sifCard">The sif card.</param>
        /// <returns>
        /// 	<c>true</c> if the specified sif card is tension compression; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsTensionCompression(this SifCard sifCard)
        {
            bool tensionCompressionDetected = false;
            // Data[2] is read as the element type and Data[3] as the sub-type. Only sub-types 2
            // and 3 of type 10 count. Convert.ToInt32 rounds a double to the nearest value.
            if (sifCard.Ident.ToUpperInvariant() == "GELMNT1" && Convert.ToInt32(sifCard.Data[2]) == 10)
            {
                int subTypeNumber = Convert.ToInt32(sifCard.Data[3]);
                if (subTypeNumber == 2 || subTypeNumber == 3)
                {
                    tensionCompressionDetected = true;
                }
            }

            return tensionCompressionDetected;
        }        

        /// <summary>
        /// Gets the load case number.
        /// </summary>
        /// <param name="sifCard">The sif card.</param>
        public static int GetLoadCaseNumber(this SifCard sifCard)
        {
            // -1 means the card is not a load card. It never matches a load case key, because
            // those come from parsed input.
            if (sifCard.IsLoadType())
            {
                if (sifCard.Ident.ToUpperInvariant() == "TDLOAD")
                {
                    // TDLOAD keeps the load case in Data[1]. Every other load card keeps it in
                    // Data[0].
                    return Convert.ToInt32(sifCard.Data[1]);
                }
                else
                {
                    return Convert.ToInt32(sifCard.Data[0]);
                }
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Sets the load case number.
        /// </summary>
        /// <param name="sifCard">The sif card.</param>
        /// <param name="loadCaseNumber">The load case number.</param>
        public static void SetLoadCaseNumber(this SifCard sifCard, int loadCaseNumber)
        {
            // Cards that are not load cards are left unchanged. The card is changed in place.
            if (sifCard.IsLoadType())
            {
                if (sifCard.Ident.ToUpperInvariant() == "TDLOAD")
                {
                    sifCard.Data[1] = Convert.ToDouble(loadCaseNumber);
                }
                else
                {
                    sifCard.Data[0] = Convert.ToDouble(loadCaseNumber);
                }
            }
        }
    }
}
