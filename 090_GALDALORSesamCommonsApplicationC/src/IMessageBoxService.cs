/*
 * Contract showing a message box; only the message is required, returning a DialogResult.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public interface IMessageBoxService
    {
        DialogResult Show(string message, string title = null, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None);
    }
}
