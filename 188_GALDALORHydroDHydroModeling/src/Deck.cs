namespace GALDALOR.HydroD.HydroModeling
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using OBBEBEX.One.Geometry;
    using GALDALOR.Commons.Graphics;

    using GALDALOR.Commons.ModelCore;
    using GALDALOR.HydroD.Core;
    using GALDALOR.Sesam.Commons;
    using GALDALOR.Sesam.Commons.ConceptCore;
    using GALDALOR.Sesam.Commons.ElementModel;
    using GALDALOR.Sesam.Commons.Hydro.Analysis;
    using GALDALOR.Sesam.Commons.Quantities;

    /// <summary>
    /// The Deck concept finds and displays the deck edge points of the panel model.
    /// </summary>
    [RequiredParent(typeof(HydroModel))]
    [ConceptMultiplicity(0, 1)]
    [ConceptIndex(41)]
    public class Deck : ResultsConcept, IRenderable
    {
        /// <summary>
        /// The show deck edge points.
        /// </summary>
        private bool showDeckEdgePoints;

        /// <summary>
        /// The minimum z coordinate to include in results.
        /// </summary>
        private QuantityTypes.Length minimumZ;

        /// <summary>
        /// The deck height lower limit.
        /// </summary>
        private QuantityTypes.Length deckHeightLowerLimit;

        /// <summary>
        /// Initializes a new instance of the <see cref="Deck"/> class.
        /// </summary>
        public Deck()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Deck"/> class.
        /// </summary>
        /// <param name="parent">Parent of this concept.</param>
        /// <param name="name">Its name</param>
        public Deck(CompositeConcept parent, string name)
            : base(parent, name)
        {
            // New decks created under a parent show their points by default. The parameterless
            // constructor leaves this false.
            this.showDeckEdgePoints = true;
        }

        /// <summary>
        /// Gets the ModelKey.
        /// </summary>
        private enum ModelKey
        {
            /// <summary>
            /// Deck edge point model key.
            /// </summary>
            DeckEdgePoint = 100
        }

        /// <summary>
        /// Gets or sets the deck edge points.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public IList<Position3D> DeckEdgePoints { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the deck edge points are visible.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool ShowDeckEdgePoints
        {
            get => this.showDeckEdgePoints;
            set => this.SetValue(ref this.showDeckEdgePoints, value, PropertyChangedFlags.AffectsRender, nameof(this.ShowDeckEdgePoints));
        }

        /// <summary>
        /// Gets or sets the minimum z coordinate for results.
        /// </summary>
        [DataMember]
        [Scriptable]
        public QuantityTypes.Length MinimumZ
        {
            get => this.minimumZ;
            set => this.SetValue(ref this.minimumZ, value, PropertyChangedFlags.Refresh, nameof(this.MinimumZ));
        }

        /// <summary>
        /// Gets or sets the deck height lower limit.
        /// </summary>
        [DataMember]
        [Scriptable]
        public QuantityTypes.Length DeckHeightLowerLimit
        {
            get => this.deckHeightLowerLimit;
            set => this.SetValue(ref this.deckHeightLowerLimit, value, PropertyChangedFlags.Refresh, nameof(this.DeckHeightLowerLimit));
        }

        /// <summary>
        /// Gets the panel model.
        /// </summary>
        /// <returns>
        /// The panel model.
        /// </returns>
        public PanelModel GetPanelModel()
        {
            return this.FindParent<HydroModel>()?.GetPanelModel();
        }

        /// <summary>
        /// Renders the graphics required by this object.
        /// </summary>
        /// <param name="factory">
        /// The graphics factory to use when creating new graphics objects.
        /// </param>
        /// <param name="context">
        /// The context for this rendering.
        /// </param>
        /// <param name="options">
        /// The options for rendering.
        /// </param>
        void IRenderable.Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            // Nothing is drawn while the points are hidden or before UpdateCore has filled the
            // list.
            if (!this.ShowDeckEdgePoints || this.DeckEdgePoints == null)
            {
                return;
            }

            // The stored points exclude the panel model translation. It is applied here, in
            // metres, only when drawing.
            var panelModel = this.GetPanelModel();
            if (panelModel == null)
            {
                return;
            }

            var deckTransform = panelModel.Translation.ToTranslationMatrix3D(QuantityTypes.Length.Metre);
            int index = 0;

            foreach (var point in this.DeckEdgePoints)
            {
                var p = deckTransform.Transform(point);

                // Each point gets its own model key, offset from DeckEdgePoint. For example, the
                // third point uses 102.
                var pointMassModel = context.Create<CuboidModel>(factory, (int)ModelKey.DeckEdgePoint + index);

                // The size is converted into display units, so it is compared with converted
                // positions below.
                var size = options.Convert(options.GetHydroViewSetting(v => v.DeckEdgePointSize, HydroViewSetting.DefaultDeckEdgePointSize));
                var pm = options.Convert(p);

                // The cube is centred on the point. With size 0.4 at (10, 0, 5), the corner is
                // (9.8, -0.2, 4.8) and each edge is 0.4.
                pointMassModel.Rectangle = new Rect3D(pm.X - (size / 2), pm.Y - (size / 2), pm.Z - (size / 2), size, size, size);
                // Deck edge markers reuse the point mass colour setting.
                pointMassModel.Material = new ColorMaterial(factory, (GALDALOR.Commons.Graphics.Color)options.GetHydroViewSetting(v => v.PointMassColor, HydroViewSetting.DefaultPointMassColor));

                context.AddModel(pointMassModel);

                index++;
            }
        }

        /// <summary>
        /// Gets the dependencies.
        /// </summary>
        /// <returns>
        /// The dependencies.
        /// </returns>
        protected override IEnumerable<object> GetDependencies()
        {
            yield return this.GetPanelModel();
        }

        /// <summary>
        /// Updates the concept core.
        /// </summary>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        protected override void UpdateCore(System.Threading.CancellationToken cancellationToken)
        {
            // Find the parent panel model.
            var panelModel = this.GetPanelModel();

            // Without a panel model, the previous DeckEdgePoints are left as they were.
            if (panelModel == null)
            {
                return;
            }

            // Find the deck edge points.
            var parentTransform = TransformationHelper.CreateInputToGlobalTransform(0, 0, 0, 0);
            // The solver reads load case 1 and takes its symmetry flags from the panel model, not
            // from this concept.
            var options = new SuperElementModelUtilities.ModelOptions
                              {
                                  LoadCase = 1,
                                  SymmetryXZ = panelModel.SymmetryXZ,
                                  SymmetryYZ = panelModel.SymmetryYZ
                              };

            var deckEdgePointSolver = new DeckEdgePointSolver(panelModel.GetModel(), options, 30.0);
            // The list is created once and then reused, so the renderer always reads the same
            // instance.
            if (this.DeckEdgePoints == null)
            {
                this.DeckEdgePoints = new List<Position3D>();
            }

            // The list is cleared before refilling, so repeated updates do not accumulate points.
            this.DeckEdgePoints.Clear();

            // The filter is strict: with MinimumZ at 5, a point at Z = 5 is dropped and one at Z =
            // 5.1 is kept. DeckHeightLowerLimit is passed to the solver, not applied here.
            foreach (var point in deckEdgePointSolver.FindDeckEdgePoints(parentTransform, this.DeckHeightLowerLimit.Value).Where(p => p.Z > this.MinimumZ.Value))
            {
                // Points are stored in metres, matching the unit the renderer uses for the
                // translation.
                this.DeckEdgePoints.Add(new Position3D(point.X, point.Y, point.Z, QuantityTypes.Length.Metre));
            }
        }
    }
}
