/*
 * Holds the panel name and seven shape parameters for the outer shell, such as bilge radius, rise
 * of floor and deck camber, all created empty in the constructor.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class CreateOuterShellViewModel : GALDALOR.Commons.ModelCore.Observable
    {
        public string PanelName
        {
            get { return _panelName; }
            // The setter raises no change notification, so a bound view does not see later
            // assignments.
            set { _panelName = value; }
        }

        public LengthParameter BilgeRadius { get; set; }
        public LengthParameter DeckCornerRadius { get; set; }
        public LengthParameter RiseOfFloor { get; set; }
        public LengthParameter RiseOfFloorKnuckle { get; set; }
        public LengthParameter DeckCamber { get; set; }
        public LengthParameter DeckCamberKnuckle { get; set; }
        public LengthParameter DeckOverstand { get; set; }
        /// <summary>
        /// Field initializers run before the constructor body, so declaring this after the
        /// properties does not affect the default name.
        /// </summary>
        private string _panelName = "Outer shell";

        public CreateOuterShellViewModel()
        {
            BilgeRadius = new LengthParameter();
            DeckCornerRadius = new LengthParameter();
            RiseOfFloor = new LengthParameter();
            RiseOfFloorKnuckle = new LengthParameter();
            DeckCamber = new LengthParameter();
            DeckCamberKnuckle = new LengthParameter();
            DeckOverstand = new LengthParameter();
        }
    }
}
