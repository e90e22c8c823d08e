/*
 * Groups Body children into one multi-body hydrodynamic model and works out from their hydro
 * models and loading conditions whether a hydro mesh run can start, how the model is drawn, what
 * is invalid and what it depends on. Bodies is rebuilt from Children on every read, and a handler
 * subscribed on attach raises a Bodies change whenever the children change. The static constructor
 * registers the two mesh actions, each paired with its Can… check. Render walks the bodies to draw
 * damping sheets, fixed lids and panel models, collects loading-condition centres and extents, and
 * then draws one still water level rectangle through RenderSwl.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Environment;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using Color = GALDALOR.Sesam.Commons.ConceptCore.Color;

namespace GALDALOR.HydroD.HydroModeling
{
    // The model must be placed under a HydroModelsFolder parent, and is drawn through the legacy
    // renderable path.
    [ConceptIndex(2)]
    [ThreeStateVisibility(false)]
    [RequiredParent(typeof (HydroModelsFolder))]
#pragma warning disable CS0612 // Type or member is obsolete
    [RenderableImplementation(RenderableImplementationKind.Legacy)]
#pragma warning restore CS0612 // Type or member is obsolete
    public class MultiBodyModel : CompositeConcept, IRenderable, IHydroModel, IReferencable<Guid>
    {
        /// <summary>
        /// Display switches read by Render; the parameterless constructor leaves all five false,
        /// while the named constructor turns on all but showSymmetricParts.
        /// </summary>
        private bool showSymmetricParts;
        private bool showPanelModels;
        private bool showFreeSurface;
        private bool showDampingSheets;
        private bool showFixedLids;

        public MultiBodyModel()
        {
        }

        public MultiBodyModel(CompositeConcept parent, string name)
            : base(parent, name)
        {
            showSymmetricParts = false;
            showPanelModels = true;
            showFreeSurface = true;
            showDampingSheets = true;
            showFixedLids = true;
        }

        /// <summary>
        /// Returns a new list on each read, holding the Body children in child order; validation
        /// indexes into it, so that order matters for the floating-before-fixed rule. It is not
        /// written as XML because it is derived from Children.
        /// </summary>
        [XmlIgnore]
        [ValidationMethod("ValidateHydroBodies")]
        public IList<Body> Bodies
        {
            get { return Children.OfType<Body>().ToList(); }
        }

        #region Hydro mesh options

        /// <summary>
        /// Creates the model directory before starting the helper; the old-database and
        /// new-database actions differ only in the false/true flag passed here.
        /// </summary>
        public void StartHydroMeshWithOldDatabase()
        {
            CreateDirectory();
            HydroMeshHelper.StartHydroMeshForMultiBody(this, false);
        }

        public bool CanStartHydroMeshWithOldDatabase()
        {
            // The Count check is needed because All returns true on an empty list, so without it a
            // model with no bodies would pass; every body also needs both a hydro model and a
            // loading condition before the file check runs.
            if (Bodies.Count != 0 && (Bodies.All(b => b.HydroModel.HasValue && b.LoadingCondition.HasValue)))
            {
                return DoesOldDatabaseExists();
            }

            return false;
        }

        /// <summary>
        /// Builds the list of files a previous run must have left in the model directory:
        /// T30000.FEM plus one file per body with an element model, and then also requires at least
        /// one *_fs.xml file there.
        /// </summary>
        private bool DoesOldDatabaseExists()
        {
            var existingPaths = new List<string>();
            var physicalPath = GetPhysicalPath();
            existingPaths.Add(Path.Combine(physicalPath, "T30000.FEM"));

            foreach (var body in Bodies)
            {
                // Only reached from CanStartHydroMeshWithOldDatabase after every body has been
                // confirmed to have a hydro model, so Value is read without a check; bodies
                // without a panel or element model add no expected file.
                var panelModel = body.HydroModel.Value.GetPanelModel();
                if (panelModel == null || panelModel.ElementModel.Value == null)
                {
                    continue;
                }

                var elementModel = panelModel.ElementModel.Value;
                // Only the index from the split is used; for example, if it yields 2 and the file
                // name ends in .FEM, the expected file is the physical path followed by \T2.FEM.
                FemHelper.SplitFemPath(Path.Combine(physicalPath, elementModel.FileName), out _, out _, out int index);
                var extension = Path.GetExtension(elementModel.FileName);
                var tempPath = physicalPath + @"\T" + index + extension;
                existingPaths.Add(tempPath);
            }

            var fileSearchPattern = "*_fs.xml";
            // Every listed file must exist and the search pattern must match at least one file; a
            // single missing file makes the whole check false.
            return existingPaths.All(File.Exists) && Directory.GetFiles(physicalPath, fileSearchPattern).Any();
        }

        public void StartHydroMeshWithNewDatabase()
        {
            CreateDirectory();
            HydroMeshHelper.StartHydroMeshForMultiBody(this, true);
        }

        /// <summary>
        /// Same body requirements as the old-database check, but no files have to exist, since a
        /// new database is started.
        /// </summary>
        public bool CanStartHydroMeshWithNewDatabase()
        {
            if (Bodies.Count != 0)
            {
                return Bodies.All(b => b.HydroModel.HasValue && b.LoadingCondition.HasValue);
            }

            return false;
        }

        #endregion Hydro mesh options

        #region Overwrite region

        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();

            // Removing before adding keeps the handler from being attached twice when the concept
            // is attached more than once.
            Children.CollectionChanged -= OnChildrenChanged;
            Children.CollectionChanged += OnChildrenChanged;
        }

        #endregion Overwrite region

        #region Rendering

        /// <summary>
        /// Draws each body's parts in order, then one free surface rectangle sized to cover all
        /// bodies; a model with no bodies draws nothing.
        /// </summary>
        public void Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            // Start at the lowest double so the first body with a panel model always replaces them
            // with its extent.
            var yWidth = double.MinValue;
            var xWidth = double.MinValue;

            var centers = new List<Point3D>();
            if (Bodies.Count == 0)
            {
                return;
            }

            // False only when all parts share the same symmetry planes and the user hides
            // symmetric parts; in every other case parts are drawn with their symmetric copies.
            var renderWithSymmetry = !HasSymmetryPlanes || ShowSymmetricParts;
            // Counts up once per drawn item across all bodies, so items get 1, 2, 3 and so on; a
            // body with two damping sheets, one lid and a panel model uses 1 to 4, and the next
            // body starts at 5.
            var renderingOffset = 1;
            foreach (var body in Bodies)
            {
                // Bodies missing a hydro model or loading condition are left out entirely,
                // including from the free surface extents.
                if (!body.HydroModel.HasValue) {
                    continue;
                }

                if (!body.LoadingCondition.HasValue) {
                    continue;
                }
                
                var loadingCondition = body.LoadingCondition.Value;
                if (ShowDampingSheets)
                {
                    foreach (var dampingSheet in loadingCondition.GetDampingSheets())
                    {
                        dampingSheet.RenderModel(factory, context, options, body.BodyTransformationMatrix, renderingOffset, renderWithSymmetry, true);
                        renderingOffset++;
                    }
                }

                if (ShowFixedLids)
                {
                    foreach (var fixedLid in loadingCondition.GetFixedLids())
                    {
                        fixedLid.RenderModel(factory, context, options, body.BodyTransformationMatrix, renderingOffset, renderWithSymmetry, true);
                        renderingOffset++;
                    }
                }

                // SingleOrDefault throws if more than one panel model matches; a body without one
                // still has its sheets and lids drawn above, but adds no centre or extent.
                var panelModel = body.HydroModel.Value.GetDescendants<PanelModel>(false).SingleOrDefault();
                if (panelModel == null) {
                    continue;
                }

                var inputToGlobalTransform = loadingCondition.GetInputToGlobalTransform();
                // Only the body translation is used here, not the full body transformation matrix
                // that the panel model is drawn with.
                var hydroBodyToGlobalTransform = Matrix3D.Translation(body.BodyTranslationVector);

                if (ShowPanelModels)
                {
                    panelModel.RenderModel(factory, context, options, inputToGlobalTransform * body.BodyTransformationMatrix, renderingOffset, renderWithSymmetry, true);
                    renderingOffset++;
                }

                // The loading-condition centre at z = 0 is moved by the panel model translation
                // and the body translation to place it in the global frame.
                var lcCenter = new Point3D(loadingCondition.CenterX.Value, loadingCondition.CenterY.Value, 0);
                var transformedCenterMatrix = (panelModel.Translation.ToTranslationMatrix3D() * hydroBodyToGlobalTransform)
                    .Transform(lcCenter);

                // Keeps the largest distance from the origin plus size; a centre at X = -30 with
                // SizeX 100 gives 130.
                if (Math.Abs(transformedCenterMatrix.X) + loadingCondition.SizeX.Value > xWidth)
                {
                    xWidth = Math.Abs(transformedCenterMatrix.X) + loadingCondition.SizeX.Value;
                }

                if (Math.Abs(transformedCenterMatrix.Y) + loadingCondition.SizeY.Value > yWidth)
                {
                    yWidth = Math.Abs(transformedCenterMatrix.Y) + loadingCondition.SizeY.Value;
                }

                centers.Add(transformedCenterMatrix);
            }

            // The free surface is drawn only if at least one body has a loading condition, and it
            // takes the colour of the first such body.
            if (Bodies.Any(b => b.LoadingCondition.HasValue))
            {
                var colors = Bodies
                    .Where(b => b.LoadingCondition.HasValue)
                    .Select(b => b.LoadingCondition.Value.Color);
                var color = colors.FirstOrDefault();

                double centerX;
                double centerY;
                double swlWidthTotal;
                double swlLengthTotal;

                // Centres the rectangle on the mean of the body centres and widens it by the
                // largest offset from that mean; with centres at X = 0 and X = 100 and SizeX 80,
                // centerX is 50, xWidth is 180, the offset is 50 and the rectangle length is 230.
                if (centers.Any())
                {
                    centerX = centers.Average(c => c.X);
                    centerY = centers.Average(c => c.Y);
                    swlWidthTotal = centers.Select(c => Math.Abs(c.Y - centerY)).Max();
                    swlLengthTotal = centers.Select(c => Math.Abs(c.X - centerX)).Max();
                }
                else
                {
                    // Reached when no body with a loading condition also had a panel model, so no
                    // centres were collected; the rectangle is then centred at the origin and
                    // sized from the first loading condition alone.
                    centerX = 0;
                    centerY = 0;
                    swlWidthTotal = 0;
                    swlLengthTotal = 0;
                    // body without panel model. Take sizes describing deck geometry.
                    xWidth = Bodies.First(b => b.LoadingCondition.HasValue).LoadingCondition.Value.SizeX.Value;
                    yWidth = Bodies.First(b => b.LoadingCondition.HasValue).LoadingCondition.Value.SizeY.Value;
                }

                var center = new Point3D(centerX, centerY, 0);
                if (ShowFreeSurface)
                {
                    RenderSwl(factory, context, options, center, xWidth + swlLengthTotal, yWidth + swlWidthTotal, (GALDALOR.Commons.Graphics.Color)color);
                }
            }
        }

        /// <summary>
        /// Draws a filled horizontal rectangle (up along Z, length along X) with the same material
        /// on both faces, then an outline frame over it in the same colour made fully opaque.
        /// </summary>
        public static void RenderSwl(IGraphicsFactory factory, RenderContext context, RenderOptions options, Point3D center,
            double length, double width, GALDALOR.Commons.Graphics.Color color)
        {
            var material = new ColorMaterial(factory, color);
            var backMaterial = material;

            var rectangle = context.Create<RectangleModel>(factory, 1);
            rectangle.Material = material;
            rectangle.BackMaterial = backMaterial;
            rectangle.Center = center;
            rectangle.UpDirection = new Vector3D(0, 0, 1);
            rectangle.LengthDirection = new Vector3D(1, 0, 0);
            rectangle.Length = length;
            rectangle.Width = width;
            context.AddModel(rectangle, (Color)color);

            var rectangleFrame = context.Create<RectangleFrameModel>(factory, 101);
            var material2 = new ColorMaterial(factory, color.ChangeAlpha(255));
            rectangleFrame.Material = material2;
            // The frame thickness follows the view's line thickness scale, at a quarter of it,
            // converted by the render options.
            rectangleFrame.Diameter = options.Convert(options.ViewSettings.LineThicknessScale * 0.25);
            rectangleFrame.Divisions = 4;
            rectangleFrame.Center = center;
            rectangleFrame.UpDirection = new Vector3D(0, 0, 1);
            rectangleFrame.LengthDirection = new Vector3D(1, 0, 0);
            rectangleFrame.Length = length;
            rectangleFrame.Width = width;
            context.AddModel(rectangleFrame, (Color)color);
        }

        #endregion Rendering

        #region Actions
        
        /// <summary>
        /// Bodies is derived from Children, so any change to the children is reported as a Bodies
        /// change, and a model update is requested as well.
        /// </summary>
        private void OnChildrenChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            RequestUpdate();
            RaisePropertyChanged("Bodies");
        }
        #endregion Actions

        #region RegisteredConceptActions

        /// <summary>
        /// Key names for the two action captions and for every message added by
        /// ValidateHydroBodies.
        /// </summary>
        private enum LocalizationKeys
        {
            AllFloatingBodiesHaveToBeBeforeFixedBodies,
            AllBodiesNeedAHydroModel,
            AllBodiesNeedALoadingCondition,
            SecondOrderFreeSurfaceModelWillNotBeIncluded,
            StartHydroMesh,
            StartHydroMeshNewDatabase,
            OnlyFirstBodyCanHaveLoadCrossSections,
            AllBodiesNeedAPanelModel,
            AllBodiesLocationsNeedToReferToSameLocation,
            LoadingConditionNeedZeroHeelAndTrim,
            FirstOrderIsAlsoUsedInSecondOrder,
            SecondOrderNotUsedInMultiBody,
            OffBodyPointsWillNotBeIncluded,
            CriticalDampingMatricesOnlyFirstOrderExceptFirstBody,
            CriticalDampingMatricesOfSecondOrderOnlyUsedInFirstBody,
            DirectionDependentCriticalDampingNotUsedInMultibody,
            DampingMatricesWithOverwriteNotAllowedOnMultibody
        }

        static MultiBodyModel()
        {
            // Runs once for the type; each action pairs the command with its availability check,
            // so the old-database action stays disabled until the required files exist.
            ConceptAction.Register<MultiBodyModel>(LocalizationKeys.StartHydroMesh, 
                x => x.StartHydroMeshWithOldDatabase(), 
                x => x.CanStartHydroMeshWithOldDatabase());
            ConceptAction.Register<MultiBodyModel>(LocalizationKeys.StartHydroMeshNewDatabase, 
                x => x.StartHydroMeshWithNewDatabase(), 
                x => x.CanStartHydroMeshWithNewDatabase());
        }

        #endregion RegisteredConceptActions

        #region Validation

        /// <summary>
        /// Chains each failed rule onto one result through AppendLocalizedValidationResult,
        /// starting from null; the error-level rules come first and the Warning rules after. All
        /// failed rules are reported, not just the first.
        /// </summary>
        private ValidationResult ValidateHydroBodies(string propertyName, object value)
        {
            ValidationResult validationResult = null;

            if (Bodies.Any(b => !b.HydroModel.HasValue))
            {
                validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.AllBodiesNeedAHydroModel, null);
            }

            if (Bodies.Any(b => b.HydroModel.HasValue && b.HydroModel.Value.GetPanelModel() == null))
            {
                validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.AllBodiesNeedAPanelModel, validationResult);
            }

            if (Bodies.Any(b => !b.LoadingCondition.HasValue))
            {
                validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.AllBodiesNeedALoadingCondition, validationResult);
            }

            // Every loading condition must share the first body's location; if the first body has
            // none, the reference is null and any body whose location value is not null is
            // flagged. With no bodies, the lambda never runs, so First is not called.
            if(Bodies.Where(b => b.LoadingCondition.HasValue).Select(b => b.LoadingCondition.Value).Any(lc => !Equals(lc.Location.Value, Bodies.First().LoadingCondition.Value?.Location.Value)))
            {
                validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.AllBodiesLocationsNeedToReferToSameLocation, validationResult);
            }

            // Both heel and trim must be exactly zero degrees on every loading condition that is
            // set.
            if (Bodies.Where(b => b.LoadingCondition.HasValue)
                .Select(b => b.LoadingCondition.Value)
                .Any(lc => lc.HeelAngle != 0 * Angle.Degree || lc.TrimAngle != 0 * Angle.Degree))
            {
                validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.LoadingConditionNeedZeroHeelAndTrim, validationResult);
            }

            // With n floating bodies, the first n entries of Bodies must all be floating; [Fixed,
            // Floating] gives n = 1 and Bodies[0] is fixed, so it is flagged. Each non-floating
            // entry in that range appends the message again.
            var nrOfFloatingBodies = Bodies.Count(b => b.Type == HydroModelType.Floating);
            for (var j = 0; j < nrOfFloatingBodies; j++)
            {
                if(Bodies[j].Type != HydroModelType.Floating){
                    validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.AllFloatingBodiesHaveToBeBeforeFixedBodies, validationResult);
                }
            }

            // Check if overwrite is used for damping matrices
            if (Bodies.Any(b =>
            {
                // A body is flagged only if its loading condition uses Overwrite for additional
                // matrices and also holds a damping or critical damping matrix.
                if (b.LoadingCondition.HasValue)
                {
                    if (b.LoadingCondition.Value.AdditionalMatricesUsage == AdditionalMatricesUsage.Overwrite)
                    {
                        return b.LoadingCondition.Value.FindFirst<DampingMatrix>() != null ||
                               b.LoadingCondition.Value.FindFirst<CriticalDampingMatrix>() != null;
                    }
                }

                return false;
            }))
            {
                validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.DampingMatricesWithOverwriteNotAllowedOnMultibody, validationResult);
            }

            if (Bodies.Any(b => b.LoadingCondition.HasValue && b.LoadingCondition.Value.FindAll<DirectionDependentCriticalDamping>().Any()))
            {
                validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.DirectionDependentCriticalDampingNotUsedInMultibody, validationResult);
            }

            // The first body is exempt from this rule, and from here on each rule adds a warning
            // rather than an error.
            if (Bodies.Skip(1).Any(b => b.HydroModel.HasValue && b.HydroModel.Value.GetLoadCrossSections() != null))
            {
                validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.OnlyFirstBodyCanHaveLoadCrossSections, validationResult, Severity.Warning);
            }

            if (Bodies.Any(b => b.LoadingCondition.HasValue && b.LoadingCondition.Value.FindFirst<SecondOrderFreeSurfaceModel>() != null))
            {
                validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.SecondOrderFreeSurfaceModelWillNotBeIncluded, validationResult, Severity.Warning);
            }

            if (Bodies.Any(b => b.LoadingCondition.HasValue && b.LoadingCondition.Value.FindFirst<OffBodyPoints>() != null))
            {
                validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.OffBodyPointsWillNotBeIncluded, validationResult, Severity.Warning);
            }
            
            // First-order and second-order damping matrices each give their own warning, on any
            // body.
            if (Bodies.Any(b => b.LoadingCondition.HasValue && b.LoadingCondition.Value.FindAll<DampingMatrix>().Any(ds => ds.MatrixType == DampingMatrixType.FirstOrder)))
            {
                validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.FirstOrderIsAlsoUsedInSecondOrder, validationResult, Severity.Warning);
            }

            if (Bodies.Any(b => b.LoadingCondition.HasValue && b.LoadingCondition.Value.FindAll<DampingMatrix>().Any(ds => ds.MatrixType == DampingMatrixType.SecondOrder)))
            {
                validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.SecondOrderNotUsedInMultiBody, validationResult, Severity.Warning);
            }

            // Critical damping matrices of the combined or second-order type raise warnings only
            // on bodies after the first.
            if (Bodies.Skip(1).Any(b => b.LoadingCondition.HasValue && b.LoadingCondition.Value.FindAll<CriticalDampingMatrix>().Any(ds => ds.MatrixType == DampingMatrixType.FirstAndSecondOrder)))
            {
                validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.CriticalDampingMatricesOnlyFirstOrderExceptFirstBody, validationResult, Severity.Warning);
            }

            if (Bodies.Skip(1).Any(b => b.LoadingCondition.HasValue && b.LoadingCondition.Value.FindAll<CriticalDampingMatrix>().Any(ds => ds.MatrixType == DampingMatrixType.SecondOrder)))
            {
                validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.CriticalDampingMatricesOfSecondOrderOnlyUsedInFirstBody, validationResult, Severity.Warning);
            }

            // A null result means no rule fired.
            return validationResult ?? ValidationResult.Success;
        }

        #endregion Validation

        #region Other Functions

        /// <summary>
        /// Lazily yields everything the model depends on: hydro models, each loading condition with
        /// its sub-items, the Morison, panel and load cross-section models, the bodies and this
        /// model's own damping sheets. SingleOrDefault and FindFirst can give null, so the sequence
        /// may hold null entries, and the same damping sheet can appear more than once.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
            // Collected into a list so that the loop, the Any check and the later Selects all use
            // one snapshot.
            var hydroModels = Bodies.Where(b => b.HydroModel.HasValue).Select(b => b.HydroModel.Value).ToList();
            foreach (var hydroModel in hydroModels)
            {
                yield return hydroModel;
            }

            foreach (var lc in Bodies.Where(b => b.LoadingCondition.HasValue).Select(b => b.LoadingCondition.Value))
            {
                yield return lc;
                yield return lc.GetDescendants<SecondOrderFreeSurfaceModel>(false).SingleOrDefault();
                yield return lc.GetDescendants<OffBodyPoints>(false).SingleOrDefault();
                foreach (var fixedLid in lc.GetDescendants<FixedLid>(false))
                {
                    yield return fixedLid;
                }
                foreach (var dampingSheet in lc.GetDescendants<DampingSheet>(false))
                {
                    yield return dampingSheet;
                }

                foreach (var additionalMatrix in lc.GetDescendants<DampingMatrix>(false))
                {
                    yield return additionalMatrix;
                }
                foreach (var criticalDampingMatrix in lc.GetDescendants<CriticalDampingMatrix>(false))
                {
                    yield return criticalDampingMatrix;
                }
                foreach (var ddCriticalDamping in lc.GetDescendants<DirectionDependentCriticalDamping>(false))
                {
                    yield return ddCriticalDamping;
                }
            }

            if (hydroModels.Any())
            {
                foreach (var morisonModel in hydroModels.Select(hm => hm.FindFirst<MorisonModel>()))
                {
                    yield return morisonModel;
                }

                foreach (var panelModel in hydroModels.Select(hm => hm.FindFirst<PanelModel>()))
                {
                    yield return panelModel;
                }

                foreach (var loadCrossSection in hydroModels.Select(hm => hm.FindFirst<LoadCrossSections>()))
                {
                    yield return loadCrossSection;
                }
            }

            foreach (var body in Bodies) 
            {
                yield return body;
            }

            foreach (var dampingSheet in GetDescendants<DampingSheet>(false))
            {
                yield return dampingSheet;
            }
        }

        public bool HasPanelModel()
        {
            // True exactly when some body has a panel model; the second GetPanelModel call repeats
            // the one made in the search.
            return Bodies.FirstOrDefault(b => b.HydroModel.HasValue && b.HydroModel.Value.GetPanelModel() != null)?.HydroModel.Value.GetPanelModel() != null;
        }

        public bool HasMorisonModel()
        {
            return Bodies.Any(b => b.HydroModel.HasValue && b.HydroModel.Value.GetMorisonModel() != null);
        }

        /// <summary>
        /// Reads from the first CouplingMatrices found under this model and keeps only matrices
        /// with both bodies set; with no container, the list is empty.
        /// </summary>
        public List<CoupledRestoringMatrix> GetCoupledRestoringMatrices()
        {
            var result = new List<CoupledRestoringMatrix>();
            var couplingMatrices = FindFirst<CouplingMatrices>();
            if (couplingMatrices != null)
            {
                result.AddRange(couplingMatrices.FindAll<CoupledRestoringMatrix>()
                    .Where(crm => crm.Body1.HasValue && crm.Body2.HasValue));
            }

            return result;
        }

        /// <summary>
        /// Same rules as the restoring matrices: the first CouplingMatrices found, only entries
        /// with both bodies set, and an empty list otherwise.
        /// </summary>
        public List<CoupledDampingMatrix> GetCoupledDampingMatrices()
        {
            var result = new List<CoupledDampingMatrix>();
            var couplingMatrices = FindFirst<CouplingMatrices>();
            if (couplingMatrices != null)
            {
                result.AddRange(couplingMatrices.FindAll<CoupledDampingMatrix>()
                    .Where(cdm => cdm.Body1.HasValue && cdm.Body2.HasValue));
            }

            return result;
        }

        /// <summary>
        /// One entry per body that has a panel model, in Bodies order; bodies without one are
        /// skipped.
        /// </summary>
        public IEnumerable<PanelModel> GetPanelModels()
        {
            var ownPanelModels = new List<PanelModel>();

            foreach (var body in Bodies)
            {
                if (body.HydroModel.Value?.GetPanelModel() != null)
                {
                    ownPanelModels.Add(body.HydroModel.Value.GetPanelModel());
                }
            }

            return ownPanelModels;
        }

        public IEnumerable<CompartmentModel> GetCompartmentModels()
        {
            var ownCompartmentModels = new List<CompartmentModel>();

            foreach (var body in Bodies)
            {
                if (body.HydroModel.Value?.GetCompartmentModel() != null)
                {
                    ownCompartmentModels.Add(body.HydroModel.Value.GetCompartmentModel());
                }
            }

            return ownCompartmentModels;
        }

        /// <summary>
        /// Concatenates the damping sheets of every body's loading condition, in Bodies order.
        /// </summary>
        public IEnumerable<DampingSheet> GetDampingSheets()
        {
            var ownDampingSheets = new List<DampingSheet>();

            foreach (var body in Bodies)
            {
                var dampingSheets = body.LoadingCondition.Value?.GetDampingSheets();
                if (dampingSheets != null)
                {
                    ownDampingSheets.AddRange(dampingSheets);
                }
            }

            return ownDampingSheets;
        }

        /// <summary>
        /// Searches this model's own subtree, unlike GetDependencies, which looks under each
        /// loading condition.
        /// </summary>
        public SecondOrderFreeSurfaceModel GetSecondOrderFreeSurfaceModel()
        {
            return FindFirst<SecondOrderFreeSurfaceModel>();
        }

        public OffBodyPoints GetOffBodyPoints()
        {
            return FindFirst<OffBodyPoints>();
        }

        /// <summary>
        /// Gathers the XZ and YZ flags from all panel models and from damping sheets that set their
        /// own symmetry, and requires each set to hold exactly one distinct value and every body to
        /// allow symmetry. With no panel models and no such sheets, the distinct counts are 0, so
        /// the result is false.
        /// </summary>
        public bool HasSymmetryPlanes
        {
            get
            {
                var panelModels = GetPanelModels().ToList();
                var dampingSheets = GetDampingSheets().ToList();
                var xCross = dampingSheets.Where(ds => !ds.SymmetryAsPanelModel).Select(ds => ds.SymmetryXZ).ToList();
                var zCross = dampingSheets.Where(ds => !ds.SymmetryAsPanelModel).Select(ds => ds.SymmetryYZ).ToList();
                var xCross1 = panelModels.Select(pm => pm.SymmetryXZ).ToList();
                var zCross1 = panelModels.Select(pm => pm.SymmetryYZ).ToList();
                
                var x = xCross.Concat(xCross1);
                var y = zCross.Concat(zCross1);
                if (x.Distinct().Count() == 1 && y.Distinct().Count() == 1)  //All must be the same!
                {
                    return Bodies.All(b => b.CanSymmetryBeRetained);
                }
                return false;
            }
        }

        /// <summary>
        /// The planes are read only when HasSymmetryPlanes is true, so all plane values agree; they
        /// come from the first panel model, or from a damping sheet with its own settings if no
        /// body has a panel model.
        /// </summary>
        public bool SymmetryXZ => HasSymmetryPlanes && (GetPanelModels().FirstOrDefault()?.SymmetryXZ ?? GetDampingSheets().First(ds => !ds.SymmetryAsPanelModel).SymmetryXZ);

        /// <summary>
        /// Like SymmetryXZ, but for the YZ plane; since HasSymmetryPlanes is true only when at
        /// least one flag was gathered, the First fallback always finds a sheet when no panel model
        /// exists.
        /// </summary>
        public bool SymmetryYZ => HasSymmetryPlanes && (GetPanelModels().FirstOrDefault()?.SymmetryYZ ?? GetDampingSheets().First(ds => !ds.SymmetryAsPanelModel).SymmetryYZ);

        /// <summary>
        /// Each display switch is saved as a data member and exposed to scripting; SetValue marks
        /// the change as affecting rendering so the view is redrawn.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public bool ShowSymmetricParts
        {
            get { return showSymmetricParts; }
            set { SetValue(ref showSymmetricParts, value, PropertyChangedFlags.AffectsRender, "ShowSymmetricParts"); }
        }

        [DataMember]
        [Scriptable(true)]
        public bool ShowPanelModels
        {
            get { return showPanelModels; }
            set { SetValue(ref showPanelModels, value, PropertyChangedFlags.AffectsRender, "ShowPanelModels"); }
        }

        [DataMember]
        [Scriptable(true)]
        public bool ShowFreeSurface
        {
            get { return showFreeSurface; }
            set { SetValue(ref showFreeSurface, value, PropertyChangedFlags.AffectsRender, "ShowFreeSurface"); }
        }

        [DataMember]
        [Scriptable(true)]
        public bool ShowDampingSheets
        {
            get { return showDampingSheets; }
            set { SetValue(ref showDampingSheets, value, PropertyChangedFlags.AffectsRender, "ShowDampingSheets"); }
        }

        [DataMember]
        [Scriptable(true)]
        public bool ShowFixedLids
        {
            get { return showFixedLids; }
            set { SetValue(ref showFixedLids, value, PropertyChangedFlags.AffectsRender, "ShowFixedLids"); }
        }

        #endregion Other Functions
    }
}
