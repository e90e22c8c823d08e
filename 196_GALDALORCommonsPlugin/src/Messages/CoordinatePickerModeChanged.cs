/*
 * Message carrying a sender, a grid picker mode with a selected string, and an object picker mode
 * with a selected object.
 */
namespace GALDALOR.Commons.Plugin.Messages
{
    using GALDALOR.Commons.Plugin.Model;

    public class CoordinatePickerModeChanged
    {
        public object Sender { get; set; }

        public GridPickerMode Mode { get; set; }
        public string Selected { get; set; }
        public ObjectPickerMode ObjectMode { get; set; }
        public object SelectedObject { get; set; }
    }
}
