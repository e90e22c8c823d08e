/*
 * Element kinds for the multi-step capacity model, with explicit values starting at 1, exposed to
 * rule interfaces.
 */
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.GlobalULSComponent.CSRH
{
    [RuleInterfaceVisible("CSRHMultiStepElementType", "enum", false, "CSRHMultiStepElementType")]
    public enum CSRHMultiStepElementType
    {
        HardCornerElement = 1,
        StiffenerElement = 2,
        StiffenedPlateElement = 3,
        DamageElement = 4
    }
}
