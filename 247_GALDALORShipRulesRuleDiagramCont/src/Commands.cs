/*
 * Holds the commands for the rule diagram UI. RuleDiagramCommands keeps shared RoutedCommand
 * instances for running and stepping through task models, plus a static ParentControl slot that
 * any caller can set.
 */
using System.Windows;
using System.Windows.Input;


namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class ApplicationToolbarCommands
    {
        const double PI = 3.14;

        public double PublicDouble;
        public int[] IntArray = new int[9];
        
        public int PublicInt { get; set; }
        int PrivateInt { get; set; }

        public static ICommand RunTaskModel => null;
        public static ICommand NextDebugTask => null;
        public static ICommand AddRuleInterface => null;
        public static ICommand AddRuleVariableToContext => null;
    }

    public class RuleDiagramCommands
    {
        /// <summary>
        /// Each field holds one instance created when the type loads, so every binding that uses it
        /// refers to the same command object. The fields are writable, so assigning a new instance
        /// would cut that link.
        /// </summary>
        public static RoutedCommand RunTaskModel = new RoutedCommand();
        public static RoutedCommand NextDebugTask = new RoutedCommand();
        public static RoutedCommand StepInto = new RoutedCommand();
        public static RoutedCommand StopDebugging = new RoutedCommand();

        public static ContentElement ParentControl { get; set; }
    }
}
