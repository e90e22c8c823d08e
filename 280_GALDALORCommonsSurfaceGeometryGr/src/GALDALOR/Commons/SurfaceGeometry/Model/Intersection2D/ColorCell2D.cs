/*
 * Serializable pair that links a 2D cell to the color it is drawn with; both are plain settable
 * properties with no logic.
 */
using System;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using System.Windows.Media;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D
{
    [Serializable]
    public class ColorCell2D
    {
        public ICell2D Cell2D { get; set; }
        public Color Color { get; set; }
    }
}
