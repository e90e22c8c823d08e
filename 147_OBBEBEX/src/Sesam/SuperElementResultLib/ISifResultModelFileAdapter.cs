/*
 * Cards enter through Add, which returns a bool. Complete takes no arguments, and lookups return
 * double arrays by name and int id.
 */
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
	public interface ISifResultModelFileAdapter
	{
        int NumberOfBeams { get; }

		bool Add(ISifCard sifCard, int superElementTypeNumber, int hierarchyRef);

		double[] Get(string name, int id);

		double[] GetGcoord(int id);

		double[] GetGelth(int id);

		ISifBucketFileAdministrator GetBucketFileAdministrator(string name);

		void Complete();
    }
}
