using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;


namespace GALDALOR.Commons.Plugin.Model
{
    /// <summary>
    /// Context selection data
    /// </summary>
    public class SelectionContext
    {
        /// <summary>
        /// The help context of the compartments (the 3D view offers its compartment menu under it).
        /// </summary>
        public const string COMPARTMENT_SELECTION = "5";

        /// <summary>
        /// Gets the last selected object.
        /// </summary>
        [XmlIgnore()]
        public object Selected { get; private set; }

        /// <summary>
        /// Gets the last unselected object.
        /// </summary>
        [XmlIgnore()]
        public object UnSelected { get; private set; }

        /// <summary>
        /// Gets or sets the current help context for the selector.
        /// </summary>
        [XmlIgnore()]
        public string CurrentHelpContext { get; set; }

        /// <summary>
        /// Gets the type of selectable geometry, i.e. points, edges, faces.
        /// </summary>
        [XmlIgnore()]
        public IEnumerable<PanelViewModeEnum> CurrentSelectableModes { get; private set; }

        /// <summary>
        /// Gets or sets the flag that it face selection is activated
        /// </summary>
        [XmlIgnore()]
        public bool IsFaceSelectionModeActivated { get; set; }

        /// <summary>
        /// Gets the selected objects.
        /// </summary>
        [XmlIgnore()]
        public List<object> SelectedObjects { get; set; } = new List<object>();

        /// <summary>
        /// Sets the current selectable geometry modes.
        /// </summary>
        /// <param name="selectableModes"></param>
        public void SetSelectableModes(IEnumerable<PanelViewModeEnum> selectableModes)
        {
            CurrentSelectableModes = selectableModes;
        }

        /// <summary>
        /// Resets the UnSelected and Selected properties and clears the selected objects.
        /// Ussed when we want the unselected to reflect the selected properties for the next change.
        /// </summary>
        public void Reset()
        {
            // Keeps the previous UnSelected when nothing was selected, so a second Reset does not
            // wipe it.
            if (Selected != null)
            {
                UnSelected = Selected;
            }
            Selected = null;
            SelectedObjects.Clear();
        }

        /// <summary>
        /// Clears all the selection context data.
        /// </summary>
        public void Clear()
        {
            Selected = null;
            UnSelected = null;
            SelectedObjects.Clear();
        }

        /// <summary>
        /// Drops selections whose workspace object no longer has a workspace; objects that are not
        /// workspace objects are kept.
        /// </summary>
        public void RemoveSelectedObjectsNotAttachedToWorkspace()
        {
            // Also clears Selected when it is not a workspace object at all, since the cast yields
            // null.
            if ((Selected as Service.Model.WorkspaceObject)?.GetWorkspace() == null)
            {
                Selected = null;
            }

            // Filtered into a copy first because the list cannot be changed while it is being
            // enumerated.
            var temp = SelectedObjects.Where(so => !(so is Service.Model.WorkspaceObject) || ((Service.Model.WorkspaceObject)so).GetWorkspace() != null).ToList();

            SelectedObjects.Clear();
            SelectedObjects.AddRange(temp);
        }

        /// <summary>
        /// Clears all data and sets a new selected object.
        /// </summary>
        /// <param name="selected">new selected object</param>
        public void SetSelected(object selected)
        {
            // Reset moves the current Selected into UnSelected before the new object replaces it,
            // so the previous selection survives as UnSelected.
            Reset();

            AddSelected(selected);
        }

        /// <summary>
        /// Adds a new selected object. Does not clear other selected objects.
        /// </summary>
        /// <param name="selected">new selected object</param>
        public void AddSelected(object selected)
        {
            // A null Selected leaves UnSelected untouched, so UnSelected always holds the last
            // non-null selection.
            if (Selected != null)
            {
                UnSelected = Selected;
            }
            Selected = selected;

            // Guards against duplicates; selecting the same object twice still updates Selected
            // but adds it only once.
            if (!SelectedObjects.Contains(selected))
            {
                SelectedObjects.Add(selected);
            }
        }
    }
}
