/*
 * Carries a percentage and text for ProgressChanged; the runners send 0 when starting and 5 once
 * running.
 */
namespace GALDALOR.Nauticus.Hull.Calculations
{
    using System;

    public class CalcProgressEvent : EventArgs
    {
        public int Percent { get; internal set; }
        public string Info { get; internal set; }

        public CalcProgressEvent(int percent, string info = "")
        {
            Percent = percent;
            Info = info;
        }
    }
}
