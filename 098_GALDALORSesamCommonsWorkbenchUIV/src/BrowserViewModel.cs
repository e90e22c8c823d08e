/*
 * Serves as the view model of a workspace tree browser. It mirrors the current workspace as a
 * single root WorkspaceViewModel, keeps the tree selection in step with the workspace service, and
 * builds the right-click menu again from the selection each time it is read. Messages from the
 * event aggregator drive its state: workspace, preference, selection, document and concept-added
 * messages update the root, the indentation, the selection flags and the active concept. The
 * selection lives only in the IsSelected flags of ConceptViewModel nodes, and every command reads
 * it back through GetSelectedConceptViewModels instead of caching it. Menu items and
 * application-level command bindings lead to private actions that create, copy, paste, delete,
 * import or export concepts, several of them inside an undo transaction on the current workspace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;
using PropertyTools.Wpf;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>
    /// Derives from ToolViewModel, whose base constructor receives the localization service. That
    /// service is read back later as LocalizationService for menu headers and, in GenerateReport,
    /// as a possible results-view provider.
    /// </summary>
    public class BrowserViewModel : ToolViewModel
    {
        /// <summary>
        /// Type handles used by IsFilteringFolder and by the add-concept filters. Folder is
        /// compared by identity and FilteringFolder by assignability.
        /// </summary>
        private static readonly Type FilteringFolderType = typeof(FilteringFolder);
        private static readonly Type FolderType = typeof(Folder);

        /// <summary>
        /// Services are injected once in the constructor and never replaced. Several of them are
        /// handed on to each new WorkspaceViewModel.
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
        private readonly ISaveFileDialogService saveFileDialogService;
        private readonly IConceptTemplateService conceptTemplateService;

        /// <summary>
        /// Concept of the active document, or null. ViewSettings is this value seen as a
        /// ViewSetting.
        /// </summary>
        private Concept activeConcept;
        private string filter;
        private double indentation;
        private bool isContextMenuOpen;
        /// <summary>
        /// True only while HandleSelectionChanged copies an incoming selection into the tree, so
        /// that SelectionChanged does not publish that selection back.
        /// </summary>
        private bool isHandlingSelectionChanged;
        /// <summary>
        /// Single root of the tree. It is null whenever the workspace service reports no current
        /// workspace.
        /// </summary>
        private WorkspaceViewModel workspaceViewModel;

        public BrowserViewModel(
            ILocalizationService localizationService,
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
            IWorkspaceExportService workspaceExportService)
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
            this.saveFileDialogService = saveFileDialogService;
            this.conceptTemplateService = conceptTemplateService;

            Title = this.GetLocalizedString(LocalizationKeys.Title);
            // WorkspaceViewModel is still null at this point, so OnFilterChanged has no root to
            // forward the empty filter to.
            Filter = string.Empty;

            // Without an aggregator the view model still works from the initial calls below, but
            // it never reacts to later workspace, preference, selection or document changes.
            if (this.eventAggregator != null)
            {
                eventAggregator.Subscribe<WorkspaceChangedMessage>(HandleWorkspaceChanged);
                eventAggregator.Subscribe<PreferencesChangedMessage>(msg => HandlePreferencesChanged());
                eventAggregator.Subscribe<SelectionChangedMessage>(HandleSelectionChanged);
                eventAggregator.Subscribe<ActiveDocumentChangedMessage>(HandleActiveDocumentChanged);
                eventAggregator.Subscribe<DocumentClosedMessage>(HandleDocumentClosed);
                eventAggregator.Subscribe<ConceptAddedMessage>(HandleConceptAdded);
            }

            // These two calls set up state that the subscriptions above only update later: the
            // indentation from preferences and a root for any workspace that is already open. The
            // null message means the Closed cleanup branch is skipped.
            HandlePreferencesChanged();
            HandleWorkspaceChanged(null);

            IsContextMenuOpen = true;

            //Create command bindings. This is needed to do Cut, Copy and Paste when focus is in a context menu.
            var bindings = new CommandBindingCollection();
            // Needs to be of the type DelegateCommandBinding as this binding 
            // is applied at the application level, and menu items in a context menu are NOT part of the visual tree meaning if
            // an effect is applied to a command target it will not find the context menu. DelegateCommandBind does not have this issue
            bindings.Add(new DelegateCommandBinding(ApplicationCommands.Cut, Cut, CanCut));
            bindings.Add(new DelegateCommandBinding(ApplicationCommands.Copy, Copy, CanCopy));
            bindings.Add(new DelegateCommandBinding(ApplicationCommands.Paste, Paste, CanPaste));
            bindings.Add(new DelegateCommandBinding(ApplicationCommands.Delete, Delete, CanDelete));
            // The lambdas read ViewSettings and the selection when the command runs, not when the
            // binding is made, so they follow later changes of the active document.
            // HasActiveViewSettingsAndSelection keeps them from running while ViewSettings is
            // null.
            bindings.Add(new DelegateCommandBinding(VisibilityCommands.ShowSelectionOnly, () => ViewSettings.ShowSelectionOnly(GetSelectedConcepts()), HasActiveViewSettingsAndSelection));
            bindings.Add(new DelegateCommandBinding(VisibilityCommands.ShowSelection, () => ViewSettings.SetVisibility(GetSelectedConcepts(), true), HasActiveViewSettingsAndSelection));
            bindings.Add(new DelegateCommandBinding(VisibilityCommands.HideSelection, () => ViewSettings.SetVisibility(GetSelectedConcepts(), false), HasActiveViewSettingsAndSelection));
            // SelectAll and SelectComplement walk WorkspaceViewModel without a null check, so
            // their guard requires a root. SelectNone is guarded by HasSelection instead, which is
            // false without a root because the selection is then empty.
            bindings.Add(new DelegateCommandBinding(SelectionCommands.SelectAll, SelectAll, () => WorkspaceViewModel != null));
            bindings.Add(new DelegateCommandBinding(SelectionCommands.SelectNone, SelectNone, HasSelection));
            bindings.Add(new DelegateCommandBinding(SelectionCommands.SelectComplement, SelectComplement, () => WorkspaceViewModel != null));

            CommandBindings = bindings;
        }

        #region LocalizationKeys enum

        #region Nested type: LocalizationKeys

        /// <summary>
        /// Each member names a localized string that is used as a title, hint, message, file filter
        /// or menu header.
        /// </summary>
        public enum LocalizationKeys
        {
            EmptyFilterHint,
            Title,
            NoWorkspaceLoadedMessage,
            AddConcept,
            AddConceptUndoDescription,
            AddFolder,
            AddFilteringFolder,
            Copy,
            Cut,
            Delete,
            Paste,
            Rename,
            ShowInExplorer,
            OpenInCommandShell,
            InputFiles,
            OpenPlotWizard,
            OpenTableWizard,
            OpenReportWizard,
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
            CannotImportSelectedFile,
            AddReferentialConcept,
            GoToReference,
            GenerateReport,
            GenerateMultipleConcepts,
            ReloadErrorTitle
        }

        #endregion

        #endregion

        #region Menu methods

        /// <summary>
        /// Builds a new menu tree from the current selection on every call. Sections are appended
        /// in a fixed order: concept actions, multi-generation, loading, template export, wizard,
        /// add-concept and filtering-folder items, go-to-reference, rename, clipboard, selection,
        /// visibility, file items and report. Many sections need a single selection; with two or
        /// more concepts selected, singleSelectedConcept is null and those sections are skipped.
        /// </summary>
        public IList<MenuItemViewModel> CreateContextMenu()
        {
            var selectedConcepts = GetSelectedConcepts().ToList();
            var selectedConceptViewModels = GetSelectedConceptViewModels().ToList();
            // The selection query is enumerated again here. The common type decides which concept
            // actions are offered for the whole selection.
            var commonType = GetCommonType(GetSelectedConcepts());
            var singleSelectedConcept = selectedConcepts.Count == 1 ? selectedConcepts[0] : null;
            var singleSelectedConceptViewModel = selectedConceptViewModels.Count == 1 ?  selectedConceptViewModels[0] : null;
            var menu = new MenuItemViewModel(this, this);

            CreateContextMenuForConceptActions(menu, commonType, selectedConcepts);

            if (singleSelectedConcept is IMultipleConceptGenerator)
            {
                menu.Add(LocalizationKeys.GenerateMultipleConcepts, () => GenerateMultipleConcepts(), () => true);
            }

            CreateContextMenuForLoadableConcept(menu, selectedConcepts);
            CreateExportAsTemplateMenuItem(menu, singleSelectedConcept);

            var providesWizard = singleSelectedConcept as IProvidesWizard;
            if (providesWizard != null)
            {
                menu.Add(LocalizationKeys.OpenWizard, () => OpenWizard(), CanOpenWizard);
            }

            // Add-concept items appear only for a single composite concept whose class has no
            // InvisibleChildrenAttribute.
            if (singleSelectedConcept is CompositeConcept && singleSelectedConcept.GetType().GetAttribute<InvisibleChildrenAttribute>() == null)
            {
                CreateAddConceptMenuItems(menu);
                CreateAddFilteringFoldersMenuItems(menu);
            }

            var referentialConcept = singleSelectedConcept as ReferentialConceptBase;
            if (referentialConcept != null)
            {
                menu.Add(LocalizationKeys.GoToReference, () => GoToReference(), () => CanGoToReference());
            }

            // Rename needs exactly one selected view model and the ShowConceptMenuRename
            // preference, which defaults to true.
            var renameEnabled = preferencesService.Get(PreferenceKeys.ShowConceptMenuRename, true);
            if (renameEnabled && singleSelectedConceptViewModel != null)
            {
                menu.Add(LocalizationKeys.Rename, singleSelectedConceptViewModel.Rename, singleSelectedConceptViewModel.CanRename);
            }
            CreateCutCopyPasteMenuItems(menu, singleSelectedConcept);
            CreateSelectionMenuItems(menu);
            CreateVisibleModelMenuItems(menu);
            CreateInputOutputFileMenuItems(menu, singleSelectedConcept);
            if (singleSelectedConcept is IWorkspace)
            {
                menu.Add(LocalizationKeys.GenerateReport, GenerateReport, CanGenerateReport);
            }

            return menu.Items;
        }

        /// <summary>
        /// Serves as the enablement check for each input and output file item. A path that does not
        /// exist gives false, and so does any exception from the FileInfo constructor for a null or
        /// malformed path.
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

        private static Type GetCommonType(IEnumerable<Concept> concepts)
        {
            return TypeHelper.FindBiggestCommonType(concepts);
        }

        /// <summary>
        /// Folder is rejected by identity before the assignability check. Every other type counts
        /// when FilteringFolder is assignable from it, including FilteringFolder itself.
        /// </summary>
        private static bool IsFilteringFolder(Type type)
        {
            if (type == FolderType)
            {
                return false;
            }
            return FilteringFolderType.IsAssignableFrom(type);
        }

        /// <summary>
        /// Reloads the concepts in order and stops at the first exception. Concepts before it stay
        /// reloaded and later ones are not tried, and the message is shown in a warning box instead
        /// of propagating.
        /// </summary>
        private void Reload(IEnumerable<ILoadableConcept> concepts)
        {
            try
            {
                foreach (var concept in concepts)
                {
                    concept.Reload();
                }
            }
            catch (Exception e)
            {
                messageBoxService.Show(e.Message, this.GetLocalizedString(LocalizationKeys.ReloadErrorTitle), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Enabled only when every concept can reload. An empty sequence gives true.
        /// </summary>
        private bool CanReload(IEnumerable<ILoadableConcept> concepts)
        {
            return concepts.All(c => c.CanReload());
        }

        /// <summary>
        /// Adds an item whose parameter is the type and whose handler is AddChildConcept, so
        /// choosing it creates that type under the selected concept. A non-null header replaces the
        /// one that Add derived from the type name.
        /// </summary>
        private void AddCreateConceptItem(MenuItemViewModel parent, Type type, string header = null)
        {
            var menuItem = parent.Add(type.Name, type, AddChildConcept);
            menuItem.Icon = IconProvider.GetConceptIcon(type);
            if (header != null)
            {
                menuItem.Header = header;
            }
        }

        /// <summary>
        /// Searches for the first concrete subclass of ReferentialConceptBase that has, between
        /// itself and ReferentialConceptBase, a generic class whose first type argument is the
        /// given type. Only that first match gets a menu item, because the method returns as soon
        /// as it adds one. At most one reference item therefore exists per concept type.
        /// </summary>
        private void AddCreateConceptByReference(MenuItemViewModel parent, Type type, string header = null)
        {
            foreach (var concreteType in objectFactory.GetObjectTypes().Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(ReferentialConceptBase))))
            {
                for (var baseType = concreteType; baseType != null && baseType != typeof(ReferentialConceptBase); baseType = baseType.BaseType)
                {
                    // Non-generic classes in the chain, and generic ones closed over a different
                    // type, are stepped past while walking up towards ReferentialConceptBase.
                    if (!baseType.IsGenericType || baseType.GenericTypeArguments[0] != type)
                    {
                        continue;
                    }
                    var menuItem = parent.Add(concreteType.Name, concreteType, AddChildConceptByReference);
                    menuItem.Icon = IconProvider.GetConceptIcon(concreteType);
                    if (header != null)
                    {
                        menuItem.Header = header;
                    }
                    return;
                }
            }
        }

        private void AddChildConceptByReference(Type type)
        {
            // The dialog picks the concept to be referenced. Nothing changes unless the dialog is
            // accepted.
            var vm = dialogService.ShowDialog<CreateReferentialConceptViewModel>(x => x.Initialize(type), true);
            if (!vm.Accepted())
            {
                return;
            }

            // Creating, naming and setting the reference share one undo transaction, so undo
            // removes the new reference in a single step.
            using (var transaction = new UndoTransactionScope(workspaceService.GetCurrentWorkspace().GetUndoRedoService()))
            {
                var concept = vm.Model.GetReference();
                // The name counts the references that already point at the target. For example,
                // referencing a concept named Beam that already has two references gives
                // Beam_ref3.
                var numberOfReferences = workspaceService.GetCurrentWorkspace().GetDescendants<ReferentialConceptBase>().Count(r => r.GetReference() == concept);
                var name = string.Format("{0}_ref{1}", concept.Name, numberOfReferences + 1);
                // The new concept goes under the single selected concept. If the service returns
                // something that is not a ReferentialConceptBase, no reference is set and only the
                // transaction is completed.
                var newConcept = workspaceService.CreateConcept(type, GetSelectedConcept(), name) as ReferentialConceptBase;
                if (newConcept != null)
                {
                    newConcept.SetReference(concept);
                    SelectConcept(newConcept);
                }
                transaction.Complete();
            }
        }

        /// <summary>
        /// Actions registered for the selection's common type are grouped by their Group name, and
        /// the groups are sorted by that name. Actions with an empty group go straight into the
        /// parent menu, while each other group gets a submenu headed by its localized group name.
        /// Actions not flagged ApplyToMultipleConcepts are left out whenever more than one concept
        /// is selected.
        /// </summary>
        private void CreateContextMenuForConceptActions(MenuItemViewModel parentMenu, Type conceptType, List<Concept> selectedConcepts)
        {
            var actions = ConceptAction.GetConceptActions(conceptType).GroupBy(x => x.Group).OrderBy(g => g.Key);
            foreach (var g in actions)
            {
                var submenu = string.IsNullOrEmpty(g.Key) ? parentMenu : parentMenu.Add(LocalizationService.GetString(g.First().Group, conceptType), (Action)null, localized: false);
                foreach (var ca in g)
                {
                    if (!ca.ApplyToMultipleConcepts && selectedConcepts.Count() > 1)
                    {
                        continue;
                    }
                    var action = ca;//make a copy since action will be used in a closure which behaves oddly when using a reference to a loop variable
                    // The header is localized against LocalizationType when it is set, otherwise
                    // against the action's OwnerType.
                    var combinedMenuHeader = LocalizationService.GetString(action.Name, action.LocalizationType ?? action.OwnerType);
                    var menuItem = submenu.Add(combinedMenuHeader,
                        () => ExecuteAction(action, selectedConcepts),
                        () => CanExecuteAction(action, selectedConcepts), localized: false);
                    if (ca.ShowIcon)
                    {
                        // The icon is looked up for the first selected concept only.
                        menuItem.Icon = IconProvider.GetIcon(action.Name, selectedConcepts[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Shared rule for cut, copy and delete: filtering folders and the workspace itself never
        /// qualify.
        /// </summary>
        private Func<Concept, bool> CanCutPredicate()
        {
            return x => !IsFilteringFolder(x.GetType()) && !(x is WorkspaceBase);
        }

        /// <summary>
        /// An action without a CanExecute delegate is always enabled, even with nothing selected.
        /// Otherwise it needs at least one concept, and every concept must pass. The delegate is
        /// called through DynamicInvoke and its result is cast to bool, so a result that is not a
        /// bool makes the cast throw. For example, three concepts returning true, false and true
        /// give false, and the delegate is still called for all three.
        /// </summary>
        private bool CanExecuteAction(ConceptAction conceptAction, List<Concept> concepts)
        {
            if (conceptAction.CanExecute == null)
            {
                return true;
            }
            if (concepts.Count == 0)
            {
                return false;
            }
            var accept = true;
            foreach (var c in concepts)
            {
                if (!(bool) conceptAction.CanExecute.DynamicInvoke(c))
                {
                    accept = false;
                }
            }
            return accept;
        }

        private bool CanOpenWizard()
        {
            return true;
        }

        /// <summary>
        /// Asks each concept in turn to cancel. The menu offers this only when all of the concepts
        /// are loading.
        /// </summary>
        private void CancelLoad(IEnumerable<ILoadableConcept> concepts)
        {
            foreach (var concept in concepts)
            {
                concept.CancelLoad();
            }
        }

        private void CreateAddConceptMenuItems(MenuItemViewModel menu)
        {
            // Filtering folders and referential types get their own items, in
            // CreateAddFilteringFoldersMenuItems and further down in this method, and Folder is
            // excluded outright. CanAdd then keeps only the types that the single selected view
            // model accepts, and the list is sorted by name.
            var types = objectFactory.GetObjectTypes()
                .Where(t => t != FolderType
                            && !FilteringFolderType.IsAssignableFrom(t)
                            && !t.IsSubclassOf(typeof(ReferentialConceptBase))
                            && CanAdd(t))
                .OrderBy(t => t.Name).ToList();

            if (types.Count == 0)
            {
                return;
            }

            // With the default limit of 6, seven addable types go into an Add Concept submenu,
            // where each item uses the localized add text formatted with the type name. Six or
            // fewer types stay in the main menu under their plain headers.
            var useSubmenu = types.Count > preferencesService.Get(PreferenceKeys.ConceptMenuMaximumAddConceptItems, 6);
            var submenu = useSubmenu
                ? menu.Add(LocalizationKeys.AddConceptMenu)
                : menu;

            // Generate a dicitonary of ConceptTypes and their corresponding category, where
            // category is the RequiredParent index
            var categoryMap = new Dictionary<Type, object>();

            // Each type is mapped to its first required parent type, or to typeof(int) when it has
            // none.
            foreach (var type in types)
            {
                categoryMap.Add(type, GetCategory(type));
            }

            // The type list is non-empty only if CanAdd found exactly one selected view model, so
            // contextViewModel is non-null here.
            var contextViewModel = GetSelectedConceptViewModel();
            var referentialAttribute = contextViewModel.Concept.GetType().GetCustomAttribute<ReferentialConceptAttribute>();
            var categories = categoryMap.Values.Distinct();
            foreach (var category in categories)
            {
                // A separator is requested before each category through TryAddSeparator.
                submenu.TryAddSeparator();
                bool IsCategory(Type conceptType) => categoryMap[conceptType] == category;
                // Within a category, items follow ConceptIndexAttribute.GetIndex rather than the
                // alphabetical order of the type list.
                foreach (var type in types.Where(IsCategory).OrderBy(ConceptIndexAttribute.GetIndex))
                {
                    AddCreateConceptItem(submenu, type, useSubmenu ? this.FormatLocalizedString(LocalizationKeys.AddConcept, type.Name) : null);

                    var exportAsTemplateAttirbute = type.GetCustomAttribute<ExportAsTemplateAttribute>();
                    if (exportAsTemplateAttirbute != null)
                    {
                        AddCreateConceptByTemplateItem(submenu, type, this.FormatLocalizedString(LocalizationKeys.AddConceptByTemplate, type.Name));
                    }
                    // Reference items are offered only when the selected parent's type carries
                    // ReferentialConceptAttribute and the child type carries
                    // ReferencableConceptAttribute.
                    if (referentialAttribute != null)
                    {
                        var referencableAttribute = type.GetCustomAttribute<ReferencableConceptAttribute>();
                        if (referencableAttribute != null)
                        {
                            AddCreateConceptByReference(submenu, type, this.FormatLocalizedString(LocalizationKeys.AddReferentialConcept, type.Name));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Groups concept types by the first type in their RequiredParentAttribute. typeof(int)
        /// serves as a shared key for every type without the attribute, so all such types fall into
        /// one category.
        /// </summary>
        private object GetCategory(Type conceptType)
        {
            var rpAtt = conceptType.GetCustomAttribute<RequiredParentAttribute>();
            if (rpAtt == null)
            {
                return typeof(int); // Using default int type as uncategoried
            }
            return rpAtt.Types.First();
        }

        /// <summary>
        /// Does nothing unless ShowAddFilteringFolder is on, and it defaults to off. The separator
        /// is requested before the types are gathered, while the submenu itself appears only when
        /// at least one filtering-folder type can be added.
        /// </summary>
        private void CreateAddFilteringFoldersMenuItems(MenuItemViewModel menu)
        {
            var addFilteringFolders = preferencesService.Get(PreferenceKeys.ShowAddFilteringFolder, false);
            if (!addFilteringFolders)
            {
                return;
            }
            menu.TryAddSeparator();

            var types = objectFactory.GetObjectTypes().Where(t => IsFilteringFolder(t) && CanAdd(t)).OrderBy(t => t.Name).ToList();

            if (types.Count == 0)
            {
                return;
            }

            var submenu = menu.Add(LocalizationKeys.AddFilteringFolder);
            submenu.Icon = IconProvider.GetConceptIcon(typeof (FilteringFolder));
            foreach (var type in types)
            {
                AddCreateConceptItem(submenu, type);
            }
        }

        /// <summary>
        /// Invokes the action once per concept, in selection order. An exception from one
        /// invocation propagates and leaves the remaining concepts untouched.
        /// </summary>
        private void ExecuteAction(ConceptAction conceptAction, IEnumerable<Concept> concepts)
        {
            foreach (var concept in concepts)
            {
                conceptAction.Action.DynamicInvoke(concept);
            }
        }

        /// <summary>
        /// Returns null unless exactly one view model is selected; an empty selection and a
        /// multiple selection both give null.
        /// </summary>
        private Concept GetSelectedConcept()
        {
            var concepts = GetSelectedConceptViewModels().ToList();
            return concepts.Count != 1 ? null : concepts[0].Concept;
        }

        private ConceptViewModel GetSelectedConceptViewModel()
        {
            var concepts = GetSelectedConceptViewModels().ToList();
            return concepts.Count != 1 ? null : concepts[0];
        }

        /// <summary>
        /// Ignored unless one concept is selected and its view model reports a physical directory.
        /// </summary>
        private void OpenCommandShell()
        {
            var concept = GetSelectedConceptViewModel();
            if (concept != null && concept.HasPhysicalDirectory)
            {
                processService.OpenCommandShell(concept.PhysicalDirectory);
            }
        }

        private void OpenFile(string path)
        {
            processService.Start(path);
        }

        /// <summary>
        /// Reads the single selection again when the wizard is invoked. The wizard view model
        /// receives the current root only after ShowDialog has returned it.
        /// </summary>
        private void OpenWizard()
        {
            var providesWizard = GetSelectedConcept() as IProvidesWizard;
            if (providesWizard == null)
            {
                return;
            }

            var vm = dialogService.ShowDialog<WizardViewModel>(x => x.Initialize(providesWizard), false);
            vm.WorkspaceViewModel = WorkspaceViewModel;

        }

        /// <summary>
        /// Ignored unless one concept is selected and its view model reports a physical directory.
        /// </summary>
        private void ShowInExplorer()
        {
            var concept = GetSelectedConceptViewModel();
            if (concept != null && concept.HasPhysicalDirectory)
            {
                processService.ExploreFolder(concept.PhysicalDirectory);
            }
        }

        /// <summary>
        /// Offers loading commands only when every selected concept is loadable. If all of them are
        /// loading, Cancel Loading is offered; if none is loading, Reload is offered. A mix of
        /// loading and idle concepts gets neither item.
        /// </summary>
        private void CreateContextMenuForLoadableConcept(MenuItemViewModel parentMenu, List<Concept> selectedConcepts)
        {
            if (!selectedConcepts.All(c => c is ILoadableConcept))
            {
                return;
            }

            // The list is captured once, so the menu actions act on the concepts that were
            // selected when the menu was built.
            var loadables = selectedConcepts.OfType<ILoadableConcept>().ToList();
            // All concepts are in progress
            if (loadables.All(l => l.LoadingState == LoadingState.Loading))
            {
                parentMenu.Add(LocalizationKeys.CancelLoading, () => CancelLoad(loadables));
            }
            // All concepts are loaded or unloaded
            else if (loadables.All(l => l.LoadingState != LoadingState.Loading))
            {
                parentMenu.Add(LocalizationKeys.Reload, () => Reload(loadables), () => CanReload(loadables));
            }
        }

        /// <summary>
        /// Skipped entirely when ShowConceptMenuCutCopyPaste is off, and it defaults to on. Cut,
        /// Copy and Delete are listed when at least one selected concept passes CanCutPredicate.
        /// Their CanX checks then narrow enablement further; Copy, for instance, needs exactly one
        /// concept.
        /// </summary>
        private void CreateCutCopyPasteMenuItems(MenuItemViewModel parentMenu, Concept concept)
        {
            var enableCutCopyPaste = preferencesService.Get(PreferenceKeys.ShowConceptMenuCutCopyPaste, true);
            if (!enableCutCopyPaste)
            {
                return;
            }
            parentMenu.TryAddSeparator();
            if (GetSelectedConcepts().Any(CanCutPredicate()))
            {
                parentMenu.Add(LocalizationKeys.Cut, Cut, CanCut);
                parentMenu.Add(LocalizationKeys.Copy, Copy, CanCopy);
                parentMenu.Add(LocalizationKeys.Delete, Delete, CanDelete);
            }
            // Paste is listed only for a single concept that is not the workspace. CanPaste
            // decides whether it is enabled.
            if (concept != null && !(concept is WorkspaceBase))
            {
                parentMenu.Add(LocalizationKeys.Paste, Paste, CanPaste);
            }
        }

        /// <summary>
        /// The items are bound to SelectionCommands, which the constructor's bindings route to
        /// SelectAll, SelectNone and SelectComplement.
        /// </summary>
        private void CreateSelectionMenuItems(MenuItemViewModel parentMenu)
        {
            var showSelectionInMainMenu = preferencesService.Get(PreferenceKeys.SelectionMenuInContextMenu, true);
            if (showSelectionInMainMenu)
            {
                return;
            }
            parentMenu.TryAddSeparator();
            var submenu = parentMenu.Add(LocalizationKeys.Selection);
            submenu.Add(LocalizationKeys.SelectAll, SelectionCommands.SelectAll);
            submenu.Add(LocalizationKeys.SelectNone, SelectionCommands.SelectNone);
            submenu.Add(LocalizationKeys.SelectComplement, SelectionCommands.SelectComplement);
        }

        /// <summary>
        /// Shown when VisibleModelMenuInContextMenu is on, and it defaults to on. The three
        /// selection-based items run through the constructor's bindings, which require an active
        /// ViewSetting and a non-empty selection.
        /// </summary>
        private void CreateVisibleModelMenuItems(MenuItemViewModel parentMenu)
        {
            var showVisibilityInMainMenu = preferencesService.Get(PreferenceKeys.VisibleModelMenuInContextMenu, true);
            if (showVisibilityInMainMenu)
            {
                parentMenu.TryAddSeparator();
                var submenu = parentMenu.Add(LocalizationKeys.VisibleModel);
                submenu.Add(LocalizationKeys.ShowAll, VisibilityCommands.ShowAll);
                submenu.Add(LocalizationKeys.HideAll, VisibilityCommands.HideAll);
                submenu.Add(LocalizationKeys.ShowComplement, VisibilityCommands.ShowComplement);
                submenu.AddSeparator();
                submenu.Add(LocalizationKeys.ShowSelectionOnly, VisibilityCommands.ShowSelectionOnly);
                submenu.Add(LocalizationKeys.ShowSelection, VisibilityCommands.ShowSelection);
                submenu.Add(LocalizationKeys.HideSelection, VisibilityCommands.HideSelection);
            }
        }

        private void CreateInputOutputFileMenuItems(MenuItemViewModel parentMenu, Concept concept)
        {
            var provider = concept as IInputOutputFileProvider;
            if (provider == null)
            {
                return;
            }
            parentMenu.TryAddSeparator();

            // Either list may be null. A null or empty list adds no submenu, because each submenu
            // is created only when its first file arrives.
            var inputFiles = provider.GetInputFiles();
            var outputFiles = provider.GetOutputFiles();

            if (inputFiles != null)
            {
                MenuItemViewModel submenu = null;
                foreach (var inputFile in inputFiles)
                {
                    if (submenu == null)
                    {
                        submenu = parentMenu.Add(LocalizationKeys.InputFiles);
                    }
                    // In WPF menu headers an underscore marks an access key. Doubling each one, so
                    // that run_1.log becomes run__1.log, makes the underscore display literally.
                    var fileName = (Path.GetFileName(inputFile) ?? string.Empty).Replace("_", "__");
                    // The full path from the concept becomes the item's parameter, and it is
                    // passed both to OpenFile and to the CanOpenFile check.
                    var filePath = concept.GetFilePath(inputFile);
                    var menuItem = submenu.Add(fileName, filePath, OpenFile, true, CanOpenFile, localized: false);
                    menuItem.Icon = IconProvider.GetFileIcon(filePath);
                }
            }
            if (outputFiles != null)
            {
                MenuItemViewModel submenu = null;
                foreach (var outputFile in outputFiles)
                {
                    if (submenu == null)
                    {
                        submenu = parentMenu.Add(LocalizationKeys.OutputFiles);
                    }
                    var fileName = (Path.GetFileName(outputFile) ?? string.Empty).Replace("_", "__");
                    var filePath = concept.GetFilePath(outputFile);
                    var menuItem = submenu.Add(fileName, filePath, OpenFile, true, CanOpenFile, localized: false);
                    menuItem.Icon = IconProvider.GetFileIcon(filePath);
                }
            }
            // Show In Explorer is added for every file provider, with Ctrl+E as its shortcut and
            // no enablement check. The command shell item additionally needs
            // ShowConceptMenuOpenCommandShell, which defaults to off.
            parentMenu.Add(LocalizationKeys.ShowInExplorer, ShowInExplorer, null, Key.E, ModifierKeys.Control);
            var enableCommandShell = preferencesService.Get(PreferenceKeys.ShowConceptMenuOpenCommandShell, false);
            if (enableCommandShell)
            {
                parentMenu.Add(LocalizationKeys.OpenInCommandShell, OpenCommandShell);
            }
        }

        /// <summary>
        /// Clears IsSelected on every selected node before the closing workspace is dropped, then
        /// has the view rebuild its menu.
        /// </summary>
        private void CleanupContextMenu()
        {
            GetSelectedConceptViewModels().ForEach(x => x.IsSelected = false);
            RefreshContextMenu();
        }

        /// <summary>
        /// Selects the referenced concept through the workspace service. It passes
        /// WorkspaceViewModel as the sender where SelectionChanged passes this, and
        /// HandleSelectionChanged ignores only messages whose sender is this view model.
        /// </summary>
        private void GoToReference()
        {
            var reference = GetSelectedConcept() as ReferentialConceptBase;
            if (reference != null)
            {
                workspaceService.SetSelectedConcepts(WorkspaceViewModel, new[] { reference.GetReference() as Concept });
            }
        }

        private bool CanGoToReference()
        {
            var reference = GetSelectedConcept() as ReferentialConceptBase;
            return reference != null && reference.GetReference() != null;
        }

        /// <summary>
        /// Offered only for a single IWorkspace. It proceeds only when the localization service
        /// also implements IResultsViewProvider. The types offered are every factory type whose
        /// results view has at least one tab, plus IResultsProvider and ITable. An accepted dialog
        /// with at least one chosen concept is exported to Excel.
        /// </summary>
        private void GenerateReport()
        {
            var concept = GetSelectedConcept();
            var workspace = concept as IWorkspace;
            if (concept == null || workspace == null)
            {
                return;
            }
            var rvp = LocalizationService as IResultsViewProvider;
            if (rvp != null)
            {
                var types = objectFactory.GetObjectTypes().Where(t => rvp.GetResultsView(t).Tabs.Any()).ToList();
                types.Add(typeof(IResultsProvider));
                types.Add(typeof(ITable));

                var vm = dialogService.ShowDialog<SelectConceptViewModel>(
                    x => x.Initialize(concept, types), true);
                if (vm.Accepted() && vm.Concepts.Any())
                {
                    workspaceExportService.ExportToExcel(LocalizationService, workspaceService, vm.Concepts);
                }
            }
        }

        private bool CanGenerateReport()
        {
            return true;
        }

        /// <summary>
        /// The menu offers this only for a single IMultipleConceptGenerator, and the same condition
        /// is checked again here when it runs. After an accepted dialog, the model creates its
        /// concepts inside one undo transaction, so undo removes them together.
        /// </summary>
        private void GenerateMultipleConcepts()
        {
            var concept = GetSelectedConcept() as IMultipleConceptGenerator;
            if (concept == null)
            {
                throw new Exception("The concept can't be null.");
            }
            var vm = dialogService.ShowDialog<CreateMultipleConceptsViewModel>(x => x.Initialize(concept.GetMultipleConceptGeneratorModel()), true);
            if (vm.Accepted())
            {
                using (var transaction = new UndoTransactionScope(workspaceService.GetCurrentWorkspace().GetUndoRedoService()))
                {
                    vm.MultipleConceptGeneratorModel.CreateConcepts();
                    transaction.Complete();
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// oldValue is captured before SetValue overwrites the field. Only a reported change goes
        /// on to OnActiveConceptChanged.
        /// </summary>
        public Concept ActiveConcept
        {
            get { return activeConcept; }
            set
            {
                var oldValue = activeConcept;
                if (SetValue(ref activeConcept, value, () => ActiveConcept))
                {
                    OnActiveConceptChanged(oldValue, value);
                }
            }
        }

        public IBrowserViewFactory BrowserViewFactory
        {
            get { return browserViewFactory; }
        }

        /// <summary>
        /// Yields the root view model as the single top-level item, or nothing when there is no
        /// workspace. The WorkspaceViewModel setter raises the change notification for this
        /// property.
        /// </summary>
        public IEnumerable<ConceptViewModel> Children
        {
            get
            {
                if (WorkspaceViewModel != null)
                {
                    yield return WorkspaceViewModel;
                }
                yield break;
            }
        }

        public CommandBindingCollection CommandBindings { get; private set; }

        /// <summary>
        /// Each read builds a new menu, so RefreshContextMenu only has to raise a change
        /// notification for this property.
        /// </summary>
        public IList<MenuItemViewModel> ContextMenuItems
        {
            get { return CreateContextMenu(); }
        }

        public string EmptyFilterHint
        {
            get { return this.GetLocalizedString(LocalizationKeys.EmptyFilterHint); }
        }

        /// <summary>
        /// A changed filter is forwarded to the root view model's Filter when a root exists.
        /// </summary>
        public string Filter
        {
            get { return filter; }
            set
            {
                if (SetValue(ref filter, value, () => Filter))
                {
                    OnFilterChanged();
                }
            }
        }

        /// <summary>
        /// Every change is written to the BrowserIndentation preference. HandlePreferencesChanged
        /// reads it back with a default of 16.0, so the property and the preference follow each
        /// other.
        /// </summary>
        public double Indentation
        {
            get { return indentation; }
            set
            {
                if (SetValue(ref indentation, value, () => Indentation))
                {
                    preferencesService.Set(PreferenceKeys.BrowserIndentation, indentation);
                }
            }
        }

        public bool IsContextMenuOpen
        {
            get { return isContextMenuOpen; }
            set { SetValue(ref isContextMenuOpen, value, () => IsContextMenuOpen); }
        }

        public string NoWorkspaceLoadedMessage
        {
            get { return this.GetLocalizedString(LocalizationKeys.NoWorkspaceLoadedMessage); }
        }

        /// <summary>
        /// Null unless the active concept is a ViewSetting. The visibility commands and
        /// HandleConceptAdded check for this before using it.
        /// </summary>
        public ViewSetting ViewSettings
        {
            get { return ActiveConcept as ViewSetting; }
        }

        /// <summary>
        /// Replacing the root raises the Children notification so the tree rebinds, then tells the
        /// new root that the active concept changed.
        /// </summary>
        public WorkspaceViewModel WorkspaceViewModel
        {
            get { return workspaceViewModel; }
            set
            {
                if (SetValue(ref workspaceViewModel, value, () => WorkspaceViewModel))
                {
                    RaisePropertyChanged(() => Children);
                    OnWorkspaceViewModelChanged();
                }
            }
        }

        #endregion Properties

        /// <summary>
        /// A deferred query over every node below the root. Each enumeration walks the tree again
        /// and sees the IsSelected flags as they are at that moment, so callers that change
        /// IsSelected while iterating take a ToList first, as Delete does.
        /// </summary>
        public IEnumerable<ConceptViewModel> GetSelectedConceptViewModels()
        {
            return WorkspaceViewModel == null ? Enumerable.Empty<ConceptViewModel>() : WorkspaceViewModel.EnumerateChildren().Where(c => c.IsSelected);
        }

        public IEnumerable<Concept> GetSelectedConcepts()
        {
            return GetSelectedConceptViewModels().Select(cvm => cvm.Concept);
        }

        /// <summary>
        /// The clicked view model is not used. A double-click opens whatever is selected and
        /// reports whether anything was opened.
        /// </summary>
        public bool HandleDoubleClick(ConceptViewModel conceptViewModel)
        {
            if (Open())
            {
                return true;
            }
            return false;
        }

        public void HandleDroppedFile(ConceptViewModel target, string file)
        {
            
        }

        /// <summary>
        /// Publishes the tree's selection to the workspace service with this as the sender and
        /// rebuilds the menu, unless the change is coming from HandleSelectionChanged.
        /// </summary>
        internal void SelectionChanged()
        {
            if (isHandlingSelectionChanged)
            {
                return;
            }
            workspaceService.SetSelectedConcepts(this, GetSelectedConcepts());
            RefreshContextMenu();
        }

        protected internal void RefreshContextMenu()
        {
            RaisePropertyChanged(() => ContextMenuItems);
        }

        /// <summary>
        /// A null document clears the active concept; otherwise the document's concept is cast to
        /// Concept.
        /// </summary>
        private void HandleActiveDocumentChanged(ActiveDocumentChangedMessage m)
        {
            ActiveConcept = m.Document != null ? (Concept)m.Document.Concept : null;
        }

        /// <summary>
        /// When a ViewSetting is active, each IRenderable that FindAll returns for the added
        /// concept is set visible in it.
        /// </summary>
        private void HandleConceptAdded(ConceptAddedMessage message)
        {
            if (ViewSettings == null)
            {
                return;
            }

            var concept = (Concept)message.Concept;
            foreach (var renderable in concept.FindAll<IRenderable>())
            {
                ViewSettings.SetVisibility((Concept)renderable, true);
            }
        }

        private void HandleDocumentClosed(DocumentClosedMessage m)
        {
            // The active concept is cleared only when the closed document belongs to it; closing
            // any other document leaves it unchanged.
            if (m.Document.Concept == ActiveConcept)
            {
                ActiveConcept = null;
            }
        }

        private void HandlePreferencesChanged()
        {
            Indentation = preferencesService.Get(PreferenceKeys.BrowserIndentation, 16.0);
        }

        private void HandleSelectionChanged(SelectionChangedMessage m)
        {
            // No workspace, no selection, nothing to do...
            if (WorkspaceViewModel == null || m.Sender == this)
            {
                return;
            }

            // The flag brackets the loop so that SelectionChanged returns early if setting
            // IsSelected triggers it, which keeps an incoming selection from being published
            // again.
            isHandlingSelectionChanged = true;

            // A hash set keeps each membership test cheap, since every node in the tree is
            // checked.
            var selectedConcepts = new HashSet<IConcept>(m.GetSelectedConcepts());
            foreach (var concept in WorkspaceViewModel.EnumerateChildren())
            {
                var isSelected = selectedConcepts.Contains(concept.Concept);
                if (isSelected)
                {
                    // Selected nodes get their ancestors expanded so they can be seen. Unselected
                    // nodes are only cleared, never collapsed.
                    concept.ExpandParents();
                }
                concept.IsSelected = isSelected;
            }

            isHandlingSelectionChanged = false;
        }

        private void HandleWorkspaceChanged(WorkspaceChangedMessage msg)
        {
            // On Closed, the existing children are cleaned up and their selection cleared before
            // the root is replaced or removed.
            if (msg != null && msg.Action == WorkspaceChangeAction.Closed)
            {
                Children.ForEach(x => x.Cleanup());
                CleanupContextMenu();
            }

            // The cast expects any current workspace to derive from WorkspaceBase. A null
            // workspace removes the root.
            var workpace = (WorkspaceBase)workspaceService.GetCurrentWorkspace();
            if (workpace == null)
            {
                WorkspaceViewModel = null;
                return;
            }
            // The root is rebuilt only when the current workspace is a different object, so other
            // change actions on the same workspace keep the existing tree along with its expansion
            // and selection state.
            if (WorkspaceViewModel == null || WorkspaceViewModel.Concept != workpace)
            {
                WorkspaceViewModel = new WorkspaceViewModel(this, workpace, LocalizationService, eventAggregator, scriptingEnvironment, preferencesService, objectFactory, clipboardService, workspaceService, messageBoxService);
            }
            // Any text filter is cleared after each workspace change.
            Filter = string.Empty;
        }

        private bool HasActiveViewSettingsAndSelection()
        {
            return ActiveConcept is ViewSetting && HasSelection();
        }

        private bool HasSelection()
        {
            return GetSelectedConcepts().Any();
        }

        /// <summary>
        /// Both values are ignored; the root is only told that the active concept changed.
        /// </summary>
        private void OnActiveConceptChanged(Concept oldValue, Concept newValue)
        {
            if (WorkspaceViewModel != null)
            {
                WorkspaceViewModel.ActiveConceptChanged();
            }
        }

        private void OnFilterChanged()
        {
            if (WorkspaceViewModel == null)
            {
                return;
            }
            WorkspaceViewModel.Filter = Filter;
        }

        private void OnWorkspaceViewModelChanged()
        {
            if (WorkspaceViewModel != null)
            {
                WorkspaceViewModel.ActiveConceptChanged();
            }
        }

        /// <summary>
        /// Expands every node's parents as it selects the node. It dereferences WorkspaceViewModel
        /// without a check, which the binding's guard makes possible.
        /// </summary>
        private void SelectAll()
        {
            foreach (var concept in WorkspaceViewModel.EnumerateChildren())
            {
                concept.ExpandParents();
                concept.IsSelected = true;
            }
        }

        /// <summary>
        /// Inverts each node's flag, and nodes about to become selected get their parents expanded
        /// first. For example, with A selected and B and C not, afterwards B and C are selected and
        /// A is not.
        /// </summary>
        private void SelectComplement()
        {
            foreach (var concept in WorkspaceViewModel.EnumerateChildren())
            {
                if (!concept.IsSelected)
                {
                    concept.ExpandParents();
                }
                concept.IsSelected = !concept.IsSelected;
            }
        }

        private void SelectNone()
        {
            foreach (var concept in WorkspaceViewModel.EnumerateChildren())
            {
                concept.IsSelected = false;
            }
        }
        #region API

        /// <summary>
        /// Creates a child of the given type under the single selected concept. Nothing happens
        /// when zero or several concepts are selected.
        /// </summary>
        public void AddChildConcept(Type type)
        {
            var contextViewModel = GetSelectedConceptViewModel();
            if (contextViewModel == null)
            {
                return;
            }


            IConcept newConcept;
            // Creation runs in its own undo transaction, completed right after the service call,
            // so the selection and rename that follow are not part of the undoable step.
            using (var transaction = new UndoTransactionScope(workspaceService.GetCurrentWorkspace().GetUndoRedoService()))
            {
                newConcept = workspaceService.CreateConcept(type, contextViewModel.Concept);
                transaction.Complete();
            }

            if (newConcept != null)
            {
                // The new node is searched for below the parent's view model, made the only
                // selection, and put in rename mode if RenameNewConcepts is on, which defaults to
                // off.
                var newConceptVm = contextViewModel.Find(c => c.Concept == newConcept);
                newConceptVm.ExpandParents();
                SelectNone();
                newConceptVm.IsSelected = true;
                var renameInPlace = preferencesService.Get(PreferenceKeys.RenameNewConcepts, false);
                if (renameInPlace)
                {
                    newConceptVm.Rename();
                }
            }
        }

        /// <summary>
        /// Requires a non-empty selection, the cut/copy/paste preference, no filtering folder or
        /// workspace among the selected concepts, and each concept's own CanDelete. Each clause
        /// enumerates the selection query again.
        /// </summary>
        internal bool CanDelete()
        {
            return GetSelectedConcepts().Any()
                   && preferencesService.Get(PreferenceKeys.ShowConceptMenuCutCopyPaste, true)
                   && GetSelectedConcepts().All(CanCutPredicate())
                   && GetSelectedConcepts().All(c => c.CanDelete());
        }

        /// <summary>
        /// Snapshotted with ToList first, because clearing IsSelected inside the loop would
        /// otherwise change the deferred selection query while it is being enumerated. Each node is
        /// deselected before the scripting environment deletes its concept.
        /// </summary>
        internal void Delete()
        {
            var concepts = GetSelectedConceptViewModels().ToList();
            foreach (var concept in concepts)
            {
                concept.IsSelected = false;
                scriptingEnvironment.Delete(concept.Concept);
            }
        }

        /// <summary>
        /// Opens every selected IOpenable that reports CanOpen, and returns true if at least one
        /// was opened.
        /// </summary>
        internal bool Open()
        {
            var opened = false;
            foreach (var concept in GetSelectedConceptViewModels())
            {
                var openable = concept.Concept as IOpenable;
                if (openable != null && openable.CanOpen())
                {
                    openable.Open();
                    opened = true;
                }
            }
            return opened;
        }

        /// <summary>
        /// False unless exactly one view model is selected and it accepts the type.
        /// </summary>
        private bool CanAdd(Type type)
        {
            var contextViewModel = GetSelectedConceptViewModel();
            return contextViewModel != null && contextViewModel.CanAdd(type);
        }

        /// <summary>
        /// Copy is limited to exactly one selected concept that passes CanCutPredicate, and the
        /// cut/copy/paste preference must be on.
        /// </summary>
        private bool CanCopy()
        {
            return GetSelectedConcepts().Count() == 1
                   && preferencesService.Get(PreferenceKeys.ShowConceptMenuCutCopyPaste, true)
                   && GetSelectedConcepts().All(CanCutPredicate());
        }

        /// <summary>
        /// Same checks as CanCopy plus CanDelete, because Cut deletes the concept after copying it.
        /// </summary>
        private bool CanCut()
        {
            return GetSelectedConcepts().Count() == 1
                   && preferencesService.Get(PreferenceKeys.ShowConceptMenuCutCopyPaste, true)
                   && GetSelectedConcepts().All(CanCutPredicate())
                   && CanDelete();
        }

        /// <summary>
        /// While the selected concept is being renamed, Paste stays enabled without the other
        /// checks. Otherwise exactly one selected concept must be composite, and the workspace
        /// service must accept a paste into it.
        /// </summary>
        private bool CanPaste()
        {
            var concept = GetSelectedConceptViewModel();
            if (concept != null && concept.IsInRenameMode)
                return true;
            if (GetSelectedConcepts().Count() != 1)
            {
                return false;
            }
            var compositeConcept = GetSelectedConcept() as ICompositeConcept;
            return compositeConcept != null && workspaceService.CanPaste(compositeConcept);
        }

        /// <summary>
        /// Copies the single selected concept through the workspace service; CanCopy is the check
        /// that requires exactly one.
        /// </summary>
        private void Copy()
        {
            var concept = GetSelectedConcept();
            workspaceService.Copy(new List<IConcept> { concept });
        }

        private void Cut()
        {
            // The concept is copied while it is still in the workspace, and only then deleted.
            var concept = GetSelectedConcept();
            workspaceService.Copy(new List<IConcept> { concept });
            workspaceService.DeleteConcept(concept);
        }

        private void Paste()
        {
            // Pastes only into a single selected composite concept; any other selection makes this
            // a no-op.
            var composite = GetSelectedConcept() as ICompositeConcept;
            if (composite == null)
            {
                return;
            }
            workspaceService.Paste(composite);
        }

        /// <summary>
        /// Public entry that asks for a file name and writes the template through the concept
        /// template service. The dialog starts in the SaveModelPath preference, which defaults to
        /// the process's current directory, and a null dialog result counts as a cancel. Export
        /// failures are traced, not shown or rethrown.
        /// </summary>
        public void SaveAsTemplate(IConceptTemplate concept)
        {
            var fileExtension = applicationConstants.ConceptTemplateExtension;
            saveFileDialogService.DefaultExtension = fileExtension;
            // The localized filter text is formatted with the template extension as its single
            // argument.
            saveFileDialogService.Filter = string.Format(this.GetLocalizedString(LocalizationKeys.TemplateFileFilter), fileExtension);
            saveFileDialogService.InitialDirectory =
                preferencesService.Get(PreferenceKeys.SaveModelPath, Directory.GetCurrentDirectory());
            var result = saveFileDialogService.ShowDialog();
            if (result ?? false)
            {
                try
                {
                    conceptTemplateService.ExportTemplate(concept, saveFileDialogService.FileName);
                }
                catch (Exception e)
                {
                    this.TraceException(e);
                }
            }
        }

        /// <summary>
        /// Needs a single composite parent. Once the template list dialog is accepted, the chosen
        /// file is imported under the parent and the imported concept is selected.
        /// </summary>
        public void AddChildConceptByTemplate(Type type)
        {
            var parentConcept = GetSelectedConcept() as ICompositeConcept;
            if (parentConcept == null)
            {
                return;
            }
            var vm =
                dialogService.ShowDialog<TemplateListViewModel>(x => x.Initialize(type),
                    true);
            if (!vm.Accepted())
            {
                return;
            }
            var newConcept = ImportTemplate(parentConcept, vm.SelectedTemplateFile);
            SelectConcept(newConcept);
        }

        private void CreateExportAsTemplateMenuItem(MenuItemViewModel parentMenu, Concept concept)
        {
            if (concept != null && concept.GetType().GetCustomAttribute<ExportAsTemplateAttribute>() != null)
            {
                // Separators are requested on both sides so that the export item stands in a group
                // of its own.
                parentMenu.TryAddSeparator();
                parentMenu.Add(LocalizationKeys.ExportAsTemplate, ExportAsTemplate, CanExportAsTemplate);
                parentMenu.TryAddSeparator();
            }
        }

        /// <summary>
        /// Works like AddCreateConceptItem but routes to AddChildConceptByTemplate, which opens the
        /// template list for the type.
        /// </summary>
        private void AddCreateConceptByTemplateItem(MenuItemViewModel parent, Type type, string header = null)
        {
            var menuItem = parent.Add(type.Name, type, AddChildConceptByTemplate);
            menuItem.Icon = IconProvider.GetConceptIcon(type);
            if (header != null)
            {
                menuItem.Header = header;
            }
        }

        /// <summary>
        /// Unlike SaveAsTemplate, this clears FileName before showing the dialog and exports
        /// through the workspace service without catching exceptions.
        /// </summary>
        private void ExportAsTemplate()
        {
            var concept = GetSelectedConcept();
            if (concept == null)
            {
                return;
            }
            saveFileDialogService.FileName = string.Empty;
            var fileExtension = applicationConstants.ConceptTemplateExtension;
            saveFileDialogService.DefaultExtension = fileExtension;
            saveFileDialogService.Filter = string.Format(this.GetLocalizedString(LocalizationKeys.TemplateFileFilter), fileExtension);
            saveFileDialogService.InitialDirectory =
                preferencesService.Get(PreferenceKeys.SaveModelPath, Directory.GetCurrentDirectory());
            var result = saveFileDialogService.ShowDialog();
            if (result ?? false)
            {
                workspaceService.ExportAsTemplate(concept, saveFileDialogService.FileName);
            }
        }

        /// <summary>
        /// Enabled for a single selected concept whose FindAll results report no errors. An empty
        /// result passes.
        /// </summary>
        private bool CanExportAsTemplate()
        {
            var concept = GetSelectedConcept();
            if (concept == null)
            {
                return false;
            }
            var children = concept.FindAll().ToList();
            return children.All(x => !x.HasErrors());
        }

        /// <summary>
        /// Searches below the currently selected view model, so the concept must be a descendant of
        /// the single selection. If no matching node is found, the selection stays unchanged.
        /// </summary>
        private void SelectConcept(Concept concept)
        {
            var vm = GetSelectedConceptViewModel();
            var conceptVm = vm.Find(c => c.Concept == concept);
            if (conceptVm == null)
            {
                return;
            }
            conceptVm.ExpandParents();
            SelectNone();
            conceptVm.IsSelected = true;
        }

        private Concept ImportTemplate(ICompositeConcept parentConcept, string filePath)
        {
            var currentWorkspace = workspaceService.GetCurrentWorkspace();
            // The import and any reference prompts run inside one undo transaction on the current
            // workspace.
            using (var transaction = new UndoTransactionScope(currentWorkspace.GetUndoRedoService()))
            {
                var newConcept = workspaceService.ImportTemplate(parentConcept, filePath) as Concept;
                if (newConcept == null)
                {
                    // An import that yields no Concept returns null before Complete is reached.
                    return null;
                }

                // Concepts that read from data sources have their sources chosen again. The
                // template file is read a second time to obtain the referencer settings it
                // carries.
                if (newConcept is IDataSourceReferencer || newConcept is IPlottableDataSourceReferencer)
                {
                    var codeGeneratorTemplate = ImportConceptTemplate(filePath) as ConceptTemplate;
                    if (PromptToResolveReferences(codeGeneratorTemplate, newConcept))
                    {
                        transaction.Complete();
                        return newConcept;
                    }
                }
                transaction.Complete();
                return newConcept;
            }
        }

        /// <summary>
        /// Prompts for the data-source referencer first and the plottable one second, and stops at
        /// the first dialog that is not confirmed.
        /// </summary>
        private bool PromptToResolveReferences(ConceptTemplate template, Concept newConcept)
        {
            var referencer = template.DataSourceReferencer;
            if (!(PromptToResolveReferences(referencer, newConcept)))
            {
                return false;
            }

            var plottableReferencer = template.PlottableDataSourceReferencer;
            if (!(PromptToResolveReferences(plottableReferencer, newConcept)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A null referencer means there is nothing to resolve, so the method returns true. After
        /// an OK, every IPlottableDataSourceReferencer found in the target receives the chosen
        /// Source, ItemsSource and SubItemsSource; any other dialog result gives false.
        /// </summary>
        private bool PromptToResolveReferences(PlottableDataSourceReferencer referencer, Concept targetConcept)
        {
            if (referencer != null)
            {
                var dialog =
                    dialogService.ShowDialog<SettingReferenceViewModel>(
                        vm => vm.Initialize(referencer), true);
                if (dialog.DialogResult == DialogResult.OK)
                {
                    targetConcept.FindAll()
                        .OfType<IPlottableDataSourceReferencer>()
                        .ForEach(p =>
                        {
                            // AutoUpdateFieldsOnSourceChanged is off while the three sources are
                            // assigned, and it is set to true afterwards whatever it was before.
                            p.AutoUpdateFieldsOnSourceChanged = false;
                            p.Source = referencer.Source;
                            p.ItemsSource = referencer.ItemsSource;
                            p.SubItemsSource = referencer.SubItemsSource;
                            p.AutoUpdateFieldsOnSourceChanged = true;
                        });
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A null referencer returns true. After an OK, every IDataSourceReferencer found in the
        /// target takes the chosen sources with auto-update switched off during the assignment; any
        /// other result gives false.
        /// </summary>
        private bool PromptToResolveReferences(DataSourceReferencer referencer, Concept targetConcept)
        {
            if (referencer != null)
            {
                var table = targetConcept as Table;
                if (table != null)
                {
                    // A Table target hands its columns to the referencer before the dialog opens.
                    referencer.Columns = table.Columns;
                }
                var dialog = dialogService.ShowDialog<SettingReferenceViewModel>(vm => vm.Initialize(referencer), true);
                if (dialog.DialogResult == DialogResult.OK)
                {
                    targetConcept.FindAll()
                        .OfType<IDataSourceReferencer>()
                        .ForEach(x =>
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

        private IConceptTemplate ImportConceptTemplate(string filePath)
        {
            return conceptTemplateService.ImportTemplate(filePath);
        }
        #endregion
    }
}
