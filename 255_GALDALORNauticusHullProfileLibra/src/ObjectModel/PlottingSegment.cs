namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    /// <summary>
    /// PlottingSegment
    /// </summary>
    public class PlottingSegment
    {
        /// <summary>
        /// Private constructor used for serialization only.
        /// </summary>
        private PlottingSegment()
        {
        }

        /// <summary>
        /// PlottingSegment
        /// </summary>
        /// <param name="xStart"></param>
        /// <param name="yStart"></param>
        /// <param name="xEnd"></param>
        /// <param name="yEnd"></param>
        /// <param name="radius"></param>
        public PlottingSegment(double xStart, double yStart, double xEnd, double yEnd, double radius)
        {
            PosX1 = xStart;
            PosY1 = yStart;
            PosX2 = xEnd;
            PosY2 = yEnd;
            // The radius is taken from the start point's RadiusOfNextSegment, as done in
            // GeometryForPlot.GetouterSegment.
            CounterClockwiseRadius = radius;
        }

        /// <summary>
        /// PosX1
        /// </summary>
        public double PosX1 { get; set; }

        /// <summary>
        /// PosY1
        /// </summary>
        public double PosY1 { get; set; }

        /// <summary>
        /// PosX2
        /// </summary>
        public double PosX2 { get; set; }

        /// <summary>
        /// PosY2
        /// </summary>
        public double PosY2 { get; set; }

        /// <summary>
        /// CounterClockwiseRadius
        /// </summary>
        public double CounterClockwiseRadius { get; set; }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Start " + PosX1.ToString() + ", " + PosY1.ToString() + ", End " + PosX2.ToString() + ", " + PosY2.ToString() + ", Radius " + CounterClockwiseRadius.ToString();
        }
    }
}
