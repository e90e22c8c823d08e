namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>
    /// The results panel (ResultsViewModel; named so as not to hide ApplicationCore's ResultsView from the view model): the result set and sub-set choices, the table button and each result's property grid, whose tabs are those of the results view of the result's type and whose chosen tab's id is the view model's SelectedTabId.
    /// </summary>
    public partial class ResultsToolView
    {
        public ResultsToolView()
        {
            this.InitializeComponent();
        }
    }
}
