/*
 * Describes a headline element, setting the Text, Alignment, Bold and Size members inherited from
 * RTFBase plus its own outline level. The constructors chain so each overload adds one setting,
 * and the five-argument form runs all the bodies in order.
 */
namespace GALDALOR.NMCP.Common.Core.RTF
{
    public class RTFHeadline : RTFBase
    {
        /// <summary>
        /// Stays BodyText unless the last overload supplies another level.
        /// </summary>
        public OutlineLevelEnum OutlineLevel { get; set; } = OutlineLevelEnum.BodyText;

        public RTFHeadline(string text)
        {
            Text = text;
        }

        public RTFHeadline(string text, RTFAlignment alignment)
            : this(text)
        {
            Alignment = alignment;
        }

        public RTFHeadline(string text, RTFAlignment alignment, bool bold)
            : this(text, alignment)
        {
            Bold = bold;
        }

        public RTFHeadline(string text, RTFAlignment alignment, bool bold, int size)
            : this(text, alignment, bold)
        {
            Size = size;
        }

        public RTFHeadline(string text, RTFAlignment alignment, bool bold, int size, OutlineLevelEnum outlineLevel)
            : this(text, alignment, bold, size)
        {
            OutlineLevel = outlineLevel;
        }
    }
}
