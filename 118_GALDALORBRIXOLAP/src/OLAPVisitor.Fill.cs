using System.Collections;
using Microsoft.AnalysisServices.AdomdClient;

namespace GALDALOR.BRIX.OLAP
{
	/// <summary>
	/// The hooks each concrete visitor implements: they turn the cell sets of its own queries into
	/// nodes, lists or a single value while the connection is still open.
	/// </summary>
	public abstract partial class OLAPVisitor
	{
		protected abstract ArrayList Fill(CellSet cellset);

		protected abstract ArrayList Fill2Sets(CellSet cellset1, CellSet cellset2);

		protected abstract OLAPCollection[] FillCrossjoin(CellSet cellset);

		protected abstract OLAPCollection[] FillCrossjoin2Sets(CellSet cellset1, CellSet cellset2);

		protected abstract object FillSingleValue(CellSet cellset);

		protected abstract object FillSingleValue(CellSet cellset1, CellSet cellset2);

		protected abstract object FillSingleValue(CellSet cellset1, CellSet cellset2, CellSet cellset3);

		protected abstract ArrayList FillList(CellSet cellset);

		protected abstract ArrayList FillList(CellSet cellset1, CellSet cellset2);
	}
}
