namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>
    /// Used to provide user notes.
    /// </summary>
    public interface IHasUserNotes
    {
        /// <summary>
        /// Gets the Name.
        /// </summary>
        /// <value>The Name.</value>
        string Name { get; }

        /// <summary>
        /// Gets or sets the user notes.
        /// </summary>
        /// <value>The user notes.</value>
        string UserNotes { get; set; }
    }
}
