namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>
    /// The status panel (StatusViewModel): the validation errors and warnings of the workspace; a double click or Enter goes
    /// to the concept of the selected one.
    /// </summary>
    public partial class StatusView
    {
        public StatusView()
        {
            this.InitializeComponent();
        }
    }
}
