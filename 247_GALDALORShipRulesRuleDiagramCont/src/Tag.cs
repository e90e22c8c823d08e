using System.Windows.Documents;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// A tag is a segment of text we have identified as being
    /// a specific component in the editor window. As a tag
    /// it differs from the normal Underline or Block items,
    /// because it just changes the colour instead of the appearance.
    /// </summary>
    struct Tag
    {
        /// <summary>
        /// The two pointers bound the coloured range, and Word holds the text between them.
        /// </summary>
        public TextPointer StartPosition;
        public TextPointer EndPosition;
        public string Word;
        public EnumTagType TagType;
    }
}
