/*
 * Static geometry queries over a hull cross-section model whose node coordinates are in
 * millimetres. Each query gathers segments by position code, reads their end points (usually
 * through the start/end point helpers, which convert to metres) and derives heights, breadths,
 * angles, corner points or counts, mostly in metres. All segment gathering goes through
 * GetCrossSectionSegments, which uses the section's position-code dictionary when present and
 * otherwise scans every panel. Higher-level queries are built from lower ones: the cargo hold data
 * combines deck height, top wing, inner bottom, inner side and hopper queries, and the deck corner
 * feeds the strength member points above deck. Nothing is kept between calls; results are appended
 * to caller lists or returned through ref/out parameters, and most queries return 0 or false for a
 * null section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	/// <summary>
	/// - Collection of utility methods for working with CrossSections
	/// </summary>
	public class CrossSectionUtils
	{
		/// <summary>
		/// Appends every segment of every panel, in panel order, to the caller's list without
		/// clearing it. A null section or null list leaves the list untouched.
		/// </summary>
		public static void GetCrossSectionSegments(MCrossSection crossSection, List<MSegment> segments)
		{
			if (crossSection == null)
			{
				return;
			}

			if (segments == null)
			{
				return;
			}

			foreach(MPanel panel in crossSection.Panels)
			{
				foreach(MSegment segment in panel.Segments)
				{
					segments.Add(segment);
				}
			}
		}

		/// <summary>
		/// Appends the segments whose level-1 and level-2 positions match the pair. When the
		/// section has a position-code dictionary, only that exact key is looked up; otherwise
		/// every segment is scanned and filtered.
		/// </summary>
		public static void GetCrossSectionSegments(MCrossSection crossSection, MEnumLevel1 level1Pos, MEnumLevel2 level2Pos, List<MSegment> segments)
		{
			if (crossSection == null)
			{
				return;
			}

			if (segments == null)
			{
				return;
			}

			if (crossSection.SegmentsByPositionCode != null)
			{
				// Tuple compares by value, so a freshly built key finds the dictionary entry that
				// was stored under an equal pair.
				Tuple<MEnumLevel1, MEnumLevel2> positionKey = new Tuple<MEnumLevel1, MEnumLevel2>(level1Pos, level2Pos);
				if (crossSection.SegmentsByPositionCode.ContainsKey(positionKey))
				{
					segments.AddRange(crossSection.SegmentsByPositionCode[positionKey]);
				}
				// Returning here means the scan below never runs while the dictionary exists, so a
				// key that is absent from it yields no segments at all.
				return;
			}

			//Fallback: filtering all segments is much slower than the lookup above.
			List<MSegment> allSegments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, allSegments);

			if (allSegments.Count > 0)
			{
				// In the scan, asking for both levels Undefined adds nothing. A segment is taken
				// when both levels match exactly, or, when level1Pos is Undefined, when only level
				// 2 matches. For example, (Undefined, STIFFENER) collects stiffeners under any
				// level-1 position.
				if (level1Pos != MEnumLevel1.Undefined || level2Pos != MEnumLevel2.Undefined)
				{
					foreach (MSegment segment in allSegments)
					{
						if ((segment.Level1Position == level1Pos) && (segment.Level2Position == level2Pos))
						{
							segments.Add(segment);
						}
						else
						{
							if ((level1Pos == MEnumLevel1.Undefined) && (segment.Level2Position == level2Pos))
							{
								//don't care of level1pos e.g. for stools
								segments.Add(segment);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Appends the segments attached to one node whose two position levels both match exactly,
		/// skipping excludeSegment by reference; pass null to exclude nothing. A null node adds
		/// nothing, and the stool and top wing queries rely on this when a node was not found.
		/// </summary>
		public static void GetCrossSectionSegments(MNode node, MEnumLevel1 level1Pos, MEnumLevel2 level2Pos, MSegment excludeSegment, List<MSegment> segments)
		{
			if (node == null)
			{
				return;
			}

			if (segments == null)
			{
				return;
			}

			foreach (MSegment segment in node.Segments)
			{
				if (segment != excludeSegment)
				{
					if ((segment.Level1Position == level1Pos) && (segment.Level2Position == level2Pos))
					{
						segments.Add(segment);
					}
				}
			}
		}

		/// <summary>
		/// Start node in metres. Both outputs are zeroed first, so a null segment or a missing
		/// start node gives (0, 0) instead of leaving the caller's values in place.
		/// </summary>
		public static void GetCrossSectionSegmentSP(MSegment segment, ref double ypos, ref double zpos)
		{
			ypos = 0;
			zpos = 0;
			if (segment == null)
			{
				return;
			}
			if (segment.StartNode == null)
			{
				return;
			}
			ypos = segment.StartNode.Y / 1000; //mm to m
			zpos = segment.StartNode.Z / 1000; //mm to m
		}

		/// <summary>
		/// End-node counterpart of the start point helper, with the same (0, 0) result for a null
		/// segment or a missing end node.
		/// </summary>
		public static void GetCrossSectionSegmentEP(MSegment segment, ref double ypos, ref double zpos)
		{
			ypos = 0;
			zpos = 0;
			if (segment == null)
			{
				return;
			}
			if (segment.EndNode == null)
			{
				return;
			}
			ypos = segment.EndNode.Y / 1000; //mm to m
			zpos = segment.EndNode.Z / 1000; //mm to m
		}

		/// <summary>
		/// Orders the two end points so that y1 &lt;= y2. Equal y values take the else branch, so
		/// the end node comes first: SP (3, 1) and EP (3, 2) give (3, 2) and then (3, 1).
		/// </summary>
		public static void GetCrossSectionSegmentPointsIncreasingY(MSegment segment, ref double y1, ref double z1, ref double y2, ref double z2)
		{
			double locY1 = 0, locZ1 = 0;
			GetCrossSectionSegmentSP(segment, ref locY1, ref locZ1);
			double locY2 = 0, locZ2 = 0;
			GetCrossSectionSegmentEP(segment, ref locY2, ref locZ2);
			if (locY1 < locY2)
			{
				y1 = locY1;
				z1 = locZ1;
				y2 = locY2;
				z2 = locZ2;
			}
			else
			{
				y1 = locY2;
				z1 = locZ2;
				y2 = locY1;
				z2 = locZ1;
			}
		}

		/// <summary>
		/// Same ordering by z, so (y1, z1) is always the lower end; on equal z the end node comes
		/// first.
		/// </summary>
		public static void GetCrossSectionSegmentPointsIncreasingZ(MSegment segment, ref double y1, ref double z1, ref double y2, ref double z2)
		{
			double locY1 = 0, locZ1 = 0;
			GetCrossSectionSegmentSP(segment, ref locY1, ref locZ1);
			double locY2 = 0, locZ2 = 0;
			GetCrossSectionSegmentEP(segment, ref locY2, ref locZ2);
			if (locZ1 < locZ2)
			{
				y1 = locY1;
				z1 = locZ1;
				y2 = locY2;
				z2 = locZ2;
			}
			else
			{
				y1 = locY2;
				z1 = locZ2;
				y2 = locY1;
				z2 = locZ1;
			}
		}

		/// <summary>
		/// Returns the radius in metres for circular segments only. Any other form, and a null
		/// segment, give 0; callers use this as their test for a curved segment.
		/// </summary>
		public static double GetCrossSectionSegmentRadius(MSegment segment)
		{
			if (segment == null)
			{
				return 0;
			}
			if (segment.Form != MEnumForm.Circular)
			{
				return 0;
			}
			return segment.Radius / 1000; //mm to m
		}

		/// <summary>
		/// The box is spanned by the two end points only, in metres. A circular segment's arc can
		/// therefore bulge outside it.
		/// </summary>
		public static void GetCrossSectionSegmentBoundingBox(MSegment segment, ref double ymin, ref double zmin, ref double ymax, ref double zmax)
		{
			ymin = 0;
			zmin = 0;
			ymax = 0;
			zmax = 0;
			if (segment == null)
			{
				return;
			}
			double y1 = 0, z1 = 0, y2 = 0, z2 = 0;
			GetCrossSectionSegmentSP(segment, ref y1, ref z1);
			GetCrossSectionSegmentEP(segment, ref y2, ref z2);
			ymin = Math.Min(y1, y2);
			zmin = Math.Min(z1, z2);
			ymax = Math.Max(y1, y2);
			zmax = Math.Max(z1, z2);
		}

		/// <summary>
		/// With a panel, the length is the difference between the end nodes' curve-length positions
		/// along the panel, so arcs are measured along the curve; positions 1200 and 4700 give 3.5
		/// m. Without a panel, the straight chord is used instead.
		/// </summary>
		public static double GetCrossSectionSegmentLength(MSegment segment)
		{
			if (segment == null)
			{
				return 0;
			}
			double length = 0;
			if (segment.Panel != null)
			{
				double curLenSP = segment.Panel.curLen(segment.StartNode);
				double curLenEP = segment.Panel.curLen(segment.EndNode);
				length = Math.Abs(curLenEP - curLenSP) / 1000; //mm to m
			}
			else
			{
				// The point helpers write straight into the vector fields by ref and already
				// convert to metres, so no scaling follows.
				Vector sP = new Vector();
				GetCrossSectionSegmentSP(segment, ref sP.y, ref sP.z);
				Vector eP = new Vector();
				GetCrossSectionSegmentEP(segment, ref eP.y, ref eP.z);
				length = Vector.sub(eP, sP).length();
			}
			return length;
		}

		/// <summary>
		/// Takes y and z in metres and scales them by 1000, because the model point is in
		/// millimetres.
		/// </summary>
		public static double GetCrossSectionSegmentDistanceToPoint(MSegment segment, double y, double z)
		{
			MPoint point = new MPoint(y*1000, z*1000);
			return GetCrossSectionSegmentDistanceToPoint(segment, point);
		}

		/// <summary>
		/// The point must be in millimetres. distPoint2Seg returns the least distance in
		/// millimetres, which is scaled to metres here; the nearest point it fills is discarded.
		/// </summary>
		public static double GetCrossSectionSegmentDistanceToPoint(MSegment segment, MPoint point)
		{
			MPoint leastDistPoint = new MPoint();
			return segment.distPoint2Seg(point, leastDistPoint) / 1000; //mm to m
		}

		/// <summary>
		/// Appends, in metres, the points where the line p1–p2 crosses the segment. The inputs are
		/// in metres.
		/// </summary>
		public static void GetCrossSectionSegmentIntersections(MSegment segment, Vector p1, Vector p2, List<Vector> intersections)
		{
			if (segment == null)
			{
				return;
			}
			if (p1 == null)
			{
				return;
			}
			if (p2 == null)
			{
				return;
			}
			if (intersections == null)
			{
				return;
			}

			// The line ends are converted to millimetres and rounded to three decimals, the same
			// rounding applied to straight segment ends below, so coordinates that coincide
			// compare equal.
			LineD line = new LineD(Math.Round(p1.y * 1000, 3, MidpointRounding.AwayFromZero),
									Math.Round(p1.z * 1000, 3, MidpointRounding.AwayFromZero),
									Math.Round(p2.y * 1000, 3, MidpointRounding.AwayFromZero),
									Math.Round(p2.z * 1000, 3, MidpointRounding.AwayFromZero));

			// A curved segment on a panel is approximated by ten chords sampled along the panel
			// curve. Straight segments, and curved ones without a panel, use the single chord
			// between their end nodes.
			if ((GetCrossSectionSegmentRadius(segment) > 0) && (segment.Panel != null))
			{
				//(Try to) Find intersections via MPanel, e.g. if the Segment is a curved plate because MSegment's functions for this does not always work for curved plates
				MPanel panel = segment.Panel;
				double curLenSP = panel.curLen(segment.StartNode);
				double curLenEP = panel.curLen(segment.EndNode);
				int noSeg = 10;
				// Curve positions 1000 to 3000 give 200 mm per chord. The increment is negative
				// when the end lies before the start along the panel, and the sampling then walks
				// backwards.
				double curLenInc = (curLenEP - curLenSP)/(noSeg*1.0);

				MPoint pos1 = segment.StartPoint;
				MPoint pos2 = null;
				for (int i = 0; i < noSeg; i++)
				{
					int res = 0;
					curLenSP = curLenSP + curLenInc;
					pos2 = new MPoint();
					// Each sample is placed at an absolute curve distance from the panel's start
					// node, which is why curLenSP accumulates instead of being reset.
					panel.curNewPoint(panel.StartNode, curLenSP, MEnumDistRef.DISTCURVE, pos2, ref res);

					LineD segmentLine = new LineD(pos1.Y, pos1.Z, pos2.Y, pos2.Z);
					PointD intersection = segmentLine.Intersection(line);
					if (intersection != null)
					{
						intersections.Add(new Vector(0, intersection.Y / 1000, intersection.Z / 1000)); //mm to m
					}
					// Each chord's end becomes the next chord's start, so a crossing exactly at a
					// shared point can be found twice; the pass below removes such repeats.
					pos1 = pos2;
				}
				// Removes any entry within 0.001 m of an earlier one, keeping the earlier entry.
				// The whole list is scanned, including entries the caller had already added.
				for (int ii = 0; ii < intersections.Count-1; ii++)
				{
					for (int i = ii + 1; i < intersections.Count; i++)
					{
						if (intersections[ii].distance(intersections[i]) < 0.001)
						{
							intersections.RemoveAt(i);
							// Stepping back after RemoveAt keeps the index on the element that
							// shifted into the removed slot.
							i--;
						}
					}
				}
			}
			else
			{
				double pos1Y = 0, pos1Z = 0, pos2Y = 0, pos2Z = 0;
				GetCrossSectionSegmentSP(segment, ref pos1Y, ref pos1Z);
				pos1Y = Math.Round(pos1Y * 1000, 3, MidpointRounding.AwayFromZero); //m to mm
				pos1Z = Math.Round(pos1Z * 1000, 3, MidpointRounding.AwayFromZero); //m to mm
				GetCrossSectionSegmentEP(segment, ref pos2Y, ref pos2Z);
				pos2Y = Math.Round(pos2Y * 1000, 3, MidpointRounding.AwayFromZero); //m to mm
				pos2Z = Math.Round(pos2Z * 1000, 3, MidpointRounding.AwayFromZero); //m to mm

				LineD segmentLine = new LineD(pos1Y, pos1Z, pos2Y, pos2Z);
				PointD intersection = segmentLine.Intersection(line);
				if (intersection != null)
				{
					intersections.Add(new Vector(0, intersection.Y/1000, intersection.Z / 1000)); //mm to m
				}
			}
		}

		/// <summary>
		/// Returns, in metres, the point where the horizontal line at height z (metres) meets the
		/// segment, or null. The height must first lie within the nodes' z range as judged by
		/// MUtil.compare; cirxLine then supplies the crossing.
		/// </summary>
		public static MPoint GetCrossSectionSegmentIntersectionZ(MSegment segment, double z)
		{
			if (segment == null)
			{
				return null;
			}
			MNode locStartNode = segment.StartNode;
			MNode locEndNode = segment.EndNode;
			double zmm = z * 1000;//m to mm
			if (locStartNode == null || locEndNode == null)
			{
				return null;
			}
			MPoint retval = null;
			// The range test uses raw node coordinates in millimetres, which is why zmm is used
			// here.
			if (MUtil.compare(zmm, ">=", Math.Min(locStartNode.Z, locEndNode.Z)) &&
				MUtil.compare(zmm, "<=", Math.Max(locStartNode.Z, locEndNode.Z)))
			{
				MPoint intersection1 = new MPoint();
				MPoint intersection2 = new MPoint();
				MEnumIntersect intersect =
					segment.cirxLine(MEnumLineDirection.Horizontal, zmm, ref intersection1, ref intersection2);
				// Both CIRX0 results mean no crossing. Any other result takes only intersection1,
				// so a circle cut twice reports just one point.
				switch (intersect)
				{
					case MEnumIntersect.CIRX0A: //0 intersections
					case MEnumIntersect.CIRX0B: //Same as CIRX0A
						break;
					default:
						retval = new MPoint(intersection1.Y/1000, intersection1.Z/1000); //mm to m 
						break;
				}
			}
			return retval;
		}

		/// <summary>
		/// Vertical counterpart: the line at y (metres) is cut, with the same range test on node y
		/// and the same single point returned in metres.
		/// </summary>
		public static MPoint GetCrossSectionSegmentIntersectionY(MSegment segment, double y)
		{
			if (segment == null)
			{
				return null;
			}
			MNode locStartNode = segment.StartNode;
			MNode locEndNode = segment.EndNode;
			double ymm = y * 1000;//m to mm
			if (locStartNode == null || locEndNode == null)
			{
				return null;
			}
			MPoint retval = null;
			if (MUtil.compare(ymm, ">=", Math.Min(locStartNode.Y, locEndNode.Y)) &&
				MUtil.compare(ymm, "<=", Math.Max(locStartNode.Y, locEndNode.Y)))
			{
				MPoint intersection1 = new MPoint();
				MPoint intersection2 = new MPoint();
				MEnumIntersect intersect =
					segment.cirxLine(MEnumLineDirection.Vertical, ymm, ref intersection1, ref intersection2);
				switch (intersect)
				{
					case MEnumIntersect.CIRX0A: //0 intersections
					case MEnumIntersect.CIRX0B: //Same as CIRX0A
						break;
					default:
						retval = new MPoint(intersection1.Y / 1000, intersection1.Z / 1000); //mm to m 
						break;
				}
			}
			return retval;
		}

		/// <summary>
		/// For each plate on the segment's panel that overlaps the segment along the panel curve,
		/// appends the plate, the overlap length in metres, and the overlap's start and end points
		/// in metres. The four lists stay index-aligned, and all of them must be non-null or
		/// nothing is added.
		/// </summary>
		public static void GetCrossSectionSegmentPlates(MSegment segment, List<MPlate> plates, List<double> plateLengths, List<Vector> sps, List<Vector> eps)
		{
			if (segment == null)
			{
				return;
			}
			if (plates == null)
			{
				return;
			}
			if (plateLengths == null)
			{
				return;
			}
			if (sps == null)
			{
				return;
			}
			if (eps == null)
			{
				return;
			}

			MPanel panel = segment.Panel;
			if (panel == null)
			{
				return;
			}
			// Segment and plates are compared as intervals of curve distance along the same panel,
			// in millimetres. A segment at 2000–5000 and a plate at 4000–7000 overlap by 1000 mm,
			// giving 1 m.
			double carSegmentSP = panel.curLen(segment.StartNode);
			double carSegmentEP = panel.curLen(segment.EndNode);

			foreach (MPlate plate in panel.Plates)
			{
				double carPlateSP = plate.CurveDistance;
				double carPlateEP = plate.getEndCurveDistance();
				double overlapLength = GetOverlapLength(carSegmentSP, carSegmentEP, carPlateSP, carPlateEP);
				if (overlapLength > 0)
				{
					plates.Add(plate);
					plateLengths.Add(overlapLength / 1000); //mm to m
					Vector sp = new Vector();
					// If the plate starts at or after the segment start, the overlap begins at the
					// plate's start point; otherwise it begins at the segment's start node. This
					// relies on both running in increasing curve distance.
					if (carSegmentSP <= carPlateSP)
					{
						MPoint sp1 = new MPoint();
						plate.getStartPoint(ref sp1);
						sp.init(0, sp1.Y / 1000, sp1.Z / 1000); //mm to m
					}
					else
					{
						sp.init(0, segment.StartNode.Y / 1000, segment.StartNode.Z / 1000); //mm to m
					}
					sps.Add(sp);
					Vector ep = new Vector();
					// Mirror rule for the end: the plate's end point when the plate ends within
					// the segment, otherwise the segment's end node.
					if (carSegmentEP >= carPlateEP)
					{
						MPoint ep1 = new MPoint();
						plate.getEndPoint(ref ep1);
						ep.init(0, ep1.Y / 1000, ep1.Z / 1000); //mm to m
					}
					else
					{
						ep.init(0, segment.EndNode.Y / 1000, segment.EndNode.Z / 1000); //mm to m
					}
					eps.Add(ep);
				}
			}
		}

		/// <summary>
		/// Groups segments into chains linked by shared node references and appends the chain with
		/// the greatest total length to the caller's list. Each pass seeds a chain with the first
		/// unused segment. It grows the chain off the seed's start node (prepending) and then off
		/// its end node (appending), removing used segments from a working copy.
		/// </summary>
		public static void GetLongestChainOfSegments(List<MSegment> segments, List<MSegment> chain)
		{
			if (segments == null)
			{
				return;
			}
			if (segments.Count <= 0)
			{
				return;
			}
			if (chain == null)
			{
				return;
			}

			// The caller's list is copied, not changed. Example: A (n1–n2, 2 m), B (n2–n3, 3 m)
			// and C (n5–n6, 4 m) give a first chain [A, B] of 5 m and a second chain [C] of 4 m,
			// so [A, B] is returned.
			List<MSegment> workSegments = new List<MSegment>();
			workSegments.AddRange(segments);
			double maxCarTot = 0;
			List<MSegment> maxCarTotList = new List<MSegment>();

			// count caps the total steps over all passes at 10000, which bounds the work on large
			// inputs.
			int count = 0;
			while (workSegments.Count > 0 && count < 10000)
			{
				count++;
				List<MSegment> currSegments = new List<MSegment>();
				currSegments.Add(workSegments[0]);
				workSegments.RemoveAt(0);
				double carTot = GetCrossSectionSegmentLength(currSegments[0]);
				MSegment firstSegment = currSegments[0];
				// i == 0 walks off the seed's start node and i == 1 off its end node.
				// GetNextSegment moves node to the far end of each segment it finds, so the walk
				// keeps advancing.
				for (int i = 0; i < 2; i++)
				{
					MNode node = null;
					if (i == 0)
					{
						node = firstSegment.StartNode;
					}
					else
					{
						node = firstSegment.EndNode;
					}
					MSegment currSegment = currSegments[0];
					while (currSegment != null)
					{
						count++;
						currSegment = GetNextSegment(currSegment, ref node, workSegments);
						if (currSegment != null)
						{
							if (currSegments.Contains(currSegment))
							{
								currSegment = null; // already handled
							}
							else
							{
								if (i == 0)
								{
									currSegments.Insert(0, currSegment);
								}
								else
								{
									currSegments.Add(currSegment);
								}

								carTot = carTot + GetCrossSectionSegmentLength(currSegment);
								workSegments.Remove(currSegment);
							}
						}
					}
				}
				// A strictly greater total is required, so a later chain of equal length does not
				// replace an earlier one. A chain of total length 0 is never chosen, and if every
				// chain has length 0 the result is empty.
				if (carTot > maxCarTot)
				{
					maxCarTotList.Clear();
					maxCarTotList.AddRange(currSegments);
					maxCarTot = carTot;
				}
			}
			chain.AddRange(maxCarTotList);
		}

		/// <summary>
		/// Returns the first segment in the list, other than the given one, whose start or end is
		/// node (compared by reference), and moves node to that segment's opposite end. Returns
		/// null and leaves node unchanged when nothing matches.
		/// </summary>
		private static MSegment GetNextSegment(MSegment segment, ref MNode node, List<MSegment> segments)
		{
			MSegment retval = null;
			for (int i = 0; i < segments.Count && retval == null; i++)
			{
				MSegment locSegment = segments[i];
				if (locSegment != segment)
				{
					if (locSegment.StartNode == node)
					{
						retval = locSegment;
						node = locSegment.EndNode;
					}
					else if (locSegment.EndNode == node)
					{
						retval = locSegment;
						node = locSegment.StartNode;
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Largest radius in metres among bilge segments whose level-2 position is Undefined; 0
		/// when there are none or none is circular.
		/// </summary>
		public static double GetCrossSectionBilgeRadius(MCrossSection crossSection)
		{
			if (crossSection == null)
			{
				return 0;
			}
			//Bilge radius is obtained from segments directly.
			double retval = 0;
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.BILGE, MEnumLevel2.Undefined, segments);
			foreach (MSegment segment in segments)
			{
				retval = Math.Max(retval, GetCrossSectionSegmentRadius(segment));
			}
			return retval;
		}

		/// <summary>
		/// Camber in metres. The design data HCamber is used when it exceeds 1e-6 m; otherwise it
		/// is the most any strength deck end point rises above D. With D = 20 and a deck end at
		/// 20.4 this gives 0.4, and a deck lying entirely below D gives 0.
		/// </summary>
		public static double GetCrossSectionDeckCamber(MCrossSection crossSection, double D)
		{
			if (crossSection == null)
			{
				return 0;
			}
			double retval = 0;
			if (crossSection.CSDesignData != null)
			{
				retval = crossSection.CSDesignData.HCamber/1000; //mm to m
			}
			if (retval < 1E-6)
			{
				List<MSegment> segments = new List<MSegment>();
				GetCrossSectionSegments(crossSection, MEnumLevel1.STRDECK, MEnumLevel2.Undefined, segments);
				foreach (MSegment segment in segments)
				{
					double ymin = 0, zmin = 0, ymax = 0, zmax = 0;
					GetCrossSectionSegmentBoundingBox(segment, ref ymin, ref zmin, ref ymax, ref zmax);
					retval = Math.Max(retval, zmax - D);
				}
			}
			return retval;
		}

		/// <summary>
		/// Half-breadth of the cambered deck's middle part, in metres. The design data yHCamber is
		/// used when positive; otherwise it is the smallest |y| end among sloped strength deck
		/// segments, and 0 if none is sloped.
		/// </summary>
		public static double GetCrossSectionDeckCamberKnuckle(MCrossSection crossSection)
		{
			if (crossSection == null)
			{
				return 0;
			}
			double retval = 0;
			if (crossSection.CSDesignData != null)
			{
				retval = crossSection.CSDesignData.yHCamber/1000; //mm to m
			}
			double tol = 1.0E-6;
			if (retval < tol)
			{
				List<MSegment> segments = new List<MSegment>();
				GetCrossSectionSegments(crossSection, MEnumLevel1.STRDECK, MEnumLevel2.Undefined, segments);
				double minVal = 9.999E100;
				// The reference is the y axis in the section plane. angle() is treated as degrees,
				// and angles over 90 are folded so that a segment drawn in either direction gives
				// the same deviation.
				Vector verticalDir = new Vector(0, 1, 0);
				foreach (MSegment segment in segments)
				{
					double y1 = 0, z1 = 0;
					GetCrossSectionSegmentSP(segment, ref y1, ref z1);
					double y2 = 0, z2 = 0;
					GetCrossSectionSegmentEP(segment, ref y2, ref z2);
					double val1 = Math.Min(Math.Abs(y1), Math.Abs(y2));
					Vector testVector = new Vector(0, y2 - y1, z2 - z1);
					double angle = testVector.angle(verticalDir);
					if (angle > 90)
					{
						angle = 180 - angle;
					}
					// A deviation over 1 degree marks a sloped deck segment. Ends (2, 10) and (8,
					// 10.2) deviate about 1.9 degrees, so 2 m becomes a candidate.
					if (angle > 1)
					{
						//Not horizontal deck segment. Candidate for knuckle
						if (val1 < minVal)
						{
							minVal = val1;
							retval = minVal;
						}
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Deck height in metres at y (metres). The first strength deck segment spanning y is
		/// interpolated linearly between its ends. If none spans y, a camber profile is built from
		/// D, B, the camber and the knuckle. A null section gives D.
		/// </summary>
		public static double GetCrossSectionDeckHeight(MCrossSection crossSection, double y, double D, double B)
		{
			double retval = D;
			if (crossSection == null)
			{
				return retval;
			}
			if (crossSection.IsSymmetric == true)
			{
				// Symmetric sections model one side only, so the sign of y is dropped.
				y = Math.Abs(y);
			}

			List<MSegment> deckSegments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.STRDECK, MEnumLevel2.Undefined,
				deckSegments);
			double localMaxHeight = retval;
			bool deckSegmentFound = false;
			for (int i = 0; i < deckSegments.Count && !deckSegmentFound; i++)
			{
				MSegment segment = deckSegments[i];
				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingY(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
				// localMaxHeight tracks the highest deck end seen so far. It is only used in the
				// fallback, where no segment matched and so every segment has been visited.
				localMaxHeight = Math.Max(localMaxHeight, Math.Max(carZSP, carZEP));
				// Spanning allows 1 mm of tolerance at each end and rejects segments narrower than
				// 1 mm in y, which also avoids dividing by a near-zero width. Ends (2, 20.1) and
				// (10, 20.5) at y = 6 give 20.3.
				if (((y > (carYSP - 0.001)) && (y < (carYEP + 0.001))) && ((carYEP - carYSP) > 0.001))
				{
					deckSegmentFound = true;
					retval = carZSP + (carZEP - carZSP)*(y - carYSP)/(carYEP - carYSP);
				}
			}

			if (deckSegmentFound == false)
			{
				double localDeckCamber = GetCrossSectionDeckCamber(crossSection, D);
				// A camber below 1 mm is replaced by how far the highest deck end rises above D,
				// never less than 0.
				if (localDeckCamber < 0.001)
				{
					localDeckCamber = Math.Max(localMaxHeight - D, 0);   //Added sanity check
				}
				double localDeckCamberKnuckle = GetCrossSectionDeckCamberKnuckle(crossSection);
				double absY = Math.Abs(y);
				// The profile is flat at D + camber inside the knuckle, then falls linearly to D
				// at y = B/2. With D = 20, camber 0.5, knuckle 5, B = 40 and y = 12.5 it gives 20
				// + 0.5 − 0.5·7.5/15 = 20.25. When the knuckle equals B/2, the outer branch leaves
				// D.
				if (absY <= localDeckCamberKnuckle)
				{
					retval = D + localDeckCamber;
				}
				else
				{
					if (Math.Abs(B/2 - localDeckCamberKnuckle) > 0)
					{
						retval = D + localDeckCamber - localDeckCamber*(absY - localDeckCamberKnuckle)/(B/2 - localDeckCamberKnuckle);
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Highest interpolated height at y over every segment of every position, using the same
		/// span test as the deck height. Returns 0 when nothing spans y, and heights below 0 never
		/// win.
		/// </summary>
		public static double GetHighestDeckStructureHeightAtY(MCrossSection crossSection, double y)
		{
			double retval = 0;
			if (crossSection == null)
			{
				return retval;
			}
			if (crossSection.IsSymmetric == true)
			{
				y = Math.Abs(y);
			}

			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, segments);
			for (int i = 0; i < segments.Count; i++)
			{
				MSegment segment = segments[i];
				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingY(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
				if (((y > (carYSP - 0.001)) && (y < (carYEP + 0.001))) && ((carYEP - carYSP) > 0.001))
				{
					double val = carZSP + (carZEP - carZSP) * (y - carYSP) / (carYEP - carYSP);
					if (val > retval)
					{
						retval = val;
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Deck height on the centre line, y = 0.
		/// </summary>
		public static double GetCrossSectionDeckHeightCL(MCrossSection crossSection, double D, double B)
		{
			return GetCrossSectionDeckHeight(crossSection, 0.0, D, B);
		}

		/// <summary>
		/// Weather deck height at y in metres, interpolated on the first weather deck segment that
		/// spans y. If none does, the strength deck height with its camber fallback is used.
		/// </summary>
		public static double GetCrossSectionWeatherDeckHeight(MCrossSection crossSection, double y, double D, double B)
		{
			double retval = D;
			if (crossSection == null)
			{
				return retval;
			}
			if (crossSection.IsSymmetric == true)
			{
				y = Math.Abs(y);
			}

			List<MSegment> weatherDeckSegments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.WEATHERDECK, MEnumLevel2.Undefined,
				weatherDeckSegments);
			double localMaxHeight = retval;
			bool deckSegmentFound = false;
			for (int i = 0; i < weatherDeckSegments.Count && !deckSegmentFound; i++)
			{
				MSegment segment = weatherDeckSegments[i];
				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingY(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
				localMaxHeight = Math.Max(localMaxHeight, Math.Max(carZSP, carZEP));
				if (((y > (carYSP - 0.001)) && (y < (carYEP + 0.001))) && ((carYEP - carYSP) > 0.001))
				{
					deckSegmentFound = true;
					retval = carZSP + (carZEP - carZSP)*(y - carYSP)/(carYEP - carYSP);
				}
			}

			if (deckSegmentFound == false)
			{
				retval = GetCrossSectionDeckHeight(crossSection, y, D, B);
			}
			return retval;
		}

		/// <summary>
		/// Highest end-point z over weather deck and strength deck segments, in metres. Returns D
		/// when that maximum is below 1 mm, or when the section is null.
		/// </summary>
		public static double GetCrossSectionMaxWeatherStrengthDeckHeight(MCrossSection crossSection, double D, double B)
		{
			if (crossSection == null)
			{
				return D;
			}
			List<MSegment> segments = new List<MSegment>();
			//Weather deck segments
			GetCrossSectionSegments(crossSection, MEnumLevel1.WEATHERDECK, MEnumLevel2.Undefined, segments);
			double retval = 0;
			for (int i = 0; i < segments.Count; i++)
			{
				MSegment segment = segments[i];
				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingY(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
				retval = Math.Max(retval, Math.Max(carZSP, carZEP));
			}
			//Strength deck segments
			GetCrossSectionSegments(crossSection, MEnumLevel1.STRDECK, MEnumLevel2.Undefined, segments);
			for (int i = 0; i < segments.Count; i++)
			{
				MSegment segment = segments[i];
				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingY(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
				retval = Math.Max(retval, Math.Max(carZSP, carZEP));
			}

			if (retval < 0.001)
			{
				retval = D;
			}
			return retval;
		}

		/// <summary>
		/// Lowest height in metres where the vertical line at y meets a bottom or bilge segment, or
		/// 0 when none is met. The first hit seeds the minimum, so a result above 0 is possible.
		/// </summary>
		public static double GetCrossSectionBottomHeight(MCrossSection crossSection, double y)
		{
			double retval = 0;
			if (crossSection == null)
			{
				return retval;
			}
			if (crossSection.IsSymmetric == true)
			{
				y = Math.Abs(y);
			}

			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.GBOTTOM, MEnumLevel2.Undefined, segments);
			GetCrossSectionSegments(crossSection, MEnumLevel1.BILGE, MEnumLevel2.Undefined, segments);
			bool firstTime = true;
			for (int i = 0; i < segments.Count; i++)
			{
				MPoint intersection = GetCrossSectionSegmentIntersectionY(segments[i], y);
				if (intersection != null)
				{
					if (firstTime)
					{
						retval = intersection.Z;
						firstTime = false;
					}
					else
					{
						retval = Math.Min(retval, intersection.Z);
					}
				}
			}

			return retval;
		}

		/// <summary>
		/// Lowest bottom or bilge point in metres. It is never above 0, because the running minimum
		/// starts at 0.
		/// </summary>
		public static double GetCrossSectionMinBottomHeight(MCrossSection crossSection)
		{
			double retval = 0;
			if (crossSection == null)
			{
				return retval;
			}

			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.GBOTTOM, MEnumLevel2.Undefined, segments);
			GetCrossSectionSegments(crossSection, MEnumLevel1.BILGE, MEnumLevel2.Undefined, segments);
			//Remove SUB bottom
			for (int i = 0; i < segments.Count; i++)
			{
				// Segments whose mid height lies below 0 are dropped; the i-- keeps the scan on
				// the element that shifted into place.
				MSegment segment = segments[i];
				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingZ(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
				if ((carZSP + carZEP)/2 < 0)
				{
					segments.RemoveAt(i);
					i--;
				}
			}

			double minVal = 0;
			foreach (MSegment segment in segments)
			{
				double carySP = 0, carzSP = 0;
				// The end point's y lands in carzEP and its z in carzEP1. Only segments whose
				// start and end y are both positive are considered, and only their lower end; a
				// segment with equal end heights contributes nothing.
				GetCrossSectionSegmentSP(segment, ref carySP, ref carzSP);
				double carzEP = 0, carzEP1 = 0;
				GetCrossSectionSegmentEP(segment, ref carzEP, ref carzEP1);
				if (carzEP > 0 && carySP > 0)
				{
					if (carzSP > carzEP1 && carzEP1 < minVal)
					{
						minVal = carzEP1;
					}
					else if (carzEP1 > carzSP && carzSP < minVal)
					{
						minVal = carzSP;
					}
				}
			}
			retval = minVal;
			return retval;
		}

		/// <summary>
		/// Takes y in millimetres, unlike most queries here. Returns the lowest wet deck crossing
		/// height in metres, or 0 when no wet deck segment spans y.
		/// </summary>
		public static double GetCrossSectionWetDeckHeight(MCrossSection crossSection, double y)
		{
			//y is in mm
			double yInM = y*0.001;  //mm to m

			double retVal = 0; //m
			if (crossSection == null)
			{
				return retVal;
			}

			if (crossSection.IsSymmetric)
			{
				yInM = Math.Abs(yInM);
			}

			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.WETDECK,
				MEnumLevel2.Undefined, segments);
			bool firstTime = true;
			for (int i = 0; i < segments.Count; i++)
			{
				MPoint intersection = GetCrossSectionSegmentIntersectionY(segments[i], yInM);
				if (intersection != null)
				{
					if (firstTime)
					{
						retVal = intersection.Z;
						firstTime = false;
					}
					else
					{
						retVal = Math.Min(retVal, intersection.Z);
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// True when at least one inner bottom segment with Undefined level-2 position exists.
		/// </summary>
		public static bool GetCrossSectionInnerBottom(MCrossSection crossSection)
		{
			if (crossSection == null)
			{
				return false;
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.INNERBOTT, MEnumLevel2.Undefined, segments);
			return (segments.Count > 0);
		}

		/// <summary>
		/// Inner bottom height on the centre line.
		/// </summary>
		public static double GetCrossSectionInnerBottomHeight(MCrossSection crossSection)
		{
			return GetCrossSectionInnerBottomHeight(crossSection, 0.0);
		}

		/// <summary>
		/// Inner bottom height in metres at y, interpolated on the first inner bottom segment whose
		/// y range covers y within 1 mm. Returns 0 when none does.
		/// </summary>
		public static double GetCrossSectionInnerBottomHeight(MCrossSection crossSection, double y)
		{
			const double tol = 0.001; //m

			double retval = 0;
			if (crossSection == null)
			{
				return retval;
			}
			if (crossSection.IsSymmetric == true)
			{
				y = Math.Abs(y);
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.INNERBOTT,
				MEnumLevel2.Undefined, segments);
			bool segmentFound = false;
			for (int i = 0; i < segments.Count && !segmentFound; i++)
			{
				MSegment segment = segments[i];
				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingY(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
				if (((y > (carYSP-tol)) && (y < (carYEP+tol))) && ((carYEP - carYSP) > tol))
				{
					segmentFound = true;
					retval = carZSP + (carZEP - carZSP)*(y - carYSP)/(carYEP - carYSP);
				}
			}
			return retval;
		}

		/// <summary>
		/// Like the plain inner bottom height, but when no segment spans y it returns the z of the
		/// segment end nearest in y. With ends at y = 2 and y = 8 and y = 9, the z at y = 8 is
		/// returned.
		/// </summary>
		public static double GetCrossSectionInnerBottomHeightForceValue(MCrossSection crossSection, double y)
		{
			const double tol = 0.001; //m

			double retval = 0;
			if (crossSection == null)
			{
				return retval;
			}
			if (crossSection.IsSymmetric == true)
			{
				y = Math.Abs(y);
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.INNERBOTT,
				MEnumLevel2.Undefined, segments);
			bool segmentFound = false;
			for (int i = 0; i < segments.Count && !segmentFound; i++)
			{
				MSegment segment = segments[i];
				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingY(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
				if (((y > (carYSP - tol)) && (y < (carYEP + tol))) && ((carYEP - carYSP) > tol))
				{
					segmentFound = true;
					retval = carZSP + (carZEP - carZSP) * (y - carYSP) / (carYEP - carYSP);
				}
			}
			if (segmentFound == false)
			{
				// minDist starts at 1,000,000, so any end wins at first. Strict comparisons keep
				// the first of equally near ends, with the start end tested before the end end
				// within one segment.
				double minDist = 1000000;
				for (int i = 0; i < segments.Count; i++)
				{
					MSegment segment = segments[i];
					double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
					GetCrossSectionSegmentPointsIncreasingY(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
					double dist1 = Math.Abs(y - carYSP);
					double dist2 = Math.Abs(y - carYEP);
					if (dist1 < minDist)
					{
						retval = carZSP;
						minDist = dist1;
					}
					if (dist2 < minDist)
					{
						retval = carZEP;
						minDist = dist2;
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Like GetCrossSectionInnerBottomHeight, but returns the highest inner bottom height at y. Where y is outside
		/// a segment, the height of the segment end nearest to y is used.
		/// </summary>
		public static double GetCrossSectionInnerBottomHeightRV5(MCrossSection crossSection, double y)
		{
			const double tol = 0.001; //m

			double retval = 0;
			if (crossSection == null)
			{
				return retval;
			}
			if (crossSection.IsSymmetric == true)
			{
				y = Math.Abs(y);
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.INNERBOTT,
				MEnumLevel2.Undefined, segments);
			// Every segment contributes, and the maximum starts from 0, so negative heights are
			// ignored. A segment narrower than 1 mm in y that lies at y falls into none of the
			// branches and contributes nothing.
			for (int i = 0; i < segments.Count; i++)
			{
				MSegment segment = segments[i];
				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingY(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
				if (((y > (carYSP - tol)) && (y < (carYEP + tol))) && ((carYEP - carYSP) > tol))
				{
					retval = Math.Max(retval, carZSP + (carZEP - carZSP) * (y - carYSP) / (carYEP - carYSP));
				}
				else if (y < carYSP)
				{
					retval = Math.Max(retval, carZSP);
				}
				else if (y > carYEP)
				{
					retval = Math.Max(retval, carZEP);
				}
			}
			return retval;
		}

		/// <summary>
		/// Inner bottom segments are gathered before hopper top segments, so where both span y the
		/// first matching inner bottom segment supplies the height.
		/// </summary>
		public static double GetCrossSectionInnerBottomOrHopperHeight(MCrossSection crossSection, double y)
		{
			const double tol = 0.001; //m

			double retval = 0;
			if (crossSection == null)
			{
				return retval;
			}
			if (crossSection.IsSymmetric == true)
			{
				y = Math.Abs(y);
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.INNERBOTT,
				MEnumLevel2.Undefined, segments);
			GetCrossSectionSegments(crossSection, MEnumLevel1.HOPPERTANKTOP,
				MEnumLevel2.Undefined, segments);
			bool segmentFound = false;
			for (int i = 0; i < segments.Count && !segmentFound; i++)
			{
				MSegment segment = segments[i];
				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingY(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
				if (((y > (carYSP - tol)) && (y < (carYEP + tol))) && ((carYEP - carYSP) > tol))
				{
					segmentFound = true;
					retval = carZSP + (carZEP - carZSP) * (y - carYSP) / (carYEP - carYSP);
				}
			}
			return retval;
		}

		/// <summary>
		/// Y span of the inner bottom segments in metres. The extremes start at 0, so the span
		/// always includes the centre line, and one-sided symmetric models are doubled. Segments
		/// from y = 0 to 7.5 give 15 m when the section is symmetric.
		/// </summary>
		public static double GetCrossSectionInnerBottomBreadth(MCrossSection crossSection)
		{
			if (crossSection == null)
			{
				return 0;
			}

			double retval = 0;

			double innerBottomMinY = 0;
			double innerBottomMaxY = 0;
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.INNERBOTT,
				MEnumLevel2.Undefined, segments);
			for (int i = 0; i < segments.Count; i++)
			{
				MSegment segment = segments[i];

				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingY(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);

				innerBottomMinY = Math.Min(innerBottomMinY, carYSP);
				innerBottomMaxY = Math.Max(innerBottomMaxY, carYEP);
			}

			retval = innerBottomMaxY - innerBottomMinY;

			if (crossSection.IsSymmetric)
			{
				retval = retval*2; //m
			}
			return retval;
		}

		public static double GetTunnelBreadth(MCrossSection crossSection, double z)
		{
			if (crossSection == null)
			{
				return 0;
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, segments);
			double crit = 100; //mm
			List<PointD> intersections = new List<PointD>();
			// The line runs from −100 m to +100 m in millimetre coordinates, far enough to cover
			// any section.
			LineD line = new LineD(-100000, z*1000 - crit, 100000, z*1000 - crit);
			foreach (MSegment segment in segments)
			{
				if (segment.Level2Position == MEnumLevel2.Undefined) //Only calc structural members
				{
					double p1y = 0, p1z = 0;
					GetCrossSectionSegmentSP(segment, ref p1y, ref p1z);
					// End points are rounded to 0.001 mm, so members meeting at a shared node
					// produce matching crossings.
					p1y = Math.Round(p1y*1000, 3, MidpointRounding.AwayFromZero); //m to mm
					p1z = Math.Round(p1z*1000, 3, MidpointRounding.AwayFromZero); //m to mm
					double p2y = 0, p2z = 0;
					GetCrossSectionSegmentEP(segment, ref p2y, ref p2z);
					p2y = Math.Round(p2y*1000, 3, MidpointRounding.AwayFromZero); //m to mm
					p2z = Math.Round(p2z*1000, 3, MidpointRounding.AwayFromZero); //m to mm
					LineD segment2 = new LineD(p1y, p1z, p2y, p2z);
					PointD locPointD = segment2.Intersection(line);
					if (locPointD != null)
					{
						intersections.Add(locPointD);
					}
				}
			} //foreach
			double retval = 0;
			if (intersections.Count > 0)
			{
				// For one-sided models the result is twice the smallest |y| crossing. Crossings at
				// y = 3200 and 8000 mm give 6.4 m.
				if (crossSection.IsSymmetric)
				{
					double minAbsY = 9.999E100;
					foreach (PointD point in intersections)
					{
						minAbsY = Math.Min(minAbsY, Math.Abs(point.Y));
					}
					retval = 2.0 * minAbsY;
				}
				else
				{
					// For full sections, crossings are sorted by y, and the last adjacent pair
					// with one crossing strictly below and one strictly above y = 0 gives the
					// breadth. A crossing exactly at y = 0 breaks every such pair, and the result
					// stays 0.
					if (intersections.Count > 1)
					{
						//Sort intersections so that it is in increasing Y coord. (MSegment functions don't guarantee order)
						for (int i = 0; i < intersections.Count - 1; i++)
						{
							// Exchange sort: each later element smaller than the current slot is
							// swapped into it, leaving the list ascending.
							for (int j = i + 1; j < intersections.Count; j++)
							{
								PointD P1 = intersections[i];
								PointD P2 = intersections[j];
								if (P2.Y < P1.Y)
								{
									intersections[i] = P2;
									intersections[j] = P1;
								}
							}
						}
						//find P before segment passes y = 0 (P1), then p of segment.
						for (int i = 0; i < intersections.Count - 1; i++)
						{
							PointD P1 = intersections[i];
							PointD P2 = intersections[i + 1];
							if (P1.Y < 0 && P2.Y > 0)
							{
								retval = P2.Y - P1.Y;
							}
						}
					}
				}
			}
			return retval/1000; //mm to m
		}

		/// <summary>
		/// Returns spacing times the sine of currSegment's slope angle, taken from its lower to its
		/// upper end, when the segment lies at y &gt;= 0 with z1 &gt;= 0. Otherwise it returns 0.
		/// </summary>
		public static double GetVerticalExtente(MCrossSection crossSection, MSegment currSegment, double z, double spacing)
		{
			if (crossSection == null)
			{
				return 0;
			}
			double minZ = 1000;
			double minY = 1000;
			double maxZ = 0;
			double maxY = 0;

			double y1 = 0, z1 = 0;
			GetCrossSectionSegmentSP(currSegment, ref y1, ref z1);
			double y2 = 0, z2 = 0;
			GetCrossSectionSegmentEP(currSegment, ref y2, ref z2);

			// minZ starts at 1000 m. For a segment on the y >= 0 side with unequal end heights
			// below that, it therefore takes the lower end, which then also passes the >= minZ
			// tests below.
			if (y2 >= 0 && y1 >= 0)
			{
				if (z1 > z2 && z2 < minZ)
				{
					minZ = z2;
					minY = y2;
				}
				else if (z2 > z1 && z1 < minZ)
				{
					minZ = z1;
					minY = y1;
				}
			}

			List<MPoint> intersections = new List<MPoint>();
			double angle = 0;
			double retval = 0;
			// Equal end heights (z1 == z2) match neither branch, so maxY stays 0 and the result is
			// 0.
			if (y1 >= 0 && z1 >= 0)
			{
				if (z1 > z2 && z2 >= minZ)
				{
					double zMid = z2 + (z1 - z2) * 0.5;
					if (currSegment.Level2Position == MEnumLevel2.Undefined)
					{
						MPoint intersection = GetCrossSectionSegmentIntersectionZ(currSegment, zMid);
						if (intersection != null)
						{
							intersections.Add(intersection);
						}
					}
				}
				else if (z2 > z1 && z1 >= minZ)
				{
					maxZ = z1 + (z2 - z1) * 0.5;
					if (currSegment.Level2Position == MEnumLevel2.Undefined)
					{
						MPoint intersection = GetCrossSectionSegmentIntersectionZ(currSegment, maxZ);
						if (intersection != null)
						{
							intersections.Add(intersection);
						}
					}
				}

				if (z1 > z2 && z2 >= minZ)
				{
					minZ = z2;
					minY = y2;
					maxZ = z1;
					maxY = y1;
				}
				else if (z2 > z1 && z1 >= minZ)
				{
					minZ = z1;
					minY = y1;
					maxZ = z2;
					maxY = y2;
				}

				if (maxY > 0)
				{
					// A lower end at (1, 0) and an upper end at (3, 2) give atan(2/2) = 45
					// degrees, so a spacing of 0.8 yields about 0.566.
					angle = Math.Atan((maxZ - minZ) / Math.Abs(maxY - minY));
					retval = spacing * Math.Sin(angle);
				}
			}
			return retval;
		}

		/// <summary>
		/// Deadrise angle in degrees for one bottom segment, clamped to 10–30. Segments lying
		/// wholly on the port side are mirrored to positive y. A segment judged curved whose lower
		/// end is below 0.15·T takes the section-wide angle from GetDeadriseAngle015T instead, and
		/// segments with equal end heights give 10.
		/// </summary>
		public static double GetDeadriseAngleSeg(MCrossSection crossSection, MSegment currSegment, double T, double z)
		{
			if (crossSection == null)
			{
				return 0;
			}
			double minZ = 1000;
			double minY = 1000;
			double maxZ = 0;
			double maxY = 0;

			double y1 = 0, z1 = 0;
			GetCrossSectionSegmentSP(currSegment, ref y1, ref z1);
			double y2 = 0, z2 = 0;
			GetCrossSectionSegmentEP(currSegment, ref y2, ref z2);

			// Only segments lying wholly at y <= 0 are mirrored. A segment crossing the centre
			// line keeps mixed signs, so minZ stays at 1000 m and the angle stays 0 unless z1
			// reaches that height.
			if (y2 <= 0 && y1 <= 0)
			{
				y2 = -y2;
				y1 = -y1;
			}

			if (y2 >= 0 && y1 >= 0)
			{
				if (z1 > z2 && z2 < minZ)
				{
					minZ = z2;
					minY = y2;
				}
				else if (z2 >= z1 && z1 < minZ)
				{
					minZ = z1;
					minY = y1;
				}
			}

			List<MPoint> intersections = new List<MPoint>();
			double midSlope = 0;
			double angle = 0;
			double yMid = 0;
			if (z1 >= minZ)
			{
				if (z1 > z2 && z2 >= minZ)
				{
					// The crossing at mid height is used to compare the slope from the lower end
					// to the mid point with the chord slope; for a straight segment the two agree.
					double zMid = z2 + (z1 - z2) * 0.5;
					if (currSegment.Level2Position == MEnumLevel2.Undefined)
					{
						MPoint intersection = GetCrossSectionSegmentIntersectionZ(currSegment, zMid);
						if (intersection != null)
						{
							intersections.Add(intersection);
							double zIntersection = intersection.Z;
							yMid = intersection.Y;
							midSlope = (zIntersection - z2) / (yMid - y2);
						}
					}
				}
				else if (z2 > z1 && z1 >= minZ)
				{
					maxZ = z1 + (z2 - z1) * 0.5;
					if (currSegment.Level2Position == MEnumLevel2.Undefined)
					{
						MPoint intersection = GetCrossSectionSegmentIntersectionZ(currSegment, maxZ);
						if (intersection != null)
						{
							intersections.Add(intersection);
							double zIntersection = intersection.Z;
							yMid = intersection.Y;
							midSlope = (zIntersection - z1) / (yMid - y1);
						}
					}
				}

				// A segment counts as straight when the chord slope and the lower-half slope agree
				// within 0.0001. If no mid-height crossing was found, midSlope stays 0 and only a
				// level chord counts as straight.
				double slope = Math.Abs(z2 - z1) / Math.Abs(y2 - y1);
				bool straight = false;
				if (Math.Abs(slope - midSlope) < 0.0001)
				{
					straight = true;
				}

				if (z1 > z2 && z2 >= minZ)
				{
					minZ = z2;
					minY = y2;
					maxZ = z1;
					maxY = y1;
				}
				else if (z2 > z1 && z1 >= minZ)
				{
					minZ = z1;
					minY = y1;
					maxZ = z2;
					maxY = y2;
				}

				if (maxY > 0)
				{
					// A lower end at (1, 0.2) and an upper end at (5, 1.6) give atan(1.4/4) ≈ 19.3
					// degrees, which lies inside the clamp and is returned as is when the segment
					// is straight.
					angle = Math.Atan((maxZ - minZ) / Math.Abs(maxY - minY));
					angle *= 180 / Math.PI; //rad to deg
					if (!straight && minZ < 0.15 * T)
					{
						angle = GetDeadriseAngle015T(crossSection, T, z);
					}
					if (angle < 10)
					{
						angle = 10;
					}
					else if (angle > 30)
					{
						angle = 30;
					}
				}

				// Exactly equal end heights force 10 degrees, whatever the steps above produced.
				if (z2 == z1)
				{
					angle = 10;
				}
			}
			return angle;
		}

		/// <summary>
		/// Section-wide deadrise in degrees: the slope from the lowest positive-side bottom point
		/// up to the outermost bottom crossing at the minimum bottom height plus 0.15·T. Returns 0
		/// when nothing is crossed at that height.
		/// </summary>
		public static double GetDeadriseAngle015T(MCrossSection crossSection, double T, double z)
		{
			if (crossSection == null)
			{
				return 0;
			}
			List<MSegment> bottomSegments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.GBOTTOM, MEnumLevel2.Undefined, bottomSegments);
			//Remove SUB bottom
			for (int i = 0; i < bottomSegments.Count; i++)
			{
				// Bottom segments with mid height below 0 are dropped; the i-- keeps the index on
				// the element that shifted into place.
				MSegment segment = bottomSegments[i];
				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingZ(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
				if ((carZSP + carZEP) / 2 < 0)
				{
					bottomSegments.RemoveAt(i);
					i--;
				}
			}

			//find lowest point (only positive y values)
			double minimumVal = 1000;
			double yAtMinimum = 1000;
			foreach (MSegment segment in bottomSegments)
			{
				double carYSP = 0, carZSP = 0;
				GetCrossSectionSegmentSP(segment, ref carYSP, ref carZSP);
				double carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentEP(segment, ref carYEP, ref carZEP);
				// Only segments with both ends strictly at y > 0 take part, and the lower end of a
				// sloped one becomes the candidate. If none qualifies, both the minimum and its y
				// stay at 1000.
				if (carYEP > 0 && carYSP > 0)
				{
					if (carZSP > carZEP && carZEP < minimumVal)
					{
						minimumVal = carZEP;
						yAtMinimum = carYEP;
					}
					else if (carZEP > carZSP && carZSP < minimumVal)
					{
						minimumVal = carZSP;
						yAtMinimum = carYSP;
					}
				}
			}

			// A minimum bottom height of 0 and T = 10 give a reference height of 1.5 m.
			double z015T = GetCrossSectionMinBottomHeight(crossSection) + 0.15 * T;
			List<MPoint> intersections = new List<MPoint>();
			foreach (MSegment segment in bottomSegments)
			{
				if (segment.Level2Position == MEnumLevel2.Undefined)
				{
					MPoint intersection = GetCrossSectionSegmentIntersectionZ(segment, z015T);
					if (intersection != null)
					{
						intersections.Add(intersection);
					}
				}
			}

			double retval = 0;
			if (intersections.Count > 0)
			{
				double maxY = -1000;
				double curY = 0;
				foreach (MPoint point in intersections)
				{
					curY = point.Y;
					if (maxY < curY)
					{
						maxY = curY;
					}
				}
				// A lowest point at (1, 0), a reference height of 1.5 and an outermost crossing at
				// y = 6 give atan(1.5/5) ≈ 16.7 degrees.
				retval = Math.Atan((z015T - minimumVal) / (maxY - yAtMinimum));
				retval *= 180 / Math.PI; //rad to deg
			}
			return retval;
		}

		/// <summary>
		/// True when hopper tank top segments with Undefined level-2 position exist.
		/// </summary>
		public static bool GetCrossSectionHopper(MCrossSection crossSection)
		{
			if (crossSection == null)
			{
				return false;
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.HOPPERTANKTOP,
				MEnumLevel2.Undefined, segments);
			return (segments.Count > 0);
		}

		/// <summary>
		/// Highest hopper top end height in metres, or 0 when there are none.
		/// </summary>
		public static double GetCrossSectionHopperHeight(MCrossSection crossSection)
		{
			if (crossSection == null)
			{
				return 0;
			}
			double retval = 0;
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.HOPPERTANKTOP,
				MEnumLevel2.Undefined, segments);
			foreach (MSegment segment in segments)
			{
				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingZ(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
				retval = Math.Max(retval, carZEP);
			}
			return retval;
		}

		/// <summary>
		/// Smallest lower-y end above 0 among hopper top segments, in metres. 0 doubles as "not yet
		/// set", so segments whose lower-y end is at or below 0 are ignored.
		/// </summary>
		public static double GetCrossSectionHopperKnuckle(MCrossSection crossSection)
		{
			if (crossSection == null)
			{
				return 0;
			}
			double retval = 0;
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.HOPPERTANKTOP,
				MEnumLevel2.Undefined, segments);
			foreach (MSegment segment in segments)
			{
				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingY(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
				if (carYSP > 0)
				{
					if (retval > 0)
					{
						retval = Math.Min(retval, carYSP);
					}
					else
					{
						retval = carYSP;
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Among hopper segments whose lower-y end is above 0, picks the one with the smallest such
		/// y and returns that point's y and z in metres. Returns true whenever hopper segments
		/// exist, even if none qualified and y and z stay 0. When it returns false, the caller's y
		/// and z are untouched.
		/// </summary>
		public static bool GetCrossSectionHopperStartPoint(MCrossSection crossSection, ref double y, ref double z)
		{
			if (crossSection == null)
			{
				return false;
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.HOPPERTANKTOP,
				MEnumLevel2.Undefined, segments);
			if (segments.Count <= 0)
			{
				return false;
			}
			y = 0;
			z = 0;
			foreach (MSegment segment in segments)
			{
				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingY(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
				if (carYSP > 0)
				{
					if (y > 0)
					{
						if (carYSP < y)
						{
							y = carYSP;
							z = carZSP;
						}
					}
					else
					{
						y = carYSP;
						z = carZSP;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Counterpart that picks the largest upper-y end above 0 and its z, with the same return
		/// rule.
		/// </summary>
		public static bool GetCrossSectionHopperEndPoint(MCrossSection crossSection, ref double y, ref double z)
		{
			if (crossSection == null)
			{
				return false;
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.HOPPERTANKTOP,
				MEnumLevel2.Undefined, segments);
			if (segments.Count <= 0)
			{
				return false;
			}
			y = 0;
			z = 0;
			foreach (MSegment segment in segments)
			{
				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingY(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
				if (carYEP > 0)
				{
					if (y > 0)
					{
						if (carYEP > y)
						{
							y = carYEP;
							z = carZEP;
						}
					}
					else
					{
						y = carYEP;
						z = carZEP;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Wraps the 2-D points into Point3D with x = 0 for Utils.AreaOfQuadrilateral. The area is
		/// in the square of the points' units, so node points in millimetres give mm².
		/// </summary>
		public static double AreaOfQuadrilateral(MPoint pA, MPoint pB, MPoint pC, MPoint pD)
		{
			return Utils.AreaOfQuadrilateral(new Point3D(0, pA.Y, pA.Z), new Point3D(0, pB.Y, pB.Z),
				new Point3D(0, pC.Y, pC.Z), new Point3D(0, pD.Y, pD.Z));
		}

		/// <summary>
		/// True when longitudinal-bulkhead lower stool segments exist.
		/// </summary>
		public static bool GetCrossSectionLowerStoolLongBhd(MCrossSection crossSection)
		{
			if (crossSection == null)
			{
				return false;
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.LOWERSTOOLLONGBHD,
				MEnumLevel2.Undefined, segments);
			return (segments.Count > 0);
		}

		/// <summary>
		/// Width in metres of the lower stool at height zInMeter around yInMeter. It finds the
		/// nearest side-stool segments on each side of the stool's bulkhead and sums their
		/// horizontal distances from yInMeter at that height. Returns 0 for a non-positive height
		/// or when no usable side is found.
		/// </summary>
		public static double GetCrossSectionLowerStoolLongBhdAverageWidth(MCrossSection crossSection, double yInMeter, double zInMeter)
		{
			double retVal = 0;

			if (crossSection == null)
			{
				return retVal;
			}

			if (zInMeter <= 0)
			{
				return retVal;
			}

			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.LOWERSTOOLLONGBHD,
				MEnumLevel2.Undefined, segments);
			if (segments.Count <= 0)
			{
				return retVal;
			}

			// The search centre starts at y in millimetres and moves to the midpoint of a bulkhead
			// segment that straddles y; if several straddle, the last one wins.
			double aroundY = yInMeter*1000; //mm
			foreach (MSegment segment in segments)
			{
				if (Math.Max(segment.StartPoint.Y, segment.EndPoint.Y) >= yInMeter*1000
					&&
					Math.Min(segment.StartPoint.Y, segment.EndPoint.Y) < yInMeter*1000)
				{
					aroundY = (segment.StartPoint.Y + segment.EndPoint.Y)/2f;
				}
			}

			List<MSegment> sideStoolSegments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.LOWERSTOOLSIDE,
				MEnumLevel2.Undefined, sideStoolSegments);

			MSegment closestSegmentLessThanY;
			MSegment closestSegmentGreaterThanY;
			ClosestSegmentOnPositiveAndNegativeSide(sideStoolSegments, aroundY, out closestSegmentLessThanY, out closestSegmentGreaterThanY);

			if (closestSegmentLessThanY != null && closestSegmentGreaterThanY != null)
			{
				// we found both left and right side
				MPoint p1 = GetCrossSectionSegmentIntersectionZ(closestSegmentLessThanY, zInMeter);
				MPoint p2 = GetCrossSectionSegmentIntersectionZ(closestSegmentGreaterThanY, zInMeter);

				if (p1 != null && p2 != null)
				{
					// Both crossings are already in metres, as returned by the intersection
					// helper. y = 0 with crossings at −1.2 and 1.3 gives 2.5.
					return Math.Abs(yInMeter - p1.Y) + Math.Abs(yInMeter - p2.Y);
				}
			}

			// Only the greater-side case is mirrored; when only the lesser side is found, control
			// falls through to 0.
			if (closestSegmentLessThanY == null && closestSegmentGreaterThanY != null)
			{
				// we found right side, but not left side. We use symmetry
				MPoint p2 = GetCrossSectionSegmentIntersectionZ(closestSegmentGreaterThanY, zInMeter);

				if (p2 != null)
				{
					return 2 * Math.Abs(yInMeter - p2.Y);
				}
			}

			// did not find it
			return 0;
		}

		/// <summary>
		/// Orders the side-stool end nodes so they run around the stool outline: the lesser-y
		/// segment from lower to upper, then the greater-y segment from upper to lower. The result
		/// has 0, 2 or 4 points in node millimetres, ready for the quadrilateral area.
		/// </summary>
		private static List<MPoint> GetPointsFromLowerStoolSideSegements(MSegment closestSegmentLessThanY, MSegment closestSegmentGreaterThanY)
		{
			List<MPoint> points = new List<MPoint>();

			if (closestSegmentLessThanY != null)
			{
				if (closestSegmentLessThanY.StartNode.Z < closestSegmentLessThanY.EndNode.Z)
				{
					points.Add(closestSegmentLessThanY.StartNode);
					points.Add(closestSegmentLessThanY.EndNode);
				}
				else
				{
					points.Add(closestSegmentLessThanY.EndNode);
					points.Add(closestSegmentLessThanY.StartNode);
				}
			}

			if (closestSegmentGreaterThanY != null)
			{
				if (closestSegmentGreaterThanY.StartNode.Z > closestSegmentGreaterThanY.EndNode.Z)
				{
					points.Add(closestSegmentGreaterThanY.StartNode);
					points.Add(closestSegmentGreaterThanY.EndNode);
				}
				else
				{
					points.Add(closestSegmentGreaterThanY.EndNode);
					points.Add(closestSegmentGreaterThanY.StartNode);
				}
			}

			return points;
		}

		/// <summary>
		/// Lower stool area, with y in the segments' millimetre coordinates. Four outline points
		/// give the quadrilateral directly. Two points on a symmetric section near the centre line
		/// (|y| &lt; 0.1) are mirrored to negative y to close the shape.
		/// </summary>
		public static double GetCrossSectionLowerStoolLongBhdArea(MCrossSection crossSection, double y)
		{

			if (crossSection == null)
			{
				return 0;
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.LOWERSTOOLLONGBHD,
				MEnumLevel2.Undefined, segments);
			if (segments.Count <= 0)
			{
				return 0;
			}
			double aroundY = y;
			foreach (MSegment segment in segments)
			{
				if (Math.Max(segment.StartPoint.Y, segment.EndPoint.Y) >= y
					&&
					Math.Min(segment.StartPoint.Y, segment.EndPoint.Y) < y)
				{
					aroundY = (segment.StartPoint.Y + segment.EndPoint.Y) / 2f;
				}
			}

			double retVal = 0;

			List<MSegment> sideStoolSegments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.LOWERSTOOLSIDE,
				MEnumLevel2.Undefined, sideStoolSegments);

			MSegment closestSegmentLessThanY;
			MSegment closestSegmentGreaterThanY;
			ClosestSegmentOnPositiveAndNegativeSide(sideStoolSegments, aroundY, out closestSegmentLessThanY, out closestSegmentGreaterThanY);
			List<MPoint> lowerStoolSidePoints = GetPointsFromLowerStoolSideSegements(closestSegmentLessThanY, closestSegmentGreaterThanY);

			if (lowerStoolSidePoints.Count == 4)
			{
				retVal = AreaOfQuadrilateral(lowerStoolSidePoints[0], lowerStoolSidePoints[1], lowerStoolSidePoints[2],
					lowerStoolSidePoints[3]);
			}
			else if (lowerStoolSidePoints.Count == 2 && crossSection.IsSymmetric && Math.Abs(y) < 0.1)
			{
				//Calculate inside symmetry
				retVal = AreaOfQuadrilateral(new MPoint(-lowerStoolSidePoints[1].Y, lowerStoolSidePoints[1].Z),
					new MPoint(-lowerStoolSidePoints[0].Y, lowerStoolSidePoints[0].Z),
					lowerStoolSidePoints[0],
					lowerStoolSidePoints[1]);
			}
			else if (lowerStoolSidePoints.Count != 0)
			{
				// Reached with two points off the centre line or on an asymmetric section; the
				// message carries y and the section name.
				throw new Exception("Can't calculate area of lower stool at Y=" + y +
					" for " + crossSection.Name);
			}

			return retVal;
		}

		/// <summary>
		/// Lower stool dimensions in metres at y (metres). bt is the stool top width between the
		/// two ends of the bulkhead segment touching y. h1/b1 and h2/b2 are the height and width of
		/// the side stool at each end, and all outputs stay 0 when nothing is found.
		/// </summary>
		public static void GetLowerStoolDimensions(MCrossSection crossSection, double y, out double h1,
			out double h2, out double b1, out double b2, out double bt)
		{

			h1 = 0;
			h2 = 0;
			b1 = 0;
			b2 = 0;
			bt = 0;
			y = y*1000; //m to mm
			if (crossSection == null)
			{
				return;
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.LOWERSTOOLLONGBHD,
				MEnumLevel2.Undefined, segments);
			if (segments.Count <= 0)
			{
				return;
			}
			MNode node1 = null;
			MNode node2 = null;
			MSegment startSegment = null;
			for (int i = 0; i < segments.Count; i++)
			{
				MSegment currSegment = segments[i];
				// A bulkhead segment counts when either node lies within 1 mm of y. Its other node
				// is stored as node1 if it lies further toward +y, else as node2, and later
				// matching segments overwrite earlier ones.
				if (Math.Abs(currSegment.StartNode.Y - y) < 1)
				{
					startSegment = currSegment;
					if (currSegment.EndNode.Y > currSegment.StartNode.Y)
					{
						//end node is node1
						node1 = currSegment.EndNode;
					}
					else
					{
						node2 = currSegment.EndNode;
					}
				}
				else if (Math.Abs(currSegment.EndNode.Y - y) < 1)
				{
					startSegment = currSegment;
					if (currSegment.StartNode.Y > currSegment.EndNode.Y)
					{
						node1 = currSegment.StartNode;
					}
					else
					{
						node2 = currSegment.StartNode;
					}
				}
			}

			if (node1 == null && node2 == null)
			{
				return;
			}
			// The missing node is filled from the same segment, so node1 and node2 normally become
			// its two ends and bt is that segment's y extent.
			if (node2 == null)
			{
				if (node1 == startSegment.EndNode)
				{
					node2 = startSegment.StartNode;
				}
				else if (node1 == startSegment.StartNode)
				{
					node2 = startSegment.EndNode;
				}
			}
			else if (node1 == null)
			{
				if (node2 == startSegment.EndNode)
				{
					node1 = startSegment.StartNode;
				}
				else if (node2 == startSegment.StartNode)
				{
					node1 = startSegment.EndNode;
				}
			}

			// If a node is still null, the width is taken as twice the distance from y to the
			// known node, i.e. mirrored about y.
			if (node2 == null)
			{
				bt = 2.0*Math.Abs(node1.Y - y)/1000; //mm to m
			}
			else if (node1 == null)
			{
				bt = 2.0*Math.Abs(node2.Y - y)/1000; //mm to m
			}
			else
			{
				bt = Math.Abs(node1.Y - node2.Y)/1000; //mm to m
			}

			List<MSegment> sideStoolSegments = new List<MSegment>();
			GetCrossSectionSegments(node1, MEnumLevel1.LOWERSTOOLSIDE, MEnumLevel2.Undefined, null,
				sideStoolSegments);
			// Only a single matching side-stool segment at a node is used; zero or several leave
			// that side at 0, and a null node adds nothing.
			if (sideStoolSegments.Count == 1)
			{
				h1 = Math.Abs(sideStoolSegments[0].StartNode.Z - sideStoolSegments[0].EndNode.Z)/1000; //mm to m
				b1 = Math.Abs(sideStoolSegments[0].StartNode.Y - sideStoolSegments[0].EndNode.Y)/1000; //mm to m
			}

			List<MSegment> sideStoolSegments2 = new List<MSegment>();
			GetCrossSectionSegments(node2, MEnumLevel1.LOWERSTOOLSIDE, MEnumLevel2.Undefined, null,
				sideStoolSegments2);
			if (sideStoolSegments2.Count == 1)
			{
				h2 = Math.Abs(sideStoolSegments2[0].StartNode.Z - sideStoolSegments2[0].EndNode.Z)/1000; //mm to m
				b2 = Math.Abs(sideStoolSegments2[0].StartNode.Y - sideStoolSegments2[0].EndNode.Y)/1000; //mm to m
			}

			// A side left at 0 copies the other side, so a stool found on one side is treated as
			// symmetric.
			if (h1 <= 0)
			{
				h1 = h2;
			}
			if (h2 <= 0)
			{
				h2 = h1;
			}
			if (b1 <= 0)
			{
				b1 = b2;
			}
			if (b2 <= 0)
			{
				b2 = b1;
			}
		}

		/// <summary>
		/// Centroid height in metres of the lower stool. It weights two side triangles (area h·b/2,
		/// centroid h/3) and a trapezoid of width bt with sides h1 and h2, centroid (h1² + h1h2 +
		/// h2²)/(3(h1 + h2)). h1 = h2 = 2, b1 = b2 = 1, bt = 3 give (0.667 + 6 + 0.667)/8 ≈ 0.917.
		/// With no stool every dimension is 0, and 0/0 gives NaN.
		/// </summary>
		public static double GetLowerStoolCentroidZ(MCrossSection crossSection, double y)
		{
			double h1, h2, b1, b2, bt;
			GetLowerStoolDimensions(crossSection, y, out h1, out h2, out b1, out b2, out bt);
			double triangleLower = (h1*b1)/2;
			double triangleUpper = ((h1 + h2)*bt)/2;
			double triangleSide = (h2*b2)/2;
			double locYCentroidRelLowerStool = (h1)/3;
			double quadrilateralUpper = (h1*h1 + h1*h2 + h2*h2)/(3.0*(h1 + h2));
			double locYCentroidRelUpperStool = (h2)/3;
			double retval = (triangleLower*locYCentroidRelLowerStool + triangleUpper*
				quadrilateralUpper + triangleSide*locYCentroidRelUpperStool)/
				(triangleLower + triangleUpper + triangleSide);

			return retval;
		}

		/// <summary>
		/// True when longitudinal-bulkhead upper stool segments exist.
		/// </summary>
		public static bool GetCrossSectionUpperStoolLongBhd(MCrossSection crossSection)
		{
			if (crossSection == null)
			{
				return false;
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.UPPERSTOOLLONGBHD,
				MEnumLevel2.Undefined, segments);
			return (segments.Count > 0);
		}

		/// <summary>
		/// Upper stool ordering, inverted in z: the lesser-y segment from upper to lower, then the
		/// greater-y segment from lower to upper, so four points again trace the outline.
		/// </summary>
		private static List<MPoint> GetPointsFromUpperStoolSideSegements(MSegment closestSegmentLessThanY, MSegment closestSegmentGreaterThanY)
		{
			List<MPoint> points = new List<MPoint>();

			if (closestSegmentLessThanY != null)
			{
				if (closestSegmentLessThanY.StartNode.Z > closestSegmentLessThanY.EndNode.Z)
				{
					points.Add(closestSegmentLessThanY.StartNode);
					points.Add(closestSegmentLessThanY.EndNode);
				}
				else
				{
					points.Add(closestSegmentLessThanY.EndNode);
					points.Add(closestSegmentLessThanY.StartNode);
				}
			}

			if (closestSegmentGreaterThanY != null)
			{
				if (closestSegmentGreaterThanY.StartNode.Z < closestSegmentGreaterThanY.EndNode.Z)
				{
					points.Add(closestSegmentGreaterThanY.StartNode);
					points.Add(closestSegmentGreaterThanY.EndNode);
				}
				else
				{
					points.Add(closestSegmentGreaterThanY.EndNode);
					points.Add(closestSegmentGreaterThanY.StartNode);
				}
			}

			return points;
		}

		/// <summary>
		/// Upper stool area, computed like the lower stool area but from upper stool side segments.
		/// y is in millimetre coordinates, and the same exception is thrown for an unusable point
		/// set.
		/// </summary>
		public static double GetCrossSectionUpperStoolLongBhdArea(MCrossSection crossSection, double y)
		{

			if (crossSection == null)
			{
				return 0;
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.UPPERSTOOLLONGBHD,
				MEnumLevel2.Undefined, segments);
			if (segments.Count <= 0)
			{
				return 0;
			}
			double aroundY = y;
			foreach (MSegment segment in segments)
			{
				if (Math.Max(segment.StartPoint.Y, segment.EndPoint.Y) >= y
					&&
					Math.Min(segment.StartPoint.Y, segment.EndPoint.Y) < y)
				{
					aroundY = (segment.StartPoint.Y + segment.EndPoint.Y) / 2f;
				}
			}

			double retVal = 0;

			List<MSegment> sideStoolSegments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.UPPERSTOOLSIDE,
				MEnumLevel2.Undefined, sideStoolSegments);

			MSegment closestSegmentLessThanY;
			MSegment closestSegmentGreaterThanY;
			ClosestSegmentOnPositiveAndNegativeSide(sideStoolSegments, aroundY, out closestSegmentLessThanY, out closestSegmentGreaterThanY);
			List<MPoint> lowerStoolSidePoints = GetPointsFromUpperStoolSideSegements(closestSegmentLessThanY, closestSegmentGreaterThanY);

			if (lowerStoolSidePoints.Count == 4)
			{
				retVal = AreaOfQuadrilateral(lowerStoolSidePoints[0], lowerStoolSidePoints[1], lowerStoolSidePoints[2],
					lowerStoolSidePoints[3]);
			}
			else if (lowerStoolSidePoints.Count == 2 && crossSection.IsSymmetric && Math.Abs(y) < 0.1)
			{
				//Calculate inside symmetry
				retVal = AreaOfQuadrilateral(new MPoint(-lowerStoolSidePoints[1].Y, lowerStoolSidePoints[1].Z),
					new MPoint(-lowerStoolSidePoints[0].Y, lowerStoolSidePoints[0].Z),
					lowerStoolSidePoints[0],
					lowerStoolSidePoints[1]);
			}
			else if (lowerStoolSidePoints.Count != 0)
			{
				throw new Exception("Can't calculate area of upper stool at Y=" + y +
					" for " + crossSection.Name);
			}

			return retVal;
		}

		/// <summary>
		/// Upper stool dimensions in metres. bt is found as for the lower stool, while h1 = h2 is
		/// the deck height at y minus the z of the bulkhead node touching y. Only the widths are
		/// read from the side segments.
		/// </summary>
		public static void GetUpperStoolDimensions(MCrossSection crossSection, double y, out double h1,
			out double h2, out double b1, out double b2, out double bt)
		{
			h1 = 0;
			h2 = 0;
			b1 = 0;
			b2 = 0;
			bt = 0;
			y = y*1000; //m to mm
			if (crossSection == null)
			{
				return;
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.UPPERSTOOLLONGBHD,
				MEnumLevel2.Undefined, segments);
			if (segments.Count <= 0)
			{
				return;
			}
			MNode node1 = null;
			MNode node2 = null;
			MSegment startSegment = null;
			double carZ = 0;
			for (int i = 0; i < segments.Count; i++)
			{
				MSegment currSegment = segments[i];
				if (Math.Abs(currSegment.StartNode.Y - y) < 1)
				{
					startSegment = currSegment;
					if (currSegment.EndNode.Y > currSegment.StartNode.Y)
					{
						//end node is node1
						node1 = currSegment.EndNode;
					}
					else
					{
						node2 = currSegment.EndNode;
					}
					// carZ keeps the z of the node lying at y, taken from the last matching
					// segment.
					carZ = currSegment.StartNode.Z;
				}
				else if (Math.Abs(currSegment.EndNode.Y - y) < 1)
				{
					startSegment = currSegment;
					if (currSegment.StartNode.Y > currSegment.EndNode.Y)
					{
						node1 = currSegment.StartNode;
					}
					else
					{
						node2 = currSegment.StartNode;
					}
					carZ = currSegment.EndNode.Z;
				}
			}

			if (node1 == null && node2 == null)
			{
				return;
			}
			if (node2 == null)
			{
				if (node1 == startSegment.EndNode)
				{
					node2 = startSegment.StartNode;
				}
				else if (node1 == startSegment.StartNode)
				{
					node2 = startSegment.EndNode;
				}
			}
			else if (node1 == null)
			{
				if (node2 == startSegment.EndNode)
				{
					node1 = startSegment.StartNode;
				}
				else if (node2 == startSegment.StartNode)
				{
					node1 = startSegment.EndNode;
				}
			}
			if (node2 == null)
			{
				bt = 2.0*Math.Abs(node1.Y - y)/1000; //mm to m
			}
			else if (node1 == null)
			{
				bt = 2.0*Math.Abs(node2.Y - y)/1000; //mm to m
			}
			else
			{
				bt = Math.Abs(node1.Y - node2.Y)/1000; //mm to m
			}
			// y was converted to millimetres above, so it is divided back to metres here. D and B
			// are passed as 0, so where no strength deck segment spans y the camber fallback is
			// evaluated with zero depth and breadth.
			double deckHeight = GetCrossSectionDeckHeight(crossSection, y/1000, 0, 0); //m
			h1 = deckHeight - carZ/1000; //m
			h2 = h1;

			List<MSegment> sideStoolSegments = new List<MSegment>();
			GetCrossSectionSegments(node1, MEnumLevel1.UPPERSTOOLSIDE, MEnumLevel2.Undefined, null,
				sideStoolSegments);
			if (sideStoolSegments.Count == 1)
			{
				b1 = Math.Abs(sideStoolSegments[0].StartNode.Y - sideStoolSegments[0].EndNode.Y)/1000; //mm to m
			}

			List<MSegment> sideStoolSegments2 = new List<MSegment>();
			GetCrossSectionSegments(node2, MEnumLevel1.UPPERSTOOLSIDE, MEnumLevel2.Undefined, null,
				sideStoolSegments2);
			if (sideStoolSegments2.Count == 1)
			{
				b2 = Math.Abs(sideStoolSegments2[0].StartNode.Y - sideStoolSegments2[0].EndNode.Y)/1000; //mm to m
			}

			if (b1 <= 0)
			{
				b1 = b2;
			}
			if (b2 <= 0)
			{
				b2 = b1;
			}
		}

		/// <summary>
		/// Same weighting as the lower stool centroid. With h1 = h2 the trapezoid term reduces to
		/// h1/2.
		/// </summary>
		public static double GetUpperStoolCentroidZ(MCrossSection crossSection, double y)
		{
			double h1, h2, b1, b2, bt;
			GetUpperStoolDimensions(crossSection, y, out h1, out h2, out b1, out b2, out bt);
			double triangleLower = (h1*b1)/2;
			double triangleUpper = ((h1 + h2)*bt)/2;
			double triangleSide = (h2*b2)/2;
			double locYCentroidRelLowerStool = (h1)/3;
			double quadrilateralUpper = (h1*h1 + h1*h2 + h2*h2)/(3.0*(h1 + h2));
			double locYCentroidRelUpperStool = (h2)/3;
			double retval = (triangleLower*locYCentroidRelLowerStool + triangleUpper*
				quadrilateralUpper + triangleSide*locYCentroidRelUpperStool)/
				(triangleLower + triangleUpper + triangleSide);

			return retval;
		}

		/// <summary>
		/// Collects the corner points of a cargo hold's hopper and topside tank outlines, in
		/// metres. The topside points default to the deck height at yMax and at the hatch
		/// half-breadth, and are replaced by top wing nodes when a top wing exists. The hopper
		/// points default to the inner bottom edge and are replaced by the hopper start/end points
		/// or, without a hopper, by the top of a sloped inner side.
		/// </summary>
		public static void GetCrossSectionCargoHoldData(MCrossSection crossSection, double D, double B,
			double yMax, double yHatch, out double p1yHopper, out double p1zHopper,
			out double p2yHopper, out double p2zHopper,
			out double p1yTopSide, out double p1zTopSide,
			out double p2yTopSide, out double p2zTopSide,
			out double p3yTopSide, out double p3zTopSide,
			out double p4yTopSide, out double p4zTopSide)
		{
			//Initialize
			p1yHopper = 0;
			p1zHopper = 0;
			p2yHopper = 0;
			p2zHopper = 0;
			p1yTopSide = 0;
			p1zTopSide = 0;
			p2yTopSide = 0;
			p2zTopSide = 0;
			p3yTopSide = 0;
			p3zTopSide = 0;
			p4yTopSide = 0;
			p4zTopSide = 0;

			if (crossSection == null)
			{
				return;
			}
			// A non-positive yHatch is derived from the hatch segments: it becomes the |y| of the
			// end point farthest from the origin, measured as sqrt(y² + z²).
			if (yHatch <= 0)
			{
				List<MSegment> hatchSegments = new List<MSegment>();
				GetCrossSectionSegments(crossSection, MEnumLevel1.HATCH, MEnumLevel2.Undefined, 
					hatchSegments);
				double maxVal = 0;
				foreach (MSegment segment in hatchSegments)
				{
					double locY1 = 0, locZ1 = 0;
					GetCrossSectionSegmentSP(segment, ref locY1, ref locZ1);
					double locVal = Math.Sqrt(Math.Pow(locY1, 2) + Math.Pow(locZ1, 2));
					if (locVal > maxVal)
					{
						yHatch = Math.Abs(locY1);
						maxVal = locVal;
					}
					double locY2 = 0, locZ2 = 0;
					GetCrossSectionSegmentEP(segment, ref locY2, ref locZ2);
					locVal = Math.Sqrt(Math.Pow(locY2, 2) + Math.Pow(locZ2, 2));
					if (locVal > maxVal)
					{
						yHatch = Math.Abs(locY2);
						maxVal = locVal;
					}
				}
			}

			p3yTopSide = p4yTopSide = yMax;
			p3zTopSide = p4zTopSide = GetCrossSectionDeckHeight(crossSection, yMax, D, B);
			p1yTopSide = p2yTopSide = yHatch;
			p1zTopSide = p2zTopSide = GetCrossSectionDeckHeight(crossSection, yHatch, D, B);
			if (GetCrossSectionTopWing(crossSection))
			{
				List<double> yWing = new List<double>();
				List<double> zWing = new List<double>();
				GetCrossSectionTopWingGeometry(crossSection, yWing, zWing);
				// Top wing nodes run from the top node down to the node meeting the side or inner
				// side. With three nodes they map directly onto p1, p2 and p3/p4.
				if (yWing.Count > 1)
				{
					p1yTopSide = yWing[0];
					p1zTopSide = zWing[0];
					p3yTopSide = yWing[yWing.Count - 1];
					p3zTopSide = zWing[yWing.Count - 1];
					p4yTopSide = yWing[yWing.Count - 1];
					p4zTopSide = zWing[yWing.Count - 1];
					if (yWing.Count == 3)
					{
						p2yTopSide = yWing[1];
						p2zTopSide = zWing[1];
					}
					else
					{
						p2yTopSide = yWing[0];
						p2zTopSide = zWing[0];
						// For other node counts, p2 is the last intermediate node within 0.5 m in
						// y of p1, or p1 itself if there is none. With more than three nodes, p3
						// is the second-last node and p4 the last.
						for (int i = 1; i < yWing.Count - 1; i++)
						{
							if (Math.Abs(yWing[i] - p1yTopSide) < 0.5)
							{
								p2yTopSide = yWing[i];
								p2zTopSide = zWing[i];
							}
						}
						if (yWing.Count > 3)
						{
							p3yTopSide = yWing[yWing.Count - 2];
							p3zTopSide = zWing[yWing.Count - 2];
						}
					}
				}
			}
			double innerBottomBreadth = GetCrossSectionInnerBottomBreadth(crossSection);
			// Sampling 1 mm inside the inner bottom's half-breadth gives the height at its outer
			// edge while keeping the sample inside the span test.
			double hInnerBottom = GetCrossSectionInnerBottomHeight(crossSection, innerBottomBreadth/2 - 0.001);
			double locY;
			// Where an inner side crosses that height, its y replaces the inner bottom
			// half-breadth.
			if (GetCrossSectionInnerSideY(crossSection, hInnerBottom, out locY))
			{
				innerBottomBreadth = 2*locY;
			}
			p1yHopper = p2yHopper = innerBottomBreadth/2;
			p1zHopper = p2zHopper = hInnerBottom;
			if (GetCrossSectionHopper(crossSection))
			{
				// The hopper's start point (smallest y) becomes p2 and its end point (largest y)
				// becomes p1. If no hopper segment qualifies, these helpers leave both points at
				// 0.
				GetCrossSectionHopperStartPoint(crossSection, ref p2yHopper, ref p2zHopper);
				GetCrossSectionHopperEndPoint(crossSection, ref p1yHopper, ref p1zHopper);
			}
			else
			{
				//Test for sloped inner side
				double yInnerSide, zInnerSide;
				// The sloped inner side's upper point must lie more than 1 cm inboard of the
				// topside p3.
				if (GetCrossSectionUpperPointOfSlopedInnerSide(crossSection, p3yTopSide - 0.01, 
					out yInnerSide, out zInnerSide))
				{
					p1yHopper = yInnerSide;
					p1zHopper = zInnerSide;
				}
			}
		}

		/// <summary>
		/// Splits segments by their start node's y relative to y: the nearest start at or below y,
		/// and the nearest start strictly above. A start exactly at y goes to the lesser side,
		/// because that test runs first, and either result is null when that side has none.
		/// </summary>
		private static void ClosestSegmentOnPositiveAndNegativeSide(List<MSegment> segments, double y, out MSegment closestSegmentLessThanY, out MSegment closestSegmentGreaterThanY)
		{
			// find the min before, and the min after
			double closestToLessThanY = Double.NegativeInfinity;
			closestSegmentLessThanY = null;
			double closestToGreaterThanY = Double.PositiveInfinity;
			closestSegmentGreaterThanY = null;

			foreach (MSegment segment in segments)
			{
				double curDist = (segment.StartNode.Y - y);
				if (curDist >= closestToLessThanY && curDist <= 0)
				{
					closestSegmentLessThanY = segment;
					closestToLessThanY = curDist;
				}
				else if (curDist <= closestToGreaterThanY && curDist >= 0)
				{
					closestSegmentGreaterThanY = segment;
					closestToGreaterThanY = curDist;
				}
			}
		}

		/// <summary>
		/// True when inner side segments exist.
		/// </summary>
		public static bool GetCrossSectionInnerSide(MCrossSection crossSection)
		{
			if (crossSection == null)
			{
				return false;
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.INNERSIDE,
				MEnumLevel2.Undefined, segments);
			return (segments.Count > 0);
		}

		/// <summary>
		/// Outermost |y| of the inner side in metres. Segments centred at positive y contribute
		/// their upper-y end; others contribute the |y| of their lower-y end. Returns 0 when there
		/// are none.
		/// </summary>
		public static double GetCrossSectionInnerSideY(MCrossSection crossSection)
		{
			if (crossSection == null)
			{
				return 0;
			}
			double retval = 0;

			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.INNERSIDE,
				MEnumLevel2.Undefined, segments);
			foreach (MSegment segment in segments)
			{
				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingY(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
				if (((carYSP + carYEP)/2> 0))
				{
					if (retval > 0)
					{
						retval = Math.Max(retval, carYEP);
					}
					else
					{
						retval = carYEP;
					}
				}
				else if (retval > 0)
				{
					retval = Math.Max(retval, Math.Abs(carYSP));
				}
				else
				{
					retval = Math.Abs(carYSP);
				}
			}

			return retval;
		}

		/// <summary>
		/// Finds where the inner side crosses height z (metres) on the positive-y side and returns
		/// that y in metres; if several segments cross, the last one wins. Returns false when none
		/// crosses.
		/// </summary>
		public static bool GetCrossSectionInnerSideY(MCrossSection crossSection, double z, out double y)
		{
			y = 0;
			if (crossSection == null)
			{
				return false;
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.INNERSIDE,
				MEnumLevel2.Undefined, segments);
			if (segments.Count <= 0)
			{
				return false;
			}
			bool gone = false;
			foreach (MSegment segment in segments)
			{
				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingY(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
				if ((carYSP + carYEP) / 2 > 0 && Math.Max(carZSP, carZEP) >= z && Math.Min(carZSP, carZEP) <= z)
				{
					MPoint intersection = GetCrossSectionSegmentIntersectionZ(segment, z);
					if (intersection != null)
					{
						gone = true;
						y = intersection.Y;
					}
				}
			}
			return gone;
		}

		/// <summary>
		/// Finds the inner side segment with the largest bounding-box maximum y that stays below
		/// maxSegmentY and is more than 1 cm wide in y. yIS is that maximum y and zIS the box's
		/// maximum z, which for a segment sloping down outward belongs to the other end. Both stay
		/// 0 when false.
		/// </summary>
		public static bool GetCrossSectionUpperPointOfSlopedInnerSide(MCrossSection crossSection, double maxSegmentY,
			out double yIS, out double zIS)
		{
			yIS = 0;
			zIS = 0;
			if (crossSection == null)
			{
				return false;
			}
			if (!GetCrossSectionInnerSide(crossSection))
			{
				return false;
			}
			bool retVal = false;
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.INNERSIDE,
				MEnumLevel2.Undefined, segments);
			foreach (MSegment segment in segments)
			{
				double carMinY = 0, carMinZ = 0, carMaxY = 0, carMaxZ = 0;
				GetCrossSectionSegmentBoundingBox(segment, ref carMinY, ref carMinZ, ref carMaxY, ref carMaxZ);
				// The comparison with yIS starts from 0, so only segments reaching positive y can
				// be chosen.
				if (carMaxY < maxSegmentY && carMaxY - carMinY > 0.01 && carMaxY > yIS)
				{
					yIS = carMaxY;
					zIS = carMaxZ;
					retVal = true;

				}
			}
			return retVal;
		}

		/// <summary>
		/// True when topside (top wing) segments exist.
		/// </summary>
		public static bool GetCrossSectionTopWing(MCrossSection crossSection)
		{
			if (crossSection == null)
			{
				return false;
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.TOPSIDE, MEnumLevel2.Undefined,
				segments);
			return (segments.Count > 0);
		}

		/// <summary>
		/// Lowest topside end height in metres. 0 doubles as "not yet set", so a minimum at or
		/// below 0 is overwritten by the next segment.
		/// </summary>
		public static double GetCrossSectionTopWingBottomHeight(MCrossSection crossSection)
		{
			if (crossSection == null)
			{
				return 0;
			}
			double retval = 0;

			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.TOPSIDE, MEnumLevel2.Undefined,
				segments);
			foreach (MSegment segment in segments)
			{
				double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
				GetCrossSectionSegmentPointsIncreasingZ(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
				if (retval > 0)
				{
					retval = Math.Min(retval, carZSP);
				}
				else
				{
					retval = carZSP;
				}
			}
			return retval;
		}

		/// <summary>
		/// Appends, in metres, the nodes of the top wing tank's outline. It starts from the top
		/// node of the highest topside segment and follows connected topside segments until it
		/// reaches a node that also carries side or inner side segments. yPos and zPos stay
		/// index-aligned.
		/// </summary>
		public static void GetCrossSectionTopWingGeometry(MCrossSection crossSection, List<double> yPos, List<double> zPos)
		{
			if (crossSection == null)
			{
				return;
			}
			if (yPos == null)
			{
				return;
			}
			if (zPos == null)
			{
				return;
			}

			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.TOPSIDE, MEnumLevel2.Undefined,
				segments);
			// Asymmetric sections drop topside segments centred at y < 0, so only one side is
			// traced.
			if (crossSection.IsSymmetric == false)
			{
				for (int i = 0; i < segments.Count; i++)
				{
					MSegment segment = segments[i];
					double carYSP = 0, carZSP = 0, carYEP = 0, carZEP = 0;
					GetCrossSectionSegmentPointsIncreasingY(segment, ref carYSP, ref carZSP, ref carYEP, ref carZEP);
					if ((carYSP + carYEP)/2 < 0)
					{
						segments.RemoveAt(i);
						i--;
					}
				}
			}
			//find top segment (one with highest z)
			MNode node1 = null;
			MNode node2 = null;
			MSegment startSegment = null;
			double carZ = 0;
			foreach (MSegment segment in segments)
			{
				double locY1 = 0, locZ1 = 0;
				GetCrossSectionSegmentSP(segment, ref locY1, ref locZ1);
				double locY2 = 0, locZ2 = 0;
				GetCrossSectionSegmentEP(segment, ref locY2, ref locZ2);
				// The top segment is the one with the highest end above 0; node1 is that top end
				// and node2 the other end. Segments with equal end heights are never chosen.
				if (locZ1 > locZ2 && locZ1 > carZ)
				{
					carZ = locZ1;
					node1 = segment.StartNode;
					node2 = segment.EndNode;
					startSegment = segment;
				}
				else if (locZ2 > locZ1 && locZ2 > carZ)
				{
					carZ = locZ2;
					node1 = segment.EndNode;
					node2 = segment.StartNode;
					startSegment = segment;
				}
			}

			if (node1 == null || node2 == null || startSegment == null)
			{
				return;
			}

			List<MNode> nodes = new List<MNode>();
			nodes.Add(node1);
			nodes.Add(node2);
			List<MSegment> attachedSegments = new List<MSegment>();
			GetCrossSectionSegments(node2, MEnumLevel1.SIDES, MEnumLevel2.Undefined,
				null, attachedSegments);
			GetCrossSectionSegments(node2, MEnumLevel1.INNERSIDE, MEnumLevel2.Undefined,
				null, attachedSegments);
			// If node2 already meets the side, the outline is just the top segment.
			bool loop = attachedSegments.Count == 0;
			while (loop)
			{
				List<MSegment> lnkSegments = new List<MSegment>();
				// Excluding the segment just walked prevents stepping back. The walk takes the
				// first other topside segment at node2 and moves node2 to that segment's far end.
				GetCrossSectionSegments(node2, MEnumLevel1.TOPSIDE, MEnumLevel2.Undefined,
					startSegment, lnkSegments);

				if (lnkSegments.Count > 0)
				{
					startSegment = lnkSegments[0];
					if (startSegment.StartNode == node2)
					{
						node1 = node2;
						node2 = startSegment.EndNode;
					}
					else
					{
						node1 = node2;
						node2 = startSegment.StartNode;
					}
					nodes.Add(node2);
					attachedSegments.Clear();
					GetCrossSectionSegments(node2, MEnumLevel1.SIDES, MEnumLevel2.Undefined, 
						null, attachedSegments);
					GetCrossSectionSegments(node2, MEnumLevel1.INNERSIDE, MEnumLevel2.Undefined, null, 
						attachedSegments);
					loop = (attachedSegments.Count == 0);
				}
				else
				{
					loop = false;
				}
			} //end while

			foreach (MNode node in nodes)
			{
				yPos.Add(node.Y/1000);
				zPos.Add(node.Z/1000);
			}
		}

		/// <summary>
		/// Reports the first top wing node, the top end of the highest topside segment, in metres.
		/// </summary>
		public static void GetTopWingTankPointAtDeck(MCrossSection crossSection, out bool hasTopWingTank, out double yTopWing, out double zTopWing)
		{
			hasTopWingTank = false;
			yTopWing = 0;
			zTopWing = 0;
			if (GetCrossSectionTopWing(crossSection))
			{
				List<double> yWing = new List<double>(); // m
				List<double> zWing = new List<double>(); // m
				GetCrossSectionTopWingGeometry(crossSection, yWing, zWing);
				if (yWing.Count > 0 && zWing.Count > 0)
				{
					yTopWing = yWing[0];
					zTopWing = zWing[0];
					hasTopWingTank = true;
				}
			}
		}

		/// <summary>
		/// Hold breadth in metres at height z, from a horizontal line cutting the structural
		/// segments (Undefined level-2 position). yMin, in metres, lets members near the centre
		/// line be passed over.
		/// </summary>
		public static double GetCrossSectionHoldBreadth(MCrossSection crossSection, double z, double yMin = 0.0)
		{
			if (crossSection == null)
			{
				return 0;
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, segments);
			List<PointD> intersections = new List<PointD>();
			LineD line = new LineD(-100000, z*1000, 100000, z*1000);
			foreach (MSegment segment in segments)
			{
				if (segment.Level2Position == MEnumLevel2.Undefined) //Only calc structural members
				{
					double p1y = 0, p1z = 0;
					GetCrossSectionSegmentSP(segment, ref p1y, ref p1z);
					p1y = Math.Round(p1y*1000, 3, MidpointRounding.AwayFromZero); //m to mm
					p1z = Math.Round(p1z*1000, 3, MidpointRounding.AwayFromZero); //m to mm
					double p2y = 0, p2z = 0;
					GetCrossSectionSegmentEP(segment, ref p2y, ref p2z);
					p2y = Math.Round(p2y*1000, 3, MidpointRounding.AwayFromZero); //m to mm
					p2z = Math.Round(p2z*1000, 3, MidpointRounding.AwayFromZero); //m to mm


					LineD segment2 = new LineD(p1y, p1z, p2y, p2z);
					PointD locPointD = segment2.Intersection(line);
					if (locPointD != null)
					{
						intersections.Add(locPointD);
					}
				}
			} //foreach
			double retval = 0;
			if (intersections.Count > 0)
			{
				if (crossSection.IsSymmetric)
				{
					double minAbsY = 9.999E100;
					foreach (PointD point in intersections)
					{
						// For one-sided models, crossings whose y is not above yMin are ignored
						// and the smallest remaining |y| is doubled. If none remain, the 9.999E100
						// start value is the one doubled.
						if(point.Y > yMin * 1000)
						{
							minAbsY = Math.Min(minAbsY, Math.Abs(point.Y));
						}
					}
					retval = 2.0*minAbsY;
				}
				else
				{
					if (intersections.Count > 1)
					{
						//Sort intersections so that it is in increasing Y coord. (MSegment function don't guarantee order)
						for (int i = 0; i < intersections.Count - 1; i++)
						{
							for (int j = i + 1; j < intersections.Count; j++)
							{
								PointD p1 = intersections[i];
								PointD p2 = intersections[j];
								if (p2.Y < p1.Y)
								{
									intersections[i] = p2;
									intersections[j] = p1;
								}
							}
						}
						//find p1 before segment passes y = 0, then p2 of segment.
						for (int i = 0; i < intersections.Count - 1; i++)
						{
							PointD p1 = intersections[i];
							PointD p2 = intersections[i + 1];
							// Pairs straddle the centre line with p1 at or left of 0 and p2 to its
							// right; the last such pair gives the breadth.
							if (p1.Y <= 0 && p2.Y > 0)
							{
								// Extend the breadth past members closer than yMin to the centre line
								if (p1.Y > -(yMin * 1000) && i > 1)
								{
									if (i > 2 && intersections[i - 1].Y > -(yMin * 1000))
									{
										p1 = intersections[i - 2];
									}
									else
									{
										p1 = intersections[i - 1];
									}
								}
								if (p2.Y < (yMin * 1000) && i < intersections.Count - 2)
								{
									if (i < intersections.Count - 3 && intersections[i + 2].Y < (yMin * 1000))
									{
										p2 = intersections[i + 3];
									}
									else
									{
										p2 = intersections[i + 2];
									}
								}

								retval = p2.Y - p1.Y;
							}
						}
					}
				}
			}
			return retval/1000; //mm to m
		}

		/// <summary>
		/// Height in metres of the highest structure met by a vertical line at y. The line runs
		/// from z, which is D − 1 m or the lowest top wing node if that is lower, down to −1 m.
		/// Every segment, stiffeners included, is cut, and the result is 0 when nothing is met.
		/// </summary>
		public static double GetCrossSectionHoldBottomHeight(MCrossSection crossSection, double y, double D)
		{
			if (crossSection == null)
			{
				return 0;
			}
			if (crossSection.IsSymmetric == true)
			{
				y = Math.Abs(y);
			}
			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, segments);
			// z in m
			double z = D - 1;
			if (GetCrossSectionTopWing(crossSection))
			{
				List<double> yWing = new List<double>();
				List<double> zWing = new List<double>();
				GetCrossSectionTopWingGeometry(crossSection, yWing, zWing);
				foreach (double carZ in zWing)
				{
					z = Math.Min(z, carZ);
				}
			}
			List<PointD> intersections = new List<PointD>();
			// The line's ends are in millimetres: from (1000y, 1000z) down to −1000 mm.
			LineD line = new LineD(1000*y, z*1000, 1000*y, -1000);
			foreach (MSegment segment in segments)
			{
				double p1y = 0, p1z = 0;
				GetCrossSectionSegmentSP(segment, ref p1y, ref p1z);
				p1y = Math.Round(p1y*1000, 3, MidpointRounding.AwayFromZero); //m to mm
				p1z = Math.Round(p1z*1000, 3, MidpointRounding.AwayFromZero); //m to mm
				double p2y = 0, p2z = 0;
				GetCrossSectionSegmentEP(segment, ref p2y, ref p2z);
				p2y = Math.Round(p2y*1000, 3, MidpointRounding.AwayFromZero); //m to mm
				p2z = Math.Round(p2z*1000, 3, MidpointRounding.AwayFromZero); //m to mm
				LineD segment2 = new LineD(p1y, p1z, p2y, p2z);
				PointD locPointD = segment2.Intersection(line);
				if (locPointD != null)
				{
					intersections.Add(locPointD);
				}
			} //foreach
			double retval = 0;
			foreach (PointD point in intersections)
			{
				retval = Math.Max(retval, point.Z);
			}
			return retval/1000; // mm to m
		}

		/// <summary>
		/// Deck corner in metres: where the outermost deck edge meets the nearest side, with both
		/// lines intersected with LimitedByPoints off. When no corner is found it returns false,
		/// B/2 and D, and a warning.
		/// </summary>
		public static bool GetCrossSectionDeckCorner(MCrossSection crossSection, double D, double B, ref double y, ref double z,
			out string warningString)
		{
			y = 0.0;
			z = 0.0;
			if (crossSection == null)
			{
				y = B / 2;
				z = D;
				warningString = "crossSection is null.";
				return false;
			}

			// Beam and depth are defined as the coordinates of the upper corner of the outer shell.
			// When we are running a cross section through Rule Calculator, use the coordinates of the outer shell at the deck.
			if (crossSection.IsFromRuleCalculator)
			{
				// Find the temp panels.
				var tempOuterShell = crossSection.Panels.FirstOrDefault(p => p.Name == "temp Outer Shell port");
				var tempPanel = crossSection.Panels.FirstOrDefault(p => p.Name == "temp panel");

				// Rule calculator sections read the corner from panels found by name. A flat deck
				// (the listed deck codes with Undefined level 2, not overridden) combines the
				// outer shell's end y with the deck panel's start z; anything else uses the outer
				// shell's end point. If tempPanel is null the codes stay Undefined, so the outer
				// shell's end point is used, and this path always returns true.
				MEnumLevel1 positionLevel1 = MEnumLevel1.Undefined;
				MEnumLevel2 positionLevel2 = MEnumLevel2.Undefined;

				if (tempOuterShell != null)
				{
					if (tempPanel != null)
					{
						tempPanel.GetPositionCodes(0, ref positionLevel1, ref positionLevel2);
					}

					if (positionLevel2 == MEnumLevel2.Undefined 
						&& (positionLevel1 == MEnumLevel1.STRDECK 
						|| positionLevel1 == MEnumLevel1.WEATHERDECK 
						|| positionLevel1 == MEnumLevel1.COAMINGDITCH 
						|| positionLevel1 == MEnumLevel1.POOP_DECK 
						|| positionLevel1 == MEnumLevel1.FCLE_DECK 
						|| positionLevel1 == MEnumLevel1.CROSSDECK 
						|| positionLevel1 == MEnumLevel1.QUARTERDECK)
						&& !crossSection.DeckCornerOveriddenFromRuleCalculator)
					{
						// Indeed just a flat deck, we use the point of the sheer/outer shell near the deck
						y = tempOuterShell.EndNode.Y / 1000;
						z = tempPanel.StartNode.Z / 1000;
					}
					else
					{
						// Else use the outer shell coordinates
						y = tempOuterShell.EndNode.Y / 1000;
						z = tempOuterShell.EndNode.Z / 1000;
					}
				}
				else
				{
					y = B / 2;
					z = D;
				}

				warningString = "";
				return true;
			}

			bool stat = false;
			bool warnFlag = false;
			List<MSegment> segmentsA = new List<MSegment>();
			List<MSegment> sheerSegments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.SHEER, MEnumLevel2.Undefined, 
				sheerSegments);
			bool sheerRadiusFlag = false;
			foreach (MSegment segment in sheerSegments)
			{
				// Sheer segments qualify unless they are circular with a radius of at most 4000
				// mm; tight-radius sheers are only recorded for the warning text.
				if (segment.Form != MEnumForm.Circular || segment.Radius > 4000)
				{
					segmentsA.Add(segment);
				}
				else
				{
					sheerRadiusFlag = true;
				}
			}
			// Without usable sheer segments, side and superstructure side segments with a minimum
			// bending efficiency of at least 50 are used instead.
			if (segmentsA.Count == 0)
			{
				List<MSegment> sidesSegments = new List<MSegment>();
				GetCrossSectionSegments(crossSection, MEnumLevel1.SIDES, MEnumLevel2.Undefined, 
					sidesSegments);
				GetCrossSectionSegments(crossSection, MEnumLevel1.SUPERSTRUCTURESIDE, MEnumLevel2.Undefined, 
					sidesSegments);
				foreach (MSegment segment in sidesSegments)
				{
					warnFlag = true;
					if (segment.GetMinimumBendingEfficiency() >= 50)
					{
						segmentsA.Add(segment);
						stat = true;
					}
				}
			}

			if (segmentsA.Count > 0)
			{
				List<MEnumLevel1> deckSegmentslevel1Types = new List<MEnumLevel1>();
				deckSegmentslevel1Types.Add(MEnumLevel1.STRDECK);
				deckSegmentslevel1Types.Add(MEnumLevel1.WEATHERDECK);
				deckSegmentslevel1Types.Add(MEnumLevel1.FCLE_DECK);
				deckSegmentslevel1Types.Add(MEnumLevel1.POOP_DECK);
				int count = 0;
				bool warnFlag1 = true;
				// Deck types are tried in the order strength, weather, forecastle, poop. The first
				// type that yields an intersection breaks out of this loop.
				foreach (MEnumLevel1 level1Type in deckSegmentslevel1Types)
				{
					List<MSegment> deckSegments = new List<MSegment>();
					GetCrossSectionSegments(crossSection, level1Type, MEnumLevel2.Undefined,
						deckSegments);
					if (deckSegments.Count > 0)
					{
						count = count + deckSegments.Count;
						MSegment intersectSegment = null;
						// mPoint starts at (0, 0), so only deck ends with y > 0 are candidates.
						// Among decks with efficiency of at least 50, the outermost end wins.
						MPoint mPoint = new MPoint(0, 0);
						foreach (MSegment deckSegment in deckSegments)
						{
							if (deckSegment.GetMinimumBendingEfficiency() >= 50)
							{
								warnFlag1 = false;
								MPoint point = deckSegment.StartNode.Y > deckSegment.EndNode.Y
									? deckSegment.StartNode
									: deckSegment.EndNode;
								if (point.Y > mPoint.Y)
								{
									mPoint = point;
									intersectSegment = deckSegment;
								}
							}
						}

						if (intersectSegment != null)
						{
							MSegment aClosestSegment = null;
							double aClosestDist = double.PositiveInfinity;
							foreach (MSegment segment in segmentsA)
							{
								// The distance helper expects mPoint in millimetres, which node
								// coordinates already are.
								double carDist = GetCrossSectionSegmentDistanceToPoint(segment, mPoint);
								if (carDist < aClosestDist)
								{
									aClosestDist = carDist;
									aClosestSegment = segment;
								}
							}

							LineD line1 = new LineD(intersectSegment.StartNode.Y, intersectSegment.StartNode.Z,
								intersectSegment.EndNode.Y, intersectSegment.EndNode.Z);
							line1.LimitedByPoints = false;
							LineD line2 = new LineD(aClosestSegment.StartNode.Y, aClosestSegment.StartNode.Z,
								aClosestSegment.EndNode.Y, aClosestSegment.EndNode.Z);
							line2.LimitedByPoints = false;
							// The intersection is in millimetres and converted below. A deck line
							// at z = 20000 meeting a vertical side at y = 16000 gives the corner
							// (16, 20) m.
							PointD cratP = line1.Intersection(line2);
							if (cratP != null)
							{
								y = cratP.Y/1000; //mm to m
								z = cratP.Z/1000; //mm to m
								break;
							}
						}
					}
				}
				// Success is redefined here as a positive corner height, replacing what the side
				// search set.
				stat = z > 0;
				warningString = "";
				if (stat == false)
				{
					y = B/2;
					z = D;
					// count is the total number of deck segments found; warnFlag1 is still true
					// when none of them reached efficiency 50.
					if (count == 0)
					{
						warningString =
							"Did not find deck corner in cross section. No deck segments (position: strength deck, poop deck, weather deck or forcastle deck) were found.";
					}
					else if (warnFlag1 == true)
					{
						warningString = "Bending efficiency in deck are below required value (50)";
					}
					else
					{
						warningString = "Did not find deck corner in cross section.";
					}
					warningString = warningString + " Using B/2 and D in main dimensions as deck corner instead.";
				}
			}
			else
			{
				y = B/2;
				z = D;
				warningString =
					"Did not find deck corner in cross section. No side segments (position: sheer, side or superstructure side) were found. Using B/2 and D in main dimensions as deck corner instead.";
				// This branch runs only when no side segments were usable. warnFlag means side
				// segments existed but all fell below efficiency 50; sheerRadiusFlag means only
				// tight-radius sheers were found.
				if (warnFlag == true && stat == false)
				{
					warningString =
						"Did not find deck corner in cross section. Bending efficiency in side are below required value (50). Using B/2 and D in main dimensions as deck corner instead.";
				}
				else if (sheerRadiusFlag == true)
				{
					warningString =
						"Did not find deck corner in cross section. The sheer segment(s) found have radius below 4000. The calculation routine for deck corner does not cover this case. Using B/2 and D in main dimensions as deck corner instead.";
				}
			}
			return stat;
		}

		/// <summary>
		/// Like the deck corner, but without the efficiency filters or the rule calculator path,
		/// and it keeps the highest corner over all deck types. Returns true when a corner with z
		/// &gt; 0 was found, and false with B/2 and D when no side segments exist.
		/// </summary>
		public static bool GetHighestCrossSectionDeckCorner(MCrossSection crossSection, double D, double B,
			ref double y, ref double z)
		{
			y = 0.0;
			z = 0.0;
			if (crossSection == null)
			{
				return false;
			}

			List<MSegment> segmentsA = new List<MSegment>();
			{

				List<MSegment> segments1A = new List<MSegment>();
				GetCrossSectionSegments(crossSection, MEnumLevel1.SHEER, MEnumLevel2.Undefined,
					segments1A);
				foreach (MSegment segment in segments1A)
				{
					if (segment.Form != MEnumForm.Circular || segment.Radius > 4000)
					{
						segmentsA.Add(segment);
					}
				}
			}
			if (segmentsA.Count == 0)
			{
				List<MSegment> segmentsB = new List<MSegment>();
				GetCrossSectionSegments(crossSection, MEnumLevel1.SIDES, MEnumLevel2.Undefined,
					segmentsB);
				foreach (MSegment segment in segmentsB)
				{
					segmentsA.Add(segment);
				}
			}

			if (segmentsA.Count > 0)
			{
				List<MEnumLevel1> deckSegmentslevel1Types = new List<MEnumLevel1>();
				deckSegmentslevel1Types.Add(MEnumLevel1.STRDECK);
				deckSegmentslevel1Types.Add(MEnumLevel1.WEATHERDECK);
				deckSegmentslevel1Types.Add(MEnumLevel1.FCLE_DECK);
				deckSegmentslevel1Types.Add(MEnumLevel1.POOP_DECK);
				foreach (MEnumLevel1 level1Type in deckSegmentslevel1Types)
				{
					List<MSegment> deckSegments = new List<MSegment>();
					GetCrossSectionSegments(crossSection, level1Type, MEnumLevel2.Undefined,
						deckSegments);
					if (deckSegments.Count > 0)
					{
						MSegment intersectSegment = null;
						MPoint mPoint = new MPoint(0, 0);
						foreach (MSegment deckSegment in deckSegments)
						{
							MPoint point = deckSegment.StartNode.Y > deckSegment.EndNode.Y
								? deckSegment.StartNode
								: deckSegment.EndNode;
							if (point.Y > mPoint.Y)
							{
								mPoint = point;
								intersectSegment = deckSegment;
							}
						}

						if (intersectSegment != null)
						{
							MSegment aClosestSegment = null;
							double aClosestDist = double.PositiveInfinity;
							foreach (MSegment segment in segmentsA)
							{
								double carDist = GetCrossSectionSegmentDistanceToPoint(segment, mPoint);
								if (carDist < aClosestDist)
								{
									aClosestDist = carDist;
									aClosestSegment = segment;
								}
							}

							LineD line1 = new LineD(intersectSegment.StartNode.Y, intersectSegment.StartNode.Z,
								intersectSegment.EndNode.Y, intersectSegment.EndNode.Z);
							line1.LimitedByPoints = false;
							LineD line2 = new LineD(aClosestSegment.StartNode.Y, aClosestSegment.StartNode.Z,
								aClosestSegment.EndNode.Y, aClosestSegment.EndNode.Z);
							line2.LimitedByPoints = false;
							PointD cratP = line1.Intersection(line2);
							if (cratP != null)
							{
								if (cratP.Z > z)
								{
									y = cratP.Y;
									z = cratP.Z;
								}
							}
						}
					}
				}
			}
			else
			{
				y = B / 2;
				z = D;
				return false;
			}
			return (z > 0);
		}

		/// <summary>
		/// Highest end-point z among side and sheer segments whose y is strictly positive, in
		/// metres; 0 when none qualifies.
		/// </summary>
		public static double GetCrossSectionFreeboardDeckHeightAtSide(MCrossSection crossSection)
		{
			if (crossSection == null)
			{
				return 0;
			}

			List<MSegment> segments1A = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.SIDES, MEnumLevel2.Undefined,
				segments1A);
			GetCrossSectionSegments(crossSection, MEnumLevel1.SHEER, MEnumLevel2.Undefined,
				segments1A);

			if (segments1A.Count <= 0)
			{
				return 0;
			}
			double retval = 0;
			foreach (MSegment segment in segments1A)
			{
				double carySP = 0, carzSP = 0;
				GetCrossSectionSegmentSP(segment, ref carySP, ref carzSP);
				if (carzSP > retval && carySP > 0)
				{
					retval = carzSP;
				}
				double caryEP = 0, carzEP = 0;
				GetCrossSectionSegmentEP(segment, ref caryEP, ref carzEP);
				if (carzEP > retval && caryEP > 0)
				{
					retval = carzEP;
				}
			}
			return retval;
		}

		/// <summary>
		/// Twice the largest |y| over the hatch side coaming end points, in metres; carzEP holds
		/// the end point's y.
		/// </summary>
		public static double GetCrossSectionMaxHatchSideCoamingBreadth(MCrossSection crossSection)
		{
			if (crossSection == null)
			{
				return 0;
			}

			List<MSegment> hatchSideSegments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.HSIDECOAMING, MEnumLevel2.Undefined,
				hatchSideSegments);
			double retval = 0;
			foreach (MSegment segment in hatchSideSegments)
			{
				double carySP = 0, carzSP = 0, carzEP = 0, carzEP1 = 0;
				GetCrossSectionSegmentSP(segment, ref carySP, ref carzSP);
				GetCrossSectionSegmentEP(segment, ref carzEP, ref carzEP1);
				if (Math.Max(Math.Abs(carySP), Math.Abs(carzEP)) > retval)
				{
					retval = Math.Max(Math.Abs(carySP), Math.Abs(carzEP));
				}
			}
			return 2*retval;
		}

		/// <summary>
		/// Breadth at height z in metres, from the y extremes of all horizontal crossings.
		/// Symmetric sections use twice the largest y, and with no crossing the asymmetric result
		/// is 0.
		/// </summary>
		public static double GetCrossSectionBreadthAtZ(MCrossSection crossSection, double z)
		{
			if (crossSection == null)
			{
				return 0;
			}

			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, segments);

			if (segments.Count <= 0)
			{
				return 0;
			}
			double MinY = 10000000000.0f;
			double MaxY = -10000000000.0f;
			foreach (MSegment segment in segments)
			{
				MPoint intersection = GetCrossSectionSegmentIntersectionZ(segment, z);
				if (intersection != null)
				{
					MinY = Math.Min(MinY, intersection.Y);
					MaxY = Math.Max(MaxY, intersection.Y);
				}
			}
			double retval = Math.Max(MaxY - MinY, 0);
			if (crossSection.IsSymmetric)
			{
				retval = 2*MaxY;
			}
			return retval;
		}

		/// <summary>
		/// Counts distinct longitudinal bulkhead crossings at height z. Symmetric sections also add
		/// the mirrored y, and after sorting, values within 2 m of a kept value are merged. A
		/// centre-line bulkhead (y and −y both near 0) therefore counts once, while y = ±8 m gives
		/// 2.
		/// </summary>
		public static int GetCrossSectionNumberOfLongitudinalBhds(MCrossSection crossSection, double z)
		{
			if (crossSection == null)
			{
				return 0;
			}

			List<MSegment> carsegs = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.LONGBHD,
				MEnumLevel2.Undefined, carsegs);
			LineD line = new LineD(-100000, z*1000, 100000, z*1000);
			List<double> yValues = new List<double>();
			foreach (MSegment segment in carsegs)
			{
				double p1y = 0, p1z = 0;
				GetCrossSectionSegmentSP(segment, ref p1y, ref p1z);
				p1y = Math.Round(p1y*1000, 3, MidpointRounding.AwayFromZero); //m to mm
				p1z = Math.Round(p1z*1000, 3, MidpointRounding.AwayFromZero); //m to mm
				double p2y = 0, p2z = 0;
				GetCrossSectionSegmentEP(segment, ref p2y, ref p2z);
				p2y = Math.Round(p2y*1000, 3, MidpointRounding.AwayFromZero); //m to mm
				p2z = Math.Round(p2z*1000, 3, MidpointRounding.AwayFromZero); //m to mm
				LineD segment2 = new LineD(p1y, p1z, p2y, p2z);
				PointD locPointD = segment2.Intersection(line);
				if (locPointD != null)
				{
					yValues.Add(locPointD.Y/1000); //mm to m
					if (crossSection.IsSymmetric)
					{
						yValues.Add(-locPointD.Y/1000); //mm to m
					}
				}
			}
			DoubleListSort(true, yValues);
			DoubleListDeleteIdentical(2.0, yValues);
			return yValues.Count;
		}

		/// <summary>
		/// A section counts as single-sided when it has no inner side, or when the hold breadth
		/// exceeds 95 % of B. That breadth is measured half way between the inner bottom/hopper top
		/// and the deck or top wing bottom.
		/// </summary>
		public static bool GetCrossSectionIsSingleSidedBulkCarrier(MCrossSection crossSection, double D, double B)
		{
			if (crossSection == null)
			{
				return false;
			}
			bool retval = false;
			if (!GetCrossSectionInnerSide(crossSection))
			{
				retval = true;
			}
			else
			{
				double hInnerBottomHopper = Math.Max(GetCrossSectionInnerBottomHeight(crossSection),
					GetCrossSectionHopperHeight(crossSection));
				double deckHeightOrTopWingBottomHeight = D;
				if (GetCrossSectionTopWing(crossSection))
				{
					deckHeightOrTopWingBottomHeight = GetCrossSectionTopWingBottomHeight(crossSection);
				}
				double deckOrTopWingBreadth = GetCrossSectionHoldBreadth(crossSection,
					(hInnerBottomHopper + deckHeightOrTopWingBottomHeight)/2, 0);
				if (deckOrTopWingBreadth > 0.95*B) //95% of beam
				{
					retval = true;
				}
			}

			return retval;
		}

		/// <summary>
		/// Appends |y| and the height above the deck corner, in metres, for each end of a hatch
		/// side coaming or stiffener segment lying more than 1 cm above the deck at its y. Only
		/// segments on a panel with minimum bending efficiency above 90 count.
		/// </summary>
		public static void GetCrossSectionContinuousStrengthMemberPointsAboveDeck(MCrossSection crossSection, double D,
			double B, List<double> Ya, List<double> Za)
		{
			if (crossSection == null)
			{
				return;
			}
			if (Ya == null || Za == null)
			{
				return;
			}

			double keelY = 0, keelZ = 0;

			string warningString;
			// keelY and keelZ receive the deck corner; its z is the reference for the heights
			// appended below, and the warning is discarded.
			GetCrossSectionDeckCorner(crossSection, D, B, ref keelY, ref keelZ, out warningString);

			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.HSIDECOAMING, MEnumLevel2.Undefined,
				segments);
			GetCrossSectionSegments(crossSection, MEnumLevel1.Undefined, MEnumLevel2.STIFFENER, segments);

			foreach (MSegment segment in segments)
			{
				if (segment.Panel != null && segment.GetMinimumBendingEfficiency() > 90)
				{
					double locy1 = 0, locz1 = 0;
					GetCrossSectionSegmentSP(segment, ref locy1, ref locz1);
					double locz2 = GetCrossSectionDeckHeight(crossSection, locy1, D, B);
					if (locz1 > (locz2 + 0.01))
					{
						Ya.Add(Math.Abs(locy1));
						Za.Add(locz1 - keelZ);
					}
					double locy2 = 0, locz3 = 0;
					GetCrossSectionSegmentEP(segment, ref locy2, ref locz3);
					double locz4 = GetCrossSectionDeckHeight(crossSection, locy2, D, B);
					if (locz3 > (locz4 + 0.01))
					{
						Ya.Add(Math.Abs(locy2));
						Za.Add(locz3 - keelZ);
					}
				}
			}
		}

		/// <summary>
		/// Outermost port (y &gt;= 0) and starboard (y &lt; 0) strength member extents above the
		/// deck, using the same filters as the point list. y and z are maximised separately, so
		/// they may come from different points. Defaults are (B/2, D) and (−B/2, D).
		/// </summary>
		public static void GetCrossSectionContinuousStrengthMemberHeighestYZAboveDeck(MCrossSection crossSection, double D,
			double B,
			ref double YaP, ref double ZaP, ref double YaS, ref double ZaS)
		{
			YaP = B/2;
			ZaP = D;
			YaS = -YaP;
			ZaS = ZaP;
			if (crossSection == null)
			{
				return;
			}
			double keelY = 0, keelZ = 0;

			string warningString;
			GetCrossSectionDeckCorner(crossSection, D, B, ref keelY, ref keelZ, out warningString);

			List<MSegment> segments = new List<MSegment>();
			GetCrossSectionSegments(crossSection, MEnumLevel1.HSIDECOAMING, MEnumLevel2.Undefined,
				segments);
			GetCrossSectionSegments(crossSection, MEnumLevel1.Undefined, MEnumLevel2.STIFFENER, segments);

			// The sentinels ±1e99 mark "none found" and are replaced by the defaults at the end.
			YaP = -1e99;
			ZaP = 0;
			YaS = 1e99;
			ZaS = 0;

			foreach (MSegment segment in segments)
			{
				if (segment.Panel != null && segment.GetMinimumBendingEfficiency() > 90)
				{
					double locy1 = 0, locz1 = 0;
					GetCrossSectionSegmentSP(segment, ref locy1, ref locz1);
					double locz2 = GetCrossSectionDeckHeight(crossSection, locy1, D, B);
					if (locz1 > (locz2 + 0.01))
					{
						if (locy1 >= 0)
						{
							YaP = Math.Max(YaP, locy1);
							ZaP = Math.Max(ZaP, locz1);
						}
						else
						{
							YaS = Math.Min(YaS, locy1);
							ZaS = Math.Max(ZaS, locz1);
						}
					}
					double locy2 = 0, locz3 = 0;
					GetCrossSectionSegmentEP(segment, ref locy2, ref locz3);
					double locz4 = GetCrossSectionDeckHeight(crossSection, locy2, D, B);
					if (locz3 > (locz4 + 0.01))
					{
						if (locy2 >= 0)
						{
							YaP = Math.Max(YaP, locy2);
							ZaP = Math.Max(ZaP, locz3);
						}
						else
						{
							YaS = Math.Min(YaS, locy2);
							ZaS = Math.Max(ZaS, locz3);
						}
					}
				}
			}
			if (YaP == -1e99)
			{
				YaP = B/2;
				ZaP = D;
			}
			if (YaS == 1e99)
			{
				YaS = -B/2;
				ZaS = D;
			}
		}

		/// <summary>
		/// Counts continuous decks. Deck-type segments with bending efficiency of at least 1 are
		/// grouped into connected chains, and a chain counts when its width reaches 95 % of the
		/// section breadth at its lowest end height. gt3ContDecks raises the count to at least 4.
		/// </summary>
		public static int GetCrossSectionNumberOfContinuousDecks(MCrossSection crossSection, bool gt3ContDecks)
		{
			if (crossSection == null)
			{
				return 0;
			}

			List<MSegment> segments = new List<MSegment>();

			GetCrossSectionSegments(crossSection, MEnumLevel1.DECK,
				MEnumLevel2.Undefined, segments);
			GetCrossSectionSegments(crossSection, MEnumLevel1.TWEENDECK, MEnumLevel2.Undefined,
				segments);
			GetCrossSectionSegments(crossSection, MEnumLevel1.UPPERDECK,
				MEnumLevel2.Undefined, segments);
			GetCrossSectionSegments(crossSection, MEnumLevel1.SECONDDECK, MEnumLevel2.Undefined,
				segments);
			GetCrossSectionSegments(crossSection, MEnumLevel1.WEATHERDECK,
				MEnumLevel2.Undefined, segments);
			GetCrossSectionSegments(crossSection, MEnumLevel1.STRDECK, MEnumLevel2.Undefined,
				segments);


			for (int i = 0; i < segments.Count; i++)
			{
				if (segments[i].GetMinimumBendingEfficiency() < 1)
				{
					segments.RemoveAt(i);
					i--;
				}
			}

			List<List<MSegment>> segList = new List<List<MSegment>>();
			// Repeatedly takes the longest chain out of the pool, so segments end up in disjoint
			// chains, longest first.
			while (segments.Count > 0)
			{
				List<MSegment> carList = new List<MSegment>();
				GetLongestChainOfSegments(segments, carList);
				foreach (MSegment seg in carList)
				{
					segments.Remove(seg);
				}
				segList.Add(carList);
			}

			for (int i = 0; i < segList.Count; i++)
			{
				List<MSegment> carList = segList[i];
				MSegment carSeg1 = carList[0];
				MSegment carSeg2 = carList[carList.Count - 1];
				double SPy1 = 0;
				double SPz1 = 0;
				double EPy1 = 0;
				double EPz1 = 0;
				double SPy2 = 0;
				double SPz2 = 0;
				double EPy2 = 0;
				double EPz2 = 0;
				GetCrossSectionSegmentSP(carSeg1, ref SPy1, ref SPz1);
				GetCrossSectionSegmentEP(carSeg1, ref EPy1, ref EPz1);
				GetCrossSectionSegmentSP(carSeg2, ref SPy2, ref SPz2);
				GetCrossSectionSegmentEP(carSeg2, ref EPy2, ref EPz2);
				// Width uses only the chain's first and last segments, which are its two ends, and
				// one-sided symmetric models are doubled. A chain from y = 0 to 18 m doubles to 36
				// m; against a breadth of 37 m that is 0.97, so it counts.
				double carMinY = Math.Min(Math.Min(SPy1, EPy1), Math.Min(SPy2, EPy2));
				double carMaxY = Math.Max(Math.Max(SPy1, EPy1), Math.Max(SPy2, EPy2));
				double carMinZ = Math.Min(Math.Min(SPz1, EPz1), Math.Min(SPz2, EPz2));
				double carWidth = (carMaxY - carMinY);
				if (crossSection.IsSymmetric)
				{
					carWidth = carWidth*2;
				}
				double curBreadth = GetCrossSectionBreadthAtZ(crossSection, carMinZ);
				if (carWidth < 0.0000000001 || curBreadth < 0.0000000001 || (carWidth/curBreadth) < 0.95)
				{
					segList.RemoveAt(i);
					i--;
				}
			}
			int retval = segList.Count;
			if (gt3ContDecks)
			{
				retval = Math.Max(retval, 4);
			}
			return retval;
		}

		/// <summary>
		/// Largest TrippingBrackets value over the main-frame transverse stiffeners of all panels;
		/// 0 when none has main frame data.
		/// </summary>
		public static int GetCrossSectionNumberOfMainFrameTrippingBrackets(MCrossSection crossSection)
		{
			if (crossSection == null)
			{
				return 0;
			}

			int retval = 0;

			foreach (MPanel panel in crossSection.Panels)
			{
				foreach (MTransverseStiffener transverseStiffener in panel.TransverseStiffeners)
				{
					if (transverseStiffener != null)
					{
						if (transverseStiffener.ElementType == MEnumLevel3Element.MFRAME)
						{
							if (transverseStiffener.MainFrameData != null)
							{
								retval = Math.Max(retval, transverseStiffener.MainFrameData.TrippingBrackets);
							}
						}
					}
				}
			}

			return retval;
		}

		/// <summary>
		/// Overlap of two intervals given in either order: the two lengths minus the span they
		/// cover together, clamped at 0. [0, 10] and [14, 6] give 10 + 8 − 14 = 4, while [0, 2] and
		/// [5, 6] give −3, which becomes 0.
		/// </summary>
		public static double GetOverlapLength(double s1, double e1, double s2, double e2)
		{
			double s1Sorted = Math.Min(s1, e1);
			double e1Sorted = Math.Max(s1, e1);
			double s2Sorted = Math.Min(s2, e2);
			double e2Sorted = Math.Max(s2, e2);
			double minS = Math.Min(s1Sorted, s2Sorted);
			double maxE = Math.Max(e1Sorted, e2Sorted);
			double retval = Math.Max((e1Sorted - s1Sorted) + (e2Sorted - s2Sorted) - (maxE - minS), 0);
			return retval;
		}

		/// <summary>
		/// Linear interpolation, which extrapolates outside pos1–pos2. (0, 10, 5, 15) at 4 gives 9,
		/// and equal positions return val1.
		/// </summary>
		public static double InterpolateValue(double pos1, double pos2, double val1, double val2, double pos)
		{
			double retval = val1;
			if (Math.Abs(pos1 - pos2) > 0)
			{
				retval = val1 + (pos - pos1) / (pos2 - pos1) * (val2 - val1);
			}
			return retval;
		}

		/// <summary>
		/// In-place exchange sort, O(n²); each outer pass leaves the smallest (or largest)
		/// remaining value at index i.
		/// </summary>
		public static void DoubleListSort(bool increasing, List<double> ar)
		{
			if (ar == null)
			{
				return;
			}
			for (int i = 0; i < ar.Count - 1; i++)
			{
				for (int j = i + 1; j < ar.Count; j++)
				{
					double v1 = ar[i];
					double v2 = ar[j];
					if ((increasing && v2 < v1) ||
						(!increasing && v1 < v2))
					{
						ar[i] = v2;
						ar[j] = v1;
					}
				}
			}
		}

		/// <summary>
		/// Keeps the first of each group of values closer than tol to a kept value. Comparisons are
		/// made against ar[i], not the previous element, so [0, 1.5, 3] with tol 2 becomes [0, 3].
		/// </summary>
		public static void DoubleListDeleteIdentical(double tol, List<double> ar)
		{
			if (ar == null)
			{
				return;
			}
			for (int i = 0; i < ar.Count - 1; i++)
			{
				for (int j = i + 1; j < ar.Count; j++)
				{
					double val1 = ar[i];
					double val2 = ar[j];
					if (Math.Abs(val1 - val2) < tol)
					{
						ar.RemoveAt(j);
						j--;
					}
				}
			}
		}

		/// <summary>
		/// Lowest start-node z among side and bilge web or stiffener segments whose start
		/// orientation is within 5 degrees of horizontal. The value is the raw node coordinate, and
		/// transverse bulkhead sections return 0.
		/// </summary>
		public static double FindLowestSideStringer(MCrossSection crossSection)
		{
			double retval = 0;
			if (crossSection.IsTransverseBulkhead == false)
			{
				int locPanelCount = crossSection.Panels.GetItemsInContainer();
				MContainerIterator<MPanel> locPIt = crossSection.Panels.InitIterator();
				// The container iterators are advanced by hand with ++ at the end of each body, so
				// the item counts bound the loops.
				for (int i = 1; i <= locPanelCount; i++)
				{
					MPanel carPanel = locPIt.Current();
					MPanelIterator<MSegment> locSIt = carPanel.Segments.InitIterator();
					int carSegmentCount = carPanel.Segments.GetItemsInContainer();
					for (int j = 0; j < carSegmentCount; j++)
					{
						MSegment carSegment = locSIt.Current();
						MEnumLevel1 level1Pos = carSegment.Level1Position;
						MEnumLevel2 level2Pos = carSegment.Level2Position;
						if (level1Pos == MEnumLevel1.SIDES || level1Pos == MEnumLevel1.BILGE)
						{
							if ((level2Pos == MEnumLevel2.WEB) ||
								(level2Pos == MEnumLevel2.STIFFENER))
							{
								double carRad =
									MUtil.uniqueAngle(MEnumAngMode.DEGREES,
										MUtil.rad2deg(carSegment.OrientationAtStart()));
								if (carRad < 5 || Math.Abs(carRad - 180) < 5 || carRad > 355)
								{
									// Values below 1 count as "not yet set", so a candidate whose
									// start z is under 1 is replaced by the next candidate.
									if (retval < 1)
									{
										retval = carSegment.StartNode.Z;
									}
									else
									{
										retval = Math.Min(retval, carSegment.StartNode.Z);
									}
								}
							}
						}
						locSIt++;
					}
					locPIt++;
				}
			}
			return retval;
		}

		/// <summary>
		/// Finds the outermost bottom girders: stiffener segments that Rule32Wrapper.panel_type
		/// classes as 1 and whose start orientation is within 5 degrees of vertical. Starts with
		/// |y| &lt;= 1 are ignored. Results are raw node y, 0 when none is found, and the method
		/// returns false only for transverse bulkheads.
		/// </summary>
		public static bool FindOutmostBottomGirders(MCrossSection crossSection, out double yLeftmostGirder, out double yRightmostGirder)
		{
			yLeftmostGirder = 0;
			yRightmostGirder = 0;

			if (crossSection.IsTransverseBulkhead)
			{
				return false;
			}

			int locPanelCount = crossSection.Panels.GetItemsInContainer();
			MContainerIterator<MPanel> locPIt = crossSection.Panels.InitIterator();
			for (int i = 1; i <= locPanelCount; i++)
			{
				MPanel carPanel = locPIt.Current();
				MPanelIterator<MSegment> locSIt = carPanel.Segments.InitIterator();
				int carSegmentCount = carPanel.Segments.GetItemsInContainer();
				for (int j = 0; j < carSegmentCount; j++)
				{
					MSegment carSegment = locSIt.Current();
					MEnumLevel1 type1 = carSegment.Level1Position;
					MEnumLevel2 type2 = carSegment.Level2Position;
					int type = Rule32Wrapper.panel_type(-101, (int)type1, 0, 0);
					if (type == 1 && type2 == MEnumLevel2.STIFFENER)
					{
						double radAngle = MUtil.uniqueAngle(MEnumAngMode.DEGREES, MUtil.rad2deg(carSegment.OrientationAtStart()));
						if (Math.Abs(radAngle - 90) < 5 || Math.Abs(radAngle - 270) < 5)
						{
							if (carSegment.StartNode.Y < -1)
							{
								yLeftmostGirder = Math.Min(yLeftmostGirder, carSegment.StartNode.Y);
							}
							else if (carSegment.StartNode.Y > 1)
							{
								yRightmostGirder = Math.Max(yRightmostGirder, carSegment.StartNode.Y);
							}
						}
					}
					locSIt++;
				}
				locPIt++;
			}
			return true;
		}

		/// <summary>
		/// For a stiffener on a bottom panel, finds the girder nodes below and above it along the
		/// panel, in node coordinates. Nodes joining three or more segments count as girder
		/// junctions. Returns true only when both were found, possibly by mirroring.
		/// </summary>
		public static bool GetAdjacentBottomGirdersForStiffener(MStiffener stiffener, 
			out double yGirder1, out double zGirder1,
			out double yGirder2, out double zGirder2)
		{
			double locY1 = 0;
			double locZ1 = 0;
			double locY2 = 0;
			double locZ2 = 0;

			// symmetric holds the negation of IsSymmetric, so the centre-line tests written with
			// !symmetric apply to symmetric sections.
			bool symmetric = !stiffener.Panel.CrossSection.IsSymmetric;
			bool downGdrEsted = false;
			bool upGdrEsted = false;

			MPanelIterator<MSegment> it = stiffener.Panel.Segments.InitIterator();
			int segCount = stiffener.Panel.Segments.GetItemsInContainer();
			// The walk follows the panel's segment order and stops as soon as both girders are
			// found; only bottom, keel, sump tank and bilge segments are examined.
			for (int i = 0; i < segCount && (!downGdrEsted || !upGdrEsted); i++)
			{
				MSegment seg = it.Current();
				if (seg.Level1Position == MEnumLevel1.GBOTTOM ||
					seg.Level1Position == MEnumLevel1.KEEL ||
					seg.Level1Position == MEnumLevel1.SUMPTANK ||
					seg.Level1Position == MEnumLevel1.BILGE)
				{
					MNode node1 = seg.StartNode;
					MNode node2 = seg.EndNode;

					double py1 = node1.Y;
					double pz1 = node1.Z;
					double py2 = node2.Y;
					double pz2 = node2.Z;

					// The first segment's start node becomes the lower girder when it is a
					// junction. On a symmetric section it also counts when it lies on the centre
					// line and either carries more than one segment or the segment's other end is
					// within 0.1 of the centre line.
					if (i == 0)
					{
						if (Math.Abs(py1) < 0.01 && !symmetric) 
						{
							if (node1.Segments.GetItemsInContainer() == 1)
							{
								if (Math.Abs(py2) < 0.1)
								{
									locY1 = py1;
									locZ1 = pz1;
									downGdrEsted = true;
								}
							}
							else
							{
								locY1 = py1;
								locZ1 = pz1;
								downGdrEsted = true;
							}
						}
						else
						{
							if (node1.Segments.GetItemsInContainer() >= 3)
							{
								locY1 = py1;
								locZ1 = pz1;
								downGdrEsted = true;
							}
						}
					}

					// The last segment's end node is tested the same way for the upper girder.
					if (i == segCount - 1)
					{
						if (!upGdrEsted)
						{
							if (Math.Abs(py2) < 0.01 && !symmetric)
							{
								if (node2.Segments.GetItemsInContainer() == 1)
								{
									if (Math.Abs(py1) < 0.1)
									{
										locY2 = py2;
										locZ2 = pz2;
										upGdrEsted = true;
									}
								}
								else
								{
									locY2 = py2;
									locZ2 = pz2;
									upGdrEsted = true;
								}
							}
							else 
							{
								if (node2.Segments.GetItemsInContainer() >= 3)
								{
									locY2 = py2;
									locZ2 = pz2;
									upGdrEsted = true;
								}
							}
						}
					}
					else
					{
						// For every segment but the last, a junction at the end node before the
						// stiffener's curve distance updates the lower girder, so the last such
						// junction wins. The first junction beyond the stiffener becomes the upper
						// girder.
						if (seg.getEndCurveDistance() < stiffener.CurveDistance)
						{
							if (node2.Segments.GetItemsInContainer() >= 3)
							{
								locY1 = py2;
								locZ1 = pz2;
								downGdrEsted = true;
							}
						}

						if (seg.getEndCurveDistance() > stiffener.CurveDistance)
						{
							if (node2.Segments.GetItemsInContainer() >= 3)
							{
								if (!upGdrEsted)
								{
									locY2 = py2;
									locZ2 = pz2;
									upGdrEsted = true;
								}
							}
						}
					}
				}
				it++;
			}

			// A missing lower girder mirrors the upper one when the panel starts on the centre
			// line. Otherwise, a missing upper girder mirrors the lower one when the panel ends on
			// the centre line. At most one of the two is applied.
			if (!downGdrEsted)
			{
				if (Math.Abs(stiffener.Panel.StartNode.Y) < 0.1)
				{
					locY1 = -locY2;
					locZ1 = locZ2;
					downGdrEsted = true;
				}
			}
			else if (!upGdrEsted)
			{
				if (Math.Abs(stiffener.Panel.EndNode.Y) < 0.1)
				{
					locY2 = -locY1;
					locZ2 = locZ1;
					upGdrEsted = true;
				}
			}

			yGirder1 = locY1;
			zGirder1 = locZ1;
			yGirder2 = locY2;
			zGirder2 = locZ2;

			// Non-short-circuit & gives the same result as && for two bools.
			return (downGdrEsted&upGdrEsted);
		}


		/// <summary>
		/// Checks XPosition against the extent that owns the section; the cast requires
		/// crossSection.Parent to be an MCrossSectionExtent.
		/// </summary>
		public static bool IsPosInsideThisExtent(double XPosition, MCrossSection crossSection,
			CsisFrameTable frameTable)
		{
			MCrossSectionExtent extent = (MCrossSectionExtent) crossSection.Parent;

			return MCrossSectionExtent.IsPosInsideExtent(new double[] {XPosition}, frameTable, extent.Extent);
		}
    }
}
