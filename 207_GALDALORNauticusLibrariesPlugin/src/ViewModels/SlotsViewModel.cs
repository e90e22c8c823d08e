/*
 * Exposes the selected Slots library, its lookup lists and a template-visibility flag to bound
 * views. SelectionChanged is the entry point: it stores the selection, clears its filter and sets
 * ShowSlotTemplates, and only then announces the affected properties. GetUniqueName reads
 * Slots.SlotList, so a Slots must already have been stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.Libraries.Plugin.ViewModels
{
    public class SlotsViewModel : GALDALOR.Commons.ModelCore.Observable, IEditSelectedViewModel
    {
        #region Konstruktor
        public SlotsViewModel()
        {
            _clViewSourceSlots = new CollectionViewSource();
        }

        #endregion Konstruktor

        /// <summary>
        /// Holds a collection for connection types for slots
        /// </summary>
        public List<KeyValuePair<Slot.ConnectionType, string>> ConnectionTypes { get; set; } =
            new List<KeyValuePair<Slot.ConnectionType, string>>
            {
                new KeyValuePair<Slot.ConnectionType, string>(Slot.ConnectionType.None, "None"),
                new KeyValuePair<Slot.ConnectionType, string>(Slot.ConnectionType.CollarPlate, "Collar plate"),
                new KeyValuePair<Slot.ConnectionType, string>(Slot.ConnectionType.Direct, "Direct")
            };

        /// <summary>
        /// Holds a collection for profile types for slots
        /// </summary>
        public List<KeyValuePair<Slot.ProfileType, string>> ProfileTypes { get; set; } =
            new List<KeyValuePair<Slot.ProfileType, string>>
            {
            new KeyValuePair<Slot.ProfileType, string>(Slot.ProfileType.Undefined, ""),
            new KeyValuePair<Slot.ProfileType, string>(Slot.ProfileType.I, "I"),
            new KeyValuePair<Slot.ProfileType, string>(Slot.ProfileType.L, "L"),
            new KeyValuePair<Slot.ProfileType, string>(Slot.ProfileType.T, "T"),
            new KeyValuePair<Slot.ProfileType, string>(Slot.ProfileType.HP, "HP")
            };

        /// <summary>
        /// Holds object information
        /// </summary>
        private Slots _slots;

        /// <summary>
        /// Read from the static Materials list on each access. Announcing this name in
        /// SelectionChanged therefore makes bindings fetch the list's current contents.
        /// </summary>
        public List<KeyValuePair<int, string>> MaterialSelectionList => Materials.MaterialSelectionList;

        /// <summary>
        /// Holds the reference to the workspace service
        /// </summary>
        private readonly IWorkspaceService _workspaceService =
            ServiceContainer.Current.Resolve<IWorkspaceService>();

        /// <summary>
        /// Takes over the selected slots on which element data need to be fetched
        /// </summary>
        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            try
            {
                // A selection of another type sets _slots to null. Because the block below is then
                // skipped, no change is announced in that case.
                _slots = selectionChanged.Selected as Slots;

                if (_slots != null)
                {
                    // The filter is cleared each time a Slots is selected, so its list starts
                    // unfiltered.
                    _slots.Filter = string.Empty;

                    // True only when a workspace instance exists and its help context equals
                    // "3_34". The null-conditional makes a missing instance yield false.
                    ShowSlotTemplates = PluginWorkspace.CurrentInstance()?.SelectionContext.CurrentHelpContext == "3_34";
                    
                    RaisePropertyChanged(nameof(MaterialSelectionList));
                    RaisePropertyChanged(nameof(Slots));
                    RaisePropertyChanged(nameof(ShowSlotTemplates));
                }
            }
            catch (Exception exp)
            {
                // Any exception is written to the console and swallowed, so the caller never sees
                // it, and the properties may be left partly updated.
                Console.WriteLine(exp.Message);
            }
        }

        /// <summary>
        /// Compare equality with new items added.
        /// </summary>
        /// <param name="proposed">String</param>
        /// <returns>String with _#</returns>
        internal string GetUniqueName(string proposed)
        {
            // Example: with "Slot" and "Slot_1" present, a proposal of "Slot" tries "Slot", then
            // "Slot_1", and returns "Slot_2". The suffix is always added to the original text,
            // never to an earlier attempt, and the match is case-sensitive.
            var ret = proposed;
            var i = 1;

            while (Slots.SlotList.Any(x => x.mItem.Equals(ret)))
            {
                ret = proposed + "_" + i++;
            }

            return ret;
        }

        /// <summary>
        /// Holds CollectionViewSource for Slots
        /// </summary>
        private CollectionViewSource _clViewSourceSlots;

        /// <summary>
        /// Setting this property announces nothing; only SelectionChanged does.
        /// </summary>
        public Slots Slots
        {
            get { return _slots; }
            set { _slots = value; }
        }

        public bool ShowSlotTemplates { get; private set; }
    }
}
