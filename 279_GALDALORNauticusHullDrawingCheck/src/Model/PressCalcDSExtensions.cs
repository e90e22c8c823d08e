/*
 * Extension methods on ReqCalcLSMRow turn a row's position, slope and panel size, stored in
 * millimetres, into corner points in metres. They also reduce those corners to a 2D min/max box on
 * one mapping plane, and fold the row's status columns into one three-valued result.
 * GetTwoPointsInMeters calls GetFourPointsInMeters but ignores its bool result. A row with missing
 * columns therefore yields four Point3D.Origin corners and a box at the origin, after the error
 * has been shown to the user. IsStatusOK reads the status columns in a fixed order, and a "Not OK"
 * anywhere wins over any "OK".
 */
using System;
using System.Linq;
using System.Text;
using GALDALOR.Nauticus.ImageMapper;
using System.Windows;
using GALDALOR.Nauticus.Hull.RuleCalculator.Model;
using GALDALOR.Nauticus.Hull.RuleCalculator.Converters;
using GALDALOR.Nauticus.HullGeometry.Styles;
using DynamicGeometry;
using GALDALOR.Nauticus.Hull.RuleCalculator;
using GALDALOR.Commons.Plugin.Service;
using OBBEBEX.One.Geometry;
using Point = System.Windows.Point;

namespace GALDALOR.Nauticus.Hull.DrawingCheckPlugin.Model
{
    static class PressCalcDSExtensions
    {
        public static bool GetFourPointsInMeters(this PressCalcDS.ReqCalcLSMRow row, out Point3D pt1, out Point3D pt2, out Point3D pt3, out Point3D pt4)
        {
            // All four outputs are assigned before any check, so they are defined on every path,
            // including the failure return.
            pt1 = pt2 = pt3 = pt4 = Point3D.Origin;
            // All seven columns must be present; if any is null the row cannot be placed, an error
            // is shown and false is returned.
            if( !row.IsmYNull() && !row.IsmZNull() && !row.IsmSlopeNull() && ! row.IsmEppBreadthNull() && !row.IsmEppLengthNull() && !row.IsmStiffenerOrientationNull() && !row.IsmPositionLev1Null())
            {
                // When the position is not at a transverse, the panel straddles mXPosMM along X
                // and its sloped edge lies in the Y–Z section. Otherwise the panel sits at a fixed
                // X with the sloped edge in X–Z and reaches across Y.
                bool posIsAtTransverse = IsPosTransverseConverter.Convert(row.mPositionLev1);
                if( !posIsAtTransverse)
                {
                    // Stiffener orientation decides which of breadth and length runs along X and
                    // which follows the slope.
                    bool stiffIsTransOrVert = IsStiffTransverseOrVerticalConverter.Convert(row.mStiffenerOrientation);
                    if( stiffIsTransOrVert)
                    {
                        // The X extent is centred on mXPosMM, e.g. mXPosMM 5000 and breadth 600
                        // give x1 4700 and x2 5300 mm, that is 4.7 and 5.3 m.
                        double x1 = row.mXPosMM - row.mEppBreadth / 2.0;
                        double x2 = row.mXPosMM + row.mEppBreadth / 2.0;
                        Point pStart = new Point(row.mY, row.mZ);
                        // The start is (mY, mZ) and the end comes from CalcEndPoint2 with the
                        // slope, that start and mEppLength, so both 2D points live in Y–Z.
                        Point pEnd = LsmReqCalc.CalcEndPoint2(row.mSlope, pStart, row.mEppLength);
                        // Dividing by 1000 converts mm to m. The 2D point's X becomes 3D Y and its
                        // Y becomes 3D Z; pt1/pt2 share x1 and pt3/pt4 share x2.
                        pt1 = new Point3D(x1 / 1000.0, pStart.X / 1000.0, pStart.Y / 1000.0);
                        pt2 = new Point3D(x1 / 1000.0, pEnd.X / 1000.0, pEnd.Y / 1000.0);
                        pt3 = new Point3D(x2 / 1000.0, pStart.X / 1000.0, pStart.Y / 1000.0);
                        pt4 = new Point3D(x2 / 1000.0, pEnd.X / 1000.0, pEnd.Y / 1000.0);
                    }
                    else
                    {
                        // Same layout as above with breadth and length swapped: length spans X and
                        // breadth follows the slope.
                        double x1 = row.mXPosMM - row.mEppLength / 2.0;
                        double x2 = row.mXPosMM + row.mEppLength / 2.0;
                        Point pStart = new Point(row.mY, row.mZ);
                        Point pEnd = LsmReqCalc.CalcEndPoint2(row.mSlope, pStart, row.mEppBreadth);
                        pt1 = new Point3D(x1 / 1000.0, pStart.X / 1000.0, pStart.Y / 1000.0);
                        pt2 = new Point3D(x1 / 1000.0, pEnd.X / 1000.0, pEnd.Y / 1000.0);
                        pt3 = new Point3D(x2 / 1000.0, pStart.X / 1000.0, pStart.Y / 1000.0);
                        pt4 = new Point3D(x2 / 1000.0, pEnd.X / 1000.0, pEnd.Y / 1000.0);
                    }
                }
                else
                {
                    bool stiffIsTransOrVert = IsStiffTransverseOrVerticalConverter.Convert(row.mStiffenerOrientation);
                    if (stiffIsTransOrVert)
                    {
                        double y1 = row.mY;
                        // The second Y edge lies toward the centreline: mY 3000 with breadth 600
                        // gives 2400, mY -3000 gives -2400, and mY 0 counts as positive, giving
                        // -600.
                        double y2 = ( row.mY >= 0)? (row.mY - row.mEppBreadth):(row.mY + row.mEppBreadth);
                        // Here the 2D point is (X, Z), so pStart.X maps back to 3D X and pStart.Y
                        // to 3D Z, while Y is fixed per edge.
                        Point pStart = new Point(row.mXPosMM, row.mZ);
                        Point pEnd = LsmReqCalc.CalcEndPoint2(row.mSlope, pStart, row.mEppLength);
                        pt1 = new Point3D(pStart.X / 1000.0, y1 / 1000.0, pStart.Y / 1000.0);
                        pt2 = new Point3D(pEnd.X / 1000.0, y1 / 1000.0, pEnd.Y / 1000.0);
                        pt3 = new Point3D(pStart.X / 1000.0, y2 / 1000.0, pStart.Y / 1000.0);
                        pt4 = new Point3D(pEnd.X / 1000.0, y2 / 1000.0, pEnd.Y / 1000.0);
                    }
                    else
                    {
                        double y1 = row.mY;
                        // Same as the branch above, with length across Y and breadth along the
                        // slope.
                        double y2 = ( row.mY >= 0)? (row.mY - row.mEppLength):(row.mY + row.mEppLength);
                        Point pStart = new Point(row.mXPosMM, row.mZ);
                        Point pEnd = LsmReqCalc.CalcEndPoint2(row.mSlope, pStart, row.mEppBreadth);
                        pt1 = new Point3D(pStart.X / 1000.0, y1 / 1000.0, pStart.Y / 1000.0);
                        pt2 = new Point3D(pEnd.X / 1000.0, y1 / 1000.0, pEnd.Y / 1000.0);
                        pt3 = new Point3D(pStart.X / 1000.0, y2 / 1000.0, pStart.Y / 1000.0);
                        pt4 = new Point3D(pEnd.X / 1000.0, y2 / 1000.0, pEnd.Y / 1000.0);
                    }
                }
            }
            else
            {
                // The message names the row by mInfo when it is present, otherwise by a generic
                // label.
                if( row.IsmInfoNull())
                    LogService.Error("Cannot make graphics for EPP due to incomplete data.", /*showInUserMsgBox*/true, /*Interrupt*/false); 
                else
                    LogService.Error("Cannot make graphics for " + row.mInfo + " due to incomplete data.", /*showInUserMsgBox*/true, /*Interrupt*/false); 
                return false;
            }
            return true;
        }

        public static void GetTwoPointsInMeters(this PressCalcDS.ReqCalcLSMRow row, ImageMappingPlane plane, 
          out Point pMin, out Point pMax)
        {
            Point3D pt1;
            Point3D pt2;
            Point3D pt3;
            Point3D pt4;
            GetFourPointsInMeters(row, out pt1, out pt2, out pt3, out pt4);
            // Only pt1 to pt3 are scanned; pt4's X, Y and Z each already appear in pt2 or pt3, so
            // they cover every extreme.
            double xMin = Math.Min(pt1.X, Math.Min(pt2.X, pt3.X));
            double yMin = Math.Min(pt1.Y, Math.Min(pt2.Y, pt3.Y));
            double zMin = Math.Min(pt1.Z, Math.Min(pt2.Z, pt3.Z));
            double xMax = Math.Max(pt1.X, Math.Max(pt2.X, pt3.X));
            double yMax = Math.Max(pt1.Y, Math.Max(pt2.Y, pt3.Y));
            double zMax = Math.Max(pt1.Z, Math.Max(pt2.Z, pt3.Z));
            // The plane's own axis is dropped: X keeps (Y, Z), Y keeps (X, Z), Z keeps (X, Y); any
            // other value throws.
            switch (plane)
            {
                case ImageMappingPlane.X:
                    pMin = new Point(yMin, zMin);
                    pMax = new Point(yMax, zMax);
                    break;
                case ImageMappingPlane.Y:
                    pMin = new Point(xMin, zMin);
                    pMax = new Point(xMax, zMax);
                    break;
                case ImageMappingPlane.Z:
                    pMin = new Point(xMin, yMin);
                    pMax = new Point(xMax, yMax);
                    break;
                default:
                    throw new Exception("Unknown ImageMappingPlane.");
            }
        }

        /// <summary>
        /// The result is null when no column gives a verdict. mStatus must be exactly "OK" for
        /// true, and its "Not OK" prefix test is case-sensitive.
        /// </summary>
        internal static bool? IsStatusOK(this PressCalcDS.ReqCalcLSMRow row)
        {
           bool? statusOK = null;

            if (!row.IsmStatusNull())
            {
                if (row.mStatus == "OK")
                    statusOK = true;
                else if (row.mStatus.StartsWith("Not OK"))
                    statusOK = false;
            }

            // Each later column is read only while the result is not false. Its "OK" sets true
            // only if the result is still null, but its case-insensitive "Not OK" prefix overrides
            // a true. For example, mStatus "OK" and a plate buckling status "not ok" give false.
            if (statusOK != false && !row.IsmRuleStatusBucklPlateNull())
            {
                if (row.mRuleStatusBucklPlate == "OK" && statusOK == null)
                    statusOK = true;
                else if (row.mRuleStatusBucklPlate.StartsWith("Not OK", StringComparison.InvariantCultureIgnoreCase))
                    statusOK = false;
            }

            if (statusOK != false && !row.IsmRuleStatusYieldPlateNull())
            {
                if (row.mRuleStatusYieldPlate == "OK" && statusOK == null)
                    statusOK = true;
                else if (row.mRuleStatusYieldPlate.StartsWith("Not OK", StringComparison.InvariantCultureIgnoreCase))
                    statusOK = false;
            }

            if (statusOK != false && !row.IsmRuleStatusBucklStiffenerNull())
            {
                if (row.mRuleStatusBucklStiffener == "OK" && statusOK == null)
                    statusOK = true;
                else if (row.mRuleStatusBucklStiffener.StartsWith("Not OK", StringComparison.InvariantCultureIgnoreCase))
                    statusOK = false;
            }

            if (statusOK != false && !row.IsmRuleStatusYieldStiffenerNull())
            {
                if (row.mRuleStatusYieldStiffener == "OK" && statusOK == null)
                    statusOK = true;
                else if (row.mRuleStatusYieldStiffener.StartsWith("Not OK", StringComparison.InvariantCultureIgnoreCase))
                    statusOK = false;
            }

            return statusOK;
        }


        /// <summary>
        /// Clearing results is delegated to LsmReqCalc, which gets the row itself.
        /// </summary>
        internal static void ClearResults(this PressCalcDS.ReqCalcLSMRow row)
        {
            LsmReqCalc.ClearResults(row);
        }
    }
}
