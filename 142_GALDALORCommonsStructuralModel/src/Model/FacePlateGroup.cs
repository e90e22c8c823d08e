using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// A logical group of facePlates.
    /// May have a pointer to one and only one Panel.
    /// </summary>
    public class FacePlateGroup : CompositeConcept
    {
        #region Properties

        /// <summary>
        /// Gets or sets the name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Child facePlates
        /// </summary>
        public RelationalList<FacePlate> FacePlates => _facePlates ?? (_facePlates = new RelationalList<FacePlate>(this, "FacePlates", true));
        private RelationalList<FacePlate> _facePlates;

        #endregion

        /// <summary>
        /// Creates a new facePlate
        /// </summary>
        /// <param name="name">Name of the new facePlate</param>
        /// <returns>The newly created facePlate</returns>
        public FacePlate CreateFacePlate(string name)
        {
            // The concept name is the plate name joined to this group's ScriptableName, so plates
            // with the same name in different groups get different concept names; Name keeps the
            // plain name.
            FacePlate result = CreateChild<FacePlate>(name + "_" + ScriptableName, "Geometry");
            result.Name = name;
            result.ParentGroup = this;
            return result;
        }

        /// <summary>
        /// Add a child node (FacePlate)
        /// </summary>
        /// <param name="concept">Concept to add</param>
        protected override void AddChild(Concept concept)
        {
            // Only FacePlate children are listed in FacePlates; any other concept is ignored here
            // and not passed to the base class.
            FacePlate facePlate = concept as FacePlate;
            if (facePlate != null)
            {
                FacePlates.Add(facePlate);
                return;
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public FacePlateGroup() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Parent node</param>
        /// <param name="name">Concept name</param>
        public FacePlateGroup(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        #region Relations

        /// <summary>
        /// Gets or sets the parentPanel for this facePlate.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Panel ParentPanel { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Called when this instance is being removed from the concept tree.
        /// </summary>
        protected override void OnDetaching()
        {
            // Base detaching runs first, then graphic tags are cleared on every stiffener of every
            // face plate, so the graphic model keeps no link to a removed group.
            base.OnDetaching();

            // Clear TagForGraphicModel
            var stiffeners = this.FacePlates.SelectMany(fw => fw.StiffenerGroup.Stiffeners);
            foreach (Stiffener s in stiffeners)
                s.TagForGraphicModel = null;
        }

        /// <summary>
        /// Copies the parameters from the specified source.
        /// </summary>
        /// <param name="faceplategroup">faceplategroup to copy from.</param>
        /// <param name="transInfo">Transformation info.</param>
        public void CopyFrom(FacePlateGroup faceplategroup, TransformationInfo transInfo)
        {
            // Copies are made inside one initialization scope so undo/redo, data flow, journal and
            // geometry services treat the whole copy as one initialization.
            using (new InitializationScope(GetUndoRedoService(), GetDataFlowService(), GetJournalService(), GeometryAsyncService.Service))
            {
                foreach (FacePlate f in faceplategroup.FacePlates)
                {
                    // Each copy is a new child of this group with the source plate's plain name;
                    // the source group is not changed.
                    FacePlate fNew = CreateFacePlate(f.Name);
                    fNew.CopyFrom(f, transInfo);
                }
            }
        }

        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
        }

        #endregion

        /// <summary>
        /// Face plates are relational children, so their relations are restored one by one after
        /// this group is deserialized.
        /// </summary>
        protected override void OnDeserialized()
        {
            foreach (var facePlate in this.FacePlates)
            {
                ((IRelationalObject)facePlate).OnDeserialized();
            }
        }
    }
}
