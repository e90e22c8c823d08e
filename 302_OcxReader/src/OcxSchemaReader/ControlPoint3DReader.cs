/*
 * Reads one NURBS-style control point: a position in metres plus a weight.
 */
using System;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
	public class ControlPoint3DReader : OcxSchemaReaderBase
	{
		private Point3DReader Point3DReader { get; }
		
		private ControlPt3D Read(ControlPoint_T dexControlPoint) {
			var controlPt3D = new ControlPt3D {
				Point = ReadFirstItem(dexControlPoint.Point3D, Point3DReader.ReadInMetersAction,default),
				Weight = GetControlPointWeight(dexControlPoint)
			};
			return controlPt3D;
		}

		/// <summary>
		/// Exposes Read as a delegate, so other readers can pass it to collection reads while Read
		/// itself stays private.
		/// </summary>
		public Func<ControlPoint_T, ControlPt3D> ReadAction => Read;

		private static double GetControlPointWeight(ControlPoint_T dexControlPoint) {
			// A control point without a weight attribute gets weight 1.0.
			if (!dexControlPoint.weight.Exists())
				return 1.0;

			return dexControlPoint.weight.Value;
		}

		public ControlPoint3DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(
			dexDocumentContainer, factory) {

			Point3DReader = ReaderFactory.Create<Point3DReader>();
		}
	}
}
