using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    /// <summary>
    /// Yacht rules Pt.3 Ch.3 Sect.2 deck loads: the inputs and results of RulesData's refresh of this section.
    /// </summary>
    public class RuYachtPt3Ch3Sect2DeckLoadsViewModel : RuYachtSectionViewModel<RuYachtPt3Ch3Sect2DeckLoadsModel>
    {
        protected override string[] Inputs => new[] { "mXPos", "mZPos", "mDepth", "mRuYacht_TH", "mPC" };

        protected override string[] Results => new[] { "mXdL", "mPD", "mPAfw", "mPAsw", "mPAaw", "mPDa", "mPL" };

        public RuYachtPt3Ch3Sect2DeckLoadsViewModel()
        {
        }

        public RuYachtPt3Ch3Sect2DeckLoadsViewModel(RuYachtPt3Ch3Sect2DeckLoadsModel model)
        {
            Init(model);
        }
    }
}
