using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Extend a concept with this interface to indicate that the concept can be opened and to perform the open operation
	/// </summary>
	public interface IOpenable
	{
		/// <summary>
		/// True if the concept can open, false otherwise
		/// </summary>
		/// <returns>True if the concept can open.</returns>
		bool CanOpen();

		/// <summary>
		/// Opens this instance.
		/// </summary>
		void Open();
	}
}
