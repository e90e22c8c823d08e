namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>
    /// The description panel (DescriptionViewModel): the description of the selected concepts, edited in place.
    /// </summary>
    public partial class DescriptionView
    {
        public DescriptionView()
        {
            this.InitializeComponent();
        }
    }
}
