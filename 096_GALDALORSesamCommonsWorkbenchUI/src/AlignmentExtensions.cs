namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// Reads the alignment text of a table column definition ("Left", "Right", "Center").
    /// </summary>
    public static class AlignmentExtensions
    {
        /// <summary>
        /// Unknown or missing alignment text falls back to centered. Matching is case-sensitive.
        /// </summary>
        public static System.Windows.HorizontalAlignment ToHorizontalAlignment(this string alignment)
        {
            switch (alignment)
            {
                case "Left":
                    return System.Windows.HorizontalAlignment.Left;
                case "Right":
                    return System.Windows.HorizontalAlignment.Right;
                default:
                    return System.Windows.HorizontalAlignment.Center;
            }
        }
    }
}
