/*
 * Builds side stringers in the current cross section from the stringer rows of the ship data set.
 * Execute runs CreateCSStringers, which checks the ship data, the cross-section rows and the main
 * dimensions. It then finds the row whose script ID matches the current cross-section extent and
 * hands it to CreateGeometry. CreateGeometry calls SideStringers once for each stringer row tied
 * to that position, and each call adds one straight panel between the outer shell and the inner
 * side at the stringer height. Validation failures go to _errorMsg, and exceptions go to
 * CsComponent.Errors.
 */
using System;
using System.Data;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public class CreateStringers : GeometryBase
    {
        /// <summary>
        /// Journalize casts this to MCrossSection, so it must hold one before journaling.
        /// </summary>
        private object _csobj;
        private string _frameStart;
        private string _frameEnd;

        private ShipDataDS shipDataset;

        public object Csobj { get => _csobj; set => _csobj = value; }
        public string FrameStart { get => _frameStart; set => _frameStart = value; }
        public string FrameEnd { get => _frameEnd; set => _frameEnd = value; }

        /// <summary>
        /// Public method for Nauticus command call
        /// </summary>  
        public bool CreateCSStringers(double xPos)
        {
            ShipDataDS shipData = Ship.ShipData.DataSet;

            if (shipData == null)
            {
                _errorMsg.Append("Ship data not defined.");
                return false;
            }

            int xNumPos = shipData.CCrossSectPositions.Rows.Count;

            if (xNumPos <= 0)
            {
                _errorMsg.Append("No cross sections are defined.");
                return false;
            }

            ShipDataDS.CVesselPrincipleDataAttr mainDim = null;
            try
            {
                // Only the first principal-data row is used; if reading it throws, for example
                // because the table is empty, the error is reported and nothing is built.
                mainDim = shipData.CVesselPrincipleDataAttrTable[0];
            }
            catch
            {
                _errorMsg.Append("Main Dimensions not valid!\n" +
                    "Please check the \"Edit Ship Data\\Main Dimensions\" input form.");
                return false;
            }

            // Positions are matched by script ID; xPos appears only in the failure message below.
            string sID = CsComponent.Commands.CurrentCrossSectionExtent.ScriptId;

            for (int n = 0; n < xNumPos; n++)
            {
                ShipDataDS.CCrossSectPositionsRow row = ((ShipDataDS.CCrossSectPositionsRow)shipData.CCrossSectPositions.Rows[n]);

                // Rows without a script ID are skipped, and the first matching row decides the
                // result.
                if (row != null && !row.IsmScriptIDNull())
                {
                    if (sID == row.mScriptID)
                    {
                        return CreateGeometry(shipData,  row, mainDim);
                    }
                }
            }

            _errorMsg.Append("Cross section is not defined at position " + xPos.ToString() + ".");
            return false;
        }

        /// <summary>
        /// Calculation of structure in actual position
        /// </summary>
        private bool CreateGeometry(ShipDataDS shipData, ShipDataDS.CCrossSectPositionsRow row, ShipDataDS.CVesselPrincipleDataAttr mainDim)
        {
            // Stringers are numbered from 1 in the order their rows appear in the table.
            int n = 1;
            double fldZ = -1;

            shipDataset = (ShipDataDS)row.Table.DataSet;
            //Side Stringers
            foreach (ShipDataDS.CStringersRow stringers in shipDataset.CStringers)
            {
                if (stringers.CCrossSectPositions_Id == row.CCrossSectPositions_Id)
                {
                    // If parsing fails, TryParse sets fldZ to 0, so the stringer is placed at
                    // height 0.
                    double.TryParse(stringers._Z_Pos.ToString(), out fldZ);

                    // The fallback side position is half the breadth scaled by 1000; for example,
                    // mB 32 gives 16000.
                    SideStringers(n++, CrossSection, fldZ, stringers.Name, mainDim.mB * 1000 / 2);
                }
            }
            // Returns true even when no stringer row matched or every stringer was skipped.
            return true;
        }

        private void SideStringers(int iStringer, MCrossSection currentCrossSection, double fZ, string sIDText, double fModellWidth)
        {
            int iSideShellSide = -1;
            double fdmax = 0.0;
            double fdDist = 0.0;

            MPanel npanObject = null;
            MPanel sidePanel = null;

            MNode node = null;
            MNode newNode = null;

            MSegment sideSeg = null;

            double fldZ = fZ;
            if (sIDText == "")
                sIDText = "Stringer %ld" + ((long)fldZ).ToString();
            MPoint crossPoint = new MPoint();

            // If an outer shell exists at this height on side 1, the start node is where a
            // horizontal line at Z meets that shell panel; otherwise a new node is placed at the
            // half-breadth.
            if (currentCrossSection.FindOuterShellAtHeight(1, false, fldZ, out fdDist, out sidePanel, out sideSeg))
            { node = LineIntersection(currentCrossSection, sidePanel, 1, fldZ, 0, MEnumLineDirection.Horizontal, fldZ, true, ref crossPoint, ref iSideShellSide, ref fdmax); }
            else
            { node = AddNode(currentCrossSection, fModellWidth, fldZ); }

            // Without an inner side panel at the same height, the method returns and nothing is
            // added.
            currentCrossSection.FindInnerSideAtHeight(1, false, fldZ, ref fdDist, ref npanObject, ref sideSeg);
            if (npanObject == null) { return; }

            if (node == null)
                return;
            // The end node is where the same horizontal line meets the inner side panel.
            newNode = LineIntersection(currentCrossSection, npanObject, 1, fldZ, 0, MEnumLineDirection.Horizontal, fldZ, true, ref crossPoint, ref iSideShellSide, ref fdmax);

            if (newNode == null)
                return;

            MPanel stringerPanel = new MPanel(sIDText);
            string stringerName = "Stringer" + iStringer.ToString();

            // CrossSection is the object CreateGeometry passed in as currentCrossSection, and the
            // panel is registered under the key "Stringer" plus its number.
            CrossSection.AddPanel(stringerPanel, stringerName);
            MSegment stringer = new MSegment(stringerPanel, node, newNode, MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
            stringer.Level1Position = MEnumLevel1.TankWellBoundary;
            stringer.Level2Position = MEnumLevel2.TankSideStringerOrLongStiffenerInWell;
            // Intersections with existing panels are resolved first, and overlapping segments of
            // the new panel are removed afterwards.
            PanelIntersection(currentCrossSection, stringerPanel);
            DeleteOverlapSegm(currentCrossSection, stringerPanel, 1);
        }
        /// <summary>
        /// Public method for Nauticus command call
        /// </summary>  
        public override bool Execute()
        {
            bool didExecute = true;

            try
            {
                // An exception sets didExecute to false and is reported through
                // CsComponent.Errors.
                didExecute = CreateCSStringers(X_Pos);
            }
            catch (Exception exp)
            {
                didExecute = false;
                if (CsComponent != null)
                {
                    CsComponent.Errors.Add(new GALDALOR.Common.Message(exp));
                }
            }
            return (didExecute);
        }
        /// <summary>
        /// Execute does not check these preconditions itself, so callers are expected to consult
        /// CanExecute first.
        /// </summary>
        public override bool CanExecute()
        {
            if (CrossSection == null)
                return false;

            if (X_Pos == MConst.DOUBLE_UNDEFINED)
                return false;

            return true;
        }

        /// <summary>
        /// Journalize CreateSideStringers command
        /// </summary>
        public override void Journalize(string journalFile)
        {

            MCrossSection csect = (MCrossSection)_csobj;
            // The journal entry records the cross-section script ID and the two frame strings,
            // which this class uses nowhere else.
            JournalFileWrite(journalFile, 
                $"CrossSection.Commands.CreateSideStringers({csect.ScriptId},\"{_frameStart}\",\"{_frameEnd}\");");


        }
    }
}
