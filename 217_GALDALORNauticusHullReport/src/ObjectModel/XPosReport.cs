/*
 * Holds one named x position with its frame label and its value in millimetres, plus a reported
 * flag. ReportedString renders that flag as "X" or as empty text for a table cell.
 */
namespace GALDALOR.Nauticus.Hull.Report.ObjectModel
{
    public class XPosReport
    {
        public string Name { get; set; }
        public string FramePos { get; set; }
        public double XPositionInmm { get; set; }
        public bool Reported { get; set; }

        public string ReportedString
        {
            get
            {
                if (Reported == true) return "X";
                else return string.Empty;
            }
        }

        /// <summary>
        /// The reported flag defaults to false, so ReportedString stays empty unless true is passed
        /// here or set later.
        /// </summary>
        public XPosReport(string name, string framePos, double xPositionInmm, bool reported= false)
        {
            Name = name;
            FramePos = framePos;
            XPositionInmm = xPositionInmm;
            Reported = reported;
        }
    }
}
