namespace GALDALOR.Commons.Plugin.Scripting
{
	/// <summary>
	/// Attribute for marking which methods/properties/fields in classes that can be used from scripting service
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
	public class ScriptingVisible : Attribute
	{
		/// <summary>
		/// Applied per member and not inherited, so an override in a derived class needs its own
		/// marker to stay visible to scripts.
		/// </summary>
		public ScriptingVisible() { }
	}

	/// <summary>
	/// Attribute for marking which classes that can be used from scripting service
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum, AllowMultiple = false, Inherited = false)]
	public class ScriptingVisibleClass : Attribute
	{
		/// <summary>
		/// Not inherited, so a subclass of a marked class needs its own marker to be usable from
		/// scripts.
		/// </summary>
		public ScriptingVisibleClass() { }
	}
}
