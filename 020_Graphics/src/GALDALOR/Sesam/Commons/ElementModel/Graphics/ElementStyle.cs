/*
 * Holds the per-element display settings shared by element styles: a colour function with a range
 * colour map, an indexed colour function with an indexed colour map, and a label function with a
 * label style, each read and written as given.
 */
using GALDALOR.Commons.Graphics;

namespace GALDALOR.Sesam.Commons.ElementModel.Graphics
{
    public abstract partial class ElementStyle
    {
        /// <summary>
        /// Nothing here ties a function to a map, so each of the six settings can be set, or left
        /// null, on its own.
        /// </summary>
        private ElementColorFunc colorFunction;

        private RangeColorMap colorMap;

        private ElementIndexedColorFunc indexedColorFunction;

        private IndexedColorMap indexedColorMap;

        private ElementLabelFunc labelFunction;

        private LabelStyle labelStyle;

        public ElementColorFunc ColorFunction
        {
            get { return colorFunction; }
            set { colorFunction = value; }
        }

        public RangeColorMap ColorMap
        {
            get { return colorMap; }
            set { colorMap = value; }
        }

        public ElementIndexedColorFunc IndexedColorFunction
        {
            get { return indexedColorFunction; }
            set { indexedColorFunction = value; }
        }

        public IndexedColorMap IndexedColorMap
        {
            get { return indexedColorMap; }
            set { indexedColorMap = value; }
        }

        public ElementLabelFunc LabelFunction
        {
            get { return labelFunction; }
            set { labelFunction = value; }
        }

        public LabelStyle LabelStyle
        {
            get { return labelStyle; }
            set { labelStyle = value; }
        }
    }
}
