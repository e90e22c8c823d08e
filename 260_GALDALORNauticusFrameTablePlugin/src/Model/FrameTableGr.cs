/*
 * Plain data holder pairing an X/Y coordinate with a text label.
 */
namespace GALDALOR.Nauticus.FrameTable.Plugin.Model;

public class FrameTableGr
{
    public double X { get; set; }

    public double Y { get; set; }

    public string Text { get; set; }
}
