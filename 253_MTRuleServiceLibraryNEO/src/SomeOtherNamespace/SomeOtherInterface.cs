/*
 * Empty internal class whose namespace the Scripting file imports.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Model.MetaData;

namespace SomeOtherNamespace
{
    internal class SomeOtherInterface
    {
    }
}
