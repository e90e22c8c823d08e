/*
 * Builds girder panels in a ship's cross-section model, running from the outer shell up to the
 * inner bottom. Execute passes X_Pos to CreateCSGirders. That method checks the ship data and the
 * main dimensions, then finds the cross-section position row whose script id matches the current
 * cross-section extent. CreateGeometry reads the girder entries of that row, adds a centre girder
 * when the row asks for one, and numbers the girders. DoubleBottomGirders then builds one vertical
 * panel per girder, between a start node on the shell and an end node on the inner bottom.
 */
using System;
using System.Collections;
using System.Data;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Commands;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public class CreateGirders : GeometryBase
    {
        /// <summary>
        /// Only Journalize reads this field, and it casts the value to MCrossSection, so it must
        /// hold one before journalizing.
        /// </summary>
        private object _csobj;
        /// <summary>
        /// The frame labels go verbatim, inside double quotes, into the journal script line;
        /// geometry creation never reads them.
        /// </summary>
        private String _frameStart;
        private String _frameEnd;

        public object Csobj
        {
            set { _csobj = value; }
            get { return _csobj; }
        }
        public String FrameStart
        {
            set { _frameStart = value; }
            get { return _frameStart; }
        }
        public String FrameEnd
        {
            set { _frameEnd = value; }
            get { return _frameEnd; }
        }

        #region ICommands Members

        public override string ToString()
        {
            return "Create Girders";
        }
        /// <summary>
        /// Exceptions are logged to CsComponent.Errors and swallowed; a throw, like a false from
        /// CreateCSGirders, reports failure.
        /// </summary>
        public override bool Execute()
        {
            bool doExecute = true;
            try
            {
                doExecute = CreateCSGirders(X_Pos);
            }
            catch (Exception ex)
            {
                doExecute = false;
                if (CsComponent != null)
                    CsComponent.Errors.Add(new GALDALOR.Common.Message(ex));
            }
            return doExecute;
        }

        /// <summary>
        /// Only checks preconditions. Ship data and matching rows are verified later, inside
        /// CreateCSGirders.
        /// </summary>
        public override bool CanExecute()
        {
            if (CrossSection == null)
                return false;

            if (X_Pos == MConst.DOUBLE_UNDEFINED)
                return false;

            return true;
        }

        public override void Journalize(string journalFile)
        {
            MCrossSection cs = (MCrossSection)_csobj;
            // Writes a script call named CreateBottomGirders with the cross-section script id and
            // the two frame labels. A quote inside a label would end up unescaped in the written
            // line.
            GALDALOR.Nauticus.Hull.Model.HullCommandBase.JournalFileWrite(journalFile, @"CrossSection.Commands.CreateBottomGirders(" + cs.ScriptId + @",""" + _frameStart + @""",""" + _frameEnd + @""");");
        }
        #endregion

        private double _xPos = MConst.DOUBLE_UNDEFINED;
        /// <summary>
        /// Returns false and appends to _errorMsg when the ship data is missing, when no positions
        /// are defined, when the main dimensions can't be read, or when no row matches. Otherwise
        /// it returns the result of CreateGeometry. xPos is used only in the final error text.
        /// </summary>
        public bool CreateCSGirders(double xPos)
        {
            ShipDataDS shipData = Ship.ShipData.DataSet;
            if (shipData == null)
            {
                _errorMsg.Append("Ship data not defined.");
                return false;
            }
            int numRows = shipData.CCrossSectPositions.Rows.Count;
            if (numRows <= 0)
            {
                _errorMsg.Append("No cross sections are defined.");
                return false;
            }
            ShipDataDS.CVesselPrincipleDataAttr mainDim = null;
            try
            {
                // Any exception while fetching the first principal-data row, such as an empty
                // table, is reported as invalid main dimensions.
                mainDim = shipData.CVesselPrincipleDataAttrTable[0];
            }
            catch
            {
                _errorMsg.Append("Main Dimensions not valid!\nPlease check the \"Edit Ship Data\\Main Dimensions\" input form.");
                return false;
            }
            // Rows are matched by script id, not by position. The first matching row wins, and
            // rows with a null script id are skipped.
            string currentSID = CsComponent.Commands.CurrentCrossSectionExtent.ScriptId;
            for (int i = 0; i < numRows; i++)
            {
                ShipDataDS.CCrossSectPositionsRow row = (ShipDataDS.CCrossSectPositionsRow)shipData.CCrossSectPositions.Rows[i];
                if (row != null && !row.IsmScriptIDNull() && currentSID == row.mScriptID)
                    return CreateGeometry(shipData, row, mainDim);
            }
            _errorMsg.Append("Cross section is not defined at position " + xPos + ".");
            return false;
        }

        private bool CreateGeometry(ShipDataDS shipData, ShipDataDS.CCrossSectPositionsRow row, ShipDataDS.CVesselPrincipleDataAttr mainDim)
        {
            bool completed = false;
            ArrayList orderedGirderEntries = GetGirdersSorted(row);
            // With the centre-girder flag set and no girder entries, a single centre girder is
            // built at 0 as Girder0. completed then tells the loop that index 0 is taken by the
            // centre girder.
            if (!row.IsmHasCenterGirderNull() && row.mHasCenterGirder)
            {
                if (orderedGirderEntries.Count <= 0)
                    this.DoubleBottomGirders(0, CrossSection, 0, "Center girder");
                completed = true;
            }
            for (int j = 0; j < orderedGirderEntries.Count; j++)
            {
                PositionEntry entry = (PositionEntry)orderedGirderEntries[j];
                string scriptPos = entry.Position;
                ShipDataDS.CGirdersRow girder = (ShipDataDS.CGirdersRow)entry.Entry;
                double posY = System.Convert.ToDouble(scriptPos);

                string sName = @"Long Girder " + posY;
                if (!girder.IsNameNull())
                    sName = girder.Name;

                // Example with the flag set and entries at 1500 and 3000: the first is not within
                // TOLERANCE of 0, so "Centre girder" becomes Girder0 at 0 and 1500 becomes
                // Girder1. The next entry, at j=1, becomes Girder2 at 3000.
                if (j == 0 & completed)
                {
                    if (Math.Abs(posY) < MConst.TOLERANCE)
                        this.DoubleBottomGirders(0, CrossSection, posY, sName);
                    else
                    {
                        this.DoubleBottomGirders(0, CrossSection, 0, "Centre girder");
                        this.DoubleBottomGirders(1, CrossSection, posY, sName);
                    }
                }
                else
                    this.DoubleBottomGirders(j + 1, CrossSection, posY, sName);
            }
            // Returns true even when no girder was built, including when a girder was skipped
            // inside DoubleBottomGirders.
            return true;
        }

        private void DoubleBottomGirders(int iGirder, MCrossSection currentCrossSection, double fY, string sIDText)
        {
            // Without an inner bottom there is nothing to end the girder on, so the call quietly
            // does nothing.
            if (currentCrossSection.GetInnerBottom() == null)
                return;

            MNode sp = null;
            MNode ep = null;
            MSegment seg = null;
            double dummy = 0;
            double Ydummy = fY;
            // An empty name falls back to a label made from the truncated coordinate, e.g. fY
            // 2750.6 gives "Bottom girder 2750".
            if (sIDText == "")
                sIDText = "Bottom girder " + (long)Ydummy;

            MPoint snapPoint = new MPoint();
            int sIndex = -1;
            double dDist = 0;

            MPanel ip = null;
            MPanel op = currentCrossSection.GetOuterShell();
            // The start node is where a vertical line at fY meets the outer shell. With no outer
            // shell, a plain node at (fY, 0) is used instead.
            if (op != null)
                sp = LineIntersection(currentCrossSection, op, 1, Ydummy, 0, MEnumLineDirection.Vertical, Ydummy, true, ref snapPoint, ref sIndex, ref dDist);
            else
                sp = AddNode(currentCrossSection, Ydummy, 0);

            // Finds the inner-bottom segment at fY. Its panel, not the whole inner bottom, is the
            // target for the end node.
            currentCrossSection.InnerBottomAt(Ydummy, ref dummy, ref seg);

            if (seg != null)
                ip = seg.Panel;
            else
                ip = null;
            // If there is no inner-bottom segment at fY, no shell intersection, or no inner-bottom
            // intersection, no panel is added.
            if (ip == null) return;
            if (sp == null) return;
            ep = LineIntersection(currentCrossSection, ip, 1, Ydummy, 0, MEnumLineDirection.Vertical, Ydummy, true, ref snapPoint, ref sIndex, ref dDist);
            if (ep == null) return;


            MPanel p = new MPanel(sIDText);

            //** the actual defintion for the structure
            string sGirder = "Girder" + iGirder;
            // Registers the panel under the key "Girder" plus the index, so each index yields a
            // distinct key.
            this.CrossSection.AddPanel(p, sGirder);
            MSegment sg = new MSegment(p, sp, ep, MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
            // Both classification levels are set, marking the segment as a double-bottom girder.
            sg.SetLevel1Position(MEnumLevel1.DoubleBottomGirders);
            sg.Level2Position = MEnumLevel2.StructuralMemberGirder;
            // clear out intersections 
            PanelIntersection(currentCrossSection, p);
            DeleteOverlapSegm(currentCrossSection, p, 1);
        }
    }  
}
