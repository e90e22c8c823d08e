/*
 * A text run with an optional bold flag and font, built through chained constructors.
 */
namespace GALDALOR.NMCP.Common.Core.RTF
{
    public class RTFText : RTFBase
    {
        public RTFText(string text, int size)
        {
            Text = text;

            // A size of 0 leaves Size as RTFBase starts it, so 0 means keep the default.
            if (size != 0)
            {
                Size = size;
            }
        }

        public RTFText(string text, bool bold, int size)
            : this(text, size)
        {
            Bold = bold;
        }

        public RTFText(string text, bool bold, int size, RTFFont font)
            : this(text, bold, size)
        {
            Font = font;
        }

        public RTFFont Font { get; set; }
    }
}
