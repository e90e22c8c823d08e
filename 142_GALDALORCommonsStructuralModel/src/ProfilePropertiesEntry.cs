/*
 * Pairs a Position with a set of profile properties inside a workspace, both held in relational
 * properties created on first read. In the data flow, the entry depends on its properties, and a
 * parent stiffener depends on the entry; PerformAction does nothing. SetPosition and
 * CopyProperties copy values into the entry's own objects instead of replacing them, so the
 * relations keep the same instances.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel
{
    public class ProfilePropertiesEntry : WorkspaceObject
    {
        private RelationalProperty<Position> _position;
        private RelationalProperty<ProfileProperties> _profileProperties;

        public string Name { get; set; }

        /// <summary>
        /// The first read creates the relation with a fresh Position as its factory value.
        /// </summary>
        public Position Position
        {
            get 
            { 
                if (_position == null)
                {
                    _position = new RelationalProperty<Position>(this, nameof(Position), () => new Position());
                }

                return _position.Value;
            }
        }

        /// <summary>
        /// The guard reads Position, which also creates _position; a new value is stored only while
        /// the current one is not null.
        /// </summary>
        public Position PositionExpression
        {
            get { return this.Position; }
            set
            {
                if (this.Position != null)
                {
                    _position.Value = value;
                }
            }
        }

        public ProfilePropertiesEntry()
        {
        }

        public ProfilePropertiesEntry(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// Same lazy pattern, with a new ProfileProperties as the factory value.
        /// </summary>
        public ProfileProperties Properties
        {
            get
            {
                if (_profileProperties == null)
                {
                    _profileProperties = new RelationalProperty<ProfileProperties>(this, nameof(Properties),
                        () => new ProfileProperties());
                }

                return _profileProperties.Value;
            }
        }

        public ProfileProperties PropertiesExpression
        {
            get { return Properties; }
            set
            {
                if (Properties != null)
                {
                    _profileProperties.Value = value;
                }
            }
        }

        /// <summary>
        /// Uses CopyFrom without a transformation or mappings, so nodes and surfaces refer to the
        /// other position's objects.
        /// </summary>
        public void SetPosition(Position otherPosition)
        {
            Position.CopyFrom(otherPosition);
        }

        public override void PerformAction(IDataFlowSource[] sourceArray) { }

        /// <summary>
        /// Registers only Properties as a source of this entry and adds the entry to the parent
        /// when that parent is a Stiffener; the position is not registered.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            AddReference(Properties);
            (GetParent() as Stiffener)?.AddReference(this);
            
        }

        /// <summary>
        /// Copies parameter values and plain fields one by one, so this entry keeps its own
        /// parameter objects and their data-flow links.
        /// </summary>
        public void CopyProperties(ProfileProperties properties)
        {
            Properties.FlangeBreadth.Value = properties.FlangeBreadth.Value;
            Properties.FlangeThickness.Value = properties.FlangeThickness.Value;
            Properties.IsTBar = properties.IsTBar;
            Properties.ProfileName = properties.ProfileName;
            Properties.ProfileType = properties.ProfileType;
            Properties.WebHeight.Value = properties.WebHeight.Value;
            Properties.WebThickness.Value = properties.WebThickness.Value;
        }
    }
}
