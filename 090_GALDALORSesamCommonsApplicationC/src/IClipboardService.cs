namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    ///     Interface implemented by the clipboard service: reads and writes clipboard text.
    /// </summary>
    public interface IClipboardService
    {
        string GetText();

        void SetText(string text);
    }
}
