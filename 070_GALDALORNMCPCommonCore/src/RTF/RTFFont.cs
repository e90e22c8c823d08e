/*
 * Holds a font name for RTF text; the parameterless form sets it to an empty string rather than
 * null.
 */
namespace GALDALOR.NMCP.Common.Core.RTF
{
    public class RTFFont
    {
        public RTFFont() : this(string.Empty) { }

        public RTFFont(string fontname)
        {
            this.FontName = fontname;
        }

        public string FontName { get; set; }
    }
}
