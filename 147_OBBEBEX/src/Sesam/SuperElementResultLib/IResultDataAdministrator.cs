/*
 * Describes a result file administrator. Prepare takes a log StreamWriter and returns an int.
 * Bucket creation methods set up indexed storage on the sin stream. Data groups are fetched by
 * name with an int or int-pair index, and Write methods send records through an ISifResultWriter.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
// ReSharper disable InvertIf
// ReSharper disable MethodTooLong

namespace OBBEBEX.Sesam.SuperElementResultLib
{
	public interface IResultDataAdministrator
	{
		int MaxResultCaseIndex { get; }
		ConcurrentDictionary<string, int> MissingConversions { get; }
		SortedDictionary<int, Rdresref> RdresrefContainer { get; }
		IResultFileAdapter ResultFileAdapter { get; }
		Stream SinFileStream { get; }

		bool WriteRdresref { get; }

		/// <summary>
		/// Takes the same four arguments as the single-index variant below. GetDataGroupOnIndex
		/// likewise has an int overload and a ComparablePair&lt;int&gt; overload.
		/// </summary>
		void CreateBucketForPairsIntIndexOnSin(string name, int fileNumber, int maxNumberOfEntriesInABucket,
			int maximalDataSizeInMemory);

		void CreateBucketForSingleIntIndexOnSin(string name, int fileNumber, int maxNumberOfEntriesInABucket,
			int maximalDataSizeInMemory);
		IDataGroupTableDimension GetAllocatedDimension(string name);
		IDataGroupTableDimension GetAssignedDimension(string name);
		/// <summary>
		/// dataFound is an out parameter, so every implementation must assign it before returning.
		/// Callers receive it together with the list.
		/// </summary>
		List<ISifCard> GetDataGroupOnIndex(string name, int id, bool fillDataInMemory, out bool dataFound);

		List<ISifCard> GetDataGroupOnIndex(string name, ComparablePair<int> id, bool fillDataInMemory,
			out bool dataFound);

		IDataGroupTable GetDataGroupTable(string name);

		int Prepare(StreamWriter logFile);

		void WriteDataTypeRblodcmb(KeyValuePair<int, KeyValuePair<int, int>> sup, ISifResultWriter sifResultWriter,
			IMapFileInterpreter mapFileInterpreter);

		void WriteModelDataAdmin(string superElementTypeNumberString, KeyValuePair<int, KeyValuePair<int, int>> sup,
			ISifResultWriter sifResultWriter, ICommandLineArgumentInterpreter commandLineArgumentInterpreter,
			ISifResultModelFileAdapter modelFileAdapter);
		void WriteInertiaLoadsConvertedToBeload1(ISifResultWriter sifResultWriter, ISifResultModelFileAdapter modelFileAdapter);
		void WriteRdresrefAndTdresref(ISifResultWriter sifResultWriter);
	}
}
