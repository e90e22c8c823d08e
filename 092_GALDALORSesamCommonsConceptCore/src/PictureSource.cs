namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Enumerates the possible image sources.
	/// </summary>
	public enum PictureSource
	{
		/// <summary>
		/// Use view settings.
		/// </summary>
		FromViewSetting,

		/// <summary>
		/// Use user specified source.
		/// </summary>
		UserSpecified
	}
}
