namespace GALDALOR.Commons.Plugin.Model
{
    /// <summary>
    /// User-friendly API for the V20MessageBox implementation. Use this to bring up a message box during your V20 model
    /// session instead of something else like MessageBox.Show, so that this message box will work when
    /// running from both V20 and SDSD. Most of the time the type of message box is
    /// V20MessageBoxButton.OK.
    /// </summary>
    public class V20MessageBox
    {
        /// <summary>
        /// Gets or sets the implementation of IV20MessageBox
        /// Calling code should set this.
        /// </summary>
        public static IV20MessageBox Implementation { get; set; }

        /// <summary>
        /// Displays a message box in front of the parent window. This call will block user interaction while
        /// the message box is displayed (so it will behave as a modal dialog).
        /// </summary>
        /// <param name="message">message to show in this message box.</param>
        /// <param name="caption">caption for this messagebox.</param>
        /// <param name="button">specifies the button to display in this message box.</param>
        /// <param name="image">specifies the image to use for this message box.</param>
        /// <returns>the result of this message box prompt.</returns>
        public static V20MessageBoxResult Show(string message, string caption, V20MessageBoxButton button, V20MessageBoxImage image)
        {
            // Implementation is one static value shared by all callers. It must be set before the
            // first Show, or this throws.
            return Implementation.Show(message, caption, button, image);
        }
    }
}
