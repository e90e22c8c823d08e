/*
 * Holds the name and the centreline height input for an inner bottom panel. The height can be
 * filled in from the coordinate picker.
 */
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class CreateInnerBottomViewModel : GALDALOR.Commons.ModelCore.Observable
    {
        private string _panelName = "Inner bottom";

        public CreateInnerBottomViewModel()
        {
            HeightCentreline = new DatagridLengthParameter(0);
        }

        public string PanelName
        {
            get { return _panelName; }
            set { _panelName = value; }
        }

        public DatagridLengthParameter HeightCentreline { get; set; }
     
        /// <summary>
        /// Only a picked grid line is accepted, and its Selected value becomes the height
        /// expression. A pick of any other object is ignored.
        /// </summary>
        internal void SetCoordinatePickerValue(CoordinatePickerModeChanged message)
        {
            if (message.SelectedObject is DynamicGeometry.RectangularGridLinesCollection.GridLineInfo)
            {
                HeightCentreline.Expression = message.Selected;
            }
        }
    
    }
}
