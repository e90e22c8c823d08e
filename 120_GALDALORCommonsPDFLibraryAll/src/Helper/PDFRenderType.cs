/*
 * Lists the output formats a render can target, with a no-format value kept outside the normal
 * numbering.
 */
namespace GALDALOR.Commons.PDFLibraryAll.Helper
{
    /// https://www.ab4d.com/helpfiles/v25.0/ab2d.reader/RenderTypes.htm
    /// RenderType should match Ab4d.ReaderWmf.WmfLib.RenderTypes enumeration.
    public enum PDFRenderType
    {
        /// <summary>
        /// With NONE fixed at -1, the rest number upward from 0: BMP is 0 and TIFFG4 is 10.
        /// </summary>
        RenderType_NONE = -1,
        RenderType_BMP,
        RenderType_JPEG,
        RenderType_WMF,
        RenderType_EMF,
        RenderType_EPS,
        RenderType_PNG,
        RenderType_GIF,
        RenderType_TIFF,
        RenderType_EMFPlus,
        RenderType_HTML5,
        /// <summary>
        /// Inserting a member earlier would shift every later value.
        /// </summary>
        RenderType_TIFFG4,
    }
}
