/*
 * Message carrying a node-adding mode, a node type and a node count limit.
 */
namespace GALDALOR.Commons.Plugin.Messages
{
    using GALDALOR.Commons.Plugin.Model;

    public class AddNodeModeChanged
    {
        public AddNodeMode Mode { get; set; }
        public AddNodeType Type { get; set; }
        public int MaxNumberOfNodes { get; set; }
    }
}
