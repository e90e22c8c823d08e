/*
 * Declares a named options page view model offering Save and a CanSave check.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IOptionsEntryViewModel
    {
        string Name { get; }

        void Save();

        bool CanSave();
    }
}
