/*
 * Reads a schema CircumCircle3D_T, a circle given by points on it, into a one-item list holding a
 * CircumCircle3D.
 */
using System;
using System.Collections.Generic;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
	public class CircumCircle3DReader : OcxSchemaReaderBase
	{
		private Point3DReader Point3DReader { get; }

		public List<CircumCircle3D> ReadToLocal(CircumCircle3D_T dexCircumCircle3D) {
			if (!dexCircumCircle3D.Positions.Exists && dexCircumCircle3D.Positions.Count != 3)
				throw new NotImplementedException("Invalid CircumCircle3D definition detected.");

			// Only the first Positions element is used. Each of its Point3D items is read in
			// metres and becomes one entry of Positions.
			var circumCircle3D = new CircumCircle3D{Positions = ReadCollection(dexCircumCircle3D.Positions.First.Point3D, Point3DReader.ReadInMetersAction)};
			ReadAttributes(dexCircumCircle3D, circumCircle3D);
			return new List<CircumCircle3D>{ circumCircle3D};
		}

		public CircumCircle3DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(
			dexDocumentContainer, factory) {
			Point3DReader = ReaderFactory.Create<Point3DReader>();
		}
	}
}
