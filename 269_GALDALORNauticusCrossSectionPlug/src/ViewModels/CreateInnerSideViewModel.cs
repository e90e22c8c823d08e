/*
 * Holds the name and the transverse position input for an inner side panel. The position can be
 * filled in from the coordinate picker.
 */
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class CreateInnerSideViewModel : GALDALOR.Commons.ModelCore.Observable
    {
        private string _panelName = "Inner side";

        public CreateInnerSideViewModel()
        {
            YPosition = new DatagridLengthParameter(0);
        }

        public string PanelName
        {
            get { return _panelName; }
            set { _panelName = value; }
        }

        public DatagridLengthParameter YPosition { get; set; }

        /// <summary>
        /// Only a picked grid line is accepted, and its Selected value becomes the Y position
        /// expression. A pick of any other object is ignored.
        /// </summary>
        internal void SetCoordinatePickerValue(CoordinatePickerModeChanged message)
        {
            if (message.SelectedObject is DynamicGeometry.RectangularGridLinesCollection.GridLineInfo)
            {
                YPosition.Expression = message.Selected;
            }
        }
    }
}
