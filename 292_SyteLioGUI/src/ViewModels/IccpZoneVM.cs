/*
 * Presents one ICCP zone to the view and keeps two kinds of list in step. The zone's model lists
 * of anode sections and electrodes are mirrored by observable lists of SectionVM and ElectrodeVM
 * wrappers built from them. Each edit changes the model list and the wrapper list together, then
 * raises a change notice for the bound property. Anode adds and selection-based removals are
 * driven from IccpZonesVM, which then rebuilds its unassigned list, and Update drops anodes whose
 * section is no longer flagged as an ICCP anode.
 */
using System.Collections.Generic;

namespace SyteLio.GUI.ViewModels
{
    #region Using Directives

    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;

    using SyteLio.GUI.Logging;
    using SyteLio.GUI.Model.Iccp;
    using SyteLio.Interfaces;

    using FrazerNash.Utilities.Wpf.Commands;
    using FrazerNash.Utilities.Wpf.MvvM;

    #endregion

    public class IccpZoneVM : ObservableObject
    {
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(IccpZoneVM));

        #region Properties
        public IccpZone ModelObject_IccpZone { get; set; }

        public ICommand RemoveSelectedAnodesCommand { get; set; }

        public ICommand AddElectrodeCommand { get; set; }

        public ICommand DeleteSelectedElectrodesCommand { get; set; }

        private ObservableCollection<SectionVM> anodeSections;

        private ObservableCollection<ElectrodeVM> electrodes;

        private PotentialVM potential;

        public string Name
        {
            get { return ModelObject_IccpZone.Name; }
            set
            {
                ModelObject_IccpZone.Name = value;
                OnPropertyChanged(() => Name);
            }
        }

        public double AnodeCurrent
        {
            get { return ModelObject_IccpZone.AnodeCurrent; }
            set
            {
                ModelObject_IccpZone.AnodeCurrent = value;
                OnPropertyChanged(() => AnodeCurrent);
            }
        }
        public double AnodeOffset
        {
            get { return ModelObject_IccpZone.AnodeOffset; }
            set
            {
                ModelObject_IccpZone.AnodeOffset = value;
                OnPropertyChanged(() => AnodeOffset);
            }
        }
        public double AnodeGain
        {
            get { return ModelObject_IccpZone.AnodeGain; }
            set
            {
                ModelObject_IccpZone.AnodeGain = value;
                OnPropertyChanged(() => AnodeGain);
            }
        }

        public ObservableCollection<SectionVM> AnodeSections
        {
            get { return anodeSections; }
        }

        public ObservableCollection<ElectrodeVM> Electrodes
        {
            get { return electrodes; }
        }
        #endregion

        public PotentialVM Potential
        {
            get
            {
                return potential;
            }
            set
            {
                potential = value;
                OnPropertyChanged(() => Potential);
            }
        }
        #region Constructors

        public IccpZoneVM(IccpZone zone)
        {
            ModelObject_IccpZone = zone;

            // The commands only capture this instance, so creating them before the wrapper lists
            // exist is fine; they read the lists when invoked.
            InitialiseCommands();

            electrodes = new ObservableCollection<ElectrodeVM>(from d in ModelObject_IccpZone.Electrodes
                                                               select new ElectrodeVM(d)
            );

            anodeSections = new ObservableCollection<SectionVM>(from d in ModelObject_IccpZone.Anodes
                                                                select new SectionVM(d)
            );

            Potential = new PotentialVM(zone.Potential);

            // The element count is logged here only for a zone that starts with anodes.
            if (ModelObject_IccpZone.Anodes.Count > 0) {
                logger.Info("Iccp zone {0}. Total elements in zone = {1}.", Name, ModelObject_IccpZone.AnodesElementsCount());
            }
        }

        private void InitialiseCommands()
        {
            RemoveSelectedAnodesCommand = new RelayCommand(o => RemoveSelectedAnodes());
            AddElectrodeCommand = new RelayCommand(o => AddElectrode());
            DeleteSelectedElectrodesCommand = new RelayCommand(o => DeleteSelectedElectrodes());
        }

        #endregion

        #region IccpZone Method Implementations

        /// <summary>
        /// Builds a new model list from the old anodes plus the given wrappers' sections, and a new
        /// observable collection holding the same wrapper instances. Because the collection object
        /// is replaced, the AnodeSections notice is what makes bindings pick up the new instance.
        /// Nothing removes duplicates, so a section already in the zone would appear twice.
        /// </summary>
        public void AddAnodes(ObservableCollection<SectionVM> selectedUnassignedIccpAnodes)
        {
            ModelObject_IccpZone.Anodes = ModelObject_IccpZone.Anodes.Concat(
                from d in selectedUnassignedIccpAnodes
                select d.ModelSection)
                .ToList();

            anodeSections = new ObservableCollection<SectionVM>(anodeSections.Concat(selectedUnassignedIccpAnodes));
            OnPropertyChanged(() => AnodeSections);

            logger.Info("Iccp zone {0}. Total elements in zone = {1}.", Name, ModelObject_IccpZone.AnodesElementsCount());
        }

        public void RemoveSelectedAnodes()
        {
            // Model entries are removed first because the match is built from the selection still
            // held in anodeSections. Once RemoveSelected runs, those wrappers are gone and their
            // sections could no longer be matched in the model.
            ModelObject_IccpZone.Anodes.RemoveAll(item => (from d in anodeSections.GetSelected<SectionVM>()
                                           select d.ModelSection).ToList().Contains(item));

            anodeSections.RemoveSelected<SectionVM>();
            OnPropertyChanged(() => AnodeSections);

            logger.Info("Iccp zone {0}. Total elements in zone = {1}.", Name, ModelObject_IccpZone.AnodesElementsCount());
        }

        public void RemoveAllAnodes()
        {
            // Clears both lists without logging the element count, unlike the other anode edits.
            ModelObject_IccpZone.Anodes.Clear();
            anodeSections.Clear();
            OnPropertyChanged(() => AnodeSections);
        }

        private void AddElectrode()
        {
            // A new default Electrode is added to the model and wrapped at once, so the two lists
            // stay the same length.
            Electrode electrode = new Electrode();
            ModelObject_IccpZone.Electrodes.Add(electrode);
            electrodes.Add(new ElectrodeVM(electrode));
            OnPropertyChanged(() => Electrodes);
        }

        private void DeleteSelectedElectrodes()
        {
            // As with anodes, the model removal reads the current selection, so it must come
            // before RemoveSelected.
            ModelObject_IccpZone.Electrodes.RemoveAll(item => (from d in electrodes.GetSelected<ElectrodeVM>()
                                                     select d.ModelElectrode).Contains(item));
            electrodes.RemoveSelected<ElectrodeVM>();
            OnPropertyChanged(() => Electrodes);
        }

        #endregion

        public void Update()
        {
            // Walks backwards so RemoveAt doesn't shift entries not yet visited. With sections [A
            // flagged, B not, C not], i = 2 removes C, i = 1 removes B and i = 0 keeps A, raising
            // a notice for each removal.
            for (int i = AnodeSections.Count - 1; i >= 0; i--)
                if (AnodeSections[i].IsIccpAnode == false)
                {
                    ModelObject_IccpZone.Anodes.Remove(AnodeSections[i].ModelSection);
                    AnodeSections.RemoveAt(i);
                    OnPropertyChanged(()=> AnodeSections);
                }
        }
    }
}
