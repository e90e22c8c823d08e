/*
 * The root node of the browser tree. It holds the browser, which every node below reaches through
 * Parent, and the scripting environment that the nodes' Name setters use for renames. It starts
 * expanded and owns the filter text, which it applies to the whole tree.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>
    /// The root node of the browser tree: the open workspace, with the browser's filter.
    /// </summary>
    public class WorkspaceViewModel : ConceptViewModel
    {
        private readonly BrowserViewModel browserViewModel;
        private string filter;

        public WorkspaceViewModel(BrowserViewModel browserViewModel, WorkspaceBase workspace, ILocalizationService localizationService,
            IEventAggregator eventAggregator, IScriptingEnvironment scriptingEnvironment, IPreferencesService preferencesService,
            IObjectFactory objectFactory, IClipboardService clipboardService, IWorkspaceService workspaceService, IMessageBoxService messageBoxService)
            : base(workspace, eventAggregator)
        {
            // The base constructor has already run by now, but it never reads BrowserViewModel, so
            // nothing sees this field unset.
            this.browserViewModel = browserViewModel;
            ScriptingEnvironment = scriptingEnvironment;
            // Goes through SetValue, so a binding to IsExpanded is notified.
            IsExpanded = true;
        }

        public override BrowserViewModel BrowserViewModel
        {
            get { return browserViewModel; }
        }

        public IScriptingEnvironment ScriptingEnvironment { get; private set; }

        public string Filter
        {
            get { return filter; }
            set
            {
                // The tree is filtered only when the text changes; a null or empty filter shows
                // every node.
                if (SetValue(ref filter, value, () => Filter))
                {
                    ApplyFilter(filter);
                }
            }
        }

        /// <summary>Tells every extender that the browser's active view changed.</summary>
        public void ActiveConceptChanged()
        {
            // Includes the root; EnumerateChildren reads Children, so this builds every node that
            // is not built yet.
            foreach (var node in EnumerateChildren(true))
            {
                foreach (var extender in node.Extenders)
                {
                    extender.HandleActiveConceptChanged();
                }
            }
        }
    }
}
