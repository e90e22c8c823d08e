namespace GALDALOR.Commons.Plugin.Messages
{
    /// <summary>
    /// Message sent when the frame table has changed.
    /// </summary>
    public class FrameTableChanged
    {
    }
}
