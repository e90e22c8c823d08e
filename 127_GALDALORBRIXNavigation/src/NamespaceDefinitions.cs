namespace GALDALOR.BRIX.Navigation
{
	/// <summary>
	/// The XML namespace of the navigation documents (menu groups, menus and their elements).
	/// </summary>
	public static class NamespaceDefinitions
	{
		public const string NamespaceDefinition = "http://navigation.example/schema/Navigation";
	}
}
