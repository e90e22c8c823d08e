namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Enumeration of the possitble load states
	/// </summary>
	public enum LoadingState
	{
		/// <summary>
		/// Undefined
		/// </summary>
		Undefined,

		/// <summary>
		/// Unloaded
		/// </summary>
		Unloaded,

		/// <summary>
		/// Loaded
		/// </summary>
		Loaded,

		/// <summary>
		/// Loading
		/// </summary>
		Loading,

		/// <summary>
		/// An error occurred while loading
		/// </summary>
		LoadFailed,

		/// <summary>
		/// Load was cancelled
		/// </summary>
		LoadCanceled,

	}
}
