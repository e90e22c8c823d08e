/*
 * Feeds the bracket property view with the Brackets object being edited, the material choice lists
 * and four flags that pick which sections are visible. SelectionChanged sets these from whether
 * the selection is a Brackets or a TrippingBrackets item, then raises change notifications by
 * name, because the properties are plain auto-properties.
 */
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Libraries.Plugin.ViewModels
{
    public class BracketsViewModel : Observable, IEditSelectedViewModel
    {
        public List<KeyValuePair<int, string>> MaterialSelectionList
        {
            get { return ShipData.Plugin.Model.Materials.MaterialSelectionList; }
        }

        /// <summary>
        /// A new list is built on each read with a leading (null, empty) entry so a binding can
        /// show "no material". For example, a source list of (1,"A") gives [(null,""), (1,"A")].
        /// </summary>
        public List<KeyValuePair<int?, string>> NullableMaterialSelectionList
        {
            get
            {
                var mat = new List<KeyValuePair<int?, string>> {new KeyValuePair<int?, string>(null, string.Empty)};
                foreach (var mtl in MaterialSelectionList)
                {
                    mat.Add(new KeyValuePair<int?, string>(mtl.Key, mtl.Value));
                }
                return mat;
            }
        }

        /// <summary>
        /// Selections of any other type leave the current bracket and flags unchanged.
        /// </summary>
        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            var bracket = selectionChanged.Selected as Brackets;
            if (bracket != null)
            {
                Brackets = bracket;
                ShowWebStiffBrackets = true;
                ShowTrippingDetails = true;
                ShowBackingBrackets = true;
                ShowTrippingBrackets = false;
                RaisePropertyChanged("Brackets");
                RaisePropertyChanged("MaterialSelectionList");
                RaisePropertyChanged("ShowWebStiffBrackets");
                RaisePropertyChanged("ShowTrippingDetails");
                RaisePropertyChanged("ShowBackingBrackets");
                RaisePropertyChanged("ShowTrippingBrackets");
            }
            else
            {
                var bracket2 = selectionChanged.Selected as TrippingBrackets;
                if (bracket2 != null)
                {
                    // For a tripping bracket the view edits its inner Brackets object and shows
                    // only the tripping section.
                    Brackets = bracket2.Brackets;
                    ShowWebStiffBrackets = false;
                    ShowTrippingDetails = false;
                    ShowBackingBrackets = false;
                    ShowTrippingBrackets = true;
                    RaisePropertyChanged("Brackets");
                    RaisePropertyChanged("MaterialSelectionList");
                    RaisePropertyChanged("ShowWebStiffBrackets");
                    RaisePropertyChanged("ShowTrippingDetails");
                    RaisePropertyChanged("ShowBackingBrackets");
                    RaisePropertyChanged("ShowTrippingBrackets");
                }
            }
        }

        /// <summary>
        /// Setting these directly does not notify bindings; only the RaisePropertyChanged calls in
        /// SelectionChanged do.
        /// </summary>
        public Brackets Brackets { get; set; }
        public bool ShowWebStiffBrackets { get; set; }
        public bool ShowTrippingDetails { get; set; }
        public bool ShowBackingBrackets { get; set; }
        public bool ShowTrippingBrackets { get; set; }
    }
}
