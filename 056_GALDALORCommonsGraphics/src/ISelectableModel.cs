namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Selectable models
    /// </summary>
    public interface ISelectableModel
    {
        /// <summary>
        /// Can the model be selected
        /// </summary>
        bool IsSelectable { get; }

        /// <summary>
        /// Is model selected or not
        /// </summary>
        bool IsSelected { get; set; }
    }
}
