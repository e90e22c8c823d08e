/*
 * Plain containers for profile input: a type index, two plot offsets, a corrosion rule name and a
 * list of heading, value and unit lines.
 */
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel
{
    public class ProfileInputs
    {
        public ProfileInputs()
        {
            // InputLines starts as an empty list so that callers can add lines without a null
            // check.
            InputLines = new List<ProfileInputLine>();
            ProfileTypeIndex = 0;
        }

        public int ProfileTypeIndex { get; set; }

        public double PlotGeomDeltaY { get; set; }

        public double PlotGeomDeltaZ { get; set; }

        public string CorrosionsRule { get; set; }

        public List<ProfileInputLine> InputLines { get; set; }
    }

    public class ProfileInputLine
    {
        /// <summary>
        /// Leaves Heading and ValUnit null and ValSize at 0.
        /// </summary>
        public ProfileInputLine()
        {
        }

        public ProfileInputLine(string heading, double valSize, string valUnit)
        {
            Heading = heading;
            ValSize = valSize;
            ValUnit = valUnit;
        }

        public string Heading { get; set; }

        public double ValSize { get; set; }

        public string ValUnit { get; set; }
    }
}
