/*
 * Binds a design-loads summary model at construction or when a SummaryInputDesignLoadsModel is
 * selected. On refresh, it only asks RudderData to recompute against thisModel and ignores the
 * property name.
 */
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
  public class SummaryInputDesignLoadsViewModel : RudderBaseViewModel<SummaryInputDesignLoadsModel>
  {
    public SummaryInputDesignLoadsViewModel()
    {
    }

    public SummaryInputDesignLoadsViewModel(SummaryInputDesignLoadsModel model)
    {
      Init(model);
    }

    /// <summary> Selection changed of the design loads summary</summary>
    protected override void DoSelectionChanged(SelectionChanged selMessage)
    {
      if (selMessage.Selected is SummaryInputDesignLoadsModel)
        Init(selMessage.Selected as SummaryInputDesignLoadsModel);
    }

    /// <summary> Property Changed of the design loads summary</summary>
    protected override void DoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
    }

    protected override void DoRefresh(string propertyName)
    {
      // The result is discarded, so unlike the coupling view model, no PropertyList notification
      // or error matching follows.
      RudderData.Refresh(thisModel);
    }
  }
}
