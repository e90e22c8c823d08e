/*
 * Models an object placed along a panel's curve by a Y/Z position, a distance along the curve
 * (CurveDistance) and a Breadth, so it spans CurveDistance to CurveDistance + Breadth. The parent
 * panel, reached through Parent, converts positions to curve distances (curLen) and back
 * (curNewPoint), and answers segment and compartment lookups keyed on CurveDistance. The end point
 * comes from an end stiffener, an end node or a stored point, in that order; otherwise it is
 * computed from the end curve distance and cached. Several lookups return null or -1 when no panel
 * is attached.
 */
using GALDALOR.ShipRules.Common;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
namespace GALDALOR.Nauticus.Hull.CrossSection
{
	[GuidAttribute("AAB408DB-2E67-4660-84E4-66B1C5693C69")]
	[ClassInterface(ClassInterfaceType.AutoDual)] 	
	[RuleInterfaceVisible("PanelObject", "object", false, "The interface to Panelobjects")]
	public class MPanelObject : MPilotObject
	{
		private MPoint		_position = new MPoint();
		/// <summary>
		/// Holds MConst.MCurveDistanceNotSet until the setter, updateCurveDistance or move assigns
		/// a real distance.
		/// </summary>
		private double		_curveDistance = MConst.MCurveDistanceNotSet;
		private MExtent		_extent;
		private double		_breadth;
		private MStiffener	_stiffenerAtStartPoint;
		private MNode		_nodeAtStartPoint;
		private MStiffener	_stiffenerAtEndPoint;
		private MNode		_nodeAtEndPoint;
		private MPoint		_endPoint; // The unsupported (newEndPoint) part of a plate
                                       // Only valid when the above points are null
		public double		Area;
		public double		MomentY;
		public double		MomentZ;
		public double		MomentYZ;
		public MPoint		Centroid;
		private MEnumDistRef messureAlong = MEnumDistRef.DISTCURVE;
		/// <summary>
		/// Whether scripting position changes is enabled or not.
		/// </summary>
		public bool ScriptPosition;

		public MPanelObject()
		{}

        public MPanelObject(MPoint p)
		{
			_position = p;
		}

		/// <summary>
		/// MPanelCollection sorts on this value, so assigning it directly leaves a containing
		/// collection out of order until updateCurveDistance or Sort runs there.
		/// </summary>
		public double CurveDistance
		{
			get{ return _curveDistance; }
			set{ _curveDistance = value; }
		}

		[XmlIgnore]
		public MPanel Panel 
		{
			// The cast throws if Parent is set to an object that is not an MPanel.
			get { return (MPanel)Parent; }
			set	{Parent = value; }						
		}

		public MEnumDistRef MessureAlong
		{
			get { return messureAlong; }
			set { messureAlong = value; }
		}

		[RuleInterfaceVisible("Position", "object", false, "Position of the object")]
		public virtual MPoint Position	
		{ 
			get { return _position; } 
			// Only Y and Z are copied into the existing point object, and CurveDistance is not
			// recomputed, so call updateCurveDistance afterwards; with ScriptPosition set the
			// assignment is also journaled as a script line.
			set
			{
				if (ScriptPosition) { __ScriptProperty("Position", value); }
				_position.Y = value.Y;
				_position.Z = value.Z;
				if (ScriptPosition) { __EndScriptProperty(); }
			}
		}

		public virtual MPoint StartPoint
		{
			get { return Position; }	
		}

		public void getPositionCoordinates(ref double y, ref double z)
		{
			y = _position.Y;
			z = _position.Z;
		}
		
		internal MExtent Extent
		{
			set{ _extent = value;}
			get{ return _extent; }
		}

		public virtual double Breadth 
		{
			get	{ return _breadth; }
			set	{ _breadth = value; }
		}
		
		public int setBreadth(double newBreadth)
		{
			// The accepted range is 0.01 to 100000.0, and the returned code comes from
			// MUtil.setValueBetween.
			return MUtil.setValueBetween(ref _breadth, 0.01, 100000.0, newBreadth);
		}

		[XmlIgnore]
		public MPoint EndPoint
		{
			get
			{
				if (_stiffenerAtEndPoint != null)
				{
					return _stiffenerAtEndPoint.Position;
				}
				else if (_nodeAtEndPoint != null)
				{
					return _nodeAtEndPoint;
				}
				else if (_endPoint != null)
				{
					return _endPoint;
				}
				else
				{				 
					// Without a panel getEndPoint returns null, so nothing is cached and the next
					// read tries again; once a point is cached, later reads return it until the
					// setter replaces it.
					MPoint point = new MPoint();
					_endPoint = getEndPoint(ref point);
					return _endPoint;				
				}
			}
			set
			{
				_endPoint = value;
				// Breadth becomes the curve length from Position to the new point, so
				// getEndCurveDistance follows it; a panel must be attached.
				Breadth = Panel.curLen(Position, _endPoint);
			}
		}

		public MPoint getStartPoint(ref MPoint point)
		{			
			point = Position;
			return Position;
		}

		public MPoint getEndPoint(ref MPoint point)
		{
			// For example, CurveDistance 2.0 and Breadth 0.5 fill the ref point with the panel
			// point at curve distance 2.5.
			if (Panel == null) {return null;}
			Panel.curNewPoint(getEndCurveDistance(), ref point);			
			return point;
		}

		public MStiffener StiffenerAtStartPoint
		{
			get { return _stiffenerAtStartPoint; }
			set
			{
				_stiffenerAtStartPoint = value;
				// The start position moves onto the stiffener, but CurveDistance keeps its old
				// value.
				Position.Y = _stiffenerAtStartPoint.Position.Y;
				Position.Z = _stiffenerAtStartPoint.Position.Z;
			}
		}
		public MStiffener StiffenerAtEndPoint
		{
			get { return _stiffenerAtEndPoint; }
			set
			{
				_stiffenerAtEndPoint = value;
				// Only Breadth changes; Position and CurveDistance stay, so the end curve distance
				// becomes the stiffener's.
				Breadth = Panel.curLen(Position, _stiffenerAtEndPoint.Position);
			}
		}
		public MNode NodeAtStartPoint
		{
			get { return _nodeAtStartPoint; }
			set
			{
				_nodeAtStartPoint = value;
				Position.Y = _nodeAtStartPoint.Y;
				Position.Z = _nodeAtStartPoint.Z;
			}
		}
		public MNode NodeAtEndPoint
		{
			get { return _nodeAtEndPoint; }
			set
			{
				_nodeAtEndPoint = value;
				Breadth = Panel.curLen(Position, _nodeAtEndPoint);
			}
		}
		
		public MSegment getSegmentAtStartPoint()
		{
			if (Panel == null) { return null; }
			return Panel.Segments.getObjectAt(CurveDistance, MEnumComparison.LEQ);
		}

		public MSegment getSegmentAtEndPoint()
		{
			if (Panel == null) { return null; }
			// Subtracting TOLERANCE keeps an end that lies exactly on a segment boundary in the
			// segment it ends in, because an exact match in the LEQ lookup would return the
			// following segment.
			return Panel.Segments.getObjectAt(getEndCurveDistance() - MConst.TOLERANCE, MEnumComparison.LEQ);
		}

		public virtual double getEndCurveDistance()
		{
			return CurveDistance + Breadth;
		}				
		
		public double DistSeg_StartPoint()
		{
			if (Panel == null) { return 0.0; }
			MSegment seg = getSegment();
			// Measures along the panel curve from the start node of the segment containing
			// CurveDistance to the start position.
			return Panel.curLen(seg.StartNode, Position);
		}
		
		public double DistSeg_EndPoint()
		{
			if (Panel == null) { return 0.0; }
			MSegment seg = getSegment(EndPoint);
			return Panel.curLen(seg.StartNode, EndPoint);
		}

		public virtual void updateCurveDistance()
		{
			// Requires an attached panel, because Panel is dereferenced without a check.
			CurveDistance = Panel.curLen(Position);			
		}

		public virtual double GetCurveDistanceAt(MPoint point)
		{
			return Panel.curLen(point);
		}

		public void setPosition(double y, double z)
		{
			Position.Y = y;
			Position.Z = z;
		}

		public void setPosition(MPoint point)
        {
			Position.SetCoordinates(point);
        }
		
		public int move(double curveDist)
		{
			CurveDistance = curveDist;
			// CurveDistance is already changed before the panel writes the matching point into
			// _position; the result is 0 when MUtil.ok accepts the panel's answer and -1
			// otherwise.
			if (MUtil.ok(Panel.curNewPoint(curveDist, ref _position)))
			{
				return 0;
			}
			else 
			{
				return -1;
			}
		}

		public int move(MPoint point)
		{					
			setPosition(point);			
			// This path always returns 1 from setCurveDistance, whereas move(double) returns 0 on
			// success.
			return setCurveDistance(Panel.curLen(point));		
		}

		private int setCurveDistance(double newCurveDistance)
		{
			_curveDistance = newCurveDistance;
			return 1;
		}

		public bool isLessThan(MPanelObject objCompare)
		{
			if(CurveDistance < objCompare.CurveDistance)
			{
				return true;
			}
			return false;
		}

		public MSegment getSegment()
		{	
			if (Panel == null) { return null; }
			// LEQ yields the last segment starting at or before CurveDistance, or null if
			// CurveDistance lies before the first one.
			return Panel.Segments.getObjectAt(CurveDistance, MEnumComparison.LEQ);
		}

		public MSegment getSegment(MPoint point) 
		{
			if (Panel == null) { return null; }
			return Panel.Segments.getObjectAt(Panel.curLen(point), MEnumComparison.LEQ);
		}

		[RuleInterfaceVisible("LeftCompartment", "object", false, "The left compartment at start point")]
		public MCompartment3D LeftCompartment
		{
			get 
			{
				if (Panel == null) { return null; }
				return Panel.GetLeftCompartment(CurveDistance); 
			}
		}

		[RuleInterfaceVisible("RightCompartment", "object", false, "The right compartment at start point")]
		public MCompartment3D RightCompartment
		{
			get 
			{ 
				if (Panel == null) { return null; }
				return Panel.GetRightCompartment(CurveDistance); 
			}
		}

		public MCompartment3D GetLeftCompartment(out bool ToBeMirroredAboutCL)
		{
			// Uses the owning cross-section's XPos with mapping errors not suppressed; the out
			// flag reports whether the found compartment is ToBeMirroredAboutCL.
			return GetLeftCompartment(Panel.CrossSection.XPos, false, out ToBeMirroredAboutCL);
		}

		public MCompartment3D GetLeftCompartment(double XPos, bool suppressMappingError, out bool ToBeMirroredAboutCL)
		{
			if (Panel == null) { ToBeMirroredAboutCL = false; return null; }
			return Panel.GetLeftCompartment(XPos, CurveDistance, suppressMappingError, out ToBeMirroredAboutCL);
		}
		public MCompartment3D GetRightCompartment(out bool ToBeMirroredAboutCL)
		{
			return GetRightCompartment(Panel.CrossSection.XPos, false, out ToBeMirroredAboutCL);
		}
		public MCompartment3D GetRightCompartment(double XPos, bool suppressMappingError, out bool ToBeMirroredAboutCL)
		{
			if (Panel == null) { ToBeMirroredAboutCL = false; return null; }
			return Panel.GetRightCompartment(XPos, CurveDistance, suppressMappingError, out ToBeMirroredAboutCL);
		}

		public int GetLeftCsisCompartmentId()
		{
			// -1 signals that there is no panel to ask.
			if (Panel == null) { return -1; }
			return Panel.GetLeftCsisCompartmentId(CurveDistance);
		}
		public int GetRightCsisCompartmentId()
		{
			if (Panel == null) { return -1; }
			return Panel.GetRightCsisCompartmentId(CurveDistance);
		}
	}
}
