/*
 * Tracks the selected end connections collection and its selected item. When a SelectionChanged
 * message carries an EndConnections object, it becomes the current collection. Its list is then
 * wrapped in a CollectionViewSource whose view is both exposed as EndConsView and stored back on
 * the collection, and the material choices are refreshed. The EndConnections setter keeps one
 * SelectedEndConModified subscription, on the current collection only, and that event re-raises
 * SelectedItem. GetUniqueName derives a name not yet used in the current list.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Libraries.Plugin.ViewModels
{
    public class EndConnectionsViewModel : Observable, IEditSelectedViewModel
    {
        #region Members
        private EndConnections _endCons;
        private EndConnection _selectedItem;
        #endregion
        #region Construction
        public EndConnectionsViewModel()
        {
            SkinList = new List<KeyValuePair<bool, string>>()
            {
                new KeyValuePair<bool, string>(false, "Single skin"),
                new KeyValuePair<bool, string>(true, "Double skin")
            };
        }
        #endregion
        #region Properties
        public Commands.LibrariesCommands Commands { get; set; }

        public List<KeyValuePair<int, string>> MaterialSelectionList { get; private set; }
        #endregion
        #region Event Handlers
        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            try
            {
                // Any other type casts to null: the setter detaches from the old collection, the
                // block below is skipped, and the view source keeps its previous Source.
                EndConnections = selectionChanged.Selected as EndConnections;
                if (_endCons != null)
                {
                    _endCons.Filter = string.Empty;
                    _clViewSourceEndCons.Source = _endCons.EndConnectionList;
                    _endCons.EndConnectionCollectionView = _clViewSourceEndCons.View;
                    MaterialSelectionList = Materials.MaterialSelectionList;
                    RaisePropertyChanged("MaterialSelectionList");
                    RaisePropertyChanged("EndConsView");
                }
                RaisePropertyChanged("EndConnections");
            }
            catch (Exception e)
            {
                // Failures are only logged, so a partly applied selection can remain.
                Console.WriteLine(e.Message);
            }
        }

        private CollectionViewSource _clViewSourceEndCons = new CollectionViewSource();

        public ICollectionView EndConsView
        {
            get
            {
                return _clViewSourceEndCons.View;
            }
        }
        public EndConnections EndConnections
        {
            get
            {
                return _endCons;
            }
            set
            {
                if (_endCons != null)
                {
                    _endCons.SelectedEndConModified -=
                        _endCons_SelectedEndConModified;
                }
                _endCons = value;
                if (_endCons != null)
                {
                    _endCons.SelectedEndConModified +=
                        _endCons_SelectedEndConModified;
                }
            }
        }

        private void _endCons_SelectedEndConModified(object sender, EventArgs e)
        {
            if (SelectedItem != null)
            {
                EndConnection oldSection = SelectedItem;
                // The setter ignores an equal value, so going through null raises two changes and
                // makes bindings re-read the same, now modified, item.
                SelectedItem = null;
                SelectedItem = oldSection;
            }
        }

        public List<KeyValuePair<bool, string>> SkinList { get; }

        /// <summary>
        /// With Bracket and Bracket_1 present, proposing Bracket returns Bracket_2; suffixes attach
        /// to the original proposal, the match is case-sensitive, and EndConnections must be set.
        /// </summary>
        public String GetUniqueName(String proposed)
        {
            String ret = proposed;
            int p = 1;
            while (EndConnections.EndConnectionList.Any(x => x.mName.Equals(ret)))
            {
                ret = proposed + "_" + p++.ToString();
            }
            return ret;
        }

        public EndConnection SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                if (value == _selectedItem)
                    return;
                _selectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }
        #endregion
    }
}
