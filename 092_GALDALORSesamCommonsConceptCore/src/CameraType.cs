namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Camera types.
	/// </summary>
	public enum CameraType
	{
		/// <summary>
		/// Perspective camera.
		/// </summary>
		Perspective,

		/// <summary>
		/// Orthographic camera.
		/// </summary>
		Orthographic
	}
}
