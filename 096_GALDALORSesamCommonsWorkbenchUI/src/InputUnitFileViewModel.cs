namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// This class represents a user defined input unit file.
    /// </summary>
    public class InputUnitFileViewModel : FileItemViewModel
    {
        #region Construction

        /// <summary>
        /// Adds nothing to the base class; the separate type lets user-defined unit files be told
        /// apart from other file items.
        /// </summary>
        public InputUnitFileViewModel(string filePath)
            : base(filePath)
        {
        }
        #endregion
    }
}
