using System.Collections.Generic;

namespace GALDALOR.Nauticus.SifWrapper
{
    /// <summary>
    /// Contains constant strings used in this wrapper project.
    /// </summary>
    internal static class SifWrapperConstants
    {
        /// <summary>
        /// a list of card names for load cards
        /// </summary>
        internal static List<string> LoadCardTypeNames = new List<string> { "BEUSLO", "BELOAD1", "BELLO2", "BEISTE", "BNLOAD" };

        internal static readonly string SinFIleNameAffix = ".SIN";
    }
}
