/*
 * Contract for a panel that refreshes, activates a named item, and disables common work.
 */
namespace GALDALOR.NMCP.Explorer
{
    public interface IProfilePanel
    {
        void Refresh();

        void Activate(string itemName);

        void DisableCommonWork();
    }
}
