/*
 * Outcome passed to the auto-completion callback; Undefined is the default zero value.
 */
namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public enum EnumAutoCompleteResult
    {
        Undefined = 0,
        OK = 1,
        Cancel = 2,
    }
}
