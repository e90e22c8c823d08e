using System.ComponentModel;
using System.Xml.Serialization;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Implements common position membership for renderable concepts
    /// </summary>
    public abstract class PositionConcept : Concept, IRenderable
    {
        private Position3D _position;
        
        /// <summary>
        /// Leaves the position unset; only the parent and name constructor starts it at the origin.
        /// </summary>
        protected PositionConcept()
        {
        }

        protected PositionConcept(CompositeConcept parent, string name) : base(parent, name)
        {
            _position = new Position3D(0, 0, 0);
        }

        /// <summary>
        /// Position, in global model coordinates.
        /// </summary>
        [Browsable(false)]
        [Scriptable]
        public Position3D Position
        {
            get { return _position; }
            set
            {
                var oldValue = _position;
                // The component properties are raised only when SetValue reports a real change.
                if (SetValue(ref _position, value, "Position", PropertyChangedFlags.AffectsResults|PropertyChangedFlags.AffectsResults))
                {
                    OnPositionChanged(oldValue, value);
                }
            }
        }

        ///<summary>
        /// Global point position X component
        ///</summary>
        [XmlIgnore]
        public Length PositionX
        {
            get { return Position.X; }
            // Each component setter replaces the whole Position, so the single change path and its
            // notifications also run for X, Y and Z.
            set { Position = new Position3D(value, Position.Y, Position.Z); }
        }

        ///<summary>
        /// Global point position Y component
        ///</summary>
        [XmlIgnore]
        public Length PositionY
        {
            get { return Position.Y; }
            set { Position = new Position3D(Position.X, value, Position.Z); }
        }

        ///<summary>
        /// Global point position Z component
        ///</summary>
        [XmlIgnore]
        public Length PositionZ
        {
            get { return Position.Z; }
            set { Position = new Position3D(Position.X, Position.Y, value); }
        }

        public abstract void Render(IGraphicsFactory factory, RenderContext context, RenderOptions options);

        /// <summary>
        /// Position property changed event handler.
        /// </summary>
        /// <param name="oldValue">Old position.</param>
        /// <param name="value">New position.</param>
        private void OnPositionChanged(Position3D oldValue, Position3D value)
        {
            RaisePropertyChanged("PositionX");
            RaisePropertyChanged("PositionY");
            RaisePropertyChanged("PositionZ");
        }
    }
}
