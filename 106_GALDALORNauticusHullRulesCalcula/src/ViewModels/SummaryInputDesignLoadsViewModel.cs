/*
 * View model for the design-load input summary: it initialises from a selected
 * SummaryInputDesignLoadsModel, ignores property-change notifications, and on refresh only
 * forwards to RulesData.Refresh.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;


namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    public class SummaryInputDesignLoadsViewModel : RulesBaseViewModel<SummaryInputDesignLoadsModel>
    {
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is SummaryInputDesignLoadsModel)
            {
                Init(selMessage.Selected as SummaryInputDesignLoadsModel);
            }
        }

        protected override void DoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        protected override void DoRefresh(string propertyName)
        {
            // The boolean result is discarded, so unlike RulesS11ASigPermViewModel no PropertyList
            // change is raised and no validation runs.
            RulesData.Refresh(thisModel, propertyName);
        }

        public SummaryInputDesignLoadsViewModel()
        {
        }

        public SummaryInputDesignLoadsViewModel(SummaryInputDesignLoadsModel model)
        {
            Init(model);
        }
    }
}
