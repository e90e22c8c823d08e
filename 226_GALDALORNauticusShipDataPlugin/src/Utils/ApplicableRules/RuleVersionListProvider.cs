/*
 * Builds and caches a sorted map from rule-edition values to short texts for the rule category
 * currently selected in the view model, and rebuilds it only when that category changes.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules
{
    public class RuleVersionListProvider
    {
        private readonly IApplicableRulesViewModel _applicableRulesViewModel;
        private RuleCategory _generatedForCategory;
        private SortedList<int, string> _ruleVersionList;

        public RuleVersionListProvider(IApplicableRulesViewModel applicableRulesViewModel)
        {
            _applicableRulesViewModel = applicableRulesViewModel;
        }

        /// <summary>
        /// The first call always builds because the list starts null. Later calls return the same
        /// instance until RuleCategory differs from the category last built for. A rebuild assigns
        /// a new list, so references handed out earlier keep the old contents.
        /// </summary>
        public SortedList<int, string> CreateVersionList()
        {
            var category = _applicableRulesViewModel.ApplicableRules;
            var categoryHasChanged = _generatedForCategory != category.RuleCategory;

            if (_ruleVersionList != null && !categoryHasChanged)
                return _ruleVersionList;

            _generatedForCategory = category.RuleCategory;

            var editions = new RuleEditionsHandler(category.RuleCategory);

            _ruleVersionList = new SortedList<int, string>();
            for (var i = 0; i < editions.Count; i++)
            {
                var id = editions.TypeFromIndex(i);
                // Keys are edition values, so the list is ordered by value. If two positions share
                // a value, the later text overwrites the earlier one.
                _ruleVersionList[id] = editions.ShortText(i);
            }
            return _ruleVersionList;
        }
    }
}
