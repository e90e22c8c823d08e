using System.IO;

namespace Weldetec.Mathlib
{
	/// <summary>
	/// A <see cref="IFileStreamProvider" /> defines a simple interface used by file system
	/// based tasks or data container classes to handle implementation details regarding
	/// service specific file access.\n
	/// As an example it is not allowed in Silverlight to access local files directly.
	/// Instead the special <see cref="OpenFileDialog" /> or <see cref="SaveFileDialog" />
	/// must be used to obtain a file pointer to the local file.\n
	/// As currently <see cref="ISaveFileDialog" /> or <see cref="IOpenFileDialog" /> cannot be run
	/// on the service side within a service application a <see cref="IFileStreamProvider" /> should
	/// only be used in synchronous (non-service) connections.
	/// </summary>
	public interface IFileStreamProvider
	{
		Stream OpenReadableFile(string path);

		/// <summary>
		/// Callers that omit replaceIfNotExists get true.
		/// </summary>
		Stream OpenWritableFile(string path, bool replaceIfNotExists = true);
	}
}
