/*
 * Holds a palette's entries as a list that starts empty; the setter replaces the whole list.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases
{
    public class ColorPalette
    {
        public List<PaletteEntry> Palette
        {
            get { return _palette; }
            set { _palette = value; }
        }
        private List<PaletteEntry> _palette = new List<PaletteEntry>();
    }
}
