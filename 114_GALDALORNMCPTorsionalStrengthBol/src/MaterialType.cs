/*
 * Defines the two material choices for the bolt connection. Each choice carries the display name
 * that is shown for it through its parameter description attribute.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.TorsionalStrengthBoltConnection
{
    public enum MaterialType
    {
        [ParameterDescription(DisplayName = "Carbon\\alloy steel")]
        CarbonSteelOrAlloySteel,
        [ParameterDescription(DisplayName = "Stainless steel")]
        StainlessSteel,
    };
}
