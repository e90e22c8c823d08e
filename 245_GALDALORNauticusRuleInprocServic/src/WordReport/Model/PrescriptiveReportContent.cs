/*
 * Represents one checkable option in a prescriptive report content list, and each setter raises a
 * change notice only when its value actually changes. Through Parent, an option reaches its
 * sibling list, and IsChecked uses that list to keep dependent options in step. Checking
 * optListComp enables optCrossSectCompOnly. The three rule options together decide whether
 * optRuleReq is checked. Disabling an option saves its check state and clears it, and enabling it
 * again restores the saved state.
 */
using System;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using Observable = GALDALOR.Commons.Plugin.Model.Observable;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.Model
{
    public class PrescriptiveReportContent : Observable
    {
        // private fields
        private string _id = string.Empty;
        private bool _inSummary;
        private bool _inDetailed = true;
        private bool _isChecked;
        private bool _isEnabled = true;
        private bool _isItem = true;
        private bool _doNotDisplay;
        /// <summary>
        /// Holds the check state saved at the last disable; it starts false and is read only when
        /// the option is enabled again.
        /// </summary>
        private Boolean _cache;
        private string _name = string.Empty;


        //Public properties
        public ObservableList<PrescriptiveReportContent> Parent { get; set; }

        public string Id
        {
            get => _id;
            set
            {
                if (value == _id) return;
                _id = value;
                RaisePropertyChanged(nameof(Id));
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                if (value == _isEnabled) return;
                _isEnabled = value;
                RaisePropertyChanged(nameof(IsEnabled));
                // The assignment goes through the IsChecked setter, so disabling one of the three
                // rule options can also uncheck optRuleReq.
                if (!value)
                {
                    _cache = IsChecked; //Store IsChecked to make use of it when IsEnabled is set to true again.
                    IsChecked = false;
                }
                else
                {
                    IsChecked = _cache; // If IsEnabled is set back to true, set IsChecked back to _cache
                }
            }
        }

        public bool InSummary
        {
            get => _inSummary;
            set
            {
                if (value == _inSummary) return;
                _inSummary = value;
                RaisePropertyChanged(nameof(InSummary));
            }
        }

        public bool InDetailed
        {
            get => _inDetailed;
            set
            {
                if (value == _inDetailed) return;
                _inDetailed = value;
                RaisePropertyChanged(nameof(InDetailed));
            }
        }

        public bool IsItem
        {
            get => _isItem;
            set
            {
                if (value == _isItem) return;
                _isItem = value;
                RaisePropertyChanged(nameof(IsItem));
            }
        }

        public bool DoNotDisplay
        {
            get => _doNotDisplay;
            set
            {
                if (value == _doNotDisplay) return;
                _doNotDisplay = value;
                RaisePropertyChanged(nameof(DoNotDisplay));
            }
        }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                if (value == _isChecked)
                    return;
                _isChecked = value;
                RaisePropertyChanged(nameof(IsChecked));
                // Parent must contain optCrossSectCompOnly, or First throws; that option is
                // enabled exactly while this one is checked.
                if (Id == "optListComp")
                {
                    var childCheck = Parent.First(item => item.Id == "optCrossSectCompOnly");
                    childCheck.IsEnabled = value;
                }

                // optRuleReq becomes checked when any of the three is checked, and unchecking the
                // last of them unchecks it; all four Ids must be in Parent.
                if (Id == "optStrucRuleReq" || Id == "optRuleReqRes" || Id == "optConnStrRes")
                {
                    var parentCheck = Parent.First(item => item.Id == "optRuleReq");
                    parentCheck.IsChecked = Parent.First(item => item.Id == "optStrucRuleReq").IsChecked ||
                                            Parent.First(item => item.Id == "optRuleReqRes").IsChecked ||
                                            Parent.First(item => item.Id == "optConnStrRes").IsChecked;
                }
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                if (value == _name) return;
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }
    }

}
