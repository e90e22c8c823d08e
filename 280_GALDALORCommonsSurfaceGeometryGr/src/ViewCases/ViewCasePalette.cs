/*
 * A view case described by named colors. Its palette is null until the first AddToPalette call
 * creates it.
 */
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.Plugin.Interfaces;
using System;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases
{
    public class ViewCasePalette : IViewCase
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Category { get; set; }
        public int Index { get; set; }
        public bool IsDefault { get; set; }

        public Palette Palette { get; set; }

        public bool CategoryEquals(string category)
        {
            return ViewCaseHelper.CategoryEquals(this, category);
        }

        #region Palette

        public void AddToPalette(string name, string toolTip, Color color)
        {
            if (Palette == null) { Palette = new Palette(); }
            // A new entry is made on each call, so calling again with the same name adds a second
            // entry rather than replacing the first.
            Palette.Add(new PaletteEntry { Name = name, Tooltip = toolTip, Color = color });
        }

        #endregion Palette
    }
}
