using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using System.ComponentModel;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// The strip results
    /// </summary>
    public class StripResults
    {
        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        [ReadOnly(true)]
        public Position3D Position { get; set; }

        /// <summary>
        /// Gets the X coordinate of the strip.
        /// </summary>
        [TableColumnOrder(1)]
        [Description("X")]
        public Length PositionX
        {
            // Position is never set here, so a row needs Position assigned before any coordinate
            // column is read.
            get
            {
                // Position.X is exposed as its own property so the table can show it as a separate
                // column, ordered by TableColumnOrder.
                return Position.X;
            }
        }

        /// <summary>
        /// Gets the Y coordinate of the strip.
        /// </summary>
        [TableColumnOrder(2)]
        [Description("Y")]
        public Length PositionY
        {
            get
            {
                // Position.Y gets a separate column, second in the table order.
                return Position.Y;
            }
        }

        /// <summary>
        /// Gets the Z coordinate of the strip.
        /// </summary>
        [TableColumnOrder(3)]
        [Description("Z")]
        public Length PositionZ
        {
            get
            {
                // Position.Z gets a separate column, third in the table order.
                return Position.Z;
            }
        }

        /// <summary>
        /// Gets or sets the length of the bilge keel.
        /// </summary>
        /// <value>
        /// The length of the bilge keel.
        /// </value>
        [TableColumnOrder(4)]
        [Description("BilgeKeelLength")]
        [ReadOnly(true)]
        public Length BilgeKeelLength { get; set; }

        /// <summary>
        /// Gets or sets the length of the strip.
        /// </summary>
        /// <value>
        /// The length of the strip.
        /// </value>
        [TableColumnOrder(5)]
        [Description("Length")]
        [ReadOnly(true)]
        public Length StripLength { get; set; }
    }
}
