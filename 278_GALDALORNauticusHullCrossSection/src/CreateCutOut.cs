/*
 * A command that creates a cut-out on a panel, or replaces an existing one when CutOutIsSelected
 * is set. Execute finds the panel by script id, deletes PreviousCutOut while editing, and then
 * builds the new cut-out. The placement mode (segment, panel, node or stiffener) sets where it
 * starts, and Breadth sets how far it runs along the panel curve. The result is kept in _cutout,
 * which Journalize uses to write a CreateCutOut or EditCutOut line and UnExecute uses to delete it
 * again.
 */
using System;
using System.Globalization;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    internal class CreateCutOut : GeometryBase
    {
        private MEnumCutOutplacement _selectedIs;

        /// <summary>
        /// Set only when CreateCutOutObject succeeds. Journalize writes nothing while it is null.
        /// </summary>
        private MCutOut _cutout;
        private MCutOut _previousCutOut = null;

        #region Visual Designer variables
        private MSegment _currentSegment;
        #endregion

        #region Visual Designer variables
        private bool _segmentIsSelected;
        private bool _cutOutIsSelected;
        #endregion

        #region Visual Designer variables
        private double _distFrom;
        #endregion

        #region Visual Designer variables
        private int _selectedNodeNr;
        #endregion

        #region Visual Designer variables
        private int _selectedStiffenerNr;
        #endregion

        #region Visual Designer variables
        private double _breadth;
        #endregion

        #region Commnads parameters
        private string selectedCutOut;
        private string panelScriptId = null;
        #endregion

        /// <summary>
        /// The cut-out that Execute deletes before building its replacement. It must be set when
        /// CutOutIsSelected is true.
        /// </summary>
        public MCutOut PreviousCutOut
        {
            get { return _previousCutOut; }
            set { _previousCutOut = value; }
        }
        #region Commnads parameters
        /// <summary>
        /// Compared case-insensitively against the panel script ids in Execute and UnExecute.
        /// </summary>
        public string PanelScriptId
        {
            get
            {
                return panelScriptId;
            }
            set
            {
                panelScriptId = value;
            }
        }
        #endregion

        #region Commnads parameters
        /// <summary>
        /// True means this command edits an existing cut-out rather than creating a new one. This
        /// changes how Execute, UnExecute and Journalize behave.
        /// </summary>
        public bool CutOutIsSelected
        {
            get
            {
                return _cutOutIsSelected;
            }
            set
            {
                _cutOutIsSelected = value;
            }
        }
        #endregion

        #region Commnads parameters
        public string SelectedCutOut
        {
            get
            {
                return selectedCutOut;
            }
            set
            {
                selectedCutOut = value;
            }
        }
        #endregion

        #region Visual Designer Parameter
        /// <summary>
        /// Distance along the panel curve from the chosen node or stiffener to the start of the
        /// cut-out. Not used for segment or panel placement.
        /// </summary>
        public double DistFrom
        {
            get
            {
                return _distFrom;
            }
            set
            {
                _distFrom = value;
            }
        }
        #endregion

        #region Visual Designer Parameter
        public int SelectedStiffenerNr
        {
            get
            {
                return _selectedStiffenerNr;
            }
            set
            {
                _selectedStiffenerNr = value;
            }
        }
        #endregion

        #region Visual Designer Parameter
        public MEnumCutOutplacement SelectedIs
        {
            get
            {
                return _selectedIs;
            }
            set
            {
                _selectedIs = value;
            }
        }
        #endregion

        #region Visual Designer Parameter
        public MSegment CurrentSegment
        {
            get
            {
                return _currentSegment;
            }
            set
            {
                _currentSegment = value;
            }
        }
        #endregion

        #region Visual Designer Parameter
        /// <summary>
        /// For Node placement, this is an index into panel.Segments. For Stiffener placement, it is
        /// compared with the stiffener's number-valued Name. Journalize resets it to -1 for other
        /// modes.
        /// </summary>
        public int SelectedNodeNr
        {
            get
            {
                return _selectedNodeNr;
            }
            set
            {
                _selectedNodeNr = value;
            }
        }
        #endregion

        #region Visual Designer Parameter
        public double Breadth
        {
            get
            {
                return _breadth;
            }
            set
            {
                _breadth = value;
            }
        }
        #endregion

        #region Visual Designer Parameter
        /// <summary>
        /// CreateCutOutObject does nothing and returns false unless this is true and CurrentSegment
        /// is set.
        /// </summary>
        public bool SegmentIsSelected
        {
            get
            {
                return _segmentIsSelected;
            }
            set
            {
                _segmentIsSelected = value;
            }
        }
        #endregion

        /// <summary>
        /// Undo. An edit is undone through CreateSimpleScriptUndo and reports false. A new cut-out
        /// is deleted with journaling and command listing turned off. Any exception gives false.
        /// </summary>
        public bool UnExecute()
        {
            try
            {
                if (CutOutIsSelected)
                {
                    CsComponent.Commands.CreateSimpleScriptUndo();
                    return false;
                }
                foreach (MPanel panel in CrossSection.Panels)
                {
                    if (panel.ScriptId.ToLower() == panelScriptId.ToLower())
                    {
                        CsComponent.Commands.CurrentPanel = panel;
                        break;
                    }
                }
                CsComponent.Commands.DoJournalize = false;
                CsComponent.Commands.AddToCommandList = false;
                try
                {
                    CsComponent.Commands.DeleteCutOut(_cutout.ScriptId, _cutout.Panel.ScriptId);
                }
                finally
                {
                    // Both flags are set back to true afterwards, whatever they were before.
                    CsComponent.Commands.AddToCommandList = true;
                    CsComponent.Commands.DoJournalize = true;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        public CreateCutOut()
        {

        }

        public override void Journalize(string journalFile)
        {
            // The node number only has meaning for node or stiffener placement, so -1 is written
            // for the other modes.
            if (_selectedIs != MEnumCutOutplacement.Node && _selectedIs != MEnumCutOutplacement.Stiffener)
                SelectedNodeNr = -1;

            if (_cutout == null)
                return;

            if (_cutOutIsSelected)
            {
                // Breadth and _distFrom use invariant culture so the script parses everywhere.
                string scriptCommand = "var " + _cutout.ScriptId + " = EditCutOut(" + _cutout.Breadth.ToString(CultureInfo.InvariantCulture) + ", \"" + _cutout.Panel.ScriptId + "\",\"" + _currentSegment.ScriptId + "\", " + _selectedNodeNr + ", " + _distFrom.ToString(CultureInfo.InvariantCulture) + ", MEnumCutOutplacement." + SelectedIs.ToString() + ", \"" + selectedCutOut + "\");";
                HullCommandBase.JournalFileWrite(journalFile, scriptCommand);
            }
            else
            {
                string scriptCommand = "var " + _cutout.ScriptId + " = CreateCutOut(" + _cutout.Breadth.ToString(CultureInfo.InvariantCulture) + ", \"" + _cutout.Panel.ScriptId + "\",\"" + _currentSegment.ScriptId + "\", " + _selectedNodeNr + ", " + _distFrom.ToString(CultureInfo.InvariantCulture) + ", MEnumCutOutplacement." + SelectedIs.ToString() + ");";
                HullCommandBase.JournalFileWrite(journalFile, scriptCommand);
            }
        }



        public override bool Execute()
        {
            // With no break, the last panel whose id matches becomes the current panel.
            foreach (MPanel panel in CrossSection.Panels)
            {
                if (panel.ScriptId.ToLower() == panelScriptId.ToLower())
                {
                    CsComponent.Commands.CurrentPanel = panel;
                }
            }
            if (CutOutIsSelected)
            {
                // Only flags that were on are turned off and then back on. This way, deleting the
                // old cut-out is neither journalled nor listed, and a caller that had them off
                // keeps them off.
                bool toAddCommandList = false;
                bool toDoJournalize = false;
                if (CsComponent.Commands.AddToCommandList)
                {
                    CsComponent.Commands.AddToCommandList = false;
                    toAddCommandList = true;
                }
                if (CsComponent.Commands.DoJournalize)
                {
                    CsComponent.Commands.DoJournalize = false;
                    toDoJournalize = true;
                }
                CsComponent.Commands.DeleteCutOut(PreviousCutOut.ScriptId, PreviousCutOut.Panel.ScriptId);
                if (toAddCommandList)
                {
                    CsComponent.Commands.AddToCommandList = true;
                }
                if (toDoJournalize)
                {
                    CsComponent.Commands.DoJournalize = true;
                }
            }
            return CreateCutOutObject(CsComponent.Commands.CurrentCrossSection, CsComponent.Commands.CurrentPanel);
        }

        /// <summary>
        /// Returns true once a segment is selected and, in stiffener mode, the stiffener is found,
        /// even if no cut-out was built. _cutout is set only when both curve points are found. A
        /// start point is found first and then an end point Breadth further along the curve.
        /// </summary>
        private bool CreateCutOutObject(MCrossSection currentCrossSection, MPanel currentPanel)
        {
            bool insertAfterSel;
            MPoint sP, eP;
            MPanel panel;
            MSegment segment;
            MCutOut cutOut;
            if (SegmentIsSelected)
            {
                insertAfterSel = true;
                segment = _currentSegment;
                double de = segment.Panel.curLen(segment.StartPoint);
                double dl = segment.Panel.curLen(segment.EndPoint);
                panel = segment.Panel;
                // panel is the selected segment's panel, so the placement below is measured along
                // that panel's curve.
                int segId = panel.Segments.Count;
                cutOut = null;
            }
            else
            {
                return false;
            }

            int stiffId = panel.Stiffeners.Count;

            MPoint newPoint = new MPoint();
            // Starts as non-zero, so a mode that finds no start point never builds a cut-out. A
            // return of 0 from curNewPoint is treated as success.
            int errPar = 1; // error parameter
            if (_selectedIs == MEnumCutOutplacement.Segment)
            {
                sP = segment.StartPoint;
                eP = segment.EndPoint;

                int ytest = -1;
                // Centres the cut-out on the segment. For example, a segment 2000 long with
                // Breadth 400 puts the start 2000/2 − 400/2 = 800 along the curve from the start
                // point and the end at 1200.
                errPar = panel.curNewPoint(
                    sP,
                    panel.curLen(sP, eP) / 2 - (Breadth) / 2,
                    MEnumDistRef.DISTCURVE,
                    newPoint, ref ytest);
            }
            else if (_selectedIs == MEnumCutOutplacement.Panel)
            {
                sP = panel.StartPoint;
                eP = panel.EndPoint;
                int ytest = -1;
                // The same centring, measured over the whole panel from its start point to its end
                // point.
                errPar = panel.curNewPoint(
                        sP,
                        panel.curLen(sP, eP) / 2 - (Breadth) / 2,
                        MEnumDistRef.DISTCURVE,
                        newPoint, ref ytest);
            }
            else if (_selectedIs == MEnumCutOutplacement.Node)
            {
                // _selectedNodeNr must be a valid index into panel.Segments. The start of that
                // segment is the reference node.
                MPoint nodePos = panel.Segments[_selectedNodeNr].StartPoint;
                int ytest = -1;
                errPar = panel.curNewPoint(
                            nodePos,
                            DistFrom,
                            MEnumDistRef.DISTCURVE,
                            newPoint, ref ytest);
            }
            else if (SelectedIs == MEnumCutOutplacement.Stiffener)
            {
                // A number of 0 or less skips the search, so errPar stays 1 and no cut-out is
                // made.
                if (_selectedNodeNr > 0)
                {
                    MStiffener selectedStiff = null;
                    foreach (MStiffener stiff in panel.Stiffeners)
                    {
                        // int.Parse throws if a stiffener's Name is not an integer string.
                        if (int.Parse(stiff.Name) == SelectedNodeNr)
                        {
                            selectedStiff = stiff;
                            break;
                        }
                    }
                    if (selectedStiff == null)
                    {
                        CsComponent.Errors.Add(new Message("Stiffener not found", String.Empty, MessageType.Warning, null));
                        return false;
                    }
                    MPoint nodePos = selectedStiff.StartPoint;
                    int ytest = -1;
                    errPar = panel.curNewPoint(
                                nodePos,
                                DistFrom,
                                MEnumDistRef.DISTCURVE,
                                newPoint, ref ytest);
                }
            }

            if (errPar == 0)
            {
                MPoint point2 = new MPoint();
                int ytest = -1;
                // The end point is Breadth further along the curve from the start point.
                errPar = panel.curNewPoint(
                    newPoint,
                    Breadth,
                    MEnumDistRef.DISTCURVE,
                    point2, ref ytest);

                if (errPar == 0)
                {
                    if (insertAfterSel)
                    {
                        cutOut = new MCutOut(panel, newPoint, point2);
                        _cutout = cutOut;
                    }
                }
            }

            return true;
        }

    }
}
