/*
 * Adds and removes gesture-to-command input bindings on a RibbonBehavior; a null gesture makes
 * either call return without changing anything.
 */
using System.Windows.Input;
using ActiproSoftware.Windows.Extensions;

namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    public class BehaviorHelper
    {
        public static void AddInputBinding(RibbonBehavior ribbonBehavior, InputGesture inputGesture, ICommand command, object commandParameter = null)
        {
            if(inputGesture == null)
                return;
            ribbonBehavior.InputBindings.Items.Add(new InputBinding(command, inputGesture) { CommandParameter = commandParameter });
        }

        public static void RemoveInputBinding(RibbonBehavior ribbonBehavior, InputGesture inputGesture)
        {
            if (inputGesture == null)
                return;
            // Gesture == inputGesture compares references, so only bindings holding this very
            // gesture instance are removed.
            ribbonBehavior.InputBindings.Items.RemoveAll(x=>x.Gesture == inputGesture);
        }
    }
}
