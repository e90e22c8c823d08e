/*
 * Estimates the damage equilibrium waterline height and heel angle at a transverse position from
 * five worst-case waterline heights at one longitudinal position, supplied by a data provider. The
 * heights are given at the centreline, at quarter breadth port and starboard, and at the port and
 * starboard sides. Transverse positions within a quarter breadth of the centreline use the
 * centreline height or the centre-to-quarter slope. Positions further out use the line through the
 * quarter-breadth and side points. A missing provider, missing data or any exception gives 0.0.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    public class DeepestEqWLDamage
    {
        /// <summary>
        /// Stays null until it is assigned from inside the assembly; until then the check returns
        /// false and both calculations return 0.0.
        /// </summary>
        internal IDeepestEquilibriumWaterlineDataProvider DataProvider { get; set; }

        public bool IsDeepestEquilibriumWaterlineInputOk_xPos(double xPosInmm, out string warning)
        {
            // The warning is empty whenever no provider is set.
            warning = string.Empty;
            if(DataProvider == null)
            {
                return false;
            }
            return DataProvider.IsDeepestEquilibriumWaterlineInputOk_xPos(xPosInmm, out warning);
        }

        /// <summary>
        /// Positive y is port and negative y starboard.
        /// </summary>
        public double GetDeepestEqWLDamageInCL(double xPosInmm, double yPosInmm, double shipBreadthInmm)
        {
            try
            {
                // The quarter breadth y1 is the mid measuring point and the half breadth y2 is the
                // side point.
                double y1 = shipBreadthInmm / 4.0;
                double y2 = shipBreadthInmm / 2.0;

                var data = DataProvider?.GetDeepestEquilibriumWaterline_WorstCase(xPosInmm);
                if (data != null)
                { 
                    if (yPosInmm == 0.0)
                    {
                        return data.DamageWaterlineCL;
                    }
                    else if (yPosInmm > 0.0)
                    {
                        if (yPosInmm < y1)
                        {
                            return data.DamageWaterlineCL;
                        }
                        else
                        {
                            double z1 = data.DamageWaterlinePortMid;
                            double z2 = data.DamageWaterlinePortSide;
                            // Positions at or beyond the quarter breadth get the port mid-to-side
                            // line extended back to y = 0, not the height at yPosInmm itself.
                            return CalculateDeepestEqWLDamageInCL(y1, z1, y2, z2);
                        }

                    }
                    else
                    {
                        //minus level (e.g. startboard side)
                        if (yPosInmm > -y1)
                        {
                            return data.DamageWaterlineCL;
                        }
                        else
                        {
                            double z1 = data.DamageWaterlineStbMid;
                            double z2 = data.DamageWaterlineStbSide;
                            // The starboard points use negative y, and the extrapolation to y = 0
                            // gives the same result as with the mirrored positive values.
                            return CalculateDeepestEqWLDamageInCL(-y1, z1, -y2, z2);
                        }
                    }
                }
                else
                {
                    return 0.0;
                }
            }
            catch
            {
                // A failure returns 0.0, the same as when there is no data, so callers cannot tell
                // the two apart.
                return 0.0;
            }
            
        }

        /// <summary>
        /// Returns an angle in degrees, from the slope of the waterline segment that covers
        /// yPosInmm.
        /// </summary>
        public double GetHeelAngle(double xPosInmm, double yPosInmm, double shipBreadthInmm)
        {
            try
            {
                double y1 = shipBreadthInmm / 4.0;
                double y2 = shipBreadthInmm / 2.0;

                var data = DataProvider?.GetDeepestEquilibriumWaterline_WorstCase(xPosInmm);
                if (data != null)
                {
                    if (yPosInmm == 0.0)
                    {                                               
                        // At the centreline both the port and starboard centre-to-quarter slopes
                        // are measured, and the smaller angle is kept.
                        double CL = data.DamageWaterlineCL * 1000; //converting into mm remember 
                        double Pcl1 = data.DamageWaterlinePortMid * 1000;
                        double Scl1 = data.DamageWaterlineStbMid * 1000;
                        double Pangle = CalculateAngleBetweenPointsLineAndHorizontalLine(0, CL, y1, Pcl1);
                        double Sangle = CalculateAngleBetweenPointsLineAndHorizontalLine(0, CL, -y1, Scl1);
                        if (Pangle > 180)  //since we need to take the smaller hence between 180 and 360 taking the respective angle from 360
                            Pangle = 360 - Pangle;
                        if (Sangle > 180)
                            Sangle = 360 - Sangle;
                        double res = Math.Min(Math.Abs(Sangle), Math.Abs(Pangle)); //taking the minimum angle
                        return res;
                    }
                    else if (yPosInmm > 0.0)
                    {
                        if (yPosInmm < y1)
                        {
                            double CL = data.DamageWaterlineCL * 1000;
                            double Pcl1 = data.DamageWaterlinePortMid * 1000;
                            // Between the centreline and the port quarter breadth, the slope from
                            // the centreline point to the port mid point is used.
                            double res = CalculateAngleBetweenPointsLineAndHorizontalLine(0, CL, y1, Pcl1);
                            return res;
                        }
                        else
                        {
                            double Pcl1 = data.DamageWaterlinePortMid * 1000;
                            double Pcl2 = data.DamageWaterlinePortSide * 1000;
                            // From the port quarter breadth outwards, the slope from the port mid
                            // point to the port side point is used.
                            double res = CalculateAngleBetweenPointsLineAndHorizontalLine(y1, Pcl1, y2, Pcl2);
                            return res;
                        }

                    }
                    else
                    {
                        //minus level (e.g. startboard side)
                        if (yPosInmm > -y1)
                        {
                            double CL = data.DamageWaterlineCL * 1000;
                            double Scl1 = data.DamageWaterlineStbMid * 1000;
                            // Between the centreline and the starboard quarter breadth, the slope
                            // from the centreline point to the starboard mid point is used.
                            double res = CalculateAngleBetweenPointsLineAndHorizontalLine(0, CL, -y1, Scl1);
                            return res;
                        }
                        else
                        {
                            double Scl1 = data.DamageWaterlineStbMid * 1000;
                            double Scl2 = data.DamageWaterlineStbSide * 1000;
                            // From the starboard quarter breadth outwards, the slope from the
                            // starboard mid point to the starboard side point is used.
                            double res = CalculateAngleBetweenPointsLineAndHorizontalLine(-y1, Scl1, -y2, Scl2);
                            return res;
                        }
                    }
                }
                else
                {
                    return 0.0;
                }
            }
            catch
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Extends the line through (y1, z1) and (y2, z2) to y = 0. For example, y1 = 5000, z1 = 8,
        /// y2 = 10000 and z2 = 9 give a slope of 1/5000; times 5000 this is 1, so the result is 8 -
        /// 1 = 7.
        /// </summary>
        public static double CalculateDeepestEqWLDamageInCL(double y1, double z1, double y2, double z2)
        {
            double deepestEqWLDamageInCL = 0.0;
            // Two points at the same y define no line, so 0.0 is returned instead of dividing by
            // zero.
            if (y2 - y1 == 0)
            {
                return 0.0;
            }
            deepestEqWLDamageInCL = ((z2 - z1) / (y2 - y1)) * y1;
            double zDamageWaterLine = z1 - deepestEqWLDamageInCL;
            return zDamageWaterLine;
        }

        /// <summary>
        /// Both differences are taken as absolute values, so the result lies between 0 and 90
        /// degrees whatever the direction of the line. For example, a 1000 rise over 1000 gives 45.
        /// A zero diffY with a nonzero diffZ gives an infinite quotient and therefore 90.
        /// </summary>
        public static double CalculateAngleBetweenPointsLineAndHorizontalLine(double startY, double startZ, double endY, double endZ)
        {
            try
            {
                double diffY = 0;
                if (endY > startY)
                    diffY = endY - startY;
                else
                    diffY = startY - endY;

                double diffZ = 0;
                if (endZ > startZ)
                    diffZ = endZ - startZ;
                else
                    diffZ = startZ - endZ;

                double res = Math.Atan(diffZ / diffY) * 180.0 / Math.PI;
                return res;
            }
            catch
            {
                return 0.0; //no angle
            }

        }
    }
}
