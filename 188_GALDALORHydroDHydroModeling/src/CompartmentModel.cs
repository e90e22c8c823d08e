/*
 * Keeps the compartment list of a hydro model in step with the compartment load cases of a chosen
 * element model. It draws those compartments and any dipole elements in the 3D view, and computes
 * per-compartment results for a sequence of intact filling fractions. Changing the element model,
 * or running the registered update action, goes through one pipeline inside a transaction and an
 * undo scope: UpdateCompartmentList rebuilds the list, then dependent compartment contents, damage
 * cases and openings are refreshed in that order. Results are recomputed in UpdateCore from the
 * current compartments, the selected result compartments, the filling fraction ranges and the
 * heel, trim and rotation-axis angles. Selection is mirrored both ways between the Compartments
 * list and the 3D view through event-aggregator messages.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using OBBEBEX.Sigma.ConceptCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using Color = GALDALOR.Commons.Graphics.Color;
using ConceptColor = GALDALOR.Sesam.Commons.ConceptCore.Color;
using LoadCase = GALDALOR.Sesam.Commons.Hydro.ExecutionModel.LoadCase;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using ConceptModel = GALDALOR.Sesam.Commons.ConceptCore.ConceptModel;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Concept that owns the compartments derived from one element model. It renders them,
    /// validates them against that model and supplies filling-fraction results as a data source for
    /// the calculator tab.
    /// </summary>
    [SuppressMessage("ReSharper", "RedundantNameQualifier")]
    [RequiredParent(typeof(HydroModel))]
    [ConceptMultiplicity(0, 1)]
    [ConceptIndex(2)]
    public class CompartmentModel : ResultsCompositeConcept, ICombinableElementModelBasedConcept, IRenderable, IDataSourceProvider, ITabDataSourcesMap
    {
        /// <summary>
        ///     The name of the compartment model as shown by Wasim.
        /// </summary>
        private const string CompartmentNamePattern = "Cm_LC{0}";

        /// <summary>
        /// Token accepted by the Compartment setter to switch results to every compartment instead
        /// of a named selection. It is matched case-sensitively, so "all" is treated as an ordinary
        /// compartment name.
        /// </summary>
        private const string AllCompartments = "All";

        #region Action Definitions

        /// <summary>
        /// Registers the update-compartments action once per type, with CanUpdateCompartments as
        /// its enable predicate, so the action can only run when a loaded model is present.
        /// </summary>
        static CompartmentModel()
        {
            // The action goes through the dispatcher-queued UpdateCompartmentsAsync, not the
            // synchronous UpdateCompartments used by scripting.
            ConceptAction.Register<CompartmentModel>(LocalizationKeys.UpdateCompartments,
                x => x.UpdateCompartmentsAsync(),
                x => x.CanUpdateCompartments());
        }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "API code called by scripting")]
        public void UpdateCompartments()
        {
            // Pending result updates are awaited first so the compartment rebuild does not run
            // while results computed from the old list are still being produced.
            WaitForResultsToUpdate();
            BeginUpdateCompartmentsScope();
        }

        #endregion

        #region Private Fields

        /// <summary>
        ///     The element model that this compartment model belongs to, specified as a reference.
        /// </summary>
        private Reference<IElementModelConcept> elementModel;

        /// <summary>
        /// Set while HandleSelectedModelsChanged copies a view selection onto the compartments, so
        /// TrySelectCompartmentsIn3DView does not publish that same selection straight back.
        /// </summary>
        private bool suppressSelectionIn3DView;

        /// <summary>
        /// Created lazily by the Compartments getter, which also hooks up the change handler;
        /// always access it through the property.
        /// </summary>
        private RelationalList<Compartment> compartments;
        /// <summary>
        /// Starts as an empty list, so data sources and bindings see no results rather than null
        /// before the first UpdateCore.
        /// </summary>
        private List<CompartmentModelData> compartmentResults = new();
        private RelationalList<FillingFractionInterval> fillingFractions;
        private RelationalList<DipoleElement> dipoleElements;
        /// <summary>
        /// Created lazily by the ResultCompartments getter. Holds compartment names, not load case
        /// numbers, and is only consulted while ResultAllCompartments is false.
        /// </summary>
        private ScriptableList<string> resultCompartments;

        /// <summary>
        /// Optional offset applied both to the rendering transform and to the compartment model
        /// passed into each computed load case.
        /// </summary>
        private Direction3D? translation;
        private bool showPanels;
        private bool shrinkPanels;
        private bool showSolids;
        private bool shrinkSolids;
        private bool showSharpEdgesOnly;
        private bool showSolidEdges;
        private bool showPanelEdges;
        private bool showSharpSolidEdgesOnly;
        private CompartmentLabelType labelType;
        private CompartmentLabelPlacement labelPlacement;
        private bool showHydroPressureArrows;
        private CompartmentColorCoding colorCoding;
        private bool resultAllCompartments;
        private Angle rotationAxisAzimuthAngle;
        private Angle trimAngle;
        private Angle heelAngle;
        private bool showDipoleElements;
        private ConceptColor dipoleElementColor;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every display flag false and the label type at its enum default; only the named
        /// constructor sets the visible defaults.
        /// </summary>
        public CompartmentModel()
        {
        }

        public CompartmentModel(CompositeConcept parent, string name)
            : base(parent, name)
        {
            // New compartment models start with panels and solids shown, edges on and only sharp
            // edges drawn.
            this.showPanels = true;
            this.showPanelEdges = true;
            this.showSharpEdgesOnly = true;

            this.showSolids = true;
            this.showSolidEdges = true;
            this.showSharpSolidEdgesOnly = true;

            this.labelType = CompartmentLabelType.Name;

            // Dipole elements default to green so they stand out from the compartment plate
            // colours.
            this.dipoleElementColor = (ConceptColor)Colors.Green;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     The element model that this compartment model belongs to, specified as a reference.
        ///     Note: this property may only be set through Wasim scripting, not from UI, and changing it from scripting may only
        ///     be done from action scope (see <see cref="ConceptAction.Register{T}" />).
        /// </summary>
        [XmlIgnore]
        [RequiredReference]
        [Scriptable(false)]
        [ValidElementModel(CompartmentModel = true)]
        public Reference<IElementModelConcept> ElementModelWithCompartments
        {
            get => ElementModel;
            // Assigning the reference already held is a no-op. Any other value runs the full
            // rebuild synchronously inside the caller's call.
            set
            {
                if (elementModel.Value == value.Value)
                {
                    return;
                }

                UpdateElementModelWithCompartments(value);
            }
        }


        /// <summary>
        ///     The element model that this compartment model belongs to, specified as a reference.
        ///     This is a simple setter to enable loading elementModel changes when completing the update cycle from UI
        /// </summary>
        [XmlIgnore]
        [RequiredReference]
        [Scriptable(false)]
        [ValidElementModel(CompartmentModel = true)]
        public Reference<IElementModelConcept> ElementModelWithCompartmentsAsync
        {
            get => ElementModel;
            // Same comparison as the synchronous setter, but the rebuild is normally deferred to
            // the dispatcher instead of running inside the binding update.
            set
            {
                if (elementModel.Value == value.Value)
                {
                    return;
                }

                // This tries to prevent failures when the change comes from WPF control called from undo execution.
                if (GetUndoRedoService()?.IsInUndoTransactionScope ?? false)
                {
                    // During undo or redo the rebuild runs immediately, because a deferred call
                    // would land after the undo transaction has closed.
                    UpdateElementModelWithCompartments(value);
                    return;
                }

                // This is an elegant solution to nasty WPF issue:
                // when transaction is committed, UpdateCompartments may also be done via binding update at the same time.
                // That may cause conflict of two UI change transactions.
                // With 'BeginInvoke' UI refresh will be executed after PropertyGrid completes binding update.
                Dispatcher.CurrentDispatcher.InvokeAsync(() =>
                {
                    // Pending render work is flushed first, so the property grid's binding update
                    // has finished before the rebuild opens its own transaction.
                    ProcessUiUpdates();
                    UpdateElementModelWithCompartments(value);
                }, DispatcherPriority.Render);
            }
        }

        /// <summary>
        ///     The element model that this compartment model belongs to, specified as a reference.
        /// </summary>
        [DataMember]
        [RequiredReference]
        [Scriptable]
        [ValidElementModel(CompartmentModel = true)]
        public Reference<IElementModelConcept> ElementModel
        {
            get
            {
                // References are resolved lazily on every read, so the field may hold an
                // unresolved reference until the first get.
                ResolveReference(ref elementModel);
                return elementModel;
            }
            set
            {
                // Marked as affecting results so a new element model triggers a results update.
                SetReference(ref elementModel, value, PropertyChangedFlags.None | PropertyChangedFlags.AffectsResults);
                // The proxy properties and the compartment list depend on this reference, so views
                // bound to them are told to refresh as well.
                RaisePropertyChanged(nameof(ElementModelWithCompartmentsAsync));
                RaisePropertyChanged(nameof(Compartments));
            }
        }

        /// <summary>
        /// Returns the referenced concept, or whatever the reference yields when it has no value;
        /// callers such as GetAvailableSetsInElementModel guard with null checks.
        /// </summary>
        public IElementModelConcept GetElementModel()
        {
            return ElementModel.Value;
        }

        /// <summary>
        /// Any add, remove or replace in this list requests a results update through
        /// CompartmentsChanged.
        /// </summary>
        [DataMember]
        [ValidationMethod(nameof(ValidateCompartments))]
        [Scriptable]
        public RelationalList<Compartment> Compartments
        {
            get
            {
                if (compartments == null)
                {
                    compartments = new RelationalList<Compartment>(this, "Compartments");
                    compartments.CollectionChanged += CompartmentsChanged;
                }

                return compartments;
            }
        }

        private void CompartmentsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Results depend on which compartments exist, so every collection change schedules
            // UpdateCore again.
            RequestUpdate();
        }

        /// <summary>
        /// Returns only the first problem found, checked in this order: a compartment with its own
        /// error, compartments whose load case is not in the element model, load cases with no
        /// compartment, then a name differing from the element model's load case name. For example,
        /// with element model load cases {2,3,4} and compartments for {2,3,5}, only the unknown
        /// compartment 5 is reported; the missing case 4 surfaces once that is resolved.
        /// </summary>
        private ValidationResult ValidateCompartments(string propertyName, object value)
        {
            var compartmentsList = Compartments.ToArray();
            if (compartmentsList.Any(c => c.HasErrors()))
            {
                var compartment = compartmentsList.First(c => c.HasErrors());
                int index = compartmentsList.FindIndex(c => c.HasErrors());
                // The index shown to the user is one-based, so the first compartment in the list
                // reads as 1.
                string headerError = string.Format(this.GetLocalizedString(LocalizationKeys.CompartmentIndex), index + 1);
                string compartmentError = compartment.GetFirstErrorMessage();
                // A compartment that reports errors but has no message does not block the
                // remaining checks.
                if (!string.IsNullOrEmpty(compartmentError))
                {
                    return new ValidationResult(headerError + compartmentError);
                }
            }

            // Materialised once so the membership tests below do not re-query the element model
            // for every compartment.
            var compartmentLoadCasesInElementModel = GetCompartmentLoadCases().ToList();

            // Any compartments with LC that are not in element model.
            if (compartmentsList.Where(c => !compartmentLoadCasesInElementModel.Contains(c.LoadCaseNumber)).ToArray().Length != 0)
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.UnknownCompartments);
            }

            // Any compartmentcases with LCs that are missing.
            var missing = compartmentLoadCasesInElementModel.Where(lc => compartmentsList.All(c => c.LoadCaseNumber != lc)).ToList();
            if (missing.Count != 0)
            {
                string missingCases = string.Join(", ", missing);
                return this.CreateLocalizedValidationResult(LocalizationKeys.MissingCompartments, missingCases);
            }

            // Name does not match LCn
            if (compartmentsList.Any(c => c.CompartmentName != GetCompartmentLoadCaseName(c.LoadCaseNumber)))
            {
                // A name mismatch is reported with Info severity and the one-based index of the
                // first mismatching compartment. Compartments named by the fallback pattern
                // mismatch whenever the element model has no load case name, because the
                // comparison uses an empty string in that case.
                int index = compartmentsList.FindIndex(c => c.CompartmentName != GetCompartmentLoadCaseName(c.LoadCaseNumber));
                return this.CreateLocalizedValidationResult(
                    LocalizationKeys.CompartmentNameDoesNotMatch,
                    Severity.Info,
                    index + 1);
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure: invalid set, non-zero
        /// thickness, a set name used twice, a set not found in the element model, then shared
        /// element numbers between dipole elements whose properties differ.
        /// </summary>
        private ValidationResult ValidateDipoleElements(string propertyName, object value)
        {
            // All is valid if we have no Dipole elements.
            if (!DipoleElements.Any())
            {
                return ValidationResult.Success;
            }

            // Only the set-invalid error of a dipole element is translated into the empty-set
            // message; other dipole element errors do not fail this check.
            if (DipoleElements.Any(x => x.HasAnyErrors && x.GetFirstErrorMessage(nameof(DipoleElement.Set)) == DipoleElement.LocalizationKeys.SetIsInvalid.ToString()))
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.DipoleSetIsEmpty);
            }

            // Every dipole element must have exactly zero thickness, compared as a length in
            // metres.
            if (DipoleElements.Any(de => de.Thickness != 0.0 * Length.Metre))
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.DipoleThicknessMustBeZero);
            }

            // Dipole elements without a set or set name are left out, so they can never trigger
            // the duplicate-name error.
            var setNames = DipoleElements
                .Where(de => de.Set?.Name != null)
                .Select(de => de.Set.Name)
                .ToList();
            if (setNames.Count != setNames.Distinct().Count())
            {
                var duplicateSetNames = setNames.GroupBy(n => n).Where(g => g.Count() > 1).Select(g => g.Key);
                // Only the first duplicated name is reported, even when several names repeat.
                return this.CreateLocalizedValidationResult(LocalizationKeys.AllSetsMustBeUnique, duplicateSetNames.First());
            }

            var setsInElementModel = GetAvailableSetsInElementModel().ToList();
            var setInfoList = DipoleElements.Where(de => de.Set != null).Select(de => de.Set).ToList();
            if (setInfoList.Count != 0)
            {
                // A selected set counts as known only when both its name and its number match a
                // set offered by GetAvailableSetsInElementModel.
                var anyUnknownSelectedSets = setInfoList.Where(ss => setsInElementModel.All(s => s.Name != ss.Name || s.SetNumber != ss.Number))
                    .ToList();
                if (anyUnknownSelectedSets.Count != 0)
                {
                    string sets = string.Join(", ", anyUnknownSelectedSets);
                    return this.CreateLocalizedValidationResult(LocalizationKeys.UnknownSetsSelected, sets);
                }
            }

            // When every dipole element has the same properties, overlapping element numbers are
            // allowed, so the pairwise scan is skipped.
            if (!this.AllDipolePropertiesEqual)
            {
                var membersInDipoleElements = DipoleElements.Select(de => de.ElementNumbers).ToList();
                var setsWithDuplicateMemberNumber = new List<string[]>();
                // Compares every unordered pair (i, j) with i < j once, so n dipole elements cost
                // n(n-1)/2 overlap tests. For example, A with elements {1,2} and B with {2,3}
                // share element 2 and are recorded as the pair A, B.
                for (int i = 0; i < membersInDipoleElements.Count - 1; i++)
                {
                    int j = i + 1;
                    while (j < membersInDipoleElements.Count)
                    {
                        if (membersInDipoleElements[i].Any(e => membersInDipoleElements[j].Contains(e)))
                        {
                            var set = new[] { DipoleElements[i].Set.Name, DipoleElements[j].Set.Name };
                            setsWithDuplicateMemberNumber.Add(set);
                        }
                        j++;
                    }
                }

                if (setsWithDuplicateMemberNumber.Count > 0)
                {
                    foreach (string[] sn in setsWithDuplicateMemberNumber)
                    {
                        // Pairs are looked up again by set name, so each recorded pair resolves to
                        // the first dipole element carrying that name.
                        var de1 = this.DipoleElements.First(s => s.Set.Name == sn[0]);
                        var de2 = this.DipoleElements.First(s => s.Set.Name == sn[1]);
                        // An overlap is an error only when the two dipole elements disagree on
                        // their properties.
                        if (!de1.HasSameProperties(de2))
                        {
                            return this.CreateLocalizedValidationResult(LocalizationKeys.DuplicateElementNumber, de1.Set.Name, de2.Set.Name);
                        }
                    }
                }
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// True for no or one dipole element; otherwise every element is compared with the first
        /// one.
        /// </summary>
        private bool AllDipolePropertiesEqual
        {
            get
            {
                var firstDe = this.DipoleElements.FirstOrDefault();
                return firstDe == null || this.DipoleElements.Skip(1).All(de => de.HasSameProperties(firstDe));
            }
        }

        /// <summary>
        ///     Get an enumerable collection of compartment names.
        /// </summary>
        public IEnumerable<string> CompartmentNames
        {
            // Builds a new list on every call, so callers get a snapshot that does not follow
            // later changes to Compartments.
            get
            {
                var names = new List<string>();
                names.AddRange(this.Compartments.Select(c => c.CompartmentName));
                return names;
            }
        }

        [XmlIgnore]
        public List<CompartmentModelData> CompartmentResults
        {
            get => compartmentResults;
            // Replaced as a whole by UpdateCore and raised as a change, so bound grids rebind to
            // the new list instead of watching it for edits.
            private set
            {
                compartmentResults = value;
                RaisePropertyChanged(nameof(CompartmentResults));
            }
        }

        [Scriptable]
        public RelationalList<FillingFractionInterval> FillingFractions
        {
            get
            {
                // Created lazily and hooked so that editing any range requests a results update.
                if (fillingFractions == null)
                {
                    fillingFractions = new RelationalList<FillingFractionInterval>(this, "FillingFractions");
                    fillingFractions.CollectionChanged += FillingFractionsChanged;
                }

                return fillingFractions;
            }
        }

        private void FillingFractionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RequestUpdate();
        }

        internal IEnumerable<SetInfo> GetSetInfoList()
        {
            // Projects the available sets into name and number pairs, the same pair that
            // ValidateDipoleElements matches on.
            return GetAvailableSetsInElementModel().ToList().Select(s => new SetInfo(s.Name, s.SetNumber)).ToList();
        }

        public override bool CanAdd(Type childType, bool throwException = false, bool includeMultiplicityCheck = true)
        {
            // Folder children are refused before the base rules are consulted.
            return !FolderType.IsAssignableFrom(childType) && base.CanAdd(childType, throwException, includeMultiplicityCheck);
        }

        /// <summary>
        ///     Try to get the compartment of specified load case.
        /// </summary>
        /// <param name="loadCaseNumber">The number of the load case to search for.</param>
        /// <returns>The compartment, or null if there is no such compartment.</returns>
        public Compartment GetCompartment(int loadCaseNumber)
        {
            // Returns the first compartment with that load case number; UpdateCompartmentList
            // keeps at most one per load case.
            return Compartments.FirstOrDefault(c => c.LoadCaseNumber == loadCaseNumber);
        }

        #endregion

        #region Methods

        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);

            // When the referenced element model changes state, the reference is rebuilt from its
            // id so the property is set again and results are flagged for update.
            if (source is ElementModel)
            {
                ElementModel = Reference<IElementModelConcept>.Parse(source.Id);
            }
        }

        public HydroModel GetHydroModel()
        {
            return FindParent<HydroModel>();
        }

        public IEnumerable<DataSource> GetDataSources()
        {
            // Exposes the current results list under a fixed name that GetDataSourcesByTab looks
            // up.
            yield return new DataSource
            {
                Name = nameof(CompartmentResults),
                Title = this.GetLocalizedString(LocalizationKeys.CompartmentResults),
                Items = CompartmentResults
            };
        }

        public DataSource GetDataSourcesByTab(string tabId, string resultSet, string subResultSetTitle)
        {
            // Tab ids are parsed case-sensitively against the Tabs enum; unknown ids yield no data
            // source.
            if (!Enum.TryParse<Tabs>(tabId, out var tab))
            {
                return null;
            }

            var dataSources = GetDataSources();
            switch (tab)
            {
                case Tabs.Calculator:
                    return dataSources.FirstOrDefault(s => s.Name == nameof(CompartmentResults));
                default:
                    return null;
            }
        }

        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();
            // Subscribes only once attached, so a detached instance does not react to selection
            // messages.
            Subscribe<SelectedModelsChangedMessage>(HandleSelectedModelsChanged);
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Give the CompartmentModel a default filling fraction
            FillingFractions.Add(new FillingFractionInterval());
            FillingFractions[0].FromFraction = 0 * Fraction.Percent;
            FillingFractions[0].ToFraction = 100 * Fraction.Percent;
            FillingFractions[0].Step = 10 * Fraction.Percent;
        }

        protected override IEnumerable<object> GetDependencies()
        {
            // Dependencies include the element model and every compartment, filling fraction range
            // and dipole element, so a change in any of them can mark results as stale.
            yield return ElementModel.Value;

            foreach (var compartment in Compartments)
            {
                yield return compartment;
            }

            foreach (var fillingFraction in FillingFractions)
            {
                yield return fillingFraction;
            }

            foreach (var de in this.DipoleElements)
            {
                yield return de;
            }
        }

        /// <summary>
        /// Rebuilds Compartments so there is exactly one compartment per compartment load case of
        /// the element model, and returns true when the two sets of load cases differed. When they
        /// already match it returns false without touching any compartment, so user edits survive.
        /// When they differ, every compartment that is kept is also reset to default parameters.
        /// </summary>
        private bool UpdateCompartmentList()
        {
            var loadCases = new HashSet<int>(GetCompartmentLoadCases());

            var compartmentLoadCases = new HashSet<int>(Compartments.Select(c => c.LoadCaseNumber));
            var addCompartmentsLc = compartmentLoadCases.Except(loadCases).ToList();
            var removeCompartmentsLc = loadCases.Except(compartmentLoadCases).ToList();
            if (removeCompartmentsLc.Count == 0 && addCompartmentsLc.Count == 0)
            {
                return false;
            }

            // The first Permeability and StructureReduction found in the workspace become the
            // defaults for all compartments; null means none exists.
            var defaultPermeability = GetWorkspace().GetDescendants<Permeability>().FirstOrDefault();
            var defaultStructureReduction = GetWorkspace().GetDescendants<StructureReduction>().FirstOrDefault();

            // Both notification scopes batch the many inserts, edits and removals so listeners are
            // notified after the whole rebuild instead of once per change.
            using (Compartments.BeginNotificationScope())
            using (Compartments.BeginContentNotificationScope())
            {
                // Present the compartments in a sorted order
                foreach (var lc in loadCases)
                {
                    string displayName = ElementModel.Value.GetLoadCaseName(lc);
                    if (string.IsNullOrEmpty(displayName))
                    {
                        // Fallback when the element model has no name for the load case; load case
                        // 12 becomes "Cm_LC12", formatted with the invariant culture.
                        displayName = string.Format(CultureInfo.InvariantCulture, CompartmentNamePattern, lc);
                    }

                    // Applies the defaults to both new and kept compartments, so group,
                    // visibility, deck-tank flag and permeability choices are overwritten for
                    // every compartment in the list.
                    void SetParameters(Compartment comp)
                    {
                        comp.LoadCaseNumber = lc;
                        comp.CompartmentName = displayName;
                        comp.PlateThicknessCorrection = false;
                        comp.IsVisible = true;
                        comp.IsDeckTank = false;
                        comp.Group = null;
                        // Without a workspace Permeability the actual value is set directly to
                        // 100%; the reference is then assigned either way, possibly to null.
                        if (defaultPermeability == null)
                        {
                            comp.ActualPermeability = 100 * Fraction.Percent;
                        }

                        comp.Permeability = defaultPermeability;
                        if (defaultStructureReduction == null)
                        {
                            // Without a workspace StructureReduction the actual reduction is set
                            // to 0%, leaving intact permeability at 100% in CreateLoadCase.
                            comp.ActualStructureReduction = 0 * Fraction.Percent;
                        }

                        comp.StructureReduction = defaultStructureReduction;
                    }

                    if (compartmentLoadCases.Contains(lc))
                    {
                        SetParameters(this.GetCompartment(lc));
                    }
                    else
                    {
                        // Inserting before the first compartment whose load case is not smaller
                        // keeps the list ascending. For example, with existing [2,5] and load
                        // cases {2,3,5,7}, case 3 goes in at index 1 and case 7, finding no larger
                        // case, is appended.
                        var existingCompartment = Compartments.FirstOrDefault(c => c.LoadCaseNumber >= lc);
                        int index = Compartments.IndexOf(existingCompartment);
                        var compartment = new Compartment();
                        // Notifications are suspended before the parameters are applied to the new
                        // compartment.
                        compartment.SuspendPropertyChangedNotifications();
                        SetParameters(compartment);
                        if (index == -1)
                        {
                            Compartments.Add(compartment);
                        }
                        else
                        {
                            Compartments.Insert(index, compartment);
                        }
                    }
                }

                // Copied to an array first because removing while enumerating the live list would
                // invalidate the enumeration.
                foreach (var comp in Compartments.Where(c => !loadCases.Contains(c.LoadCaseNumber)).ToArray())
                {
                    Compartments.Remove(comp);
                }

                return true;
            }
        }

        /// <summary>
        /// Empty when no element model is referenced, so validation and rebuilding treat that case
        /// as having no compartment load cases.
        /// </summary>
        internal IEnumerable<int> GetCompartmentLoadCases()
        {
            return this.ElementModel.HasValue ? this.ElementModel.Value.GetCompartmentLoadCases() : [];
        }

        /// <summary>
        ///     The compartment load case name from element model.
        /// </summary>
        /// <param name="lc">Load case.</param>
        /// <returns>Element model load case name. Empty if element model doesn't exist.</returns>
        internal string GetCompartmentLoadCaseName(int lc)
        {
            // Always non-null: an empty string stands for both a missing element model and an
            // unnamed load case.
            return !this.ElementModel.HasValue ? string.Empty : this.ElementModel.Value.GetLoadCaseName(lc) ?? string.Empty;
        }

        /// <summary>
        /// Builds one or two element renderers per visible compartment, plus one shared billboard
        /// model for centre-of-volume labels. Nothing is drawn when there is no element model or
        /// loaded model, or when the compartment count differs from the element model's compartment
        /// load case count.
        /// </summary>
        public void RenderModel(
            IGraphicsFactory factory,
            RenderContext context,
            RenderOptions options,
            Matrix3D? inputToGlobal = null)
        {
            if (!ElementModel.HasValue)
            {
                return;
            }

            var model = ElementModel.Value.GetModel();
            if (model == null)
            {
                return;
            }

            Dictionary<string, Color> groupToColor = null;
            var compartmentList = Compartments.ToList();
            // A list out of step with the element model is skipped entirely rather than drawn
            // partly.
            if (GetCompartmentLoadCases().Count() != compartmentList.Count)
            {
                return; // Should not happen.
            }

            if (ColorCoding == CompartmentColorCoding.Group)
            {
                groupToColor = GetGroupToColorMapping(compartmentList);
            }

            var labelItems = new List<BillboardTextItem>();
            // Translation, in metres, is applied together with the caller's input-to-global
            // transform, or the identity when none is given; the same transform is used for every
            // renderer and the label model.
            var transform = Translation.ToTranslationMatrix3D(Length.Metre) * (inputToGlobal ?? Matrix3D.Identity);
            var dipoleElementIdentifiers =
                this.ShowDipoleElements
                    ? GetDipoleElementIdentifiers(model)
                    : [];
            // A hash set gives constant-time lookups in the per-element filters, which run once
            // per element.
            var dipoleElementSet = new HashSet<ElementIdentifier>(dipoleElementIdentifiers);

            foreach (var compartment in compartmentList.Where(x => x.IsVisible))
            {
                bool arePanelsVisible = GetCompartmentColorAndVisibility(options, groupToColor, compartment, out var color, out var backColor);
                // The dipole path is taken only when dipoles are shown and at least one visible
                // dipole element contributes element numbers; otherwise one renderer per
                // compartment is used.
                if (this.ShowDipoleElements && dipoleElementIdentifiers.Any())
                {
                    RenderCompartmentWithDipoles(factory, context, options, compartment, model, transform, (Color)color, (Color)backColor,
                        dipoleElementSet, labelItems);
                    continue;
                }

                RenderCompartmentNormal(factory, context, options, compartment, model, transform, arePanelsVisible, (Color)color, (Color)backColor,
                    labelItems);
            }

            // All centre-of-volume labels go into one billboard model, and only when at least one
            // was collected.
            if (labelItems.Count > 0)
            {
                var bb = context.Create<BillboardTextModel>(factory, "labelModel");
                bb.Transform = transform;
                var color = options.ViewSettings.SetLabelStyle(true, bb);
                bb.Items = labelItems;
                context.AddModel(bb, (ConceptColor)color);
            }

            // Select the compartments in the 3D view after a short delay,
            // in a background thread not to affect UI experience.
            Task.Run(() =>
            {
                Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
                Thread.CurrentThread.IsBackground = true;
                Thread.Sleep(200);
                TrySelectCompartmentsIn3DView();
            });
        }

        /// <summary>
        /// Starts from the plate colours in the view settings and overrides them according to
        /// ColorCoding. The returned flag is ShowPanels or ShowSolids, but permeability and
        /// deck-tank coding force it true for compartments they colour, so those stay visible even
        /// with panels and solids turned off.
        /// </summary>
        private bool GetCompartmentColorAndVisibility(RenderOptions options,
            Dictionary<string, Color> groupToColor,
            Compartment compartment,
            out ConceptColor color,
            out ConceptColor backColor)
        {
            bool isVisible = ShowPanels || ShowSolids;

            color = options.GetHydroViewSetting(
                v => v.CompartmentPlateColor,
                HydroViewSetting.DefaultCompartmentPlateColor);
            backColor = options.GetHydroViewSetting(
                v => v.CompartmentPlateBackColor,
                HydroViewSetting.DefaultCompartmentPlateBackColor);
            switch (ColorCoding)
            {
                case CompartmentColorCoding.Group:
                    if (groupToColor != null)
                    {
                        // A null group maps to the empty-string key, matching how
                        // GetGroupToColorMapping builds the dictionary.
                        color = (ConceptColor)groupToColor[compartment.Group ?? string.Empty];
                        backColor = color;
                    }
                    break;
                case CompartmentColorCoding.Permeability:
                    if (compartment.Permeability.HasValue)
                    {
                        color = compartment.Permeability.Value.Color;
                        backColor = color;
                        isVisible = true;
                    }
                    break;
                case CompartmentColorCoding.IsDeckTank:
                    if (compartment.IsDeckTank)
                    {
                        color = options.GetHydroViewSetting(
                            v => v.CompartmentDeckTankColor,
                            HydroViewSetting.DefaultCompartmentDeckTankColor);
                        backColor = color;
                        isVisible = true;
                    }
                    break;
            }
            return isVisible;
        }

        /// <summary>
        /// Maps each distinct group, with null treated as the empty string, to its own colour
        /// interpolated along a rainbow scheme and desaturated to 0.4. For example, groups "A",
        /// null and "B" give three keys "A", "" and "B" with three evenly spaced colours.
        /// </summary>
        private static Dictionary<string, Color> GetGroupToColorMapping(List<Compartment> compartmentList)
        {
            var groupNames = compartmentList.Select(c => c.Group ?? string.Empty).Distinct().ToArray();
            var groupToColor = new Dictionary<string, Color>();
            var colors = ColorScheme.Rainbow.ToColors()
                .Interpolate(groupNames.Length)
                .Select(c => c.ChangeSaturation(0.4)).ToArray();
            for (int i = 0; i < groupNames.Length; i++)
            {
                groupToColor.Add(groupNames[i], colors[i]);
            }

            return groupToColor;
        }

        /// <summary>
        /// Single-renderer path: plates and solids are always enabled on the renderer, and actual
        /// visibility is expressed through the styles, which receive arePanelsVisible combined with
        /// ShowPanels or ShowSolids.
        /// </summary>
        private void RenderCompartmentNormal(
            IGraphicsFactory factory,
            RenderContext context,
            RenderOptions options,
            Compartment compartment,
            SuperElementModel model,
            Matrix3D transform,
            bool arePanelsVisible,
            Color color,
            Color backColor,
            List<BillboardTextItem> labelItems)
        {
            // The renderer is keyed by the compartment's load case number.
            var em = context.Create<ElementModelRenderer>(factory, compartment.LoadCaseNumber);
            em.Transform = transform;
            em.ShowBeams = false;
            em.ShowPointMasses = false;
            em.ShowPlates = true;
            em.ShowSolids = true;
            em.ShowHydroPressureArrows = ShowHydroPressureArrows;
            em.HydroPressureArrowStyle = options.GetHydroViewSetting(
                v => v.GetHydroPressureArrowStyle(),
                HydroViewSetting.GetDefaultHydroPressureArrowStyle(options.ViewSettings));
            ConfigureCompartmentElementStyles(em, options, arePanelsVisible && ShowPanels, arePanelsVisible && ShowSolids, color,
                backColor);
            // Restricting the renderer to the compartment's load case is what makes it draw only
            // that compartment's elements.
            em.SetLoadCase(compartment.LoadCaseNumber);
            em.Tag = compartment;

            SetupCompartmentLabels(em, compartment, labelItems, options);
            // The model is assigned after the label setup, so the style changes made there are
            // already in place.
            em.Model = model;

            context.AddModel(em, (ConceptColor)em.PlateStyle.FaceColor);
        }

        /// <summary>
        /// Splits one compartment into two renderers: its ordinary elements in the compartment
        /// colour and its dipole elements in DipoleElementColor. The two element filters are
        /// complementary within the load case, so every element is drawn exactly once. The
        /// visibility flag from GetCompartmentColorAndVisibility is not passed in; face visibility
        /// follows ShowPanels and ShowSolids directly.
        /// </summary>
        private void RenderCompartmentWithDipoles(
            IGraphicsFactory factory,
            RenderContext context,
            RenderOptions options,
            Compartment compartment,
            SuperElementModel model,
            Matrix3D transform,
            Color color,
            Color backColor,
            HashSet<ElementIdentifier> dipoleElementSet,
            List<BillboardTextItem> labelItems)
        {
            // Compartment element renderer (removing Dipole elements).
            var emCom = CreateCompartmentElementModel(factory, context, options, compartment, transform, ShowPanels || ShowPanelEdges, ShowSolids || ShowSolidEdges);
            // Plates and solids are enabled on the renderer when faces or edges are wanted, so
            // edges can still be drawn while the face style hides the faces.
            ConfigureCompartmentElementStyles(emCom, options, ShowPanels, ShowSolids, color, backColor);
            SetupNormalCompartmentElementFilter(emCom, dipoleElementSet, compartment.LoadCaseNumber);
            SetupCompartmentLabels(emCom, compartment, labelItems, options);
            emCom.Model = model;
            context.AddModel(emCom, (ConceptColor)emCom.PlateStyle.FaceColor);

            // Renderer for the Dipole elements only.
            var emDipole = CreateCompartmentElementModel(
                factory,
                context,
                options,
                compartment,
                transform,
                true,
                true,
                "lc_" + compartment.LoadCaseNumber);
            // Dipole elements are always drawn with faces on, using the dipole colour for front
            // and back.
            ConfigureCompartmentElementStyles(emDipole, options, true, true, (Color)this.DipoleElementColor, (Color)this.DipoleElementColor);
            // The dipole renderer has no label setup, so each compartment's label comes only from
            // the ordinary renderer.
            SetupDipoleCompartmentElementFilter(emDipole, dipoleElementSet, compartment.LoadCaseNumber);
            emDipole.Model = model;
            context.AddModel(emDipole, this.DipoleElementColor);
        }

        /// <summary>
        /// Creates and configures a renderer for one compartment's load case. The key defaults to
        /// the load case number as text; the dipole path passes "lc_" plus the number, so the two
        /// renderers of one compartment get distinct keys.
        /// </summary>
        private ElementModelRenderer CreateCompartmentElementModel(
            IGraphicsFactory factory,
            RenderContext context,
            RenderOptions options,
            Compartment compartment,
            Matrix3D transform,
            bool showPanelsOn,
            bool showSolidsOn,
            string customKey = null)
        {
            var em = context.Create<ElementModelRenderer>(factory, customKey ?? compartment.LoadCaseNumber.ToString());
            em.Transform = transform;
            em.ShowBeams = false;
            em.ShowPointMasses = false;
            em.ShowPlates = showPanelsOn;
            em.ShowSolids = showSolidsOn;
            em.ShowHydroPressureArrows = ShowHydroPressureArrows;
            em.HydroPressureArrowStyle = options.GetHydroViewSetting(
                v => v.GetHydroPressureArrowStyle(),
                HydroViewSetting.GetDefaultHydroPressureArrowStyle(options.ViewSettings));
            em.SetLoadCase(compartment.LoadCaseNumber);
            em.Tag = compartment;
            return em;
        }

        /// <summary>
        /// Plate and solid styles come from the hydro view settings, falling back to defaults built
        /// from the same arguments. The edge, sharp-edge and shrink flags come from this model's
        /// display properties.
        /// </summary>
        private void ConfigureCompartmentElementStyles(
            ElementModelRenderer em,
            RenderOptions options,
            bool arePanelsVisible,
            bool areSolidsVisible,
            Color color,
            Color backColor)
        {
            em.PlateStyle = options.GetHydroViewSetting(
                v => v.GetCompartmentStyle(arePanelsVisible, ShowPanelEdges, ShowSharpEdgesOnly, ShrinkPanels, (ConceptColor)color, (ConceptColor)backColor),
                HydroViewSetting.GetDefaultCompartmentStyle(options.ViewSettings, arePanelsVisible, ShowPanelEdges, ShowSharpEdgesOnly,
                    ShrinkPanels,
                    (ConceptColor)color,
                    (ConceptColor)backColor));
            em.SolidStyle = options.GetHydroViewSetting(
                v => v.GetCompartmentStyle(areSolidsVisible, ShowSolidEdges, ShowSharpEdgesOnly, ShrinkSolids, (ConceptColor)color, (ConceptColor)backColor),
                HydroViewSetting.GetDefaultCompartmentStyle(options.ViewSettings, areSolidsVisible, ShowSolidEdges, ShowSharpEdgesOnly,
                    ShrinkSolids,
                    (ConceptColor)color,
                    (ConceptColor)backColor));
        }

        /// <summary>
        /// Keeps elements of the load case that are not dipole elements.
        /// </summary>
        private static void SetupNormalCompartmentElementFilter(ElementModelRenderer em, HashSet<ElementIdentifier> dipoleElementSet, int loadCaseNumber)
        {
            em.ElementFilter = (hn, se, element) =>
            {
                if (!element.IsContainedInLoadCase(loadCaseNumber))
                {
                    return false;
                }
                // Identifiers must match how GetDipoleElementIdentifiers builds them; that method
                // always uses the top-level superelement number and hierarchy reference 1.
                var elementIdentifier = new ElementIdentifier(element.ElementNumber, se.SuperElementTypeNumber, hn.HierarchyReferenceNumber);
                return !dipoleElementSet.Contains(elementIdentifier);
            };
        }

        /// <summary>
        /// Keeps only the dipole elements of the load case, the complement of the ordinary filter.
        /// </summary>
        private static void SetupDipoleCompartmentElementFilter(
            ElementModelRenderer em,
            HashSet<ElementIdentifier> dipoleElementSet, int loadCaseNumber)
        {
            em.ElementFilter = (hn, se, element) =>
            {
                if (!element.IsContainedInLoadCase(loadCaseNumber))
                {
                    return false;
                }
                var elementIdentifier = new ElementIdentifier(element.ElementNumber, se.SuperElementTypeNumber, hn.HierarchyReferenceNumber);
                return dipoleElementSet.Contains(elementIdentifier);
            };
        }

        /// <summary>
        /// Picks the label text from LabelType and places it either at the compartment's centre of
        /// volume, through the shared billboard list, or on every plate through the plate style. A
        /// null label, such as an unset group or permeability, means no label.
        /// </summary>
        private void SetupCompartmentLabels(
            ElementModelRenderer em,
            Compartment compartment,
            List<BillboardTextItem> labelItems,
            RenderOptions options)
        {
            string label;
            switch (LabelType)
            {
                case CompartmentLabelType.Name:
                    label = compartment.CompartmentName;
                    break;
                case CompartmentLabelType.Group:
                    label = compartment.Group;
                    break;
                case CompartmentLabelType.LoadCaseNumber:
                    label = compartment.LoadCaseNumber.ToString(CultureInfo.InvariantCulture);
                    break;
                case CompartmentLabelType.Permeability:
                    label = compartment.Permeability.HasValue ? compartment.Permeability.Value.Name : null;
                    break;
                default:
                    label = null;
                    break;
            }

            if (label == null)
            {
                return;
            }

            if (LabelPlacement == CompartmentLabelPlacement.CenterOfVolume)
            {
                // Compartments with no geometry or zero volume get no centre-of-volume label,
                // since they have no centre to place it at.
                var mesh = compartment.GetGeometry();
                if (mesh == null || mesh.GetVolume() == 0)
                {
                    return;
                }

                var centerOfVolume = mesh.GetCenterOfVolume();
                // Positions are added untransformed; the billboard model created in RenderModel
                // applies the shared transform.
                labelItems.Add(new BillboardTextItem(label, centerOfVolume, 0.0001, 0));
            }
            else
            {
                // The same label is returned for every plate of the compartment.
                em.PlateStyle.LabelFunction = (_, _, _, _) => label;
                em.PlateStyle.LabelStyle = options.ViewSettings.GetLabelStyle(false);
                // The offset is flipped to the opposite side of the plate from the default label
                // style.
                em.PlateStyle.LabelStyle.Offset *= -1;
            }
        }


        /// <summary>
        /// Expands every visible dipole element into identifiers of its element numbers, all
        /// assigned to the top-level superelement with hierarchy reference 1. Dipole elements
        /// marked not visible contribute nothing, so they render as ordinary compartment elements.
        /// </summary>
        private List<ElementIdentifier> GetDipoleElementIdentifiers(SuperElementModel model)
        {
            var list = new List<ElementIdentifier>();
            if (!this.ShowDipoleElements)
            {
                return list;
            }

            var visibleDipoleElements = this.DipoleElements.Where(de => de.Visible).ToList();
            int superElementNumber = model.TopLevelSuperElement.SuperElementTypeNumber;
            list.AddRange(visibleDipoleElements.SelectMany(de => de.ElementNumbers.Select(en => new ElementIdentifier(en, superElementNumber, 1))));
            return list;
        }

        internal void TrySelectCompartmentsIn3DView()
        {
            if (suppressSelectionIn3DView)
            {
                return;
            }

            // Publishes the compartments flagged as selected; if no event aggregator is available,
            // nothing is sent.
            EventAggregator?.Publish(new SetSelectedModelsMessage(this, Compartments.Where(c => c.IsSelected)));
        }

        /// <summary>
        ///     Selection handling. We are essentially translating the selection concept into indexes into the 'Compartments'.
        /// </summary>
        private void HandleSelectedModelsChanged(SelectedModelsChangedMessage message)
        {
            if (!AreServicesInitialized())
            {
                return;
            }

            // Messages that are not about exactly this concept only clear the compartment
            // selection, and only when they carry no parts.
            if (message.Concepts.ExactlyOneOrDefault() != this)
            {
                if (!message.Parts.Any())
                {
                    suppressSelectionIn3DView = true;
                    Compartments.ForEach(c => c.IsSelected = false);
                    suppressSelectionIn3DView = false;
                }

                return;
            }

            suppressSelectionIn3DView = true;
            // The selected parts become the IsSelected flags of the matching compartments, and
            // every other compartment is deselected.
            var selectedCompartments = new HashSet<Compartment>(message.Parts.OfType<Compartment>());
            Compartments.ForEach(c => c.IsSelected = selectedCompartments.Contains(c));
            suppressSelectionIn3DView = false;
        }

        #endregion

        #region Enums

        public enum LocalizationKeys
        {
            CompartmentResults,
            UpdateCompartments,
            UnknownCompartments,
            MissingCompartments,
            CompartmentNameDoesNotMatch,
            CompartmentIndex,
            AllSetsMustBeUnique,
            UnknownSetsSelected,
            DuplicateElementNumber,
            DipoleThicknessMustBeZero,
            DipoleSetIsEmpty
        }

        public enum Tabs
        {
            Calculator
        }

        #endregion


        #region Batch Scopes

        /// <summary>
        /// Groups the batch scopes of several damage cases into one disposable, so
        /// UpdateDamageCases can batch all of them with a single using statement. Scopes are
        /// disposed in the order they were opened.
        /// </summary>
        private class BatchScopeCollection : IDisposable
        {
            private readonly List<IDisposable> scopes = new();

            public BatchScopeCollection(IEnumerable<DamageCase> damageCases)
            {
                foreach (var damageCase in damageCases)
                {
                    scopes.Add(damageCase.BeginBatchOperation());
                    if (damageCase.Damages != null)
                    {
                        // The damages collection gets its own notification scope on top of the
                        // damage case's batch operation.
                        scopes.Add(new CollectionNotificationScope(damageCase.Damages));
                    }
                }
            }

            public void Dispose()
            {
                scopes.ForEach(s => s.Dispose());
            }

            /// <summary>
            /// Suppresses notifications of a relational list while alive and raises one
            /// collection-changed notification when disposed. If the collection is not a
            /// RelationalList of IRelationalObject, the cast yields null and both steps do nothing.
            /// </summary>
            private class CollectionNotificationScope : IDisposable
            {
                private readonly RelationalList<IRelationalObject> relationalList;

                public CollectionNotificationScope(INotifyCollectionChanged collection)
                {
                    relationalList = collection as RelationalList<IRelationalObject>;
                    relationalList?.SuppressNotifications();
                }

                public void Dispose()
                {
                    relationalList?.NotifyCollectionChanged();
                }
            }
        }

        #endregion

        #region Models

        /// <summary>
        /// Validated through ValidateDipoleElements and persisted with the model.
        /// </summary>
        [DataMember]
        [ValidationMethod(nameof(ValidateDipoleElements))]
        [Scriptable]
        public RelationalList<DipoleElement> DipoleElements
        {
            // Created lazily on first access, without a change handler, so editing this list does
            // not itself request a results update.
            get { return this.dipoleElements ?? (this.dipoleElements = new RelationalList<DipoleElement>(this, nameof(this.DipoleElements))); }
        }

        /// <summary>
        /// Offers the element model sets whose members include at least one plate carrying positive
        /// hydro pressure for a load case number above 1. Returns an empty list when there is no
        /// loaded model or when the model does not have exactly one superelement.
        /// </summary>
        public IEnumerable<Set> GetAvailableSetsInElementModel()
        {
            var ret = new List<Set>();
            var em = this.GetElementModel()?.GetModel();
            if (em == null)
            {
                return ret;
            }

            if (em.SuperElements.Count != 1)
            {
                return ret; // Cannot support more than one superelement at this time
            }

            if (!em.TopLevelSuperElement.LoadCases.Select(lc => lc.LoadCaseNumber > 1).Any())
            {
                return ret; // No compartments in element model
            }

            // Each plate is looked up twice, once for the null check and once to read its
            // pressures.
            var filteredSets = em.Sets
                .Where(s => s.ElementSetGroups.SelectMany(esg => esg.Members)
                    .Any(m => em.TopLevelSuperElement.GetElement<Plate>(m) != null &&
                              em.TopLevelSuperElement.GetElement<Plate>(m).PositiveHydroPressure.Any(php => php.Key > 1)));

            ret.AddRange(filteredSets);
            return ret;
        }

        /// <summary>
        ///     Make the UI-thread refresh itself.
        /// </summary>
        private static void ProcessUiUpdates()
        {
            // A synchronous empty invoke at Render priority returns only after the dispatcher has
            // run the pending work queued at that priority or higher. Without an application or
            // dispatcher it does nothing.
            Application.Current?.Dispatcher?.Invoke(() => { }, DispatcherPriority.Render);
        }

        /// <summary>
        /// True for a loaded plain element model, or for a combined element model whose children
        /// are all loaded; any other concept counts as not loaded.
        /// </summary>
        private bool IsElementModelLoaded
        {
            get
            {
                if (GetElementModel() is ElementModel em && em.IsLoaded())
                {
                    return true;
                }

                if (GetElementModel() is CombinedElementModel cm && cm.AreAllChildrenLoaded)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Queued at ContextIdle, so the update starts after pending input and rendering, and runs
        /// the same steps as UpdateCompartments.
        /// </summary>
        private void UpdateCompartmentsAsync()
        {
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                ProcessUiUpdates();
                WaitForResultsToUpdate();
                BeginUpdateCompartmentsScope();
            }, DispatcherPriority.ContextIdle);
        }

        /// <summary>
        /// Requires a referenced element model whose model is available.
        /// </summary>
        private bool CanUpdateCompartments()
        {
            return this.ElementModel.HasValue && this.ElementModel.Value.GetModel() != null;
        }

        /// <summary>
        /// Sets the new reference in an outer transaction and, only when that model is loaded, runs
        /// the rebuild pipeline inside an undo scope that records an UpdateCompartments call. For
        /// an unloaded model only the reference changes, and the compartments stay as they were.
        /// </summary>
        private void UpdateElementModelWithCompartments(Reference<IElementModelConcept> value)
        {
            using var tx = BeginTransaction();
            var originalElementModel = ElementModel;
            ElementModel = value;

            using var _ = ConceptModel.EventUpdateNotificationScope.Begin(GetEventAggregator(), this);
            if (IsElementModelLoaded)
            {
                using var undoScope = BeginInvokeMethodUndoScope(null, this, nameof(UpdateCompartments));
                using var innerTx = BeginTransaction();
                using (BeginBatchOperation())
                {
                    var added = UpdateCompartmentList();
                    UpdateCompartmentContents();
                    UpdateDamageCases();
                    UpdateOpenings(added);
                    // Writing the field directly restores the old value without recording an undo
                    // step, so the property set below validates the new value again without adding
                    // a second set operation to the undo stack.
                    elementModel = originalElementModel; //<< Avoid adding an additional set operation to undo stack
                    ElementModel = value; // Reset and validate state.
                    innerTx.Complete();
                    undoScope.Complete();
                }
            }

            tx.Complete();

            // Raised after the outer transaction completes, so bindings read the final state.
            RaisePropertyChanged(nameof(DipoleElements));
            RaisePropertyChanged(nameof(ElementModelWithCompartments));
            RaisePropertyChanged(nameof(Compartments));
        }

        /// <summary>
        /// Runs the rebuild without changing the reference. The order matters: the compartment list
        /// is rebuilt first, because contents, damage cases and openings are refreshed from the new
        /// list.
        /// </summary>
        private void BeginUpdateCompartmentsScope()
        {
            using var _ = ConceptModel.EventUpdateNotificationScope.Begin(GetEventAggregator(), this);
            using var undoScope = BeginInvokeMethodUndoScope(null, this, nameof(UpdateCompartments));
            using var transaction = BeginTransaction();
            using (BeginBatchOperation())
            {
                var added = UpdateCompartmentList();
                UpdateCompartmentContents();
                UpdateDamageCases();
                // UpdateCompartmentList returns true whenever the load case sets differed, so
                // openings receive true for removals as well as additions.
                UpdateOpenings(added);
                transaction.Complete();
                undoScope.Complete();
            }
        }

        private void UpdateCompartmentContents()
        {
            var compartmentContents = GetHydroModel().FindAll<CompartmentContents>();
            foreach (var compartmentContent in compartmentContents)
            {
                // Each contents concept refreshes its compartments, and pending UI work is flushed
                // between them.
                compartmentContent.UpdateCompartments(false);
                ProcessUiUpdates();
            }
        }

        private void UpdateDamageCases()
        {
            var damageCases = GetHydroModel().FindAll<DamageCase>().ToList();
            if (damageCases.Count == 0)
            {
                return;
            }

            // Notifications of every damage case are held until all of them have been updated.
            using var tx = new BatchScopeCollection(damageCases);

            foreach (var damageCase in damageCases)
            {
                damageCase.UpdateDamages();
                ProcessUiUpdates();
            }
        }

        /// <summary>
        ///     This method will update all openings with damage LC
        /// </summary>
        /// <param name="needUpdate">True if any compartment was added.</param>
        private void UpdateOpenings(bool needUpdate)
        {
            // Every Openings concept under the hydro model is updated, and the UI is flushed after
            // each one.
            var loadConditions = GetHydroModel().FindAll<Openings>();
            foreach (var loadCondition in loadConditions)
            {
                loadCondition.UpdateOpenings(needUpdate);
                ProcessUiUpdates();
            }
        }

        #endregion

        #region IRenderable Members

        /// <summary>
        /// The view renders this concept with no extra input transform.
        /// </summary>
        void IRenderable.Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            RenderModel(factory, context, options);
        }

        #endregion

        protected override void UpdateCore(CancellationToken ct)
        {
            // Results are left unchanged until services are initialised.
            if (!AreServicesInitialized())
            {
                return;
            }

            CompartmentResults = UpdateCompartmentResults();
        }

        /// <summary>
        /// Inverse of ResultAllCompartments; it drives whether the ResultCompartments editor is
        /// enabled.
        /// </summary>
        public bool SpecifyResultsCompartments => !ResultAllCompartments;

        /// <summary>
        ///     The list of names of selected compartments to be produced as result data. The names corresponds to the compartment
        ///     load cases in the element model.
        /// </summary>
        [ItemsSourceProperty(nameof(CompartmentNames))]
        [Scriptable]
        [EnableBy(nameof(SpecifyResultsCompartments))]
        [DataMember]
        [MultipleSelection]
        public ScriptableList<string> ResultCompartments
        {
            // Created lazily, and hooked so that edits to the selection request a results update.
            get
            {
                if (resultCompartments == null)
                {
                    resultCompartments = new ScriptableList<string>(this, nameof(ResultCompartments));
                    resultCompartments.CollectionChanged += OnResultCompartmentsChanged;
                }

                return resultCompartments;
            }
            set => SetValue(ref resultCompartments, value, nameof(ResultCompartments));
        }

        [Scriptable(false)] // Persisted via 'ResultCompartments'.
        public string Compartment
        {
            // Always reads as empty, so assigning the same name again is still treated as a change
            // and the setter runs.
            get => string.Empty; // Make Wasim always consider the property as changed.
            // Setting "All" switches results to every compartment. Any other known compartment
            // name is added to ResultCompartments once, and unknown or repeated names are ignored;
            // for example, setting the same name twice adds it only once.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                if (AllCompartments.Equals(value))
                {
                    ResultAllCompartments = true;
                    return;
                }

                if (!ResultCompartments.Contains(value) && CompartmentNames.Any(x => x.Equals(value)))
                {
                    ResultCompartments.Add(value);
                }
            }
        }

        private void OnResultCompartmentsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!AreServicesInitialized())
            {
                return;
            }

            // Edits to the named selection only matter while results are restricted to it.
            if (!ResultAllCompartments)
            {
                RequestUpdate();
            }
        }

        /// <summary>
        /// Builds one load case per generated filling fraction and collects its per-compartment
        /// results, mapping each result back to a compartment by its Id, which CreateLoadCase sets
        /// to the load case number.
        /// </summary>
        private List<CompartmentModelData> UpdateCompartmentResults()
        {
            var compartmentResult = new List<CompartmentModelData>();

            if (!Compartments.Any())
            {
                return compartmentResult;
            }

            foreach (var fraction in GenerateFractions())
            {
                var selectedCompartments = new List<Compartment>();
                // The selection is the same for every fraction: all compartments, or those whose
                // name is in ResultCompartments.
                foreach (var comp in Compartments)
                {
                    if (ResultAllCompartments || ResultCompartments.Any(x => x == comp.CompartmentName))
                    {
                        selectedCompartments.Add(comp);
                    }
                }

                var loadCase = CreateLoadCase(selectedCompartments, RotationAxisAzimuthAngle, HeelAngle, TrimAngle, fraction);
                if (loadCase == null)
                {
                    // A null load case means no compartment was selected or no element model
                    // exists. Since that holds for every fraction, the loop stops at the first
                    // one.
                    break;
                }

                foreach (var compResult in loadCase.GetResults().CompartmentResults)
                {
                    var compartment = GetCompartment(compResult.Id);
                    compartmentResult.Add(new CompartmentModelData(compartment, compResult));
                }
            }

            return compartmentResult;
        }

        /// <summary>
        ///     Convert fractions ranges to fraction sequences.
        /// </summary>
        private IEnumerable<Fraction> GenerateFractions(double epsilon = 1e-6)
        {
            // Expands each valid range into its fractions, merges all ranges, sorts them and
            // removes near-duplicates. Ranges with a step below epsilon percent, or bounds outside
            // 0% to 100%, are skipped.
            var fractions = new List<Fraction>();
            if (FillingFractions == null)
            {
                return fractions;
            }

            foreach (var range in FillingFractions)
            {
                if (range.Step.ConvertTo(Fraction.Percent) < epsilon ||
                    range.FromFraction.ConvertTo(Fraction.Percent) < 0 ||
                    range.ToFraction.ConvertTo(Fraction.Percent) > 100)
                {
                    continue;
                }

                // A range with equal bounds contributes its single value.
                if (range.FromFraction.Equals(range.ToFraction))
                {
                    fractions.Add(range.FromFraction);
                    continue;
                }

                // The loop bound allows a tenth of a step of overshoot, so the end value is
                // included despite rounding. For example, 0% to 100% in 10% steps stops after 100%
                // because 110% is above the 101% bound.
                for (var f = range.FromFraction; f < range.ToFraction + range.Step * 0.1; f += range.Step)
                {
                    // Each value is rounded to 8 decimals in percent before it is stored, so
                    // repeated addition does not drift.
                    f = Math.Round(f.ConvertTo(Fraction.Percent), 8) * Fraction.Percent;
                    fractions.Add(f);
                }
            }

            // Sorting before removing duplicates means only neighbouring values need comparing.
            // For example, ranges 0–50% step 25% and 50–100% step 50% give 0, 25, 50, 50, 100, and
            // one 50 is dropped.
            var orderedFractions = fractions.OrderBy(a => a.Value).ToList();
            for (int i = 0; i + 1 < orderedFractions.Count; i++)
            {
                if (Math.Abs(orderedFractions[i].Value - orderedFractions[i + 1].Value) < epsilon)
                {
                    orderedFractions.RemoveAt(i);
                    // The index is stepped back so the value that moved into slot i is compared
                    // with its new neighbour.
                    i--;
                }
            }

            return orderedFractions;
        }

        /// <summary>
        /// Assembles an execution load case for one filling fraction with the given heel, trim and
        /// rotation axis, the optional panel model, this compartment model and the dipole element
        /// numbers. Dry mass is set to zero at the origin.
        /// </summary>
        private LoadCase CreateLoadCase(
            IEnumerable<Compartment> selectedCompartments,
            Angle selectedRotationAxisAzimuthAngle,
            Angle heel,
            Angle trim,
            Fraction fraction)
        {
            var compartments = selectedCompartments as Compartment[] ?? selectedCompartments.ToArray();
            if (!compartments.Any() || !ElementModel.HasValue)
            {
                return null;
            }

            var panelModel = GetHydroModel().GetPanelModel();
            var rotationAxis =
                selectedRotationAxisAzimuthAngle.ToAzimuthVector3D()
                    .Normalized(); // Make sure that the assigned azimuth unit value corresponds to the angle in Wasim.
            var loadCase =
                new LoadCase
                {
                    Heel = heel,
                    Trim = trim,
                    RotationAxis = rotationAxis
                };
            if (panelModel != null)
            {
                loadCase.PanelModel = new Sesam.Commons.Hydro.ExecutionModel.PanelModel(panelModel.GetModel())
                {
                    SymmetryXZ = panelModel.SymmetryXZ,
                    SymmetryYZ = panelModel.SymmetryYZ,
                    Translation = panelModel.Translation,
                    LengthUnit = panelModel.GetLengthUnit(),
                    FileName = panelModel.GetModelPath()
                };
            }

            loadCase.IncludeBeamBuoyancy = true;

            var dipoleElements = new List<int>();
            if (this.DipoleElements.Count > 0)
            {
                // The element numbers of every dipole element are passed, whether or not it is
                // marked visible.
                foreach (var dipElement in this.DipoleElements)
                {
                    dipoleElements.AddRange(dipElement.ElementNumbers);
                }
            }

            loadCase.CompartmentModel =
                new Sesam.Commons.Hydro.ExecutionModel.CompartmentModel(this.GetModel())
                {
                    LengthUnit = this.GetLengthUnit(), Translation = this.Translation, FileName = this.ElementModel.Value.FileName,
                    DipoleElements = dipoleElements
                };

            loadCase.DryMass = 0 * Mass.Kilogram;
            loadCase.DryCenterOfGravity = Point3D.Origin.ToPosition3D(Length.Metre);
            foreach (var comp in compartments)
            {
                var c = new Sesam.Commons.Hydro.ExecutionModel.Compartment
                {
                    Id = comp.LoadCaseNumber,
                    Name = comp.CompartmentName,
                    FloodedPermeability = comp.ActualPermeability,
                    IntactPermeability = 100 * Fraction.Percent - comp.ActualStructureReduction,
                    PlateThicknessCorrection = comp.PlateThicknessCorrection,
                    IntactFillingFraction = fraction
                };
                loadCase.Compartments.Add(c);
            }
            // Initialize is called after all compartments are added, so it sees the complete set.
            loadCase.Initialize();

            return loadCase;
        }

        #region Persisted Properties

        [Scriptable]
        [DataMember]
        [Optional]
        public Direction3D? Translation
        {
            get => translation;
            // Marked as affecting results because the translation is passed into every computed
            // load case.
            set => SetValue(ref translation, value, PropertyChangedFlags.None | PropertyChangedFlags.AffectsResults, nameof(Translation));
        }

        [Scriptable]
        [DataMember]
        public bool ShowPanels
        {
            get => showPanels;
            // Display-only settings such as this one use no results flag, so changing them redraws
            // without recomputing results.
            set => SetValue(ref showPanels, value, PropertyChangedFlags.None, nameof(ShowPanels));
        }

        [Scriptable]
        [DataMember]
        [EnableBy(nameof(ShowPanels))]
        public bool ShrinkPanels
        {
            get => shrinkPanels;
            set => SetValue(ref shrinkPanels, value, PropertyChangedFlags.None, nameof(ShrinkPanels));
        }

        [Scriptable]
        [DataMember]
        public bool ShowSolids
        {
            get => showSolids;
            set => SetValue(ref showSolids, value, PropertyChangedFlags.None, nameof(ShowSolids));
        }

        [Scriptable]
        [DataMember]
        [EnableBy(nameof(ShowSolids))]
        public bool ShrinkSolids
        {
            get => shrinkSolids;
            set => SetValue(ref shrinkSolids, value, PropertyChangedFlags.None, nameof(ShrinkSolids));
        }

        [Scriptable]
        [DataMember]
        [EnableBy(nameof(ShowPanelEdges))]
        public bool ShowSharpEdgesOnly
        {
            get => showSharpEdgesOnly;
            set => SetValue(ref showSharpEdgesOnly, value, PropertyChangedFlags.None, nameof(ShowSharpEdgesOnly));
        }

        [Scriptable]
        [DataMember]
        public bool ShowSolidEdges
        {
            get => showSolidEdges;
            set => SetValue(ref showSolidEdges, value, PropertyChangedFlags.None, nameof(ShowSolidEdges));
        }

        [Scriptable]
        [DataMember]
        public bool ShowPanelEdges
        {
            get => showPanelEdges;
            set => SetValue(ref showPanelEdges, value, PropertyChangedFlags.None, nameof(ShowPanelEdges));
        }

        [Scriptable]
        [DataMember]
        [EnableBy(nameof(ShowSolidEdges))]
        public bool ShowSharpSolidEdgesOnly
        {
            get => showSharpSolidEdgesOnly;
            set => SetValue(ref showSharpSolidEdgesOnly, value, PropertyChangedFlags.None, nameof(ShowSharpSolidEdgesOnly));
        }

        [Scriptable]
        [DataMember]
        public CompartmentLabelType LabelType
        {
            get => labelType;
            set => SetValue(ref labelType, value, PropertyChangedFlags.None, nameof(LabelType));
        }

        [Scriptable]
        [DataMember]
        public CompartmentLabelPlacement LabelPlacement
        {
            get => labelPlacement;
            set => SetValue(ref labelPlacement, value, PropertyChangedFlags.None, nameof(LabelPlacement));
        }

        [Scriptable]
        [DataMember]
        public bool ShowHydroPressureArrows
        {
            get => showHydroPressureArrows;
            set => SetValue(ref showHydroPressureArrows, value, PropertyChangedFlags.None, nameof(ShowHydroPressureArrows));
        }

        [Scriptable]
        [DataMember]
        public CompartmentColorCoding ColorCoding
        {
            get => colorCoding;
            set => SetValue(ref colorCoding, value, PropertyChangedFlags.None, nameof(ColorCoding));
        }

        [Scriptable]
        [DataMember]
        public bool ResultAllCompartments
        {
            get => resultAllCompartments;
            set
            {
                // SetValue reports whether the value changed, so SpecifyResultsCompartments is
                // raised only on a real change.
                if (SetValue(ref resultAllCompartments, value, PropertyChangedFlags.AffectsResults, nameof(ResultAllCompartments)))
                {
                    RaisePropertyChanged(nameof(SpecifyResultsCompartments));
                }
            }
        }

        /// <summary>
        /// In Wasim azimuth angles are expressed in special Mathematical units. The 90° azimuth corresponds to the angle between the x- and y-axis as defined
        /// by the global truly right-handed coordinate system.
        /// </summary>
        [Scriptable]
        [DataMember]
        public Angle RotationAxisAzimuthAngle
        {
            get => rotationAxisAzimuthAngle;
            // Azimuth, trim and heel feed every load case, so changing any of them marks results
            // for update.
            set => SetValue(ref rotationAxisAzimuthAngle, value, PropertyChangedFlags.AffectsResults, nameof(RotationAxisAzimuthAngle));
        }

        [Scriptable]
        [DataMember]
        public Angle TrimAngle
        {
            get => trimAngle;
            set => SetValue(ref trimAngle, value, PropertyChangedFlags.AffectsResults, nameof(TrimAngle));
        }

        [Scriptable]
        [DataMember]
        public Angle HeelAngle
        {
            get => heelAngle;
            set => SetValue(ref heelAngle, value, PropertyChangedFlags.AffectsResults, nameof(HeelAngle));
        }

        /// <summary>
        /// Show or hide the Dipole elements, these are a set of specific elements we give
        /// specific properties and is then used in a specific way in hydro D.
        /// </summary>
        [Scriptable]
        [DataMember]
        public bool ShowDipoleElements
        {
            get => showDipoleElements;
            // Affects only rendering; dipole elements still go into computed load cases when
            // hidden.
            set => SetValue(ref showDipoleElements, value, PropertyChangedFlags.None, nameof(ShowDipoleElements));
        }

        /// <summary>
        /// Get or set the color of the Dipole elements.
        /// </summary>
        [Scriptable]
        [DataMember]
        public ConceptColor DipoleElementColor
        {
            get => dipoleElementColor;
            // Used for both the face and back colour of the dipole renderer.
            set => SetValue(ref dipoleElementColor, value, PropertyChangedFlags.None, nameof(DipoleElementColor));
        }
        #endregion
    }
}
