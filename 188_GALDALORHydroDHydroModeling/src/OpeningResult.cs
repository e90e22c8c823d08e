using System.ComponentModel;
using System.Xml.Serialization;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Opening Result class.
    /// Intended to display opening info in a view.
    /// Is not serialized.
    /// </summary>
    public class OpeningResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpeningResult"/> class.
        /// </summary>
        /// <param name="opening">Opening class</param>
        public OpeningResult(IOpening opening)
        {
            // Unlike OpeningLoadCaseResult, this keeps the opening itself, so every property
            // reflects its current state.
            this.Opening = opening;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string Name => this.Opening.Name;
        
        /// <summary>
        /// Gets the opening type.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("Type")]
        public OpeningType OpeningType => this.Opening.OpeningType;

        /// <summary>
        /// Gets the connected compartments info.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string ConnectedCompartmentsInfo => this.Opening.ConnectedCompartmentsInfo;

        /// <summary>
        /// Gets the opening position X.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("X")]
        public Length PositionX => this.Opening.Position.X;

        /// <summary>
        /// Gets the opening position Y.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("Y")]
        public Length PositionY => this.Opening.Position.Y;

        /// <summary>
        /// Gets the opening position Z.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("Z")]
        public Length PositionZ => this.Opening.Position.Z;

        /// <summary>
        /// Gets or sets the opening.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        private IOpening Opening { get; set; }
    }
}
