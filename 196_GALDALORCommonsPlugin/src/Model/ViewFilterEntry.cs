namespace GALDALOR.Commons.Plugin.Model
{
    /// <summary>
    /// Filter Entry. Contains filter for visibility and selectability.
    /// </summary>
    public class ViewFilterEntry
    {
        /// <summary>Type to filter on.</summary>
        public SelectionFilterEnum ItemType { get; set; }

        /// <summary>True if selectable.</summary>
        public bool Selectable { get; set; }
        
        /// <summary>True if visible.</summary>
        public bool Visible { get; set; }

        public LabelVisisbilityMode LabelVisisbilityMode { get; set; }
        
        /// <summary>
        /// Used to clone an entry.
        /// </summary>
        /// <param name="from">Entry to clone from.</param>
        /// <returns>A clone of the input object.</returns>
        public static ViewFilterEntry Clone(ViewFilterEntry from)
        {
            // from must not be null. A new property must be added here too, or clones will lose
            // it.
            return new ViewFilterEntry {ItemType = from.ItemType, Selectable = from.Selectable, Visible = from.Visible, LabelVisisbilityMode = from.LabelVisisbilityMode };
        }
    }
}
