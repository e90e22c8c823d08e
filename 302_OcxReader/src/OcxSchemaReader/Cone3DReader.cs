/*
 * Reads a schema cone into a Cone3D. The origin and tip points are read in metres, the tip and
 * base radii as lengths in metres with a fallback of 0, and the optional face boundary contour
 * falls back to null.
 */
using OBBEBEX.One.Geometry;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
	/// <summary>
	/// The three sub-readers are created once in the constructor and shared by every cone this
	/// instance reads.
	/// </summary>
	public class Cone3DReader : DexEntityReaderBase<Cone3D_T, Cone3D>
	{
		private readonly Point3DReader _point3DReader;
		private readonly QuantityReader _quantityReader;
		private readonly Contour3DReader _contour3DReader;

		protected override Cone3D ReadData(Cone3D_T ocxCone3D) {
			var res = new Cone3D {
				Origin = ReadFirstItem(ocxCone3D.Origin, _point3DReader.ReadInMetersAction, default(Point3D)),
				Tip = ReadFirstItem(ocxCone3D.Tip, _point3DReader.ReadInMetersAction, default(Point3D)),
				TipRadius = ReadFirstItem(ocxCone3D.TipRadius, _quantityReader.ReadLengthInMetersAction, 0d),
				BaseRadius = ReadFirstItem(ocxCone3D.BaseRadius, _quantityReader.ReadLengthInMetersAction, 0d),
				FaceBoundaryCurve = ReadFirstItem(ocxCone3D.FaceBoundaryCurve, _contour3DReader.ReadAction,
					null)
			};
			// Schema attributes are copied after the geometry is filled in.
			ReadAttributes(ocxCone3D, res);
			return res;
		}

		public Cone3DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(
			dexDocumentContainer, factory) {
			_point3DReader = ReaderFactory.Create<Point3DReader>();
			_contour3DReader = ReaderFactory.Create<Contour3DReader>();
			_quantityReader = ReaderFactory.Create<QuantityReader>();
		}
	}
}
