using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
	/// <summary>
	/// We use the ocx schema CircumCircle3D since this cannot represent a 2D element.
	/// We need to ensure the the z-coordinate ipositions is zero.
	/// </summary>
	public class CircumCircle2DReader : OcxSchemaReaderBase
	{
		private CircumCircle3DReader CircumCircle3DReader { get; }

		public List<CircumCircle3D> ReadToLocal(CircumCircle3D_T dexCircumCircle3D) {
			var circumCircle3Ds = CircumCircle3DReader.ReadToLocal(dexCircumCircle3D);
			ZeroOutZPositions(circumCircle3Ds);
			return circumCircle3Ds;
		}

		/// <summary>
		/// Replaces each position list with copies that keep only X and Y, for example (3, 4, 7)
		/// becomes (3, 4).
		/// </summary>
		private static void ZeroOutZPositions(IEnumerable<CircumCircle3D> circumCircle3Ds) {
			foreach (var circumCircle3D in circumCircle3Ds)
			{
				var position = circumCircle3D.Positions.Select(x => new Point3D(x.X, x.Y)).ToList();
				circumCircle3D.Positions = position;
			}
		}

		public CircumCircle2DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(
			dexDocumentContainer, factory) {
			CircumCircle3DReader = ReaderFactory.Create<CircumCircle3DReader>();
		}
	}
}
