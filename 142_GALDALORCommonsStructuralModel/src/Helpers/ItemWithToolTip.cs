namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// Helper class to get tool tips
    /// </summary>
    public class ItemWithToolTip
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ItemWithToolTip()
        {
        }
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// value
        /// </summary>
        public double Value { get; set; }
        /// <summary>
        /// Tool tip
        /// </summary>
        public string ToolTip { get; set; }
    }
}
