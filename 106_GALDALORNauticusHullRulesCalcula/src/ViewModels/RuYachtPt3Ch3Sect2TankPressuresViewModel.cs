using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    /// <summary>
    /// Yacht rules Pt.3 Ch.3 Sect.2 bulkhead and tank pressures: the inputs and results of RulesData's refresh of this section.
    /// </summary>
    public class RuYachtPt3Ch3Sect2TankPressuresViewModel : RuYachtSectionViewModel<RuYachtPt3Ch3Sect2TankPressuresModel>
    {
        protected override string[] Inputs => new[] { "mZPos", "mZT", "mH1SlashTank", "mH2SlashTank" };

        protected override string[] Results => new[] { "mPBH", "mPWT", "mPT" };

        public RuYachtPt3Ch3Sect2TankPressuresViewModel()
        {
        }

        public RuYachtPt3Ch3Sect2TankPressuresViewModel(RuYachtPt3Ch3Sect2TankPressuresModel model)
        {
            Init(model);
        }
    }
}
