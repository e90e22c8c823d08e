using System.Collections.Generic;
using System.Linq;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
	/// <summary>
	/// We use the ocx schema CompositeCurve3D since this cannot represent a 2D element.
	/// We need to set the 'Is2D' attribute of each varity of curves on the schema element to 'true' in order for
	/// The curve schema reader not to construct 3D curve elements, but rather 2D elements.
	/// </summary>
	public class CompositeCurves2DReader : OcxSchemaReaderBase
	{
		private CompositeCurves3DReader CompositeCurves3DReader { get; }

		public List<OcxCurve> Read(CompositeCurve3D_T dexCurve){
			return ReadCompositeCurve(dexCurve);
		}
		
		/// <summary>
		/// The schema curves are flagged as 2D before delegating, so the 3D reader builds 2D curve
		/// elements. This changes the passed-in schema object.
		/// </summary>
		public List<OcxCurve> ReadCompositeCurve(CompositeCurve3D_T dexCurve) {
			SetIs2D(dexCurve, true);
			return CompositeCurves3DReader.Read(dexCurve);
		}

		private static void SetIs2D(CompositeCurve3D_T dexCurve, bool is2D) {

			// Only circum arcs, lines, NURBS and polylines are flagged; any other curve kind is
			// left as it is.
			var all = dexCurve.CircumArc3D.Cast<Curve3D_T>().Concat(dexCurve.Line3D.Cast<Curve3D_T>()).Concat(dexCurve.NURBS3D.Cast<Curve3D_T>()).Concat(dexCurve.PolyLine3D.Cast<Curve3D_T>());
			foreach (var element in all)
			{
				element.is2D.Value = is2D;
			}
		}

		public CompositeCurves2DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(
			dexDocumentContainer, factory) {
			CompositeCurves3DReader = ReaderFactory.Create<CompositeCurves3DReader>();
		}
	}
}
