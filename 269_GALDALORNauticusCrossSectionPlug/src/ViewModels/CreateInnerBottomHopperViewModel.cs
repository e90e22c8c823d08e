/*
 * Holds the inputs for creating an inner bottom and hopper panel: a name with a default, and four
 * length parameters, each created empty so bindings never see null.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class CreateInnerBottomHopperViewModel : GALDALOR.Commons.ModelCore.Observable
    {
        private string _panelName = "Inner bottom & hopper";

        public CreateInnerBottomHopperViewModel()
        {
            HeightCentreline = new LengthParameter();
            YKnuckle1 = new LengthParameter();
            ZKnuckle1 = new LengthParameter();
            ZKnuckle2 = new LengthParameter();
        }

        public string PanelName
        {
            get { return _panelName; }
            // The setter raises no change notification, so a bound view does not see later
            // assignments.
            set { _panelName = value; }
        }

        public LengthParameter HeightCentreline { get; set; }
        public LengthParameter YKnuckle1 { get; set; }
        public LengthParameter ZKnuckle1 { get; set; }
        public LengthParameter ZKnuckle2 { get; set; }

    }
}
