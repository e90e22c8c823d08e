using System.Linq;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Something is loadable if it can explicitly be asked to be loaded.
	/// <para/>
	/// The intent of this is that loading is something that is done about
	/// information and doesn't belong in concept constructors etc but instead
	/// in a controlled manner.
	/// </summary>
	public interface ILoadableConcept : IConcept
	{
		/// <summary>
		/// Get a string representation of the current loading state.
		/// </summary>
		string LoadingMessage { get; } 

		/// <summary>
		/// Gets the loading progress.
		/// </summary>
		double LoadingProgress { get; }

		/// <summary>
		/// Gets the current loading state.
		/// </summary>
		LoadingState LoadingState { get; }

		/// <summary>
		/// Cancel the current loading operation.
		/// </summary>
		void CancelLoad();

		/// <summary>
		/// Load this loadable concept asynchronously.
		/// </summary>
		void LoadAsync();

		/// <summary>
		/// Reload this loadable concept.
		/// <para/>
		/// This should be equivalent to Load, apart from the state-changes
		/// which will emulate unload-then-load. This will be used so that
		/// listening to loaded/unloaded is still useful.
		/// </summary>
		void Reload();

		/// <summary>
		/// Returns true if the <see cref="ILoadableConcept"/> can be
		/// reloaded. That is to say if this <see cref="ILoadableConcept"/>
		/// has a data source specified and that data source is set.
		/// </summary>
		bool CanReload();
	}
}
