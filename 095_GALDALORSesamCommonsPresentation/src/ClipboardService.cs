/*
 * Exposes the WPF system clipboard's text through IClipboardService, handing each call directly to
 * the static Clipboard class.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using System.Windows;
    using GALDALOR.Sesam.Commons.ApplicationCore;

    public class ClipboardService : IClipboardService
    {
        public string GetText()
        {
            return Clipboard.GetText();
        }

        public void SetText(string text)
        {
            Clipboard.SetText(text);
        }
    }
}
