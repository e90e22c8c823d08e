/*
 * Exposes node result data: Prepare receives one nested key-value entry, the command-line
 * interpreter and the map file interpreter, and read-only members give bucket administrators,
 * presence flags, a result administrator and write flags.
 */
using System.Collections.Generic;
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.SifApi.Core;
// ReSharper disable InvertIf

namespace OBBEBEX.Sesam.SuperElementResultLib
{
	public interface INodeResultDataAdministrator
	{
		ISifBucketFileAdministrator BndofBucketFileAdministrator { get; }
		ISifBucketFileAdministrator BntrcosBucketFileAdministrator { get; }
		bool LocalTransformationInfoIsFound { get; }
		bool NodeResultPresent { get; }

		/// <summary>
		/// sup has the same KeyValuePair&lt;int, KeyValuePair&lt;int, int&gt;&gt; shape that
		/// IResultDataAdministrator's Write methods take.
		/// </summary>
		void Prepare(KeyValuePair<int, KeyValuePair<int, int>> sup,
			ICommandLineArgumentInterpreter commandLineArgumentInterpreter, IMapFileInterpreter mapFileInterpreter);

		IResultDataAdministrator ResultFileAdm { get; }
		bool WriteRdmlfact { get; }
		bool WriteRsumload { get; }
		bool WriteRsummass { get; }

		bool WriteRsumreac { get; }

		bool WriteRvnodacc { get; }
		bool WriteRvnoddis { get; }
		bool WriteRvnodrea { get; }
        bool WriteRvnodvel { get; }
    }
}
