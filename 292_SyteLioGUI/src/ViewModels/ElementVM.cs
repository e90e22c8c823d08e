/*
 * Wraps one mesh Element for display. ID, Type and NumberOfNodes read and write straight through
 * to the wrapped element and raise a change notice, while Selected lives only on this wrapper.
 * Node IDs are turned once, in the constructor, into a fixed-width list of strings.
 */
using System.Collections.Generic;

namespace SyteLio.GUI.ViewModels
{
    #region Using Directives

    using SyteLio.GUI.Model.Mesh;
    using FrazerNash.Utilities.Wpf.MvvM;

    #endregion

    public class ElementVM : ObservableObject
    {
        #region Fields

        private bool selected;

        #endregion

        #region Properties

        #region Node IDs

        private List<string> nodeIDsAsStrings;

        #endregion

        #region ModelElement

        public Element ModelElement { get; set; }

        #endregion

        #region Selected

        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                OnPropertyChanged(() => Selected);
            }
        }
        #endregion

        #region ID

        public int ID
        {
            get { return ModelElement.ID; }
            set
            {
                ModelElement.ID = value;
                OnPropertyChanged(() => ID);
            }
        }

        #endregion

        #region Type

        public string Type
        {
            get { return ModelElement.Type; }
            set
            {
                ModelElement.Type = value;
                OnPropertyChanged(() => Type);
            }
        }

        #endregion

        #region NumberOfNodes

        public int NumberOfNodes
        {
            get { return ModelElement.NumberOfNodes; }
            set
            {
                ModelElement.NumberOfNodes = value;
                OnPropertyChanged(() => NumberOfNodes);
            }
        }

        #endregion

        #region NodeIDs

        /// <summary>
        /// Filled once in the constructor and never rebuilt, so later changes to the element's node
        /// IDs or NumberOfNodes don't show here.
        /// </summary>
        public List<string> NodeIDsAsStrings
        {
            get { return nodeIDsAsStrings; }
        }

        #endregion

        #endregion  // Properties

        #region Constructors

        public ElementVM(Element element)
        {
            // The element must be non-null, because the constructor reads element.NodeIDs directly
            // and every pass-through property dereferences ModelElement.
            this.ModelElement = element;
            Selected = false;
            nodeIDsAsStrings = new List<string>();
            for (int i = 0; i < element.NodeIDs.Count; i++)
                nodeIDsAsStrings.Add(element.NodeIDs[i].ToString());
            // Pads the list to nine entries so each row has the same column count: an element with
            // 4 node IDs gives 4 ID strings then 5 empty strings. With more than nine IDs this
            // loop doesn't run and all IDs are kept.
            for (int i = element.NodeIDs.Count; i < 9; i++)
                nodeIDsAsStrings.Add("");
        }

        #endregion
    }
}
