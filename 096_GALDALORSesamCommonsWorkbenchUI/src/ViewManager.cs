/*
 * Keeps a map from concept types to view model types and opens views when the event aggregator
 * delivers open document or open tool messages. Configure adds or replaces one mapping per source
 * type. A request uses a mapping whose key is assignable from the message's concept type and whose
 * value is a document or tool view model. An open document of the same type for the same concept
 * is activated instead of a new one being created.
 */
namespace GALDALOR.Sesam.Commons.Workbench.UI
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using GALDALOR.Sesam.Commons.ApplicationCore;
	using GALDALOR.Sesam.Commons.ConceptCore;
	using GALDALOR.Sesam.Commons.PresentationCore;

	using Actipro = GALDALOR.Sesam.Commons.PresentationCore.Actipro;

	public class ViewManager : Actipro.ViewManager
	{
		#region Constants and Fields

		private readonly Dictionary<Type, Type> viewTypes = new Dictionary<Type, Type>();

		#endregion

		#region Constructors and Destructors

		public ViewManager(IViewModelFactory viewModelFactory, IEventAggregator eventAggregator)
			: base(viewModelFactory, eventAggregator)
		{
			eventAggregator.Subscribe<OpenDocumentViewMessage>(this.OpenDocumentView);
			eventAggregator.Subscribe<OpenToolViewMessage>(this.OpenToolView);
		}

		#endregion

		#region Public Methods

		public override void Configure(Type sourceType, Type type)
		{
			this.viewTypes[sourceType] = type;
		}

		#endregion

		#region Methods

		private void OpenDocumentView(OpenDocumentViewMessage message)
		{
			// When several configured base types match, the first in dictionary enumeration order
			// wins, not necessarily the most specific one.
			var viewType = this.viewTypes.FirstOrDefault(kvp => kvp.Key.IsAssignableFrom(message.ConceptType) && typeof(IDocumentViewModel).IsAssignableFrom(kvp.Value)).Value;
			if (viewType == null)
			{
				return;
			}

			foreach (IDocumentViewModel document in this.GetDocuments())
			{
				// Reuse needs the exact view model type and an equal concept; otherwise a new view
				// model is created and given the concept.
				if (document.GetType() == viewType && document.Concept == message.Concept)
				{
					this.ActivateDocument(document);
					return;
				}
			}

			IDocumentViewModel documentViewModel = (IDocumentViewModel)this.ViewModelFactory.CreateViewModel(viewType);
			documentViewModel.Concept = message.Concept;
			this.OpenDocument(documentViewModel);
		}

		private void OpenToolView(OpenToolViewMessage message)
		{
			var viewType = this.viewTypes.FirstOrDefault(kvp => kvp.Key.IsAssignableFrom(message.ConceptType) && typeof(IToolViewModel).IsAssignableFrom(kvp.Value)).Value;
			if (viewType == null)
			{
				return;
			}

			// Tools are shown by view model type only; the message's concept is not passed on.
			this.ShowTool(viewType);
		}

		#endregion
	}
}
