using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;

using GALDALOR.Obrezo.Hull.CrossSection;
using GALDALOR.Common;
using GALDALOR.Obrezo.Hull.CsisModel;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisModel.Commands;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;

namespace GALDALOR.Obrezo.Hull.CrossSection
{
    /// <summary>
    /// Command that creates Long. bulkheads from crosssection scrip
    /// </summary>
    public class CreateLongBulkheadsFromCS : GeometryBase
    {
        private object _csobj;

        /// <summary>
        /// The CURRENT cross section that the bulkheads are to be created in (as MCrossSection COM object).
        /// </summary>
        public object Csobj
        {
            get { return _csobj; }
            set { _csobj = value; }
        }

        private string _frameStart;
        /// <summary>
        /// start frame. 
        /// </summary>
        public string FrameStart
        {
            get { return _frameStart; }
            set { _frameStart = value; }
        }

        private string _frameEnd;
        /// <summary>
        /// end frame. 
        /// </summary>
        public string FrameEnd
        {
            get { return _frameEnd; }
            set { _frameEnd = value; }
        }

        private string _InnerBottomSideName;
        /// <summary>
        /// inner bottom side name. 
        /// </summary>
        public string InnerBottomSideName
        {
            get { return _InnerBottomSideName; }
            set { _InnerBottomSideName = value; }
        }

        /// <summary>
        /// For a MUC, this is the detailed command sting used for the audit trail
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Create Long Bulkheads from crossection parameters";
        }

        /// <summary>
        /// Executes this command i.e. creates longitudinal bulkheads
        /// </summary>
        public override bool Execute()
        {
            // Starts true; an exception caught below sets it to false and records the failure.
            bool ret = true;

            try
            {
                // X_Pos only goes into the error text; the cross section itself is found by the
                // current extent's script id.
                ret = CreateCSLongBulkheads(X_Pos);
            }
            catch (Exception e)//If we fail to execute the command, we store the error into the CsComponent
            {
                // When CsComponent is null the exception text goes to the error message instead.
                ret = false;
                if (CsComponent != null)
                    CsComponent.Errors.Add(new GALDALOR.Common.Message(e));
                else
                    _errorMsg.Append(e.Message);
            }

            return ret;
        }

        /// <summary>
        /// UMC and the audit trail use this.
        /// </summary>
        /// <returns>True is this command can be executed with the current input.</returns>
        public override bool CanExecute()
        {
            if (this.CrossSection == null)
                return false; //Command cannot be executed if no valid current cross section has been defined

            // A position left at the undefined marker means no cross section was chosen, so the
            // command is not run.
            if (X_Pos == MConst.DOUBLE_UNDEFINED)
                return false;

            return true;
        }

        /// <summary>
        /// Writes journal commands to file.
        /// </summary>
        /// <param name="journalFile">The journal file.</param>
        public override void Journalize(string journalFile)
        {
            // The cast throws when Csobj has not been set to an MCrossSection.
            MCrossSection mcs = (MCrossSection)this._csobj;
            //the framestart and frame end are text strings. need single quatation marks.
            JournalFileWrite(journalFile, "CrossSection.Commands.CreateLongBulkheadsFromCS(" + mcs.ScriptId + ",\"" + _frameStart + "\",\"" + _frameEnd + "\");");

        }



        /// <summary>
        /// creates the bhd.
        /// </summary>
        /// <param name="XPos">   . </param>
        /// <returns>  true if successful </returns>
        public bool CreateCSLongBulkheads(double XPos)
        {
            // The ship dataset supplies the cross section positions and the main dimensions the
            // bulkheads need.
            ShipDataDS ds = Ship.ShipData.DataSet;


            if (ds == null)
            {
                _errorMsg.Append("Ship data not defined.");
                return false;
            }

            // Get a datatable which conatins all crosssection positions
            int cnt = ds.CCrossSectPositions.Rows.Count;

            if (cnt <= 0)
            {
                _errorMsg.Append("No cross sections are defined.");
                return false;
            }
            //get mainDim
            ShipDataDS.CVesselPrincipleDataAttr mainDim = null;
            try
            {
                // Only the first principal data row is used; an empty table throws and is reported
                // as invalid main dimensions.
                mainDim = ds.CVesselPrincipleDataAttrTable[0];
            }
            catch
            {
                _errorMsg.Append("Main Dimensions not valid!\nPlease check the \"Edit Ship Data\\Main Dimensions\" input form.");
                return false;
            }

            string strID = CsComponent.Commands.CurrentCrossSectionExtent.ScriptId;
            // The first row whose script id matches the current extent is used; rows without a
            // script id are skipped.
            for (int iRow = 0; iRow < cnt; iRow++)
            {
                ShipDataDS.CCrossSectPositionsRow crossectPositionsrow = ds.CCrossSectPositions.Rows[iRow] as ShipDataDS.CCrossSectPositionsRow;
                if (crossectPositionsrow == null || crossectPositionsrow.IsmScriptIDNull())
                {
                    continue;
                }

                if (strID == crossectPositionsrow.mScriptID)
                {
                    // Only that matching row is built, and any later rows are not checked.
                    return CreateGeometry(ds, crossectPositionsrow, mainDim);
                }
            }
            // Reached when no row matches, including when every row lacks a script id.
            _errorMsg.Append("Cross section is not defined at position " + XPos.ToString() + ".");
            return false;
        }

        /// <summary>
        /// Creates the geometry.
        /// </summary>
        /// <param name="shipData">- Shipdataset</param>
        /// <param name="row">     The Cross section Position row.</param>
        /// <param name="mainDim"></param>
        /// <returns>  true if succeded in creating geometry </returns>
        private bool CreateGeometry(ShipDataDS shipData, ShipDataDS.CCrossSectPositionsRow row, ShipDataDS.CVesselPrincipleDataAttr mainDim)
        {
            bool cslw_has_zero = false;
            // Ordering matters: the loop below numbers the bulkheads by their index in this sorted
            // list.
            ArrayList lWbhd = GetLongBulkSorted(row);

            // Handle the centerline Bulkhead
            if (!row.IsmHasCenterLbhdNull() && row.mHasCenterLbhd)
            {
                // With an empty list the loop below does nothing, so the centreline bulkhead must
                // be made here.
                if (lWbhd.Count <= 0)
                    CreateLongBulk(0, CrossSection, 0.0, "Centre bulkhead", MEnumLevel1.LONGBHD, row, mainDim);

                // Tells the first pass of the loop to give index 0 to the centreline bulkhead.
                cslw_has_zero = true;

            }

            for (int i = 0; i < lWbhd.Count; i++)
            {
                PositionEntry posEntry = (PositionEntry)lWbhd[i];
                String csPosId = posEntry.Position;
                ShipDataDS.CLongBulkheadsRow CSlWRow = posEntry.Entry as ShipDataDS.CLongBulkheadsRow;
                string PosName = "Long Bhd " + csPosId;
                if (!CSlWRow.IsNameNull())
                    PosName = CSlWRow.Name;

                // Position text that is not numeric throws here and ends the whole command.
                double csPosValue = Convert.ToDouble(csPosId);
                // The non-short-circuit & works here because both sides are plain bools.
                if (i == 0 & cslw_has_zero)//Corner case. CL LW (zero) can make the first LW "longitudinal"
                {
                    // A first entry at zero is itself the centreline and takes index 0, so no
                    // second centre panel is made.
                    if (Math.Abs(csPosValue) < MConst.TOLERANCE)
                    {
                        CreateLongBulk(0, CrossSection, csPosValue, PosName, MEnumLevel1.LONGBHD, row, mainDim);
                    }
                    else
                    {
                        // Otherwise the centreline goes in first, and the first off-centre
                        // bulkhead shifts to index 1 while later ones keep i + 1.
                        CreateLongBulk(0, CrossSection, 0.0, "Centre bulkhead", MEnumLevel1.LONGBHD, row, mainDim);
                        CreateLongBulk(1, CrossSection, csPosValue, PosName, MEnumLevel1.LONGBHD, row, mainDim);
                    }
                }
                else
                    CreateLongBulk(i + 1, CrossSection, csPosValue, PosName, MEnumLevel1.LONGBHD, row, mainDim);
            }

            return true;
        }

        private void CreateLongBulk(int iLongBulk, MCrossSection currentCrossSection, double fY, String sIDText, MEnumLevel1 type,
            ShipDataDS.CCrossSectPositionsRow row, ShipDataDS.CVesselPrincipleDataAttr mainDim)
        {

            double lw_xpos_val, lw_endShell;
            String panel_name = "";

            lw_xpos_val = fY;
            // The bulkhead runs from z = 0 up to the moulded depth, stored in metres and used in
            // millimetres; D = 20.5 gives 20500.
            lw_endShell = mainDim.mD * 1000;

            MPanel panel = null;
            MEnumLevel1 panel_side = 0;

            switch (type)
            {
                case MEnumLevel1.LONGBHD:
                    // Positions within tolerance of zero count as the centreline and get a fixed
                    // name instead of a number.
                    if (Math.Abs(fY) < MConst.TOLERANCE)//CL BHD
                        panel_name = "CL Bulkhead";
                    else
                        panel_name = "Long. Bulkhead " + ((long)(lw_xpos_val + 0.5)).ToString();
                    panel_side = MEnumLevel1.LONGBHD;
                    break;
                case MEnumLevel1.INNERSIDE:
                    panel_name = "Inner Side" + ((long)(lw_xpos_val + 0.5)).ToString();
                    panel_side = MEnumLevel1.INNERSIDE;
                    break;
                default:
                    break;
            }

            // add the new boundary
            panel = new MPanel(panel_name);
            // The panel has to be in the section before the segment and the intersection steps
            // below can use it.
            currentCrossSection.AddPanel(panel, panel_name);

            // add two nodes at the intersections with the border
            MNode nodeBegin, nodeEnnd;
            MPanel boundaryPanel = currentCrossSection.GetOuterShell();

            if (boundaryPanel != null)
            {
                MPoint intersecPointFlat = new MPoint();
                Int32 nInters = -1;
                double minDist = 0;
                // Both ends come from a vertical line at y = position meeting the outer shell, so
                // the bulkhead stops on the hull instead of at fixed heights.
                nodeBegin = LineIntersection(currentCrossSection, boundaryPanel, 1, lw_xpos_val, 0, MEnumLineDirection.Vertical,
                    lw_xpos_val, true, ref intersecPointFlat, ref nInters, ref minDist);
                nodeEnnd = LineIntersection(currentCrossSection, boundaryPanel, 0, lw_xpos_val, lw_endShell, MEnumLineDirection.Vertical,
                    lw_xpos_val, true, ref intersecPointFlat, ref nInters, ref minDist);
            }
            else
            {
                // With no outer shell the ends are free nodes at z = 0 and at the depth.
                nodeBegin = AddNode(currentCrossSection, lw_xpos_val, 0);
                nodeEnnd = AddNode(currentCrossSection, lw_xpos_val, lw_endShell);
            }

            MSegment segment = new MSegment(panel, nodeBegin, nodeEnnd, MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
            segment.SetLevel1Position(panel_side);
            // Splits the crossing panels where the new bulkhead meets them, before overlapping
            // segments are removed.
            PanelIntersection(currentCrossSection, panel);

            // delete potential overlapped segments
            DeleteOverlapSegm(currentCrossSection, panel, 0);
        }
    }
}
