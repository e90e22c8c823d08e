/*
 * Options dialog that lists the option pages supplied by the options view service, shows the view
 * registered for the selected page, and on submit saves every page and announces the change. The
 * pages are the keys of a map from page view model to view, ordered with "General" first and the
 * rest by name.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu
{
    public class OptionsViewModel :
    DialogViewModel
  {
    private readonly IOptionsViewService optionsViewService;
    private readonly IEventAggregator eventAggregator;
    private ObservableCollection<IOptionsEntryViewModel> optionsEntries;
    private IOptionsEntryViewModel selectedEntry;
    /// <summary>
    /// Keys are the page view models; View looks up the selected page's view here.
    /// </summary>
    private IDictionary<IOptionsEntryViewModel, object> entryViews;

    public OptionsViewModel(IOptionsViewService optionsViewService, IEventAggregator eventAggregator) : base(false)
    {
      this.optionsViewService = optionsViewService;
      this.eventAggregator = eventAggregator;
      Title = "Options";
      Width = 800.0;
      Height = 750.0;
      MinWidth = 600.0;
      MinHeight = 300.0;
      InitializeOptionsEntries();
    }

    public ObservableCollection<IOptionsEntryViewModel> OptionsEntries
    {
      get
      {
        return optionsEntries;
      }
    }

    public IOptionsEntryViewModel SelectedEntry
    {
      get
      {
        return selectedEntry;
      }
      set
      {
        if (selectedEntry == value)
          return;
        selectedEntry = value;
        OnPropertyChanged("SelectedEntry");
        // View is derived from the selection, so both notifications are needed.
        OnPropertyChanged("View");
      }
    }

    public object View
    {
      get
      {
        if (selectedEntry == null)
          return null;
        // The selected entry must be a key of entryViews, otherwise the indexer throws
        // KeyNotFoundException.
        return entryViews[selectedEntry];
      }
    }

    public override void Submit()
    {
      // The base submit runs first, then each page saves, then PreferencesChangedMessage tells
      // listeners to reload.
      base.Submit();
      foreach (IOptionsEntryViewModel optionsEntry in OptionsEntries)
        optionsEntry.Save();
      eventAggregator.Publish<PreferencesChangedMessage>(new PreferencesChangedMessage());
    }

    protected override bool CanSubmit()
    {
      // With no entries All returns true, so submit is allowed.
      return OptionsEntries.All(x => x.CanSave());
    }

    private void InitializeOptionsEntries()
    {
      entryViews = optionsViewService.GetOptionsEntryViews();
      ICollection<IOptionsEntryViewModel> keys = entryViews.Keys;
      // Names Hull, General, Depot come out as General, Depot, Hull; several pages named "General"
      // would all come first in key order.
      var orderedEnumerable = keys.Where(x => x.Name == "General").Concat(keys.Where(x => x.Name != "General").OrderBy(x => x.Name));
      optionsEntries = new ObservableCollection<IOptionsEntryViewModel>(orderedEnumerable);
      // Null when the service returns no pages, in which case View also returns null.
      selectedEntry = optionsEntries.FirstOrDefault();
    }
  }
}
