/*
 * Keeps the fluid contents of each compartment under a loading condition, and can balance and draw
 * them. UpdateCompartments runs from Initialize. It aligns Contents with the compartment model's
 * load case numbers, keeps that list in ascending load case order, and then rebuilds GroupSettings
 * from the compartments' group names. Adjust and AdjustAsync turn Contents and GroupSettings into
 * a CompartmentBalancingContext and run a CompartmentBalancingTask. When a balance is found,
 * AdjustCompleted writes the filling fractions back by list position. Render draws each
 * compartment's plates, cuts its mesh at the free surface, triangulates the surface and colours it
 * by ColorCoding. Selection state is mirrored between Contents and the 3D view through messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using GALDALOR.Commons.Graphics;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using Color = GALDALOR.Sesam.Commons.ConceptCore.Color;
using GraphicsColor = GALDALOR.Commons.Graphics.Color;
using Point = OBBEBEX.Sesam.Commons.Geometry.Evaluation.Geometry.Point;
using AnalysisCompartmentGroup = GALDALOR.Sesam.Commons.Hydro.Analysis.CompartmentGroup;
using OBBEBEX.Sesam.Commons.Geometry.Evaluation.Geometry;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent( typeof( LoadingCondition ) )]
    [ConceptIndex( 11 )]
    [ConceptMultiplicity( 0, 1 )]
    public class CompartmentContents : Concept, IRenderable
    {
        #region Private fields

        /// <summary>
        /// While true, TrySelectCompartmentContentsIn3DView publishes nothing.
        /// HandleSelectedModelsChanged raises it around its own IsSelected updates, so that any
        /// publish those updates trigger is skipped.
        /// </summary>
        private bool suppressSelectionIn3DView;
        /// <summary>
        /// Backing list for Contents, created lazily by the getter. It is the single list behind
        /// both Contents and CompartmentSettings.
        /// </summary>
        private RelationalList<CompartmentContent> contents;
        /// <summary>
        /// Backing list for GroupSettings, created lazily. SynchronizeGroups keeps it at one entry
        /// per distinct compartment group name.
        /// </summary>
        private RelationalList<CompartmentGroup> groupSettings;
        /// <summary>
        /// Lower and upper filling bounds, 0% and 100% by default. Changing either one makes every
        /// content and group re-check whether it may be adjusted.
        /// </summary>
        private Fraction minFillingFraction;
        private Fraction maxFillingFraction;
        private CompartmentContentAdjustmentMethod adjustmentMethod;
        private ContentColorCoding colorCoding;
        /// <summary>
        /// Passed to the balancing context as ExhaustiveSearch and Timeout. A null timeout becomes
        /// 60 in CreateBalancingContext.
        /// </summary>
        private bool exhaustiveCompartmentBalancing;
        private int? compartmentBalancingTimeout;
        private CompartmentContentsLabelType labelType;

        #endregion

        #region Constructors

        // ReSharper disable once UnusedMember.Global
        public CompartmentContents()
        {
        }

        /// <summary>
        /// Only this constructor sets defaults. The parameterless one leaves every field at its
        /// type default, for example exhaustive balancing false and a null timeout, which
        /// CreateBalancingContext then treats as 60.
        /// </summary>
        public CompartmentContents( CompositeConcept parent, string name )
            : base( parent, name )
        {
            this.labelType = CompartmentContentsLabelType.None;
            this.colorCoding = ContentColorCoding.Fluid;
            this.minFillingFraction = 0 * Fraction.Percent;
            this.maxFillingFraction = 100 * Fraction.Percent;
            this.exhaustiveCompartmentBalancing = true;
            this.compartmentBalancingTimeout = 60;
        }

        /// <summary>
        /// Runs once per type and registers the adjust action for all instances. AdjustAsync is the
        /// command and CanAdjust decides whether it is enabled.
        /// </summary>
        static CompartmentContents()
        {
            ConceptAction.Register<CompartmentContents>( LocalizationKeys.AdjustCompartmentContents, x => x.AdjustAsync(), x => x.CanAdjust(), true );
        }

        #endregion

        #region Public properties

        /// <summary>
        /// One entry per compartment load case. UpdateCompartments keeps the entries sorted by
        /// LoadCaseNumber, and balancing and rendering address them by position.
        /// </summary>
        [DataMember]
        [Scriptable( true )]
        [ValidationMethod( "ValidateContents" )]
        public RelationalList<CompartmentContent> Contents
        {
            get
            {
                // The list is created on first access with this concept as its owner and the
                // property name. Callers therefore never see null.
                return this.contents ??
                       ( this.contents = new RelationalList<CompartmentContent>( this, nameof( Contents ), true ) );
            }
        }

        /// <summary>
        /// The checks run in a fixed order and the first failure is returned. With model load cases
        /// {1,2,3} and contents {1,2,4}, the unknown entry 4 is reported and the missing 3 is not,
        /// until 4 has been removed.
        /// </summary>
        private ValidationResult ValidateContents( string propertyName, object value )
        {
            var compartmentModel = this.GetCompartmentModel();
            if ( compartmentModel == null )
            {
                return this.CreateLocalizedValidationResult( LocalizationKeys.CompartmentModelMissing );
            }

            // Materialised once so that the two passes below do not query the model again.
            var validLoadCaseNumbers = compartmentModel.GetCompartmentLoadCases().ToArray();

            var unknownContents = this.Contents
                .Where( content => validLoadCaseNumbers.All( lc => lc != content.LoadCaseNumber ) )
                .ToArray();
            if ( unknownContents.Length > 0 )
            {
                return this.CreateLocalizedValidationResult( LocalizationKeys.UnknownCompartments );
            }

            var missingContents = validLoadCaseNumbers
                .Where( lc => this.Contents.All( c => c.LoadCaseNumber != lc ) )
                .ToArray();
            if ( missingContents.Length > 0 )
            {
                var numbers = string.Join( ", ", missingContents );
                return this.CreateLocalizedValidationResult( LocalizationKeys.MissingCompartments, numbers );
            }

            // Per-content adjustability is checked only in ByCompartment mode. ByGroup mode checks
            // it per group in ValidateIsAdjustableAndDamaged, reached through
            // ValidateGroupSettings.
            if ( AdjustmentMethod == CompartmentContentAdjustmentMethod.ByCompartment )
            {
                // Damage is checked before free surface. A content that is both damaged and
                // without a free surface is therefore reported as damaged.
                var invalidAdjustableDamagedCompartments = this.Contents
                    .Where( c => c.IsDamaged && c.IsAdjustable )
                    .ToArray();
                if ( invalidAdjustableDamagedCompartments.Length > 0 )
                {
                    var names = string.Join( ", ", invalidAdjustableDamagedCompartments.Select( d => d.CompartmentName ) );
                    return this.CreateLocalizedValidationResult( LocalizationKeys.CompartmentContentIsDamaged, names );
                }

                var invalidAdjustableCompartments = this.Contents
                    .Where( c => c.IsAdjustable && !c.HasFreeSurfaceEffect() )
                    .ToArray();
                if ( invalidAdjustableCompartments.Length > 0 )
                {
                    var names = string.Join( ", ", invalidAdjustableCompartments.Select( f => f.CompartmentName ) );
                    return this.CreateLocalizedValidationResult( LocalizationKeys.CompartmentContentHasNoFreeSurface, names );
                }
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Exposes the same list as Contents, enabled only for ByCompartment. XmlIgnore keeps the
        /// shared list from being written a second time under this name.
        /// </summary>
        [EnableBy( "AdjustmentMethod", CompartmentContentAdjustmentMethod.ByCompartment )]
        [XmlIgnore]
        public RelationalList<CompartmentContent> CompartmentSettings
        {
            get { return this.Contents; }
        }

        /// <summary>
        /// Per-group settings, enabled only for ByGroup. The entries are matched to compartments by
        /// name, not by position.
        /// </summary>
        [DataMember]
        [EnableBy( "AdjustmentMethod", CompartmentContentAdjustmentMethod.ByGroup )]
        [Scriptable( true )]
        [ValidationMethod( "ValidateGroupSettings" )]
        public RelationalList<CompartmentGroup> GroupSettings
        {
            get
            {
                return this.groupSettings ??
                       ( this.groupSettings = new RelationalList<CompartmentGroup>( this, nameof( GroupSettings ), true ) );
            }
        }

        /// <summary>
        /// Expected group names are each compartment's Group, or its CompartmentName when Group is
        /// null, with duplicates removed. Compartments A and B in group G plus an ungrouped C give
        /// {G, C}. Unknown groups are reported before missing ones, and only then is group
        /// adjustability validated.
        /// </summary>
        private ValidationResult ValidateGroupSettings( string propertyName, object value )
        {
            string[] groupNames;

            var compartmentModel = this.GetCompartmentModel();
            if ( compartmentModel != null )
            {
                groupNames = compartmentModel.Compartments.Select( c => c.Group ?? c.CompartmentName ).Distinct().ToArray();
            }
            else
            {
                return this.CreateLocalizedValidationResult( LocalizationKeys.CompartmentModelMissing );
            }

            var unknownContentGroups = this.GroupSettings
                .Where( g => groupNames.All( name => name != g.Name ) )
                .ToArray();
            if ( unknownContentGroups.Length > 0 )
            {
                var names = string.Join( ", ", unknownContentGroups.Select( c => c.Name ) );
                return this.CreateLocalizedValidationResult( LocalizationKeys.UnknownGroups, names );
            }

            var missingContentGroups = groupNames
                .Where( name => this.GroupSettings.All( c => c.Name != name ) )
                .ToArray();
            if ( missingContentGroups.Length > 0 )
            {
                var names = string.Join( ", ", missingContentGroups );
                return this.CreateLocalizedValidationResult( LocalizationKeys.MissingGroups, names );
            }

            return this.ValidateIsAdjustableAndDamaged();
        }

        /// <summary>
        /// Only acts in ByGroup mode. For each adjustable group it looks at the contents whose
        /// Group equals the group name. It returns on the first group that has a damaged member, or
        /// a member without a free-surface effect. Damage is tested first within each group.
        /// </summary>
        private ValidationResult ValidateIsAdjustableAndDamaged()
        {
            if ( this.AdjustmentMethod == CompartmentContentAdjustmentMethod.ByGroup && this.GroupSettings != null )
            {
                foreach ( var group in this.GroupSettings )
                {
                    var contents = this.Contents.Where( c => c.Group == group.Name ).ToList();
                    if ( group.IsAdjustable )
                    {
                        if ( contents.Any( c => c.IsDamaged ) )
                        {
                            return this.CreateLocalizedValidationResult( LocalizationKeys.CompartmentGroupContainsDamagedContents, group.Name );
                        }
                    }

                    if (group.IsAdjustable)
                    {
                        if (contents.Any(c => !c.HasFreeSurfaceEffect()))
                        {
                            return this.CreateLocalizedValidationResult(LocalizationKeys.CompartmentGroupContainsCompartmentContentsWithoutFreeSurface, group.Name);
                        }
                    }
                }
            }

            return ValidationResult.Success;
        }

        #endregion

        #region Initialization

        /// <summary>
        /// The true argument makes new contents take their default values after they are inserted
        /// into the list. See AddNewCompartmentContent.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            this.UpdateCompartments( true );
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Synchronous balancing on the calling thread. It first waits for results to update, then
        /// builds the context and task and reports the start. It runs the task, and AdjustCompleted
        /// writes the filling fractions back. Any exception is traced and routed to AdjustFaulted,
        /// and the method then returns false instead of throwing.
        /// </summary>
        public bool Adjust()
        {
            this.WaitForResultsToUpdate();
            try
            {
                var loadingCondition = this.GetLoadingCondition();
                var context = this.CreateBalancingContext( loadingCondition );
                var task = this.CreateBalancingTask();

                this.AdjustStarting();
                task.Execute( context );
                this.AdjustCompleted( context );
                return true;
            }
            catch ( Exception ex )
            {
                this.TraceException( ex );
                this.AdjustFaulted( new FaultedEventArgs { Exception = ex } );
                return false;
            }
        }

        /// <summary>
        /// Opens an invoke-method undo scope naming Adjust and completes it at once, before any
        /// work starts. The balancing is handed to TaskExecutionService with the completed, faulted
        /// and aborted callbacks, and the returned activity is passed back.
        /// </summary>
        public IActivity AdjustAsync()
        {
            using ( var scope = this.BeginInvokeMethodUndoScope( null, this, "Adjust" ) )
            {
                scope.Complete();
            }

            var loadingCondition = this.GetLoadingCondition();

            // If building the context or task throws, the exception is only traced and null is
            // returned. AdjustFaulted is not called on this path.
            try
            {
                var context = this.CreateBalancingContext( loadingCondition );
                var task = this.CreateBalancingTask();

                this.AdjustStarting();
                return this.TaskExecutionService.ExecuteTask( this, task, context, this.AdjustCompleted, this.AdjustFaulted, this.AdjustAborted, null, 1 );
            }
            catch ( Exception ex )
            {
                this.TraceException( ex );
            }

            return null;
        }

        /// <summary>
        /// Finds the nearest HydroModel ancestor and returns the first CompartmentModel found under
        /// it. Returns null when either one is absent.
        /// </summary>
        public CompartmentModel GetCompartmentModel()
        {
            var hydroModel = this.FindParent( typeof( HydroModel ) );
            if ( hydroModel != null )
            {
                var index = hydroModel.FindAll( typeof( CompartmentModel ) ).ToList();
                if ( index.Count > 0 )
                {
                    return index[0] as CompartmentModel;
                }
            }

            return null;
        }

        public LoadingCondition GetLoadingCondition()
        {
            return this.GetAncestor<LoadingCondition>();
        }

        /// <summary>
        /// Sends the view the contents currently flagged IsSelected. It does nothing while
        /// HandleSelectedModelsChanged is applying a selection that came from the view.
        /// </summary>
        internal void TrySelectCompartmentContentsIn3DView()
        {
            if (this.suppressSelectionIn3DView)
            {
                return;
            }

            this.EventAggregator.Publish( new SetSelectedModelsMessage( this, this.Contents.Where( c => c.IsSelected ) ) );
        }

        #endregion

        #region IRenderable implementation

        /// <summary>
        /// For each compartment result that has both an analysis compartment and a content with the
        /// same load case number, this draws the plates, then optionally the coloured fluid mesh,
        /// then an optional label. The selection is re-sent to the view shortly afterwards.
        /// </summary>
        void IRenderable.Render( IGraphicsFactory factory, RenderContext context, RenderOptions options )
        {
            var loadingCondition = this.GetLoadingCondition();

            // Nothing is drawn, and no selection is re-sent, when no transform exists for the
            // view's length unit.
            if ( !loadingCondition.TryGetVisualInputToGlobalTransform( options.ViewSettings.LengthUnit, out var transform ) )
            {
                return;
            }
            
            // Passes false here, while balancing creates its load case with true.
            var loadCase = loadingCondition.CreateLoadCase( false );
            if ( loadCase == null )
            {
                return;
            }

            // The analysis load case is updated before the overrides below and before FreeSurfaceZ
            // is read.
            loadCase.AnalysisLoadCase.Update();

            // When a visual orientation exists, it overrides heel and trim in degrees and the
            // waterline height in the load case's own length unit.
            if ( loadingCondition.TryGetVisualOrientation( loadCase.LengthUnit, out var heel, out var trim, out var z ) )
            {
                loadCase.Heel = heel * Angle.Degree;
                loadCase.Trim = trim * Angle.Degree;
                loadCase.WaterlineZ = z * loadCase.LengthUnit;
            }

            // The compartment model's translation, in metres, is applied to both the fluid meshes
            // and the labels. Identity is used when no model exists.
            var compartmentTransform = Matrix3D.Identity;
            var compartmentModel = this.GetCompartmentModel();
            if ( compartmentModel != null )
            {
                compartmentTransform = compartmentModel.Translation.ToTranslationMatrix3D( Length.Metre );
            }

            if ( loadingCondition.CompartmentResults != null )
            {
                var labelItems = new List<BillboardTextItem>();
                // Queries the orientation a second time in the view's length unit. The cutting
                // plane in RenderContents uses these values, while the load case above keeps its
                // own unit. The boolean result is not checked.
                loadingCondition.TryGetVisualOrientation( options.ViewSettings.LengthUnit, out var heelU, out var trimU, out var zU );

                for ( var i = 0; i < loadingCondition.CompartmentResults.Count; i++ )
                {
                    var compartmentResult = loadingCondition.CompartmentResults[i];
                    // Results and analysis compartments are matched by Id equal to LoadCaseNumber.
                    // A result with no such compartment or no content is skipped entirely, with no
                    // plates and no label.
                    var compartment = loadCase.Compartments.FirstOrDefault( c => c.Id == compartmentResult.LoadCaseNumber );
                    if ( compartment == null )
                    {
                        continue;
                    }

                    var compartmentContent = this.Contents.FirstOrDefault( c => c.LoadCaseNumber == compartment.Id );
                    if ( compartmentContent == null )
                    {
                        continue;
                    }

                    // The plates are drawn whatever ColorCoding is. With ColorCoding None only the
                    // plates and labels appear.
                    this.RenderCompartment( compartmentContent, factory, context, options);

                    var contentBuilder = new MeshGeometryBuilder();

                    if ( this.ColorCoding != ContentColorCoding.None )
                    {
                        var freeSurfaceZ = options.Convert( compartment.FreeSurfaceZ );

                        // A NaN free surface skips the rest of the iteration, so that compartment
                        // also gets no label.
                        if ( double.IsNaN( freeSurfaceZ ) )
                        {
                            continue;
                        }

                        // Brings the free-surface height into the cut frame using the compartment
                        // translation and the view transform. See Transform for the arithmetic.
                        freeSurfaceZ = Transform( freeSurfaceZ, this.GetCompartmentModel()?.Translation.ToTranslationMatrix3D( Length.Metre ) ?? Matrix3D.Identity, transform );

                        // The geometry is taken by the loop position i, not by the compartment
                        // matched above. A null geometry skips the mesh and the label.
                        var geometry = loadCase.Compartments[i].GetGeometry();
                        if ( geometry == null )
                        {
                            continue;
                        }

                        RenderContents( heelU, trimU, freeSurfaceZ, geometry, contentBuilder );

                        var contentColor = this.GetContentColor( options, compartmentResult );
                        // The key 1000 + i is used for this mesh. The label model uses key 1 and
                        // the plate models use the load case number.
                        var contentModel = context.Create<MeshGeometryModel>( factory, 1000 + i );
                        contentModel.Material = new ColorMaterial( factory, (GraphicsColor)contentColor );
                        // The front face takes the coding colour and the back face takes the plate
                        // back colour from the view settings. Each mesh is tagged with its content
                        // so a pick can be traced back to it.
                        contentModel.BackMaterial = new ColorMaterial( factory, (GraphicsColor)options.GetHydroViewSetting( v => v.CompartmentPlateBackColor, HydroViewSetting.DefaultCompartmentPlateBackColor ));
                        contentModel.Geometry = contentBuilder.ToMeshGeometry( factory );
                        contentModel.Transform = compartmentTransform;
                        contentModel.Tag = compartmentContent;
                        context.AddModel( contentModel, contentColor );
                    }

                    this.CreateLabels( compartment, labelItems );
                }

                // All labels share one billboard model, added only when at least one label was
                // made.
                if ( labelItems.Count > 0 )
                {
                    var textModel = context.Create<BillboardTextModel>( factory, 1 );
                    textModel.Items = labelItems;
                    textModel.Transform = compartmentTransform;

                    // The label style is applied to the text model, and the colour it returns is
                    // used to register the model.
                    var labelColor = options.ViewSettings.SetLabelStyle( true, textModel );
                    context.AddModel( textModel, (Color)labelColor );
                }
            }

            // This task is not awaited. After about 200 ms on a background thread at below-normal
            // priority, it re-sends the current selection, so selection is restored after this
            // render has been queued.
            Task.Run( () =>
            {
                Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
                Thread.CurrentThread.IsBackground = true;
                Thread.Sleep( 200 );
                this.TrySelectCompartmentContentsIn3DView();
            } );
        }

        /// <summary>
        /// Builds at most one label per compartment, placed at its centre of volume. Name uses the
        /// compartment name. FillingFraction uses three significant digits, so 0.45678 becomes
        /// "0.457". None, or any other value, adds nothing.
        /// </summary>
        private void CreateLabels( GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Compartment compartment, List<BillboardTextItem> labelItems )
        {
            string labelText = null;

            if ( this.LabelType != CompartmentContentsLabelType.None )
            {
                labelText = this.LabelType switch
                {
                    CompartmentContentsLabelType.Name => compartment.Name,
                    CompartmentContentsLabelType.FillingFraction => compartment.FillingFraction.ToString( "G3", null ),
                    _ => null
                };
            }

            if ( labelText != null )
            {
                labelItems.Add( new BillboardTextItem( labelText, compartment.GetGeometry().GetCenterOfVolume() ) );
            }
        }

        /// <summary>
        /// Starts from the plate colour, which stays whenever the chosen coding has nothing to
        /// show. In Fluid mode damage wins over flooding by an opening, and flooding wins over the
        /// intact fluid's colour. Permeability and FillingFraction use their own colours when they
        /// are present.
        /// </summary>
        private Color GetContentColor( RenderOptions options, CompartmentResult compartmentResult )
        {
            var color = options.GetHydroViewSetting( v => v.CompartmentPlateColor, HydroViewSetting.DefaultCompartmentPlateColor );

            switch ( this.ColorCoding )
            {
                case ContentColorCoding.Fluid:
                    if ( compartmentResult.IsDamaged )
                    {
                        color = options.GetHydroViewSetting( v => v.CompartmentDamageColor, HydroViewSetting.DefaultCompartmentDamageColor );
                    }
                    else if ( compartmentResult.IsFloodedByOpening )
                    {
                        color = options.GetHydroViewSetting( v => v.CompartmentFloodedByOpeningColor, HydroViewSetting.DefaultCompartmentFloodedByOpeningColor );
                    }
                    else if ( compartmentResult.IntactFluid != null )
                    {
                        color = compartmentResult.IntactFluid.Color;
                    }
                    break;

                case ContentColorCoding.Permeability:
                    if ( compartmentResult.Permeability != null )
                    {
                        color = compartmentResult.Permeability.Color;
                    }
                    break;

                case ContentColorCoding.Damage:
                    if ( compartmentResult.IsDamaged )
                    {
                        color = options.GetHydroViewSetting( v => v.CompartmentDamageColor, HydroViewSetting.DefaultCompartmentDamageColor );
                    }
                    break;

                case ContentColorCoding.FloodedByOpening:
                    if ( compartmentResult.IsFloodedByOpening )
                    {
                        color = options.GetHydroViewSetting( v => v.CompartmentFloodedByOpeningColor, HydroViewSetting.DefaultCompartmentFloodedByOpeningColor );
                    }
                    break;

                case ContentColorCoding.FillingFraction:
                    {
                        if ( compartmentResult.FillingFraction != null )
                        {
                            color = compartmentResult.FillingFraction.Color;
                        }
                        break;
                    }
            }
            return color;
        }

        /// <summary>
        /// Cuts the compartment mesh with the plane given by heel, trim and height z. The submerged
        /// part is appended to the builder as is. The cut's surface points, with the matching
        /// input-to-global transform, go to AddFreeSurfaceMesh to be filled.
        /// </summary>
        private static void RenderContents(double heel, double trim, double z, TriangularMesh3D geometry, MeshGeometryBuilder builder)
        {
            var cutPlane = TransformationHelper.CreatePlane( heel, trim, 0, z );
            geometry.Split( cutPlane.Plane, out _, out var underwater, out var surface );
            builder.Append( underwater.Positions, underwater.TriangleIndices );
            var inputToGlobal = TransformationHelper.CreateInputToGlobalTransform( heel, trim, 0, z );
            AddFreeSurfaceMesh( builder, surface, inputToGlobal );
        }

        /// <summary>
        /// Formats X and Y with three decimals in invariant culture and ignores Z. (1.23456, 2, 5)
        /// gives "1.235 - 2.000", and 1234.5 gives "1,234.500". The key format matches PointIdFunc
        /// in AddFreeSurfaceMesh.
        /// </summary>
        internal static string sz(Point3D p)
        {
            return p.X.ToString($"N{3}", CultureInfo.InvariantCulture) + " - " + p.Y.ToString($"N{3}", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Consecutive point pairs in segmentsInput are the edges of the cut outline. The points
        /// are merged into shared vertices, the edges are grouped into connected components, and
        /// each component is walked into a closed loop. The loops are nested into outer boundaries
        /// with holes. Each polygon is triangulated in 2D and written out using the original,
        /// untransformed points.
        /// </summary>
        private static void AddFreeSurfaceMesh(MeshGeometryBuilder builder, Point3D[] segmentsInput, Matrix3D inputToGlobal)
        {
            // Keys on X and Y rounded to three decimals. Points that differ only in Z, or by less
            // than the rounding, collapse to one vertex.
            string PointIdFunc(Point3D de) => de.X.ToString($"N{3}", CultureInfo.InvariantCulture) + " - " + de.Y.ToString($"N{3}", CultureInfo.InvariantCulture);

            // The mapped points provide the keys and the 2D X and Y for triangulation. The
            // unmapped points are kept for the output triangles, so these match the submerged
            // mesh's frame.
            var segments = segmentsInput.Select(inputToGlobal.Transform).ToArray();

            var lookup = new Dictionary<string, int>();
            var pset = new List<Point3D>();
            var pins = new List<Point3D>();
            var vertices = new List<Vertex>();

            // The first point seen for each key wins. (1.0001, 2, 0) and (1.0004, 2, 5) both key
            // to "1.000 - 2.000", so only the first is kept. pset, pins and vertices stay
            // index-aligned with the value stored in lookup.
            for (var i = 0; i < segments.Length; i++)
            {
                var de = segmentsInput[i];
                var p = segments[i];

                var idOfPoint = PointIdFunc(p);
                if (lookup.ContainsKey(idOfPoint) == false)
                {
                    pset.Add(de);
                    pins.Add(p);

                    // Each vertex carries Label 1. It is a 2D vertex in the mapped X and Y.
                    vertices.Add(new Vertex { X = p.X, Y = p.Y, Label = 1 });
                    lookup.Add(idOfPoint, pins.Count - 1);
                }
            }

            // Each tuple is one connected component. Item1 holds its vertex indices for fast touch
            // tests, and Item2 holds its edges as consecutive endpoint pairs, so Item2's length is
            // always even.
            var boundaryDE = new List<Tuple<HashSet<int>, List<int>>>();
            // Steps two points at a time. A trailing unpaired point is never used as an edge.
            for (var i = 0; i + 1 < segments.Length; i += 2)
            {
                var ps1 = PointIdFunc(segments[i]);
                var ps2 = PointIdFunc(segments[i+1]);

                if (lookup.ContainsKey(ps1) && lookup.ContainsKey(ps2))
                {
                    var p1Index = lookup[ps1];
                    var p2Index = lookup[ps2];

                    // Collects every component that shares an endpoint with this edge. The edge
                    // can join two components that were separate until now.
                    var connectedTuples = boundaryDE.Where(t =>
                    {
                        return t.Item1.Contains(p1Index) || t.Item1.Contains(p2Index);
                    }).ToList();

                    if (connectedTuples.Count == 0)
                    {
                        var tpInsert = new Tuple<HashSet<int>, List<int>>(new HashSet<int>(), new List<int>());

                        tpInsert.Item1.Add(p1Index);
                        tpInsert.Item1.Add(p2Index);
                        tpInsert.Item2.Add(p1Index);
                        tpInsert.Item2.Add(p2Index);

                        boundaryDE.Add(tpInsert);
                    }
                    else
                    {
                        // The edge goes into the first touching component, and every other
                        // touching component is appended to it and removed. With components [0,1]
                        // and [2,3], edge (1,2) gives [0,1,1,2,2,3].
                        var firstComponent = connectedTuples[0];

                        firstComponent.Item1.Add(p1Index);
                        firstComponent.Item1.Add(p2Index);
                        firstComponent.Item2.Add(p1Index);
                        firstComponent.Item2.Add(p2Index);

                        for (var k = 1; k < connectedTuples.Count; k++)
                        {
                            var other = connectedTuples[k];
                            firstComponent.Item1.AddRange(other.Item1);
                            firstComponent.Item2.AddRange(other.Item2);
                            boundaryDE.Remove(other);
                        }
                    }
                }
            }

            var orderedBoundaries = new List<Contour>();
            foreach (Tuple<HashSet<int>, List<int>> tuple in boundaryDE)
            {
                var points = new List<Vertex>();

                var list = new List<int>(tuple.Item2);

                // Components with fewer than two entries, or an odd number, cannot be walked and
                // are skipped.
                if (list.Count < 2 || list.Count % 2 != 0)
                {
                    continue;
                }

                // The walk starts from the first edge. It repeatedly finds an edge holding the
                // current end vertex and steps to that edge's other endpoint: the even slot pairs
                // with the next one, the odd slot with the one before. That pair is then removed.
                // [0,1,1,2,2,3,3,0] yields 0,1,2,3,0.
                var start = list[0];
                var second = list[1];
                list.RemoveRange(0, 2);
                points.Add(vertices[start]);
                points.Add(vertices[second]);

                var index = list.IndexOf(second);

                while (index >= 0)
                {
                    if (index % 2 == 0)
                    {
                        second = list[index + 1];
                    }
                    else
                    {
                        second = list[index - 1];
                    }

                    points.Add(vertices[second]);


                    // Removes the whole pair that was just used. 2 * (index / 2) is the pair's
                    // even slot, so index 3 removes entries 2 and 3.
                    list.RemoveRange(2 * (index / 2), 2);

                    index = list.IndexOf(second);
                }

                // Only loops that end on their start vertex with at least three points are kept,
                // and the repeated end point is dropped. Open chains are discarded.
                if (points.Count >= 3 && (Point)points[0] == (Point)points[points.Count - 1])
                {
                    points.RemoveAt(points.Count - 1);

                    orderedBoundaries.Add(new Contour(points));
                }
            }

            if (orderedBoundaries.Count == 0)
            {
                return;
            }

            var containedPolygons = new List<Tuple<Contour, List<Contour>>>();

            // Each pass takes one outer boundary and its direct holes, until no contours remain.
            while (orderedBoundaries.Count > 0)
            {
                // For non-crossing contours, the one that reaches furthest in +x cannot lie inside
                // another remaining contour. It is therefore taken as an outer boundary.
                var subj = orderedBoundaries.FindMaximum(x => x.Points.Max(v => v.x));
                orderedBoundaries.Remove(subj);

                var tupRes = new Tuple<Contour, List<Contour>>(subj, new List<Contour>());

                var res = tupRes.Item2;

                // A contour is a direct hole when its first point lies inside the outer boundary
                // and inside no other remaining contour. For rings A ⊃ B ⊃ C, A gets hole B, and C
                // is left to become an outer island in a later pass.
                foreach (var boundary in orderedBoundaries)
                {
                    var point = boundary.Points[0];
                    var poi = new Point(point.x, point.y);
                    if (Contour.IsPointInPolygon(poi, subj.Points))
                    {
                        if (
                            !orderedBoundaries.Where(x => x != boundary)
                            .Any(x => Contour.IsPointInPolygon(poi, x.Points)))
                        {
                            res.Add(boundary);
                        }
                    }
                }

                // The holes are removed only after the scan, so the list is not changed while it
                // is being enumerated.
                res.ForEach(x => orderedBoundaries.Remove(x));

                containedPolygons.Add(tupRes);
            }

            var polygonsWithHoles = containedPolygons;
            foreach (Tuple<Contour, List<Contour>> tuple in polygonsWithHoles)
            {
                var outer = tuple.Item1;
                var inner = tuple.Item2;

                var mainPolygon = new Polygon();
                mainPolygon.Add(outer);

                // Each direct hole is added with the hole flag, so the triangulation leaves it
                // empty.
                inner.ForEach(x => mainPolygon.Add(x, true));

                var fooTriangles = mainPolygon.Triangulate().Triangles;
                foreach (var triangle in fooTriangles)
                {
                    var good = new List<Point3D>();
                    foreach (var v in triangle.Vertices)
                    {
                        // Each triangle vertex is mapped back to its original 3D point by its
                        // position in the vertex list. A triangle is emitted only when all three
                        // vertices are found.
                        var findIndex = vertices.IndexOf(v);
                        if (findIndex >= 0)
                        {
                            good.Add(pset[findIndex]);
                        }
                    }

                    if (good.Count == 3)
                    {
                        // The three points already form a triangle, so no further triangulation is
                        // requested.
                        builder.AddPolygon(good, null, TriangulationMethod.None);
                    }
                }
            }

        }


        /// <summary>
        /// Keys for the localized strings used in trace messages, validation results, task messages
        /// and attribute checks in this class.
        /// </summary>
        private enum LocalizationKeys
        {
            AdjustCompartmentContents,

            CannotAdjustFloodedCompartment,

            CannotAdjustCompartmentWithoutFreeSurface,

            AdjustFaultedMessage,

            AdjustStartedFormatString,

            AdjustCompletedFormatString,

            AdjustAbortedFormatString,

            AdjustFaultedFormatString,

            AdjustTimeoutFormatString,

            UnknownCompartments,

            MissingCompartments,

            UnknownGroups,

            MissingGroups,

            CompartmentModelMissing,

            InvalidBalancingTimeout,

            CompartmentGroupContainsDamagedContents,

            CompartmentGroupContainsCompartmentContentsWithoutFreeSurface,

            CompartmentContentIsDamaged,

            CompartmentContentHasNoFreeSurface,

            BalanceNotFoundByCompartment,

            BalanceNotFoundByGroup,

            TripleBalanceNotFoundByCompartment,

            TripleBalanceNotFoundByGroup,
        }

        public enum Tabs
        {
            Contents,
            Options,
            Style,
        }

        #endregion

        #region Dependencies

        /// <summary>
        /// Yields the compartment model, which may be null, then every content, then every group
        /// setting.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
            yield return this.GetCompartmentModel();

            foreach ( var cc in this.Contents )
            {
                yield return cc;
            }

            foreach ( var cg in this.GroupSettings )
            {
                yield return cg;
            }
        }

        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();
            // From the time it is attached, selection changes in the view reach
            // HandleSelectedModelsChanged.
            this.Subscribe<SelectedModelsChangedMessage>( this.HandleSelectedModelsChanged );
        }

        #endregion

        #region Take from LoadingCondition

        /// <summary>
        /// Brings Contents into line with the compartment model's load cases. Does nothing if there
        /// is no model. If the load case numbers already match, it only refreshes dependent values.
        /// Otherwise it resets the existing entries to defaults, inserts new ones and removes stale
        /// ones, all while notifications and validation are suspended. Groups are synchronised and
        /// a render is requested at the end on both paths.
        /// </summary>
        internal void UpdateCompartments( bool scriptValues = false )
        {
            var compartmentModel = this.GetCompartmentModel();
            if ( compartmentModel == null )
            {
                return;
            }

            using ( SuspensionScopeFactory.Composite(
                this.BeginPropertyChangedScope(),
                this.Contents.BeginNotificationScope(),
                this.Contents.BeginContentNotificationScope(),
                this.BeginValidationScope() ) )
            {
                var validLoadCases = new HashSet<int>( compartmentModel.GetCompartmentLoadCases() );
                var tmp = new HashSet<int>( this.Contents.Select( c => c.LoadCaseNumber ) );
                // missing holds content numbers that are not in the model. unknown holds model
                // numbers that have no content.
                var missing = tmp.Except( validLoadCases ).ToList();
                var unknown = validLoadCases.Except( tmp ).ToList();

                if ( unknown.Count == 0 && missing.Count == 0 )
                {
                    this.UpdateExistingContentsOnly();
                    this.SynchronizeGroups();
                    this.RaiseRenderRequest();
                    return;
                }

                // On this path every existing matching content is reset to empty defaults, not
                // only the new ones.
                foreach ( var compartment in compartmentModel.Compartments )
                {
                    if ( this.Contents.Any( c => c.LoadCaseNumber == compartment.LoadCaseNumber ) )
                    {
                        // Single throws if two contents share this load case number.
                        SetDefaultValues( this.Contents.Single( c => c.LoadCaseNumber == compartment.LoadCaseNumber ), compartment );
                    }
                    else
                    {
                        this.AddNewCompartmentContent( compartment, scriptValues );
                    }
                }

                // Runs after the inserts, and only removes entries whose numbers are not in the
                // model.
                this.RemoveUnusedCompartments( validLoadCases );

                foreach ( var content in this.Contents )
                {
                    content.UpdateDependentValues();
                    content.Validate();
                }

                // Runs while the suspension scope is still open, so the UI gets a chance to update
                // before the notifications resume.
                ProcessUiUpdates();
            }

            this.SynchronizeGroups();
            this.RaiseRenderRequest();
        }

        /// <summary>
        /// Returns height + (inverse(transform) * inputToGlobal).OffsetZ - inputToGlobal.OffsetZ.
        /// For pure translations with transform OffsetZ 2 and inputToGlobal OffsetZ 5, the
        /// product's OffsetZ is 3. A height of 10 then becomes 10 + 3 - 5 = 8, which removes the
        /// compartment offset.
        /// </summary>
        private static double Transform( double height, Matrix3D transform, Matrix3D inputToGlobal )
        {
            var tmp = transform.Inverse() * inputToGlobal;

            return height + tmp.OffsetZ - inputToGlobal.OffsetZ;
        }

        /// <summary>
        /// Returns at once when no WPF application or dispatcher exists. Otherwise it blocks until
        /// the dispatcher runs an empty action at Render priority.
        /// </summary>
        private static void ProcessUiUpdates()
        {
            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            if ( dispatcher == null )
            {
                return;
            }

            // Allow compartment content to update UI
            dispatcher.Invoke( () => { }, System.Windows.Threading.DispatcherPriority.Render );
        }

        #region Copied over from CompartmentContent

        /// <summary>
        /// Resets a content to an empty, intact compartment with a free surface, with zero mass,
        /// density and filling. It also binds the content to the compartment's load case number.
        /// </summary>
        private static void SetDefaultValues( CompartmentContent content, Compartment compartment )
        {
            content.FluidMass = 0 * Mass.Kilogram;
            content.IsDamaged = false;
            content.HasFreeSurface = true;
            content.LoadCaseNumber = compartment.LoadCaseNumber;
            content.ActualFluidDensity = 0 * Density.KilogramPerCubicMetre;
            content.ActualFillingFraction = 0 * Fraction.Percent;
        }

        #endregion

        /// <summary>
        /// Used when the set of load case numbers has not changed. Values are refreshed and
        /// revalidated, and nothing is reset.
        /// </summary>
        private void UpdateExistingContentsOnly()
        {
            foreach ( var content in this.Contents )
            {
                content.UpdateDependentValues();
                content.Validate();
            }
        }

        /// <summary>
        /// Inserts before the first content whose number is at least as large, which keeps the list
        /// ascending. With [1,3,5], number 4 goes to index 2, giving [1,3,4,5], and number 7 is
        /// appended.
        /// </summary>
        private void AddNewCompartmentContent( Compartment compartment, bool scriptValues )
        {
            var refContent = this.Contents.FirstOrDefault( c => c.LoadCaseNumber >= compartment.LoadCaseNumber );    // sorted by LoadCaseNumber
            var refIndex = this.Contents.IndexOf( refContent );

            var newContent = new CompartmentContent();
            // The new content starts with property-changed notifications suspended.
            newContent.SuspendPropertyChangedNotifications();

            // scriptValues only decides when the defaults are set: before insertion when false,
            // after insertion when true.
            if ( !scriptValues )
            {
                SetDefaultValues( newContent, compartment );
            }

            if ( refIndex == -1 )
            {
                this.Contents.Add( newContent );
            }
            else
            {
                this.Contents.Insert( refIndex, newContent );
            }

            if ( scriptValues )
            {
                SetDefaultValues( newContent, compartment );
            }
        }

        private void RemoveUnusedCompartments( HashSet<int> validLoadCases )
        {
            // A snapshot is taken first because the list is changed inside the loop. Notifications
            // on each removed content are resumed before it is removed.
            foreach ( var content in this.Contents.Where( c => !validLoadCases.Contains( c.LoadCaseNumber ) ).ToArray() )
            {
                content.ResumePropertyChangedNotifications();
                this.Contents.Remove( content );
            }
        }

        /// <summary>
        /// Draws only the compartment's plates, keyed by its load case number. Beams, point masses,
        /// solids and pressure arrows are turned off. Front and back plate colours get alpha 0x99,
        /// about 60% opacity.
        /// </summary>
        private void RenderCompartment(CompartmentContent compartmentContent, IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            var compartmentModel = this.GetCompartmentModel();
            if ( compartmentModel == null )
            {
                return;
            }

            var unitModel = context.Create<ElementModelRenderer>( factory, compartmentContent.LoadCaseNumber );
            unitModel.Transform = compartmentModel.Translation.ToTranslationMatrix3D( Length.Metre );

            unitModel.ShowBeams = false;
            unitModel.ShowPointMasses = false;
            unitModel.ShowPlates = true;
            unitModel.ShowSolids = false;

            unitModel.ShowHydroPressureArrows = false;
            unitModel.HydroPressureArrowStyle = options.GetHydroViewSetting( v => v.GetHydroPressureArrowStyle(), HydroViewSetting.GetDefaultHydroPressureArrowStyle( options.ViewSettings ) );

            var color = options.GetHydroViewSetting( v => ( (GraphicsColor)v.CompartmentPlateColor ).ChangeAlpha( 0x99 ), ( (GraphicsColor)HydroViewSetting.DefaultCompartmentPlateColor ).ChangeAlpha( 0x99 ) );
            var backColor = options.GetHydroViewSetting( v => ( (GraphicsColor)v.CompartmentPlateBackColor ).ChangeAlpha( 0x99 ), ( (GraphicsColor)HydroViewSetting.DefaultCompartmentPlateBackColor ).ChangeAlpha( 0x99 ) );
            unitModel.PlateStyle = options.GetHydroViewSetting( v => v.GetCompartmentStyle( true, true, true, false, (Color)color, (Color)backColor ), HydroViewSetting.GetDefaultCompartmentStyle( options.ViewSettings, true, true, true, false, (Color)color, (Color)backColor ) );

            unitModel.SetLoadCase( compartmentContent.LoadCaseNumber );
            unitModel.Tag = compartmentContent;
            unitModel.IsEyeLiftSet = true;
            // Assigned last, after the style, load case and tag have been set. The face colour of
            // the plate style is the colour the model is registered with.
            unitModel.Model = ( (IElementModel)compartmentModel.ElementModel.Value ).GetModel();

            context.AddModel( unitModel, (Color)unitModel.PlateStyle.FaceColor );
        }

        #endregion


        #region Adjust

        /// <summary>
        /// Enables adjustment only under a loading condition, when at least one content counts as
        /// adjustable and every adjustable content is intact with a free-surface effect. Three
        /// adjustable contents with one of them damaged give false.
        /// </summary>
        private bool CanAdjust()
        {
            var loadingCondition = this.GetLoadingCondition();
            if ( loadingCondition == null )
            {
                return false;
            }

            var adjustableCount = 0;
            var noFreeSurfaceCount = true;
            foreach ( var content in this.Contents.Where( this.IsAdjustable ) )
            {
                adjustableCount++;
                if ( !content.HasFreeSurfaceEffect() || content.IsDamaged )
                {
                    noFreeSurfaceCount = false;
                }
            }
            var canAdjust = adjustableCount > 0 && noFreeSurfaceCount;

            return canAdjust;
        }

        /// <summary>
        /// In ByCompartment mode the adjustable list holds content positions, and each content
        /// becomes its own group. In ByGroup mode the list holds positions in GroupSettings, and
        /// each group maps to content positions. A content whose compartment name equals the group
        /// name gives that single position. Otherwise the contents whose compartment group matches
        /// are used, so group G over contents 2 and 5 gives {2,5}.
        /// </summary>
        private CompartmentBalancingContext CreateBalancingContext( LoadingCondition loadingCondition )
        {
            var compartmentGroups = new List<AnalysisCompartmentGroup>();
            var adjustableCompartments = new List<int>();

            if ( this.AdjustmentMethod == CompartmentContentAdjustmentMethod.ByCompartment )
            {
                for ( var i = 0; i < this.Contents.Count; ++i )
                {
                    if ( this.Contents[i].IsAdjustable )
                    {
                        adjustableCompartments.Add( i );
                    }
                }

                var contentsGroups = this.Contents.Select( ( c, i ) => new AnalysisCompartmentGroup( c.CompartmentName, new[] { i } ) );
                compartmentGroups.AddRange( contentsGroups );
            }
            else
            {
                var index = 0;
                // Starts an empty list for group positions.
                adjustableCompartments = [];
                foreach ( var groupSetting in this.GroupSettings )
                {
                    var groupName = groupSetting.Name;

                    if ( groupSetting.IsAdjustable )
                    {
                        adjustableCompartments.Add( index );
                    }

                    // A group named after a single ungrouped compartment resolves directly to that
                    // content's position.
                    var cc = this.Contents.FirstOrDefault( c => c.CompartmentName == groupName );

                    if ( cc != null )
                    {
                        compartmentGroups.Add( new AnalysisCompartmentGroup( groupName, new[] { this.Contents.IndexOf( cc ) } ) );
                    }
                    else
                    {
                        var contents = this.Contents.Select( ( c, i ) => new { Compartment = c.GetCompartment(), Index = i } )
                            .Where( x => x.Compartment.Group == groupName ).Select( x => x.Index );
                        compartmentGroups.Add( new AnalysisCompartmentGroup( groupSetting.Name, contents ) );
                    }

                    index++;
                }
            }

            // The balancing works on a load case created with true. UpdateContents later reads the
            // result from it by content position.
            var loadCaseBase = loadingCondition.CreateLoadCase( true ).AnalysisLoadCase;

            var context = new CompartmentBalancingContext { InputLoadCase = loadCaseBase };
            // Only ByGroup wraps the base load case with the group mapping. ByCompartment passes
            // the base load case directly.
            context.LoadCase = this.AdjustmentMethod == CompartmentContentAdjustmentMethod.ByGroup ? new GroupedCompartmentLoadCase( loadCaseBase, compartmentGroups.ToArray() ) : loadCaseBase;
            context.AdjustableCompartments = adjustableCompartments;
            context.ExhaustiveSearch = this.ExhaustiveCompartmentBalancing;
            context.Timeout = this.CompartmentBalancingTimeout ?? 60;
            return context;
        }

        /// <summary>
        /// Chooses the no-balance message for the current mode and attaches the localized texts for
        /// flooded compartments and compartments without a free surface.
        /// </summary>
        private CompartmentBalancingTask CreateBalancingTask()
        {
            var localizationKeys = this.AdjustmentMethod == CompartmentContentAdjustmentMethod.ByGroup
                ? LocalizationKeys.BalanceNotFoundByGroup
                : LocalizationKeys.BalanceNotFoundByCompartment;

            return new CompartmentBalancingTask
            {
                BalanceNotFoundMessage = this.GetLocalizedString( localizationKeys ),
                CannotAdjustFloodedCompartmentMessage = this.GetLocalizedString( LocalizationKeys.CannotAdjustFloodedCompartment ),
                CannotAdjustCompartmentWithoutFreeSurfaceMessage = this.GetLocalizedString( LocalizationKeys.CannotAdjustCompartmentWithoutFreeSurface )
            };
        }

        /// <summary>
        /// Traces a timeout note when one occurred, then the completion. The contents are changed
        /// only when a balance was found.
        /// </summary>
        private void AdjustCompleted( CompartmentBalancingContext balancingContext )
        {
            if ( balancingContext.TerminatedByTimeout )
            {
                this.TraceLocalizedLine( LocalizationKeys.AdjustTimeoutFormatString, balancingContext.Timeout );
            }

            this.TraceLocalizedLine( LocalizationKeys.AdjustCompletedFormatString, this.Name );

            if ( balancingContext.IsBalanced )
            {
                this.UpdateContents( balancingContext );
            }
        }

        private void AdjustStarting()
        {
            this.TraceLocalizedLine( LocalizationKeys.AdjustStartedFormatString, this.Name );
        }

        /// <summary>
        /// Uses the inner exception when there is one. ArgumentExceptions whose messages contain
        /// "There must be at least 3" or "at least 4" get mode-specific localized texts. Any other
        /// error keeps its own message.
        /// </summary>
        private void AdjustFaulted( FaultedEventArgs args )
        {
            args.DisplayableMessage = this.GetLocalizedString( LocalizationKeys.AdjustFaultedMessage );

            var ex = args.Exception.InnerException ?? args.Exception;
            string message;

            if ( ex is ArgumentException && ex.Message.Contains("There must be at least 3") )
            {
                message = this.GetLocalizedString(
                         this.AdjustmentMethod == CompartmentContentAdjustmentMethod.ByGroup
                         ? LocalizationKeys.TripleBalanceNotFoundByGroup
                         : LocalizationKeys.TripleBalanceNotFoundByCompartment );

            }
            else if ( ex is ArgumentException && ex.Message.Contains( "There must be at least 4" ) )
            {
                message = this.GetLocalizedString(
                         this.AdjustmentMethod == CompartmentContentAdjustmentMethod.ByGroup
                         ? LocalizationKeys.BalanceNotFoundByGroup
                         : LocalizationKeys.BalanceNotFoundByCompartment );
            }
            else
            {
                message = ex.Message;
            }

            this.TraceLocalizedLine( LocalizationKeys.AdjustFaultedFormatString, this.Name, message );
        }

        private void AdjustAborted()
        {
            this.TraceLocalizedLine( LocalizationKeys.AdjustAbortedFormatString, this.Name );
        }

        /// <summary>
        /// Assumes Contents position i matches InputLoadCase.Compartments[i]. The raw fraction is
        /// stored through Fraction.Frac, so 0.42 becomes 42%. Only contents that count as
        /// adjustable in the current mode are changed.
        /// </summary>
        private void UpdateContents( CompartmentBalancingContext balancingContext )
        {
            for ( var i = 0; i < this.Contents.Count; i++ )
            {
                if ( this.IsAdjustable( this.Contents[i] ) )
                {
                    var compartment = balancingContext.InputLoadCase.Compartments[i];
                    this.Contents[i].ActualFillingFraction = compartment.FillingFraction * Fraction.Frac;
                }
            }
        }

        /// <summary>
        /// In ByCompartment mode the content's own flag decides. In ByGroup mode the flag of the
        /// group named by its compartment's Group decides, or by its CompartmentName when Group is
        /// null. A content whose group is not found is not adjustable.
        /// </summary>
        private bool IsAdjustable( CompartmentContent cc )
        {
            if ( this.AdjustmentMethod == CompartmentContentAdjustmentMethod.ByCompartment && cc.IsAdjustable )
            {
                return true;
            }

            if ( this.AdjustmentMethod == CompartmentContentAdjustmentMethod.ByGroup )
            {
                var compartment = cc.GetCompartment();
                var compartmentGroupName = compartment?.Group ?? compartment?.CompartmentName;
                var group = this.GroupSettings.FirstOrDefault( g => g.Name == compartmentGroupName );

                if ( group is { IsAdjustable: true } )
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Groups

        /// <summary>
        /// Group names come from the contents' compartments, using the group or else the
        /// compartment name, with duplicates removed. Settings for vanished names are removed. New
        /// names get a fresh CompartmentGroup, and existing settings keep their values.
        /// </summary>
        private void SynchronizeGroups()
        {
            var groups = this.Contents.Select(
                    cc =>
                    {
                        var compartment = cc.GetCompartment();
                        return compartment.Group ?? compartment.CompartmentName;
                    }
                )
                .Distinct()
                .ToList();

            var groupsToRemove = this.GroupSettings.Where( g => !groups.Contains( g.Name ) ).ToArray();
            var groupsToAdd = groups.Where( g => this.GroupSettings.FirstOrDefault( group => group.Name == g ) == null ).ToArray();

            using ( this.GroupSettings.BeginNotificationScope() )
            {
                foreach ( var groupToRemove in groupsToRemove )
                {
                    this.GroupSettings.Remove( groupToRemove );
                }

                foreach ( var groupToAdd in groupsToAdd )
                {
                    var group = new CompartmentGroup();
                    this.GroupSettings.Add( group );
                    // The name is assigned after the group has been added to the list.
                    group.Name = groupToAdd;
                }
            }
        }

        #endregion
        
        #region Handle Selection

        private void HandleSelectedModelsChanged( SelectedModelsChangedMessage message )
        {
            if ( !this.AreServicesInitialized() )
            {
                return;
            }

            // When this concept is the only selected concept, IsSelected is mirrored from the
            // selected parts. When no parts are selected at all, every content is deselected. Any
            // other selection leaves the flags unchanged.
            if ( ReferenceEquals( message.Concepts.ExactlyOneOrDefault(), this ) )
            {
                this.suppressSelectionIn3DView = true;

                var selection = new HashSet<CompartmentContent>( message.Parts.OfType<CompartmentContent>() );

                this.Contents.ForEach( c => c.IsSelected = selection.Contains( c ) );
                this.suppressSelectionIn3DView = false;
            }
            else if ( !message.Parts.Any() )
            {
                this.suppressSelectionIn3DView = true;
                this.Contents.ForEach( c => c.IsSelected = false );
                this.suppressSelectionIn3DView = false;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// True as soon as any content is flagged damaged.
        /// </summary>
        public bool HasDamagedCompartments => this.Contents.Any( c => c.IsDamaged );

        /// <summary>
        /// Kept between 0% and 100%. A real change revalidates adjustability on all contents and
        /// groups.
        /// </summary>
        [DataMember]
        [QuantityRange( typeof( Fraction ), "0%", "100%" )]
        [Scriptable( true )]
        public Fraction MinFillingFraction
        {
            get => this.minFillingFraction;
            set
            {
                var oldValue = this.minFillingFraction; 
                if (this.SetValue(ref this.minFillingFraction, value, PropertyChangedFlags.Serializable, nameof(MinFillingFraction)))
                {
                    this.OnMinFillingFractionChanged(oldValue, value);
                }
            }
        }

        [DataMember]
        [QuantityRange(typeof(Fraction), "0%", "100%")]
        [Scriptable(true)]
        public Fraction MaxFillingFraction
        {
            get => this.maxFillingFraction;
            set
            {
                var oldValue = this.maxFillingFraction;
                if (this.SetValue(ref this.maxFillingFraction, value, PropertyChangedFlags.Serializable, nameof(MaxFillingFraction)))
                {
                    this.OnMaxFillingFractionChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// A change revalidates adjustability, because the rules differ between ByCompartment and
        /// ByGroup.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public CompartmentContentAdjustmentMethod AdjustmentMethod
        {
            get => this.adjustmentMethod;
            set
            {
                var oldValue = this.adjustmentMethod;
                if (this.SetValue(ref this.adjustmentMethod, value, PropertyChangedFlags.None, nameof(AdjustmentMethod)))
                {
                    this.OnAdjustmentMethodChanged(oldValue, value);
                }
            }
        }

        [DataMember]
        [Scriptable( true )]
        public ContentColorCoding ColorCoding
        {
            get => this.colorCoding;
            set => this.SetValue( ref this.colorCoding, value, PropertyChangedFlags.AffectsResults, nameof( ColorCoding ) );
        }

        [DataMember]
        [Scriptable( true )]
        public bool ExhaustiveCompartmentBalancing
        {
            get => this.exhaustiveCompartmentBalancing;
            set => this.SetValue( ref this.exhaustiveCompartmentBalancing, value, PropertyChangedFlags.None, nameof( ExhaustiveCompartmentBalancing ) );
        }

        /// <summary>
        /// Must be present and greater than zero. All three checks report the same message.
        /// </summary>
        [DataMember]
        [GreaterThan( 0, true, LocalizationKeys.InvalidBalancingTimeout )]
        [ValidNumber( true, LocalizationKeys.InvalidBalancingTimeout )]
        [RequiredEx( LocalizationKeys.InvalidBalancingTimeout )]
        [Scriptable( true )]
        public int? CompartmentBalancingTimeout
        {
            get => this.compartmentBalancingTimeout;
            set => this.SetValue( ref this.compartmentBalancingTimeout, value, PropertyChangedFlags.None, nameof( CompartmentBalancingTimeout ) );
        }

        /// <summary>
        /// Name and FillingFraction produce labels during Render. None, the default from the named
        /// constructor, produces none.
        /// </summary>
        [DataMember]
        [Scriptable( true )]
        public CompartmentContentsLabelType LabelType
        {
            get => this.labelType;
            set => this.SetValue( ref this.labelType, value, PropertyChangedFlags.AffectsResults, nameof( LabelType ) );
        }

        #endregion

        #region On changed

        /// <summary>
        /// The old value is not used. Every content and every group simply re-checks its
        /// adjustability under the new settings.
        /// </summary>
        private void OnAdjustmentMethodChanged( CompartmentContentAdjustmentMethod oldValue, CompartmentContentAdjustmentMethod value )
        {
            this.Contents.ForEach( c => c.ValidateIsAdjustable() );
            this.GroupSettings.ForEach( g => g.ValidateIsAdjustable() );
        }

        private void OnMinFillingFractionChanged(Fraction oldValue, Fraction value)
        {
            this.Contents.ForEach(c => c.ValidateIsAdjustable());
            this.GroupSettings.ForEach(g => g.ValidateIsAdjustable());
        }

        private void OnMaxFillingFractionChanged(Fraction oldValue, Fraction value)
        {
            this.Contents.ForEach(c => c.ValidateIsAdjustable());
            this.GroupSettings.ForEach(g => g.ValidateIsAdjustable());
        }

        #endregion
    }
}
