namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// A selected item that carries the concept it belongs to.
    /// </summary>
    public class SelectedConcept : SelectedItem
    {
        public IConcept Concept { get; set; }
    }
}
