/*
 * An ordered list of named colors, each with a tooltip. Add skips an entry already in the list,
 * using default equality. PaletteEntry does not override Equals, so two separate entries with the
 * same name are both kept.
 */
using OBBEBEX.One.Graphics;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases
{
    public class Palette
    {
        private List<PaletteEntry> _items = new List<PaletteEntry>();

        public List<PaletteEntry> Items
        {
            get => _items;
            set => _items = value;
        }

        public void Add(PaletteEntry entry)
        {
            if (!_items.Contains(entry))
            {
                _items.Add(entry);
            }
        }
    }

    public class PaletteEntry
    {
        public string Name { get; set; }
        public string Tooltip { get; set; }
        public Color Color { get; set; }
    }
}
