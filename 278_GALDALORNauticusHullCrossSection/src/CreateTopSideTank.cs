/*
 * Builds a top side tank panel in the current cross section from the ship's main dimensions and
 * from the position row that matches the current cross section extent. CreateCSTopSideTank checks
 * the ship data and finds that row. TopSideTank turns the row's width, height and knuckle values
 * into a chain of straight segments between points on the outer shell, passes the panel through
 * the intersection helpers, and can add a bulkhead panel. Execute runs the whole path and turns
 * any exception into a false result.
 */
using System;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	public class CreateTopSideTank: GeometryBase
	{
		public override string ToString()
		{
			return "Create TopSideTank";
		}

		/// <summary>
		/// Returns false with a message in _errorMsg when the ship data set is missing, has no
		/// position rows or has no main dimension row. Otherwise it returns TopSideTank's result
		/// for the first row whose mScriptID equals the current extent's ScriptId. xPos is used
		/// only in the message when no row matches.
		/// </summary>
		public bool CreateCSTopSideTank(double xPos)
		{
			ShipDataDS shipDataDS = Ship.ShipData.DataSet;

			if (shipDataDS == null)
			{
				_errorMsg.Append("Ship data not defined.");
				return false;
			}

			int nCrossSect = shipDataDS.CCrossSectPositions.Rows.Count;
			if (nCrossSect <= 0)
			{
				_errorMsg.Append("No cross sections are defined.");
				return false;
			}

			ShipDataDS.CVesselPrincipleDataAttr cVesselPrincipleDataAttrRow = null;
			try
			{
				// Indexing row 0 of an empty table throws, and the catch turns that into the main
				// dimensions message.
				cVesselPrincipleDataAttrRow = shipDataDS.CVesselPrincipleDataAttrTable[0];
			}
			catch
			{
				_errorMsg.Append("Main Dimensions not valid!\nPlease check the \"Edit Ship Data\\Main Dimensions\" input form.");
				return false;
			}

			string tmp = CsComponent.Commands.CurrentCrossSectionExtent.ScriptId;
			for (int i = 0; i < nCrossSect; i++)
			{
				ShipDataDS.CCrossSectPositionsRow row = (ShipDataDS.CCrossSectPositionsRow)shipDataDS.CCrossSectPositions.Rows[i];
				if (row != null && !row.IsmScriptIDNull() && tmp == row.mScriptID)
				{
					return TopSideTank(this.CrossSection, row, cVesselPrincipleDataAttrRow);
				}
			}

			_errorMsg.Append("Cross section is not defined at position " + xPos.ToString() + ".");
			return false;
		}

		/// <summary>
		/// A missing width or height returns true with nothing built, while a width or height below
		/// MConst.TOLERANCE returns false. Both checks run before the panel is added to the cross
		/// section.
		/// </summary>
		private bool TopSideTank(MCrossSection currentCrossSection, ShipDataDS.CCrossSectPositionsRow row, ShipDataDS.CVesselPrincipleDataAttr mainDim)
		{
			MEnumTopSideTank topSideTankForm = MEnumTopSideTank.FiveSided;
			double halfBeam = mainDim.mB;
			double depth = mainDim.mD;

			if (row.IsmTWWidthNull())
			{
				return true;
			}
			
			if (row.IsmTWHeightNull())
			{
				return true;
			}

			// A missing bottom or top knuckle drops the tank to the four-sided form, and the
			// missing value is then taken as 0.
			if (row.IsmTWBotKnuckleNull())
			{
				topSideTankForm = MEnumTopSideTank.FourSided;
			}

			double topKnuckle = 0;
			if (row.IsmTWTopKnuckleNull())
			{
				topSideTankForm = MEnumTopSideTank.FourSided;
			}
			else
			{
				topKnuckle = row.mTWTopKnuckle;
			}

			double width = row.mTWWidth;
			double height = row.mTWHeight;
			double botKnuckle = row.IsmTWBotKnuckleNull() ? 0 : row.mTWBotKnuckle;

			string name = "Top side tank";

			//parameters
			double tsN2 = width;    								// Top side tank Horisontal dimension)
			if (tsN2 < MConst.TOLERANCE)
			{
				return false;
			}

			double tsN7 = topKnuckle;		//top wing top knuckle 	m

			double tsN1 = height;
			if (tsN1 < MConst.TOLERANCE)
			{
				return false;
			}

			double tsN3 = botKnuckle;

			// Both main dimensions are multiplied by 1000 and mB is also halved, so mB 32 and mD
			// 20 give Y0 16000 and Z0 20000.
			double Y0 = halfBeam * 1000.0 / 2.0;
			double Z0 = depth * 1000.0;

			MPanel ts = new MPanel(name);
			currentCrossSection.AddPanel(ts, "TopSideTank");
			MSegment mSegm;
			MNode node;
			MNode topKnuckleNode = null;
			MNode internNode = null;
			MNode topNode = null;

			MNode startNode = null;

			MPoint intersectPoint = new MPoint();
			int segIndex = -1;
			double fraction = 0.0;

			//find right end of top side tank
			MPanel outerShell = currentCrossSection.GetOuterShell();
			// startNode comes from a horizontal line through the outer shell built from Y0 and
			// tsN1. node comes from a vertical line built from tsN2 and Z0. Every segment below is
			// hung between these two nodes.
			startNode = LineIntersection(currentCrossSection, outerShell, 1, Y0, tsN1, MEnumLineDirection.Horizontal, tsN1, true, ref intersectPoint, ref segIndex, ref fraction);

			//find top of top side tank
			node = LineIntersection(currentCrossSection, outerShell, 0, tsN2, Z0, MEnumLineDirection.Vertical, tsN2, true, ref intersectPoint, ref segIndex, ref fraction);

			// If stepping in by the bottom knuckle from startNode lands within 1 of node's Y, four
			// sides are used instead. For example, startNode.Y 16000, tsN3 2000 and node.Y 14000.5
			// differ by 0.5, which gives four sides.
			if (Math.Abs(startNode.Y - tsN3 - node.Y) < 1)
			{
				topSideTankForm = MEnumTopSideTank.FourSided;
			}

			if (topSideTankForm == MEnumTopSideTank.FiveSided)
			{
				// topNode always holds the last node placed, so each optional knuckle segment
				// starts where the previous one ended, and the final segment closes at node.
				topNode = startNode;

				//add nodes on the grid in the corner
				//bot
				if (tsN3 > 0)
				{
					internNode = AddNode(currentCrossSection, startNode.Y - tsN3, startNode.Z);
					mSegm = new MSegment(ts, startNode, internNode, MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
					mSegm.Level1Position = MEnumLevel1.EMiddleRightMiddle;
					topNode = internNode;
				}

				//top
				if (tsN7 > 0)
				{
					// The top knuckle is measured down from node, so it must be smaller than
					// node.Z. Otherwise the exception is thrown and Execute reports it as a
					// failure.
					if (tsN7 < node.Z)
					{
						topKnuckleNode = AddNode(currentCrossSection, node.Y, node.Z - tsN7);
						mSegm = new MSegment(ts, topNode, topKnuckleNode, MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
						mSegm.Level1Position = MEnumLevel1.EMiddleRightMiddle;
						topNode = topKnuckleNode;
					}
					else
					{
						throw new MelvenixException("Invalid input: Top Wing, height of vertical part is wrong");
					}
				}
					
				//Add segm
				mSegm = new MSegment(ts, topNode, node, MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
				mSegm.Level1Position = MEnumLevel1.EMiddleRightMiddle;
			}
			else if (topSideTankForm == MEnumTopSideTank.FourSided)
			{
				// The four-sided form uses one corner node at node's Y and startNode's Z, giving
				// one horizontal and one vertical segment.
				topKnuckleNode = AddNode(currentCrossSection, node.Y, startNode.Z);
				mSegm = new MSegment(ts, startNode, topKnuckleNode, MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
				mSegm.Level1Position = MEnumLevel1.EMiddleRightMiddle;
				mSegm = new MSegment(ts, topKnuckleNode, node, MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
				mSegm.Level1Position = MEnumLevel1.EMiddleRightMiddle;
			}

			//intersect with outside shell and split panel into two parts.
			PanelIntersection(currentCrossSection, ts);

			MPanel innerSide = currentCrossSection.GetInnerSide();
			if (innerSide != null)
			{
				DeleteLastSegmIfLooseEnd(currentCrossSection, innerSide);
			}

			//ts will not be overrided when overlapping
			DeleteOverlapSegm(currentCrossSection, ts, 1);

			//Cable duct inside the top wing tank

			if (!row.IsmTWHasCableDuctNull())
			{
				// The bulkhead is added only when both cable duct fields are present, the flag is
				// set, and the tank still has at least one segment.
				if (!row.IsmTWCableDuctNull())
				{
					if (row.mTWHasCableDuct)
					{
						if (ts.Segments.Count > 0)
						{
							MPanel cableDuclTop = new MPanel("Top Side Tank Bulkhead");
							currentCrossSection.AddPanel(cableDuclTop, "TopSideTankBulkhead");

							double x = row.mTWCableDuct;
							// The bulkhead position x must be greater than node.Y, or the input is
							// rejected with an exception that Execute reports.
							if (x <= node.Y)
							{
								throw new MelvenixException("Invalid input: Pos of Long Bulk outside Top Wing tank");
							}

							LineIntersection(currentCrossSection, outerShell, 1, x, Z0, MEnumLineDirection.Vertical, x, false, ref intersectPoint, ref segIndex, ref fraction);

							//1. right out point of the outer shell - (right down corner of top side tank)
							MNode cableDuctRightTopPointOuterShell = LineIntersection(currentCrossSection, outerShell, 0, x, Z0, MEnumLineDirection.Vertical, x, true, ref intersectPoint, ref segIndex, ref fraction);

							//2. right out point of the connecting top point on top side tank and deck - (right down corner of top side tank)
							MNode cableDuctRightTopPointDeckTopSideTank = LineIntersection(currentCrossSection, ts, 1, x, 0, MEnumLineDirection.Vertical, x, true, ref intersectPoint, ref segIndex, ref fraction);

							// The bulkhead is one straight segment between the outer shell node
							// and the tank node found at the same x. It then goes through
							// PanelIntersection as the tank did.
							mSegm = new MSegment(cableDuclTop, cableDuctRightTopPointOuterShell, cableDuctRightTopPointDeckTopSideTank, MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
							mSegm.Level1Position = MEnumLevel1.EMiddleLeftTop;

							PanelIntersection(currentCrossSection, cableDuclTop);
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Exceptions, including the invalid-input ones, go to the component's error list, and
		/// retVal becomes false, so a thrown failure reports failure.
		/// </summary>
		public override bool Execute()
		{
			bool retVal = true;

			try
			{
				retVal = CreateCSTopSideTank(X_Pos);
			}
			catch (Exception ex)
			{
				retVal = false;
				if (CsComponent != null)
				{
					CsComponent.Errors.Add(new Message(ex));
				}
			}

			return retVal;
		}

		/// <summary>
		/// Checks only that a cross section is set and that X_Pos has been given a value; the ship
		/// data is checked later in CreateCSTopSideTank.
		/// </summary>
		public override bool CanExecute()
		{
			//Datautvekslingav initialisert kryssseksjon
			if (CrossSection == null)
				return false;

			//X_Pos er ikke initialisert med evt. dimmensjoner
			if (X_Pos == MConst.DOUBLE_UNDEFINED)
				return false;

			return true;
		}

		public override void Journalize(string journalFile)
		{
			JournalFileWrite(journalFile, "CrossSection.Commands.CreateTopSideTank();");
		}
	}
}
