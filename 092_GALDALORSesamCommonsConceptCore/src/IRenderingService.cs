using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Service for validating and distributing render requests.
	/// </summary>
	public interface IRenderingService
	{
		/// <summary>
		/// Suspends rendering until a matching <see cref="EndSuspend"/> call is made.
		/// </summary>
		void BeginSuspend();

		/// <summary>
		/// Ends the suspended state.
		/// </summary>
		void EndSuspend();

		/// <summary>
		/// Request rendering
		/// </summary>
		/// <param name="request">Rendering request</param>
		void RequestRendering( RenderRequestMessage request );
	}
}
