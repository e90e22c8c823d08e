namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// A selected concept together with the tab of its properties to show.
    /// </summary>
    public class SelectedTab : SelectedConcept
    {
        public string TabId { get; set; }
    }
}
