using System.Collections;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Provide names and recommended data source for AdditionalDesignLoad types
    /// </summary>
    public class AdditionalDesignLoadType
    {
        /// <summary>
        /// Recommended data source for load type combo box control
        /// </summary>
        public static ArrayList DataSource
        {
            get
            {
                // A new list is built on every read, so a caller can change the returned list
                // without affecting other callers.
                return new ArrayList
                {
                    new AdditionalDesignLoadTypeEntry(AdditionalDesignLoadTypeEnum.Undefined,"Undefined"),
                    new AdditionalDesignLoadTypeEntry(AdditionalDesignLoadTypeEnum.Collision,"Collision"),
                    new AdditionalDesignLoadTypeEntry(AdditionalDesignLoadTypeEnum.HeeledDamage,"Heeled damage"),
                };
            }
        }
    }
}
