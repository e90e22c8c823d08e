/*
 * Builds the upper stool of a transverse bulkhead section, hanging down from the deck, as three
 * plate segments in the cross section being edited. Execute passes X_Pos to CreateTUpperStool,
 * which finds the ship-data row whose mTypTransStruct equals the current extent's ScriptId and
 * hands that row to CreateGeometry. CreateGeometry reads the first upper-stool child row and takes
 * the deck height from the section at X_Pos. It then places four nodes measured down from that
 * height. Only lookup failures append to _errorMsg; geometry failures just return false.
 */
using System;
using System.Data;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.CrossSection.Commands
{
    /// <summary>
    /// Creates the upper stool of a transverse bulkhead cross section
    /// </summary>
    /// 
    internal class CreateTBhdUpperStool : GeometryBase
    {

        override public bool Execute()
        {
            return this.CreateTUpperStool(this.X_Pos);
        }//Execute

        /// <summary>
        /// Checks only the target section and position. The extent match, the stool data and the
        /// deck height are checked later, so Execute can still return false.
        /// </summary>
        override public bool CanExecute()
        {
            if (this.CrossSection == null)
                return false;
            if (this.X_Pos == MConst.DOUBLE_UNDEFINED)
                return false;

            return true;
        }//CanExecute

        public override void Journalize(string journalFile)
        {
            JournalFileWrite(journalFile, "CrossSection.Commands.CreateTBhdUpperStool(" +
                                           this.X_Pos.ToString() + ");");
        }//Journalize


        //Methods not included by ICommand
        /// <summary>
        /// Create the upper stool geometry for the current cross section extent.
        /// The extent must exist in database CTransBulkPositions
        /// </summary> 
        /// <param name="xPos">X-coordinate for Cross Section</param>
        /// <returns></returns>
        public bool CreateTUpperStool(double xPos)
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
                // Only the first principal-data row is read, and only for D. An empty table
                // throws, and the catch reports it as invalid main dimensions.
                mainDim = shipData.CVesselPrincipleDataAttrTable[0];
            }
            catch
            {
                _errorMsg.Append("Main Dimensions not valid!\nPlease check the \"Edit Ship Data\\Main Dimensions\" input form.");
                return false;
            }

            // Rows are scanned in table order and the first live row matching the current extent
            // is built. Deleted and detached rows are skipped, and with no current extent nothing
            // matches.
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

        }//CreateTUpperStool


        private bool CreateGeometry(ShipDataDS shipData,
                                    ShipDataDS.CTransBulkPositionsRow row,
                                    ShipDataDS.CVesselPrincipleDataAttr mainDim)
        {
            // A row whose upper-stool flag is null or false yields false with no message.
            if (row.IsmHasUpperStoolNull())
                return false;
            if (!row.mHasUpperStool)
                return false;

            ShipDataDS.CUpperStoolRow[] childRows = (ShipDataDS.CUpperStoolRow[])row.GetChildRows("CTransBulkPositions_CUpperStool");
            if (childRows.Length == 0)
                return false;

            // Only the first child row is used.
            ShipDataDS.CUpperStoolRow upperStoolRow = childRows[0];
            if (upperStoolRow == null)
                return false;
            if ((upperStoolRow.IsmDxNull()) ||
                (upperStoolRow.IsmHeightNull()) ||
                (upperStoolRow.IsmWidthMaxNull()) ||
                (upperStoolRow.IsmWidthMinNull()) ||
                (upperStoolRow.IsmWidthSlopeNull()) ||
                (upperStoolRow.IsmHtopNull()))
                return false;

            //Input data must be valid
            if ((upperStoolRow.mHeight < 1.0) || (upperStoolRow.mWidthMax < 1.0) || (upperStoolRow.mWidthMin < 1.0))
                return false;

            if ((row.IsmScriptIDNull()) || (row.mScriptID == ""))
                return false;


            MCrossSection xCSection = this.GetCrossSectionAtX(this.X_Pos);
            if (xCSection == null)
                return false;

            //Find DHcamber line in CSection at X=0
            double zDhCamber = 0;

            // A camber under 0.1 in magnitude counts as none, and the height is then the highest
            // main-deck-line node Z in the section at X_Pos, starting from 0. Otherwise it is D
            // times 1000 plus the camber, so D = 20 with camber 150 gives 20150.
            if (Math.Abs(xCSection.CSDesignData.HCamber) < 0.1)
            {
            //Get height of main panel from CSection
                foreach (MPanel deckPanel in xCSection.Panels)
                {
                    foreach (MSegment segm in deckPanel.Segments)
                    {
                        if (segm.Level1Position == MEnumLevel1.MainDeckline)
                        {
                            if (segm.StartNode.Z > zDhCamber)
                                zDhCamber = segm.StartNode.Z;
                            if (segm.EndNode.Z > zDhCamber)
                                zDhCamber = segm.EndNode.Z;
                        }
                    }
                }
            }
            else
            {   //Use D from mainDim
                if (!mainDim.IsmDNull())
                    zDhCamber = mainDim.mD * 1000 + xCSection.CSDesignData.HCamber;
                else return false;
            }

            // A height below 1, such as a section without deck lines, stops the build.
            if (zDhCamber < 1) 
                return false;

            //Graphics:
            MNode node0;
            MNode node1;
            MNode node2;
            MNode node3;
            node0 = null;
            node1 = null;
            node2 = null;
            node3 = null;
            // x is slope width plus top width. Shifting by -x puts node2, the lowest corner, at
            // horizontal 0.
            double x = upperStoolRow.mWidthSlope + upperStoolRow.mWidthMin;

            //Aft plate
            node0 = this.AddNode(this.CrossSection, -x, zDhCamber);
            // With slope 800, min 400, max 2500, height 1800, htop 100 and deck 20000: x = 1200,
            // node0 (-1200, 20000), node1 (-400, 18200), node2 (0, 18100), node3 (1300, 20000).
            node1 = this.AddNode(this.CrossSection, upperStoolRow.mWidthSlope - x, zDhCamber - upperStoolRow.mHeight);
            node2 = this.AddNode(this.CrossSection, upperStoolRow.mWidthSlope - x + upperStoolRow.mWidthMin, zDhCamber - upperStoolRow.mHeight - upperStoolRow.mHtop); 
            node3 = this.AddNode(this.CrossSection, upperStoolRow.mWidthMax - x, zDhCamber);

            MPanel panel = new MPanel("Upper stool, aft plate");
            this.CrossSection.AddPanel(panel, "UpperStoolAftPlate");
            // The aft plate runs from node1 up to node0 on the deck. The bottom plate joins node1
            // to node2 and is the only one tagged as a tank boundary.
            MSegment usSegm0 = new MSegment(panel, node1, node0, MEnumForm.Straight, 0.0f, MEnumRotationDirection.NoRotation);
            usSegm0.SetLevel1Position(MEnumLevel1.UpperStoolPlate);

            //Bottom plate
            panel = new MPanel("Upper stool, bottom plate");
            this.CrossSection.AddPanel(panel, "UpperStoolBottomPlate");
            MSegment usSegm1 = new MSegment(panel, node1, node2, 0.0, MEnumForm.Straight, 0.0f, MEnumRotationDirection.NoRotation);
            usSegm1.SetLevel1Position(MEnumLevel1.UpperStoolTankBoundary);

            //Forward plate
            panel = new MPanel("Upper stool, fwd plate");
            this.CrossSection.AddPanel(panel, "UpperStoolForwardPlate");
            // The forward plate rises from node2 to node3 on the deck, closing the stool.
            MSegment usSegm2 = new MSegment(panel, node2, node3, 0.0, MEnumForm.Straight, 0.0f, MEnumRotationDirection.NoRotation);
            usSegm2.SetLevel1Position(MEnumLevel1.UpperStoolPlate);

            return true;
        }//CreateGeometry 

    }//class
}
