/*
 * Wraps the ship's CSIS frame table for the rule interface: FrameTable answers position, spacing
 * and frame-label queries by delegating to that table. FramePosition pairs a frame label with its
 * spacing or name. Positions arrive in the table's units, labelled mm in the attributes.
 * PosOfFrame0 and DistFromAPinM divide by 1000 to give metres, while GetPosOfFrameNo does not.
 * Failures are handled per member: some return 0.0 or "N/A", some swallow exceptions, and some
 * pass the table's result straight through.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class ListFramePosition : List<FramePosition>
    {
    }

    public class FramePosition
    {
        private string _frame;
        private double _distM;
        private double _spacing;
        private Ship _ship;
        private string _frameName = "";

        public FramePosition(Ship ship, string frame, string frameName)
        {
            _ship = ship;
            _frame = frame;
            _frameName = frameName;
            _distM = 0.0;
            _spacing = 0.0;
        }

        /// <summary>
        /// Used by FramespaceList, which has a spacing per row but no name, so FrameName is left
        /// empty.
        /// </summary>
        public FramePosition(Ship ship, double spacing, string frame)
        {
            _ship = ship;
            _frame = frame;
            _frameName = "";
            _distM = 0.0;
            _spacing = spacing;
        }

        [RuleInterfaceVisible("Frame", "string", false, "Frame as string")]
        public string Frame
        {
            get
            {
                return _frame;
            }
            set
            {
                _frame = value;
            }
        }

        [RuleInterfaceVisible("FrameName", "string", false, "Frame name as string")]
        public string FrameName
        {
            get
            {
                return _frameName;
            }
            set
            {
                _frameName = value;
            }
        }

        [RuleInterfaceVisible("DistFromAP", "double", false, "Dist From AP in m")]
        public double DistFromAPinM
        {
            // Recomputed from the frame label on every read, so changing Frame changes this value.
            get
            {
                return distAP(_frame);
            }
            set
            {
                _distM = value;
            }
        }

        [RuleInterfaceVisible("FrameSpacing", "double", false, "Frame spacing [mm]")]
        public double FrameSpacing
        {
            get
            {
                return _spacing;
            }
            set
            {
                _spacing = value;
            }
        }

        /// <summary>
        /// Looks up the frame's position and divides by 1000, so 45000 becomes 45.0. The lookup's
        /// error text is not inspected, so the result is whatever position the call wrote.
        /// </summary>
        private double distAP(string frameNo)
        {
            double pos = 0.0;
            string error = "";
            _ship.CsisShip.FrameTable.GetPosOfFrameNo(frameNo, out pos, out error);
            return pos/1000.0;
        }
    }

    /// <summary>
    /// Container for Frame Table for Hull
    /// </summary>
    [RuleInterfaceVisible("FrameTable", "object", false, "FrameTable")]
    public class FrameTable
    {
        private Ship _ship;

        public FrameTable(Ship ship)
        {
            _ship = ship;
            Init();
        }

        private void Init()
        {
        }

        [RuleInterfaceVisible("RowsCount", "int", false, "No of rows in the frame table")]
        public int RowsCount
        {
            get
            {
                // Queried live from the table on every read, so a loop condition using it asks the
                // table on each iteration.
                return _ship.CsisShip.FrameTable.GetNumberOfRowsInTable();
            }
        }

        [RuleInterfaceVisible("GetPosOfFrameNo", "object", false, "GetPosOfFrameNo [mm]")]
        public double GetPosOfFrameNo(string frameNo)
        {
            double pos = 0.0;
            string error = "";
            _ship.CsisShip.FrameTable.GetPosOfFrameNo(frameNo, out pos, out error);
            // Any error text turns the result into 0.0, so callers cannot tell a failed lookup
            // from a frame at position 0. Unlike PosOfFrame0, the value is not divided by 1000.
            if (error.Length > 0)
                return 0.0;
            return pos;
        }

        [RuleInterfaceVisible("PosOfFrame0", "double", false, "PosOfFrame0 [m]")]
        public double PosOfFrame0
        {
            get { return GetPosOfFrame0(); }
        }

        [RuleInterfaceVisible("Frame0Offset", "double", false, "Offset of Frame0 [mm]")]
        public double Frame0Offset
        {
            get { return _ship.CsisShip.FrameTable.GetFrame0Offset(); }
        }

        [RuleInterfaceVisible("Frame0Rel2", "string", false, "Frame 0 is relative to: AP or FP")]
        public string Frame0Rel2
        {
            get { return _ship.CsisShip.FrameTable.IsFrame0RelativToAP() ? "A.P." : "F.P."; }
        }

        [RuleInterfaceVisible("FrameNosDirection", "string", false, "Frame Nos increase in direction: Fwd or Aft")]
        public string FrameNosDirection
        {
            get { return _ship.CsisShip.FrameTable.IsFrameNosFwd() ? "Fwd" : "Aft"; }
        }

        [RuleInterfaceVisible("GetFrameSpacingAtRow", "bool", false, "GetFrameSpacingAtRow")]
        public bool GetFrameSpacingAtRow(int row, out string frame, out double spacing)
        {
            // The table's error text is dropped, and only its boolean result is returned.
            string error = "";
            frame = "";
            spacing = 0.0;
            return _ship.CsisShip.FrameTable.GetFrameAndSpacingAtRow(row, out frame, out spacing, out error);
        }

        [RuleInterfaceVisible("FramespaceList", "List", false, "Frame spacings: Frame, spacing [mm]")]
        public ListFramePosition FramespaceList()
        {
            ListFramePosition fpl = new ListFramePosition();
            if (RowsCount > 0)
            {
                string frame = "";
                string error = "";
                double space = 0.0;

                // Rows run from 1 to RowsCount inclusive. A row whose lookup throws is skipped.
                // The lookup's result and error text are not checked, so a row that fails without
                // throwing is still added with the values it wrote.
                for (int i = 1; i <= RowsCount; i++)
                {
                    try
                    {
                        _ship.CsisShip.FrameTable.GetFrameAndSpacingAtRow(i, out frame, out space, out error);
                        fpl.Add(new FramePosition(_ship, space, frame));
                    }
                    catch
                    { }
                }
            }
            return fpl;
        }

        private double GetPosOfFrame0()
        {
            // Frame 0 is looked up by the label "#0". If the lookup throws, the exception is
            // swallowed and x, normally still 0.0, gives 0.0 m.
            string frame0 = "#0";
            double x = 0.0;
            string error = "";

            try
            {
                _ship.CsisShip.FrameTable.GetPosOfFrameNo(frame0, out x, out error);
            }
            catch
            { }

            return x/1000.0;
        }

        [RuleInterfaceVisible("GetFrameAtXpos", "string", false, "GetFrameAtXpos in mm")]
        public string GetFrameAtXpos(double xPos)
        {
            string frame = "";
            string error = "";
            _ship.CsisShip.FrameTable.GetFrameNoAtPos(xPos, out frame, out error);

            // Returns the literal "N/A" instead of a frame label whenever the table reports an
            // error.
            return error.Length > 0 ? "N/A" : frame;
        }

        public CsisFrameTable CsisShipFrameTable
        {
            get { return _ship.CsisShip.FrameTable; }
        }

        public bool GetFramePosAftAndFwdOfPos(double xPosInMillimeter, out double xPosFrameAft, out double xPosFrameFwd)
        {
            // Passes the input, in millimetres by its name, straight to the table and returns the
            // table's boolean result.
            return _ship.CsisShip.FrameTable.GetFramePosAftAndFwdOfPos(xPosInMillimeter, out  xPosFrameAft,
                                                                       out xPosFrameFwd);
        }
    }
}
