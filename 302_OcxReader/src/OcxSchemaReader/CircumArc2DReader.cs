/*
 * Turns a schema CircumArc3D_T into a 2D arc model. It reuses CircumArc3DReader for the point
 * reading and then copies the result into a CircumArc2D marked Is2D.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
	/// <summary>
	/// We use the ocx schema CircumArc3D since this cannot represent a 2D element.
	/// </summary>
	public class CircumArc2DReader : OcxSchemaReaderBase
	{
		private CircumArc3DReader CircumArc3DReader { get; }

		/// <summary>
		/// Returns the raw start, intermediate and end points in that order, without building an
		/// arc object.
		/// </summary>
		public List<Point3D> ReadToLocalUv(CircumArc3D_T dexCircumArc3D) {
			return CircumArc3DReader.ReadToLocal3D(dexCircumArc3D);
		}

		public CircumArc2D ReadToLocal(CircumArc3D_T dexCircumArc3D) {
			// Checks for a null reference here. The presence of each point is checked again inside
			// CircumArc3DReader.
			if (dexCircumArc3D.IntermediatePoint == null)
				throw new ArgumentException("Cannot convert CircumArc3D to CircumArc2D when IntermediatePoint is null.");
			
			var circumArc3D = CircumArc3DReader.ReadToLocal(dexCircumArc3D);
			ReadAttributes(dexCircumArc3D, circumArc3D);
			return ToCircumArc2D(circumArc3D);
		}

		/// <summary>
		/// Copies only the three points, Description, GuidRef and Id. Any other members of the 3D
		/// arc are not carried over.
		/// </summary>
		private static CircumArc2D ToCircumArc2D(CircumArc3D circumArc3D) {
			return new CircumArc2D {
				Start = circumArc3D.Start,
				Intermediate = circumArc3D.Intermediate,
				End = circumArc3D.End,
				Description = circumArc3D.Description,
				GuidRef = circumArc3D.GuidRef,
				Id = circumArc3D.Id,
				Is2D = true
			};
		}
		public CircumArc2DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory) {
			CircumArc3DReader = ReaderFactory.Create<CircumArc3DReader>();
		}
	}
}
