/*
 * Exposes element result state through read-only members and a parameterless, void Prepare.
 */
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.SifApi.Core;
// ReSharper disable InvertIf

namespace OBBEBEX.Sesam.SuperElementResultLib
{
	public interface IElementResultDataAdministrator
	{
		bool ElementResultPresent { get; }
		IResultDataAdministrator ResultFileAdm { get; }
		/// <summary>
		/// Has the same IDataGroupTable type that IResultDataAdministrator.GetDataGroupTable
		/// returns.
		/// </summary>
		IDataGroupTable RvstressDataGroupTable { get; }
		string UserFolder { get; }
		bool WriteRvforces { get; }
		bool WriteRvstrain { get; }
		bool WriteRvstress { get; }

		void Prepare();
	}
}
