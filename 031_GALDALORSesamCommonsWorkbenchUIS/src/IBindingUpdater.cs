namespace GALDALOR.Sesam.Commons.Workbench.UI.Shell
{
	/// <summary>
	/// Identifies a class capable of updating bindings in a view.
	/// </summary>
	public interface IBindingUpdater
	{
		/// <summary>
		/// Updates the bindings.
		/// </summary>
		void UpdateBindings();
	}
}
