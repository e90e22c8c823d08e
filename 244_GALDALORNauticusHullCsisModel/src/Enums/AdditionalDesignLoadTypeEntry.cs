using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Entry for enum AdditionalDesignLoadTypeEnum
    /// </summary>
    public class AdditionalDesignLoadTypeEntry
    {
        /// <summary>
        /// Construct from enum
        /// </summary>
        /// <param name="loadType"></param>
        /// <param name="displayString"></param>
        public AdditionalDesignLoadTypeEntry(AdditionalDesignLoadTypeEnum loadType, string displayString)
        {
            // The enum is stored as its int value, so LoadType can be bound and compared as a
            // plain number.
            LoadType = (int)loadType;
            DisplayString = displayString;
        }

        /// <summary>
        /// Load type value
        /// </summary>
        public int LoadType { get; private set; }

        /// <summary>
        /// Display string
        /// </summary>
        public string DisplayString { get; private set; }
    }
}
