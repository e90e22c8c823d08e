/*
 * Holds a torsional vibration model's elements, operating modes and load cases, and keeps their
 * indexes, generated names and cross-links consistent as they are added, removed, reindexed or
 * edited. Most changing methods do their work directly or through a private Impl method, then call
 * OnDataModelChanged, which notifies DataModelChanged listeners and sets IsDirty; index changes
 * instead go through SetObjectIndex and the IndexChanged event. Adding assigns an Oid, a per-type
 * Index that reuses gaps and a ScriptableName, validates the whole model and takes the element
 * back out on NmcpException. Each Cylinder keeps FiringStatusA and FiringStatusB lists addressed
 * by the list position of an operating mode and then of a load case, so adding or deleting modes
 * and load cases updates those lists in step. Engagement and scripting unbinding go through the
 * static Current model rather than this instance, so Current must be set before those paths run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    public partial class TvcDataModel : ITvcModel, IScriptableObject, IValidate, INmcpDataModel
    {
        /// <summary>
        /// Backing store for Data. It is only replaced through the Data setter, so every swap
        /// raises the change events and clears the current operating mode.
        /// </summary>
        private TvcDataModelData _tvcDataModelData;
        /// <summary>
        /// Set by SelectOperatingMode or the CurrentOperatingMode setter, and reset to null
        /// whenever Data is replaced.
        /// </summary>
        private OperatingMode _currentOperatingMode;
        [ThreadStatic]
        private int _currentOperatingModeIndex;
        [ThreadStatic]
        private int _currentLoadCaseIndex;

        /// <summary>
        /// Plain accessors with no range check against Data.OperatingModes.
        /// </summary>
        public int CurrentOperatingModeIndex
        {
            get { return _currentOperatingModeIndex; }
            set { _currentOperatingModeIndex = value; }
        }

        /// <summary>
        /// Plain accessors with no range check against the current operating mode's LoadCaseList.
        /// </summary>
        public int CurrentLoadCaseIndex
        {
            get { return _currentLoadCaseIndex; }
            set { _currentLoadCaseIndex = value; }
        }

        /// <summary>
        /// Created by the constructor with this model and a new UnitService.
        /// GetCurrentOperatingModeDescription uses it to format power and percentage values as
        /// text.
        /// </summary>
        public TvcUnitSystem UnitSystem { get; set; }

        /// <summary>
        /// False if the data model has been saved to file system since last modified, true if the data model has been modified since it's last saved
        /// </summary>
        public bool IsDirty { get; set; }

        /// <summary>
        /// The current active data model
        /// </summary>
        public static ITvcModel Current { get; set; }

        /// <summary>
        /// True if this object is created by Undo Redo operation
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsUndoRedo { get; set; }

        #region ITvcModel Members

        /// <summary>
        /// Replacing the data is a no-op when the same reference is assigned again. The value must
        /// not be null, because its AllObjects is read without a check.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TvcDataModelData Data
        {
            get { return _tvcDataModelData; }
            set
            {
                if (_tvcDataModelData != value)
                {
                    // The old object list is captured before the swap so listeners can be told
                    // which objects left. On the first assignment, made by the constructor, it is
                    // null and only the event for the new objects is raised.
                    IList<TvcObject> oldObject = _tvcDataModelData == null ? null : _tvcDataModelData.AllObjects;

                    _tvcDataModelData = value;
                    _currentOperatingMode = null;

                    if (oldObject != null)
                    {
                        OnDataModelChanged(new DataModelChangedEventArgs(oldObject));
                    }

                    // Listeners are notified of the new objects before AfterDeSerialized runs on
                    // each of them, so handlers see the objects in their state before that call.
                    OnDataModelChanged(new DataModelChangedEventArgs(value.AllObjects));
                    foreach (TvcObject element in value.AllObjects)
                    {
                        element.AfterDeSerialized();
                    }
                }
            }
        }

        /// <summary>
        /// Get the inertia by index
        /// </summary>
        /// <param name="idx">index of the inertia</param>
        /// <returns>The inertia</returns>
        public Inertia GetInertia(int idx)
        {
            // The index lookups here and below all delegate to TvcDataModelHelper with this model.
            // The index is the element's Index property, not its position in Data.Elements.
            return TvcDataModelHelper.FindElementByIndex<Inertia>(this, idx);
        }

        /// <summary>
        /// Get the stiffness by index
        /// </summary>
        /// <param name="idx">index of the stiffness</param>
        /// <returns>The stiffness</returns>
        public Stiffness GetStiffness(int idx)
        {
            return TvcDataModelHelper.FindElementByIndex<Stiffness>(this, idx);
        }

        /// <summary>
        /// Get the propeller shaft by index
        /// </summary>
        /// <param name="idx">index of the propeller shaft</param>
        /// <returns>The prpeller shaft</returns>
        public BaseComponent GetBaseComponent(int idx)
        {
            return TvcDataModelHelper.FindElementByIndex<BaseComponent>(this, idx);
        }

        /// <summary>
        /// Get the operating mode by index
        /// </summary>
        /// <param name="idx">index of the operating mode</param>
        /// <returns>The operating mode</returns>
        public OperatingMode GetOperatingMode(int idx)
        {
            return TvcDataModelHelper.FindOperatingModeByIndex(this, idx);
        }
        #endregion

        /// <summary>
        /// Data is assigned first, and this raises DataModelChanged. Because OnDataModelChanged
        /// sets IsDirty, a freshly built model starts out dirty.
        /// </summary>
        public TvcDataModel()
        {
            Data = new TvcDataModelData();
            UnitSystem = new TvcUnitSystem(this, new UnitService());
        }

        #region Add

        /// <summary>
        /// The event is raised only if AddImpl returns. An element that is already present returns
        /// early from AddImpl, yet the event is still raised for it.
        /// </summary>
        public void Add(Element element)
        {
            AddImpl(element);
            OnDataModelChanged(new DataModelChangedEventArgs(element));
        }

        /// <summary>
        /// One event covers the whole list and is raised after the loop. If one element throws, the
        /// elements before it stay added and no event is raised.
        /// </summary>
        public void Add(IList<Element> listElement)
        {
            foreach (Element element in listElement)
            {
                AddImpl(element);
            }

            OnDataModelChanged(new DataModelChangedEventArgs(listElement));
        }

        /// <summary>
        /// Runs in this order: duplicate check, Oid, index, name, description, insert, reference
        /// mass, validation, engagement. Validation needs the element already in Data.Elements so
        /// that duplicate indexes are seen.
        /// </summary>
        private void AddImpl(Element element)
        {
            // Contains uses the element's equality, so adding the same instance a second time
            // changes nothing.
            if (Data.Elements.Contains(element))
            {
                return;
            }

            if (element.Oid == Guid.Empty)
            {
                element.Oid = Guid.NewGuid();
            }

            // InitElementIndex runs before naming. It may clear a name that equals the default,
            // and InitElementScriptableName then compares the name against the default again.
            InitElementIndex(element);
            InitElementScriptableName(element);

            // Gives an element without a description its generated scriptable name, for example
            // Cylinder5, as its label.
            if (string.IsNullOrEmpty(element.Description))
            {
                element.Description = element.ScriptableName;
            }
            
            Data.Elements.Add(element);

            // Runs after the insert, so the new element is among the powered inertias that
            // SetReferenceMass scans.
            if (element is PoweredInertia)
            {
                SetReferenceMass(element as PoweredInertia);
            }
            
            // On NmcpException the element is removed and the exception rethrown. The Oid, index,
            // name, description and reference-mass flag already set on the object are not undone.
            // Other exception types propagate without removing the element.
            try
            {
                element.Validate();
                Validate();
            }
            catch (NmcpException)
            {
                Data.Elements.Remove(element);
                throw;
            }

            // A clutch can change the engagement of other elements, so every flag is recomputed.
            // Any other element only gets its own flag, which is evaluated against the static
            // Current model.
            if (element is Clutch)
            {
                this.CalculateEngagedValue();
            }
            else
            {
                element.Enagaged = !TvcDataModelHelper.IsDisEngaged(Current, element);
            }
        }

        /// <summary>
        /// Acts only on PowerGenerateInertia or Propeller. The argument is flagged as the reference
        /// mass only if no powered inertia in the model is flagged yet. For example, when a
        /// generator is added to an empty model it becomes the reference, and a propeller added
        /// later stays unflagged.
        /// </summary>
        private void SetReferenceMass(PoweredInertia powInertia)
        {
            if (powInertia is PowerGenerateInertia || powInertia is Propeller)
            {
                bool hasSetReferenceMass = false;

                var listPoweredInertia = this.GetElements<PoweredInertia>();
                for (int i = 0; i < listPoweredInertia.Count; i++)
                {
                    if ((listPoweredInertia[i] as PoweredInertia).IsReferenceMass)
                    {
                        hasSetReferenceMass = true;
                        break;
                    }
                }

                if (!hasSetReferenceMass)
                {
                    powInertia.IsReferenceMass = true;
                }
            }
        }

        /// <summary>
        /// Returns the first flagged powered inertia in Data.Elements order, or null when none is
        /// flagged.
        /// </summary>
        public PoweredInertia GetReferenceMass()
        {
            var listPoweredInertia = this.GetElements<PoweredInertia>();
            foreach (PoweredInertia powInertia in listPoweredInertia)
            {
                if (powInertia.IsReferenceMass)
                {
                    return powInertia;
                }
            }

            return null;
        }

        private void SetSpeedSignalRefMass(Inertia inertia)
        {
            if (inertia is Inertia || inertia is Propeller)
            {
                bool hasSetReferenceMass = false;

                var listInertias = this.GetElements<Inertia>();
                for (int i = 0; i < listInertias.Count; i++)
                {
                    if ((listInertias[i] as Inertia).IsSpeedSignalRefMass)
                    {
                        hasSetReferenceMass = true;
                        break;
                    }
                }

                if (!hasSetReferenceMass)
                {
                    inertia.IsSpeedSignalRefMass = true;
                }
            }
        }

        /// <summary>
        /// Returns the first inertia in Data.Elements order whose IsSpeedSignalRefMass is set, or
        /// null when there is none.
        /// </summary>
        public Inertia GetSpeedSignalRefMass()
        {
            var listInertias = this.GetElements<Inertia>();
            foreach (Inertia inertia in listInertias)
            {
                if (inertia.IsSpeedSignalRefMass)
                {
                    return inertia;
                }
            }

            return null;
        }



        /// <summary>
        /// Init the index of the inserted element
        /// </summary>
        /// <param name="element">The element to be inserted</param>
        public void InitElementIndex(Element element)
        {
            // A nonzero index is kept, for example one loaded from disk. Zero marks an element
            // with no index yet.
            if (element.Index != 0)
            {
                return;
            }

            int initialInedex;
            if (element is Inertia)
            {
                // Indexes are counted in three separate buckets. Inertias and stiffnesses have
                // their own buckets, and any other element takes the next free BaseComponent
                // index.
                initialInedex = this.GetIndexAccordingToType<Inertia>();
            }
            else if (element is Stiffness)
            {
                initialInedex = this.GetIndexAccordingToType<Stiffness>();
            }
            else
            {
                initialInedex = this.GetIndexAccordingToType<BaseComponent>();
            }
            element.Index = initialInedex;

            // A name equal to the type's default is cleared once the index is set.
            // InitElementScriptableName then decides the final name.
            if (element.ScriptableName == element.GetDefaultScriptableName())
            {
                element.ScriptableName = null;
            }
        }

        /// <summary>
        /// Only a Cylinder is affected. Its CylinderIndex takes the number the naming code chose,
        /// for example 5 for Cylinder5.
        /// </summary>
        private void SetSpecialProperty(Element element, int index)
        {
            if (element is Cylinder)
            {
                ((Cylinder)element).CylinderIndex = index;
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this is true when the list is empty and the
        /// name contains the type name, or when some listed element has a different name and this
        /// name contains the type name. For Cylinder3 with a list holding Cylinder1 it returns
        /// true; with a list holding only Cylinder3 it returns false. The index it returns is the
        /// element's Index, not the number in its name.
        /// </summary>
        private bool IsValidName(Element element, IList<Element> elementList, ref int index)
        {
            if (elementList.Count == 0 && element.ScriptableName.Contains(element.GetType().Name) || elementList.Any(element1 => element1.ScriptableName != element.ScriptableName && element.ScriptableName.Contains(element.GetType().Name)))
            {
                index = element.Index;
                return true;
            }

            return false;
        }
        /// <summary>
        /// Init the script name based on the default script name of the element
        /// </summary>
        /// <param name="element">The element to be inserted</param>
        public void InitElementScriptableName(Element element)
        {
            // Only a name equal to the type's default is regenerated. A custom name is kept, and
            // only the special property is set for it.
            if (typeof(Element).IsAssignableFrom(element.GetType()))
            {
                if (element.ScriptableName == element.GetDefaultScriptableName())
                {
                    // Collects existing elements of exactly the same runtime type whose name
                    // contains that type's name. Every existing element of that type needs a
                    // non-null ScriptableName for Contains to run.
                    List<Element> ElementList = Data.Elements.Where(t => (element.GetType() == t.GetType()) && t.ScriptableName.Contains(element.GetType().Name)).ToList();
                    int nextInt = 1;

                    //Check the index when load from disk
                    if (this.IsUndoRedo && IsValidName(element, ElementList, ref nextInt))
                    {
                        SetSpecialProperty(element, nextInt);
                        return;
                    }

                    nextInt = 1;

                    // Finds the largest numeric suffix after the type name and adds one. A suffix
                    // that does not parse is swallowed and counts as 0. For Cylinder1, Cylinder4
                    // and CylinderX this gives 5, so the new name is Cylinder5. Gaps in names are
                    // not reused, unlike gaps in indexes.
                    for (int i = 1; i <= ElementList.Count; i++)
                    {
                        // IndexOf finds the first occurrence of the type name, and the suffix is
                        // everything after it.
                        int start = ElementList[i - 1].ScriptableName.IndexOf(element.GetType().Name);
                        int index = 0;
                        try
                        {
                            index = int.Parse(ElementList[i - 1].ScriptableName.Substring(start + element.GetType().Name.Length));
                        }
                        catch
                        {
                        }
                        if (index >= nextInt)
                        {
                            nextInt = index + 1;
                        }
                    }

                    element.ScriptableName = element.GetType().Name + nextInt;
                    SetSpecialProperty(element, nextInt);
                }
                else
                {
                    // With a custom name, CylinderIndex is the count of same-type elements plus
                    // one. The element is not in Data.Elements yet during AddImpl, so with three
                    // cylinders present the new one gets 4.
                    List<Element> ElementList = Data.Elements.Where(t => (element.GetType() == t.GetType())).ToList();
                    SetSpecialProperty(element, ElementList.Count + 1);
                }
            }
        }

        /// <summary>
        /// Get the next available index of inertia. To speed up the computational speed, we need to reuse the deleted index if it exists.  If not, we use the max index+1
        /// </summary>
        /// <returns>index</returns>
        public int GetIndexAccordingToType<T>() where T: Element
        {
            // Returns the first gap in the sorted indexes, or count plus one when there is no gap.
            // Indexes 1, 2, 4 give 3; 1, 2, 3 give 4; an empty model gives 1. The element being
            // added is not yet in the list.
            List<Element> listInertia = this.GetElements<T>().ToList();

            // Calculate the max Index of inerita now.
            int nextidx = listInertia.Count + 1;
            // Sorting makes position i line up with index i when the indexes are continuous, so
            // the first mismatch is the lowest free index.
            listInertia.Sort(delegate(Element n1, Element n2) { return n1.Index.CompareTo(n2.Index); });
            for (int i = 1; i <= listInertia.Count; i++)
            {
                if (i != listInertia[i - 1].Index)
                {
                    nextidx = i;
                    break;
                }
            }            
            return nextidx;
        }

        #endregion

        #region Move Inertia

        /// <summary>
        /// Move the inertia to a new position specified byt x and y
        /// </summary>
        /// <param name="inertia">The inertia to be moved</param>
        /// <param name="x">The new position X</param>
        /// <param name="y">The new position Y</param>
        public void MoveInertia(Inertia inertia, int x, int y)
        {
            // Only sets the coordinates and notifies. No range is checked.
            inertia.X = x;
            inertia.Y = y;
            OnDataModelChanged(new DataModelChangedEventArgs(inertia));
        }

        /// <summary>
        /// Move the inertia to a new position specified byt x and y
        /// </summary>
        /// <param name="idx">The index of the inertia to be moved</param>
        /// <param name="x">The new position X</param>
        /// <param name="y">The new position Y</param>
        public void MoveInertia(int idx, int x, int y)
        {
            // An unknown index makes the call a no-op, and no event is raised.
            Inertia inertia = TvcDataModelHelper.FindElementByIndex<Inertia>(this, idx);
            if (inertia != null)
            {
                MoveInertia(inertia, x, y);
            }
        }

        #endregion

        #region Remove

        /// <summary>
        /// Remove the elements. 
        /// </summary>
        /// <param name="elements">The elements to be removed</param>
        public void Remove(IList<Element> elements)
        {
            // Each element goes through CanDeleteElement, and refused ones are skipped silently.
            // The event still carries the full list that was passed in.
            foreach (Element element in elements)
            {
                this.RemoveImpl(element);
            }

            OnDataModelChanged(new DataModelChangedEventArgs(elements));
        }

        /// <summary>
        /// Only remove the element, and do not remove all of its childrend such as an inertia.
        /// </summary>
        /// <param name="element">The element to be removed</param>
        public void Remove(Element element)
        {
            this.RemoveImpl(element);
            OnDataModelChanged(new DataModelChangedEventArgs(element));
        }

        /// <summary>
        /// Unlike DeleteImpl, this takes out only the element itself. It does not touch its
        /// inertias or any elements that become orphans.
        /// </summary>
        private void RemoveImpl(Element element)
        {
            if (!CanDeleteElement(element))
            {
                return;
            }

            Data.Elements.Remove(element);

            // unbound variable defined in scripting engine
            if (Current.ScriptingService != null)
            {
                Current.ScriptingService.UnbindVariable(element.Name);
            }

            // Removing a clutch can re-engage other elements, so all flags are recomputed.
            if (element is Clutch)
            {
                this.CalculateEngagedValue();
            }
        }

        /// <summary>
        /// Remove the elements and all its childrens. For example, if the element is an Inertia, the stiffness related to this inertia will be removed
        /// </summary>
        /// <param name="elements">The elements to be removed</param>

        public void Delete(IList<Element> elements)
        {
            // Deletes each element in turn, then raises one event for the list that was passed in.
            foreach (Element element in elements)
            {
                this.DeleteImpl(element);
            }

            OnDataModelChanged(new DataModelChangedEventArgs(elements));
        }

        /// <summary>
        /// Remove the element and all its childrens. For example, if the element is an Inertia, the stiffness related to this inertia will be removed
        /// </summary>
        /// <param name="element">The element to be removed</param>
        public void Delete(Element element)
        {
            DeleteImpl(element);
            OnDataModelChanged(new DataModelChangedEventArgs(element));
        }

        /// <summary>
        /// An element refused by CanDeleteElement is left alone, together with everything that
        /// would have gone with it.
        /// </summary>
        private void DeleteImpl(Element element)
        {
            if (!CanDeleteElement(element))
            {
                return;
            }

            var removeElements = new List<Element>();
            // For a BaseComponent, the list holds its inertias, each resolved by Oid through
            // FindElementByGuid. The component itself is not put in the list.
            if (element is BaseComponent)
            {
                removeElements.AddRange((element as BaseComponent).ListInertiaOid.Select(e => TvcDataModelHelper.FindElementByGuid(this, e)));
            }
            else
            {
                removeElements.Add(element);
            }

            foreach (Element elem in removeElements)
            {
                Data.Elements.Remove(elem);

                // unbound variable defined in scripting engine
                if (Current.ScriptingService != null)
                {
                    Current.ScriptingService.UnbindVariable(elem.Name);
                }
            }

            // GetOrphans runs after the direct removals, so it sees the model without them.
            // Whatever IsOrphan then reports is removed and unbound the same way.
            IList<Element> orphanlist = GetOrphans();
            foreach (Element elem in orphanlist)
            {
                Data.Elements.Remove(elem);

                // unbound variable defined in scripting engine
                if (Current.ScriptingService != null)
                {
                    Current.ScriptingService.UnbindVariable(elem.Name);
                }
            }

            if (element is Clutch)
            {
                this.CalculateEngagedValue();
            }
        }

        /// <summary>
        /// Matches by Name rather than by reference, so every element sharing the name is passed to
        /// the helper together. An element with no match in the model counts as deletable. All
        /// elements need a non-null Name for Equals to be called.
        /// </summary>
        private bool CanDeleteElement(Element element)
        {
            List<Element> lstElement = Data.Elements.Where(data => data.Name.Equals(element.Name)).ToList();
            if (lstElement.Count > 0)
            {
                if (!TvcDataModelHelper.CanElementsBeDeleted(this, lstElement))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Refresh & Changeproperty

        /// <summary>
        /// Refresh the model and the related views
        /// </summary>
        public void Refresh()
        {
            // Goes through ChangeProperty, so a plain refresh also sets IsDirty.
            ChangeProperty(Data.AllObjects);
        }

        /// <summary>
        /// Refresh the model and all its related views, even if the model is not changed
        /// </summary>
        public void ForceRefresh()
        {
            // Sets the ForceReferesh flag on a full-model event so listeners can tell a forced
            // redraw apart. IsDirty is set here as well.
            var changedEventArgs = new DataModelChangedEventArgs(Data.AllObjects);
            changedEventArgs.ForceReferesh = true;

            OnDataModelChanged(changedEventArgs);
        }

        /// <summary>
        /// Return all the elements that have no reference in the data model
        /// </summary>
        public IList<Element> GetOrphans()
        {
            // Returns a separate list, so callers can remove from Data.Elements while iterating
            // it, as DeleteImpl does.
            return Data.Elements.Where(element => element.IsOrphan(this)).ToList();
        }

        /// <summary>
        /// Change the property of an element, the model will notify its related view to update
        /// </summary>
        /// <param name="element">The elemented changed</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ChangeProperty(Element element)
        {
            OnDataModelChanged(new DataModelChangedEventArgs(element));
        }

        /// <summary>
        /// Change the property of a list of elements, the model will notify its related view to update
        /// </summary>
        /// <param name="elements">The changed elements</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ChangeProperty(IList<Element> elements)
        {
            OnDataModelChanged(new DataModelChangedEventArgs(elements));
        }

        /// <summary>
        /// Change the property of a list of elements/object, the model will notify its related view to update
        /// </summary>
        /// <param name="objects">The changed elements/objects</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ChangeProperty(IList<TvcObject> objects)
        {
            OnDataModelChanged(new DataModelChangedEventArgs(objects));
        }

        #endregion

        #region Events

        [EditorBrowsable(EditorBrowsableState.Never)]
        public event DataModelChangedHandler DataModelChanged;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public event ObjectIndexChangedHandler IndexChanged;

        /// <summary>
        /// Handlers run before IsDirty is set. IsDirty is set even when no one is subscribed.
        /// </summary>
        protected virtual void OnDataModelChanged(DataModelChangedEventArgs e)
        {
            if (this.DataModelChanged != null)
            {
                this.DataModelChanged(this, e);
            }

            IsDirty = true;
        }

        /// <summary>
        /// Unlike OnDataModelChanged, IsDirty is set only when an IndexChanged handler is attached.
        /// </summary>
        protected virtual void OnIndexChanged(ObjectIndexChangedEventArgs e)
        {
            if (this.IndexChanged != null)
            {
                this.IndexChanged(this, e);
                IsDirty = true;
            }
        }

        #endregion

        #region IScriptableObject Implementation

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ScriptableName
        {
            // Always returns the fixed name dataModel, unlike elements, whose names are generated.
            get { return "dataModel"; }
        }

        #endregion      
       
        #region IDataValidate

        /// <summary>
        /// Only the first propeller found decides whether ice class applies. The checks run only
        /// for an enabled load case whose ice pattern is not "No Case".
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ValidateIceClass()
        {
            Propeller propeller = this.Data.Elements.OfType<Propeller>().FirstOrDefault();
            // With unique positive indexes, as Validate requires, the largest index equals the
            // count exactly when the indexes are 1..n. Inertias 1, 2, 4 give a count of 3 and a
            // maximum of 4, so the check throws.
            int maxInertiaIndex = this.Data.Elements.OfType<Inertia>().Count();
            int maxStiffnessIndex = this.Data.Elements.OfType<Stiffness>().Count();
            int tempMaxInertiaIndex = 0;
            int tempMaxStiffnessIndex = 0;
            foreach(Inertia temp in Data.Elements.OfType<Inertia>())
            {
                if (temp.Index > tempMaxInertiaIndex)
                {
                    tempMaxInertiaIndex = temp.Index;
                }
            }
            foreach (Stiffness temp in Data.Elements.OfType<Stiffness>())
            {
                if (temp.Index > tempMaxStiffnessIndex)
                {
                    tempMaxStiffnessIndex = temp.Index;
                }
            }

            foreach (OperatingMode om in this.Data.OperatingModes)
            {
                foreach (LoadCase lc in om.LoadCaseList)
                {
                    if (lc.Enable && propeller != null && Utility.IsIceClass(propeller) && lc.LoadCaseIce.IceExcitationPattern != "No Case")
                    {
                        // Throws on the first qualifying load case. Later load cases give the same
                        // result, because the counts do not depend on the load case.
                        if (tempMaxInertiaIndex != maxInertiaIndex)
                        {
                            throw new NmcpException(string.Format("Error: Inertia indexes shall be continuous in ice class calculation, please click the 'Reorder' button in toolbar to make the inertia indexes continuous...\n"));
                        }
                        if (tempMaxStiffnessIndex != maxStiffnessIndex)
                        {
                            throw new NmcpException(string.Format("Error: Stiffness indexes shall be continuous in ice class calculation, please click the 'Reorder' button in toolbar to make the stiffness indexes continuous...\n"));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Element indexes are checked per bucket: Inertia, BaseComponent and Stiffness. An element
        /// in none of these types is not checked.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Validate()
        {
            // Check Element Index
            CheckElementIndex(GetElements<Inertia>());
            CheckElementIndex(GetElements<BaseComponent>());
            CheckElementIndex(GetElements<Stiffness>());

            // Check Operating Mode Index
            List<int> operatingIndexList = new List<int>();
            foreach (OperatingMode om in this.Data.OperatingModes)
            {
                // Indexes must be unique and between 1 and the count, which together force exactly
                // 1..n. For three modes, 1, 2, 4 fails on 4 and 1, 3, 3 fails on the duplicate 3.
                if (operatingIndexList.Contains(om.Index))
                {
                    throw new NmcpException(string.Format("Two operating modes have the same index: {0}\r\n", om.Index));
                }

                if (om.Index > this.Data.OperatingModes.Count)
                {
                    throw new NmcpException(string.Format("The index operating mode: {0} cannot be bigger than the count of operating modes.\r\n", om.Index));
                }

                if (om.Index <= 0)
                {
                    throw new NmcpException("The index of operating mode should be greater than zero\r\n");
                }
                operatingIndexList.Add(om.Index);

                List<int> loadCaseIndexList = new List<int>();
                foreach (LoadCase lc in om.LoadCaseList)
                {
                    // Load case indexes follow the same rule within each mode: unique and between
                    // 1 and that mode's count.
                    if (loadCaseIndexList.Contains(lc.Index))
                    {
                        throw new NmcpException(string.Format("Two load cases in operating mode {0} " +
                                                              "have the same index: {1}\r\n",
                            om.Index, lc.Index));
                    }

                    if (lc.Index > om.LoadCaseList.Count)
                    {
                        throw new NmcpException(string.Format(
                                "The index load case in operating mode {0}: {1} " +
                                "cannot be bigger than the count of load cases.\r\n",
                            om.Index,
                            lc.Index));
                    }

                    if (lc.Index <= 0)
                    {
                        throw new NmcpException(string.Format("The index of load case  in operating mode {0} should be greater than zero\r\n", om.Index));
                    }
                    loadCaseIndexList.Add(lc.Index);
                }

                // Each load case's own Validate runs only after all index checks for that mode
                // have passed.
                foreach (LoadCase lc in om.LoadCaseList)
                {
                    lc.Validate();
                }
            }
        }

        /// <summary>
        /// The duplicate check comes before the positive check, so two elements with index 0 report
        /// a duplicate rather than a non-positive index.
        /// </summary>
        private void CheckElementIndex(IEnumerable<Element> listElement)
        {
            List<int> indexList = new List<int>();
            foreach (Element element in listElement)
            {
                if (indexList.Contains(element.Index))
                {
                    throw new NmcpException(string.Format("Two elements have the same index: {0}\r\n", element.Index));
                }

                if (element.Index <= 0)
                {
                    throw new NmcpException("The index of element should be greater than zero.\r\n");
                }
                indexList.Add(element.Index);
            }
        }
        #endregion

        #region Other Methods

        
        /// <summary>
        /// Only stiffnesses are restricted: no stiffness may already join the same pair of
        /// inertias, and both inertias must exist. AddImpl does not call this, so callers check it
        /// before Add.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool CanBeAdded(Element element)
        {
             bool returnValue = true;
            if (element is Stiffness)
            {
                Stiffness stiff = element as Stiffness;
                returnValue = !TvcDataModelHelper.IsStiffnessExistBetweenInertias(this,
                    stiff.OriginalInertiaOid, stiff.DestinationInertiaOid);
                if (returnValue)
                {
                    returnValue = TvcDataModelHelper.FindElementByGuid(this, stiff.OriginalInertiaOid) != null &&
                        TvcDataModelHelper.FindElementByGuid(this, stiff.DestinationInertiaOid) != null;
                }
            }

            return returnValue;
        }
        /// <summary>
        /// Set the index of the specified element to a specified value  
        /// </summary>
        /// <param name="oldIdx"> index of the element</param>
        /// <param name="newIdx">New index of the element</param>
        public void SetInertiaIndex(int oldIdx, int newIdx)
        {
            Inertia elem = TvcDataModelHelper.FindElementByIndex<Inertia>(this, oldIdx);
            if (elem != null)
            {
                SetObjectIndex(elem, newIdx);
                foreach(Element st in this.GetElements<Element>())
                {
                    if(st is Stiffness)
                    {
                        Stiffness stiff = st as Stiffness;
                        if(stiff.InertiaIndexDst == oldIdx)
                        {
                            stiff.SetDstInertia(elem);
                        }
                        if(stiff.InertiaIndexOrg == oldIdx)
                        {
                            stiff.SetOrgInertia(elem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set the index of the specified element to a specified value  
        /// </summary>
        /// <param name="oldIdx"> index of the element</param>
        /// <param name="newIdx">New index of the element</param>
        public void SetStiffnessIndex(int oldIdx, int newIdx)
        {
            Stiffness elem = TvcDataModelHelper.FindElementByIndex<Stiffness>(this, oldIdx);
            if (elem != null)
            {
                SetObjectIndex(elem, newIdx);
            }
        }

        /// <summary>
        /// Set the index of the specified element to a specified value  
        /// </summary>
        /// <param name="oldIdx"> index of the element</param>
        /// <param name="newIdx">New index of the element</param>
        public void SetBaseComponentIndex(int oldIdx, int newIdx)
        {
            BaseComponent elem = TvcDataModelHelper.FindElementByIndex<BaseComponent>(this, oldIdx);
            if (elem != null)
            {
                SetObjectIndex(elem, newIdx);
            }
        }

        /// <summary>
        /// Set the index of the specified element to a specified value  
        /// </summary>
        /// <param name="oldIdx"> index of the element</param>
        /// <param name="newIdx">New index of the element</param>
        public void SetOperatingModeIndex(int oldIdx, int newIdx)
        {
            OperatingMode elem = TvcDataModelHelper.FindOperatingModeByIndex(this, oldIdx);
            if (elem != null)
            {
                SetObjectIndex(elem, newIdx);
            }
        }

        /// <summary>
        /// Setting the same index again raises no event. The event carries the same ScriptableName
        /// as both the old and the new name, along with the old and new index.
        /// </summary>
        public void SetObjectIndex(TvcObject element, int idx)
        {
            if (element.Index == idx)
            {
                return;
            }
            int old = element.Index;
            element.Index = idx;
            OnIndexChanged(new ObjectIndexChangedEventArgs(element.ScriptableName, element.ScriptableName, old, idx, element));
        }
        /// <summary>
        /// Get all the element in the data model which is as the specified Type
        /// </summary>
        /// <returns></returns>
        public IList<Element> GetElements<T>() where T : class
        {
            List<Element> lst = new List<Element>();
            foreach (Element element in Data.Elements)
            {
                if (element is T)
                {
                    lst.Add(element);
                }
            }
            return lst;
        }

        /// <summary>
        /// Generate the entire input file for the Solver
        /// </summary>
        /// <param name="inputFilePath">The target input file path</param>
        public void GenerateSolverInputFile(string inputFilePath)
        {
            StringBuilder content = new StringBuilder();
            StringBuilder inertiaStr = new StringBuilder();
            StringBuilder elementStr = new StringBuilder();
            StringBuilder overallStr = new StringBuilder();

            foreach (Element element in Data.Elements)
            {
                element.GetParameterLine(inertiaStr, elementStr, overallStr);
            }

            content.Append(inertiaStr);
            content.Append(elementStr);

            File.WriteAllText(inputFilePath, content.ToString());
        }

        /// <summary>
        /// Clear all the elements in the data model
        /// </summary>
        public void ClearDataModel()
        {
            // The Data setter already raises events for the old and the new objects. This raises
            // one more for the old list, so listeners get three notifications.
            IList<TvcObject> oldObject = Data.AllObjects;

            Data = new TvcDataModelData();
            OnDataModelChanged(new DataModelChangedEventArgs(oldObject));
        }

        #region Operating Mode

        public void AddOperatingMode(OperatingMode om)
        {
            if (om.Oid == Guid.Empty)
            {
                om.Oid = Guid.NewGuid();
            }

            // The new mode's index is the count plus one, whatever indexes the existing modes
            // hold: with two modes it is 3.
            om.Index = this.Data.OperatingModes.Count + 1;

            // Appends "_new" until the name is unique. For Mode, with Mode and Mode_new already
            // present, the result is Mode_new_new.
            string newName = GetOperatingModeNewScriptName(this.Data.OperatingModes, om.ScriptableName);
            om.ScriptableName = newName;

            this.Data.OperatingModes.Add(om);

            // The mode was appended to the end, so its position is the old count. Each cylinder's
            // firing-status lists are expected to use the same positions.
            int operatingModeIndex = this.Data.OperatingModes.IndexOf(om);
            foreach (Element element in Data.Elements)
            {
                //if element is Diesel Engine, A load Case Firing Status will be added.
                if (element is Cylinder)
                {
                    Cylinder cyl = element as Cylinder;
                    LoadCaseCylinderFiringStatus lccylfirStatusA = new LoadCaseCylinderFiringStatus();
                    LoadCaseCylinderFiringStatus lccylfirStatusB = new LoadCaseCylinderFiringStatus();
                    // Appends one entry per bank for the new mode. It lands at operatingModeIndex
                    // only when the cylinder's lists already had one entry per earlier mode, which
                    // the bounds checks below guard.
                    cyl.FiringStatusA.Add(lccylfirStatusA);
                    cyl.FiringStatusB.Add(lccylfirStatusB);

                    string engineName;
                    DieselEngine dieselEngine = Cylinder.ParentDiesel(cyl);
                    if (dieselEngine == null)
                    {
                        engineName = "N/A";
                    }
                    else
                    {
                        // Builds a label such as "Main ( engine 2 )". A cylinder with no parent
                        // engine gets N/A.
                        engineName = dieselEngine.Name + " ( engine " + dieselEngine.Index + " )";
                    }

                    string cylinderName = cyl.Name + " ( mass " + cyl.Index + " )";

                    // Adds one default firing status per bank for each load case the mode already
                    // holds, so the list lines up with LoadCaseList by position.
                    foreach (LoadCase lc in om.LoadCaseList)
                    {
                        CylinderFiringStatus cylFiringStatusA = new CylinderFiringStatus
                        {
                            EngineName = engineName,
                            CylinerOid = cyl.Oid,
                            CylinderName = cylinderName,
                            BankName = "Bank A",
                            FiringStatus = Utility.FiringStatus[0]
                        };

                        CylinderFiringStatus cylFiringStatusB = new CylinderFiringStatus
                        {
                            EngineName = engineName,
                            CylinerOid = cyl.Oid,
                            CylinderName = cylinderName,
                            BankName = "Bank B",
                            FiringStatus = Utility.FiringStatus[0]
                        };

                        if (operatingModeIndex < cyl.FiringStatusA.Count)
                        {
                            cyl.FiringStatusA[operatingModeIndex].ListCylinderFiringStatus.Add(cylFiringStatusA);
                        }

                        if (operatingModeIndex < cyl.FiringStatusB.Count)
                        {
                            cyl.FiringStatusB[operatingModeIndex].ListCylinderFiringStatus.Add(cylFiringStatusB);
                        }
                    }
                }
            }
          
            OnDataModelChanged(new DataModelChangedEventArgs(this.Data.AllObjects));
        }

        /// <summary>
        /// Recurses until no existing mode has the name.
        /// </summary>
        private string GetOperatingModeNewScriptName(IEnumerable<OperatingMode> listOm, string scriptName)
        {
            foreach (OperatingMode mode in listOm)
            {
                if (mode.ScriptableName == scriptName)
                {
                    return GetOperatingModeNewScriptName(listOm, scriptName + "_new");
                }
            }

            return scriptName;
        }

        /// <summary>
        /// Changes only the display name and raises a full-model event. No validation runs.
        /// </summary>
        public void EditOperatingMode(OperatingMode om, string name)
        {
            om.Name = name;
            OnDataModelChanged(new DataModelChangedEventArgs(this.Data.AllObjects));
        }

        /// <summary>
        /// Stores the flag and raises a full-model event. Only ValidateIceClass reads Enable, and
        /// it does so on load cases.
        /// </summary>
        public void EnableOperatingMode(OperatingMode om, bool enable)
        {
            om.Enable = enable;
            OnDataModelChanged(new DataModelChangedEventArgs(this.Data.AllObjects));
        }

        public void DeleteOperatingMode(OperatingMode om)
        {
            foreach (Element element in Data.Elements)
            {
                if (element is Cylinder)
                {
                    Cylinder cyl = element as Cylinder;
                    // The position is taken while om is still in the list, which is why cylinder
                    // entries are removed before the mode. The mode must be in OperatingModes: for
                    // a missing mode IndexOf gives -1, and RemoveAt(-1) throws once a cylinder
                    // exists.
                    int operatingModeIndex = this.Data.OperatingModes.IndexOf(om);
                    if (cyl.FiringStatusA.Count > operatingModeIndex)
                    {
                        cyl.FiringStatusA.RemoveAt(operatingModeIndex);
                    }

                    if (cyl.FiringStatusB.Count > operatingModeIndex)
                    {
                        cyl.FiringStatusB.RemoveAt(operatingModeIndex);
                    }
                }
            }

            this.Data.OperatingModes.Remove(om);
            // Renumbers the remaining modes 1..n so that Validate's range check still passes.
            ReOrderOperatingModeIndex();

            //Delete the operating mode dependent properties of all the elemnts
            foreach (Element e in Data.Elements)
            {
                foreach (OperatingModeDependentProperties opdp in e.OperatingModeDependentPropertieses)
                {
                    if (opdp.OperatingModeOid == om.Oid)
                    {
                        e.OperatingModeDependentPropertieses.Remove(opdp);
                        // Only the first matching entry per element is removed. The break also
                        // stops the foreach before the list it enumerates is used again after the
                        // change.
                        break;
                    }
                }
            }

            OnDataModelChanged(new DataModelChangedEventArgs(this.Data.AllObjects));
        }

        private void ReOrderOperatingModeIndex()
        {
            for (int i = 0; i < this.Data.OperatingModes.Count; i++)
            {
                this.Data.OperatingModes[i].Index = (i + 1);
            }
        }

        public void SelectOperatingMode(OperatingMode om)
        {

            // CalculateEngagedValue runs after the assignment and evaluates against the static
            // Current model.
            this._currentOperatingMode = om;

            this.CalculateEngagedValue();

            OnDataModelChanged(new DataModelChangedEventArgs(this.Data.AllObjects));
        }

        public OperatingMode CurrentOperatingMode
        {
            get
            {
                return this._currentOperatingMode;
            }
            set
            {
                _currentOperatingMode = value;
            }
        }

        /// <summary>
        /// Sums PowerMCR times the power setting over engaged powered inertias. Beyond its null
        /// check, om is not read; the sums use the current engagement flags. A null om returns
        /// false with both totals at zero.
        /// </summary>
        public bool IsPowerBalance(OperatingMode om, out RateOfEnergy generatedPower, out RateOfEnergy consumedPower)
        {
            bool power = false;
            generatedPower = new RateOfEnergy();
            consumedPower = new RateOfEnergy();
            if(om != null)
            {
                foreach (PoweredInertia pi in this.GetElements<PoweredInertia>())
                {
                    if (pi.Enagaged)
                    {
                        if (pi is PowerGenerateInertia)
                        {
                            if(pi is Cylinder)
                            {
                                DieselEngine diesel = Cylinder.ParentDiesel(pi as Cylinder);
                                // A cylinder of a Vee engine counts twice toward generated power.
                                // For example, PowerMCR 500 at setting 0.8 adds 800 instead of
                                // 400.
                                if(diesel != null && diesel.EngineType == DieselType.Vee)
                                {
                                    generatedPower.Amount += 2 * pi.PowerMCR.Amount * pi.GetPowerSettingValue();
                                }
                                else
                                {
                                    generatedPower.Amount += pi.PowerMCR.Amount * pi.GetPowerSettingValue();
                                }
                            }
                            else
                            {
                                generatedPower.Amount += pi.PowerMCR.Amount * pi.GetPowerSettingValue();
                            }
                        }

                        // This is not an else branch, so an inertia of both kinds is counted on
                        // both sides.
                        if (pi is PowerConsumerInertia)
                        {
                            consumedPower.Amount += pi.PowerMCR.Amount * pi.GetPowerSettingValue();
                        }
                    }
                }

                // The totals are balanced if they differ by under 1e-6 absolutely, or by under
                // 1e-5 relative to generated power, or to consumed power when generated is not
                // positive. Generated 1000 and consumed 999.995 give 5e-6, which is balanced.
                // Generated 0 and consumed 5 give 1, which is not.
                if (Math.Abs(generatedPower.Amount - consumedPower.Amount) < 1e-6)
                {
                    power = true;
                }
                else
                {
                    double denominator = generatedPower.Amount > 0 ? generatedPower.Amount : consumedPower.Amount;
                    if (Math.Abs((generatedPower.Amount - consumedPower.Amount) / denominator) < 1e-5)
                    {
                        power = true;
                    }
                }
            }
           

            return power;
        }

        /// <summary>
        /// Get the description of the current operating mode: the power settings of all the PoweredInertia, power balance
        /// </summary>
        /// <returns>The description of the current operating mode</returns>
        public string GetCurrentOperatingModeDescription()
        {
            // Returns an empty string when no operating mode is selected.
            StringBuilder sb = new StringBuilder();
            if (CurrentOperatingMode != null)
            {
                sb.AppendLine(
                    string.Format("Operating mode {0} - {1}",
                    CurrentOperatingMode.Index,
                    CurrentOperatingMode.Name));

                foreach (PoweredInertia inertia in GetElements<PoweredInertia>())
                {
                    if (inertia.Enagaged)
                    {
                        sb.AppendLine(string.Format("{0} power: {1} ({2})",
                            inertia.ScriptableName,
                            UnitSystem.GetFullUnitName(inertia.PowerMCR, "F2"),
                            UnitSystem.GetFullUnitName(Percentage.ConvertFrom(inertia.PowerSetting * 100, Percentage.Hundredth))));
                    }
                }
                sb.AppendLine();

                // The continuity line is written only when the helper returns a value. A null
                // result omits it.
                bool? isContinus = TvcDataModelHelper.IsAllMassLinked(this);
                if (isContinus != null)
                {
                    if (isContinus.Value)
                    {
                        sb.AppendLine("The system is continuous.");
                    }
                    else
                    {
                        sb.AppendLine("Warning: the system is not continuous.");
                    }
                    sb.AppendLine();
                }

                RateOfEnergy generatedPower, consumedPower;
                if (IsPowerBalance(CurrentOperatingMode, out generatedPower, out consumedPower))
                {
                    sb.AppendLine("The system is power balanced");
                }
                else
                {
                    sb.AppendLine("Warning: The system is not power balanced");
                    sb.AppendLine(string.Format("Generated power: {0}",
                        UnitSystem.GetFullUnitName(generatedPower, "F1")));
                    sb.AppendLine(string.Format("Consumed power: {0}",
                        UnitSystem.GetFullUnitName(consumedPower, "F1")));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Every flag is reset to engaged first, so values left from a previous mode do not carry
        /// over. Elements later in the second loop are evaluated after earlier ones have already
        /// been updated.
        /// </summary>
        public void CalculateEngagedValue()
        {
            foreach (Element element in Data.Elements)
            {
                element.Enagaged = true;
            }
            foreach (Element element in Data.Elements)
            {
                element.Enagaged = !TvcDataModelHelper.IsDisEngaged(Current, element);
            }
        }

        #endregion
        #region Load Case

        public void AddLoadCase(OperatingMode om, LoadCase lc)
        {
            if (lc.Oid == Guid.Empty)
            {
                lc.Oid = Guid.NewGuid();
            }

            // A null mode is replaced by a new one that is not in the model. The load case ends up
            // there, and the cylinder loop finds position -1 and skips it.
            if (om == null) { om = new OperatingMode(); }
            int maxIndex1 = om.LoadCaseList.Count;
            if (om.LoadCaseList.Count > 0)
            {
                // The next index is the highest existing index plus one, not the count. Indexes 1,
                // 2, 5 give 6, and an empty list gives 1.
                maxIndex1 = om.LoadCaseList.Max(s => s.Index);
            }

            lc.Index = maxIndex1 + 1;
            // An empty or unknown type falls back to the first entry of Utility.LoadCaseSettings.
            if (string.IsNullOrEmpty(lc.Type) || !Utility.LoadCaseSettings.Contains(lc.Type))
            {
                lc.Type = Utility.LoadCaseSettings[0];
            }

            lc.ListDieselEngineParameters = new List<DieselEngineParameters>();

            // The new load case goes to the end of LoadCaseList, matching the firing-status
            // entries appended to the end below.
            om.LoadCaseList.Add(lc);

            foreach (Element element in Data.Elements)
            {
               //if element is Diesel Engine, A load Case Firing Status will be added.
                if (element is Cylinder)
                {
                    int operatingModeIndex = this.Data.OperatingModes.IndexOf(om);
                    Cylinder cyl = element as Cylinder;

                    string engineName;
                    DieselEngine dieselEngine = Cylinder.ParentDiesel(cyl);
                    if (dieselEngine == null)
                    {
                        engineName = "N/A";
                    }
                    else
                    {
                        engineName = dieselEngine.Name + " ( engine " + dieselEngine.Index + " )";
                    }

                    string cylinderName = cyl.Name + " ( mass " + cyl.Index + " )";

                    CylinderFiringStatus cylFiringStatusA = new CylinderFiringStatus
                    {
                        EngineName = engineName,
                        CylinerOid = cyl.Oid,
                        CylinderName = cylinderName,
                        BankName = "Bank A",
                        FiringStatus = Utility.FiringStatus[0]
                    };

                    CylinderFiringStatus cylFiringStatusB = new CylinderFiringStatus
                    {
                        EngineName = engineName,
                        CylinerOid = cyl.Oid,
                        CylinderName = cylinderName,
                        BankName = "Bank B",
                        FiringStatus = Utility.FiringStatus[0]
                    };

                    // The entry is added only where the cylinder already has a firing-status list
                    // for this mode's position.
                    if (operatingModeIndex >= 0 && operatingModeIndex < cyl.FiringStatusA.Count)
                    {
                        cyl.FiringStatusA[operatingModeIndex].ListCylinderFiringStatus.Add(cylFiringStatusA);
                    }

                    if (operatingModeIndex >= 0 && operatingModeIndex < cyl.FiringStatusB.Count)
                    {
                        cyl.FiringStatusB[operatingModeIndex].ListCylinderFiringStatus.Add(cylFiringStatusB);
                    }
                }
            }

            OnDataModelChanged(new DataModelChangedEventArgs(lc));
        }

        public void EditLoadCase(LoadCase lc, string name, double minSpeed, double maxSpeed, double stepSpeed, string type, bool enable
            , double minPercent, double maxPercent, double stepValue, double constSpeed, List<DieselEngineParameters> listDieselEngineParameters)
        {
            // A null load case returns without an event.
            if (lc == null)
            {
                return;
            }

            // All values are assigned as given. Nothing checks the speed range, the step or the
            // type against LoadCaseSettings here.
            lc.Name = name;
            lc.Type = type;
            lc.MinSpeed = minSpeed;
            lc.MaxSpeed = maxSpeed;
            lc.StepSpeed = stepSpeed;
            lc.Enable = enable;
            lc.MaxPercent = maxPercent;
            lc.MinPercent = minPercent;
            lc.StepValue = stepValue;
            lc.ConstSpeed = constSpeed;
            lc.ListDieselEngineParameters = listDieselEngineParameters;
            OnDataModelChanged(new DataModelChangedEventArgs(lc));
        }

        public void EditCylinderFiringStatus(OperatingMode om, LoadCase lc, Cylinder cylinder, string bank, string firingStatus)
        {
            // Statuses 0 and 4 map to 100 percent and statuses 1 to 3 map to 0. Any other value
            // makes no change and raises no event.
            if(firingStatus == Utility.FiringStatus[0] || firingStatus == Utility.FiringStatus[4])
            {
                EditCylinderFiringStatus(om, lc, cylinder, bank, firingStatus, 100);
            }
            else if(firingStatus == Utility.FiringStatus[1] || firingStatus == Utility.FiringStatus[2] || firingStatus == Utility.FiringStatus[3])
            {
                EditCylinderFiringStatus(om,lc,cylinder, bank, firingStatus, 0);
            }
        }

        public void EditCylinderFiringStatus(OperatingMode om, LoadCase lc, Cylinder cylinder, string bank, string firingStatus, double firingPercent)
        {
            // Both positions come from IndexOf, so om must be in the model and lc in om. A missing
            // one yields -1, and the list access then throws.
            int omIndex = this.Data.OperatingModes.IndexOf(om);
            int lcIndex = om.LoadCaseList.IndexOf(lc);
            // Only the exact strings "Bank A" and "Bank B" are accepted. Anything else throws
            // NmcpException before the event.
            if (bank == "Bank A")
            {
                cylinder.FiringStatusA[omIndex].ListCylinderFiringStatus[lcIndex].FiringStatus = firingStatus;
                cylinder.FiringStatusA[omIndex].ListCylinderFiringStatus[lcIndex].FiringPercent = firingPercent;
            }
            else if(bank == "Bank B")
            {
                cylinder.FiringStatusB[omIndex].ListCylinderFiringStatus[lcIndex].FiringStatus = firingStatus;
                cylinder.FiringStatusB[omIndex].ListCylinderFiringStatus[lcIndex].FiringPercent = firingPercent;
            }
            else
            {
                throw new NmcpException(String.Format("Invalid bank type: {0}" ,bank));
            }

            OnDataModelChanged(new DataModelChangedEventArgs(cylinder));
        }

        public void DeleteLoadCase(OperatingMode om, LoadCase lc)
        {
            // A null mode is replaced by a new one that is not in the model. Its position is -1,
            // so no cylinder entries are touched.
            if (om == null) { om = new OperatingMode(); }

            foreach (Element element in Data.Elements)
            {
                if (element is Cylinder)
                {
                    Cylinder cyl = element as Cylinder;
                    int operatingModeIndex = this.Data.OperatingModes.IndexOf(om);
                    int loadCaseIndex = om.LoadCaseList.IndexOf(lc);
                    // The firing-status entry at the load case's position is removed, and only
                    // when both positions exist for that cylinder.
                    if (operatingModeIndex >= 0 && loadCaseIndex >= 0 && operatingModeIndex < cyl.FiringStatusA.Count && loadCaseIndex < cyl.FiringStatusA[operatingModeIndex].ListCylinderFiringStatus.Count)
                    {
                        cyl.FiringStatusA[operatingModeIndex].ListCylinderFiringStatus.RemoveAt(loadCaseIndex);
                    }

                    if (operatingModeIndex >= 0 && loadCaseIndex >= 0 && operatingModeIndex < cyl.FiringStatusB.Count && loadCaseIndex < cyl.FiringStatusB[operatingModeIndex].ListCylinderFiringStatus.Count)
                    {
                        cyl.FiringStatusB[operatingModeIndex].ListCylinderFiringStatus.RemoveAt(loadCaseIndex);
                    }
                }
            }

            om.LoadCaseList.Remove(lc);
            // Renumbers the remaining load cases 1..n so that Validate's range check still passes.
            ReOrderLoadCaseIndex(om);
            ReSetSolverCommCode();
            OnDataModelChanged(new DataModelChangedEventArgs(lc));
        }

        private void ReOrderLoadCaseIndex(OperatingMode om)
        {
            for (int i = 0; i < om.LoadCaseList.Count; i++)
            {
                om.LoadCaseList[i].Index = (i + 1);
            }
        }

        /// <summary>
        /// The flag starts true and becomes false as soon as any mode has a load case. Only when
        /// every mode's list is empty, or there are no modes, is SolverCommCode set to
        /// DataChecking; otherwise it is left as it was.
        /// </summary>
        private void ReSetSolverCommCode()
        {
            bool hasLoadCase = true;
            foreach (OperatingMode om in this.Data.OperatingModes)
            {
                if (om.LoadCaseList.Count != 0)
                {
                    hasLoadCase = false;
                    break;
                }
            }

            if (hasLoadCase)
            {
                this.SolverCommCode = Solver.CommandCode.DataChecking;
            }
        }

        #endregion

        /// <summary>
        /// Removal code unbinds through Current.ScriptingService, not through this property.
        /// </summary>
        public IScriptingService ScriptingService { get; set; }

        /// <summary>
        /// Changed in this file only by ReSetSolverCommCode, after a load case is deleted.
        /// </summary>
        public Solver.CommandCode SolverCommCode { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public WizardModel WizardModel
        {
            // Reads and writes through Data, so replacing Data also replaces the wizard model.
            get { return Data.WizardModel; }
            set { Data.WizardModel = value; }
        }

        #endregion
    }
}
