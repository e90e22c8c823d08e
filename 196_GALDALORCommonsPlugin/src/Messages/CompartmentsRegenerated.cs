/*
 * Message wrapping one object given at construction, plus a static flag shared by every instance.
 */
namespace GALDALOR.Commons.Plugin.Messages
{
    public class CompartmentsRegenerated
    {
        public CompartmentsRegenerated(object tagPart)
        {
            TagPart = tagPart;
        }

        public static bool SuppressUIUpdates { get; set; }

        public object TagPart { get; set; }
    }
}
