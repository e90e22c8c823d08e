using System.Windows.Input;
using System.Windows;
using Microsoft.Win32;
using Northwoods.GoXam;
using Northwoods.GoXam.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.RuleDiagram.Model;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// TaskCommands contains custom commands that may be assigned to menu items or buttons
    /// throughout the diagram
    /// </summary>
    public class TaskCommands
    {
        /// <summary>
        /// Set by the owner; nothing in this class reads it.
        /// </summary>
        public RuleService RuleService { get; set; }

        /// <summary>
        /// Command to run the current task model
        /// </summary>
        public static RoutedCommand RunTaskModel = new RoutedCommand();

        /// <summary>
        /// Command to continue debugging with the next task in the process sequence
        /// </summary>
        public static RoutedCommand NextDebugTask = new RoutedCommand();

        /// <summary>
        /// Command to jump into the internal process diagram with a given task container
        /// </summary>
        public static RoutedCommand StepInto = new RoutedCommand();

        public static RoutedCommand StopDebugging = new RoutedCommand();

        public static RoutedCommand Compile = new RoutedCommand();
        
    }
}
