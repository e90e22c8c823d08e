/*
 * Creates elements of a torsional vibration model and adds or copies them through an undo/redo
 * service, so each insertion is recorded as an action against the model. The AddElement overloads
 * pick a path by the element's runtime type: placed inertias, stiffness links that chain the
 * inertias selected in the view, or clutches and dampers built together with their own pair of
 * inertias. The copy methods duplicate inertias first and record old-to-new Oid pairs in a
 * caller-supplied map. Stiffnesses and base components are then copied and rewired to the new
 * inertias through that map. Copying also reads and updates the shared TvcDataModel.Current
 * instance, not only the injected model.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Controller
{
    using GALDALOR.NMCP.Common.Core.Interface;
    using GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo;
    using GALDALOR.NMCP.TorsionalVibration.Model;
    using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ElementFactory
    {
        /// <summary>
        /// Model that every undo/redo action built here is applied to; the copy helpers query
        /// TvcDataModel.Current instead.
        /// </summary>
        private readonly ITvcModel _tvcDataModel;

        private readonly GALDALOR.NMCP.Common.Core.Interface.IUndoRedoService _undoRedoService;

        /// <summary>
        /// Supplies the current selection and the default position for elements added without
        /// explicit coordinates.
        /// </summary>
        private readonly GALDALOR.NMCP.TorsionalVibration.Model.ITvcView _view;

        public ElementFactory(GALDALOR.NMCP.TorsionalVibration.Model.ITvcModel model, IUndoRedoService service, ITvcView view)
        {
            this._tvcDataModel = model;
            this._undoRedoService = service;
            this._view = view;
        }

        /// <summary>
        /// Filters the view's selection down to Inertia items and keeps their selection order,
        /// which decides how AddStiffness chains them.
        /// </summary>
        private IList<Inertia> GetSelectedInertia()
        {
            var list = new List<Inertia>();
            foreach (var item in this._view.GetSelectedElement())
            {
                if (item is Inertia)
                {
                    list.Add(item as Inertia);
                }
            }

            return list;
        }

        /// <summary>
        /// Checks in order: inertia types, then stiffness types, then Clutch or Damper only when
        /// dragdrop is true, then any other BaseComponent subclass. With dragdrop false, a Clutch
        /// or Damper falls to the last branch and is attached to the selected inertias instead of
        /// getting two new ones. A type matching none of these is constructed and dropped.
        /// </summary>
        public void AddElement<T>(bool dragdrop) where T : GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Element, new()
        {
            var element = new T();

            if (typeof(T).IsSubclassOf(typeof(Inertia)) || typeof(T) == typeof(Inertia))
            {
                AddInertia(element as Inertia);
            }
            else if (typeof(T).IsSubclassOf(typeof(Stiffness)) || typeof(T) == typeof(Stiffness))
            {
                // Passes T on rather than the instance, because AddStiffness builds a fresh T for
                // each link it creates.
                AddStiffness<T>();
            }
            else if ((typeof(T) == typeof(Clutch)) & dragdrop)
            {
                this.AddClutch(element as Clutch);
            }
            else if ((typeof(T) == typeof(Damper)) & dragdrop)
            {
                this.AddDamper(element as Damper);
            }
            else if (typeof(T).IsSubclassOf(typeof(GALDALOR.NMCP.TorsionalVibration.Model.DataModel.BaseComponent)))
            {
                this.AddBaseComponent(element as GALDALOR.NMCP.TorsionalVibration.Model.DataModel.BaseComponent, this.GetSelectedInertia());
            }
        }

        /// <summary>
        /// Takes the position from the view, then builds the damper there.
        /// </summary>
        private void AddDamper(GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Damper damper)
        {
            var x = this._view.GetNewElementPositionX();
            var y = this._view.GetNewElementPositionY();
            this.AddDamper(damper, x, y);
        }

        /// <summary>
        /// Everything added before EndTransaction sits inside one BegineTransaction/EndTransaction
        /// pair on the undo/redo service. Example: x=100, y=40 places the inertias at (100,40) and
        /// (150,40), linked by a DamperStiffness, with the damper attached to both.
        /// </summary>
        private void AddDamper(GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Damper damper, int x, int y)
        {
            this._undoRedoService.BegineTransaction();

            var inertia1 = new Inertia();
            var inertia2 = new Inertia();
            this.AddInertia(inertia1, x, y);
            this.AddInertia(inertia2, x + 50, y);

            var stiffness = new DamperStiffness();
            // Connects the stiffness to both new inertias before its add action is taken.
            stiffness.Init(inertia1, inertia2);

            this._undoRedoService.TakeAction(new AddNewStiffnessAction(this._tvcDataModel, stiffness));

            List<Inertia> inertiaSet = new List<Inertia>
                {
                    inertia1,
                    inertia2
                };

            this.AddBaseComponent(damper, inertiaSet);

            this._undoRedoService.EndTransaction();
        }

        /// <summary>
        /// Positioned variant: only inertia types, Clutch and Damper are handled, and any other
        /// element type does nothing.
        /// </summary>
        public void AddElement<T>(int x, int y) where T : GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Element, new()
        {
            var element = new T();
            if (typeof(T).IsSubclassOf(typeof(Inertia)) || typeof(T) == typeof(Inertia))
            {
                this.AddInertia(element as Inertia, x, y);
            }
            else if (typeof(T) == typeof(Clutch))
            {
                this.AddClutch(element as Clutch, x, y);
            }
            else if (typeof(T) == typeof(Damper))
            {
                this.AddDamper(element as Damper, x, y);
            }
        }

        /// <summary>
        /// Returns null when lumpMassNumber is below 1. Inertias and stiffnesses are added straight
        /// to the model, not through the undo/redo service. All inertias share the same (x, y).
        /// </summary>
        public IList<Element> AddMulitpleLumpMass(int lumpMassNumber, int x, int y)
        {
            IList<Element> elements = null;
            if (lumpMassNumber >= 1)
            {
                elements = new List<Element>();
                for (int i = 0; i < lumpMassNumber; i++)
                {
                    var inertia = new Inertia();
                    inertia.X = x;
                    inertia.Y = y;
                    this._tvcDataModel.Add(inertia);
                    elements.Add(inertia);
                }

                // Links each inertia to the next one. For lumpMassNumber=3, stiffnesses join 0 to
                // 1 and 1 to 2, so N masses get N-1 links.
                if (lumpMassNumber >= 2)
                {
                    for (int i = 0; i < lumpMassNumber - 1; i++)
                    {
                        var inertia1 = elements[i] as Inertia;
                        var inertia2 = elements[i + 1] as Inertia;
                        Stiffness stiffness = new Stiffness(inertia1, inertia2);
                        this._tvcDataModel.Add(stiffness);
                    }
                }
            }

            return elements;
        }

        private void AddInertia(GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Inertia inertia)
        {
            var x = this._view.GetNewElementPositionX();
            var y = this._view.GetNewElementPositionY();
            this.AddInertia(inertia, x, y);
        }

        /// <summary>
        /// Sets the coordinates on the given instance before recording the add action, so the
        /// action carries the final position.
        /// </summary>
        public void AddInertia(GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Inertia inertia, int x, int y)
        {
            inertia.X = x;
            inertia.Y = y;
            this._undoRedoService.TakeAction(new AddNewInertiaAction(this._tvcDataModel, inertia));
        }

        #region Checking relationship between Stiffness and Inertia

        /// <summary>
        /// Needs at least two selected inertias and does nothing otherwise. Consecutive pairs in
        /// selection order are linked. For example, selecting A, B, C gives A-B and B-C but no A-C.
        /// A link is added only when CanBeAdded approves it, so a rejected pair is skipped while
        /// the rest of the chain still goes ahead.
        /// </summary>
        private void AddStiffness<T>() where T : GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Element, new()
        {
            IList<Inertia> inertias = this.GetSelectedInertia();
            if (inertias.Count >= 2)
            {
                this._undoRedoService.BegineTransaction();
                List<Element> stiffnessSet = new List<Element>();
                for (int i = 0; i < inertias.Count - 1; i++)
                {
                    Inertia inertia1 = inertias[i];
                    Inertia inertia2 = inertias[i + 1];
                    // T reaches here only when it is Stiffness or derives from it, so the cast
                    // yields a usable link.
                    Stiffness link = new T() as Stiffness;

                    link.Init(inertia1, inertia2);
                    if (this._tvcDataModel.CanBeAdded(link))
                    {
                        this._undoRedoService.TakeAction(new AddNewStiffnessAction(this._tvcDataModel, link));
                    }
                }

                this._undoRedoService.EndTransaction();
                if (stiffnessSet.Count > 0)
                {
                    this._tvcDataModel.Add(stiffnessSet);
                }
            }
        }

        #endregion Checking relationship between Stiffness and Inertia

        public void AddClutch(Clutch clutch)
        {
            var x = this._view.GetNewElementPositionX();
            var y = this._view.GetNewElementPositionY();
            this.AddClutch(clutch, x, y);
        }

        /// <summary>
        /// Same shape as the damper path: two inertias 50 units apart inside one transaction, but
        /// with no stiffness between them.
        /// </summary>
        private void AddClutch(Clutch clutch, int x, int y)
        {
            this._undoRedoService.BegineTransaction();

            var inertia1 = new Inertia();
            var inertia2 = new Inertia();
            this.AddInertia(inertia1, x, y);
            this.AddInertia(inertia2, x + 50, y);

            List<Inertia> inertiaSet = new List<Inertia>
                {
                    inertia1,
                    inertia2
                };

            this.AddBaseComponent(clutch, inertiaSet);

            this._undoRedoService.EndTransaction();
        }

        /// <summary>
        /// Attaches every given inertia to the component. The add action is taken only if the
        /// component ends up with at least one inertia Oid, so an empty selection adds nothing.
        /// </summary>
        private void AddBaseComponent(BaseComponent baseComponent, IEnumerable<Inertia> listInertias)
        {
            foreach (var inertia in listInertias)
            {
                baseComponent.Add(inertia);
            }

            if (baseComponent.ListInertiaOid.Count > 0)
            {
                this._undoRedoService.TakeAction(new AddNewBaseComponentAction(this._tvcDataModel, baseComponent));
            }
        }

        /// <summary>
        /// Gives the copy a new Oid. It then resets the index and scriptable name and lets
        /// TvcDataModel.Current assign fresh ones, so the copy gets its own index and default-based
        /// name. Only inertias are shifted, by offset on both axes.
        /// </summary>
        private void SetCopy(Element element, int offset, bool deepCopy)
        {
            element.Oid = Guid.NewGuid();
            element.Index = 0;
            TvcDataModel.Current.InitElementIndex(element);
            element.ScriptableName = element.GetDefaultScriptableName();
            TvcDataModel.Current.InitElementScriptableName(element);
            if (element is Inertia)
            {
                (element as Inertia).X += offset;
                (element as Inertia).Y += offset;
            }

            // Clears the reference-mass flag on the copy when any PowerGenerateInertia already in
            // TvcDataModel.Current has it set. SetCopy runs before the copy's add action is taken,
            // so the copy is not part of this check.
            if (element is PowerGenerateInertia)
            {
                if (TvcDataModel.Current.GetElements<PowerGenerateInertia>().Cast<PowerGenerateInertia>().Any(p => p.IsReferenceMass))
                {
                    (element as PowerGenerateInertia).IsReferenceMass = false;
                }
            }

            // Deep copies get the "Copy of..." prefix; shallow copies keep the fresh instance's
            // own description.
            element.Description = (deepCopy ? "Copy of..." : string.Empty) + element.Description;
        }

        /// <summary>
        /// A deep copy is recorded as a CopyAction that also carries the source's scriptable name.
        /// A shallow copy is recorded as a plain add.
        /// </summary>
        private void CopyInertia(Inertia oldInertia, Inertia newInertia, int offset, bool deepCopy)
        {
            this.SetCopy(newInertia, offset, deepCopy);
            if (deepCopy)
            {
                this._undoRedoService.TakeAction(new CopyAction(this._tvcDataModel, oldInertia.ScriptableName, newInertia));
            }
            else
            {
                this._undoRedoService.TakeAction(new AddNewInertiaAction(this._tvcDataModel, newInertia));
            }
        }

        private void CopyStiffness(Stiffness oldStiffness, Stiffness newStiffness, int offset, bool deepCopy)
        {
            this.SetCopy(newStiffness, offset, deepCopy);
            if (deepCopy)
            {
                this._undoRedoService.TakeAction(new CopyAction(this._tvcDataModel, oldStiffness.ScriptableName, newStiffness));
            }
            else
            {
                this._undoRedoService.TakeAction(new AddNewStiffnessAction(this._tvcDataModel, newStiffness));
            }
        }

        /// <summary>
        /// Sorts the caller's list in place by Index so copies are created in index order, and
        /// returns the new inertias in that order. Null or empty input returns an empty list and
        /// leaves the map untouched.
        /// </summary>
        public List<Inertia> CopyInertia(List<Inertia> listInertia, Dictionary<Guid, Guid> dicInertiaID, int offset, bool deepCopy)
        {
            List<Inertia> returnInertiaSet = new List<Inertia>();
            List<Stiffness> listCopiedStiffness = new List<Stiffness>();

            if (listInertia == null || listInertia.Count == 0)
            {
                return returnInertiaSet;
            }

            listInertia.Sort((i1, i2) => i1.Index.CompareTo(i2.Index));

            foreach (var inertia in listInertia)
            {
                // A deep copy clones the source; a shallow copy is a fresh instance of the same
                // runtime type, so that type needs a parameterless constructor. Only the position
                // is carried across in the shallow case.
                Inertia newInertia = deepCopy ? inertia.Clone() as Inertia : Activator.CreateInstance(inertia.GetType()) as Inertia;
                // Copies the position before SetCopy adds the offset. For example, X=100 with
                // offset=20 gives the copy X=120.
                newInertia.X = inertia.X;
                newInertia.Y = inertia.Y;
                this.CopyInertia(inertia, newInertia, offset, deepCopy);

                // Dictionary.Add throws if this original Oid is already a key, so the map must not
                // already hold any inertia in the list.
                dicInertiaID.Add(inertia.Oid, newInertia.Oid);
                returnInertiaSet.Add(newInertia);
                // Collects each stiffness found between this inertia and any inertia in the list.
                // The Contains check keeps a link found from both of its ends from being queued
                // twice.
                foreach (var newInertia2 in listInertia)
                {
                    Stiffness listOldStiffness = TvcDataModelHelper.FindStiffnessBetweenInertias(TvcDataModel.Current, inertia.Oid, newInertia2.Oid);

                    if (listOldStiffness != null && !listCopiedStiffness.Contains(listOldStiffness))
                    {
                        listCopiedStiffness.Add(listOldStiffness);
                    }
                }
            }

            // Runs after every inertia is mapped, so each collected stiffness can have both ends
            // resolved to their copies.
            this.CopyStiffness(dicInertiaID, listCopiedStiffness, offset, deepCopy);

            return returnInertiaSet;
        }

        /// <summary>
        /// Sorts the given list in place by Index. Null input returns an empty list. The offset has
        /// no positional effect here, since SetCopy only moves inertias.
        /// </summary>
        public IList<Element> CopyStiffness(Dictionary<Guid, Guid> dicInertiaID, List<Stiffness> listOldStiffness, int offset, bool deepCopy)
        {
            List<Element> returnStiffnessSet = new List<Element>();

            if (listOldStiffness == null)
            {
                return returnStiffnessSet;
            }

            listOldStiffness.Sort((i1, i2) => i1.Index.CompareTo(i2.Index));

            foreach (Stiffness oldStiffness in listOldStiffness)
            {
                Element originalInertia = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, oldStiffness.OriginalInertiaOid);
                Element destinationInertia = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, oldStiffness.DestinationInertiaOid);
                // Copies a stiffness only when both of its endpoints were copied. For example, a
                // link A-C where only A is in the map is skipped.
                if (dicInertiaID.ContainsKey(originalInertia.Oid) && dicInertiaID.ContainsKey(destinationInertia.Oid))
                {
                    Stiffness stiffness = (deepCopy ? oldStiffness.Clone() : Activator.CreateInstance(oldStiffness.GetType())) as Stiffness;
                    // Finds the new endpoints by their mapped Oids in TvcDataModel.Current.
                    // CopyInertia takes the new inertias' actions before it calls this method.
                    Element orgInertiaNewElement = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, dicInertiaID[originalInertia.Oid]);
                    Element dstInertiaNewElement = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, dicInertiaID[destinationInertia.Oid]);
                    stiffness.SetOrgInertia(orgInertiaNewElement as Inertia);
                    stiffness.SetDstInertia(dstInertiaNewElement as Inertia);
                    returnStiffnessSet.Add(stiffness);
                    // The endpoints are rewired before the action is taken, so the recorded
                    // stiffness already points at the copies.
                    CopyStiffness(oldStiffness, stiffness, offset, deepCopy);
                }
            }
            return returnStiffnessSet;
        }

        /// <summary>
        /// The returned list holds the copied inertias followed by the new component. Stiffnesses
        /// copied along the way are not included in it.
        /// </summary>
        public IList<Element> CopyBaseComponent(BaseComponent oldBaseComponent, Dictionary<Guid, Guid> dicInertiaID, int offset, bool deepCopy)
        {
            List<Element> returnBaseComponentSet = new List<Element>();
            // Resolves the component's inertia Oids to instances in TvcDataModel.Current, then
            // copies them together with the stiffnesses between them.
            List<Inertia> listInertia = oldBaseComponent.ListInertiaOid.Select(oid => TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, oid) as Inertia).ToList();
            List<Inertia> newInertiaSet = this.CopyInertia(listInertia, dicInertiaID, offset, deepCopy);
            returnBaseComponentSet.AddRange(newInertiaSet.Cast<Element>());
            BaseComponent newBaseComponent = (deepCopy ? oldBaseComponent.Clone() as BaseComponent : Activator.CreateInstance(oldBaseComponent.GetType()) as BaseComponent);
            this.SetCopy(newBaseComponent, offset, deepCopy);
            returnBaseComponentSet.Add(newBaseComponent);
            // Clears the inertia Oids that a deep clone brings from the source, so the new
            // component refers only to the copied inertias.
            newBaseComponent.ListInertiaOid.Clear();
            foreach (Inertia inertia in newInertiaSet)
            {
                newBaseComponent.Add(inertia);
            }

            // As in AddBaseComponent, a component left with no inertias is not recorded.
            if (newBaseComponent.ListInertiaOid.Count > 0)
            {
                if (deepCopy)
                {
                    this._undoRedoService.TakeAction(new CopyAction(this._tvcDataModel, oldBaseComponent.ScriptableName, newBaseComponent));
                }
                else
                {
                    this._undoRedoService.TakeAction(new AddNewBaseComponentAction(this._tvcDataModel, newBaseComponent));
                }
            }

            return returnBaseComponentSet;
        }
    }
}
