using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.ShipRules.Common;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GALDALOR.Nauticus.Hull.CrossSection
{


	///  <remarks>
	///  A Cell represents an interior portion of the Cross Section that is bounded by a number of Segments. Any calculations with
	///  respect to properties such as its surface area are expressed (and retrieved) on the Cell-level. 
	///  </remarks>
	[Guid("A3CE3545-33C9-493e-8CD0-D45C594EB33C")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[RuleInterfaceVisible("Cell", "object", false, "The Cell object type")]
	public class MCell : MPilotObject
	{
		public MCell() : base() { }

		/// <summary>
		/// Setting the face also walks the boundary loop and stamps it on each segment's left or
		/// right side.
		/// </summary>
		public MFace Face { get { return this._face; } set { this._face = value; this.UpdateSegmentLeftRightFace(this._face); } }

		private string _cellPlane = "X";

		private double _area;
		private bool _isSymmetric;
		private int _dCellNumber;

		private double _yCg;
		private double _zCg;

		private bool _openAtCL;

		private MCompartment _compartment;
		private MFace _face;

		public MCompartment Compartment { get { return _compartment; } set { _compartment = value; } }

		private MList<MSegment> _segments = new MList<MSegment>();
		public MList<MSegment> Segments { get { return _segments; } }

		private MList<MPanelReference> _panelReferences = new MList<MPanelReference>();
		public MList<MPanelReference> PanelReferences { get { return _panelReferences; } set { _panelReferences = value; } }

		private MList<MPanelReference> _transBulkheadPositions = new MList<MPanelReference>();
		public MList<MPanelReference> TransBulkheadPositions { get { return this._transBulkheadPositions; } }

		private MList<MCell3D> _cells3D = new MList<MCell3D>();
		public MList<MCell3D> Cells3D { get { return _cells3D; } }

		/// <summary>
		/// Recalculates when no positive area is stored yet; a positive stored area is
		/// returned as is without recalculation.
		/// </summary>
		public double Area { get { if (this._area < MConst.TOLERANCE) this.CalcArea(); return this._area; } set { this._area = value; } }

		public bool IsSymmetric { get { return this._isSymmetric; } set { this._isSymmetric = value; } }

		public bool OpenAtCL { get { return this._openAtCL; } set { this._openAtCL = value; } }

		public int dCellNumber { get { return this._dCellNumber; } set { this._dCellNumber = value; } }

		public double yCg { get { return this._yCg; } set { this._yCg = value; } }

		public double zCg { get { return this._zCg; } set { this._zCg = value; } }

		private string _scriptIdMirror = "Undefined";
		public string ScriptIdMirror { get { return this._scriptIdMirror; } set { this._scriptIdMirror = value; } }
		public string CellPlane { get { return this._cellPlane; } set { this._cellPlane = value; } }

		public MCell3D Get3DCellFromTankPlanCell(MCell tankplanCell, bool bMirror)
		{
			foreach (MCell3D cell3D in this._cells3D)
			{
				if (cell3D.PanelReferences.Count == 2 && bMirror == cell3D.IsMirrorObject)
				{
					MPanelReference panelRef = cell3D.PanelReferences[0];
					MPanelReference panelRef2 = cell3D.PanelReferences[1];
					bool bFound1 = false;
					bool bFound2 = false;
					//for this found check, we will ignore panel side, hopefully ok if we keep this check simple..
					string[] scriptIds = panelRef.ScriptId.Split(new[] { '¤' }, StringSplitOptions.None);
					string[] scriptIds2 = panelRef2.ScriptId.Split(new[] { '¤' }, StringSplitOptions.None);
					foreach (MSegment seg in tankplanCell.Segments)
					{
						string[] scriptIds3 = seg.Panel.ScriptId.Split(new[] { '¤' }, StringSplitOptions.None);
						// Empty leading ids are skipped so blank script ids never count as a
						// match.
						if (scriptIds3[0].Length > 0)
						{
							if (scriptIds3[0] == scriptIds[0])
								bFound1 = true;
							if (scriptIds3[0] == scriptIds2[0])
								bFound2 = true;
						}
					}
					if (bFound1 & bFound2)
						return cell3D; //YES! we found a match...
				}
			}
			return null;
		}

		//use to determine if we should calc corrugations and stools for this cell:
		public bool AllowStoolsAndCorrugations()
		{
			bool hasDblBottom = false;
			bool hasDblBottomAtCL = false;
			bool hasInnerSide = false;
			bool hasDblSide = false;
			bool geomTop = false;
			bool geomSide = false;
			bool geomBilgeHopper = false;
			bool hasBottomForeAft = false;
			double maxDblBottomY = 0;
			double maxDblBottomYForeAft = 0;
			double minDblBottomYForeAft = 0;

			MSegment seg;
			foreach (MSegment thisSeg in Segments)
			{
				seg = thisSeg;
				if (seg.Level1Position == MEnumLevel1.GBOTTOM)
					hasDblBottom = true;
				else if (seg.Level1Position == MEnumLevel1.eBottomForeAftDblAtCL)
				{
					hasDblBottomAtCL = true;
					if (seg.StartNode.Y > maxDblBottomY) maxDblBottomY = seg.StartNode.Y;
					if (seg.EndNode.Y > maxDblBottomY) maxDblBottomY = seg.EndNode.Y;
				}
				else if (seg.Level1Position == MEnumLevel1.eBottomForeAft)
					geomBilgeHopper = true;
				else if (seg.Level1Position == MEnumLevel1.INNERBOTT)
					geomTop = true;
				else if (seg.Level1Position == MEnumLevel1.INNERSIDE || seg.Level1Position == MEnumLevel1.SIDE)
					geomSide = true;
				else if (seg.Level1Position == MEnumLevel1.eCentreLine)
					hasDblSide = true;
				else if (seg.Level1Position == MEnumLevel1.eInnerSideAtDblSide)
					hasInnerSide = true;
				else if (seg.Level1Position == MEnumLevel1.eSideAftBilge)
				{
					hasBottomForeAft = true;
					if (seg.StartNode.Y > maxDblBottomYForeAft) maxDblBottomYForeAft = seg.StartNode.Y;
					if (seg.EndNode.Y > maxDblBottomYForeAft) maxDblBottomYForeAft = seg.EndNode.Y;
					if (seg.StartNode.Y < minDblBottomYForeAft) minDblBottomYForeAft = seg.StartNode.Y;
					if (seg.EndNode.Y < minDblBottomYForeAft) minDblBottomYForeAft = seg.EndNode.Y;
				}
			}

			// Precedence: `a && b | c` is `a && (b | c)`, since | binds tighter than &&.
			if (hasDblBottom & hasDblBottomAtCL)
				return false;
			// True when a bilge-hopper segment exists together with a side or top segment.
			if (geomBilgeHopper && geomSide | geomTop) //not for bilge hopper tanks
				return false;
			if ((hasInnerSide && !hasBottomForeAft) & hasDblSide) //Not for cells lying at inner side only...
				return false;
			if (hasBottomForeAft & hasDblBottomAtCL && geomSide | geomTop)
			{
				if (!geomSide) //as long as it is not Side cell, can have with Side 
					return false;
				//However some modules has some fairly "odd" corners were side intersect they dbl bottom at CL
				//CL bhd lying out side dbl bottom for true/hollow shapes but "inside" for "parallell" body decks
				//but its really not corrugated...
				if (maxDblBottomY > 0) //starboard
				{
					if (maxDblBottomYForeAft > maxDblBottomY)
						return false;
				}
				else if (maxDblBottomY < 0) //portside only...
				{
					if (minDblBottomYForeAft < maxDblBottomY)
						return false;
				}
			}

			return true;
		}

		//!!!!! Use only for geometry cells. For calculation cells, we have specific names in model...
		public string CreateCellNameFromPanelRefs()
		{
			bool hasDblBottom = false;
			bool hasDblBottomAtCL = false;
			bool hasInnerSide = false;
			bool hasDblSide = false;
			bool geomTop = false;
			bool geomSide = false;
			bool geomBilgeSide = false;
			bool geomBilgeHopper = false;

			foreach (MSegment seg in Segments)
			{
				if (seg.Level1Position == MEnumLevel1.GBOTTOM)
					hasDblBottom = true;
				else if (seg.Level1Position == MEnumLevel1.eBottomForeAftDblAtCL)
					hasDblBottomAtCL = true;
				else if (seg.Level1Position == MEnumLevel1.eBottomForeAft)
					geomBilgeHopper = true;
				else if (seg.Level1Position == MEnumLevel1.INNERBOTT)
					geomTop = true;
				else if (seg.Level1Position == MEnumLevel1.SIDE)
					geomSide = true;
				else if (seg.Level1Position == MEnumLevel1.eCentreLine)
					hasDblSide = true;
				else if (seg.Level1Position == MEnumLevel1.eInnerSideAtDblSide)
					hasInnerSide = true;
				else if (seg.Level1Position == MEnumLevel1.eSideAftBilge)
					geomBilgeSide = true;
			}

			//Simple Tank:
			bool bDblTank = false;
			// Same classification as AllowStoolsAndCorrugations, plus bilge-side with side; any
			// double-hull pattern gives "WB", otherwise "Cargo".
			if (hasDblBottom & hasDblBottomAtCL)
				bDblTank = true;
			else if (geomBilgeHopper && geomSide | geomTop)
				bDblTank = true;
			else if (hasInnerSide & hasDblBottom & hasDblSide)
				bDblTank = true;
			else if (geomBilgeSide & geomSide)
				bDblTank = true;

			if (bDblTank)
				return "WB";
			return "Cargo";
		}

		public void CalcArea()
		{
			double delArea;
			double parentX = 0.0, parentY = 0.0;

			MSegment currSegm = GetFirstSegment();

			// Get the lower left most node / segment
			MNode lowerLeftNode = GetLowerLeftNode();

			MNode parentNode = lowerLeftNode;
			MNode endNodeA;

			double parentNodeY = parentNode.Y;
			double parentNodeZ = parentNode.Z;
			double currSegmStartY = currSegm.StartNode.Y;
			double currSegmStartZ = currSegm.StartNode.Z;
			double currSegmEndY = currSegm.EndNode.Y;
			double currSegmEndZ = currSegm.EndNode.Z;
			if (Math.Abs(currSegmStartY - parentNodeY) < 0.001 && Math.Abs(currSegmStartZ - parentNodeZ) < 0.001)
			{
				parentNode = currSegm.EndNode;
				endNodeA = currSegm.StartNode;
			}
			else
			{
				parentNode = currSegm.StartNode;
				endNodeA = currSegm.EndNode;
			}

			parentNodeY = parentNode.Y;
			parentNodeZ = parentNode.Z;
			double endNodeAY = endNodeA.Y;
			double endNodeAZ = endNodeA.Z;

			//Reset openAtCL, and set it to true if we have panel with a CutOut at CL
			_openAtCL = false;
			yCg = 0.0;
			zCg = 0.0;
			// The first call seeds area and moments; the loop adds one triangle per remaining
			// segment, all fanned from the same lower-left node.
			_area = getDelAreaCG(lowerLeftNode, endNodeA, parentNode, currSegm, ref parentX, ref parentY);
			// parentX/parentY come back as the y and z centroid of the delta area, so these
			// accumulate first moments about z and y.
			double areacg_z = _area * parentY;
			double areacg_y = _area * parentX;
			//Surface area calculation
			for (int i = 1; i < Segments.GetItemsInContainer(); i++)
			{
				// Find the next segment on the appropriate cell side
				currSegm = getNextSegment(currSegm);
				if (currSegm == null)
					break;

				currSegmStartY = currSegm.StartNode.Y;
				currSegmStartZ = currSegm.StartNode.Z;
				currSegmEndY = currSegm.EndNode.Y;
				currSegmEndZ = currSegm.EndNode.Z;
				// Nodes are matched by coordinates within 0.001 rather than identity, so whichever
				// end coincides with the previous far node becomes the new near end.
				if (Math.Abs(currSegmStartY - parentNodeY) < 0.001 && Math.Abs(currSegmStartZ - parentNodeZ) < 0.001)
				{
					parentNode = currSegm.EndNode;
					endNodeA = currSegm.StartNode;
				}
				else
				{
					parentNode = currSegm.StartNode;
					endNodeA = currSegm.EndNode;
				}

				parentNodeY = parentNode.Y;
				parentNodeZ = parentNode.Z;
				endNodeAY = endNodeA.Y;
				endNodeAZ = endNodeA.Z;

				delArea = getDelAreaCG(lowerLeftNode, endNodeA, parentNode, currSegm, ref parentX, ref parentY);

				//Adds or subtracts the contribution from the delta area. The delta area has different signs
				//so counter clockwise traverse will give positive total area
				_area += delArea;
				areacg_z += delArea * parentY;
				areacg_y += delArea * parentX;

				endNodeA = parentNode;

				double startY = currSegm.StartNode.Y;
				double endY = currSegm.EndNode.Y;

				// Any segment lying on the centre line (both ends at y≈0) whose panel has a
				// cut-out there marks the cell open at CL.
				if (currSegm.Panel.CutOutOnSegment(currSegm) && Math.Abs(startY) < MConst.TOLERANCE && Math.Abs(endY) < MConst.TOLERANCE)
					_openAtCL = true;
			}

			// A zero or negative total area leaves yCg and zCg at zero instead of dividing by it.
			if (_area > MConst.TOLERANCE)
			{
				yCg = areacg_y / _area;
				zCg = areacg_z / _area;
			}
		}

		//-------------------------------------------------------------------
		// CalcArea calls this method with the nodes halfway along a segm
		// and the segment.
		// This method works out the delta area for the polygon.
		//-------------------------------------------------------------------
		public double GetDelArea(MNode startNodeA, MNode parentNode, MNode endNodeA, MSegment currSegm)
		{
			double delArea = 0.0;

			double yO = startNodeA.Y;
			double zO = startNodeA.Z;
			double yA = parentNode.Y;
			double zA = parentNode.Z;
			double yB = endNodeA.Y;
			double zB = endNodeA.Z;

			// Same signed triangle area as in getDelAreaCG, but without a centroid.
			delArea = 0.5 * ((yA - yO) * (zB - zA) - (zA - zO) * (yB - yA));

			// Add delarea for any curved segments
			if (currSegm.RotationDirection != MEnumRotationDirection.NoRotation)
			{
				// Flag 1/-1 needed to determine sign of the area addition from arc
				int curvedFlag = 0;
				// Arc sign depends on which end of the segment the parent node is; a parent
				// matching neither end adds nothing.
				if (currSegm.StartNode == parentNode) curvedFlag = 1;
				else if (currSegm.EndNode == parentNode) curvedFlag = -1;


				// Radius and angle determines contribution from arc.
				double linkRadius = currSegm.Radius;
				double sectAngle = currSegm.SectorAngle;

				// For clockWise traversering the arc AND the first link --> Clockwise traversering
				if (currSegm.RotationDirection == MEnumRotationDirection.Clockwise)
					delArea += -curvedFlag * 0.5 * linkRadius * linkRadius * (sectAngle - Math.Sin(sectAngle));
				// For CCW traversering the arc AND the last link --> CCW traversering
				else
					delArea += curvedFlag * 0.5 * linkRadius * linkRadius * (sectAngle - Math.Sin(sectAngle));
			}
			return delArea;
		}

		//-------------------------------------------------------------------
		//loop CellSegments and return the segment touching the lower left node
		//-------------------------------------------------------------------
		public MSegment GetFirstSegment()
		{
			if (_segments.IsEmpty()) return null;

			MSegment firstSegment = null;
			MSegment segm1 = null;
			MSegment segm2 = null;
			MSegment parentNode;

			MNode lowerLeftNode = GetLowerLeftNode();

			// The following code finds out which segments touch the lower left most node
			// If there is only one segment we return that
			// If there are two we have to consider this [possiblity: a cell existing inside another cell]
			MContainerIterator<MSegment> iter = _segments.InitIterator();
			int nrSegments = _segments.GetItemsInContainer();
			short nrSegmentsFound = 0;
			for (int i = 0; i < nrSegments; i++)
			{
				parentNode = iter.Current();
				if (parentNode.StartNode == lowerLeftNode || parentNode.EndNode == lowerLeftNode)
				{
					if (nrSegmentsFound == 0)
						segm1 = parentNode;
					else segm2 = parentNode;
					nrSegmentsFound++;
				}
				++iter;
			}
			// One touching segment is taken directly; with two, the one whose direction away from
			// the node has the larger cosine, i.e. leaves most towards +y, is chosen.
			if (nrSegmentsFound == 1)
			{
				firstSegment = segm1;
			}
			else
			{
				double segmXVal = -1.0, newXVal = -1.0;
				parentNode = segm1;
				for (int i = 0; i < 2; i++)
				{
					if (parentNode.StartNode == lowerLeftNode)
						segmXVal = Math.Cos(parentNode.OrientationAtStart());
					else if (parentNode.EndNode == lowerLeftNode)
						segmXVal = Math.Cos(parentNode.OrientationAtEnd() + MConst.PI);

					if (segmXVal > newXVal)
					{
						firstSegment = parentNode;
						newXVal = segmXVal;
					}
					parentNode = segm2;
				}
			}

			return firstSegment;
		}

		public void GetBoundingBox(ref BoundingBox bounding)
		{


			float yMin, zMin, yMax, zMax;
			foreach (MSegment Seg in Segments)
			{
				yMin = (float)Math.Min(Seg.StartNode.Y, Seg.EndNode.Y);
				zMin = (float)Math.Min(Seg.StartNode.Z, Seg.EndNode.Z);

				yMax = (float)Math.Max(Seg.StartNode.Y, Seg.EndNode.Y);
				zMax = (float)Math.Max(Seg.StartNode.Z, Seg.EndNode.Z);

				// update the bounding box
				if (yMin < bounding.MinU)
					bounding.MinU = yMin;
				if (zMin < bounding.MinV)
					bounding.MinV = zMin;
				if (yMax > bounding.MaxU)
					bounding.MaxU = yMax;
				if (zMax > bounding.MaxV)
					bounding.MaxV = zMax;
			} // end foreach segment
		}

		//-------------------------------------------------------------------
		// Find the next segment to be used in the area calculation
		// used by CalcArea
		//-------------------------------------------------------------------
		public MSegment getNextSegment(MSegment currSeg)
		{
			if (currSeg == null)
				return GetFirstSegment();
			MNode parentNode = null;

			// Direction of travel follows the cell side: as left cell move to the end node, as
			// right cell to the start node.
			if (currSeg.LeftCell == this)
				parentNode = currSeg.EndNode;
			else if (currSeg.RightCell == this)
				parentNode = currSeg.StartNode;

			if (parentNode == null)
				return null;
			return getOtherSegment(currSeg, parentNode);
		}

		//-------------------------------------------------------------------
		//! CalcArea calls this method with the nodes halfway along a segm
		//! and the segment.
		//! This method works out the delta area for the polygon.
		//-------------------------------------------------------------------
		public double getDelAreaCG(MNode startNodeA, MNode parentNode, MNode endNodeA,
				MSegment currSegm, ref double yc, ref double zc)
		{
			double delArea = 0.0;

			//!! Declarations for CG
			double yCgCurved, zCgCurved;
			double nodeA2helpY, nodeA2helpZ, distToNodeA2, cosDirA2;
			double sinDirA2, x_dist_cg, triangelArea, arcArea;
			double currCenterY, currCenterZ;

			//!! End of declarations CG

			// Declarations for area
			double yO = startNodeA.Y;
			double zO = startNodeA.Z;
			double yA = parentNode.Y;
			double zA = parentNode.Z;
			double yB = endNodeA.Y;
			double zB = endNodeA.Z;

			// Twice the signed area of triangle O-A-B: positive when O, A, B turn
			// counter-clockwise, so summing over a closed loop gives the polygon area with sign
			// set by traversal direction.
			delArea = 0.5 * ((yA - yO) * (zB - zA) - (zA - zO) * (yB - yA));

			triangelArea = delArea;

			// Triangle centroid is the mean of its three corners; for a straight segment this is
			// the whole contribution to the area moment.
			double yC = (yO + yA + yB) / 3.0;
			double zC = (zO + zA + zB) / 3.0;
			yc = yC;
			zc = zC;

			//CG must be changed for curved segments
			if (currSegm.RotationDirection != MEnumRotationDirection.NoRotation)
			{
				// Flag 1/-1 needed to determine sign of the area addition from arc
				int curvedFlag = 0;

				//If either node A or B lies at CL the segment keeps its rotation direction
				//depending on the initial node, so the sign check must take node A and B into account too
				if (parentNode == endNodeA)
				{
					//For this case the parent is equal to node B, and we must consider that node A
					//may be lying at center line... i.e. both ways... and the segment itselev is not necessarly
					//oriented around node B
					if (currSegm.StartNode == startNodeA)
					{
						//This means that node A is start node, and as parent must be node B it must be end node too
						if (currSegm.EndNode == parentNode)
							curvedFlag = 1;
						else if (currSegm.StartNode == parentNode)
							curvedFlag = -1;
					}
					else
					{
						//This means that node A not is start node, and as parent must be node B 
						//parent node must be either start node or we have ended at the wrong segment
						if (currSegm.StartNode == parentNode)
							curvedFlag = 1;
						else if (currSegm.EndNode == parentNode)
							curvedFlag = -1;
					}
				}
				else
				{
					//For this case the parent is equal to node A, and we must consider that node B
					//may be lying at center line... i.e. both ways... and the segment itselev is not necessarly
					//oriented around node A
					//This means that node B not is start node, and as parent must be node A 
					//parent node must be either start node or we have ended at the wrong segment
					if (currSegm.StartNode == parentNode)
						curvedFlag = 1;
					else if (currSegm.EndNode == parentNode)
						curvedFlag = -1;
				}

				// Radius and angle determines contribution from arc.
				double LinkRadius = currSegm.Radius;
				double SectAngle = currSegm.SectorAngle;

				// The CG of an arc is along the line from curve center to the any of the nodes
				// The distance from the curve center to the CG is given as x_dist_cg
				double centerY = currSegm.Centre.Y;
				double centerZ = currSegm.Centre.Z;

				// The circular segment area R²/2·(θ − sin θ) takes the sign of the triangle, so
				// arc and triangle add consistently whichever way the loop runs; a near-zero
				// triangle leaves it positive.
				if (Math.Abs(triangelArea) > MConst.TOLERANCE)
					arcArea = 0.5 * LinkRadius * LinkRadius * (SectAngle - Math.Sin(SectAngle))
							* Math.Sign(triangelArea);
				else
					arcArea = 0.5 * LinkRadius * LinkRadius * (SectAngle - Math.Sin(SectAngle));


				// For Clockwise traversering
				if (currSegm.RotationDirection == MEnumRotationDirection.Clockwise)
					delArea += -curvedFlag * arcArea;
				// For CCW traversering the arc AND the last link
				else if (currSegm.RotationDirection == MEnumRotationDirection.CounterClockwise)
					delArea += curvedFlag * arcArea;

				currCenterY = centerY; //does not affect/change the yc and zc...
				currCenterZ = centerZ;
				nodeA2helpY = (yA + yB) / 2 - currCenterY;	// Spans from curve center to middle of last link.
				nodeA2helpZ = (zA + zB) / 2 - currCenterZ;

				distToNodeA2 = Math.Sqrt(Math.Pow((yA + yB) / 2 - currCenterY, 2.0) +
						Math.Pow((zA + zB) / 2 - currCenterZ, 2.0));

				if (distToNodeA2 > MConst.TOLERANCE)
				{
					cosDirA2 = nodeA2helpY / distToNodeA2;
					sinDirA2 = nodeA2helpZ / distToNodeA2;
				}
				else
				{
					cosDirA2 = 0.0;
					sinDirA2 = 0.0;
				}

				// Two intermediate centroid distances from the arc centre are built here and
				// combined into x_dist_cg below.
				yCgCurved = (2.0 / 3.0) * LinkRadius * Math.Cos(SectAngle / 2.0);

				if (Math.Abs(SectAngle) > MConst.TOLERANCE)
					zCgCurved = (4.0 / 3.0) * LinkRadius * Math.Sin(SectAngle / 2.0) / SectAngle;
				else
					zCgCurved = 0.0;

				//!! Guard against segments where the sector angle and its sine coincide
				if (Math.Abs(SectAngle - Math.Sin(SectAngle)) > 0.00000001)
					x_dist_cg = zCgCurved + Math.Sin(SectAngle) * (zCgCurved - yCgCurved)
							/ (SectAngle - Math.Sin(SectAngle));
				else
					x_dist_cg = 0.0;

				// The arc centroid lies on the line from the curve centre towards the chord
				// midpoint, at distance x_dist_cg along that unit direction.
				yCgCurved = currCenterY + x_dist_cg * cosDirA2;
				zCgCurved = currCenterZ + x_dist_cg * sinDirA2;

				// This is the CG by component of the arc and the triangle contribution
				if (Math.Abs(arcArea + triangelArea) > MConst.TOLERANCE)
				{
					yc = (arcArea * yCgCurved + triangelArea * yC) / (arcArea + triangelArea);
					zc = (arcArea * zCgCurved + triangelArea * zC) / (arcArea + triangelArea);
				}

			} // End if curved

			return delArea;
		}

		//-------------------------------------------------------------------
		// getDirection calls this method to get the segment connected to the
		// given node. Needed to test whether there are no doubled nodes as
		// well as calculating a cells area.
		//-------------------------------------------------------------------
		public MSegment getOtherSegment(MSegment currSeg, MNode connNode)
		{
			MSegment retSegm = null;
			MSegment parentNode = null;

			MContainerIterator<MSegment> iter = _segments.InitIterator();
			int nrSegments = _segments.GetItemsInContainer();
			for (int i = 0; i < nrSegments; i++)
			{
				parentNode = iter.Current();
				// Returns the first other segment sharing the node; with more than two segments at
				// a node, list order decides.
				if (parentNode != currSeg)
				{
					if (parentNode.StartNode == connNode || parentNode.EndNode == connNode)
					{
						retSegm = parentNode;
						break;
					}
				}
				++iter;
			}

			return retSegm;
		}

		//-------------------------------------------------------------------
		//! Return node with lowest Z and Y value
		//-------------------------------------------------------------------
		private MNode GetLowerLeftNode()
		{
			if (_segments.IsEmpty())
				return null;

			// Sentinels of 1e9 assume coordinates far below that size; an empty search returns
			// null.
			double yVal = 1e9;
			double zVal = 1e9;

			MNode retNode = null;

			MContainerIterator<MSegment> iter = _segments.InitIterator();

			int nrSegments = _segments.GetItemsInContainer();

			// Symmetric cells take only nodes on the centre line whose segment leaves it, choosing
			// the lowest z among them.
			if (IsSymmetric)
			{
				for (int i = 0; i < nrSegments; i++)
				{
					MSegment s = iter.Current();
					if (s != null)
					{
						double startY = s.StartNode.Y;
						double startZ = s.StartNode.Z;
						double endY = s.EndNode.Y;
						double endZ = s.EndNode.Z;

						//On center line
						if (MUtil.compare(startY, "=", 0) && MUtil.compare(endY, "!=", 0))
						{
							if (MUtil.compare(startZ, "<", zVal))
							{
								zVal = startZ;
								retNode = s.StartNode;
							}
						}
						else if (MUtil.compare(endY, "=", 0) && MUtil.compare(startY, "!=", 0))
							if (MUtil.compare(endZ, "<", zVal))
							{
								zVal = endZ;
								retNode = s.EndNode;
							}
					}
					++iter;
				}
				return retNode;
			}

			// This part is just a more complicated way of comparison which essentially does this:
			// if zVal == startNodeZ choose that node with a smaller y-value, otherwise 
			// just choose the node with a smaller z-value 
			iter.Restart();
			for (int i = 0; i < nrSegments; i++)
			{
				MSegment s = iter.Current();
				if (s != null)
				{
					double startY = s.StartNode.Y;
					double startZ = s.StartNode.Z;
					double endY = s.EndNode.Y;
					double endZ = s.EndNode.Z;

					// Strictly lower z wins; within tolerance of equal z, the smaller y wins.
					if (startZ < zVal - MConst.TOLERANCE || (MUtil.compare(startZ, "==", zVal) && MUtil.compare(startY, "<", yVal)))
					{
						yVal = startY;
						zVal = startZ;
						retNode = s.StartNode;
					}
					if (endZ < zVal - MConst.TOLERANCE || (MUtil.compare(endZ, "==", zVal) && MUtil.compare(endY, "<", yVal)))
					{
						yVal = endY;
						zVal = endZ;
						retNode = s.EndNode;
					}
				}
				++iter;
			}
			return retNode;
		}

		public bool PointInside(MPoint aPoint)
		{
			int error = 0;
			MNode parentNode = null;
			MNode node2Theparent = null;
			MSegment currSegm = null;		// Needed to traverse cell in correct direction

			double nodeDir, circleArea;

			circleArea = 0.0;

			// Traverse segments ccw from lower left to check insideness
			for (int i = 0, nrLinks = _segments.GetItemsInContainer(); i < nrLinks; i++)
			{ // Link counter
			  // find next tank segment, ignore links already handled
				currSegm = getNextSegment(currSegm);

				if (currSegm.LeftCell == this)
				{
					parentNode = currSegm.StartNode;
					node2Theparent = currSegm.EndNode;
				}
				else if (currSegm.RightCell == this)
				{
					parentNode = currSegm.EndNode;
					node2Theparent = currSegm.StartNode;
				}

				// Remember : currSegm must be sorted in clockwise order along the links
				if (parentNode == null)
				{
					error = 1;
					break;
				}

				if (node2Theparent == null)
				{
					error = 1;
					break;
				}

				nodeDir = aPoint.VectorAng(parentNode, node2Theparent);

				// Angles above π are turned negative so each step is a signed sweep in (−π, π].
				if (nodeDir > (Math.PI + MConst.TOLERANCE))
					nodeDir = -(2.0 * Math.PI - nodeDir);

				circleArea += nodeDir;

			} // end ... ith link
			// A symmetric cell is open at the centre line, so the closing step from the last node
			// back to the lower-left node is added here.
			if (IsSymmetric && error == 0)
			{
				MNode startNodeA = GetLowerLeftNode();
				nodeDir = aPoint.VectorAng(node2Theparent, startNodeA);
				if (nodeDir > (Math.PI + MConst.TOLERANCE))
					nodeDir = -(2.0 * Math.PI - nodeDir);
				circleArea = circleArea + nodeDir;
			}

			circleArea = Math.Abs(circleArea);

			// A winding sum of ±2π means the point is inside; near zero means outside.
			if (MUtil.compare(circleArea, "==", 2.0 * Math.PI))
				return true; // Point is inside
			else return false; // Point is outside
		}

		public bool UpdateSegmentLeftRightFace(MFace pTransPanel)
		{
			MSegment currSeg = GetFirstSegment();
			MNode currNode = GetLowerLeftNode();
			MSegment startSeg = currSeg;
			MNode startNode = currNode;
			do
			{
				if (currNode == currSeg.StartNode)
				{
					currSeg.LeftFace = pTransPanel;
					currNode = currSeg.EndNode;
				}
				else
				{
					currSeg.RightFace = pTransPanel;
					currNode = currSeg.StartNode;
				}
				currSeg = getOtherSegment(currSeg, currNode);
			} while (currSeg != null && currSeg != startSeg);

			return true;
		}

		//! IMPORTANT!!ONLY to be used to make sure _panelRefs correspond to _segments
		//! Use to verify (call 'MatchPanelReferences' after you call this one)
		public void UpdatePanelReferencesFromSegments()
		{
			PanelReferences.Clear();
			MSegment seg;
			MSegment startSeg = GetFirstSegment();
			seg = startSeg;
			if (seg == null)
				return;
			do
			{
				MPanelReference panelRef = new MPanelReference();
				panelRef.Panel = seg.Panel;
				if (seg.LeftCell == this)
					panelRef.Side = MEnumSegmentSide.MLeft;
				else
					panelRef.Side = MEnumSegmentSide.MRight;

				PanelReferences.Add(panelRef);

				seg = getNextSegment(seg);
			} while (seg != startSeg);
		}

		//! IMPORTANT!!ONLY to be used between '< snip >' comments, to check _panelRefs vs ExtBhd-list
		public bool MatchPanelReferences(MList<MPanelReference> panels)
		{


			// Fewer than two entries, or differing counts, can never match.
			if (panels.Count < 2 || Segments.Count < 2)
				return false;
			if (panels.Count != Segments.Count)
				return false;

			//Make sure PanelReference container are up to date:
			//! IMPORTANT!!ONLY to be used to make sure _panelRefs correspond to _segments
			UpdatePanelReferencesFromSegments();

			MList<MPanelReference> ourPanels = PanelReferences;

			// Order and side must match exactly; the same panels in a different order do not
			// match.
			for (int i = 0; i < panels.Count; i++)
			{
				MPanelReference a = panels[i];
				MPanelReference b = ourPanels[i];
				if (a.ScriptId != b.ScriptId || a.Side != b.Side)
				{
					return false;
				}
			}

			return true;
		}
		//! Method to find segments as intersected with line 
		public void Intersection(double fPosition, MEnumLineDirection Direction, ref System.Collections.Generic.List<MSegment> IntersectionExtents)
		{

		}


	}
}
