namespace GALDALOR.Commons.Plugin.Messages
{
    using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

    using Interfaces;

    /// <summary> Describes the change in a node markings.</summary>
    public class NodeMarkModeChanged
    {
        /// <summary>
        /// The node whose marking changed; null is not rejected.
        /// </summary>
        public IPoint2D Node { get; set; }

        /// <value>Gets or sets the node mode.</summary>
        public NodeMarkMode Mode { get; set; }
    }
}
