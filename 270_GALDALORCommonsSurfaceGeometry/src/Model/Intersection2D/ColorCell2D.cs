/*
 * Holds a 2D cell together with the WPF media color assigned to it, marked serializable.
 */
using System;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D
{
    [Serializable]
    public class ColorCell2D
    {
        public ICell2D Cell2D { get; set; }
        public System.Windows.Media.Color Color { get; set; }
    }
}
