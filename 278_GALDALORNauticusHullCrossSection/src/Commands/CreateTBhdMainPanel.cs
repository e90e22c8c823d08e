/*
 * Builds the transverse bulkhead plate of a bulkhead section, together with a closing outline of
 * bottom, end lines, deck and inner bottom. Execute hands X_Pos to CreateTMainPanel, which finds
 * the ship-data row for the current cross-section extent and calls CreateGeometry. That method
 * takes the deck height from the section at X_Pos and asks this.CrossSection for any lower-stool
 * tank top and upper-stool tank bottom. It runs the bulkhead between them, adding floors when a
 * raised inner bottom has no lower stool. The bulkhead, bottom, deck and inner bottom panels are
 * passed to PanelIntersection and DeleteOverlapSegm right after being added.
 */
using System;
using System.Data;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.CrossSection.Commands
{
    /// <summary>
    /// Creates the main panel of a transverse bulkhead cross section
    /// </summary>
    /// 
    internal class CreateTBhdMainPanel : GeometryBase
    {

        override public bool Execute()
        {
            return this.CreateTMainPanel(this.X_Pos);
        }//Execute

        /// <summary>
        /// Checks only the target section and position. Missing ship data, extent or deck height
        /// are caught later, so Execute may still return false.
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
        /// Only X_Pos is journaled; on replay the row is matched against whatever extent is current
        /// then.
        /// </summary>
        public override void Journalize(string journalFile)
        {
            JournalFileWrite(journalFile, "CrossSection.Commands.CreateTBhdMainPanel(" +
                                           this.X_Pos.ToString() + ");");
        }//Journalize

        //Methods not included by ICommand
        /// <summary>
        /// Create the main panel geometry for the current cross section extent.
        /// The extent must exist in database CTransBulkPositions
        /// </summary> 
        /// <param name="xPos">X-coordinate for Cross Section</param>
        /// <returns></returns>
        public bool CreateTMainPanel(double xPos)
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

            // Unlike the stool commands, this row is used later: its D gives the deck height when
            // the section has camber.
            ShipDataDS.CVesselPrincipleDataAttr mainDim = null;
            try
            {
                mainDim = shipData.CVesselPrincipleDataAttrTable[0];
            }
            catch
            {
                _errorMsg.Append("Main Dimensions not valid!\nPlease check the \"Edit Ship Data\\Main Dimensions\" input form.");
                return false;
            }

            // The first live row whose mTypTransStruct equals the current extent's ScriptId is
            // built, and its result is returned as is. Deleted or detached rows and a missing
            // current extent never match, which leads to the message below.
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

        }//CreateTMainPanel


        private bool CreateGeometry(ShipDataDS shipData,
                                    ShipDataDS.CTransBulkPositionsRow row,
                                    ShipDataDS.CVesselPrincipleDataAttr mainDim)
        {
            // A null corrugation flag counts as a plane bulkhead.
            bool hasCorrug = false;
            if (!row.IsmHasCorrigationsNull())
                if (row.mHasCorrigations)
                    hasCorrug = true;

            if ((row.IsmScriptIDNull()) || (row.mScriptID == ""))
                return false;

            //In case of corrugation, get corrugation information
            ShipDataDS.CCorrugationsRow corrugRow = null;
            // Deck height and inner bottom come from the section at X_Pos; the new nodes and
            // panels go into this.CrossSection.
            MCrossSection xCSection = this.GetCrossSectionAtX(this.X_Pos);
            if (xCSection == null) return false;

            //Find inner bottom line in CSection at X=0
            double yIB = 0;
            MSegment innerBottomSegm = null;
            // With no inner bottom at horizontal 0, yIB stays 0. The floors, the raised bulkhead
            // foot and the inner bottom line are then skipped, since each needs yIB > 0.5.
            if (!xCSection.InnerBottomAt(0, ref yIB, ref innerBottomSegm))
                yIB = 0;

            //Find DHcamber line in CSection at X=0
            double zDhCamber = 0;

            // A camber under 0.1 in magnitude counts as none. The deck height is then the highest
            // Z of any main-deck-line node in the section at X_Pos. The maximum starts at 0, so a
            // section without deck lines leaves it at 0 and fails the check below.
            if (Math.Abs(xCSection.CSDesignData.HCamber) < 0.1)
            {
            //Get height of main panel from CSection
                foreach (MPanel panel in xCSection.Panels)
                {
                    foreach (MSegment segm in panel.Segments)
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
                // Otherwise the height is D times 1000 plus the camber; D = 20 and camber 150 give
                // 20150. A null D stops the command.
                if (!mainDim.IsmDNull())
                    zDhCamber = mainDim.mD * 1000 + xCSection.CSDesignData.HCamber;
                else return false;
            }

            // A height below 1 stops the build, whichever way it was found.
            if (zDhCamber < 1) return false;

            double yLtt = 0;
            MSegment ltSegm = null;
            bool hasLtt = false;
            // Both stool queries go to this.CrossSection, the section being built. Stools already
            // present there therefore decide where the bulkhead starts (yLtt) and ends (yUtb).
            hasLtt = this.CrossSection.LowerStoolTankTopAt(0, ref yLtt, ref ltSegm);

            double yUtb = 0;
            MSegment utSegm = null;
            bool hasUtb = false;
            hasUtb = this.CrossSection.UpperStoolTankBottomAt(0, ref yUtb, ref utSegm);

            double dh = 0;
            double ltt = 0;
            double utb = 0;
            MSegment tempSegm = null;
            bool hasCushin = false;
            // dh starts as the span of the lower stool top segment; a corrugated bulkhead
            // replaces it below with the corrugation height.
            hasCushin = this.CrossSection.LowerStoolTankTopAt(0, ref ltt, ref tempSegm);
            // dh is the Y span of the lower-stool top segment; ends at Y = -500 and Y = 0 give
            // 500. It stays 0 when no such segment is found.
            if (hasCushin)
                dh = Math.Abs(tempSegm.StartNode.Y - tempSegm.EndNode.Y);
            
            //Find tank top with transbhd corrugation
            if (hasCorrug)
            {
                // Exactly one corrugation row is required; none or several stop the command.
                ShipDataDS.CCorrugationsRow[] childRows = (ShipDataDS.CCorrugationsRow[])row.GetChildRows("CTransBulkPositions_CCorrugations");
                if (childRows.Length != 1)
                    return false;
                corrugRow = childRows[0];
                if (corrugRow == null)
                    return false;
                if ((corrugRow.IsmHeightNull()) ||
                    (corrugRow.IsmWidthFrontNull()) ||
                    (corrugRow.IsmWidtSideProjNull()))
                    return false;

            //Input data must be valid
                if ((corrugRow.mWidthFront < 1) || (corrugRow.mHeight < 1))
                    return false;

                // dh becomes the corrugation height, which later sets hVCorrug on the bulkhead
                // panel and the Y of the aft floor. A height of 700 puts the aft floor at Y =
                // -700.
                dh = corrugRow.mHeight;
                
                //Depth of hoppers corrugated                
                hasCushin = this.CrossSection.LowerStoolTankTopAt(-dh, ref ltt, ref tempSegm);
                if (!hasCushin)
                    ltt = yIB;
                //Height of Main Panel corrugated
                MSegment dhSegm = null;
                if (!this.CrossSection.UpperStoolTankBottomAt(-dh, ref utb, ref dhSegm))
                    utb = zDhCamber;
            }


            //Graphics:
            MPanel bhdPanel;
            MNode node0;
            MNode node1;
            MNode node2;

            node0 = null;
            node1 = null;
            node2 = null;
            // The bulkhead top is the upper-stool tank bottom when one exists, else the deck
            // height.
            if (hasUtb)
            {
                node2 = this.AddNode(this.CrossSection, 0, yUtb); ;
            }
            else
            {
                node2 = this.AddNode(this.CrossSection, 0, zDhCamber); ;
            }

            MNode dhNode1 = null;
            // A raised inner bottom with no lower stool means the bulkhead stands on the inner
            // bottom and a floor fills the space beneath it. For example, yIB 1500 gives a floor
            // from (0, 0) to (0, 1500) and the bulkhead from (0, 1500) up to node2.
            if ((yIB > 0.5) && (!hasLtt))
            {
                node1 = this.AddNode(this.CrossSection, 0, 0);                
                dhNode1 = this.AddNode(this.CrossSection, 0, yIB);

            //Cushin plate instead of floor
                if (hasCorrug)
                {
                    // With corrugations the floor at Y = 0 is named the forward floor, pairing
                    // with the aft floor added at Y = -dh.
                    bhdPanel = new MPanel("Forward floor");
                    this.CrossSection.AddPanel(bhdPanel, "ForwardFloor");
                }
                else
                {
                    bhdPanel = new MPanel("Floor");
                    this.CrossSection.AddPanel(bhdPanel, "Floor");
                }
                MSegment flrSegm = new MSegment(bhdPanel, node1, dhNode1, MEnumForm.Straight, 0.0f, MEnumRotationDirection.NoRotation);
                flrSegm.SetLevel1Position(MEnumLevel1.Floor);
                flrSegm.Level2Position = MEnumLevel2.BasicFloor;

                if (hasCorrug)
                {
                    //Aft floor
                    MNode dummyNode0 = this.AddNode(this.CrossSection, -dh, 0);
                    MNode dummyNode1 = this.AddNode(this.CrossSection, -dh, yIB);
                    bhdPanel = new MPanel("Aft floor");
                    this.CrossSection.AddPanel(bhdPanel, "AftFloor");
                    MSegment flrSegm0 = 
                        new MSegment(bhdPanel, dummyNode0, dummyNode1, MEnumForm.Straight, 0.0f, MEnumRotationDirection.NoRotation);
                    flrSegm0.SetLevel1Position(MEnumLevel1.Floor);
                    flrSegm0.Level2Position = MEnumLevel2.BasicFloor;
                }

                if (hasCorrug)
                {
                    bhdPanel = new MPanel("Corrugated transverse bulkhead");
                    this.CrossSection.AddPanel(bhdPanel, "Corrugated_transvesrse_bulkhead");
                    bhdPanel.hVCorrug = dh;
                }
                else
                {
                    bhdPanel = new MPanel("Transverse bulkhead");
                    this.CrossSection.AddPanel(bhdPanel, "Transverse_bulkhead");
                }
                MSegment bhdSegm = new MSegment(bhdPanel, dhNode1, node2, MEnumForm.Straight, 0.0f, MEnumRotationDirection.NoRotation);
                bhdSegm.SetLevel1Position(MEnumLevel1.TRANSVBHD);

                PanelIntersection(this.CrossSection, bhdPanel);
                DeleteOverlapSegm(this.CrossSection, bhdPanel, 1);
            }
            else
            {
                // Otherwise the bulkhead starts on the lower-stool tank top if one is present,
                // else at Z = 0. No floor is added even when yIB exceeds 0.5.
                if (hasLtt)
                {
                //Node 1 is allocated at Ltt
                    node1 = this.AddNode(this.CrossSection, 0, yLtt);
                }
                else
                {
                    node1 = this.AddNode(this.CrossSection, 0, 0);
                }
            
                // In this branch the panel type follows the corrugation flag; dh sets the
                // corrugation depth.
                if (hasCorrug)
                {
                    bhdPanel = new MPanel("Corrugated transverse bulkhead");
                    this.CrossSection.AddPanel(bhdPanel, "Corrugated_transverse_bulkhead");
                    bhdPanel.hVCorrug = dh;
                }
                else
                {
                    bhdPanel = new MPanel("Transverse bulkhead");
                    this.CrossSection.AddPanel(bhdPanel, "Transverse_bulkhead");
                }
                MSegment bhdSegm = new MSegment(bhdPanel, node1, node2, MEnumForm.Straight, 0.0f, MEnumRotationDirection.NoRotation);
                bhdSegm.SetLevel1Position(MEnumLevel1.TRANSVBHD);

                PanelIntersection(this.CrossSection, bhdPanel);
                DeleteOverlapSegm(this.CrossSection, bhdPanel, 1);

            }

        //Strength deck line
            double zMax = Math.Max(0.5 * zDhCamber, 5000);
            // The outline extends zMax to each side of the bulkhead: half the deck height, but at
            // least 5000. A deck height of 20150 gives 10075, and 8000 gives 5000. These four
            // nodes are the corners of a rectangle from Z = 0 to the deck height.
            MNode sdln0 = this.AddNode(CrossSection, zMax, 0);
            MNode sdln1 = this.AddNode(CrossSection, zMax, zDhCamber);
            MNode sdln2 = this.AddNode(CrossSection, -zMax, zDhCamber);
            MNode sdln3 = this.AddNode(CrossSection, -zMax, 0);

        //Inner bottom line
            MNode ibln0 = null;
            MNode ibln1 = null;

            bhdPanel = new MPanel("Bottom");
            this.CrossSection.AddPanel(bhdPanel, "Bottom");
            // The bottom line runs aft to forward at Z = 0 and is tagged Floor.
            MSegment ibSegm0 = new MSegment(bhdPanel, sdln3, sdln0, MEnumForm.Straight, 0.0f, MEnumRotationDirection.NoRotation);
            ibSegm0.SetLevel1Position(MEnumLevel1.Floor);
            PanelIntersection(this.CrossSection, bhdPanel);
            DeleteOverlapSegm(this.CrossSection, bhdPanel, 1);

            //Forward end line
            bhdPanel = new MPanel("Forward end line");
            this.CrossSection.AddPanel(bhdPanel, "ForwardEndLine");
            // The end lines close the outline vertically and are not intersected with other
            // panels.
            MSegment fwdSegm = new MSegment(bhdPanel, sdln0, sdln1, MEnumForm.Straight, 0.0f, MEnumRotationDirection.NoRotation);
            fwdSegm.SetLevel1Position(MEnumLevel1.CrossSectionEndLine);

            //Main / Strength deck
            bhdPanel = new MPanel("Deck");
            this.CrossSection.AddPanel(bhdPanel, "Deck");
            // The deck runs forward to aft at the deck height and is tagged MainDeckline, the same
            // tag that is read from xCSection when there is no camber.
            MSegment dhSegm0 = new MSegment(bhdPanel, sdln1, sdln2, MEnumForm.Straight, 0.0f, MEnumRotationDirection.NoRotation);
            dhSegm0.SetLevel1Position(MEnumLevel1.MainDeckline);
            PanelIntersection(this.CrossSection, bhdPanel);
            DeleteOverlapSegm(this.CrossSection, bhdPanel, 1);

            //Aft end line
            bhdPanel = new MPanel("Aft end line");
            this.CrossSection.AddPanel(bhdPanel, "Deck");
            MSegment aftSegm = new MSegment(bhdPanel, sdln3, sdln2, MEnumForm.Straight, 0.0f, MEnumRotationDirection.NoRotation);
            aftSegm.SetLevel1Position(MEnumLevel1.CrossSectionEndLine);

            //Inner bottom
            if (yIB > 0.5)
            {
                // The inner bottom line spans the full outline width at yIB, and is drawn only
                // when yIB is above 0.5.
                ibln0 = this.AddNode(CrossSection, -zMax, yIB);
                ibln1 = this.AddNode(CrossSection, zMax, yIB);
                bhdPanel = new MPanel("Inner bottom");
                this.CrossSection.AddPanel(bhdPanel, "InnerBottom");
                MSegment ibSegm1 = new MSegment(bhdPanel, ibln0, ibln1, MEnumForm.Straight, 0.0f, MEnumRotationDirection.NoRotation);
                ibSegm1.SetLevel1Position(MEnumLevel1.INNERBOTT);
                PanelIntersection(this.CrossSection, bhdPanel);
                DeleteOverlapSegm(this.CrossSection, bhdPanel, 1);
            }

            return true;
        }//CreateGeometry 

    }//class
}
