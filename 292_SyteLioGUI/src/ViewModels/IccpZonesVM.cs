/*
 * Holds the list of ICCP zones and the pool of ICCP anode sections not yet assigned to any zone.
 * The pool is recomputed from the data store after each change: every section flagged as an ICCP
 * anode, minus those found in any zone's AnodeSections. Commands take the target IccpZoneVM as
 * their parameter, hand the per-zone work to it, then refresh the pool. Message-bus notices
 * trigger either a pool refresh or a per-zone cleanup of sections no longer flagged.
 */
namespace SyteLio.GUI.ViewModels
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;

    using SyteLio.GUI.DataAccess;
    using SyteLio.GUI.Logging;
    using SyteLio.GUI.Model.Iccp;
    using SyteLio.GUI.Model.Sections;
    using SyteLio.GUI.Utilities.Messaging;
    using SyteLio.Interfaces;

    using FrazerNash.Utilities.Wpf.Commands;
    using FrazerNash.Utilities.Wpf.MvvM;

    #endregion

    public class IccpZonesVM : ObservableObject
    {
        #region Constructors

        public IccpZonesVM(List<IccpZone> modelIccpZones)
        {
            this.ModelObject = modelIccpZones;
            MessageBus.Instance.Subscribe<MessageBusMsgArgs>(ProcessMessage);
            Initialise();

            DeleteIccpZoneCommand = new RelayCommand(o => DeleteIccpZone(o));
            AddAnodeCommand = new RelayCommand(o => AddAnode(o));
            RemoveSelectedAnodesCommand = new RelayCommand(o => RemoveSelectedAnodes(o));
        }

        #endregion

        #region Private Fields
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(IccpZonesVM));
        /// <summary>
        /// Holds the caller's list itself, not a copy, so zones added or removed by AddIccpZone and
        /// DeleteIccpZone change it in place for the caller too.
        /// </summary>
        private List<IccpZone> ModelObject;

        private ObservableCollection<IccpZoneVM> iccpZones;

        private ObservableCollection<SectionVM> unassignedIccpAnodes;
        #endregion

        #region Public Properties

        public ObservableCollection<IccpZoneVM> IccpZones
        {
            get { return this.iccpZones; }
        }

        public ObservableCollection<SectionVM> UnassignedIccpAnodes
        {
            get { return this.unassignedIccpAnodes; }
            set
            {
                unassignedIccpAnodes = value;
                OnPropertyChanged(() => this.UnassignedIccpAnodes);
            }
        }

        public ICommand DeleteIccpZoneCommand { get; set; }

        public ICommand AddAnodeCommand { get; set; }

        public ICommand RemoveSelectedAnodesCommand { get; set; }

        #endregion

        #region Public Methods
        public void Initialise()
        {
            // Zones must be built before the pool is computed, since
            // GetUnassignedIccpAnodesFromModel reads IccpZones to exclude assigned anodes.
            iccpZones = new ObservableCollection<IccpZoneVM>(from d in ModelObject
                                                      select new IccpZoneVM(d)
            );

            unassignedIccpAnodes = new ObservableCollection<SectionVM>();
            UpdateUnassignedIccpAnodes();

            OnPropertyChanged(() => this.IccpZones);
        }

        private void ProcessMessage(MessageBusMsgArgs msgArgs)
        {
            // Messages with any other name are ignored.
            if (msgArgs.messageName == "UnassignedAnodesChanged") {
                UpdateUnassignedIccpAnodes();
            }
            else if (msgArgs.messageName == "IccpAnodesChanged")
            {
                UpdateIccpZones();
            }
        }

        public void AddIccpZone()
        {
            IccpZone modelZone = new IccpZone();
            ModelObject.Add(modelZone);
            var vmZone = new IccpZoneVM(modelZone);
            iccpZones.Add(vmZone);
            OnPropertyChanged(() => this.IccpZones);
            logger.Info("Iccp Zone {0} added.", vmZone.Name);
        }

        private void DeleteIccpZone(object o)
        {
            // A parameter that is null or not an IccpZoneVM does nothing; the same check guards
            // the other two commands.
            if (o is IccpZoneVM)
            {
                IccpZoneVM zone = o as IccpZoneVM;
                logger.Trace("Deleting ICCP zone {0}.", zone.Name);
                // Removing the zone frees its anodes, so recomputing the pool returns them to
                // UnassignedIccpAnodes.
                ModelObject.Remove(zone.ModelObject_IccpZone);
                iccpZones.Remove(zone);
                UpdateUnassignedIccpAnodes();
                OnPropertyChanged(() => this.UnassignedIccpAnodes);
            }
        }

        private void AddAnode(object o)
        {
            if (o is IccpZoneVM)
            {
                var iccpZone = o as IccpZoneVM;
                logger.Trace("Adding anode(s) to ICCP zone {0}.", iccpZone.Name);
                // The selected wrapper instances themselves move into the zone and are deselected
                // there. The pool is then rebuilt without them, because their sections now belong
                // to the zone.
                ObservableCollection<SectionVM> selectedUnassignedIccpAnodes = UnassignedIccpAnodes.GetSelected<SectionVM>();
                iccpZone.AddAnodes(selectedUnassignedIccpAnodes);
                selectedUnassignedIccpAnodes.DeselectAll<SectionVM>();
                this.UpdateUnassignedIccpAnodes();
            }
        }

        private void RemoveSelectedAnodes(object o)
        {
            if (o is IccpZoneVM)
            {
                var iccpZone = o as IccpZoneVM;
                logger.Trace("Removing anode(s) from ICCP zone {0}.", iccpZone.Name);
                iccpZone.RemoveSelectedAnodes();
                this.UpdateUnassignedIccpAnodes();
            }
        }

        #endregion

        #region Private Methods

        private void UpdateUnassignedIccpAnodes()
        {
            UnassignedIccpAnodes = GetUnassignedIccpAnodesFromModel();
        }

        /// <summary>
        /// Wrappers are created fresh on each call, so matching uses ModelSection.Equals rather
        /// than wrapper identity. Example: flagged sections S1, S2 and S3 with S2 in a zone give a
        /// pool of S1 and S3.
        /// </summary>
        private ObservableCollection<SectionVM> GetUnassignedIccpAnodesFromModel()
        {
            List<SectionVM> sectionVMs = (from d in DataStore.Instance.Sections.ToList().Where(d => d.IsIccpAnode == true)
                                          select new SectionVM(d)
                                         ).ToList();

            foreach (IccpZoneVM iccpZone in IccpZones)
            {
                foreach (SectionVM anode in iccpZone.AnodeSections)
                {
                    sectionVMs.RemoveAll(d => d.ModelSection.Equals(anode.ModelSection));
                }
            }

            return new ObservableCollection<SectionVM>(sectionVMs);
        }

        public void UpdateIccpZones()
        {
            // Each zone drops anodes whose section is no longer flagged; the unassigned pool is
            // not recomputed here.
            foreach (IccpZoneVM iccpZone in IccpZones)
            {
                iccpZone.Update();
            }
        }

        #endregion
    }
}
