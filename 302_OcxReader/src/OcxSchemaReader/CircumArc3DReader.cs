/*
 * Reads the three defining points of a circular arc through one point and builds a CircumArc3D
 * from them, with coordinates in metres.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
	public class CircumArc3DReader : OcxSchemaReaderBase
	{
		private Point3DReader Point3DReader { get; }
		
		public List<Point3D> ReadToLocal3D(CircumArc3D_T dexCircumArc3D) {
			// Start, intermediate and end points must all exist. Otherwise a
			// NotImplementedException is thrown.
			if (!dexCircumArc3D.StartPoint.Exists || !dexCircumArc3D.IntermediatePoint.Exists || !dexCircumArc3D.EndPoint.Exists)
				throw new NotImplementedException("Invalid CircumArc3D definition detected.");

			// The array fixes the order as start, intermediate, end. Each element's first point is
			// read in metres, with default(Point3D) as the fallback.
			var point3Ds = new IEnumerable[] {dexCircumArc3D.StartPoint, dexCircumArc3D.IntermediatePoint, dexCircumArc3D.EndPoint}.Select(x=> ReadFirstItem(x, Point3DReader.ReadInMetersAction,default(Point3D))).ToList();
			return point3Ds;
		}

		public CircumArc3D ReadToLocal(CircumArc3D_T dexCircumArc3D) {
			var points = ReadToLocal3D(dexCircumArc3D);
			var circumArc3D = new CircumArc3D() {
				Start = points[0],
				Intermediate = points[1],
				End = points[2]
			};
			ReadAttributes(dexCircumArc3D, circumArc3D);
			return circumArc3D;
		}
		
		public CircumArc3DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(
			dexDocumentContainer, factory) {
			Point3DReader = ReaderFactory.Create<Point3DReader>();
		}
	}
}
