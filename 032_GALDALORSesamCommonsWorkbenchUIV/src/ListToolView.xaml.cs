namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>
    /// The list panel (ListViewModel; named so as not to hide WPF's ListView): the selected concepts in the columns of their list view.
    /// </summary>
    public partial class ListToolView
    {
        public ListToolView()
        {
            this.InitializeComponent();
        }
    }
}
