using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Decorator for concepts which can provide a <see cref="ViewSetting">ViewSetting</see> object.
	/// </summary>
	public interface IViewSettingsProvider
	{
		/// <summary>
		/// Gets view settings.
		/// </summary>
		ViewSetting ViewSettings { get; }
	}
}
