namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
	/// <summary>
	/// Scripting mode that the editor is in.
	/// </summary>
	public enum EnumRuleScriptingMode
	{
		/// <summary>
		/// Javascript mode
		/// </summary>
		Javascript,

		/// <summary>
		/// Rule script mode
		/// </summary>
		RuleScript
	}
}
