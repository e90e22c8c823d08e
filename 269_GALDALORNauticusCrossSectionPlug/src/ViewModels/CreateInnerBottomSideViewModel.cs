/*
 * Holds the inputs for creating an inner bottom and inner side panel: a name with a default, and
 * five length parameters, each created empty in the constructor so bindings never see null.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class CreateInnerBottomSideViewModel : GALDALOR.Commons.ModelCore.Observable
    {
        private string _panelName = "Inner bottom & inner side";

        public CreateInnerBottomSideViewModel()
        {
            HeightCentreline = new LengthParameter();
            YKnuckle1 = new LengthParameter();
            ZKnuckle1 = new LengthParameter();
            YKnuckle2 = new LengthParameter();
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
        public LengthParameter YKnuckle2 { get; set; }
        public LengthParameter ZKnuckle2 { get; set; }
    }
}
