using GALDALOR.Nauticus.Hull.Basis.Core;
using GALDALOR.Nauticus.Hull.Basis.KitCore;
using System.Collections.Immutable;
using GALDALOR.Nauticus.Hull.ToolkitBasis.Container;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Ship-level pilot object; it has no members of its own.
    /// </summary>
    public class MShip : MPilotObject
    {

    }
}
