/*
 * Keeps an edit view in step with the program's selection. On each selection message it finds the
 * owning RuleCheckAnalyses and publishes it through Analyses with a change notification. It then
 * refills AnalysisList from that object's analyses. When a single analysis was selected, it
 * becomes the parent's selected analysis after the list is filled.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Commands;
using GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Model;

namespace GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.ViewModels
{
    /// <summary>
    /// The edit view of the check analyses: the analyses of the selected RuleCheckAnalyses (or of
    /// the selected analysis' parent), with the shared commands.
    /// </summary>
    public class RCA_ViewModel : INotifyPropertyChanged, IEditSelectedViewModel
    {
        private RuleCheckAnalyses _analyses;

        public RCA_ViewModel(RCA_Commands commands)
        {
            Commands = commands;
        }

        public RCA_Commands Commands { get; }

        public RuleCheckAnalyses Analyses
        {
            get { return _analyses; }
            private set
            {
                _analyses = value;
                OnPropertyChanged(nameof(Analyses));
            }
        }

        /// <summary>The analyses of <see cref="Analyses"/>, refreshed on each selection.</summary>
        public ObservableCollection<SingleAnalysis> AnalysisList { get; } = new ObservableCollection<SingleAnalysis>();

        public event PropertyChangedEventHandler PropertyChanged;

        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            var single = selectionChanged?.Selected as SingleAnalysis;
            // A selected RuleCheckAnalyses is taken directly; a selected SingleAnalysis yields its
            // parent. Anything else, or a null message, yields null.
            var analyses = selectionChanged?.Selected as RuleCheckAnalyses ?? single?.GetParent() as RuleCheckAnalyses;
            Analyses = analyses;
            // Cleared before the null check, so a selection without analyses leaves an empty list
            // rather than stale entries.
            AnalysisList.Clear();
            if (analyses == null)
            {
                return;
            }
            // The list is refilled in place rather than replaced, because the property has no
            // setter and bound views keep the same instance.
            foreach (var analysis in analyses.Analyses)
            {
                AnalysisList.Add(analysis);
            }
            // Set after filling, so the selected item is already in the list.
            if (single != null)
            {
                analyses.SelectedAnalysis = single;
            }
        }

        private void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
