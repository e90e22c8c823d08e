/*
 * A command that adds deck panels to the current cross section from the ship data set.
 * CreateCSDecks checks the data set, the cross-section rows and the main dimensions. It then takes
 * the first cross-section row whose script id equals that of the current extent. CreateGeometry
 * passes each deck from GetDecksSorted to CreateDecks. CreateDecks builds one straight segment per
 * deck, from the centreline out to the outer shell at the deck height.
 */
using System;
using System.Data;

using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public class CreateDecksFromCS : GeometryBase
    {
        /// <summary>
        /// Journalize casts this to MCrossSection, so it must hold one when journaling.
        /// </summary>
        private object _csobj;
        private string _frameStart;
        private string _frameEnd;

        public object Csobj
        {
            get { return _csobj; }
            set { _csobj = value; }
        }

        public string FrameStart
        {
            get
            {
                return _frameStart;
            }
            set
            {
                _frameStart = value;
            }
        }

        public string FrameEnd
        {
            get
            {
                return _frameEnd;
            }
            set
            {
                _frameEnd = value;
            }
        }

        public override string ToString()
        {
            return "Create decks from crossection parameters";
        }

        /// <summary>
        /// Exceptions are not passed on. They go to CsComponent.Errors when a component is set, or
        /// to _errorMsg otherwise, and the result is false.
        /// </summary>
        public override bool Execute()
        {
            bool rVal = true;
            try
            {
                rVal = CreateCSDecks(X_Pos);
            }
            catch (Exception e)
            {
                rVal = false;
                if (CsComponent != null)
                {
                    CsComponent.Errors.Add(new Message(e));
                }
                else
                {
                    _errorMsg.Append(e.Message);
                }
            }
            return rVal;
        }

        public override bool CanExecute()
        {
            // Is there anything that can tell us if it's necessary or possible to execute anything
            if (CrossSection == null)
            {
                return false;
            }

            // DOUBLE_UNDEFINED marks an unset position, and the command refuses to run with it.
            if (X_Pos == MConst.DOUBLE_UNDEFINED)
            {
                return false;
            }

            return true;
        }

        public override void Journalize(string journalFile)
        {
            MCrossSection cs = (MCrossSection)_csobj;
            HullCommandBase.JournalFileWrite(journalFile, "CrossSection.Commands.CreateDecksFromCS(" + cs.ScriptId + ",\"" + _frameStart + "\",\"" + _frameEnd + "\");");
        }

        public bool CreateCSDecks(double xPos)
        {
            ShipDataDS shipData = Ship.ShipData.DataSet;
            if (shipData == null)
            {
                _errorMsg.Append("Ship data not defined.");
                return false;
            }

            int nrRows = shipData.CCrossSectPositions.Rows.Count;
            if (nrRows <= 0)
            {
                _errorMsg.Append("No cross sections are defined.");
                return false;
            }

            ShipDataDS.CVesselPrincipleDataAttr mainDim = null;
            try
            {
                // Any failure reading the first main-dimensions row, including an empty table,
                // becomes a message and a false result.
                mainDim = shipData.CVesselPrincipleDataAttrTable[0];
            }
            catch
            {
                _errorMsg.Append("Main Dimensions not valid!\nPlease check the \"Edit Ship Data\\Main Dimensions\" input form.");
                return false;
            }

            string extentScriptId = CsComponent.Commands.CurrentCrossSectionExtent.ScriptId;
            for (int i = 0; i < nrRows; i++)
            {
                ShipDataDS.CCrossSectPositionsRow row = (ShipDataDS.CCrossSectPositionsRow)shipData.CCrossSectPositions.Rows[i];
                // Rows match on the current extent's script id, not on xPos. xPos is only used in
                // the failure message.
                if ((row != null) && (!row.IsmScriptIDNull()) && (extentScriptId == row.mScriptID))
                {
                    return CreateGeometry(shipData, row, mainDim);
                }
            }
            _errorMsg.Append("Cross section is not defined at position " + xPos + ".");
            return false;
        }

        private bool CreateGeometry(ShipDataDS shipData, ShipDataDS.CCrossSectPositionsRow row, ShipDataDS.CVesselPrincipleDataAttr mainDim)
        {
            System.Collections.ArrayList decks = GetDecksSorted(row);
            for (int i = 0; i < decks.Count; i++)
            {
                GALDALOR.Nauticus.Hull.CsisModel.Commands.PositionEntry posEntry = (GALDALOR.Nauticus.Hull.CsisModel.Commands.PositionEntry)decks[i];
                string icPosition = posEntry.Position;
                ShipDataDS.CDecksRow deckRow = (ShipDataDS.CDecksRow)posEntry.Entry;
                string IDText = "Deck " + icPosition;
                // The deck row's Name, when present, replaces the default "Deck <position>" label.
                if (!deckRow.IsNameNull())
                {
                    IDText = deckRow.Name;
                }

                double fZ = Convert.ToDouble(icPosition);
                CreateDecks(i + 1, CrossSection, fZ, IDText, row, mainDim);
            }

            return true;
        }

        private void CreateDecks(int iDeck, MCrossSection currentCrossSection, double fZ, string sIDText, ShipDataDS.CCrossSectPositionsRow row, ShipDataDS.CVesselPrincipleDataAttr mainDim)
        {
            double z = 0.0;
            double startY = 0.0;

            z = fZ;
            // The outer end comes from the main breadth, scaled by 1000 and halved. For example,
            // mB = 32 gives startY = 16000.
            startY = mainDim.mB * 1000 / 2;

            string panelName = sIDText;
            if (sIDText == "")
            {
                // Only an empty name gets this label. For example, z = 12499.6 gives "Tween
                // deck12500", because adding 0.5 and casting to long rounds a positive height.
                panelName = "Tween deck" + (long)(z + 0.5);
            }

            MPanel panel = new MPanel(panelName);
            currentCrossSection.AddPanel(panel, panelName);

            MNode startNode = null;
            MNode endNode = null;

            startNode = AddNode(currentCrossSection, 0.0, z);

            MPanel otPanel = currentCrossSection.GetOuterShell();
            if (otPanel != null)
            {
                MPoint hitPoint = new MPoint();
                int ibseg = -1;
                double pt = 0.0;
                // The horizontal line at height z from startY is intersected with the outer shell.
                // The node found there, not startY itself, ends the deck.
                endNode = LineIntersection(
                    currentCrossSection,
                    otPanel,
                    1,
                    startY,
                    z,
                    MEnumLineDirection.Horizontal,
                    z,
                    true,
                    ref hitPoint,
                    ref ibseg,
                    ref pt);
            }
            else
            {
                // Without an outer shell, the deck ends at the half-breadth point.
                endNode = AddNode(currentCrossSection, startY, z);
            }

            MSegment segment1 = new MSegment(panel, startNode, endNode, MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
            segment1.SetLevel1Position(MEnumLevel1.WEATHERDECK);

            // Runs after the segment exists, so the new deck panel is processed together with its
            // segment against the rest of the cross section.
            PanelIntersection(currentCrossSection, panel);

            DeleteOverlapSegm(currentCrossSection, panel, 0);
        }


    }
}
