/*
 * Message carrying a single category name string, with no behaviour.
 */
namespace GALDALOR.Commons.Plugin.Messages
{
    public class CategoryChanged
    {
        public string CategoryName { get; set; }
    }
}
