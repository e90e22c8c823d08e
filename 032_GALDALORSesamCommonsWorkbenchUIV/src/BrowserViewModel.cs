/*
 * Drives the tree browser tool window over the current workspace, keeping a WorkspaceViewModel
 * root in step with the workspace service and mirroring selection in both directions through the
 * event aggregator and the workspace service. Selection is never stored here: every query walks
 * the view-model tree and reads IsSelected, so each call sees the tree as it is at that moment.
 * The right-click menu is rebuilt from the current selection each time it is read. Its entries and
 * the command bindings call private handlers that create, cut, copy, paste, delete, open, reload,
 * export or import concepts, several of them inside an undo transaction scope on the current
 * workspace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using OBBEBEX.Sigma.ApplicationCore;

using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ConceptCore.Localization;
using GALDALOR.Sesam.Commons.ModelCore;
using GALDALOR.Sesam.Commons.PresentationCore;

using PropertyTools.Wpf;

using TypeExtensions = GALDALOR.Sesam.Commons.ApplicationCore.TypeExtensions;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    public class BrowserViewModel : ToolViewModel
    {
        /// <summary>
        /// Cached Type objects that IsFilteringFolder compares against when classifying concept
        /// types for the cut rules and the filtering-folder menu.
        /// </summary>
        private static readonly Type FilteringFolderType = typeof (FilteringFolder);
        private static readonly Type FolderType = typeof (Folder);

        /// <summary>
        /// Injected services, stored as given and never replaced after construction.
        /// </summary>
        private readonly IClipboardService clipboardService;
        private readonly IDialogService dialogService;
        private readonly IEventAggregator eventAggregator;
        private readonly IMessageBoxService messageBoxService;
        private readonly IObjectFactory objectFactory;
        private readonly IPreferencesService preferencesService;
        private readonly IProcessService processService;
        private readonly IScriptingEnvironment scriptingEnvironment;
        private readonly IWorkspaceService workspaceService;
        private readonly IWorkspaceExportService workspaceExportService;
        private readonly IApplicationConstants applicationConstants;
        private readonly IBrowserViewFactory browserViewFactory;
        private readonly IExceptionService exceptionService;
        private readonly ISaveFileDialogService saveFileDialogService;
        private readonly IConceptTemplateService conceptTemplateService;
        /// <summary>
        /// Concept of the active document, set from ActiveDocumentChangedMessage; ViewSettings and
        /// the visibility commands read it.
        /// </summary>
        private Concept activeConcept;
        private string filter;
        private double indentation;
        private bool isContextMenuOpen;
        /// <summary>
        /// Re-entrancy guard: while HandleSelectionChanged applies an incoming selection,
        /// SelectionChanged returns without republishing it.
        /// </summary>
        private bool isHandlingSelectionChanged;
        /// <summary>
        /// Single root of the tree; null whenever the workspace service reports no current
        /// workspace.
        /// </summary>
        private WorkspaceViewModel workspaceViewModel;

        public BrowserViewModel(ILocalizationService localizationService,
            IPreferencesService preferencesService,
            IEventAggregator eventAggregator,
            IScriptingEnvironment scriptingEnvironment,
            IObjectFactory objectFactory,
            IClipboardService clipboardService,
            IDialogService dialogService,
            IWorkspaceService workspaceService,
            IProcessService processService,
            IMessageBoxService messageBoxService,
            IApplicationConstants applicationConstants,
            ISaveFileDialogService saveFileDialogService,
            IConceptTemplateService conceptTemplateService,
            IBrowserViewFactory browserViewFactory,
            IWorkspaceExportService workspaceExportService,
            IExceptionService exceptionService)
            : base(localizationService)
        {
            this.preferencesService = preferencesService;
            this.eventAggregator = eventAggregator;
            this.scriptingEnvironment = scriptingEnvironment;
            this.objectFactory = objectFactory;
            this.clipboardService = clipboardService;
            this.dialogService = dialogService;
            this.workspaceService = workspaceService;
            this.processService = processService;
            this.messageBoxService = messageBoxService;
            this.applicationConstants = applicationConstants;
            this.browserViewFactory = browserViewFactory;
            this.workspaceExportService = workspaceExportService;
            this.exceptionService = exceptionService;
            this.saveFileDialogService = saveFileDialogService;
            this.conceptTemplateService = conceptTemplateService;
            Title = this.GetLocalizedString(LocalizationKeys.Title);
            // The field starts as null, so this assignment registers as a change; OnFilterChanged
            // then returns at once because no workspace view model exists yet.
            Filter = string.Empty;

            // Subscriptions are made only when an aggregator is supplied; without one the browser
            // keeps the initial state built below and never updates from messages.
            if (this.eventAggregator != null)
            {
                eventAggregator.Subscribe<WorkspaceChangedMessage>(HandleWorkspaceChanged);
                eventAggregator.Subscribe<PreferencesChangedMessage>(msg => this.HandlePreferencesChanged());
                eventAggregator.Subscribe<SelectionChangedMessage>(HandleSelectionChanged);
                eventAggregator.Subscribe<ActiveDocumentChangedMessage>(HandleActiveDocumentChanged);
                eventAggregator.Subscribe<ConceptAddedMessage>(HandleConceptAdded);
            }

            // Both handlers run once by hand so indentation and tree exist before any message
            // arrives. Passing null to HandleWorkspaceChanged skips its Closed cleanup branch and
            // just builds the root for the current workspace, if any.
            this.HandlePreferencesChanged();
            HandleWorkspaceChanged(null);
            IsContextMenuOpen = true;
            // Routed commands map to the private handlers. The three selection-visibility commands
            // are enabled only when the active concept is a ViewSetting and at least one concept
            // is selected. SelectAll and SelectComplement are given no can-execute delegate.
            CommandBindings = new CommandBindingCollection
            {
                new DelegateCommandBinding(ApplicationCommands.Cut, Cut, CanCut),
                new DelegateCommandBinding(ApplicationCommands.Copy, Copy, CanCopy),
                new DelegateCommandBinding(ApplicationCommands.Paste, Paste, CanPaste),
                new DelegateCommandBinding(ApplicationCommands.Delete, Delete, CanDelete),
                new DelegateCommandBinding(VisibilityCommands.ShowSelectionOnly, (() => ViewSettings.ShowSelectionOnly(GetSelectedConcepts())),
                    HasActiveViewSettingsAndSelection),
                new DelegateCommandBinding(VisibilityCommands.ShowSelection,
                    () => ViewSettings.SetVisibility(GetSelectedConcepts(), true), HasActiveViewSettingsAndSelection),
                new DelegateCommandBinding(VisibilityCommands.HideSelection,
                    () => ViewSettings.SetVisibility(GetSelectedConcepts(), false), HasActiveViewSettingsAndSelection),
                new DelegateCommandBinding(SelectionCommands.SelectAll, SelectAll),
                new DelegateCommandBinding(SelectionCommands.SelectNone, SelectNone, HasSelection),
                new DelegateCommandBinding(SelectionCommands.SelectComplement, SelectComplement)
            };
        }

        /// <summary>
        /// Keys passed to GetLocalizedString and FormatLocalizedString, and to the menu Add
        /// overloads, to look up display text. AddConcept, AddConceptByTemplate,
        /// AddReferentialConcept and TemplateFileFilter are used as format strings with one
        /// argument.
        /// </summary>
        public enum LocalizationKeys
        {
            EmptyFilterHint,

            Title,

            NoWorkspaceLoadedMessage,

            AddConcept,

            AddFilteringFolder,

            Copy,

            Cut,

            Delete,

            Paste,

            Rename,

            ShowInExplorer,

            OpenInCommandShell,

            InputFiles,

            OpenWizard,

            OutputFiles,

            AddConceptMenu,

            CancelLoading,

            Reload,

            SelectAll,

            Selection,

            SelectNone,

            SelectComplement,

            VisibleModel,

            ShowAll,

            HideAll,

            ShowSelectionOnly,

            ShowComplement,

            ShowSelection,

            HideSelection,

            AddConceptByTemplate,

            ExportAsTemplate,

            TemplateFileFilter,

            AddReferentialConcept,

            GoToReference,

            GenerateReport,

            GenerateMultipleConcepts,

            ReloadErrorTitle,
        }

        public Concept ActiveConcept
        {
            get
            {
                return activeConcept;
            }
            set
            {
                // The old value is captured first because SetValue overwrites the field before
                // OnActiveConceptChanged runs.
                var localValue = activeConcept;
                if (SetValue(ref activeConcept, value, () => ActiveConcept))
                {
                    OnActiveConceptChanged(localValue, value);
                }
            }
        }

        public IBrowserViewFactory BrowserViewFactory => browserViewFactory;

        /// <summary>
        /// Yields zero or one item, the workspace root, so the tree can bind to a collection even
        /// when no workspace is loaded.
        /// </summary>
        public IEnumerable<ConceptViewModel> Children
        {
            get
            {
                if (WorkspaceViewModel != null)
                    yield return WorkspaceViewModel;
            }
        }

        public CommandBindingCollection CommandBindings { get; }

        /// <summary>
        /// Rebuilt on every read rather than cached; RefreshContextMenu raises a change
        /// notification so bindings read it again after the selection changes.
        /// </summary>
        public IList<MenuItemViewModel> ContextMenuItems => CreateContextMenu();

        public string EmptyFilterHint => this.GetLocalizedString(LocalizationKeys.EmptyFilterHint);

        /// <summary>
        /// A changed filter is pushed into the workspace view model by OnFilterChanged; setting the
        /// same value again does nothing.
        /// </summary>
        public string Filter
        {
            get
            {
                return filter;
            }
            set
            {
                if (SetValue(ref filter, value, () => Filter))
                {
                    OnFilterChanged();
                }
            }
        }

        public double Indentation
        {
            get { return indentation; }
            set
            {
                // Every change is written back to preferences, including the one caused by
                // HandlePreferencesChanged loading the stored value (for example 0 to 16 on first
                // load).
                if (SetValue(ref indentation, value, () => Indentation))
                    preferencesService.Set(PreferenceKeys.TreeViewIndentationLevel, indentation);
            }
        }

        public bool IsContextMenuOpen
        {
            get { return isContextMenuOpen; }
            set
            {
                SetValue(ref isContextMenuOpen, value, () => IsContextMenuOpen);
            }
        }

        public string NoWorkspaceLoadedMessage => this.GetLocalizedString(LocalizationKeys.NoWorkspaceLoadedMessage);

        /// <summary>
        /// Null unless the active concept is a ViewSetting, which is what
        /// HasActiveViewSettingsAndSelection checks before the visibility commands may run.
        /// </summary>
        public ViewSetting ViewSettings => ActiveConcept as ViewSetting;

        public WorkspaceViewModel WorkspaceViewModel
        {
            get
            {
                return workspaceViewModel;
            }
            set
            {
                if (SetValue(ref workspaceViewModel, value, () => WorkspaceViewModel))
                {
                    // Children is derived from this property, so its change is raised as well for
                    // the tree binding.
                    RaisePropertyChanged(() => Children);
                    OnWorkspaceViewModelChanged();
                }
            }
        }

        #region IBrowserViewModel Members

        /// <summary>
        /// Lazy query over the whole tree from the root; each enumeration re-walks it, so callers
        /// that change IsSelected while iterating take a snapshot with ToList first.
        /// </summary>
        public IEnumerable<ConceptViewModel> GetSelectedConceptViewModels()
        {
            if (WorkspaceViewModel == null)
                return Enumerable.Empty<ConceptViewModel>();

            return WorkspaceViewModel.EnumerateChildren(true).Where(c => c.IsSelected);
        }

        public IEnumerable<Concept> GetSelectedConcepts()
        {
            return GetSelectedConceptViewModels().Select(cvm => cvm.Concept);
        }

        #endregion

        /// <summary>
        /// Assembles the menu in a fixed order: concept actions, multi-generation, load or cancel,
        /// export as template, wizard, add-child items, go to reference, rename, clipboard items,
        /// selection, visibility, files and report. Items that need one target use selectedConcept,
        /// which is null unless exactly one concept is selected.
        /// </summary>
        public IList<MenuItemViewModel> CreateContextMenu()
        {
            var selectedConcepts = GetSelectedConcepts().ToList();
            var selectedConceptViewModels = GetSelectedConceptViewModels().ToList();
            // The most derived type shared by all selected concepts, from TypeHelper; it decides
            // which ConceptActions are offered.
            Type commonType = GetCommonType(GetSelectedConcepts());

            Concept selectedConcept = selectedConcepts.Count == 1 ? selectedConcepts[0] : null;
            ConceptViewModel selectedConceptViewModel = selectedConceptViewModels.Count == 1 ? selectedConceptViewModels[0] : null;

            var result = new MenuItemViewModel(this);

            CreateContextMenuForConceptActions(result, commonType, selectedConcepts);

            if (selectedConcept is IMultipleConceptGenerator)
            {
                result.Add(LocalizationKeys.GenerateMultipleConcepts, GenerateMultipleConcepts, () => true);
            }

            CreateContextMenuForLoadableConcept(result, selectedConcepts);

            CreateExportAsTemplateMenuItem(result, selectedConcept);

            if (selectedConcept is IProvidesWizard)
            {
                result.Add(LocalizationKeys.OpenWizard, OpenWizard, CanOpenWizard);
            }

            // Add-child entries appear only for a single composite concept whose type carries no
            // InvisibleChildrenAttribute.
            if (selectedConcept is CompositeConcept && selectedConcept.GetType().GetAttribute<InvisibleChildrenAttribute>() == null)
            {
                CreateAddConceptMenuItems(result);
                CreateAddFilteringFoldersMenuItems(result);
            }

            if (selectedConcept is ReferentialConceptBase)
            {
                result.Add(LocalizationKeys.GoToReference, GoToReference, CanGoToReference);
            }


            // Rename defaults to allowed when the preference is unset, and needs exactly one
            // selected view model, whose own Rename and CanRename back the item.
            if (preferencesService.Get(PreferenceKeys.AllowRenamingConcepts, true) && selectedConceptViewModel != null) result.Add(LocalizationKeys.Rename, selectedConceptViewModel.Rename, selectedConceptViewModel.CanRename);

            CreateCutCopyPasteMenuItems(result, selectedConcept);

            CreateSelectionMenuItems(result);

            CreateVisibleModelMenuItems(result);

            CreateInputOutputFileMenuItems(result, selectedConcept);

            if (selectedConcept is IWorkspace)
            {
                result.Add(LocalizationKeys.GenerateReport, GenerateReport, CanGenerateReport);
            }
            return result.Items;
        }

        /// <summary>
        /// Any exception from FileInfo, such as an invalid path, counts as not openable, so the
        /// file menu item is disabled rather than failing.
        /// </summary>
        public bool CanOpenFile(string path)
        {
            try
            {
                var fileInfo = new FileInfo(path);
                return fileInfo.Exists;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void HandleDroppedFile(ConceptViewModel target, string file)
        {
        }

        /// <summary>
        /// The clicked view model is not consulted; Open acts on every selected concept and reports
        /// whether any of them opened.
        /// </summary>
        public bool HandleDoubleClick(ConceptViewModel conceptViewModel)
        {
            if (Open())
                return true;

            return false;
        }

        /// <summary>
        /// Publishes the tree selection to the workspace service with this browser as sender, then
        /// refreshes the menu so it reflects the new selection.
        /// </summary>
        internal void SelectionChanged()
        {
            if (isHandlingSelectionChanged)
                return;

            workspaceService.SetSelectedConcepts(this, GetSelectedConcepts());
            RefreshContextMenu();
        }

        protected internal void RefreshContextMenu()
        {
            RaisePropertyChanged(() => ContextMenuItems);
        }

        /// <summary>
        /// Picks the most specific type common to all the concepts; the result feeds
        /// ConceptAction.GetConceptActions.
        /// </summary>
        private static Type GetCommonType(IEnumerable<Concept> concepts)
        {
            return TypeHelper.FindBiggestCommonType(concepts);
        }

        /// <summary>
        /// The exact Folder type is rejected before the assignability test, so only other types
        /// assignable to FilteringFolder qualify.
        /// </summary>
        private static bool IsFilteringFolder(Type type)
        {
            if (type == FolderType)
                return false;

            return FilteringFolderType.IsAssignableFrom(type);
        }

        private void AddCreateConceptItem(MenuItemViewModel parent, Type type, string header = null,
            bool canAddChildInstance = true)
        {
            // The item carries the type as its parameter for AddChildConcept; its enabled state is
            // the canAddChildInstance value fixed when the menu is built.
            MenuItemViewModel vm = parent.Add(type.Name, type, AddChildConcept, x => canAddChildInstance);
            vm.Icon = IconProvider.GetConceptIcon(type);

            if (header != null)
                vm.Header = header;
        }

        /// <summary>
        /// Finds a non-abstract referential concept type whose generic base has the given type as
        /// first argument and adds one item for it. For example, a type R deriving from a generic
        /// base whose first argument is Beam matches when type is Beam.
        /// </summary>
        private void AddCreateConceptByReference(MenuItemViewModel parent, Type type, string header = null)
        {
            IEnumerable<Type> objTypes = objectFactory.GetObjectTypes()
                .Where(t => !t.IsAbstract && t.IsSubclassOf(typeof (ReferentialConceptBase)));
            foreach (Type objType in objTypes)
            {
                // Walks up the base chain of each candidate, stopping at ReferentialConceptBase or
                // the top of the hierarchy.
                for (Type t = objType; t != null && t != typeof (ReferentialConceptBase); t = t.BaseType)
                {
                    if (t.IsGenericType && t.GenericTypeArguments[0] == type)
                    {
                        MenuItemViewModel vm = parent.Add(objType.Name, objType, AddChildConceptByReference);
                        vm.Icon = IconProvider.GetConceptIcon(objType);

                        if (header != null)
                            vm.Header = header;

                        // Returns after the first match, so at most one reference item is added
                        // per concept type.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Asks the user for the referenced concept, then creates the referential concept under the
        /// single selected concept, links it and selects it.
        /// </summary>
        private void AddChildConceptByReference(Type type)
        {
            var dm = dialogService.ShowDialog<CreateReferentialConceptViewModel>(vm => vm.Initialize(type));
            if (dm.Accepted())
            {
                // use using if you want to rollback changes if an exception is thrown
                using (var scope = new UndoTransactionScope(workspaceService.GetCurrentWorkspace().GetUndoRedoService()))
                {
                    IConcept concept = dm.Model.GetReference();
                    // Counts existing referential concepts in the workspace that point at the same
                    // concept to number the new one.
                    int num = workspaceService.GetCurrentWorkspace().GetDescendants<ReferentialConceptBase>(false)
                        .Count(r => r.GetReference() == concept);
                    // With two existing references to a concept named Beam, num is 2 and the new
                    // name is Beam_ref3.
                    string name = $"{concept.Name}_ref{num + 1}";
                    // The as-cast yields null if the created concept is not a
                    // ReferentialConceptBase; then no reference is set but the scope still
                    // completes.
                    var referentialConcept = workspaceService.CreateConcept(type, GetSelectedConcept(), name) as ReferentialConceptBase;
                    if (referentialConcept != null)
                    {
                        referentialConcept.SetReference(concept);
                        SelectConcept(referentialConcept);
                    }
                    scope.Complete();
                }
            }
        }

        /// <summary>
        /// Actions are grouped by their Group value and groups are sorted by key; actions with a
        /// null or empty group go straight into the parent menu, the rest into a localized submenu
        /// per group.
        /// </summary>
        private void CreateContextMenuForConceptActions(MenuItemViewModel parentMenu, Type conceptType,
            List<Concept> selectedConcepts)
        {
            var conceptActions = ConceptAction.GetConceptActions(conceptType)
                .GroupBy(x => x.Group).OrderBy(g => g.Key);

            foreach (var g in conceptActions)
            {
                MenuItemViewModel submenu;

                if (string.IsNullOrEmpty(g.Key))
                {
                    submenu = parentMenu;
                }
                else
                {
                    string str = LocalizationService.GetString(g.First().Group, conceptType);
                    submenu = parentMenu.Add(str);
                }

                foreach (var conceptAction in g)
                {
                    // Actions not marked for multiple concepts are left out whenever more than one
                    // concept is selected.
                    if (!conceptAction.ApplyToMultipleConcepts && GetSelectedConcepts().Count() > 1)
                        continue;

                    // A local copy is captured by the two lambdas so each menu item keeps its own
                    // action.
                    ConceptAction action = conceptAction;
                    string localizedKey = LocalizationService.GetString(action.Name,
                        action.LocalizationType ?? action.OwnerType);

                    // Both lambdas use the selection list captured at build time, not the
                    // selection at click time.
                    MenuItemViewModel menuItem = submenu.Add(localizedKey, () => ExecuteAction(action, selectedConcepts),
                        () => CanExecuteAction(action, selectedConcepts));

                    if (conceptAction.ShowIcon)
                    {
                        var assembly = (action.LocalizationType ?? action.OwnerType).Assembly;
                        menuItem.Icon = IconProvider.GetIcon(assembly, action.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Rules shared by cut, copy and delete: a workspace never qualifies; any concept that is
        /// not a filtering folder does; a filtering folder qualifies unless its parent is a
        /// workspace.
        /// </summary>
        private Func<Concept, bool> CanCutPredicate()
        {
            return x =>
            {
                if (x is WorkspaceBase)
                    return false;

                if (!IsFilteringFolder(x.GetType()))
                    return true;

                if (x.GetParent() is WorkspaceBase)
                    return false;

                return true;
            };
        }

        private bool CanExecuteAction(ConceptAction conceptAction, List<Concept> concepts)
        {
            // An action with no CanExecute delegate is always enabled, even with an empty
            // selection.
            if (conceptAction.CanExecute == null)
                return true;

            // With a CanExecute delegate, an empty selection disables the action.
            if (concepts.Count == 0)
                return false;

            bool result = true;
            // Each concept is tested through DynamicInvoke and the result cast to bool; the action
            // is enabled only if every concept passes, and all are evaluated even after one fails.
            foreach (Concept c in concepts)
                if (!(bool) conceptAction.CanExecute.DynamicInvoke(c))
                    result = false;

            return result;
        }

        private bool CanOpenWizard()
        {
            return true;
        }

        /// <summary>
        /// Requests cancellation on each concept in turn.
        /// </summary>
        private void CancelLoad(IEnumerable<ILoadableConcept> concepts)
        {
            foreach (ILoadableConcept c in concepts)
                c.CancelLoad();
        }

        /// <summary>
        /// Lists the concept types that can be added under the single selected concept, grouped
        /// into categories and separated, with extra template and reference entries where the type
        /// allows.
        /// </summary>
        private void CreateAddConceptMenuItems(MenuItemViewModel menu)
        {
            ConceptViewModel cvm = GetSelectedConceptViewModel();
            if (cvm == null)
                return;

            // Candidate types are those the view model can add and that lack
            // InvisibleChildAttribute, sorted by name; an empty result adds nothing.
            var types = objectFactory.GetObjectTypes().Where(t => cvm.CanAddConcept(t) && t.GetAttribute<InvisibleChildAttribute>() == null).OrderBy(t => t.Name).ToList();
            if (types.Count == 0)
                return;

            // With the default threshold of 6, seven candidate types go into a submenu with
            // formatted headers, while six stay inline and keep the header set from the type name.
            bool useSubMenu = types.Count > preferencesService.Get(PreferenceKeys.AddConceptSubMenuThreshold, 6);
            var parent = useSubMenu ? menu.Add(LocalizationKeys.AddConceptMenu) : menu;

            // Maps each type to its category so the loop below can emit one separated block per
            // distinct category.
            var categoryMap = new Dictionary<Type, object>();
            foreach (Type type in types)
                categoryMap.Add(type, GetCategory(type));

            // Reference entries are offered only when the selected concept's type carries
            // ReferentialConceptAttribute.
            var referentialConceptAttribute = cvm.Concept.GetType().GetCustomAttribute<ReferentialConceptAttribute>();

            foreach (object category in categoryMap.Values.Distinct())
            {
                object category2 = category;

                // A separator is requested before each category block.
                parent.TryAddSeparator();



                // Within a category, types are ordered by ConceptIndexAttribute.GetIndex.
                foreach (Type conceptType in types.Where(conceptType => categoryMap[conceptType] == category2).OrderBy(ConceptIndexAttribute.GetIndex))
                {
                    string conceptName = conceptType.GetAttribute<ConceptAliasAttribute>()?.DisplayName ?? conceptType.Name;
                    // The type was listed by the one-argument check, but the item is enabled only
                    // if this two-argument check also passes.
                    bool canAddChildInstance = cvm.CanAddConcept(conceptType, true);
                    AddCreateConceptItem(parent, conceptType, useSubMenu ? this.FormatLocalizedString(LocalizationKeys.AddConcept, conceptName) : null, canAddChildInstance);
                    if (conceptType.GetCustomAttribute<ExportAsTemplateAttribute>() != null)
                    {
                        AddCreateConceptByTemplateItem(parent, conceptType, this.FormatLocalizedString(LocalizationKeys.AddConceptByTemplate, conceptName));
                    }

                    // Needs both the parent's ReferentialConceptAttribute and the child type's
                    // ReferencableConceptAttribute.
                    if (referentialConceptAttribute != null && conceptType.GetCustomAttribute<ReferencableConceptAttribute>() != null)
                    {
                        AddCreateConceptByReference(parent, conceptType, this.FormatLocalizedString(LocalizationKeys.AddReferentialConcept, conceptName));
                    }
                }
            }
        }

        /// <summary>
        /// Types with no RequiredParentAttribute share typeof(int) as a common category key;
        /// otherwise the first required parent type is the key.
        /// </summary>
        private object GetCategory(Type conceptType)
        {
            RequiredParentAttribute attribute = conceptType.GetCustomAttribute<RequiredParentAttribute>();

            if (attribute == null)
                return typeof (int);

            return attribute.Types.First();
        }

        /// <summary>
        /// Filtering folders are offered only when the preference allows them (default off) and
        /// exactly one concept is selected.
        /// </summary>
        private void CreateAddFilteringFoldersMenuItems(MenuItemViewModel menu)
        {
            if (!preferencesService.Get(PreferenceKeys.AllowFilteringFolders, false))
                return;

            ConceptViewModel cvm = GetSelectedConceptViewModel();
            if (cvm == null)
                return;

            // The separator is requested before checking for types, so it may be added even when
            // no folder item follows.
            menu.TryAddSeparator();

            var types = objectFactory.GetObjectTypes().Where(t => IsFilteringFolder(t) && cvm.CanAddFolder(t)).OrderBy(t => t.Name).ToList();
            if (types.Count == 0)
                return;

            MenuItemViewModel newFolders = menu.Add(LocalizationKeys.AddFilteringFolder);
            newFolders.Icon = IconProvider.GetConceptIcon(typeof (FilteringFolder));

            foreach (Type t in types)
                AddCreateConceptItem(newFolders, t);
        }

        /// <summary>
        /// Runs the action's delegate once per concept through DynamicInvoke; an exception from one
        /// concept stops the rest.
        /// </summary>
        private void ExecuteAction(ConceptAction conceptAction, IEnumerable<Concept> concepts)
        {
            foreach (Concept c in concepts)
                conceptAction.Action.DynamicInvoke(c);
        }

        /// <summary>
        /// Returns the concept only when exactly one is selected; zero or several give null.
        /// </summary>
        private Concept GetSelectedConcept()
        {
            List<ConceptViewModel> viewModels = GetSelectedConceptViewModels().ToList();
            if (viewModels.Count != 1)
                return null;

            return viewModels[0].Concept;
        }

        /// <summary>
        /// Same rule as GetSelectedConcept but returns the view model.
        /// </summary>
        private ConceptViewModel GetSelectedConceptViewModel()
        {
            List<ConceptViewModel> viewModels = GetSelectedConceptViewModels().ToList();
            if (viewModels.Count != 1)
                return null;

            return viewModels[0];
        }

        /// <summary>
        /// Does nothing unless exactly one concept is selected and it has a physical directory.
        /// </summary>
        private void OpenCommandShell()
        {
            ConceptViewModel cvm = GetSelectedConceptViewModel();
            if (cvm != null && cvm.HasPhysicalDirectory)
                processService.OpenCommandShell(cvm.PhysicalDirectory);
        }

        /// <summary>
        /// Starts the file with its associated application.
        /// </summary>
        private void OpenFile(string path)
        {
            try
            {
                processService.Start(path, null);
            }
            catch (Exception ex)
            {
                // A failure whose message is exactly "Application not found" falls back to opening
                // the file in Notepad; every other exception is rethrown.
                if (ex.Message == "Application not found")
                    processService.Start("notepad.exe", path);
                else
                    throw;
            }
        }

        /// <summary>
        /// Opens the wizard without blocking and hands it the workspace view model after the dialog
        /// is created.
        /// </summary>
        private void OpenWizard()
        {
            var wizardSource = GetSelectedConcept() as IProvidesWizard;
            if (wizardSource == null)
                return;

            var dm = dialogService.ShowDialog<WizardViewModel>(vm => vm.Initialize(wizardSource), modal: false);
            dm.WorkspaceViewModel = WorkspaceViewModel;
        }

        /// <summary>
        /// Same single-selection and physical-directory conditions as OpenCommandShell.
        /// </summary>
        private void ShowInExplorer()
        {
            ConceptViewModel cvm = GetSelectedConceptViewModel();
            if (cvm != null && cvm.HasPhysicalDirectory)
                processService.ExploreFolder(cvm.PhysicalDirectory);
        }

        /// <summary>
        /// Offers load control only when every selected concept is loadable.
        /// </summary>
        private void CreateContextMenuForLoadableConcept(MenuItemViewModel parentMenu, List<Concept> selectedConcepts)
        {
            if (!selectedConcepts.All(c => c is ILoadableConcept))
                return;

            var loadables = selectedConcepts.OfType<ILoadableConcept>().ToList();

            // When all are loading, only Cancel Loading is offered.
            if (loadables.All(l => l.LoadingState == LoadingState.Loading))
            {
                parentMenu.Add(LocalizationKeys.CancelLoading, () => CancelLoad(loadables));
                return;
            }

            // When none are loading, Reload is offered; a mix of loading and idle concepts adds
            // neither item.
            if (loadables.All(l => l.LoadingState != LoadingState.Loading))
            {
                parentMenu.Add(LocalizationKeys.Reload, () => Reload(loadables), () => CanReload(loadables));
                return;
            }
        }
        /// <summary>
        /// Starts each reload in turn; only exceptions thrown while starting a reload reach the
        /// catch, and one stops the loop and is shown in a message box.
        /// </summary>
        private void Reload(IEnumerable<ILoadableConcept> concepts)
        {
            try
            {
                foreach (ILoadableConcept c in concepts)
                    c.ReloadAsync();
            }
            catch (Exception ex)
            {
                messageBoxService.Show(ex.Message,this.GetLocalizedString(LocalizationKeys.ReloadErrorTitle),MessageBoxButtons.OK,MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Reload is enabled only if every concept reports it can reload.
        /// </summary>
        private bool CanReload(IEnumerable<ILoadableConcept> concepts)
        {
            return concepts.All(c => c.CanReload());
        }

        /// <summary>
        /// Clipboard items appear when the preference allows (default on). Cut, Copy and Delete are
        /// listed if any selected concept passes the cut rules, though their enabled state uses the
        /// stricter Can methods.
        /// </summary>
        private void CreateCutCopyPasteMenuItems(MenuItemViewModel parentMenu, Concept concept)
        {
            if (preferencesService.Get(PreferenceKeys.AllowCuttingAndPastingConcepts, true))
            {
                parentMenu.TryAddSeparator();

                if (GetSelectedConcepts().Any(CanCutPredicate()))
                {
                    parentMenu.Add(LocalizationKeys.Cut, Cut, CanCut);
                    parentMenu.Add(LocalizationKeys.Copy, Copy, CanCopy);
                    parentMenu.Add(LocalizationKeys.Delete, Delete, CanDelete);
                }
                // Paste is listed only for a single selected concept that is not a workspace.
                if (concept != null)
                {
                    if (!(concept is WorkspaceBase))
                    {
                        parentMenu.Add(LocalizationKeys.Paste, Paste, CanPaste);
                    }
                }
            }
        }

        /// <summary>
        /// The selection submenu appears only when the preference is explicitly false; the default
        /// true hides it.
        /// </summary>
        private void CreateSelectionMenuItems(MenuItemViewModel parentMenu)
        {
            if (preferencesService.Get(PreferenceKeys.AvoidMenuSelectionFunctions, true))
                return;

            parentMenu.TryAddSeparator();

            MenuItemViewModel menu = parentMenu.Add(LocalizationKeys.Selection);
            // These items carry routed commands, so they run through the CommandBindings defined
            // in the constructor.
            menu.Add(LocalizationKeys.SelectAll, SelectionCommands.SelectAll);
            menu.Add(LocalizationKeys.SelectNone, SelectionCommands.SelectNone);
            menu.Add(LocalizationKeys.SelectComplement, SelectionCommands.SelectComplement);
        }

        /// <summary>
        /// The visibility submenu is added when this preference returns true, which is its default.
        /// </summary>
        private void CreateVisibleModelMenuItems(MenuItemViewModel parentMenu)
        {
            if (preferencesService.Get(PreferenceKeys.AvoidMenuVisibleModelFunctions, true))
            {
                parentMenu.TryAddSeparator();

                MenuItemViewModel menu = parentMenu.Add(LocalizationKeys.VisibleModel);
                menu.Add(LocalizationKeys.ShowAll, VisibilityCommands.ShowAll);
                menu.Add(LocalizationKeys.HideAll, VisibilityCommands.HideAll);
                menu.Add(LocalizationKeys.ShowComplement, VisibilityCommands.ShowComplement);
                menu.AddSeparator();
                menu.Add(LocalizationKeys.ShowSelectionOnly, VisibilityCommands.ShowSelectionOnly);
                menu.Add(LocalizationKeys.ShowSelection, VisibilityCommands.ShowSelection);
                menu.Add(LocalizationKeys.HideSelection, VisibilityCommands.HideSelection);
            }
        }

        /// <summary>
        /// Only a single selected concept that provides input and output files gets these items.
        /// </summary>
        private void CreateInputOutputFileMenuItems(MenuItemViewModel parentMenu, Concept concept)
        {
            var inputOutputFileProvider = concept as IInputOutputFileProvider;
            if (inputOutputFileProvider != null)
            {
                parentMenu.TryAddSeparator();

                IEnumerable<string> inputFiles = inputOutputFileProvider.GetInputFiles();
                IEnumerable<string> outputFiles = inputOutputFileProvider.GetOutputFiles();
                if (inputFiles != null)
                {
                    MenuItemViewModel i = null;
                    foreach (string inputFile in inputFiles)
                    {
                        // Each submenu is created on its first file, so an empty list adds no
                        // empty header.
                        if (i == null)
                            i = parentMenu.Add(LocalizationKeys.InputFiles);
                        // Underscores are doubled because WPF reads a single underscore in a menu
                        // header as an access-key marker.
                        string fileName = (Path.GetFileName(inputFile) ?? string.Empty).Replace("_", "__");
                        string filePath = concept.GetFilePath(inputFile);
                        var menu = i.Add(fileName, filePath, OpenFile, true, CanOpenFile);
                        menu.Icon = IconProvider.GetFileIcon(filePath);
                    }
                }
                if (outputFiles != null)
                {
                    MenuItemViewModel i = null;
                    foreach (string outputFile in outputFiles)
                    {
                        if (i == null)
                            i = parentMenu.Add(LocalizationKeys.OutputFiles);
                        string fileName = (Path.GetFileName(outputFile) ?? string.Empty).Replace("_", "__");
                        string filePath = concept.GetFilePath(outputFile);
                        var menu = i.Add(fileName, filePath, OpenFile, true, CanOpenFile);
                        menu.Icon = IconProvider.GetFileIcon(filePath);
                    }
                }

                // The Ctrl+E gesture is passed with the item; the item has no can-execute
                // delegate.
                parentMenu.Add(LocalizationKeys.ShowInExplorer, ShowInExplorer, null, Key.E, ModifierKeys.Control);

                // The command-shell entry is hidden unless the preference is switched on (default
                // off).
                if (preferencesService.Get(PreferenceKeys.AllowExecutionOfRcm, false))
                {
                    parentMenu.Add(LocalizationKeys.OpenInCommandShell, OpenCommandShell);
                }
            }
        }

        /// <summary>
        /// Clears every selection flag, then rebuilds the menu so it no longer offers items for
        /// concepts of the closed workspace.
        /// </summary>
        private void CleanupContextMenu()
        {
            GetSelectedConceptViewModels().ForEach(x => x.IsSelected = false);
            RefreshContextMenu();
        }

        /// <summary>
        /// Selects the referenced concept through the workspace service.
        /// </summary>
        private void GoToReference()
        {
            ReferentialConceptBase referential = GetSelectedConcept() as ReferentialConceptBase;
            if (referential != null)
            {
                // The sender is WorkspaceViewModel, not this, so a SelectionChangedMessage
                // carrying that sender is not skipped by the Sender == this check in
                // HandleSelectionChanged.
                workspaceService.SetSelectedConcepts(WorkspaceViewModel, new List<Concept>() {referential.GetReference() as Concept});
            }
        }

        /// <summary>
        /// Enabled only for a single referential concept whose reference is set.
        /// </summary>
        private bool CanGoToReference()
        {
            ReferentialConceptBase referential = GetSelectedConcept() as ReferentialConceptBase;
            if (referential?.GetReference() != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Needs a single selected workspace and a LocalizationService that also provides results
        /// views; otherwise it returns without doing anything.
        /// </summary>
        private void GenerateReport()
        {
            Concept concept = GetSelectedConcept();
            IWorkspace workspace = concept as IWorkspace;

            if (concept == null || workspace == null)
                return;

            if (LocalizationService is IResultsViewProvider rvp)
            {
                // Offers every known type whose results view has at least one tab, plus
                // IResultsProvider and ITable, as selectable kinds in the dialog.
                List<Type> types = objectFactory.GetObjectTypes()
                    .Where(t => rvp.GetResultsView(t).Tabs.Any()).ToList();

                types.Add(typeof (IResultsProvider));
                types.Add(typeof (ITable));

                var dm = dialogService.ShowDialog<SelectConceptViewModel>(vm =>
                    vm.Initialize(concept, types));
                // Export runs only if the dialog was accepted with at least one concept chosen.
                if (dm.Accepted() && dm.Concepts.Any())
                {
                    workspaceExportService.ExportToExcel(LocalizationService, workspaceService, dm.Concepts, exceptionService);
                }
            }
        }

        private bool CanGenerateReport()
        {
            return true;
        }

        /// <summary>
        /// Throws if the single selected concept is not a generator; the menu item is only added
        /// when it is one.
        /// </summary>
        private void GenerateMultipleConcepts()
        {
            var concept = GetSelectedConcept() as IMultipleConceptGenerator;
            if (concept == null)
                throw new Exception("The concept can't be null.");

            var dm = dialogService.ShowDialog<CreateMultipleConceptsViewModel>(vm =>
            vm.Initialize(concept.GetMultipleConceptGeneratorModel()));
            if (dm.Accepted())
            {
                // use using if you want to rollback changes if an exception is thrown
                using (var scope = new UndoTransactionScope(workspaceService.GetCurrentWorkspace().GetUndoRedoService()))
                {
                    // All generated concepts are created inside one undo scope.
                    dm.MultipleConceptGeneratorModel.CreateConcepts();
                    scope.Complete();
                }
            }
        }

        #region Format

        /// <summary>
        /// A null document, or a document with no concept, sets ActiveConcept to null.
        /// </summary>
        private void HandleActiveDocumentChanged(ActiveDocumentChangedMessage m)
        {
            ActiveConcept = (Concept)m.Document?.Concept;
        }

        /// <summary>
        /// With view settings active, makes every renderable concept found under the added concept
        /// visible; without them it does nothing.
        /// </summary>
        private void HandleConceptAdded(ConceptAddedMessage message)
        {
            if (ViewSettings == null)
                return;

            foreach (IRenderable r in ((Concept)message.Concept).FindAll<IRenderable>())
                ViewSettings.SetVisibility((Concept)r, true);
        }

        /// <summary>
        /// Falls back to 16 when no indentation is stored.
        /// </summary>
        private void HandlePreferencesChanged()
        {
            Indentation = preferencesService.Get(PreferenceKeys.TreeViewIndentationLevel, 16d);
        }

        /// <summary>
        /// Applies selections published by others to the tree, expanding parents of selected items
        /// so they can be seen, and ignores messages this browser sent itself.
        /// </summary>
        private void HandleSelectionChanged(SelectionChangedMessage m)
        {
            if (this.WorkspaceViewModel == null || m.Sender == this)
                return;

            // The flag is set before IsSelected is changed so SelectionChanged does not republish
            // this incoming selection.
            isHandlingSelectionChanged = true;
            HashSet<IConcept> selectedConcepts = new HashSet<IConcept>(m.GetSelectedConcepts());
            foreach (ConceptViewModel cvm in WorkspaceViewModel.EnumerateChildren(true))
            {
                // The HashSet gives a constant-time lookup per tree node.
                var isSelected = selectedConcepts.Contains(cvm.Concept);
                if (isSelected)
                    cvm.ExpandParents();

                cvm.IsSelected = isSelected;
            }
            isHandlingSelectionChanged = false;
        }

        /// <summary>
        /// Rebuilds the tree for the current workspace. A Closed message first cleans up the old
        /// root and clears its selection.
        /// </summary>
        private void HandleWorkspaceChanged(WorkspaceChangedMessage msg)
        {
            if (msg != null && msg.Action == WorkspaceChangeAction.Closed)
            {
                Children.ForEach(x => x.Cleanup());
                CleanupContextMenu();
            }
            // Direct cast: a current workspace that is not a WorkspaceBase throws here.
            var rootConcept = (WorkspaceBase)workspaceService.GetCurrentWorkspace();

            if (rootConcept == null)
            {
                WorkspaceViewModel = null;
                return;
            }

            // The root is rebuilt only when the workspace instance changes; other workspace
            // messages keep the existing tree.
            if (WorkspaceViewModel == null || WorkspaceViewModel.Concept != rootConcept)
                WorkspaceViewModel = new WorkspaceViewModel(this, rootConcept, LocalizationService, eventAggregator,
                    scriptingEnvironment, preferencesService, objectFactory, clipboardService,
                    workspaceService, messageBoxService);

            // Any filter text is cleared after each workspace change.
            Filter = string.Empty;
        }

        #endregion

        /// <summary>
        /// Enables the three selection-visibility commands.
        /// </summary>
        private bool HasActiveViewSettingsAndSelection()
        {
            return ActiveConcept is ViewSetting && HasSelection();
        }

        private bool HasSelection()
        {
            return GetSelectedConcepts().Any();
        }

        /// <summary>
        /// The old and new values are not used; the root is simply told the active concept changed.
        /// </summary>
        private void OnActiveConceptChanged(Concept oldValue, Concept newValue)
        {
            WorkspaceViewModel?.ActiveConceptChanged();
        }

        /// <summary>
        /// The filter is applied to the tree only when a root exists.
        /// </summary>
        private void OnFilterChanged()
        {
            if (WorkspaceViewModel == null)
                return;

            WorkspaceViewModel.Filter = Filter;
        }

        /// <summary>
        /// A new root gets the same notification so it can reflect the current active concept.
        /// </summary>
        private void OnWorkspaceViewModelChanged()
        {
            WorkspaceViewModel?.ActiveConceptChanged();
        }

        /// <summary>
        /// Selects every node and expands its parents so all are visible.
        /// </summary>
        private void SelectAll()
        {
            foreach (ConceptViewModel cvm in WorkspaceViewModel.EnumerateChildren(true))
            {
                cvm.ExpandParents();
                cvm.IsSelected = true;
            }
        }

        /// <summary>
        /// Inverts each node's selection; nodes about to become selected have their parents
        /// expanded first.
        /// </summary>
        private void SelectComplement()
        {
            foreach (ConceptViewModel cvm in WorkspaceViewModel.EnumerateChildren(true))
            {
                if (!cvm.IsSelected)
                    cvm.ExpandParents();
                cvm.IsSelected = !cvm.IsSelected;
            }
        }

        /// <summary>
        /// Clears selection on every node without collapsing anything.
        /// </summary>
        private void SelectNone()
        {
            foreach (ConceptViewModel cvm in WorkspaceViewModel.EnumerateChildren(true))
                cvm.IsSelected = false;
        }

        #region Commands

        /// <summary>
        /// Creates a child of the given type under the single selected concept, then selects only
        /// the new item and optionally starts renaming it.
        /// </summary>
        public void AddChildConcept(Type type)
        {
            ConceptViewModel cvm = GetSelectedConceptViewModel();
            if (cvm == null)
                return;

            // use using if you want to rollback changes if an exception is thrown
            IConcept newConcept;
            // Creation runs inside an undo scope; the selection work below happens after the scope
            // is closed.
            using (var scope = new UndoTransactionScope(workspaceService.GetCurrentWorkspace().GetUndoRedoService()))
            {
                newConcept = workspaceService.CreateConcept(type, cvm.Concept, null);
                scope.Complete();
            }

            if (newConcept != null)
            {
                // The new view model is searched for below the parent's view model.
                var selectedConceptViewModel = cvm.Find(c => c.Concept == newConcept);

                selectedConceptViewModel.ExpandParents();
                SelectNone();
                selectedConceptViewModel.IsSelected = true;

                // Renaming right after creation is off unless the preference is set.
                if (preferencesService.Get(PreferenceKeys.RenameConceptAfterCreation, false))
                    selectedConceptViewModel.Rename();
            }
        }

        /// <summary>
        /// Requires a non-empty selection, the clipboard preference, every concept passing the cut
        /// rules, and each concept agreeing it can be deleted.
        /// </summary>
        internal bool CanDelete()
        {
            if (GetSelectedConcepts().Any() && preferencesService.Get(PreferenceKeys.AllowCuttingAndPastingConcepts, true) && GetSelectedConcepts().All(CanCutPredicate()))
                return GetSelectedConcepts().All(c => c.CanDelete());
            return false;
        }

        /// <summary>
        /// Deletes through the scripting environment, deselecting each item first.
        /// </summary>
        internal void Delete()
        {
            // A snapshot is taken because clearing IsSelected would change the lazy selected-items
            // query during the loop.
            var viewModels = GetSelectedConceptViewModels().ToList();
            foreach (ConceptViewModel cvm in viewModels)
            {
                cvm.IsSelected = false;
                scriptingEnvironment.Delete(cvm.Concept);
            }
        }

        /// <summary>
        /// Opens every selected concept that is openable and currently allows it; returns true if
        /// at least one opened.
        /// </summary>
        internal bool Open()
        {
            bool didOpen = false;

            foreach (ConceptViewModel cvm in GetSelectedConceptViewModels())
            {
                var openable = cvm.Concept as IOpenable;
                if (openable != null && openable.CanOpen())
                {
                    openable.Open();
                    didOpen = true;
                }
            }

            return didOpen;
        }

        /// <summary>
        /// Copy needs exactly one selected concept that passes the cut rules, with the clipboard
        /// preference on.
        /// </summary>
        private bool CanCopy()
        {
            return GetSelectedConcepts().Count() == 1 && preferencesService.Get(PreferenceKeys.AllowCuttingAndPastingConcepts, true) && GetSelectedConcepts().All(CanCutPredicate());
        }

        /// <summary>
        /// Cut adds the delete conditions to those of Copy.
        /// </summary>
        private bool CanCut()
        {
            return GetSelectedConcepts().Count() == 1 && preferencesService.Get(PreferenceKeys.AllowCuttingAndPastingConcepts, true) && GetSelectedConcepts().All(CanCutPredicate()) && CanDelete();
        }

        /// <summary>
        /// Paste targets a single selected composite concept that the workspace service says can
        /// receive the clipboard contents.
        /// </summary>
        private bool CanPaste()
        {
            ConceptViewModel cvm = GetSelectedConceptViewModel();
            // While the single selected item is in rename mode, Paste is reported as enabled
            // without checking the clipboard.
            if (cvm != null && cvm.IsInRenameMode)
                return true;
            if (GetSelectedConcepts().Count() != 1)
                return false;

            var concept = GetSelectedConcept() as ICompositeConcept;
            if (concept == null)
                return false;

            return workspaceService.CanPaste(concept);
        }

        /// <summary>
        /// Copies the single selected concept through the workspace service.
        /// </summary>
        private void Copy()
        {
            Concept concept = GetSelectedConcept();
            workspaceService.Copy(new List<IConcept> { concept });
        }

        /// <summary>
        /// The concept is copied to the clipboard while it is still in the workspace, and only then
        /// deleted, so the clipboard and the journal capture it in its place.
        /// </summary>
        private void Cut()
        {
            Concept concept = GetSelectedConcept();
            workspaceService.Copy(new List<IConcept> { concept });
            workspaceService.DeleteConcept(concept);
        }

        /// <summary>
        /// Does nothing unless exactly one composite concept is selected.
        /// </summary>
        private void Paste()
        {
            var concept = GetSelectedConcept() as ICompositeConcept;
            if (concept == null)
                return;

            workspaceService.Paste(concept);
        }

        /// <summary>
        /// Prepares the save dialog with the template extension, filter and start folder, then
        /// exports through the template service; export errors are traced, not shown.
        /// </summary>
        public void SaveAsTemplate(IConceptTemplate concept)
        {
            string ext = applicationConstants.ConceptTemplateExtension;
            saveFileDialogService.DefaultExtension = ext;
            saveFileDialogService.Filter = string.Format(this.GetLocalizedString(LocalizationKeys.TemplateFileFilter), ext);
            saveFileDialogService.InitialDirectory = preferencesService.Get(PreferenceKeys.InitialDir, Directory.GetCurrentDirectory());

            if (saveFileDialogService.ShowDialog() == true)
            {
                try
                {
                    conceptTemplateService.ExportTemplate(concept, saveFileDialogService.FileName);
                }
                catch (Exception ex)
                {
                    exceptionService.Trace(ex);
                }
            }
        }

        /// <summary>
        /// Listed only for a single concept whose type carries ExportAsTemplateAttribute, between
        /// separators.
        /// </summary>
        private void CreateExportAsTemplateMenuItem(MenuItemViewModel parentMenu, Concept concept)
        {
            if (concept != null && concept.GetType().GetCustomAttribute<ExportAsTemplateAttribute>() != null)
            {
                parentMenu.TryAddSeparator();

                parentMenu.Add(LocalizationKeys.ExportAsTemplate, ExportAsTemplate, CanExportAsTemplate);

                parentMenu.TryAddSeparator();
            }
        }

        /// <summary>
        /// Lets the user choose a template for the type, imports it under the single selected
        /// composite concept, and selects the result.
        /// </summary>
        public void AddChildConceptByTemplate(Type type)
        {
            var parentConcept = GetSelectedConcept() as ICompositeConcept;
            if (parentConcept == null)
                return;

            var dm = dialogService.ShowDialog<TemplateListViewModel>(vm => vm.Initialize(type));
            if (!dm.Accepted())
                return;

            // ImportTemplate can return null, in which case SelectConcept finds nothing and
            // returns.
            Concept addedConcept = ImportTemplate(parentConcept, dm.SelectedTemplateFile);

            SelectConcept(addedConcept);
        }

        /// <summary>
        /// The item carries the type as its parameter for AddChildConceptByTemplate.
        /// </summary>
        private void AddCreateConceptByTemplateItem(MenuItemViewModel parent, Type type, string header = null)
        {
            MenuItemViewModel vm = parent.Add(type.Name, type, AddChildConceptByTemplate);
            vm.Icon = IconProvider.GetConceptIcon(type);

            if (header != null)
                vm.Header = header;
        }

        /// <summary>
        /// Exports the single selected concept through the workspace service after the user chooses
        /// a file.
        /// </summary>
        private void ExportAsTemplate()
        {
            Concept concept = GetSelectedConcept();
            if (concept == null)
                return;

            // The file name is cleared so an earlier choice is not offered again.
            saveFileDialogService.FileName = string.Empty;
            string ext = applicationConstants.ConceptTemplateExtension;
            saveFileDialogService.DefaultExtension = ext;
            saveFileDialogService.Filter = string.Format(this.GetLocalizedString(LocalizationKeys.TemplateFileFilter), ext);
            saveFileDialogService.InitialDirectory = preferencesService.Get(PreferenceKeys.InitialDir, Directory.GetCurrentDirectory());

            if (saveFileDialogService.ShowDialog() == true)
            {
                workspaceService.ExportAsTemplate(concept, saveFileDialogService.FileName);
            }
        }

        /// <summary>
        /// Enabled only for a single concept whose whole subtree from FindAll reports no errors.
        /// </summary>
        private bool CanExportAsTemplate()
        {
            Concept concept = GetSelectedConcept();
            if (concept == null)
                return false;

            bool hasErrors = concept.FindAll().ToList().All(x => !x.HasErrors());

            return hasErrors;
        }

        /// <summary>
        /// Makes the given concept the only selection, searching below the currently selected view
        /// model.
        /// </summary>
        private void SelectConcept(Concept concept)
        {
            var cvm = GetSelectedConceptViewModel();
            // A concept outside that subtree is not found and the selection stays as it is.
            var selectedConceptViewModel = cvm.Find(c => c.Concept == concept);
            if (selectedConceptViewModel == null)
                return;

            selectedConceptViewModel.ExpandParents();
            SelectNone();
            selectedConceptViewModel.IsSelected = true;
        }

        /// <summary>
        /// Imports inside an undo scope; if the result is not a Concept, it returns null and the
        /// scope is disposed without Complete.
        /// </summary>
        private Concept ImportTemplate(ICompositeConcept parentConcept, string filePath)
        {
            using (var scope = new UndoTransactionScope(workspaceService.GetCurrentWorkspace().GetUndoRedoService()))
            {
                var concept = workspaceService.ImportTemplate(parentConcept, filePath) as Concept;
                if (concept == null)
                    return null;

                // For data-source referencers, the template file is read again to get its
                // referencer settings, and the user is asked to resolve them; the scope completes
                // whether or not the prompt was confirmed.
                if (concept is IDataSourceReferencer || concept is IPlottableDataSourceReferencer)
                {
                    var template = ImportConceptTemplate(filePath) as ConceptTemplate;
                    PromptToResolveReferences(template, concept);
                    scope.Complete();
                    return concept;
                }
                scope.Complete();
                return concept;
            }
        }

        /// <summary>
        /// Resolves the data-source referencer first, then the plottable one; a cancelled dialog
        /// stops at once, and a null referencer counts as resolved.
        /// </summary>
        private bool PromptToResolveReferences(ConceptTemplate template, Concept newConcept)
        {
            DataSourceReferencer dataSourceReferencer = template.DataSourceReferencer;
            if (!PromptToResolveReferences(dataSourceReferencer, newConcept))
                return false;
            PlottableDataSourceReferencer plottableDataSourceReferencer = template.PlottableDataSourceReferencer;
            if (!PromptToResolveReferences(plottableDataSourceReferencer, newConcept))
                return false;

            return true;
        }

        /// <summary>
        /// Shows the reference dialog and, on OK, copies the chosen sources into every plottable
        /// referencer under the new concept; returns false on any other result.
        /// </summary>
        private bool PromptToResolveReferences(PlottableDataSourceReferencer referencer,
            Concept targetConcept)
        {
            if (referencer != null)
            {
                IDialogViewModel result = dialogService.ShowDialog<SettingReferenceViewModel>(vm =>
                    vm.Initialize(referencer));
                if (result.DialogResult == DialogResult.OK)
                {
                    // Auto-update is off while Source, ItemsSource and SubItemsSource are copied
                    // and on afterwards, whatever it was before.
                    targetConcept.FindAll().OfType<IPlottableDataSourceReferencer>().ForEach(x =>
                    {
                        x.AutoUpdateFieldsOnSourceChanged = false;
                        x.Source = referencer.Source;
                        x.ItemsSource = referencer.ItemsSource;
                        x.SubItemsSource = referencer.SubItemsSource;
                        x.AutoUpdateFieldsOnSourceChanged = true;
                    });
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        private bool PromptToResolveReferences(DataSourceReferencer referencer,
            Concept targetConcept)
        {
            if (referencer != null)
            {
                // When the new concept is a Table, its columns are handed to the referencer before
                // the dialog so the dialog works with them.
                var table = targetConcept as Table;
                if (table != null)
                {
                    referencer.Columns = table.Columns;
                }

                IDialogViewModel result = dialogService.ShowDialog<SettingReferenceViewModel>(vm =>
                    vm.Initialize(referencer));
                if (result.DialogResult == DialogResult.OK)
                {
                    targetConcept.FindAll().OfType<IDataSourceReferencer>().ForEach(x =>
                    {
                        x.AutoUpdateFieldsOnSourceChanged = false;
                        x.Source = referencer.Source;
                        x.ItemsSource = referencer.ItemsSource;
                        x.SubItemsSource = referencer.SubItemsSource;
                        x.AutoUpdateFieldsOnSourceChanged = true;
                    });
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the template file through the template service.
        /// </summary>
        private IConceptTemplate ImportConceptTemplate(string filePath)
        {
            return conceptTemplateService.ImportTemplate(filePath);
        }
        #endregion
    }
}
