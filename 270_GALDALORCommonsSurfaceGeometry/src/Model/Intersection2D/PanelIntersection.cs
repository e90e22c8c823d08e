using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

/// <summary>
/// PanelIntersection is the result from an IntersectionPerformer, and contains lists of segments,
/// external boundaries, plates, seams, stiffeners, etc.
/// </summary>
[Serializable]
public class PanelIntersection : IPanelIntersection, IGeometryPanelIntersection, IStructuralPanelIntersection
{
	/// <summary>
	/// These NonSerialized fields are skipped by binary-style serializers; JSON skips the matching
	/// properties through JsonIgnore instead.
	/// </summary>
	[NonSerialized]
	private IStructuralPart _structuralPart;
	[NonSerialized]
	private IModel2D? _model2DGrafic;           //The Model2DGrafic where intersections are made
	[NonSerialized]
	private IPanel? _panel;                     //The panel related to the intersection

	private string _name = string.Empty;    //Name = Only Id for the Panel (ex:637)

	/// <summary>
	/// Projection that contains all panels from the second side
	/// </summary>
	[JsonIgnore]
	public Projection2D? Projection2D { get; set; }                 //Note.. The side and various probabilities are held here
	[JsonIgnore]
	public IStructuralPart StructuralPart
	{
		get => _structuralPart;
		set => _structuralPart = value;
	}
	[JsonIgnore]
	public string SurfaceName { get; set; }       //Name of Surface = Shell will be the main shell surface, WB will be Wash Bulkhead, Bot will be Bottom, Deck I, 2, IL
	[JsonIgnore]
	public List<string>? SurfacesNames { get; set; } 	//Surface's names collected from ordered surfaces dict during sorting
	[JsonIgnore]
	public IPanel? Panel
	{
		get => _panel;
		set => _panel = value;
	}
	[JsonIgnore]
	public Guid PanelReference { get; set; }

	/// <summary>
	/// The list properties return the live backing lists, so callers add to and remove from this
	/// intersection directly.
	/// </summary>
	[JsonIgnore]
	public IList<ICutOut2DIntersect> CutOuts => _cutOuts;

	/// <summary>
	/// Name and SurfaceConceptName are written to JSON together with the segments; everything else
	/// on this class is JsonIgnore and comes back empty or default after a round trip.
	/// </summary>
	public string Name { get => _name; set => _name = value; }
	public string SurfaceConceptName { get; set; }

	[JsonIgnore]
	public IList<IFace2D> Face2Ds => _faces;
	[JsonIgnore]
	public IList<ISegment2D> Segments => _segments;

	/// <summary>
	/// For JSON serialization only - exposes concrete Segment2D type
	/// </summary>
	[JsonPropertyName("Segments")]
	public List<Segment2D> SegmentsJson
	{
		// Only concrete Segment2D items are written out; any other ISegment2D implementation in
		// the list is dropped from the JSON output.
		get => _segments.OfType<Segment2D>().ToList();
		set
		{
			// The setter replaces the list contents rather than the field, because the backing
			// list is readonly and other code may hold it through Segments.
			_segments.Clear();
			// A null array in the JSON leaves the panel with no segments instead of throwing.
			if (value == null) return;

		    foreach(var segment in value)
		    {
                _segments.Add(segment);
            }
		}
	}
	[JsonIgnore]
	public IList<ISegment2D> FreeEdgeBoundaries => _freeEdgeBoundaries;
	[JsonIgnore]
	public IList<IPlate2DIntersect> Plates => _plates;
	[JsonIgnore]
	public IList<ITrvPlate2DIntersect> TrvPlates => _trvPlates;
	[JsonIgnore]
	public IList<ITrvSurface2DIntersect> TrvSurfacesScantlings => _trvSurfacesScantling;
	[JsonIgnore]
	public IList<ITrvSurface2DIntersect> TrvSurfacesGeometry => _trvSurfacesGeometry;
	[JsonIgnore]
	public IList<ITrvPlateSeam2DIntersect> TrvPlateSeams => _trvPlateSeams;
	[JsonIgnore]
	public IList<IStiffener2DIntersect> Stiffeners => _stiffeners;
	[JsonIgnore]
	public IList<ITrvStiffener2DIntersect> TrvStiffeners => _trvStiffeners;
	[JsonIgnore]
	public IList<ITrvPlateStiffener2DIntersect> TrvPlatesStiffeners => _trvPlatesStiffeners;
	[JsonIgnore]
	public IList<IEpp2D> Epps => _epps;
	[JsonIgnore]
	public IModel2D? Model2DGrafic { get => _model2DGrafic; set => _model2DGrafic = value; }

	[JsonIgnore]
	public double BendingEfficiency { get; set; }
	[JsonIgnore]
	public double ShearEfficiency { get; set; }

	#region ClearLists
	/// <summary>
	/// This method will clear all intersected geometric objects in this panelIntersection
	/// </summary>
	public void Clear()
	{
		// Only the collections are cleared; the name, panel, model, projection and efficiency
		// values keep their current values.
		_faces.Clear();
		_plates.Clear();
		_trvPlates.Clear();
		_trvPlateSeams.Clear();
		_trvSurfacesScantling.Clear();
		_trvSurfacesGeometry.Clear();
		_freeEdgeBoundaries.Clear();
		_trvPlatesStiffeners.Clear();
		_cutOuts.Clear();

		_segments.Clear();
		_stiffeners.Clear();
		_trvStiffeners.Clear();
		_epps.Clear();
	}
	#endregion

	#region privates

	[NonSerialized]
	private readonly List<IFace2D> _faces = new List<IFace2D>();
	[NonSerialized]
	private readonly List<IPlate2DIntersect> _plates = new List<IPlate2DIntersect>();
	[NonSerialized]
	private readonly List<ITrvPlate2DIntersect> _trvPlates = new List<ITrvPlate2DIntersect>();
	[NonSerialized]
	private readonly List<ITrvSurface2DIntersect> _trvSurfacesScantling = new List<ITrvSurface2DIntersect>();
	[NonSerialized]
	private readonly List<ITrvSurface2DIntersect> _trvSurfacesGeometry = new List<ITrvSurface2DIntersect>();
	[NonSerialized]
	private readonly List<ISegment2D> _freeEdgeBoundaries = new List<ISegment2D>();
	[NonSerialized]
	private readonly List<ITrvPlateSeam2DIntersect> _trvPlateSeams = new List<ITrvPlateSeam2DIntersect>();

	// JSON-serializable list - no [NonSerialized] so it can be serialized
	private readonly List<ISegment2D> _segments = new List<ISegment2D>();
	[NonSerialized]
	private readonly List<IStiffener2DIntersect> _stiffeners = new List<IStiffener2DIntersect>();
	[NonSerialized]
	private readonly List<ITrvStiffener2DIntersect> _trvStiffeners = new List<ITrvStiffener2DIntersect>();
	[NonSerialized]
	private readonly List<ITrvPlateStiffener2DIntersect> _trvPlatesStiffeners = new List<ITrvPlateStiffener2DIntersect>();
	[NonSerialized]
	private readonly List<ICutOut2DIntersect> _cutOuts = new List<ICutOut2DIntersect>();
	[NonSerialized]
	private readonly List<IEpp2D> _epps = new List<IEpp2D>();
	#endregion

}
