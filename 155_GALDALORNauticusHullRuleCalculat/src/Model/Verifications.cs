/*
 * Checks that a longitudinal position lies inside a compartment's bounding box, and answers yes/no
 * questions on whether a point lies outside or far from a compartment. The three throwing
 * overloads each turn the position string into a number through the ship's frame table, look up
 * each named compartment and compare that number with the X limits of its first bounding-box row.
 * They report a failure by throwing an Exception whose message is meant for the user. The two
 * boolean helpers use the same box, check Y and Z as well, and never throw.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public class Verifications
    {
        /// <summary>
        /// Up to two compartments can be named. Each one that is named must contain the position.
        /// </summary>
        public static void VerifyXPosWithinCompartments(PressCalcDS.PressCalcRow row, CsisShip ship)
        {
            // A row without a position has nothing to check, so it passes silently.
            if (row.IsmXPosNull()) 
                return;
            // Catches the case where both compartments are null before the position is parsed. The
            // empty-string check further down catches names that are present but blank.
            if (row.IsmComp1OIDNull() && row.IsmComp2OIDNull())                
                throw new Exception("No compartments defined.");
            // Validate xPos
            string astyle;
            double aposFr;
            string amsg;
            // The value put in aposFr is compared directly with the bounding-box X limits, so it
            // must be in the same units as those limits.
            if (!ship.FrameTable.TryEvaluateXPosString(row.mXPos, out astyle, out aposFr, out amsg))
                throw new Exception(amsg);
            // Free running name of the two compartments (can be empty)
            string name1;
            name1 = row.IsmComp1OIDNull() ? "" : row.mComp1OID;
            string name2;
            name2 = row.IsmComp2OIDNull() ? "" : row.mComp2OID;
            if (name1 == string.Empty && name2 == string.Empty)
                throw new Exception("Set at least one compartment.");
            if (name1 != string.Empty)
            {
                var c = CompartmentsDSF.GetCompartmentByOID(ship.CompAndLoads.DataSet, name1);
                if (c == null)
                    throw new Exception("Missing compartment.");
                // Only the first bounding-box row is used. Any later rows are ignored.
                var bb = c.GetCBoundingBoxRows().FirstOrDefault();
                if (bb == null)
                    throw new Exception("Can't use " + c.mName + ". No boundary defined.");
                // The limits are inclusive. With limits 143 and 144, a position of 144 passes and
                // 144.5 throws.
                if (aposFr > bb.mBBoxMaxX || aposFr < bb.mBBoxMinX)
                {
                    throw new Exception(c.mName + " is not at " + row.mXPos + ".");
                }
            }
            // Checked on its own after the first compartment. The position must lie inside both
            // boxes when both compartments are named.
            if (name2 != string.Empty)
            {
                var c = CompartmentsDSF.GetCompartmentByOID(ship.CompAndLoads.DataSet, name2);
                if (c == null)
                    throw new Exception("Missing compartment.");
                var bb = c.GetCBoundingBoxRows().FirstOrDefault();
                if (bb == null)
                    throw new Exception("Can't use " + c.mName + ". No boundary defined.");
                if (aposFr > bb.mBBoxMaxX || aposFr < bb.mBBoxMinX)
                {
                    throw new Exception(c.mName + " is not at " + row.mXPos + ".");
                }
            }
        }

        /// <summary>
        /// Single-compartment variant for PSM rows. A missing position still passes, but a missing
        /// or empty compartment throws.
        /// </summary>
        public static void VerifyXPosWithinCompartments(PressCalcDS.PressCalcPSMRow row, CsisShip ship)
        {
            if (row.IsmXPosNull())
                return;
            // Validate xPos
            string astyle;
            double aposFr;
            string amsg;
            if (!ship.FrameTable.TryEvaluateXPosString(row.mXPos, out astyle, out aposFr, out amsg))
                throw new Exception(amsg);
            string name1;
            name1 = row.IsmComp1OIDNull() ? string.Empty : row.mComp1OID;
            if (name1 != string.Empty)
            {
                var c = CompartmentsDSF.GetCompartmentByOID(ship.CompAndLoads.DataSet, name1);
                if (c == null)
                    throw new Exception("Missing compartment.");
                var bb = c.GetCBoundingBoxRows().FirstOrDefault();
                if (bb == null)
                    throw new Exception("Can't use " + c.mName + ". No boundary defined.");
                if (aposFr > bb.mBBoxMaxX || aposFr < bb.mBBoxMinX)
                {
                    throw new Exception(c.mName + " is not at " + row.mXPos + ".");
                }
            }
            else
                throw new Exception("Compartment not defined.");
        }

        /// <summary>
        /// Variant for plain strings. It has no early return, so the position is always evaluated,
        /// and an empty compartment identifier throws.
        /// </summary>
        public static void VerifyXPosWithinCompartments(string xPosFr, string compOID, CsisShip ship)
        {
            string astyle;
            double aposFr;
            string amsg;
            if (!ship.FrameTable.TryEvaluateXPosString(xPosFr, out astyle, out aposFr, out amsg))
                throw new Exception(amsg);
            if (compOID != string.Empty)
            {
                var c = CompartmentsDSF.GetCompartmentByOID(ship.CompAndLoads.DataSet, compOID);
                if (c == null)
                    throw new Exception("Missing compartment.");
                var bb = c.GetCBoundingBoxRows().FirstOrDefault();
                if (bb == null)
                    throw new Exception("Can't use " + c.mName + ". No boundary defined.");
                if (aposFr > bb.mBBoxMaxX || aposFr < bb.mBBoxMinX)
                {
                    throw new Exception(c.mName + " is not at " + xPosFr + ".");
                }
            }
            else
                throw new Exception("Compartment not defined.");
        }
        /// <summary>
        /// Is the position outside the compartment?
        /// </summary>
        internal static bool IsPosOutsideCompartment(double xPos, double mY, double mZ, CCompartment csisComp)
        {
            // A null compartment gives false, so it counts as not outside.
            if (csisComp != null)
            {
                // The compartment with this fixed identifier is never reported as outside.
                if(csisComp.C_OID != "B711F553-7183-4CE2-9967-15157876A330")
                {
                    var bb = csisComp.GetCBoundingBoxRows().FirstOrDefault();
                    if (bb != null)
                    {
                        // The limits are inclusive, and the axes are tested in the order X, Y, Z,
                        // returning at the first one that is exceeded. A NaN coordinate fails both
                        // comparisons and so counts as inside on that axis.
                        if (xPos > bb.mBBoxMaxX || xPos < bb.mBBoxMinX)// x-comp = FR 144 and bbox min & max = 143 and 144, no issue
                        {
                            return true;
                        }
                        if (mY > bb.mBBoxMaxY || mY < bb.mBBoxMinY)
                            return true;
                        if (mZ > bb.mBBoxMaxZ || mZ < bb.mBBoxMinZ)
                            return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Is the position far from the compartment?
        /// </summary>
        internal static bool IsPosFarFromCompartment(double xPos, double mY, double mZ, CCompartment csisComp, double tolerance=300)
        {
            // A null compartment, the exempt identifier or a missing bounding box all give false.
            if (csisComp != null)
            {
                if (csisComp.C_OID != "B711F553-7183-4CE2-9967-15157876A330")
                {
                    var bb = csisComp.GetCBoundingBoxRows().FirstOrDefault();
                    if (bb != null)
                    {

                        // A NaN coordinate leaves that axis unchecked, so a caller can pass NaN to
                        // test only some of the axes.
                        if (!double.IsNaN(xPos))
                        {
                            // The tolerance widens the box on both sides of each axis. With X
                            // limits 1000 and 2000 and the default tolerance of 300, an X of 2250
                            // is not far but 2350 is.
                            if (xPos > bb.mBBoxMaxX + tolerance || xPos < bb.mBBoxMinX - tolerance)
                                return true;
                        }
                        if (!double.IsNaN(mY))
                        {
                            if (mY > bb.mBBoxMaxY + tolerance || mY < bb.mBBoxMinY - tolerance)
                                return true;
                        }
                        if (!double.IsNaN(mZ))
                        {
                            if (mZ > bb.mBBoxMaxZ + tolerance || mZ < bb.mBBoxMinZ - tolerance)
                                return true;
                        }

                    }
                }
            }
            return false;
        }
    }
}
