/*
 * Base view model for a document that shows one concept. The constructor subscribes to
 * workspace-changed, concept-added and deleting-concept messages through the event aggregator and
 * keeps the subscription tokens. Close uses those tokens to unsubscribe before asking the view
 * manager to close the document. Assigning Concept moves the PropertyChanged handler from the old
 * concept to the new one, and that handler copies the concept's Name into Title. The document
 * closes itself when a workspace is removed, or when a concept being deleted lists the current
 * concept among its GetDescendants(true) results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public abstract class DocumentViewModel : ContentViewModel, IDocumentViewModel
    {
        private IConcept concept;
        private readonly IEventAggregator eventAggregator;
        protected readonly IViewManager ViewManager;
        private IList<SubscriptionToken> subscriptionTokens = new List<SubscriptionToken>();

        protected DocumentViewModel(ILocalizationService localizationService, IViewManager viewManager, IEventAggregator eventAggregator) : base (localizationService)
        {
            ViewManager = viewManager;
            this.eventAggregator = eventAggregator;

            // The handlers are virtual and are captured as delegates, so overrides in derived
            // classes receive the messages.
            Subscribe<WorkspaceChangedMessage>(HandleWorkspaceChanged);
            Subscribe<ConceptAddedMessage>(HandleConceptAdded);
            Subscribe<DeletingConceptMessage>(HandleDeletingConcept);
        }

        public ICommand CloseCommand { get; set; }

        public IConcept Concept
        {
            get { return concept; }
            set
            {
                var oldValue = concept;
                // oldValue is captured first because SetValue overwrites the field through ref;
                // the handler swap runs only when SetValue returns true.
                if (SetValue(ref concept, value, () => Concept))
                {
                    OnConceptChanged(oldValue, value);
                }
            }
        }
        public override bool CanClose( )
        {
            return true;
        }

        /// <summary>
        /// Convenience method that subscribes to the executing message's event when the eventAggregator is not null.
        /// </summary>
        protected void Subscribe<TMessage>(Action<TMessage> actionToPerform)
        {
            // Without an aggregator no token is stored, so Close later iterates an empty list and
            // never touches the null aggregator.
            if (eventAggregator == null)
                return;

            subscriptionTokens.Add(eventAggregator.Subscribe(actionToPerform));
        }

        /// <summary>
        /// Convenience method that unsubscribes all of the executing editor's subscriptions and closes the executing editor.
        /// </summary>
        protected void Close()
        {
            // Unsubscribing before closing stops message handlers from running for a document that
            // has been closed.
            subscriptionTokens.ForEach(x => eventAggregator.Unsubscribe(x));
            ViewManager.CloseDocument(this);
        }

        protected virtual void ConceptPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The property name is compared against IConcept.Name through an expression rather
            // than a string literal; Title reads the field, which holds the concept currently
            // attached.
            if (ExpressionUtilities.Equals<IConcept, string>(propertyChangedEventArgs.PropertyName, x => x.Name))
            {
                Title = concept.Name;
            }
        }

        protected virtual void HandleConceptAdded(ConceptAddedMessage message)
        {}

        protected virtual void HandleDeletingConcept(DeletingConceptMessage message)
        {
            var concept = message.Concept;
            // The local concept hides the field; the check uses the Concept property, and == on
            // interfaces compares references.
            if (concept.GetDescendants(true).Any(c => c == Concept))
            {
                Close();
            }
        }

        protected virtual void HandleWorkspaceChanged(WorkspaceChangedMessage message)
        {
            // Any Removed action closes this document; the message is not checked for which
            // workspace was removed.
            if (message.Action == WorkspaceChangeAction.Removed)
            {
                Close();
            }
        }

        protected virtual void OnConceptChanged(IConcept oldValue, IConcept newValue)
        {
            var oldEntinity = oldValue as INotifyPropertyChanged;
            if (oldEntinity != null)
            {
                // Detaching the old concept keeps later renames of it from overwriting this
                // document's Title.
                oldEntinity.PropertyChanged -= ConceptPropertyChanged;
            }
            var newEntity = newValue as INotifyPropertyChanged;
            if (newEntity != null)
            {
                newEntity.PropertyChanged += ConceptPropertyChanged;
            }
        }
    }
}
