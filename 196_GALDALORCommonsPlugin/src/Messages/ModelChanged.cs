namespace GALDALOR.Commons.Plugin.Messages
{
    /// <summary>Describes the kind of action done on the graphics object.</summary>
    public class ModelChanged
    {
        /// <summary>Gets or sets the sender.</summary>
        public object Sender { get; set; }
    }
}
