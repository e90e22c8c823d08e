/*
 * Reads a schema Circle3D_T into a one-item list of Circle3D, with the normal normalized and the
 * center and diameter converted to metres.
 */
using OCX_Schema.ocx;
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
	public class Circle3DReader : OcxSchemaReaderBase
	{
		private Point3DReader Point3DReader { get; }
		private Vector3DReader Vector3DReader { get; }
		private QuantityReader QuantityReader { get; }

		public List<Circle3D> ReadToLocal(Circle3D_T dexCircle3D) {
			
			// All three of Center, Diameter and Normal must be present. If any one is missing, a
			// NotImplementedException is thrown before anything is read.
			if (!dexCircle3D.Center.Exists || !dexCircle3D.Diameter.Exists || !dexCircle3D.Normal.Exists)
				throw new NotImplementedException("Invalid Circle3D definition detected.");
			

			var circle3D = new Circle3D {
				Normal = ReadFirstItem(dexCircle3D.Normal, Vector3DReader.ReadNormalizedAction,default(Vector3D)),
				Center = ReadFirstItem(dexCircle3D.Center, Point3DReader.ReadInMetersAction,default(Point3D)),
				Diameter = ReadFirstItem(dexCircle3D.Diameter,QuantityReader.ReadLengthInMetersAction,0d)
			};
			ReadAttributes(dexCircle3D, circle3D);
			// The result is wrapped in a list so it matches list-returning curve readers.
			return new List<Circle3D>{circle3D};
		}

		public Circle3DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(
			dexDocumentContainer, factory) {

			Point3DReader = ReaderFactory.Create<Point3DReader>();
			Vector3DReader = ReaderFactory.Create<Vector3DReader>();
			QuantityReader = ReaderFactory.Create<QuantityReader>();
		}
	}
}
