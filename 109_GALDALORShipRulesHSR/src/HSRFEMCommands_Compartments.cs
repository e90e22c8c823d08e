/*
 * Maps cargo hold and tank numbers in the CSIS compartment data to positions along the ship's
 * length and back, using bounding-box x-midpoints or centres of gravity. GetCargoRegion(double)
 * finds the compartment nearest to x, takes its hold number and classifies that number against the
 * 0.3L and 0.7L marks. GetCSISBallastCompartments first calls GetCSISOilCargoCompartments to get
 * the aft, mid and forward groups, then uses their x extents to assign ballast tanks. Main
 * transverse bulkhead positions are worked out once, stored in _mainTransverseBHDPositions, and
 * only filtered by range on later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR
{
    /// <summary>
    /// Ship-specific compartment queries layered on FEMCommands_Compartments; every lookup reads
    /// the compartment data of the ship held by the base class.
    /// </summary>
    public class HSRFEMCommands_Compartments : FEMCommands_Compartments
    {
        /// <summary>
        /// Builds the queries directly from a ship model and does no further setup.
        /// </summary>
        public HSRFEMCommands_Compartments(CsisShip csisShip)
            : base(csisShip) { }

        /// <summary>
        /// Takes the ship from an existing command, then runs Initialize with that command after
        /// the base constructor has stored the ship.
        /// </summary>
        public HSRFEMCommands_Compartments(FEMCommands_Parent command)
            : base(command.GetCSISShip())
        {
            Initialize(command);
        }

        /// <summary>
        /// Reads the test height from the first geometry attribute row only. Gives 0.0 for a null
        /// compartment, a compartment with no attribute rows, or a row whose test height is null.
        /// </summary>
        public static double GetCSISCompartmentTestingLoadHeight(CCompartment csisComp)
        {
            if (csisComp == null)
            {
                return 0.0;
            }

            double hTest = 0.0;
            CCompGeometryAttr[] attrs = csisComp.GetCCompGeometryAttrRows();
            if (attrs != null && attrs.Length != 0)
            {
                CCompGeometryAttr attr = attrs[0];
                // The null check guards the typed column read, so a missing value leaves hTest at
                // 0.0.
                if (attr.IsmTestHeightNull() == false)
                    hTest = attr.mTestHeight;
            }

            return hTest;
        }

        /// <summary>
        /// Takes the larger of the compartment volume and the Mh value, clamped so the result is
        /// never below zero. Example: volume 1200 and Mh 1350 give 1350; if both are negative the
        /// result is 0.0.
        /// </summary>
        public static double GetCSISCompartmentMFull(CCompartment csisComp)
        {
            if (csisComp == null)
                return 0.0;

            double capacity = GetCSISCompartmentVolume(csisComp);
            double mh = GetCSISCompartmentMh(csisComp);

            double wFull = Math.Max(Math.Max(1.0 * capacity, mh), 0.0);
            return wFull;
        }

        /// <summary>
        /// Picks the compartment whose bounding-box x-midpoint is closest to x and returns its hold
        /// number. On a tie the first compartment in the list is kept because the test is strictly
        /// less. Gives -1 when no compartment is found.
        /// </summary>
        public override int GetCSISTankHoldNoAtX(double x)
        {
            int holdNo = -1;
            List<CCompartment> csisComps = new List<CCompartment>();
            // Bulk carriers query compartment type code 2 and all other ships query type code 3.
            if (IsBulkCarrier)
                GetCSISCompartments(csisComps, 2);
            else
                GetCSISCompartments(csisComps, 3);

            CCompartment csisComp = null;

            // Any real distance is smaller than this starting value, so the first non-null
            // compartment is always taken.
            double minDistance = 9.99e+100;
            for (int i = 0; i < csisComps.Count; i++)
            {
                CCompartment comp = csisComps[i];
                if (comp == null)
                    continue;

                Vector minVector = new Vector();
                Vector maxVector = new Vector();
                GetCSISCompartmentBoundingBox(comp, minVector, maxVector);

                // Example: a box from x=100 to x=130 has midpoint 115, so for x=112 the distance
                // is 3.
                double d = Math.Abs((minVector.x + maxVector.x) / 2 - x);
                if (d < minDistance)
                {
                    csisComp = comp;
                    minDistance = d;
                }
            }

            if (csisComp != null)
                holdNo = GetCSISCompartmentHoldNo(csisComp);
            return holdNo;
        }


        /// <summary>
        /// Averages the x-midpoints of all compartments with the given hold number. It then returns
        /// the midpoint of the compartment closest to that average, so the result is always a real
        /// compartment centre. Example: midpoints 100, 120 and 150 average 123.3, so 120 is
        /// returned. Gives 0.0 when no compartment has that number.
        /// </summary>
        public double GetXAtCSISTankHoldNo(int tankNo)
        {
            double result = 0.0;
            List<CCompartment> csisComps = new List<CCompartment>();
            if (IsBulkCarrier)
                GetCSISCompartments(csisComps, 2);
            else
                GetCSISCompartments(csisComps, 3);

            int holdCompartmentCount = 0;
            double xCrSum = 0.0;
            foreach (CCompartment csisComp in csisComps)
            {
                if (GetCSISCompartmentHoldNo(csisComp) != tankNo)
                    continue;

                Vector minVector = new Vector();
                Vector maxVector = new Vector();
                GetCSISCompartmentBoundingBox(csisComp, minVector, maxVector);
                ++holdCompartmentCount;
                xCrSum += (minVector.x + maxVector.x) / 2.0;
            }

            // Skipping this block when the count is zero avoids dividing by zero and leaves the
            // result at 0.0.
            if (holdCompartmentCount > 0)
            {
                double xCr = xCrSum / (holdCompartmentCount * 1.0);
                double minDistance = 9.999e+100;
                foreach (CCompartment csisComp in csisComps)
                {
                    if (GetCSISCompartmentHoldNo(csisComp) != tankNo)
                        continue;

                    Vector minVector = new Vector();
                    Vector maxVector = new Vector();
                    GetCSISCompartmentBoundingBox(csisComp, minVector, maxVector);

                    double xCcomp = (minVector.x + maxVector.x) / 2.0;
                    double dist = Math.Abs(xCcomp - xCr);
                    if (dist < minDistance)
                    {
                        minDistance = dist;
                        result = xCcomp;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Fills the caller's list with at most one compartment for each of the hold numbers
        /// midHoldNo+1, midHoldNo and midHoldNo-1, then sorts that list by x-midpoint. Nothing is
        /// added if the ship, its data set or the list is null.
        /// </summary>
        public void GetCSISCargoHoldCompartments(int midHoldNo, List<CCompartment> cargoHoldCompartments)
        {
            if (_csisShip == null)
                return;
            if (cargoHoldCompartments == null)
                return;

            if (_csisShip.CompAndLoads.DataSet == null)
                return;

            List<CCompartment> csisComps = new List<CCompartment>();
            GetCSISCompartments(csisComps);

            List<int> holdNos = new List<int>();
            holdNos.Add(midHoldNo + 1);
            holdNos.Add(midHoldNo);
            holdNos.Add(midHoldNo - 1);

            for (int i = 0; i < csisComps.Count; i++)
            {
                CCompartment comp = csisComps[i];
                if (comp == null)
                    continue;

                // A compartment qualifies if its CSR type is anything other than oil cargo tank,
                // or if its hold number is 0.
                if (GetCSISCompartmentCSRType(comp) != (int)Nauticus.Hull.Basis.CSRCompartmentTypeEnum.OilCargoTank || GetCSISCompartmentHoldNo(comp) == 0)  // comp is cargo hold compartment
                {
                    bool found = false;
                    for (int j = 0; j < holdNos.Count && !found; j++)
                    {
                        if (holdNos[j] == GetCSISCompartmentHoldNo(comp))
                        {
                            found = true;
                            cargoHoldCompartments.Add(comp);
                            // The matched number is removed, so a later compartment with the same
                            // hold number is skipped and the first one in list order wins.
                            holdNos.RemoveAt(j);
                        }
                    }
                }
            }

            // Exchange sort into ascending x-midpoint, aft to forward: after each pass of i, slot
            // i holds the smallest remaining midpoint. Bounding boxes are read again for every
            // pair compared.
            for (int i = 0; i < cargoHoldCompartments.Count - 1; i++)
                for (int j = i + 1; j < cargoHoldCompartments.Count; j++)
                {
                    CCompartment comp1 = cargoHoldCompartments[i];
                    CCompartment comp2 = cargoHoldCompartments[j];
                    double x1min = 0.0, y1min = 0.0, z1min = 0.0, x1max = 0.0, y1max = 0.0, z1max = 0.0;
                    GetCSISCompartmentBoundingBox(comp1, ref x1min, ref y1min, ref z1min, ref x1max, ref y1max, ref z1max);
                    double x1c = (x1min + x1max) / 2.0;

                    double x2min = 0.0, y2min = 0.0, z2min = 0.0, x2max = 0.0, y2max = 0.0, z2max = 0.0;
                    GetCSISCompartmentBoundingBox(comp2, ref x2min, ref y2min, ref z2min, ref x2max, ref y2max, ref z2max);
                    double x2c = (x2min + x2max) / 2.0;

                    if (x2c < x1c)
                    {
                        cargoHoldCompartments[i] = comp2;
                        cargoHoldCompartments[j] = comp1;
                    }
                }
        }


        /// <summary>
        /// Sorts oil cargo tanks into three lists by hold number, and dry bulk holds as well when
        /// createTankLoadForCombinationCarrier is set. Number midTankNo+1 goes to the aft list,
        /// midTankNo to the mid list and midTankNo-1 to the forward list. Every compartment with a
        /// matching number is kept, and each list is then ordered by transverse position.
        /// </summary>
        public void GetCSISOilCargoCompartments(int midTankNo, List<CCompartment> aftCargoCompartments, List<CCompartment> midCargoCompartments,
            List<CCompartment> fwdCargoCompartments, bool createTankLoadForCombinationCarrier)
        {
            if (_csisShip == null)
                return;
            if (aftCargoCompartments == null || midCargoCompartments == null || fwdCargoCompartments == null)
                return;
            if (_csisShip.CompAndLoads.DataSet == null)
                return;

            List<CCompartment> csisComps = new List<CCompartment>();
            GetCSISCompartments(csisComps, (int)Nauticus.Hull.Basis.CSRCompartmentTypeEnum.OilCargoTank);
            if (createTankLoadForCombinationCarrier)
                GetCSISCompartments(csisComps, (int)Nauticus.Hull.Basis.CSRCompartmentTypeEnum.DryBulkCargoHold);

            // The index in this list picks the target in the switch below: 0 is aft, 1 is mid, 2
            // is forward.
            List<int> tankNos = new List<int>();
            tankNos.Add(midTankNo + 1);
            tankNos.Add(midTankNo);
            tankNos.Add(midTankNo - 1);

            for (int i = 0; i < csisComps.Count; i++)
            {
                CCompartment comp = csisComps[i];
                if (comp == null)
                    continue;

                for (int j = 0; j < tankNos.Count; j++)
                {
                    if (tankNos[j] == GetCSISCompartmentHoldNo(comp))
                    {
                        switch (j)
                        {
                            case 0:
                                aftCargoCompartments.Add(comp);
                                break;

                            case 1:
                                midCargoCompartments.Add(comp);
                                break;

                            case 2:
                                fwdCargoCompartments.Add(comp);
                                break;
                        }//end of switch
                    }//end of if (tankNos[j] == GetCSISCompartmentHoldNo(comp))
                }//end of for (int j = 0; j < tankNos.Count; j++)
            }//end of for (int i = 0; i < csisComps.Count; i++)

            for (int kk = 0; kk < 3; kk++)
            {
                List<CCompartment> csisCompArray = null;
                switch (kk)
                {
                    case 0:
                        csisCompArray = aftCargoCompartments;
                        break;

                    case 1:
                        csisCompArray = midCargoCompartments;
                        break;

                    case 2:
                        csisCompArray = fwdCargoCompartments;
                        break;
                }

                if (csisCompArray == null)
                    continue;

                for (int i = 0; i < csisCompArray.Count - 1; i++)
                {
                    for (int j = i + 1; j < csisCompArray.Count; j++)
                    {
                        CCompartment comp1 = csisCompArray[i];
                        CCompartment comp2 = csisCompArray[j];

                        Vector minVector = new Vector();
                        Vector maxVector = new Vector();
                        GetCSISCompartmentBoundingBox(comp1, minVector, maxVector);
                        double y1c = (minVector.y + maxVector.y) / 2.0;

                        Vector minVector2 = new Vector();
                        Vector maxVector2 = new Vector();
                        GetCSISCompartmentBoundingBox(comp2, minVector2, maxVector2);
                        double y2c = (minVector2.y + maxVector2.y) / 2.0;

                        // Sorts each list by descending y-midpoint. Example: y-centres -10, 0 and
                        // 10 end up ordered 10, 0, -10.
                        if (y2c > y1c)
                        {
                            csisCompArray[i] = comp2;
                            csisCompArray[j] = comp1;
                        }
                    }//end of for (int j = i + 1; j < csisCompArray.Count; j++)
                }//end of for (int i = 0; i < csisCompArray.Count - 1; i++)
            }//end of for (int kk = 0; kk < 3; kk++)
        }


        /// <summary>
        /// Ballast tanks are assigned to the aft, mid or forward group when their x-range overlaps
        /// that group's cargo extent by more than 2.0. The cargo lists from
        /// GetCSISOilCargoCompartments are used only for those extents and are not returned.
        /// Ballast tanks left over are added only for the foremost or aftmost hold region.
        /// </summary>
        public void GetCSISBallastCompartments(int midTankNo, CargoRegionEnum cargoRegion,
            List<CCompartment> aftBallastCompartments, List<CCompartment> midBallastCompartments, List<CCompartment> fwdBallastCompartments,
            bool createTankLoadForCombinationCarrier)
        {
            if (aftBallastCompartments == null)
                return;
            if (midBallastCompartments == null)
                return;
            if (fwdBallastCompartments == null)
                return;

            List<CCompartment> csisCompAfts = new List<CCompartment>();
            List<CCompartment> csisCompMids = new List<CCompartment>();
            List<CCompartment> csisCompFwds = new List<CCompartment>();
            GetCSISOilCargoCompartments(midTankNo, csisCompAfts, csisCompMids, csisCompFwds, createTankLoadForCombinationCarrier);

            List<CCompartment> csisCompBallasts = new List<CCompartment>();
            GetCSISCompartments(csisCompBallasts, (int)Nauticus.Hull.Basis.CSRCompartmentTypeEnum.BallastWaterTank);

            double[] xc = new double[3];
            double[] xf = new double[3];
            for (int i = 0; i <= 2; i++)
            {
                List<CCompartment> csisCompArray = null;
                List<CCompartment> csisCompBallastArray = null;
                switch (i)
                {
                    case 0:
                        csisCompArray = csisCompAfts;
                        csisCompBallastArray = aftBallastCompartments;
                        break;

                    case 1:
                        csisCompArray = csisCompMids;
                        csisCompBallastArray = midBallastCompartments;
                        break;

                    case 2:
                        csisCompArray = csisCompFwds;
                        csisCompBallastArray = fwdBallastCompartments;
                        break;
                }

                // An empty cargo group assigns no ballast, and its xc and xf entries stay 0.0; the
                // region checks at the end read those mid entries.
                if (csisCompArray.Count > 0)
                {
                    double xmin = 9.999e+100;
                    double xmax = -9.999e+100;
                    foreach (CCompartment csisComp in csisCompArray)
                    {
                        Vector minVector = new Vector();
                        Vector maxVector = new Vector();
                        GetCSISCompartmentBoundingBox(csisComp, minVector, maxVector);

                        xmin = Math.Min(xmin, minVector.x);
                        xmax = Math.Max(xmax, maxVector.x);
                    }
                    // xc holds the aft end and xf the forward end of each cargo group's combined
                    // x-range.
                    xc[i] = xmin;
                    xf[i] = xmax;

                    for (int j = 0; j < csisCompBallasts.Count; j++)
                    {
                        CCompartment compBallast = csisCompBallasts[j];
                        if (compBallast == null)
                            continue;

                        Vector minVector = new Vector();
                        Vector maxVector = new Vector();
                        GetCSISCompartmentBoundingBox(compBallast, minVector, maxVector);

                        // Example: a ballast tank from 95 to 130 against a cargo group from 100 to
                        // 150 is compared using GetOverlapLength on the two x-ranges. The tank is
                        // removed once it is assigned, so it joins at most one group, and the aft
                        // group is checked first. The --j step keeps the next tank from being
                        // skipped after the list shifts down.
                        if (GetOverlapLength(minVector.x, maxVector.x, xmin, xmax) > 2.0)
                        {
                            csisCompBallastArray.Add(compBallast);
                            csisCompBallasts.RemoveAt(j);
                            --j;
                        }
                    }
                }//end of if (csisCompArray.Count > 0)
            }//end of for (int i = 0; i <= 2; i++)

            // Leftover tanks with their centre of gravity forward of the mid group's forward end
            // go to the forward list. For the aftmost region, tanks aft of the mid group's aft end
            // go to the aft list. In every other region the leftovers are dropped.
            if (cargoRegion == CargoRegionEnum.ForemostCargoHold)
            {
                foreach (CCompartment compBallast in csisCompBallasts)
                {
                    if (compBallast == null)
                        continue;

                    Vector cog = new Vector();
                    GetCSISCompartmentCentreOfGravity(compBallast, cog);
                    if (cog.x > xf[1])
                        fwdBallastCompartments.Add(compBallast);
                }
            }
            else if (cargoRegion == CargoRegionEnum.AftmostCargoHold)
            {
                foreach (CCompartment compBallast in csisCompBallasts)
                {
                    if (compBallast == null)
                        continue;

                    Vector cog = new Vector();
                    GetCSISCompartmentCentreOfGravity(compBallast, cog);
                    if (cog.x < xc[1])
                        aftBallastCompartments.Add(compBallast);
                }
            }
        }

        /// <summary>
        /// Appends to bhdPos the cached main bulkhead x-positions that lie within [xmin, xmax].
        /// Returns without doing anything if bhdPos is null.
        /// </summary>
        public void GetMainTransverseBulkheadPositions(double xmin, double xmax, List<double> bhdPos)
        {
            if (bhdPos == null)
                return;

            // The cache is built only on the first call, and the transverse bulkhead query uses
            // that call's xmin and xmax. Later calls with a wider range only filter what was found
            // the first time.
            if (_mainTransverseBHDPositions == null)
            {
                _mainTransverseBHDPositions = new List<double>();
                List<CCompartment> csisComps = new List<CCompartment>();
                GetCSISCompartments(csisComps, (int)Nauticus.Hull.Basis.CSRCompartmentTypeEnum.OilCargoTank);
                GetCSISCompartments(csisComps, (int)Nauticus.Hull.Basis.CSRCompartmentTypeEnum.DryBulkCargoHold); // include tank loads begins and ends at the main transverse bulkhead, e.g. Bulk Carrier mode in combined carrier

                List<double> bhdXs = new List<double>();
                transBhdCmd.GetTransBulkheadPositions(xmin, xmax, bhdXs);

                // Keeps only compartments whose aft and forward ends both lie within 3.0 of some
                // bulkhead position. If no bulkheads are returned, every compartment is removed.
                for (int i = 0; i < csisComps.Count; i++)
                {
                    CCompartment csisComp = csisComps[i];
                    Vector minVector = new Vector();
                    Vector maxVector = new Vector();
                    GetCSISCompartmentBoundingBox(csisComp, minVector, maxVector);

                    double dmin = 9.999e+100;
                    double dmax = 9.999e+100;
                    foreach (double bhdX in bhdXs)
                    {
                        dmin = Math.Min(dmin, Math.Abs(bhdX - minVector.x));
                        dmax = Math.Min(dmax, Math.Abs(bhdX - maxVector.x));
                    }

                    // Example: a compartment from 100 to 130 with bulkheads at 99 and 131.5 gives
                    // dmin 1 and dmax 1.5, so it is kept.
                    if (dmin > 3.0 || dmax > 3.0)
                    {
                        csisComps.RemoveAt(i);
                        --i;
                    }
                }//end of for (int i = 0; i < csisComps.Count; i++)

                // A bulkhead counts as a main bulkhead unless it lies strictly inside a kept
                // compartment and more than 2.0 from both of its ends. Example: a compartment from
                // 100 to 160 with a bulkhead at 130 gives 30 on each side, so that bulkhead is
                // left out.
                for (int i = 0; i < bhdXs.Count; i++)
                {
                    double bhdX = bhdXs[i];

                    bool found = false;
                    for (int j = 0; j < csisComps.Count && found == false; j++)
                    {
                        CCompartment csisComp = csisComps[j];
                        Vector minVector = new Vector();
                        Vector maxVector = new Vector();
                        GetCSISCompartmentBoundingBox(csisComp, minVector, maxVector);

                        // For tankers, this check calls GetCargoRegion with the compartment's
                        // x-midpoint. That call runs the full nearest-hold lookup for each
                        // compartment tested.
                        if (IsTanker && GetCargoRegion((minVector.x + maxVector.x) / 2) == CargoRegionEnum.AftmostCargoHold) // do not add the cofferdam at 9#/10#
                            continue;

                        if (bhdX > minVector.x && bhdX < maxVector.x)
                        {
                            double d1 = bhdX - minVector.x;
                            double d2 = maxVector.x - bhdX;

                            // This only turns true for a bulkhead inside a compartment, and the
                            // loop condition stops at the first compartment that contains it.
                            found = d1 > 2.0 && d2 > 2.0;
                        }
                    }

                    if (found == false)
                        _mainTransverseBHDPositions.Add(bhdX);
                }
            }//end of if (_mainTransverseBHDPositions == null)

            // Bounds are inclusive. The sort covers the whole list, so anything the caller already
            // had in bhdPos is reordered along with the new positions.
            foreach (double x in _mainTransverseBHDPositions)
            {
                if (x < xmin || x > xmax)
                    continue;

                bhdPos.Add(x);
            }
            bhdPos.Sort();
        }

        /// <summary>
        /// Classifies a hold number as midship, aft, forward, aftmost or foremost, using the centre
        /// of gravity of the compartment with that number. MidshipCargoArea is the default when
        /// nothing decides otherwise.
        /// </summary>
        public override CargoRegionEnum GetCargoRegion(int holdNo)
        {
            CargoRegionEnum region = CargoRegionEnum.MidshipCargoArea;
            List<CCompartment> csisComps = new List<CCompartment>();

            if (IsTanker)
            {
                GetCSISCompartments(csisComps, (int)Nauticus.Hull.Basis.CSRCompartmentTypeEnum.OilCargoTank);
            }
            else
            {
                GetCSISCompartments(csisComps, (int)Nauticus.Hull.Basis.CSRCompartmentTypeEnum.DryBulkCargoHold);
            }

            // On tankers, compartments shorter than 30% of the longest one are dropped, so short
            // spaces do not count toward the hold number range. Example: with a longest length of
            // 40, a tank 10 long has a ratio of 0.25 and is removed.
            if (IsTanker)
            {
                double maxLength = 0.0;
                foreach (CCompartment csisComp in csisComps)
                {
                    maxLength = Math.Max(maxLength, GetCSISCompartmentBoundingBoxLength(csisComp));
                }

                if (maxLength > 0.0)
                {
                    for (int i = 0; i < csisComps.Count; i++)
                    {
                        if (GetCSISCompartmentBoundingBoxLength(csisComps[i]) / maxLength < 0.3)
                        {
                            csisComps.RemoveAt(i);
                            --i;
                        }
                    }
                }
            }

            // With no compartments left, the result stays MidshipCargoArea.
            if (csisComps.Count <= 0)
                return region;

            int minHoldNo = 1000;
            int maxHoldNo = -1;
            CCompartment csisCurComp = null;
            foreach (CCompartment csisComp in csisComps)
            {
                int curHoldNo = GetCSISCompartmentHoldNo(csisComp);
                maxHoldNo = Math.Max(maxHoldNo, curHoldNo);
                minHoldNo = Math.Min(minHoldNo, curHoldNo);

                // If several compartments share the hold number, the last one in the list is used
                // for the centre of gravity.
                if (curHoldNo == holdNo)
                    csisCurComp = csisComp;
            }

            if (csisCurComp != null)
            {
                Vector vCOG = new Vector();
                GetCSISCompartmentCentreOfGravity(csisCurComp, vCOG);

                // Example: Lbp 250 and L 245 give an offset of 5, so minX is 5 + 73.5 = 78.5 and
                // maxX is 5 + 171.5 = 176.5. A centre of gravity between these marks, inclusive,
                // is midship.
                double minX = ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L + 0.30 * ShipHM.MainDimensions.L;
                double maxX = ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L + 0.70 * ShipHM.MainDimensions.L;
                if (vCOG.x >= minX && vCOG.x <= maxX)
                    region = CargoRegionEnum.MidshipCargoArea;
                else if (vCOG.x < minX)
                    region = (holdNo == maxHoldNo ? CargoRegionEnum.AftmostCargoHold : CargoRegionEnum.AftRegion);
                else if (vCOG.x > maxX)
                    region = (holdNo == minHoldNo ? CargoRegionEnum.ForemostCargoHold : CargoRegionEnum.ForwardRegion);
            }
            else
            {
                // A hold number not found among the compartments is classed by where it falls
                // outside the known range. A number inside the range but absent stays
                // MidshipCargoArea.
                if (holdNo > maxHoldNo)
                    region = CargoRegionEnum.AftmostCargoHold;
                else if (holdNo < minHoldNo)
                    region = CargoRegionEnum.ForemostCargoHold;
            }

            return region;
        }

        /// <summary>
        /// Goes through the nearest compartment's hold number. When that lookup finds nothing, -1
        /// is passed on and is classed against the range of hold numbers in the same way as any
        /// hold number that is not found.
        /// </summary>
        public override CargoRegionEnum GetCargoRegion(double x)
        {
            int holdNo = GetCSISTankHoldNoAtX(x);
            return GetCargoRegion(holdNo);
        }
    }
}
