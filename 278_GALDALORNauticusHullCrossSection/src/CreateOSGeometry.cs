/*
 * Builds the outer shell of the current cross section as one or more "Outer Shell" panels. Execute
 * calls CreateOuterShell at X_Pos. If a hull geometry exists for the vessel, it slices that
 * geometry at the position and turns each wide enough section polyline into a chain of straight
 * segments. Otherwise it finds the ship-data cross-section row whose script id matches the current
 * cross-section extent, and draws a parametric section from main breadth and depth, bilge and deck
 * corner radii, camber and a centreline hatch box. Failures are appended to _errorMsg; the ones
 * raised as MelvenixException end up in CsComponent.Errors through Execute.
 */
using System;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
namespace GALDALOR.Nauticus.Hull.CrossSection;

public class CreateOSGeometry : GeometryBase
{
	/// <summary>
	/// Only Journalize reads this value, casting it to MCrossSection; a null or differently typed
	/// object makes that method throw inside its empty catch, so no journal line is written.
	/// </summary>
	private object? _csobj;
	private string? _frameStart;
	private string? _frameEnd;
	public object? Csobj
	{
		get	{ return _csobj; }
		set	{ _csobj = value; }
	}
	public string? FrameStart
	{
		get { return _frameStart; }
		set { _frameStart = value; }
	}
	public string? FrameEnd
	{
		get { return _frameEnd; }
		set { _frameEnd = value; }
	}

	/// <summary>
	/// Must be public for serialization
	/// </summary>
	public CreateOSGeometry ()
	{
	}


	#region GeometryBase Members
	/// <summary>
	/// returns the description of the command
	/// </summary>
	public override string ToString()
	{
		return "Create Outer Shell ";
	}

	/// <summary>
	/// Execute this command
	/// </summary>
	public override bool Execute()
	{
		int formOpt = 0;
		bool result = true;
		try
		{
			// formOpt is always 0 here; an exception from CreateOuterShell sets result false and
			// is reported through CsComponent.Errors.
			result = CreateOuterShell(X_Pos, formOpt);
		}
		catch (Exception ex)
		{
			result = false;
			if (CsComponent != null)
				CsComponent.Errors.Add(new Common.Message(ex));
		}
		return result;
	}

	/// <summary>
	/// Test if the command can be executed or not
	/// </summary>
	public override bool CanExecute()
	{
		if (CrossSection == null)
			return false;
		// X_Pos must have been given a real value; the DOUBLE_UNDEFINED sentinel blocks execution.
		if (X_Pos == MConst.DOUBLE_UNDEFINED)
			return false;
		return true;
	}

	/// <summary>
	/// Journal this command
	/// </summary>
	/// <param name="journalFile">File to write to</param>
	public override void Journalize(string? journalFile)
	{
		try
		{
			// Any exception here, from the cast, a null object or the write, is swallowed, so
			// journalling can never fail the command.
			MCrossSection cs = (MCrossSection)_csobj!;
			JournalFileWrite(journalFile, "CrossSection.Commands.CreateOSGeometry(" + cs.ScriptId + ",\"" + _frameStart + "\",\"" + _frameEnd + "\");");
		}
		catch
		{
		}
	}


	/// <summary>
	/// Create outer shape at available cross section 
	/// </summary>
	/// <param name="xPos">x Position</param>		
	/// <param name="formOpt">Form option, passed on to the geometry creation</param>
	public bool CreateOuterShell(double xPos, int formOpt)
	{
		// The hull geometry path takes precedence, and the ship-data table is not read at all when
		// it is used.
		if (GALDALOR.Nauticus.Hull.Basis.HullGeometry.Exist(Ship.VesselID))
		{
			return CreateGeometryFromHullGeometry(xPos);
		}

		ShipDataDS ds = Ship.ShipData.DataSet;

		if (ds == null)
		{
			// A plain false is returned here, so Execute reports failure without adding anything
			// to CsComponent.Errors; only _errorMsg holds the reason.
			_errorMsg.Append("Ship data not defined.");
			return false;
		}

		int rows = ds.CCrossSectPositions.Rows.Count;
		if (rows <= 0)
		{
			_errorMsg.Append("No cross sections are defined.");
			return false;
		}

		ShipDataDS.CVesselPrincipleDataAttr ms = null;
		try
		{
			ms = ds.CVesselPrincipleDataAttrTable[0];
		}
		catch
		{
			_errorMsg.Append("Main Dimensions not valid!\nPlease check the \"Edit Ship Data\\Main Dimensions\" input form.");
			// Rethrown as a MelvenixException so Execute records it as an error instead of
			// returning false.
			throw new Common.MelvenixException("Invalid Main Dimesions, please check input",null ,null, MessageType.Error);
		}
		// The row is matched by the script id of the current extent, not by xPos; xPos only
		// appears in the error message below.
		string scriptID = CsComponent.Commands.CurrentCrossSectionExtent.ScriptId;
		for (int i=0; i<rows; i++)
		{
			ShipDataDS.CCrossSectPositionsRow row = (ShipDataDS.CCrossSectPositionsRow) ds.CCrossSectPositions.Rows[i];
			// Rows with a null script id are skipped, and the first matching row wins.
			if ((row != null) && (row.IsmScriptIDNull() == false) && (scriptID == row.mScriptID))
			{
				return CreateGeometry(formOpt, ds, row, ms);
			}
		}
		_errorMsg.Append("Cross section is not defined at position " + xPos.ToString() + ".");
		return false;
	}

	private bool CreateGeometry(int formOpt, ShipDataDS shipData, ShipDataDS.CCrossSectPositionsRow row, ShipDataDS.CVesselPrincipleDataAttr mainDim)
	{
		if (mainDim.IsmDNull() || mainDim.IsmBNull())
		{
			_errorMsg.Append("Invalid Main Dimesions, please check input");
			throw new Common.MelvenixException("Invalid Main Dimesions, please check input",null ,null, MessageType.Error);
		}
		// Depth stays in metres and is scaled by 1000 wherever it is used, while half breadth is
		// converted to millimetres at once. For example, B = 32 gives 16000 and D = 20 puts the
		// deck at z = 20000.
		double depth = mainDim.mD;
		double halfBreadth = mainDim.mB*1000/2;
		double bilgeRadius = 0;
		if (row.IsmBilgeRNull() == false)
			bilgeRadius = row.mBilgeR;
		double deckCorner = 0;
		if (row.IsmDeckCornerRNull() == false)
			deckCorner = row.mDeckCornerR;
		double camberKnuckle = 0;
		double camber=0;
		if (row.IsmCamberNull() == false)
		{
			camber = row.mCamber;
			// Camber and camber knuckle are also written into the cross section's design data, but
			// only when the row holds a value.
			this.CrossSection.CSDesignData.HCamber = camber;
		}
		if (row.IsmCamberKnuckleNull() == false)
		{
			camberKnuckle = row.mCamberKnuckle;
			this.CrossSection.CSDesignData.yHCamber = camberKnuckle;
		}
		double centerlineBoxHalfWidth = 0;
		double noCloseBoxAtCenterBreadth = 0;
		double noCloseBoxAtCenterHeight = 0;		
		if (row.IsmHatchWidthNull() == false)
		{
			noCloseBoxAtCenterBreadth = row.mHatchWidth;
			centerlineBoxHalfWidth = noCloseBoxAtCenterBreadth/2;
		}
		if (row.IsmHatchHeightNull() == false)
		{
			noCloseBoxAtCenterHeight = row.mHatchHeight;
		}

		// Height of the top of the centreline box: D = 20, camber 300 and hatch height 1500 give
		// 20000 + 300 + 1500 = 21800.
		double sqKnucklePosZ = depth*1000 + camber + noCloseBoxAtCenterHeight;

		double yPos = 0;
		double zPos = 0;
		double rBilge = bilgeRadius;
		double rDeckCorner = deckCorner;
		double rBilgeKnuckle = 0; 

		// Scratch segment: cir2Vect is given the previous node, the corner point, the next point
		// and a radius, and the two arc ends are read back from its StartNode and EndNode.
		MSegment circleTest = new MSegment();
		MPoint pTemp = new MPoint(0,0);
		MNode nTemp = new MNode(pTemp);
		MNode nTemp2 = new MNode(pTemp);
		circleTest.StartNode = nTemp;
		circleTest.EndNode = nTemp2;
		MPanel outerShell = new MPanel("Outer Shell");
		// The panel is registered first, because each MSegment below is constructed against it.
		CrossSection.AddPanel(outerShell, "OuterShell");

		MNode node1, node2, node3, node4, node5, node6, node7, node8, node9;
		node1 = node2 = node3 = node4 = node5 = node6 = node7 = node8 = node9 = null; 

		yPos = halfBreadth;
		zPos = 1000*depth;
		//Center line point
		if (rBilgeKnuckle > 0)
		{
			node1 = AddNode(CrossSection ,0, 0);
			node2 = AddNode(CrossSection ,rBilgeKnuckle, 0);
			MSegment CLine = new MSegment(outerShell, node1,node2, MEnumForm.Straight, 0,MEnumRotationDirection.NoRotation);
			CLine.SetLevel1Position(MEnumLevel1.FB);
								
		}
		else
		{
			// rBilgeKnuckle is set to 0 above, so this branch runs and the shell starts at the
			// centreline origin (0,0).
			node2 = AddNode(CrossSection ,0, 0);
		}

		zPos = 0;
		// 1, Bilge knuckle
		if (rBilge > 0)
		{				
			// The bilge corner is at (halfBreadth, 0), with the side direction given by a point at
			// deck height on the same vertical.
			MNode pcntBilgeK  = new MNode(new MPoint(halfBreadth,0));
			MNode p1BilgeK = new MNode(new MPoint(halfBreadth,1000*depth));
			circleTest.cir2Vect(node2, pcntBilgeK, p1BilgeK, rBilge);
			node3 = AddNode(CrossSection ,circleTest.StartNode.Y, circleTest.StartNode.Z);
			// A flat bottom runs to the arc start, followed by a counter-clockwise arc of radius
			// rBilge up to node4.
			MSegment bBend =new MSegment(outerShell, node2, node3, MEnumForm.Straight, 0,MEnumRotationDirection.NoRotation);
			bBend.SetLevel1Position(MEnumLevel1.FB);
			node4 = AddNode(CrossSection ,circleTest.EndNode.Y, circleTest.EndNode.Z);
			MSegment sSide =new MSegment(outerShell, node3, node4, MEnumForm.Circular, rBilge, MEnumRotationDirection.CounterClockwise);
			sSide.SetLevel1Position(MEnumLevel1.FB_BilgeStrtTurn);
		}                  
		else							// stright hull shell, no curv
		{
			node3 = AddNode(CrossSection ,yPos, zPos);
			// Aliasing node4 to node3 lets the deck corner code always start from node4, whether
			// or not a bilge arc exists.
			node4 = node3;
			MSegment tBBend =new MSegment(outerShell, node2, node3, MEnumForm.Straight,0,MEnumRotationDirection.NoRotation);
			tBBend.SetLevel1Position(MEnumLevel1.FB);
		}

		// 2, Side chine 
		zPos = 1000*depth + camber;
		// The deck point is at depth plus camber. With a camber knuckle, node9 sits on the
		// centreline and node6 at y = camberKnuckle; otherwise node6 is itself the centreline
		// point.
		if (camberKnuckle > 0 )
		{
			node9 = AddNode(CrossSection ,0,zPos);
			node6 = AddNode(CrossSection ,camberKnuckle,zPos);
		}
		else
		{
			node6 = AddNode(CrossSection ,0,zPos);
		}
		zPos = 1000*depth;
		//3, Deck corner
		if (rDeckCorner > 0)
		{				
			MNode pcntDc = new MNode(new MPoint(halfBreadth,zPos));
			// The deck corner arc joins the side at node4 to the deck point node6, around the
			// corner (halfBreadth, deck height).
			circleTest.cir2Vect(node4, pcntDc, node6, rDeckCorner); 
			node8 = AddNode(CrossSection ,circleTest.StartNode.Y, circleTest.StartNode.Z);
			MSegment dc1 =new MSegment(outerShell, node4, node8, MEnumForm.Straight,0,MEnumRotationDirection.NoRotation);
			dc1.SetLevel1Position(MEnumLevel1.FB_SideShell);
			node5 = AddNode(CrossSection ,circleTest.EndNode.Y, circleTest.EndNode.Z);
			MSegment dc2 =new MSegment(outerShell, node8, node5,MEnumForm.Circular, rDeckCorner, MEnumRotationDirection.CounterClockwise);
			dc2.SetLevel1Position(MEnumLevel1.FB_DeckSideStartTurn);
		}                  
		else							// stright hull shell, no curv
		{
			node5 = AddNode(CrossSection ,yPos, zPos);
			MSegment dc =new MSegment(outerShell, node4, node5, MEnumForm.Straight,0,MEnumRotationDirection.NoRotation);
			dc.SetLevel1Position(MEnumLevel1.FB_SideShell);
		}
		if(centerlineBoxHalfWidth > 0)
		{
			// node6.Y is either 0 or camberKnuckle, so this branch is always taken when there is
			// no camber knuckle.
			if (centerlineBoxHalfWidth >= node6.Y)
			{
				MPoint ip = new MPoint(0.0, 0.0);
				MPoint endPoint = new MPoint();
				// node6 is moved to the point ip returned for a vertical line at the box half
				// width, and the box side then rises from there to sqKnucklePosZ.
				MCurLib.cirxLine(node5, node6, node5, 0.0, MEnumLineDirection.Vertical, centerlineBoxHalfWidth, ref ip, ref endPoint);

				node6.Y = ip.Y;
				node6.Z = ip.Z;
				if (null == node9)
					node9 = AddNode(CrossSection, ip.Y, sqKnucklePosZ);
				else
				{
					node9.Y = ip.Y;
					node9.Z = sqKnucklePosZ;
				}
				MSegment s01 = new MSegment(outerShell, node5, node6,
					MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
				s01.SetLevel1Position(MEnumLevel1.FB_Deck);
				MSegment s0 = new MSegment(outerShell, node6, node9,
					MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
				s0.SetLevel1Position(MEnumLevel1.FB_Camber);
				node7 = AddNode(CrossSection, 0, node9.Z);
				MSegment s1 = new MSegment(outerShell, node9, node7,
					MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
				// The box top closes the shell at the centreline and is tagged FB_End.
				s1.SetLevel1Position(MEnumLevel1.FB_End);
			}
			else if (centerlineBoxHalfWidth < node6.Y)
			{
				// This branch is only reachable with a camber knuckle wider than the box, so node9
				// already exists. It is moved from the centreline to the box corner, and the deck
				// gets an extra piece from node6 to nTemp7.
				MSegment s01 = new MSegment(outerShell, node5, node6,
							MEnumForm.Straight,0,MEnumRotationDirection.NoRotation);
					s01.SetLevel1Position(MEnumLevel1.FB_Deck);

				MNode nTemp7 = AddNode(CrossSection ,centerlineBoxHalfWidth, node6.Z);
				MSegment s01a = new MSegment(outerShell, node6, nTemp7,
					MEnumForm.Straight,0,MEnumRotationDirection.NoRotation);
				s01a.SetLevel1Position(MEnumLevel1.FB_Deck);

				node9.Y = nTemp7.Y ;
				node9.Z = sqKnucklePosZ;

				MSegment s0 = new MSegment(outerShell, nTemp7, node9,
					MEnumForm.Straight,0,MEnumRotationDirection.NoRotation);
				s0.SetLevel1Position(MEnumLevel1.FB_Camber);
				node7 = AddNode(CrossSection, 0, node9.Z);
				MSegment s1 = new MSegment(outerShell, node9, node7,
					MEnumForm.Straight,0,MEnumRotationDirection.NoRotation);
				s1.SetLevel1Position(MEnumLevel1.FB_End);
			}
			
		}
		else
		{           
			// Without a hatch box the shell ends at the deck centreline, and no segment is tagged
			// FB_End.
			MSegment s01 = new MSegment(outerShell, node5, node6,
				MEnumForm.Straight,0,MEnumRotationDirection.NoRotation);
			s01.SetLevel1Position(MEnumLevel1.FB_Deck);

			if (camberKnuckle > 0)
			{
				MSegment s0 = new MSegment(outerShell, node6, node9,
					MEnumForm.Straight,0,MEnumRotationDirection.NoRotation);
				s0.SetLevel1Position(MEnumLevel1.FB_Deck);
			}
		}
		// Intersection with the other panels runs only after every segment exists, and overlap
		// removal follows it.
		PanelIntersection(CrossSection, outerShell);
		DeleteOverlapSegm(CrossSection, outerShell, 1);
		return true;
	}

	private bool CreateGeometryFromHullGeometry(double xPos)
	{
		string? errMsg;
		Basis.Trigonometry.PolyLine3DList? hullSectionList = Basis.HullGeometry.GetSection(Ship.VesselID, xPos, out errMsg);
		if (!string.IsNullOrEmpty(errMsg))
		{
			_errorMsg.Append(errMsg);
			// Any message from GetSection is treated as fatal, even if sections were returned.
			throw new Common.MelvenixException(errMsg, null, null, MessageType.Error);
		}

		// The first polyline needs at least 4 points; later polylines are not checked for size.
		if (hullSectionList is null || hullSectionList.Count < 1 || hullSectionList[0].Count < 4)
		{
			string msg = "Can't get hull geometry intersection at x " + xPos.ToString() + ".";
			_errorMsg.Append(msg);
			throw new Common.MelvenixException(msg, null, null, MessageType.Error);
		}

		foreach (Basis.Trigonometry.PolyLine3D polyLine3d in hullSectionList)
		{
			if (polyLine3d.MaxY() < 100)
			{// We do not want deck sides and other small panels
				continue;
			}

			int[]? osLevel1Positions = GALDALOR.Nauticus.Hull.CsisModel.Commands.Export2DL.CalculateOSLevel1Position(Ship, polyLine3d.ToPolyLine2D(Basis.Trigonometry.Axis.X));
			// Level positions are discarded when their count differs from the point count, and the
			// segments then keep whatever level they get by default.
			if (osLevel1Positions != null && osLevel1Positions.Length != polyLine3d.Count)
				osLevel1Positions = null;

			// Each remaining polyline gets its own panel, so several panels can be added under the
			// "OuterShell" name.
			MPanel osPanel = new("Outer Shell");
			CrossSection!.AddPanel(osPanel, "OuterShell");
			//create nurbs
			MNode? prePolyNode = null;
			MSegment? newSegment = null;
			int posIdx = 0;
			foreach (Basis.Trigonometry.Point3D p3d in polyLine3d)
			{
				MNode polyNode = AddNode(CrossSection!, p3d.Y, p3d.Z);
				if (prePolyNode != null)
				{
					newSegment = new MSegment(osPanel, prePolyNode, polyNode, MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
					if (osLevel1Positions != null)
						newSegment.SetLevel1Position((MEnumLevel1)osLevel1Positions[posIdx]);
				}
				posIdx++;
				prePolyNode = polyNode;
			}
			SmoothOuterShell(osPanel);
			PanelIntersection(CrossSection, osPanel);
			DeleteOverlapSegm(CrossSection!, osPanel, 1);
		}

		return true;
	}
	#endregion

	/// <summary>
	/// For each bilge-turn or side-shell segment, the direction at its start is compared with the
	/// previous segment's end direction. If the change is at most 0.1745 rad, the segment becomes
	/// circular with a released radius of 0; a larger change keeps it straight as a knuckle. For
	/// example, an end of 1.50 and a start of 1.60 differ by 0.10, so the segment is rounded.
	/// </summary>
	private static void SmoothOuterShell (MPanel outerShell)
	{
		double prevAngle = double.NaN;
		foreach (MSegment s in outerShell.Segments)
		{
			if (s.Level1Position == MEnumLevel1.FB_BilgeStrtTurn || s.Level1Position == MEnumLevel1.FB_SideShell)
			{
				bool needToSmooth = false;
				double curAngle = s.OrientationAtStart();
				if (!double.IsNaN(prevAngle))
				{
					// On the first segment prevAngle is NaN, so a tagged first segment is always
					// rounded.
					needToSmooth = Math.Abs(prevAngle - curAngle) > 0.1745;  // 0.1745 rad = 10 deg
				}
				if (!needToSmooth)
				{
					s.SetRadiusReleased();
					s.SetRadius(0);
					s.Form = MEnumForm.Circular;
				}
			}
			// prevAngle follows every segment, not only the tagged ones.
			prevAngle = s.OrientationAtEnd();
		}

		// Linkage is updated once, after all the form changes.
		outerShell.updateLinkage();
	}

	[Obsolete("Moved to GALDALOR.Nauticus.Hull.CsisModel.Commands.Export2DL.CalculateOSLevel1Position", true)]
	public static void CalculateOSLevel1Position(GALDALOR.Nauticus.Hull.CsisModel.CsisShip ship, MPanel outerShell, double xPos)
	{
		if (!(null != outerShell)) return;
		if (!(null != ship)) { throw (new Exception("Ship not defined.")); }
		//----------------------------------------
		double B = ship.GetDouble(AttrShip.IDAD_SHIP_B)* 1000;
		ship.GetDouble(AttrShip.IDAD_SHIP_T);
		// The default of 3000 is replaced only by a stored top of bilge in [0, B/2).
		double heightTopOfBilge = 3000;
		GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.CVesselPrincipleDataAttr attr = ship.ShipData.CVesselPrincipleDataAttr;
		if (!attr.IsmHullGeoTopOfBilgeNull() && attr.mHullGeoTopOfBilge >= 0 && attr.mHullGeoTopOfBilge < B/2)
		{
			heightTopOfBilge = attr.mHullGeoTopOfBilge;
		}

		MEnumLevel1[] level1Positions = [ MEnumLevel1.FB, MEnumLevel1.FB_BilgeStrtTurn, MEnumLevel1.FB_SideShell, MEnumLevel1.FB_Deck ];

		double prevAngle = 0;
		int level1PosIndex = 0;
		foreach (MSegment s in outerShell.Segments)
		{
			// Only untagged segments are classified. The index moves forward through FB, bilge
			// turn, side shell and deck, and never goes back.
			if (s.Level1Position == 0)
			{
				if (level1PosIndex == 0)
				{
					double endAngle = s.OrientationAtEnd();
					if (s.EndNode.Z > heightTopOfBilge)
					{
						// A bottom segment that already ends above the top of bilge skips the
						// bilge turn and goes straight to side shell.
						level1PosIndex += 2;
					}
					else if (endAngle > prevAngle)
					{
						// Change from bilge flat to bilge turn
						level1PosIndex += 1;
					}
					s.SetLevel1Position(level1Positions[level1PosIndex]);
				}
				else if (level1PosIndex == 1)
				{
					if (s.EndNode.Z > heightTopOfBilge)
					{
						level1PosIndex += 1;
					}
					s.SetLevel1Position(level1Positions[level1PosIndex]);
				}
				else if (level1PosIndex == 2)
				{
					double startAngle = s.OrientationAtStart();
					// Deck starts once the start direction exceeds 3π/4 and the end lies above
					// B/1.6667; for B = 32000 that is about 19200.
					if (startAngle > MConst.PIDIV2+Math.PI/4 && s.EndNode.Z > B/1.6667)
					{
						level1PosIndex += 1;
					}
					s.SetLevel1Position(level1Positions[level1PosIndex]);
				}
				else
				{
					s.SetLevel1Position(level1Positions[level1PosIndex]);
				}
			}
			prevAngle = s.OrientationAtEnd();
		}
	}

}
