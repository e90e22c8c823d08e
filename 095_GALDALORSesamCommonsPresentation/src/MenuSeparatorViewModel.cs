namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>View model of menu separator</summary>
    public class MenuSeparatorViewModel : MenuItemViewModel
    {
        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="MenuSeparatorViewModel" /> class</summary>
        public MenuSeparatorViewModel ()
            : base (null, null)
        {
        }

        #endregion Constructors
    }
}
