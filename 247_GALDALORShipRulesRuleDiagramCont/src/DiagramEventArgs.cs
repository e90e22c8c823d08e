/*
 * Declares the callback signature for handlers receiving user interaction arguments.
 */
namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public delegate void UserInteractionEventHandler(InteractionEventArgs args);
}
