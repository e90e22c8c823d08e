namespace GALDALOR.Commons.Plugin.Interfaces
{
    using GALDALOR.Commons.Plugin.Messages;

    /// <summary>
    /// Denote an instance that can handle selection changed events.
    /// </summary>
    public interface IEditSelectedViewModel
    {
        /// <summary>
        /// Handle selection changed events
        /// </summary>
        /// <param name="selectionChanged">The event message</param>
        void SelectionChanged(SelectionChanged selectionChanged);
    }
}
