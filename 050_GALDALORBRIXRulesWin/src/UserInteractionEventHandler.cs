/*
 * Declares a void callback signature that receives one InteractionEventArgs argument.
 */
using System.Runtime.CompilerServices;

namespace GALDALOR.BRIX.Rules.Win
{
    public delegate void UserInteractionEventHandler(InteractionEventArgs args);
}
