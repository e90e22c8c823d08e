/*
 * Abstract curve base that a graphic model can track. It carries a graphics tag, helper-line,
 * free-edge and selectable flags, and U and V axis names. Generation, parent checks and deletion
 * are left to derived curves.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Intersection2D
{
#nullable enable
	[Serializable()]
	public abstract class GraphicsTrackableCurve : Curve, IGraphicModelTrackable
	{
		/// <summary>
		/// The tag and both axis names are excluded from binary and JSON serialization, so they are
		/// null after deserialization until set again.
		/// </summary>
		[NonSerialized]
		private IEnumerable<object>? _tagForGraphicModel;

		[JsonIgnore]
		public IEnumerable<object>? TagForGraphicModel
		{
			get => _tagForGraphicModel;
			set => _tagForGraphicModel = value;
		}

		public bool IsHelperLine { get; set; }

		public bool IsFreeEdge { get; set; }

		[NonSerialized]
		private string? _uAxis;

		[JsonIgnore]
		public string? UAxis
		{
			get { return _uAxis; }
			// The axis names can only be set by derived curves.
			protected set { _uAxis = value; }
		}

		[NonSerialized]
		private string? _vAxis;

		[JsonIgnore]
		public string? VAxis
		{
			get { return _vAxis; }
			protected set { _vAxis = value; }
		}

		/// <summary>
		/// Curves are selectable unless a caller clears this flag.
		/// </summary>
		public bool IsSelectable { get; set; } = true;

		public abstract void Generate();

		public abstract bool HasModelParent();

		public abstract bool CanDelete { get; }

		public abstract void Delete();

		public abstract string DeleteTitle { get; }
	}
}
