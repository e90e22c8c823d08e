/*
 * Holds the current legend range value as text; Dispose releases nothing.
 */
using System;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;


namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class LegendRangeSliderViewModel : Observable, IDisposable
    {
        public string CurrentRangeValue { get; set; }

        public void Dispose()
        { }
    }
}
