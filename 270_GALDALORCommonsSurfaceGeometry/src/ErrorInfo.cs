using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;

#pragma warning disable 1591
namespace GALDALOR.Commons.SurfaceGeometry
{
	public class ErrorInfo : IErrorInfo
	{
		private readonly Guid _Id;

		#region public properties
		public string Name { get; set; }

		public string Description { get; set; }

		public string DetailedDescription { get; set; }

		public ErrorInfoType ErrorType { get; set; }

		public List<Point3D> ControlPoints { get; set; }

		public List<Point3D> TrimPoints { get; set; }

		public BoundingBox BoundingBox { get; set; }

		public BoundingPoints BoundingPoints { get; set; }

		public ISurface ErrorSurfaceForGraphics { get; set; }

        public List<ICurve> ErrorCurvesForGraphics { get; set; }

		public ISurfaceConcept ParentSurfaceConcept   { get; set; }

		public IGraphicModelProvider GraphicParent { get; set; }

		/// <summary>
		/// Optional list of objects related to the error message.
		/// Examples of usage is for surface concepts to be able to set the current
		/// object in the property grid and tree control.To use this feature the array
		/// should contain just one object.The code generator tool should also be updated 
		/// so that the table id's for the object are set(this is done in post processing).
		/// Code that use this return value should check both number of elements and the
		/// table id of the object prior to handling the data(just in case we get more return
		/// values in the future).
		/// </summary>
		public List<object> RelatedObjects { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// The lists and references stay null until a caller assigns them.
		/// </summary>
		public ErrorInfo() {}

		public ErrorInfo(string name, string description)
		{
			Name = name;
			Description = description;
		}

		public ErrorInfo(string name, string description, Guid id)
		{
			Name = name;
			Description = description;
			_Id = id;
		}



		#endregion



		/// <summary>
		/// Returns Guid.Empty unless the constructor taking an id was used, because _Id is readonly
		/// and set nowhere else.
		/// </summary>
		public Guid Guid()
		{
			return _Id;
		}

		public override string ToString()
		{
			// A null box gets the "No bounding box" line instead, so the text always has four
			// lines. Null strings concatenate as empty.
			if (BoundingBox == null)
				return Name + "\n" + Description + "\n" + DetailedDescription + "\nNo bounding box";
			return Name + "\n" + Description + "\n" + DetailedDescription + "\n" + BoundingBox?.ToString();
		}

		/// <summary>
		/// Compares references only, so two separate instances holding the same field values are
		/// not identical.
		/// </summary>
		public bool IsIdentical(IErrorInfo other)
		{
			if (other == this)
				return true;

			return false;
		}
	}
}
