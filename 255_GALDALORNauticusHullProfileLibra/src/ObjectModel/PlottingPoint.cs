using System;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    /// <summary>
    /// PlottingPoint
    /// </summary>
    public class PlottingPoint
    {
        /// <summary>
        /// The private constructor allows creation without arguments for serialization, while code
        /// must supply coordinates.
        /// </summary>
        private PlottingPoint()
        {
        }

        /// <summary>
        /// PlottingPoint
        /// </summary>
        /// <param name="xPos"></param>
        /// <param name="yPos"></param>
        /// <param name="radius"></param>
        public PlottingPoint(double xPos, double yPos, double radius = 0.0)
        {
            PosX = xPos;
            PosY = yPos;
            // The radius belongs to the segment that starts at this point and leads to the next
            // point in the outline; zero means a straight line.
            RadiusOfNextSegment = radius;
        }

        /// <summary>
        /// PosX
        /// </summary>
        public double PosX { get; set; }

        /// <summary>
        /// PosY
        /// </summary>
        public double PosY { get; set; }

        /// <summary>
        /// RadiusToNextPoint
        /// </summary>
        public double RadiusOfNextSegment { get; set; }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            var s = "";
            // Radii within 1e-5 of zero are treated as straight and left out of the text.
            if (Math.Abs(RadiusOfNextSegment) > 0.00001)
            {
                s = ", R_nextSegm: " + RadiusOfNextSegment.ToString();
            }

            return "Point " + PosX.ToString() + ", " + PosY.ToString() + s;
        }
    }
}
