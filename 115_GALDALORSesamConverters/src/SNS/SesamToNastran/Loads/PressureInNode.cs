namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Loads
{
    /// <summary>
    /// Represents pressure in a node.
    /// </summary>
    public struct PressureInNode
    {
        /// <summary>
        /// A node id with the pressure magnitude acting at that node.
        /// </summary>
        public PressureInNode(int nodeId, double pressure) : this()
        {
            NodeId = nodeId;
            Pressure = pressure;
        }

        /// <summary>
        /// Gets or sets the node id.
        /// </summary>
        /// <value>
        /// The node id.
        /// </value>
        public int NodeId { get; set; }
        /// <summary>
        /// Gets or sets the pressure.
        /// </summary>
        /// <value>
        /// The pressure.
        /// </value>
        public double Pressure { get; set; }
    }
}
