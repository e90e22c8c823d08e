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
        Completed
    }
}
