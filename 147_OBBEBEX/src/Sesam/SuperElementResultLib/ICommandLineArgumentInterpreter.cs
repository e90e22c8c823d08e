/*
 * Declares how command-line arguments are read: the caller passes the raw args array to
 * CompleteCommandLineArgumentInterpreter, then reads flags, file names, prefixes and the output
 * file type through read-only properties.
 */
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.SifApi.Core;
// ReSharper disable InvertIf

namespace OBBEBEX.Sesam.SuperElementResultLib
{
	public interface ICommandLineArgumentInterpreter
	{
		/// <summary>
		/// The interface has no setters, so this call is its only way to supply values to the
		/// properties below.
		/// </summary>
		void CompleteCommandLineArgumentInterpreter(string[] args);

		bool ConvertToBeamLoad { get; }
		bool DbgInfoOn { get; }
		bool InMemoryHandling { get; }
		string LoadFilePrefix { get; }
		string LogFileName { get; }
		string MapFile { get; }
		string ModelFilePrefix { get; }
		CoreDefinitions.SifFileType OutputFileType { get; }
		string ResultCopySifFile { get; }
		string ResultFile { get; }
		string ResultFilePrefix { get; }
		bool TransferLoadToResultFile { get; }
		string UserPath { get; }
		bool UsingLocalStresses { get; }
		bool WriteResultFileCopyOn { get; }
	}
}
