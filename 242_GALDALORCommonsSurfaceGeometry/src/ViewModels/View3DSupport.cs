using System;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    /// <summary>
    /// Asks the view to draw again; <see cref="ForceRedraw"/> also when nothing seems changed.
    /// </summary>
    public class RequestRedrawEventArgs : EventArgs
    {
        public RequestRedrawEventArgs(bool forceRedraw)
        {
            ForceRedraw = forceRedraw;
        }

        public bool ForceRedraw { get; }
    }

    /// <summary>
    /// The selection-and-view pane of a 3D view: the geometry commands it offers for the view it shows.
    /// </summary>
    public class SelectionAndViewViewModel3D : Observable
    {
        public SurfaceGeometryCommands Commands { get; set; }

        /// <summary>
        /// Tells the pane that the view it belongs to changed, so its commands are read again.
        /// </summary>
        public void ViewModelChanged()
        {
            RaisePropertyChanged(nameof(Commands));
        }
    }
}
