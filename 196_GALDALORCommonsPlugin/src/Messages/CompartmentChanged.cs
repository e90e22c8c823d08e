/*
 * Message pairing an untyped sender object with an untyped selected object.
 */
namespace GALDALOR.Commons.Plugin.Messages
{
    public class CompartmentChanged
    {
        public object Sender { get; set; }
        public object Selected { get; set; }
    }
}
