/*
 * Names message list image kinds, each pinned to a fixed integer value.
 */
namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public enum MessageListImagesEnum
    {
        warning = 0,
        error = 1,
        information = 2
    }
}
