namespace GALDALOR.Commons.Plugin.Messages
{
    using GALDALOR.Commons.Plugin.Model;

    /// <summary>
    /// Describes the kind of action done on the graphics object.
    /// </summary>
    public class VisibilityFilterChanged
    {
        /// <summary>
        /// Lets a receiver ignore filter changes it sent itself.
        /// </summary>
        public object Sender { get; set; }

        public ViewFilterEntry FilterEntry { get; set; }
    }
}
