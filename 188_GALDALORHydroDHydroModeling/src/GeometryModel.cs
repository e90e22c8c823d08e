namespace GALDALOR.HydroD.HydroModeling
{
    using GALDALOR.Commons.Graphics;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Sesam.Commons.ConceptCore;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// GeometryModel.
    /// </summary>
    [ConceptMultiplicity(0, 1)]
    [RequiredParent(typeof(HydroModel))]
    [ConceptIndex(2)]
    public class GeometryModel : Concept, IRenderable
    {
        /// <summary>
        /// This is the number of segments passed to patch rendering. It is fixed and not exposed.
        /// </summary>
        private readonly int numberOfSegments = 20;

        private Reference<SectionModel> sectionModel;

        private bool symmetryXZ;

        private bool showPatches = true;

        private bool showSections = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeometryModel"/> class.
        /// </summary>
        public GeometryModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeometryModel"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        public GeometryModel(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        /// <summary>
        /// Gets or sets the reference to section model.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [RequiredReference]
        public Reference<SectionModel> SectionModel
        {
            get
            {
                this.ResolveReference(ref this.sectionModel);
                return this.sectionModel;
            }

            // A change of reference triggers both a redraw and revalidation.
            set => this.SetReference(ref this.sectionModel, value, PropertyChangedFlags.AffectsRender | PropertyChangedFlags.None, nameof(this.SectionModel));
        }

        /// <summary>
        /// Gets or sets a value indicating whether the model is mirrored about the XZ plane.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public bool SymmetryXZ
        {
            get => this.symmetryXZ;
            // Changing the symmetry flag raises only the Validation flag, not Rendering.
            set => this.SetValue(ref this.symmetryXZ, value, PropertyChangedFlags.None, nameof(this.SymmetryXZ));
        }

        /// <summary>
        /// Gets or sets a value indicating whether the patches are shown.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public bool ShowPatches
        {
            get => this.showPatches;
            set => this.SetValue(ref this.showPatches, value, PropertyChangedFlags.AffectsRender, nameof(this.ShowPatches));
        }

        /// <summary>
        /// Gets or sets a value indicating whether the sections are shown.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public bool ShowSections
        {
            get => this.showSections;
            set => this.SetValue(ref this.showSections, value, PropertyChangedFlags.AffectsRender, nameof(this.ShowSections));
        }

        /// <summary>
        /// Called when [reference state changed].
        /// </summary>
        /// <param name="source">The source.</param>
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);

            if (source is SectionModel)
            {
                // The reference is rebuilt from the source's Id, so it is bound to that model
                // again after its state changes.
                this.SectionModel = Reference<SectionModel>.Parse(((SectionModel)source).Id);
            }
        }

        /// <summary>
        /// Renders the specified factory.
        /// </summary>
        /// <param name="factory">The factory to use.</param>
        /// <param name="context">The context.</param>
        /// <param name="options">The options.</param>
        public void Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            // When the model is mirrored, each rendered item takes two keys, one for each side.
            // This keeps the keys of later items from colliding.
            int IncrementKey(int key)
            {
                if (this.SymmetryXZ)
                {
                    key += 2;
                }
                else
                {
                    key += 1;
                }

                return key;
            }

            var sectionModel = this.GetSectionModel();

            // With no resolved section model, nothing is drawn.
            if (sectionModel == null)
            {
                return;
            }

            var index = 0;
            foreach (var patch in sectionModel.Patches)
            {
                foreach (var section in patch.PatchSections)
                {
                    if (this.ShowSections)
                    {
                        SectionModelRenderHelper.RenderSection(factory, context, options, section, this.SymmetryXZ, index);
                        // The key only moves on when something was rendered, so hidden sections
                        // take up no keys.
                        index = IncrementKey(index);
                    }
                }

                if (this.ShowPatches)
                {
                    SectionModelRenderHelper.RenderPatch(factory, context, patch, this.numberOfSegments, this.SymmetryXZ, index);
                    index = IncrementKey(index);
                }
            }
        }

        /// <summary>
        /// Gets the referenced section model.
        /// </summary>
        /// <returns>The section model.</returns>
        public SectionModel GetSectionModel()
        {
            // This assumes the reference property itself is never null, and Value may be null when
            // the reference does not resolve.
            return this.SectionModel.Value;
        }

        /// <summary>
        /// Returns the  dependencies.
        /// </summary>
        /// <returns>Dependencies.</returns>
        protected override IEnumerable<object?> GetDependencies()
        {
            // The yielded section model may be null, as the nullable element type allows.
            yield return this.GetSectionModel();
        }
    }
}
