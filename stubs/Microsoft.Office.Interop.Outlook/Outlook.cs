// Stand-in for the Outlook COM interop assembly: the mail types the callers use; Outlook is not installed, so the application
// cannot be created.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType { olMailItem = 0 }

    public class Application
    {
        public Application()
        {
            // REGDB_E_CLASSNOTREG, as when the Outlook COM class is not registered
            throw new COMException("Outlook is not installed.", unchecked((int)0x80040154));
        }

        public object CreateItem(OlItemType itemType) => null;
    }

    public interface _MailItem
    {
        void Display(object modal);
    }

    public interface MailItem : _MailItem
    {
        string To { get; set; }
        string Subject { get; set; }
        Attachments Attachments { get; }
    }

    public interface Attachments
    {
        object Add(object source, object type, object position, object displayName);
    }
}
