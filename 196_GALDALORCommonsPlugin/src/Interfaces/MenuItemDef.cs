namespace GALDALOR.Commons.Plugin.Interfaces
{
    using System.Windows.Input;

    /// <summary>
    /// Implementation of the <see cref="IMenuItem"/> interface.
    /// </summary>
    public struct MenuItemDef : IMenuItem
    {
        /// <summary>
        /// MenuItemDef is a struct, so it is copied when assigned and changes to a copy do not
        /// reach the original.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Header { get; set; }

        /// <summary>
        /// Gets the Icon to use for this item.
        /// </summary>
        /// <value>The icon.</value>
        public string Icon { get; set; }

        /// <summary>
        /// Gets or sets the text describing the input gesture for the menu item.
        /// </summary>
        /// <value>The text.</value>
        public string InputGestureText { get; set; }

        /// <summary>Gets the command associated with this MenuItem.</summary>
        /// <value>The command.</value>
        public ICommand Command { get; set; }
    }
}
