/*
 * Shows and edits one description shared by the currently selected concepts. Selection, workspace
 * and property-change messages from the event aggregator replace or clear SelectedConcepts, or
 * raise a change notification for ConceptDescription. ConceptDescription reads across the whole
 * selection and writes to every selected concept.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
  /// <summary>
  /// Represents a tool view model for descriptin tool view.
  /// </summary>
  public class DescriptionViewModel : ToolViewModel
  {
    private enum LocalizationKeys
    {
      [Description("Description")]
      Title,
    }

    /// <summary>
    /// Holds the array built in HandleSelectionChanged, or null when the workspace has closed or
    /// nothing was set.
    /// </summary>
    private IEnumerable<IConcept> selectedConcepts;

    /// <summary>
    /// Initializes a new instance of the <see cref="DescriptionViewModel"/> class.
    /// </summary>
    public DescriptionViewModel(ILocalizationService localizationService, IEventAggregator eventAggregator)
      : base(localizationService)
    {
      Title = this.GetLocalizedString(LocalizationKeys.Title);

      // With no aggregator, nothing is subscribed, and the selection only changes when
      // SelectedConcepts is set directly.
      if (eventAggregator != null)
      {
        eventAggregator.Subscribe<SelectionChangedMessage>(HandleSelectionChanged);
        eventAggregator.Subscribe<WorkspaceChangedMessage>(HandleWorkspaceChanged);
        eventAggregator.Subscribe<PropertyChangedMessage>(HandlePropertyChanged);
      }
    }

    /// <summary>
    /// Gets or sets the concept descritpion.
    /// </summary>
    public string ConceptDescription
    {
      get
      {
        if (SelectedConcepts == null)
        {
          return null;
        }
        string description = null;
        foreach (var concept in SelectedConcepts.Cast<Concept>())
        {
          // Returns null as soon as two concepts disagree, so mixed selections show no text. For
          // example, descriptions "A","A" give "A", and "A","B" give null. An empty selection also
          // gives null.
          if (description != null && !string.Equals(concept.Description, description))
          {
            return null;
          }
          description = concept.Description ?? string.Empty;
        }
        return description;
      }

      set
      {
        if (SelectedConcepts == null)
        {
          return;
        }
        // Cast throws InvalidCastException if any selected item is not a Concept; the same holds
        // in the getter.
        foreach (var concept in SelectedConcepts.Cast<Concept>())
        {
          concept.Description = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets the selected concepts.
    /// </summary>
    public IEnumerable<IConcept> SelectedConcepts
    {
      get { return selectedConcepts; }
      set
      {
        // Arrays compare by reference, so each new array from a selection message raises both
        // notifications.
        if (Equals(selectedConcepts, value))
        {
          return;
        }
        selectedConcepts = value;
        RaisePropertyChanged("SelectedConcepts");
        // ConceptDescription is derived from the selection, so it must be refreshed whenever the
        // selection changes.
        RaisePropertyChanged("ConceptDescription");
      }
    }

    private void HandleSelectionChanged(SelectionChangedMessage msg)
    {
      SelectedConcepts = msg.GetSelectedConcepts().ToArray();
    }

    private void HandleWorkspaceChanged(WorkspaceChangedMessage msg)
    {
      if (msg.Action == WorkspaceChangeAction.Closed)
      {
        SelectedConcepts = null;
      }
    }

    private void HandlePropertyChanged(PropertyChangedMessage message)
    {
      // Reacts to a Description change on any concept, not only the selected ones, and simply
      // re-reads the getter.
      if (ExpressionUtilities.Equals<Concept, string>(message.Arguments.PropertyName, x => x.Description))
      {
        RaisePropertyChanged("ConceptDescription");
      }
    }
  }
}
