/*
 * Holds the selected StiffConnDefaults and the lookup lists its editor binds to. SelectionChanged
 * replaces the held object only when the selection has the matching type. It then announces the
 * object and three of the lists, and SlotTypeList is never announced.
 */
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Libraries.Plugin.ViewModels
{
    public class StiffConnDefaultsViewModel : Observable, IEditSelectedViewModel
    {
        public StiffConnDefaults StiffConnDefaults { get; private set; }

        public List<KeyValuePair<int, string>> MaterialSelectionList => Materials.MaterialSelectionList;

        /// <summary>
        /// Always null, so a binding to it gets no entries.
        /// </summary>
        public List<KeyValuePair<int?, string>> BracketList => null;

        /// <summary>
        /// Null when no current ShipData instance exists. Otherwise it is the tripping-bracket
        /// selection list of that instance's bracket templates, read anew on each access.
        /// </summary>
        public List<KeyValuePair<int?, string>> TrBracketList =>
            ShipData.Plugin.Model.ShipData.CurrentInstance()?.BracketTemplates.SelectionList_TrippingBrackets;

        public List<KeyValuePair<string, string>> SlotTypeList => StaticEnumLists.ListOfPrimarySlotTypes_AsString;


        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            if (selectionChanged.Selected is StiffConnDefaults stiffConnDefaults)
            {
                StiffConnDefaults = stiffConnDefaults;

                RaisePropertyChanged(nameof(StiffConnDefaults));
                RaisePropertyChanged(nameof(BracketList));
                RaisePropertyChanged(nameof(TrBracketList));
                RaisePropertyChanged(nameof(MaterialSelectionList));
            }
        }
    }
}
