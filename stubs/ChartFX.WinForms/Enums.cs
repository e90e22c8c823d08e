// Stand-in for the ChartFX for WinForms charting library (namespace ChartFX.WinForms): the axis
// label format and legend dock enums that chart descriptions carry. Members as the built callers use them.
namespace ChartFX.WinForms
{
    public enum AxisFormat
    {
        Number,
        Scientific,
        General
    }

    public enum DockArea
    {
        Right,
        Left,
        Top,
        Bottom
    }
}
