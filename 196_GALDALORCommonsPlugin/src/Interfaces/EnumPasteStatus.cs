namespace GALDALOR.Commons.Plugin.Interfaces
{
    public enum EnumPasteStatus
    {
        /// <summary>
        /// The states of a paste; NotPasting is the default.
        /// </summary>
        NotPasting,
        PasteStarted,
        Error,
        Completed,
        /// <summary>The item to paste into has been made; the paste has not run yet.</summary>
        WorkItemCreated
    }
}
