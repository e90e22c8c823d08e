using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    /// <summary>
    /// Yacht rules Pt.3 Ch.3 Sect.3 general data: the inputs and results of RulesData's refresh of this section.
    /// </summary>
    public class RuYachtPt3Ch3Sect3GeneralDataViewModel : RuYachtSectionViewModel<RuYachtPt3Ch3Sect3GeneralDataModel>
    {
        protected override string[] Inputs => new[] { "mV0", "mDelta" };

        protected override string[] Results => new[] { "mC0", "mCv", "mCHS", "mCLC" };

        public RuYachtPt3Ch3Sect3GeneralDataViewModel()
        {
        }

        public RuYachtPt3Ch3Sect3GeneralDataViewModel(RuYachtPt3Ch3Sect3GeneralDataModel model)
        {
            Init(model);
        }
    }
}
