namespace GALDALOR.Sesam.Commons.ConceptCore.Localization
{
    /// <summary>
    /// Defines the possible style of a selector.
    /// </summary>
    public enum SelectorStyle
    {
        /// <summary>
        /// Automatic style.
        /// </summary>
        Auto,

        /// <summary>
        /// Radio buttons style.
        /// </summary>
        RadioButtons,

        /// <summary>
        /// Combo box style.
        /// </summary>
        ComboBox,

        /// <summary>
        /// List box style.
        /// </summary>
        ListBox
    }

    /// <summary>
    /// Specifies the directions a table can be laid out as.
    /// </summary>
    public enum TableInputDirection
    {
        /// <summary>
        /// The horizontal direction.
        /// </summary>
        Horizontal,

        /// <summary>
        /// The vertical direction.
        /// </summary>
        Vertical
    }
}
