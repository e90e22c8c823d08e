using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;
using QSurface = GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
	/// Represents a transformed surface
	/// </summary>
	public class SurfaceTransformedConcept : RelationalObject
	{
		#region Fields

		/// <summary>
		/// Backing field for Surface.
		/// </summary>
		private Reference<SurfaceConceptBase> _surface;
        /// <summary>
        /// X-value of transformation vector (and Gamma value for rotation)
        /// </summary>
        private LengthParameter valueX;
        /// <summary>
        /// Y-value of transformation vector (and Beta value for rotation)
        /// </summary>
        private LengthParameter valueY;
        /// <summary>
        /// Z-value of transformation vector (and Alpha value for rotation)
        /// </summary>
        private LengthParameter valueZ;

		#endregion Fields

		#region Properties
		#region Serialized
		/// <summary>
		/// The surface.
		/// </summary>
		public Reference<SurfaceConceptBase> Surface
		{
			get { return _surface; }
			set { this.SetReference(ref _surface, value, nameof(Surface)); }
		}

		/// <summary>
		/// The modification
		/// </summary>
		public EnumTransformationType Modification { get; set; }

		/// <summary>
		/// X-value of transformation vector (and Gamma value for rotation)
		/// </summary>
		public LengthParameter ValueX { get { return valueX ?? (valueX = new LengthParameter()); } set { this.SetValue(ref valueX, value, nameof(ValueX)); } }
        /// <summary>
        /// Y-value of transformation vector (and Beta value for rotation)
        /// </summary>
        public LengthParameter ValueY { get { return valueY ?? (valueY = new LengthParameter()); } set { this.SetValue(ref valueY, value, nameof(ValueY)); } }
        /// <summary>
        /// Z-value of transformation vector (and Alpha value for rotation)
        /// </summary>
        public LengthParameter ValueZ { get { return valueZ ?? (valueZ = new LengthParameter()); } set { this.SetValue(ref valueZ, value, nameof(ValueZ)); } }

		/// <summary>
		/// The axis of the plane
		/// </summary>
		public EnumIntersectPlane Axis { get; set; }
		#endregion Serialized
		#endregion Properties

		#region Methods
		public void UpdateReferences()
		{
            // After deserialization only the id is known; it is matched against the surfaces of
            // the same geometry part.
            ResolveReference(ref _surface, this.GetSurfacesInGeometryPart(), x => Surface = x);
		}
        private void ResolveReference<T>(ref Reference<T> field, IEnumerable<T> feasibleObjects, Action<T> propertyExpression) where T : RelationalObject
        {
            // An empty id means no reference was stored, so nothing is resolved.
            if (field.Id != Guid.Empty)
            {
                var id = field.Id;
                // When no surface has the id, the reference is set to null; the AddReferrer call
                // below then relies on a match having been found.
                var r = feasibleObjects.FirstOrDefault(s => s.Id == id);
                propertyExpression(r);
                ((IRelationalObject)field.Value).AddReferrer(this);
            }
        }

		/// <summary>
		/// Uses the referenced surface's geometry, or null when the reference has no value.
		/// </summary>
		public QSurface.TransformedSurface BuildTransformedSurface()
		{
			return BuildTransformedSurface(Surface.Value?.Surface);
		}

		public QSurface.TransformedSurface BuildTransformedSurface(QSurface.Surface surface)
		{
            // A missing parameter counts as zero, for example ValueX of 2 m with ValueY and ValueZ
            // null gives (2, 0, 0).
            var x = 0.0;
            var y = 0.0;
            var z = 0.0;

            if (ValueX != null)
            {
                x = ValueX.ValueInMeter;
            }
            if (ValueY != null)
            {
                y = ValueY.ValueInMeter;
            }
            if (ValueZ != null)
            {
                z = ValueZ.ValueInMeter;
            }

			// Without a referenced surface the result has no base surface, whatever surface was
			// passed in, but it keeps the axis, modification and vector.
			if (!Surface.HasValue)
                return new QSurface.TransformedSurface(null)
                {
                    Axis = Axis, Modification = Modification,
                    TransformationVector = new Vector3D(x, y, z)
                };

            return new QSurface.TransformedSurface(surface)
            {
                Axis = Axis,
                Modification = Modification,
                TransformationVector = new Vector3D(x, y, z)
			};
		}

		/// <summary>
		/// Uses the same vector rule as BuildTransformedSurface, with no surface, for copying
		/// concepts.
		/// </summary>
		public TransformationInfo BuildTransformationInfo()
		{
            var x = 0.0;
            var y = 0.0;
            var z = 0.0;

            if (ValueX != null)
            {
                x = ValueX.ValueInMeter;
            }
            if (ValueY != null)
            {
                y = ValueY.ValueInMeter;
            }
            if (ValueZ != null)
            {
                z = ValueZ.ValueInMeter;
            }

            return new TransformationInfo
            {
                Axis = Axis, Modification = Modification, TransformationVector = new Vector3D(x, y, z)
            };
		}

		/// <summary>
		/// Only two mirrorings of the same surface count as equal; every other modification is
		/// never equal, even to itself.
		/// </summary>
		public bool Equals(SurfaceTransformedConcept otherConcept)
		{
			return otherConcept != null && otherConcept.Modification == QSurface.EnumTransformationType.Reflection &&
				   this.Modification == QSurface.EnumTransformationType.Reflection && this.Surface.Value == otherConcept.Surface.Value;
		}

		#endregion Methods
	}
}
