namespace GALDALOR.Commons.PDFLibraryAll.Helper;

using System.Windows.Media;

/// <summary>
/// Colour inversion for marking shapes on the canvas (the brush overload of the presentation
/// core's ColorExtensions, part 224, which this library does not reference).
/// </summary>
internal static class ColorExtensions
{
    public static SolidColorBrush InvertColor(SolidColorBrush solidBrush)
    {
        // Inverts in linear scRGB and keeps alpha, as the presentation core does.
        Color color = solidBrush.Color;
        return new SolidColorBrush(Color.FromScRgb(color.ScA, 1.0f - color.ScR, 1.0f - color.ScG, 1.0f - color.ScB));
    }
}
