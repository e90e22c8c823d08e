/*
 * Gives rule code access to the ship's transverse bulkheads: a sorted list of their frame
 * positions, a count, a nearest-bulkhead lookup by longitudinal position, the web frame positions
 * around a bulkhead, and its stringers sorted by height. Bulkhead positions are stored as frame
 * numbers and converted to metres through the ship's frame table, while stringer values are
 * divided by 1000 into metres. The count depends on state left by ListOfTrvBhds, so it reflects
 * that method's filtering only after the list has been built at least once.
 */
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using System;
using System.Collections.Generic;
using System.Data;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class TrvBhds
    {
        private Ship _ship;
        /// <summary>
        /// Set only by ListOfTrvBhds and read by TrvBhdsCount.
        /// </summary>
        private int _bhdsCount = 0;

        public TrvBhds(Ship ship)
        {
            _ship = ship;
        }

        [RuleInterfaceVisible("ListOfTrvBhds", "List", false, "List of Trv Bulkheads. Frame, Name and distAP[m]")]
        public ListFramePosition ListOfTrvBhds()
        {
            ListFramePosition trvBhds = new ListFramePosition();

            var shipData = _ship.CsisShip.ShipData.DataSet;

            // Reset before the early return, so an empty or missing data set leaves the count at
            // zero and TrvBhdsCount falls back to the raw row count.
            _bhdsCount = 0;

            if (shipData is null || shipData.CTransBulkPositions.Rows.Count <= 0)
                return trvBhds;

            for (int i = 0; i < shipData.CTransBulkPositions.Rows.Count; i++)
            {
                try
                {
                    var row = shipData.CTransBulkPositions[i];

                    // Deleted rows and rows without a frame position are neither counted nor
                    // listed.
                    if (row.RowState == DataRowState.Deleted || row.IsmPosNull())
                        continue;

                    _bhdsCount++;

                    string frameNo = row.mPos;
                    string bhdName = row.IsmNameNull() ? string.Empty : row.mName;

                    trvBhds.Add(new FramePosition(_ship, frameNo, bhdName));

                }
                catch (Exception e)
                {
                    // Any failure while reading a row is rethrown as a plain Exception carrying
                    // only the original message text, prefixed with context.
                    throw new Exception("Error generating ListOfTrvBhds. " + e.Message);
                }
            }

            //sort to ensure correct order

            trvBhds.Sort(CompareDistFromAP);


            return trvBhds;
        }

        [RuleInterfaceVisible("TrvBhdsCount", "int", false, "Number of Trv Bulkheads")]
        public int TrvBhdsCount
        {
            get
            {
                int rowCount = _ship.CsisShip.ShipData.DataSet.CTransBulkPositions.Rows.Count;

                // Returns the filtered count from the latest ListOfTrvBhds call when it found at
                // least one bulkhead, and otherwise the table's row count, which includes deleted
                // rows and rows without a position. Example: 5 rows with one deleted gives 5
                // before the list is built and 4 after.
                if (_bhdsCount >= 1)
                    return _bhdsCount;
                else
                    return rowCount;

            }
        }

        /// <summary>
        /// Orders by ascending distance from AP in metres, placing null entries before all others.
        /// List.Sort in ListOfTrvBhds uses this comparer to order the returned list.
        /// </summary>
        private static int CompareDistFromAP(FramePosition x, FramePosition y)
        {
            int result;
            if (x == null)
            {
                if (y == null)
                {
                    result = 0;
                }
                else
                {
                    result = -1;
                }
            }
            else
            {
                if (y == null)
                {
                    result = 1;
                }
                else
                {
                    result = x.DistFromAPinM.CompareTo(y.DistFromAPinM);
                }
            }

            return result;
        }

        public CTransBulkPositionsRow GetTransverseBulkheadAtX(double x)
        {
            // Each link of the data chain is checked, so a partly loaded ship yields null rather
            // than throwing.
            if (_ship == null)
                return null;
            if (_ship.CsisShip == null)
                return null;
            if (_ship.CsisShip.ShipData == null)
                return null;
            if (_ship.CsisShip.ShipData.DataSet == null)
                return null;
            if (_ship.CsisShip.ShipData.DataSet.CTransBulkPositions == null)
                return null;

            CTransBulkPositionsRow bestMatch = null;
            // Starts from a very large distance so the first live row always becomes the initial
            // best match.
            double smallestDist = 9.999e+100;
            foreach (CTransBulkPositionsRow transBhd in _ship.CsisShip.ShipData.DataSet.CTransBulkPositions.Rows)
            {
                if ((transBhd == null) || (transBhd.RowState == DataRowState.Deleted) || (transBhd.RowState == DataRowState.Detached)) //deleted or nothing 
                    continue;

                // A row with no frame position reads as x = 0 here, so it can be chosen as nearest
                // to positions close to 0.
                double thisX = GetTransverseBulkheadXPosition(transBhd);

                // Strict less-than keeps the earlier row when two bulkheads are equally distant.
                // Example: bulkheads at 40 m and 60 m with x = 50 return whichever comes first in
                // the table.
                if (Math.Abs(thisX - x) < smallestDist)
                {
                    smallestDist = Math.Abs(thisX - x);
                    bestMatch = transBhd;
                }
            }

            return bestMatch;
        }

        /// <summary>
        /// Gets the transverse bulkhead closest to the specified X position, or null if none are closer than the max distance
        /// </summary>
        /// <param name="x"></param>
        /// <param name="maxDist"></param>
        /// <returns></returns>
        public CTransBulkPositionsRow GetTransverseBulkheadAtX(double x, double maxDist)
        {
            // Both x and maxDist are in metres. A distance exactly equal to maxDist still returns
            // the bulkhead; only a greater distance gives null.
            CTransBulkPositionsRow transBhd = GetTransverseBulkheadAtX(x);
            if (transBhd != null)
            {
                if (Math.Abs(x - GetTransverseBulkheadXPosition(transBhd)) > maxDist)
                    transBhd = null;
            }
            return transBhd;
        }

        public double GetTransverseBulkheadXPosition(CTransBulkPositionsRow transBhd)
        {
            if (transBhd == null)
                return 0;

            if (transBhd.IsmPosNull())
                return 0;

            // FrameNoToMM turns the frame number into millimetres through the ship's frame table;
            // dividing by 1000 gives the metres that the lookups here compare against.
            return csisFrameTableDSF.FrameNoToMM(_ship.CsisShip.FrameTable.CFrametable, transBhd.mPos) / 1000;
        }

        /// <summary>
        /// Derives the two nearest web frame positions on each side of the bulkhead, in metres.
        /// Distances are stored in millimetres and taken as absolute values, so aft distances are
        /// always subtracted and forward ones added, whatever their stored sign. Example: a
        /// bulkhead at 50 m with DistToWeb1Aft of 2400 or -2400 gives webFr1Aft 47.6 m. A missing
        /// distance puts that web frame at the bulkhead itself.
        /// </summary>
        public void GetTransverseBulkheadWebFramePositions(CTransBulkPositionsRow transBhd, out double webFr2Aft, out double webFr1Aft, out double webFr1Fwd, out double webFr2Fwd)
        {
            webFr2Aft = 0;
            webFr1Aft = 0;
            webFr1Fwd = 0;
            webFr2Fwd = 0;

            // With no bulkhead, all four outputs stay 0.
            if (transBhd == null)
                return;

            double x = GetTransverseBulkheadXPosition(transBhd);

            if (transBhd.IsmDistToWeb2AftNull())
                webFr2Aft = x;
            else
                webFr2Aft = x - Math.Abs(transBhd.mDistToWeb2Aft / 1000.0);

            if (transBhd.IsmDistToWeb1AftNull())
                webFr1Aft = x;
            else
                webFr1Aft = x - Math.Abs(transBhd.mDistToWeb1Aft / 1000.0);

            if (transBhd.IsmDistToWeb1FwdNull())
                webFr1Fwd = x;
            else
                webFr1Fwd = x + Math.Abs(transBhd.mDistToWeb1Fwd / 1000.0);

            if (transBhd.IsmDistToWeb2FwdNull())
                webFr2Fwd = x;
            else
                webFr2Fwd = x + Math.Abs(transBhd.mDistToWeb2Fwd / 1000.0);
        }


        /// <summary>
        /// Appends the bulkhead's stringer rows to the caller's list, then sorts the whole list,
        /// including any entries already in it, from highest to lowest Z. A null bulkhead or list
        /// leaves everything untouched.
        /// </summary>
        public static void GetTransverseBulkheadStringers(CTransBulkPositionsRow transBhd, List<CBhdStingersRow> stringers)
        {
            if (transBhd == null)
                return;

            if (stringers == null)
                return;

            stringers.AddRange(transBhd.GetCBhdStingersRows());


            //bubble sort the stringers into height order....
            for (int i = 0; i < stringers.Count - 1; i++)
            {
                for (int j = i + 1; j < stringers.Count; j++)
                {
                    CBhdStingersRow stringerA = stringers[i];
                    CBhdStingersRow stringerB = stringers[j];

                    // Each outer pass settles the highest remaining stringer at position i by
                    // swapping whenever a later one is strictly higher. Equal heights are not
                    // swapped, and stringers with no Z position sort as if at 0 m.
                    if (GetStringerZ(stringerB) > GetStringerZ(stringerA))
                    {
                        //swap
                        stringers[i] = stringerB;
                        stringers[j] = stringerA;
                    }
                }
            }

        }

        /// <summary>
        /// Gets the Z position in meters
        /// </summary>
        /// <param name="stringer"></param>
        /// <returns></returns>
        public static double GetStringerZ(CBhdStingersRow stringer)
        {
            // A null stringer or a missing Z gives 0 m.
            if (stringer == null)
                return 0;

            if (stringer.IsmZPositionNull())
                return 0;

            return stringer.mZPosition / 1000.0;
        }

        /// <summary>
        /// Gets the Is Aft Of Bulkhead boolean property is true if the stringer is at the aft end of the bulkhead
        /// </summary>
        /// <param name="stringer"></param>
        /// <returns></returns>
        public static bool GetStringerIsAftOfBulkhead(CBhdStingersRow stringer)
        {
            if (stringer == null)
                return false;

            // A missing flag counts as false, the same as a null stringer.
            if (stringer.IsmIsAftOfBlkhNull())
                return false;

            return stringer.mIsAftOfBlkh;
        }

        /// <summary>
        /// Gets the Connection Length in meters
        /// </summary>
        /// <param name="stringer"></param>
        /// <returns></returns>
        public static double GetStringerConnectionLength(CBhdStingersRow stringer)
        {
            // A null stringer or a missing length gives 0; otherwise the stored value is divided
            // by 1000 into metres.
            if (stringer == null)
                return 0;

            if (stringer.IsmConnectionLengthNull())
                return 0;

            return stringer.mConnectionLength / 1000.0;
        }


        /// <summary>
        /// Gets the LoadBreadth in meters
        /// </summary>
        /// <param name="stringer"></param>
        /// <returns></returns>
        public static double GetStringerLoadBreadth(CBhdStingersRow stringer)
        {
            // Same rule as the connection length: null or missing gives 0, otherwise the value is
            // divided by 1000 into metres.
            if (stringer == null)
                return 0;

            if (stringer.IsmLoadBreadthNull())
                return 0;

            return stringer.mLoadBreadth / 1000.0;
        }
    }
}
