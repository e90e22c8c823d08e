/*
 * Holds the static ListRules routed command and a settable RuleService; the constructor does
 * nothing.
 */
using System.Windows.Input;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.RuleDiagram.Controls.Utilities
{
	public class RulebaseCommands
	{
	
		#region Command Instances
		
		public static RoutedCommand ListRules = new RoutedCommand();
		
		#endregion

		#region Properties
		public RuleService RuleService { get; set; }

		#endregion

		public RulebaseCommands ()
		{
		}
	}
}
