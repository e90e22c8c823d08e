/*
 * Contract for a rule diagram control: the host loads a rulebase with its manager, then redraws,
 * zooms, prints or shows an overview, reads or sets the selected rules, style and filter, and
 * listens for edit and selection-change events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GALDALOR.BRIX.Rules.Win.GraphViewer
{
    public interface IRuleGraphInterface
    {
        void LoadRulebase(Rulebase rb, RulebaseManager rbm);
        event EventHandler OnRuleEdit;
        event EventHandler OnRuleSelectionChange;
        void RefreshRuleDiagram();
        void DisplaySelection(List<Rule> selectedRules);
        void ZoomIn();
        void ZoomOut();
        void ZoomToExtents();

        void ShowOverview();
        void Print();
        void PrintPreview();

        //Publicly available to any ruleGraphControl
        GraphStyle SelectedGraphStyle { get; set; }
        FilterType SelectedFilterType { get; set; }
        List<Rule> SelectedRules { get; }

        Brush PrivateRuleColour { get; set; }
    }
}
