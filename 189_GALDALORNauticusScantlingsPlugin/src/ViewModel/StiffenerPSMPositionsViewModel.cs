using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>Works out the span and the second spans aft and forward of the PSM positions of a stiffener.</summary>
    public delegate void CalculateSpans(out double span, out double span2ndAft, out double span2ndFwd);

    /// <summary>
    /// The PSM positions dialog of the selected stiffeners: the spans between the primary supporting members, worked
    /// out by the stiffener property page when the dialog opens.
    /// </summary>
    public class StiffenerPSMPositionsViewModel : Observable
    {
        public StiffenerPSMPositionsViewModel(List<Stiffener> stiffeners, CalculateSpans calculateSpans)
        {
            Stiffeners = stiffeners;
            calculateSpans(out double span, out double span2ndAft, out double span2ndFwd);
            Span = span;
            Span2ndAft = span2ndAft;
            Span2ndFwd = span2ndFwd;
        }

        public List<Stiffener> Stiffeners { get; }

        public double Span { get; }

        public double Span2ndAft { get; }

        public double Span2ndFwd { get; }
    }
}
