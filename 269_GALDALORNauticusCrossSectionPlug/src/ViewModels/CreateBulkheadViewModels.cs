namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    using System.Collections.ObjectModel;

    using GALDALOR.Commons.Plugin.Service.Model;
#pragma warning disable 108,114
    using Observable = GALDALOR.Commons.ModelCore.Observable;
    /// <summary>
    /// Contains the information needed to create a top wing tank.
    /// </summary>
    public class CreateTopWingTankViewModel : Observable
    {
        /// <summary>
        /// Creates a new instance of the <see cref="CreateTopWingTankViewModel">view model class.</see>
        /// </summary>
        public CreateTopWingTankViewModel()
        {
            // These fields are set directly so the constructor does not run the cross-linked
            // setters. The default IsSquare below matches the standard choice.
            this._checkSquare = false;
            this._checkStandard = true;

            this.IsSquare = new BoolParameter();
            this.DistToCentreLine = new LengthParameter();
            this.HeightVerticalPart = new LengthParameter();
            this.HeightAboveBaseLine = new LengthParameter();
            this.BreadthTankBottom = new LengthParameter();

        }

        private bool _checkSquare;
        private bool _checkStandard;

        private string _panelName = "Top wing tank";

        /// <summary>
        /// Gets or sets the name of the panel.
        /// </summary>
        /// <value>
        /// The name of the panel.
        /// </value>
        public string PanelName
        {
            get
            {
                return this._panelName;
            }
            set
            {
                this._panelName = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CreateTopWingTankViewModel">view model</see> is square.
        /// </summary>
        /// <value>
        ///     <c>true</c> if is square; otherwise, <c>false</c>.
        /// </value>
        [System.Xml.Serialization.XmlIgnore]
        public bool CheckSquare
        {
            get
            {
                return this._checkSquare;
            }
            set
            {
                if (value)
                {
                    // Setting CheckStandard below calls back into its setter. Its false branch
                    // sets IsSquare to true again and does not touch CheckSquare, so the two
                    // setters do not loop. IsSquare is replaced twice on the way.
                    this.IsSquare = new BoolParameter { Value = true };

                    this.CheckStandard = false;
                }
                else
                {
                    // Clearing CheckSquare leaves CheckStandard as it is, so both flags can end up
                    // false.
                    this.IsSquare = new BoolParameter();
                }

                // The field is written only after the nested CheckStandard call, so during that
                // call CheckSquare still reads its old value.
                this._checkSquare = value;
                // Only IsSquare and CheckStandard are announced here; CheckSquare's own name is
                // not raised.
                this.RaisePropertyChanged("IsSquare");
                this.RaisePropertyChanged("CheckStandard");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CreateTopWingTankViewModel"/> is standard.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is standard; otherwise, <c>false</c>.
        /// </value>
        [System.Xml.Serialization.XmlIgnore]
        public bool CheckStandard
        {
            get
            {
                return this._checkStandard;
            }
            set
            {
                if (value)
                {
                    this.IsSquare = new BoolParameter();

                    // This mirrors CheckSquare. Its false branch does not call back into
                    // CheckStandard, which ends the chain.
                    this.CheckSquare = false;
                }
                else
                {
                    // Clearing CheckStandard alone makes IsSquare true while CheckSquare keeps its
                    // current value.
                    this.IsSquare = new BoolParameter { Value = true };
                }

                this._checkStandard = value;
                this.RaisePropertyChanged("IsSquare");
                this.RaisePropertyChanged("CheckSquare");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CreateTopWingTankViewModel"/> is square.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is square; otherwise, <c>false</c>.
        /// </value>
        public BoolParameter IsSquare { get; set; }

        /// <summary>
        /// Gets or sets the dist profile to centre line.
        /// </summary>
        /// <value>
        /// The dist profile to centre line.
        /// </value>
        public LengthParameter DistToCentreLine { get; set; }

        /// <summary>
        /// Gets or sets the height vertical part.
        /// </summary>
        /// <value>
        /// The height vertical part.
        /// </value>
        public LengthParameter HeightVerticalPart { get; set; }

        /// <summary>
        /// Gets or sets the height above base line.
        /// </summary>
        /// <value>
        /// The height above base line.
        /// </value>
        public LengthParameter HeightAboveBaseLine { get; set; }

        /// <summary>
        /// Gets or sets the breadth tank bottom.
        /// </summary>
        /// <value>
        /// The breadth tank bottom.
        /// </value>
        public LengthParameter BreadthTankBottom { get; set; }
    }


    /// <summary>
    /// Contains the information needed to create a <see cref="CrossSection.Plugin.Parameters.HorizontallyCorrugatedLongitudinalBulkhead3D">Horizontally Corrugated Longitudinal Bulkhead</see>.
    /// </summary>
    public class CreateHorizontallyCorrugatedBulkheadViewModel : CreateCorrugatedBulkheadViewModelBase
    {
        /// <summary>
        /// Gets or sets the panel name.
        /// </summary>
        /// <value>
        /// The name of the panel.
        /// </value>
        public string PanelName { get; set; } = "Long. Bulkhead";
        /// <summary>
        /// The _corrugations
        /// </summary>
        private ObservableCollection<HorizontalCorrugationParameters> _corrugations;
        /// <summary>
        /// Gets or sets the corrugations.
        /// </summary>
        /// <value>
        /// The corrugations.
        /// </value>
        public ObservableCollection<HorizontalCorrugationParameters> Corrugations
        {
            get { return this._corrugations; }
            set
            {
                this._corrugations = value;
                this.RaisePropertyChanged("Corrugations");
            }
        }
				
				/// <summary>
        /// Initializes a new instance of the <see cref="CreateHorizontallyCorrugatedBulkheadViewModel"/> class.
        /// </summary>
        public CreateHorizontallyCorrugatedBulkheadViewModel() : base()
        {
            this.DistFromCentreLine = new LengthParameter();
            // Only DistFromCentreLine is watched. Any property change on it refreshes the
            // intersection panels; Span and the other lengths do not. If DistFromCentreLine is
            // later replaced through its setter, the handler stays on the old instance.
            this.DistFromCentreLine.PropertyChanged += this.OnInputChanged;
            this.Span = new LengthParameter();
            this.FirstLength = new LengthParameter();
            this.FirstProjectedHeight = new LengthParameter();
            // Through the setter this also makes FirstInclinedPartGoesRight true.
            this.FirstInclinedPartGoesLeft = false;
            // The collection starts empty and is replaced only through the setter, which raises
            // Corrugations. Changes to its items are reported by the collection itself.
            this.Corrugations = new ObservableCollection<HorizontalCorrugationParameters>();
            this.IsOBBEBEXRules = false;
            this.IsNewBulkhead = true;
        }
				
				/// <summary>
        /// Gets the possible intersection panels for this longitudinal bulkhead.
        /// </summary>
        /// <param name="part">The part.</param>
        /// <returns>The possible panels.</returns>
        protected override System.Collections.Generic.List<GALDALOR.Commons.SurfaceConcepts.SurfaceConceptBase> GetPossibleIntersectionPanels(CrossSection.Plugin.Model.CrossSectionPart part)
        {
            var surfaces = new System.Collections.Generic.List<GALDALOR.Commons.SurfaceConcepts.SurfaceConceptBase>();
            // With no DistFromCentreLine the search runs at the centre line itself, Y = 0.
            var centreLine = this.DistFromCentreLine?.ValueInMeter ?? 0;
            // The cast throws InvalidCastException if the part is not a GeometryPartConceptModel,
            // so callers must pass a part of that kind.
            foreach (var surface in ((GALDALOR.Commons.SurfaceConcepts.GeometryPartConceptModel)part).Surfaces)
            {
								// Bulkheads of this same kind are skipped, so the one being
								// edited, or another like it, is never offered as a panel it
								// intersects.
								if (surface is Parameters.HorizontallyCorrugatedLongitudinalBulkhead3D)
										continue;

                var boundingBox = surface.GetBoundingBox();
                // Both bounds are inclusive. With a box from Y = 2.0 to 5.0, distances 2.0, 3.5
                // and 5.0 all match and 5.1 does not.
                if (boundingBox.MaxPoint.Y >= centreLine)
                {
                    if (boundingBox.MinPoint.Y <= centreLine)
                    {
                        // A surface whose Y extent is no more than Snap1D lies in a plane of
                        // constant Y. It runs parallel to the bulkhead and cannot be crossed by
                        // it, so it is left out even when it sits at the same distance.
                        if (boundingBox.MaxPoint.Y - boundingBox.MinPoint.Y > GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap1D)
                        {
                            surfaces.Add(surface);
                        }
                    }
                }
            }

            return surfaces;
        }
				
				private bool _isCorrugationOK;				
				
				/// <summary>
        /// Gets or sets a value indicating whether this instance is corrugation ok.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is corrugation ok; otherwise, <c>false</c>.
        /// </value>
        public bool IsCorrugationOK
        {
            get { return this._isCorrugationOK; }
            private set
            {
                // Returning early when the value is unchanged keeps bound controls from getting a
                // change notice for a value that did not change; the private setter means only
                // this class can set it.
                if (this._isCorrugationOK == value) return;
                this._isCorrugationOK = value;
                this.RaisePropertyChanged(nameof(this.IsCorrugationOK));
            }
        }
				
				private void OnInputChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // This uses whatever Part the base class holds at the moment of the change.
            this.UpdateIntersectionPanels(this.Part);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is OBBEBEX rules.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is OBBEBEX rules; otherwise, <c>false</c>.
        /// </value>
        public bool IsOBBEBEXRules { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is obbebex rules new bulkhead.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is obbebex rules new bulkhead; otherwise, <c>false</c>.
        /// </value>
        public bool IsNewBulkhead { get; set; }
				
        /// <summary>
        /// Gets or sets the dist profile to centre line.
        /// </summary>
        /// <value>
        /// The dist profile to centre line.
        /// </value>
        public LengthParameter DistFromCentreLine { get; set; }

        /// <summary>
        /// Gets or sets the span.
        /// </summary>
        /// <value>
        /// The span.
        /// </value>
        public LengthParameter Span { get; set; }

        /// <summary>
        /// Gets or sets the first length.
        /// </summary>
        /// <value>
        /// The first length.
        /// </value>
        public LengthParameter FirstLength { get; set; }

        /// <summary>
        /// Gets or sets the first projected height.
        /// </summary>
        /// <value>
        /// The first projected height.
        /// </value>
        public LengthParameter FirstProjectedHeight { get; set; }

        private bool firstInclinedGoesLeft;

        /// <summary>
        /// Gets or sets a value indicating whether the first inclined part goes left.
        /// </summary>
        /// <value>
        ///     <c>true</c> if the first inclined part goes left; otherwise, <c>false</c>.
        /// </value>
        public bool FirstInclinedPartGoesLeft
        {
            get { return this.firstInclinedGoesLeft; }
            set
            {
                // The opposite field is written directly rather than through its property, so the
                // two setters never call each other, yet both names are raised. The left and right
                // flags are therefore always opposite.
                this.firstInclinedGoesLeft = value;
                this.firstInclinedGoesRight = !value;
                this.RaisePropertyChanged("FirstInclinedPartGoesLeft");
                this.RaisePropertyChanged("FirstInclinedPartGoesRight");
            }
        }

        private bool firstInclinedGoesRight;

        /// <summary>
        /// Gets or sets a value indicating whether the first inclined part goes right.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the first inclined part goes right; otherwise, <c>false</c>.
        /// </value>
        public bool FirstInclinedPartGoesRight
        {
            get { return this.firstInclinedGoesRight; }
            set
            {
                this.firstInclinedGoesRight = value;
                this.firstInclinedGoesLeft = !value;
                this.RaisePropertyChanged("FirstInclinedPartGoesRight");
                this.RaisePropertyChanged("FirstInclinedPartGoesLeft");
            }
        }
    }

    /// <summary>
    /// Contains the information needed to create a single corrugation of a <see cref="CrossSection.Plugin.Parameters.HorizontallyCorrugatedLongitudinalBulkhead3D">Horizontally Corrugated BHD</see>.
    /// </summary>
    public class HorizontalCorrugationParameters : GALDALOR.Commons.Plugin.Model.Observable
    {
        private DatagridLengthParameter width;
        private DatagridLengthParameter projWidth;
        private DatagridLengthParameter depth;
        private int noOfStraightParts;
        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public DatagridLengthParameter Width
        {
            get { return this.width; }
            set
            {
                this.width = value;
                this.RaisePropertyChanged("Width");
            }
        }

        /// <summary>
        /// Gets or sets the width of the projected.
        /// </summary>
        /// <value>
        /// The width of the projected.
        /// </value>
        public DatagridLengthParameter ProjectedWidth
        {
            get { return this.projWidth; }
            set
            {
                this.projWidth = value;
                this.RaisePropertyChanged("ProjectedWidth");
            }
        }

        /// <summary>
        /// Gets or sets the depth.
        /// </summary>
        /// <value>
        /// The depth.
        /// </value>
        public DatagridLengthParameter Depth
        {
            get { return this.depth; }
            set
            {
                this.depth = value;
                this.RaisePropertyChanged("Depth");
            }
        }

        /// <summary>
        /// Gets or sets the no of straight parts.
        /// </summary>
        /// <value>
        /// The no of straight parts.
        /// </value>
        public int NoOfStraightParts
        {
            get { return this.noOfStraightParts; }
            set
            {
                this.noOfStraightParts = value;
                this.RaisePropertyChanged("NoOfStraightParts");
            }
        }

        /// <summary>
        /// Gets or sets the no of straight parts string.
        /// </summary>
        /// <value>
        /// The no of straight parts string.
        /// </value>
        public string NoOfStraightPartsString
        {
            get { return this.noOfStraightParts.ToString(); }
            set
            {
                int res;
                // Text that does not parse as an integer in the current culture is ignored: the
                // old count stays and no change is raised.
                if (int.TryParse(value, out res))
                {
                    // The field is set directly, so listeners on NoOfStraightParts are not told
                    // about the new count.
                    this.noOfStraightParts = res;
                    this.RaisePropertyChanged("NoOfStraightPartsString");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HorizontalCorrugationParameters"/> class.
        /// </summary>
        /// <param name="w">The width.</param>
        /// <param name="pw">The project width.</param>
        /// <param name="d">The depth.</param>
        /// <param name="i">The no of parts.</param>
        public HorizontalCorrugationParameters(LengthParameter w, LengthParameter pw, LengthParameter d, int i)
        {
            // Only the Expression text of each argument is copied. Later edits to the
            // LengthParameter objects passed in do not reach this corrugation, and a null argument
            // throws NullReferenceException here.
            this.Width = new DatagridLengthParameter(w.Expression);
            // Each handler is attached to the instance just created. A Width, ProjectedWidth or
            // Depth assigned later through its setter has no handler attached.
            this.Width.PropertyChanged += this.OnExpressionChanged;
            this.ProjectedWidth = new DatagridLengthParameter(pw.Expression);
            this.ProjectedWidth.PropertyChanged += this.OnExpressionChanged;
            this.Depth = new DatagridLengthParameter(d.Expression);
            this.Depth.PropertyChanged += this.OnExpressionChanged;
            this.NoOfStraightParts = i;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HorizontalCorrugationParameters"/> class.
        /// </summary>
        public HorizontalCorrugationParameters()
        {
            this.Width = new DatagridLengthParameter();
            this.Width.PropertyChanged += this.OnExpressionChanged;
            this.ProjectedWidth = new DatagridLengthParameter();
            this.ProjectedWidth.PropertyChanged += this.OnExpressionChanged;
            this.Depth = new DatagridLengthParameter();
            this.Depth.PropertyChanged += this.OnExpressionChanged;
            // The count set by this constructor is 0, and the three lengths start from their
            // parameterless defaults.
            this.NoOfStraightParts = 0;
        }

        private void OnExpressionChanged(object sender,System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs) { 
            // Edits to any of the three lengths are reported under the single name
            // "OnExpressionChanged", so listeners must match that name rather than Width,
            // ProjectedWidth or Depth.
            this.RaisePropertyChanged("OnExpressionChanged");
        }
    }
}
