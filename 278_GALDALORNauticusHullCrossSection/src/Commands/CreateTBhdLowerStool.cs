/*
 * Builds the lower stool of a transverse bulkhead section as plate segments in the cross section
 * being edited. Execute passes X_Pos to CreateTLowerStool, which finds the ship-data row whose
 * mTypTransStruct equals the current cross-section extent's ScriptId and hands that row to
 * CreateGeometry. CreateGeometry reads the first lower-stool child row and finds the inner bottom
 * in the section at X_Pos. It then sets the section's reference point and adds three stool plates,
 * plus two floors down to Z = 0 when an inner bottom exists. Only lookup failures append to
 * _errorMsg; geometry failures just return false.
 */
using System;
using System.Data;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.CrossSection.Commands
{
    /// <summary>
    /// Creates the lower stool of a transverse bulkhead cross section
    /// </summary>
    /// 
    internal class CreateTBhdLowerStool : GeometryBase
    {

        override public bool Execute()
        {
            return this.CreateTLowerStool(this.X_Pos);
        }//Execute

        /// <summary>
        /// Checks only that a target cross section exists and a position is set. The extent match
        /// and the stool data are checked later in CreateTLowerStool, so Execute can still return
        /// false after this returns true.
        /// </summary>
        override public bool CanExecute()
        {
            if (this.CrossSection == null)
                return false;
            if (this.X_Pos == MConst.DOUBLE_UNDEFINED)
                return false;

            return true;
        }//CanExecute

        /// <summary>
        /// The journal line carries only X_Pos, so which bulkhead row is used on replay depends on
        /// the extent that is current at that time.
        /// </summary>
        public override void Journalize(string journalFile)
        {
            JournalFileWrite(journalFile, "CrossSection.Commands.CreateTBhdLowerStool(" +
                                           this.X_Pos.ToString() + ");");
        }//Journalize


        //Methods not included by ICommand
        /// <summary>
        /// Create the lower stool geometry for the current cross section extent.
        /// The extent must exist in database CTransBulkPositions
        /// </summary> 
        /// <param name="xPos">X-coordinate for Cross Section</param>
        /// <returns></returns>
        public bool CreateTLowerStool(double xPos)
        {
            ShipDataDS shipData = base.Ship.ShipData.DataSet;
            if (shipData == null)
            {
                _errorMsg.Append("Ship data not defined.");
                return false;
            }

            int tBhd = shipData.CTransBulkPositions.Rows.Count;
            if (tBhd <= 0)
            {
                _errorMsg.Append("No cross sections are defined.");
                return false;
            }

            ShipDataDS.CVesselPrincipleDataAttr mainDim = null;
            try
            {
                // Only the first principal-data row is read. Indexing an empty table throws, and
                // the catch turns that into the main dimensions message.
                mainDim = shipData.CVesselPrincipleDataAttrTable[0];
            }
            catch
            {
                _errorMsg.Append("Main Dimensions not valid!\nPlease check the \"Edit Ship Data\\Main Dimensions\" input form.");
                return false;
            }

            // Rows are scanned in table order and the first live row matching the current extent
            // wins; CreateGeometry's result is returned as is. Deleted and detached rows are
            // skipped, and with no current extent nothing matches. xPos plays no part in the match
            // and is used only in the message below.
            for (int i = 0; i < tBhd; i++)
            {
                ShipDataDS.CTransBulkPositionsRow srcRow = (ShipDataDS.CTransBulkPositionsRow)
                    shipData.CTransBulkPositions.Rows[i];
                if ((srcRow.RowState != DataRowState.Deleted) && (srcRow.RowState != DataRowState.Detached))
                {
                    if (!srcRow.IsmTypTransStructNull())
                    {
                        if ((CsComponent.Commands.CurrentCrossSectionExtent != null) &&
                            (srcRow.mTypTransStruct == CsComponent.Commands.CurrentCrossSectionExtent.ScriptId))
                        {
                            //Cross section was found in database CTransBulkPositions
                            return this.CreateGeometry(shipData, srcRow, mainDim);
                        }
                    }
                }
            } //for

            _errorMsg.Append("Cross section is not defined at position " + xPos.ToString() + ".");
            return false;

        }//CreateTLowerStool


        private bool CreateGeometry(ShipDataDS shipData,
                                    ShipDataDS.CTransBulkPositionsRow row,
                                    ShipDataDS.CVesselPrincipleDataAttr mainDim)
        {
            // A bulkhead row whose lower-stool flag is null or false yields false with no message.
            if (row.IsmHasLowerStoolNull())
                return false;
            if (!row.mHasLowerStool)
                return false;

            ShipDataDS.CLowerStoolRow[] childRows = (ShipDataDS.CLowerStoolRow[])row.GetChildRows("CTransBulkPositions_CLowerStool");
            if (childRows.Length == 0)
                return false;

            ShipDataDS.CLowerStoolRow lowerStoolRow = childRows[0];
            if (lowerStoolRow == null)
                return false;
            if ((lowerStoolRow.IsmDxNull()) ||
                (lowerStoolRow.IsmHeightNull()) ||
                (lowerStoolRow.IsmWidthMaxNull()) ||
                (lowerStoolRow.IsmWidthMinNull()) ||
                (lowerStoolRow.IsmWidthSlopeNull()) ||
                (lowerStoolRow.IsmHtopNull()))
                return false;

            //Input data must be valid
            if ((lowerStoolRow.mHeight < 1.0) || (lowerStoolRow.mWidthMax < 1.0) || (lowerStoolRow.mWidthMin < 1.0))
                return false;

            if ((row.IsmScriptIDNull()) || (row.mScriptID == ""))
                return false;


            // The inner bottom is read from the section at X_Pos, but the nodes and panels below
            // go into this.CrossSection.
            MCrossSection xCSection = this.GetCrossSectionAtX(this.X_Pos);
            if (xCSection == null)
                return false;

        //Find inner bottom line in CSection at X=0
            double yIB = 0;
            MSegment innerBottomSegm = null;

            // The inner bottom is queried at horizontal position 0, the bulkhead plane. Without
            // one the stool sits at Z = 0 and no floors are added.
            bool hasInnerBottom = xCSection.InnerBottomAt(0, ref yIB, ref innerBottomSegm);
            //Get starting point for graphics

            if (!hasInnerBottom)
                yIB = 0;
            MNode node0 = null;
            MNode node1 = null;
            MNode node2 = null;
            MNode node3 = null;
            // x is slope width plus top width. Shifting every node by -x puts node2, the top
            // corner, at horizontal 0.
            double x = lowerStoolRow.mWidthSlope + lowerStoolRow.mWidthMin;
            double dxSlope = lowerStoolRow.mWidthSlope;

        //Slope plate on aft or fwd end?
            double adjustX = x;
            // If Dx is nearer the slope width than the full x, the reference point is set aft;
            // otherwise, ties included, it is set forward. With slope 1000 and min 500, Dx 1200
            // gives 200 against 300, so Aft; Dx 1400 gives 400 against 100, so Forward.
            if (Math.Abs(lowerStoolRow.mDx - dxSlope) < Math.Abs(lowerStoolRow.mDx - x))
            {
                this.CrossSection.referencePoint = MEnumReferencePoint.Aft;
            }
            else
            {
                this.CrossSection.referencePoint = MEnumReferencePoint.Forward;
            }

            //Aft plate
            node0 = new MNode(-adjustX,                                    yIB);
            // MNode takes (Y, Z), as the floors' use of node0.Y shows. With slope 1000, min 500,
            // max 3000, height 2000, htop 100 and yIB 1500: x = 1500, node0 (-1500, 1500), node1
            // (-500, 3500), node2 (0, 3600), node3 (1500, 1500).
            this.CrossSection.AddNode(node0);
            node1 = new MNode(lowerStoolRow.mWidthSlope - adjustX,         yIB + lowerStoolRow.mHeight);
            this.CrossSection.AddNode(node1);
            node2 = new MNode(lowerStoolRow.mWidthSlope - adjustX + 
                                          lowerStoolRow.mWidthMin,         yIB + lowerStoolRow.mHeight + 
                                                                                 lowerStoolRow.mHtop);
            this.CrossSection.AddNode(node2);
            node3 = new MNode(lowerStoolRow.mWidthMax - adjustX,      yIB);
            this.CrossSection.AddNode(node3);

            // The aft plate climbs from node0 to node1 and the top plate joins node1 to node2. The
            // forward plate rises from node3 to node2, and each plate sits in its own panel. Only
            // the top plate is tagged as a tank boundary.
            MPanel panel = new MPanel("Lower stool, aft plate");
            this.CrossSection.AddPanel(panel, "LowerStoolAftPlate");
            MSegment lsSegm0 = new MSegment(panel, node0, node1, MEnumForm.Straight, 0.0f, MEnumRotationDirection.NoRotation);
            lsSegm0.SetLevel1Position(MEnumLevel1.LowerStoolPlate);

            //Top plate
            panel = new MPanel("Lower stool, top plate");
            this.CrossSection.AddPanel(panel, "LowerStoolTopPlate");
            MSegment lsSegm1 = new MSegment(panel, node1, node2, MEnumForm.Straight, 0.0f, MEnumRotationDirection.NoRotation);
            lsSegm1.SetLevel1Position(MEnumLevel1.LowerStoolTankBoundary);

            //Forward plate
            panel = new MPanel("Lower stool, fwd plate");
            this.CrossSection.AddPanel(panel, "LowerStoolForwardPlate");
            MSegment lsSegm2 = new MSegment(panel, node3, node2, MEnumForm.Straight, 0.0f, MEnumRotationDirection.NoRotation);
            lsSegm2.SetLevel1Position(MEnumLevel1.LowerStoolPlate);


            //Floor plates - if other than zero or tank top
            if (hasInnerBottom)
            {
                // Each floor drops straight from a stool foot to Z = 0 at the foot's Y. In the
                // example above the floors stand at Y = -1500 and Y = 1500, spanning Z = 0 to
                // 1500.
                MNode floorNode0 = this.AddNode(CrossSection, node0.Y, 0);
                panel = new MPanel("Aft floor");
                this.CrossSection.AddPanel(panel, "AftFloor");
                MSegment lsSegm3 = new MSegment(panel, floorNode0, node0, MEnumForm.Straight, 0.0f, MEnumRotationDirection.NoRotation);
                lsSegm3.SetLevel1Position(MEnumLevel1.Floor);
                lsSegm3.Level2Position = MEnumLevel2.BasicFloor;

                MNode floorNode1 = this.AddNode(CrossSection, node3.Y, 0);
                panel = new MPanel("Forward floor");
                this.CrossSection.AddPanel(panel, "ForwardFloor");
                MSegment lsSegm4 = new MSegment(panel, floorNode1, node3, MEnumForm.Straight, 0.0f, MEnumRotationDirection.NoRotation);
                lsSegm4.SetLevel1Position(MEnumLevel1.Floor);
                lsSegm4.Level2Position = MEnumLevel2.BasicFloor;
            }


            return true;
        }//CreateGeometry 

    }//class
}
