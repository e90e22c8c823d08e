using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
	/// <summary>
	/// We use the ocx schema Circle3D since this cannot represent a 2D element.
	/// We need to ensure the the z-coordinate of the center is zero.
	/// </summary>
	public class Circle2DReader : OcxSchemaReaderBase
	{
		private Circle3DReader Circle3DReader { get; }

		/// <summary>
		/// An empty or null result is treated as an invalid definition and throws, so callers
		/// always get at least one circle.
		/// </summary>
		public List<Circle3D> ReadToLocal(Circle3D_T dexCircle3D) {
			var circle3DAsList = Circle3DReader.ReadToLocal(dexCircle3D);
			if (circle3DAsList == null || !circle3DAsList.Any())
				throw new NotImplementedException("Invalid Circle3D definition detected.");
			
			SetZCoordToZero(circle3DAsList);
			return circle3DAsList;
		}

		/// <summary>
		/// The centre is rebuilt from X and Y only, so Z is dropped; for example (1, 2, 5) becomes
		/// (1, 2). The normal and diameter are kept as they are.
		/// </summary>
		private static void SetZCoordToZero(IEnumerable<Circle3D> circle3DAsList) {
			foreach (var circle in circle3DAsList)
			{
				var center = circle.Center;
				circle.Center = new Point3D(center.X, center.Y);
				circle.Is2D = true;
			}
		}

		public Circle2DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(
			dexDocumentContainer, factory) {
			Circle3DReader = ReaderFactory.Create<Circle3DReader>();
		}
	}
}
