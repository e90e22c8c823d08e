using System;
using System.Linq;
using GALDALOR.Sesam.Commons.Presentation.Controls;
using GALDALOR.Sesam.Commons.PresentationCore;
using PropertyTools.DataAnnotations;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System.Windows;
using GALDALOR.Sesam.Commons.ConceptCore;
namespace GALDALOR.Sesam.Commons.Workbench.UI
{
	/// <summary>
	/// View model for the select reference dialog.
	/// </summary>
	public class SelectReferenceViewModel : DialogViewModel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SelectReferenceViewModel" /> class.
		/// </summary>
		/// <param name="localizationService">The localization service.</param>
		/// <param name="presentationPreferences">The presentation preferences.</param>
		/// <param name="workspaceService">The workspace service.</param>
		public SelectReferenceViewModel(
			ILocalizationService localizationService,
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

			Title = this.GetLocalizedString(LocalizationKeys.Title);

			Width = 360;
			Height = 180;
			MinWidth = Width;
			MinHeight = Height;
			SizeToContent = SizeToContent.Height;

			// Both factories are given to the property grid that edits the reference object.
			this.PropertyItemFactory = new PropertyItemFactory(localizationService, workspaceService, PropertyViewType.PropertiesView);
			this.PropertyControlFactory = new PropertyControlFactory(localizationService, dialogService, workspaceService, eventAggregator, messageBoxService);
		}

		private readonly IWorkspaceService workspaceService;

		private readonly IObjectFactory objectFactory;

		#region Public Properties

		/// <summary>
		/// Gets the PropertyControlFactory for PropertiesGrid.
		/// </summary>
		public PropertyControlFactory PropertyControlFactory
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the PropertyItemFactory.
		/// </summary>
		public PropertyItemFactory PropertyItemFactory
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the reference.
		/// </summary>
		public ReferentialObjectBase Reference
		{
			get;
			private set;
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Initializes the specified type.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="ancestor">The ancestor.</param>
		public void Initialize(Type type, Concept ancestor, Type parentType)
		{
			// When no matching reference type is found, Reference stays unchanged and the dialog
			// has nothing to edit.
			var referenceType = this.GetReferenceType(type);
			if (referenceType != null)
			{
				// Requires the found type to have a public parameterless constructor, or Activator
				// throws.
				Reference = Activator.CreateInstance(referenceType) as ReferentialObjectBase;
				if (Reference != null)
				{
					// The filters narrow the objects the reference may point to: by workspace,
					// ancestor and parent type.
					Reference.CurrentWorkspaceBase = this.workspaceService.GetCurrentWorkspace();
					Reference.AncestorFilter = ancestor;
                    Reference.ParentTypeFilter = parentType;
				}
			}
		}


		#endregion

		#region Private Methods


		/// <summary>
		/// Gets the type of the reference.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		private Type GetReferenceType(Type type)
		{
			var types = type.Assembly.GetTypes().Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(ReferentialObjectBase)));
			foreach (var itype in types)
			{
				bool isMatching = false;
				var type2 = itype;
				// Walks up the base classes and stops at ReferentialObjectBase, so generic
				// ancestors in between are found too.
				while (type2 != null && type2 != typeof(ReferentialObjectBase))
				{
					// Only the first generic argument is compared, and it must equal the type
					// exactly; a derived type does not match.
					if (type2.IsGenericType && type2.GenericTypeArguments[0] == type)
					{
						isMatching = true;
					}

					type2 = type2.BaseType;
				}

				if (isMatching)
				{
					return itype;
				}
			}

			return null;
		}

		private enum LocalizationKeys
		{
			Title
		}

		#endregion

		
	}
}
