/*
 * Keeps static, process-wide 3D display state: a shared list of view cases and the selected view
 * case's name.
 */
using System.Collections.Generic;

using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics.Model
{
    public class DisplaySettings3D
    {
        /// <summary>
        /// Starts empty, so readers get an empty list rather than null before any assignment.
        /// </summary>
        private static List<IViewCase> _viewCases = new List<IViewCase>();
        public static List<IViewCase> ViewCases
        {
            get { return _viewCases; }
            set { _viewCases = value; }
        }

        public static string SelectedViewCase { get; set; }

        public DisplaySettings3D()
        {
        }
    }
}
