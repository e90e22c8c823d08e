/*
 * Pairs a legend colour with a name and a tooltip, kept as the three items of an immutable tuple
 * and read through named properties.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    using System;

    using OBBEBEX.One.Graphics;

    public class ColorCodeLegendEntry : Tuple<Color, string, string>
    {
        public ColorCodeLegendEntry(Color color, string name, string tooltip) : base(color, name, tooltip) { }

        public Color Color => this.Item1;

        public string Name => this.Item2;

        public string Tooltip => this.Item3;
    }
}
