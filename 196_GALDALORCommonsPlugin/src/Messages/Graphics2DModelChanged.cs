namespace GALDALOR.Commons.Plugin.Messages
{
    using System.Collections.Generic;

    /// <summary>Describes the kind of action done on the graphics object.</summary>
    public class Graphics2DModelChanged
    {
        /// <summary>
        /// The graphics item the change is about; it may be null when only the selection or view
        /// reset matters.
        /// </summary>
        public object Item { get; set; }

        /// <value>SelectedItems.</value>
        public List<object> SelectedItems { get; set; }

        /// <value>Must the view be reset, e.g. reset zoom.</value>
        public bool ResetView { get; set; }
    }
}
