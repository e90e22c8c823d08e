/*
 * Lets the user pick the relative-displacement set an analysis uses, storing the chosen id under
 * "RelDispl" in the analysis properties. The choice list is rebuilt from the default entries, with
 * the CSIS facade's displacements inserted before the last default entry. The constructor builds
 * the list, then publishes the current selection through the event aggregator. The setter ignores
 * the import entry's id. Instead, the import dialog's callback rebuilds the list and selects the
 * entry just before the last.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using ActiproSoftware.Windows.Extensions;
    using global::GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Commands;
    using global::GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model.Properties;
    using global::GALDALOR.Commons.ModelCore;
    using global::GALDALOR.Commons.StructuralModel.Analyses.Interfaces;
    using global::GALDALOR.Nauticus.CrossSection.Plugin.Model;
    using global::GALDALOR.Nauticus.RuleInprocService.Messages;
    using global::GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;
    using global::GALDALOR.Sesam.Commons.ApplicationCore;

    public class RelativeDisplacementsViewModel : Observable
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly CrossSectionPart _crossSectionPart;
        private readonly IAnalysisProperties _properties;
        private readonly List<IRelativeDisplacementEntry> _defaultDisplacementEntries;
        private readonly ObservableCollection<IRelativeDisplacementEntry> _availableDisplacements;

        /// <summary>
        /// Starts as an empty delegate so the setter can raise it without a null check.
        /// </summary>
        public event Action SelectedDisplacementChanged = () => { };

        public RelativeDisplacementsViewModel(
            IEventAggregator eventAggregator,
            CrossSectionPart crossSectionPart,
            IAnalysisProperties properties,
            List<IRelativeDisplacementEntry> defaultDisplacementEntries)
        {
            _eventAggregator = eventAggregator;
            _crossSectionPart = crossSectionPart;
            _properties = properties;
            _defaultDisplacementEntries = defaultDisplacementEntries;
            _availableDisplacements = new ObservableCollection<IRelativeDisplacementEntry>();

            UpdateRelativeDisplacements();

            TryLoadSinRelativeDisplacementsFor(SelectedDisplacementId);
        }

        private void UpdateRelativeDisplacements()
        {
            // Cleared and refilled in place, so anything bound to AvailableDisplacements keeps the
            // same collection instance.
            _availableDisplacements.Clear();
            _availableDisplacements.AddRange(_defaultDisplacementEntries);
            using (var csisFacade = CsisFileResultsFacade.GetInstance())
            {
                // Needs at least one default entry. With defaults [A, Import] and facade entries
                // [X, Y], inserting at Count - 1 = 1 gives [A, X, Y, Import].
                _availableDisplacements.InsertRange(AvailableDisplacements.Count - 1, csisFacade.Displacements);
            }

            // When the stored id is absent from the list, for example null, the first entry is
            // selected through the setter, which also stores and publishes it.
            if (_availableDisplacements.All(a => a.Id != SelectedDisplacementId))
            {
                SelectedDisplacementId = _availableDisplacements.First().Id;
            }
        }

        public ObservableCollection<IRelativeDisplacementEntry> AvailableDisplacements => _availableDisplacements;

        [ReadOnly(false)]
        public string SelectedDisplacementId
        {
            get => (string)_properties["RelDispl"];
            set
            {
                // The import placeholder is never stored as a selection;
                // ShowImportNewRelativeDisplacementDialog opens the dialog instead.
                if (value == ImportNewRelativeDisplacement.StaticId)
                {
                    return;
                }

                _properties["RelDispl"] = value;
                SelectedDisplacementChanged();
                // The new id is stored before publishing, so subscribers reading the properties
                // see the same selection.
                TryLoadSinRelativeDisplacementsFor(value);
                RaisePropertyChanged(nameof(SelectedDisplacementId));
            }
        }

        private void TryLoadSinRelativeDisplacementsFor(string displacementId)
        {
            if (displacementId == null)
            {
                return;
            }

            // First throws if no available entry has this id.
            _eventAggregator.Publish(new SelectedRelativeDisplacementChanged(AvailableDisplacements.First(a => a.Id == displacementId)));
        }

        public void ShowImportNewRelativeDisplacementDialog()
        {
            // Makes bound editors re-read the stored id, then publishes null so subscribers drop
            // the current selection while the dialog is open.
            RaisePropertyChanged(nameof(SelectedDisplacementId));
            _eventAggregator.Publish(new SelectedRelativeDisplacementChanged(null));
            var openAnewRelativeDisplacement = new OpenNewRelativeDisplacementsDialog(_crossSectionPart, OnInportRelativeDisplacement);
            openAnewRelativeDisplacement.OpenDialog();
        }

        private void OnInportRelativeDisplacement()
        {
            UpdateRelativeDisplacements();
            // Selects the entry just before the last one; in [A, X, Y, Import] that is Y, the last
            // facade entry.
            SelectedDisplacementId = AvailableDisplacements[AvailableDisplacements.Count - 2].Id;
        }
    }
}
