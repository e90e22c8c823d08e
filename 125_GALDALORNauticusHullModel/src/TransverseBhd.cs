/*
 * Defines plain value holders for wash bulkheads and tug contact zones. It also defines
 * TugContactData, which loads the ship's tug contact zones once in its constructor and then
 * reports whether a vertical span at a longitudinal position overlaps any of them.
 */
using System.Collections.Generic;
using System.Data;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{    
    public class TransverseWashBhd
    {
        public double XPos { get; set; }
        public double HeightFromBL { get; set; }
        /// <summary>
        /// Distance from wash bulkhead to 1st web frame. Value will be negative if web frame is aft of wash bulkhead
        /// </summary>
        public double DistanceTo1stWebFrame { get; set; }

        public TransverseWashBhd(double xPos, double heightFromBL, double distTo1stWebframe)
        {
            XPos = xPos;
            HeightFromBL = heightFromBL;
            DistanceTo1stWebFrame = distTo1stWebframe;
        }
    }

    public class TransverseWashBhdHSLC
    {
        public double XPos { get; set; }
        public double HeightFromBL { get; set; }
        /// <summary>
        /// Distance from wash bulkhead to 1st web frame. Value will be negative if web frame is aft of wash bulkhead
        /// </summary>
        public double DistanceTo1stWebFrame { get; set; }

        /// <summary>
        /// HeightFromBL is not set by this constructor and stays 0 until it is assigned.
        /// </summary>
        public TransverseWashBhdHSLC(double xPos, double distTo1stWebframe)
        {
            XPos = xPos;
            DistanceTo1stWebFrame = distTo1stWebframe;
        }
    }

    [RuleInterfaceVisible("TugContactData", "object", false, "Tug contact data")]
    public class TugContactData
    {
        Ship _ship;
        /// <summary>
        /// Filled only in the constructor, so later changes to the tug contact table are not
        /// reflected.
        /// </summary>
        public List<TugContactZone> _tugContactZones;

        public TugContactData(Ship ship)
        {
            _ship = ship;

            _tugContactZones = new List<TugContactZone>();
            foreach (CTugContactZonesRow row in _ship.CsisShip.ShipData.DataSet.CTugContactZones)
            {
                // Rows that are detached, deleted or missing any of the four bounds are skipped,
                // so each stored zone has all of its limits.
                if (row.RowState == DataRowState.Detached || row.RowState == DataRowState.Deleted)
                    continue;
                if (row.IsmXaftNull() == true)
                    continue;
                if (row.IsmXfwdNull() == true)
                    continue;
                if (row.IsmZminNull() == true)
                    continue;
                if (row.IsmZmaxNull() == true)
                    continue;
                // Each bound is multiplied by 1000 so the zone holds millimetre values matching
                // the units of IsInTugContactZone's arguments.
                TugContactZone zone = new TugContactZone(row.mXaft * 1000.0, row.mXfwd * 1000.0, row.mZmin * 1000.0, row.mZmax * 1000.0);
                _tugContactZones.Add(zone);
            }
        }

        public bool IsInTugContactZone(double xPosInmm, double zMinInmm, double zMaxInmm)
        {
            foreach (TugContactZone zone in _tugContactZones)
            {
                // X is tested inclusively at both ends, but the z test is strict, so a span that
                // only touches a zone edge does not count. Example: zone z 2000 to 5000 mm with
                // query 5000 to 6000 mm gives false; query 4999 to 6000 mm gives true. The first
                // overlapping zone returns immediately.
                if ((xPosInmm >= zone.XAftInmm) && (xPosInmm <= zone.XFwdInmm))
                {
                    // region between in z overlaps 
                    if ((zMinInmm < zone.ZMaxInmm) && (zMaxInmm > zone.ZMinInmm))
                        return true;
                }
            }

            return false;
        }
    }


    public class TugContactZone
    {
        public double XAftInmm { get; set; }
        public double XFwdInmm { get; set; }
        public double ZMinInmm { get; set; }
        public double ZMaxInmm { get; set; }

        public TugContactZone(double xAftInmm, double xFwdInmm, double zMinInmm, double zMaxInmm)
        {
            XAftInmm = xAftInmm;
            XFwdInmm = xFwdInmm;
            ZMinInmm = zMinInmm;
            ZMaxInmm = zMaxInmm;
        }
    }
}
