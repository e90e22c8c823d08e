/*
 * Dialog view model that builds a reference object for a given model type and prepares property
 * grid factories. Initialize looks in the assembly of that type for a concrete
 * ReferentialObjectBase subclass whose generic base takes the type as its first argument. It then
 * creates that subclass and fills in the current workspace, the ancestor filter and the parent
 * type filter. If no subclass matches, or the created object is not a ReferentialObjectBase,
 * Reference stays null.
 */
using System;
using System.Linq;
using System.Windows;
using PropertyTools.Wpf;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class SelectReferenceViewModel : DialogViewModel
    {
        #region enums
        private enum LocalizationKeys
        {
            Title
        }
        #endregion

        private readonly IWorkspaceService workspaceService;
        private readonly IObjectFactory objectFactory;

        #region Constructors / Destructor
        /// <summary>
        /// The event aggregator, dialog service and message box service are used only to build the
        /// control factory. The object factory is stored in a field.
        /// </summary>
        public SelectReferenceViewModel(ILocalizationService localizationService,
            IPresentationPreferences presentationPreferences,
            IWorkspaceService workspaceService,
            IDialogService dialogService,
            IEventAggregator eventAggregator,
            IObjectFactory objectFactory,
            IMessageBoxService messageBoxService)
            : base(localizationService, presentationPreferences, true)
        {
            this.workspaceService = workspaceService;
            this.objectFactory = objectFactory;

            // Basic dialog string
            Title = this.GetLocalizedString(LocalizationKeys.Title);
            Width = 360;
            Height = 180;
            // The minimum size equals the starting size, so the dialog can grow but not shrink
            // below 360 by 180.
            MinWidth = Width;
            MinHeight = Height;
            SizeToContent = SizeToContent.Height;

            PropertyItemFactory = new LocalPropertyGridOperator(localizationService, workspaceService, PropertyViewType.PropertiesView);
            PropertyControlFactory = new LocalPropertyGridControlFactory(localizationService, dialogService, workspaceService, eventAggregator, messageBoxService);
        }
        #endregion

        #region Properties
        public LocalPropertyGridControlFactory PropertyControlFactory { get; private set; }

        public LocalPropertyGridOperator PropertyItemFactory { get; private set; }
        #endregion

        /// <summary>
        /// Null until Initialize finds and creates a matching reference type.
        /// </summary>
        public ReferentialObjectBase Reference { get; private set; }

        public void Initialize(Type type, Concept ancestor, Type parentType)
        {
            var referenceType = GetReferenceType(type);
            if (referenceType != null)
            {
                // The `as` cast leaves Reference null if the created object is not a
                // ReferentialObjectBase, and the filters below are then skipped.
                Reference = Activator.CreateInstance(referenceType) as ReferentialObjectBase;
                if (Reference != null)
                {
                    Reference.CurrentWorkspaceBase = workspaceService.GetCurrentWorkspace();
                    Reference.AncestorFilter = ancestor;
                    Reference.ParentTypeFilter = parentType;
                }
            }
        }

        /// <summary>
        /// Only the assembly that defines the given type is searched. The first match in GetTypes
        /// order wins. For example, if a class R derives from a generic base G&lt;Foo&gt;, calling
        /// this with Foo returns R.
        /// </summary>
        private Type GetReferenceType(Type type)
        {
            var referenceTypes = from Type t in type.Assembly.GetTypes()
                                 where !t.IsAbstract && t.IsSubclassOf(typeof(ReferentialObjectBase))
                                 select t;
            foreach (Type referenceType in referenceTypes)
            {
                bool isTypeMatch = false;

                Type baseType = referenceType;
                // The walk stops at ReferentialObjectBase, so that class itself is never compared.
                while (baseType != null && baseType != typeof(ReferentialObjectBase))
                {
                    // Only the first generic argument is compared, and the match must be exact. A
                    // base such as G<Bar>, where Bar derives from Foo, does not match Foo.
                    if (baseType.IsGenericType && baseType.GenericTypeArguments[0] == type)
                    {
                        isTypeMatch = true;
                    }
                    baseType = baseType.BaseType;
                }

                if (isTypeMatch)
                {
                    return referenceType;
                }
            }

            // No concrete subclass matched, so Initialize leaves Reference unset.
            return null;
        }
    }
}
