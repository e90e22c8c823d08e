namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>
    /// The properties panel (PropertiesViewModel): the selected concept's icon and name, back and forward through the selections, and its property grid.
    /// </summary>
    public partial class PropertiesView
    {
        public PropertiesView()
        {
            this.InitializeComponent();
        }
    }
}
