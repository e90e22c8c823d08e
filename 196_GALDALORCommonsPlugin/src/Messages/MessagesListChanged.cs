namespace GALDALOR.Commons.Plugin.Messages
{
    /// <summary>
    /// Message to omit messages in the output window.
    /// </summary>
    public class MessagesListChanged
    {
    }
}
