/*
 * Holds the inputs for a strength deck panel: a default name, camber and camber knuckle
 * parameters, and a split flag.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class CreateTopDeckViewModel : GALDALOR.Commons.ModelCore.Observable
    {
        private string _panelName = "Strength deck";

        public CreateTopDeckViewModel()
        {
            DeckCamber = new LengthParameter();
            DeckCamberKnuckle = new LengthParameter();
            // Splitting is on by default.
            Split = true;
        }

        public string PanelName
        {
            get { return _panelName; }
            set { _panelName = value; }
        }

        public LengthParameter DeckCamber { get; set; }

        public LengthParameter DeckCamberKnuckle { get; set; }

        public bool Split { get; set; }
    }
}
