/*
 * Declares a private enum, nested in the partial sea pressure script class, that gives five hull
 * positions fixed integer codes from one to five.
 */
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using System.Linq.Expressions;

namespace GALDALOR.ShipRules.GALRETO
{
    partial class MELVENIX_IACSFEMCommands_SeaPressureScript : CommonSeaPressureScript
    {
        /// <summary>
        /// Numbering starts at 1, so the default value zero matches none of the named members.
        /// </summary>
        private enum PressureCoefficientPositionEnum_dummy : int
        {
            WaterlinePort = 1,
            WaterlineStarboard = 2,
            BaseLinePort = 3,
            BaseLineStarboard = 4,
            Centerline = 5,
        }
    }
}
