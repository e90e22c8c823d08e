/*
 * Turns edits to a model of inertias joined by stiffnesses into changes that can be undone. The
 * edits are adding, removing, merging, splitting, reversing, moving, aligning, sorting,
 * renumbering and copying elements. Small edits go to the undo/redo service as separate actions
 * inside BegineTransaction/EndTransaction. Bulk edits change the model data directly between
 * BeginControllerTransaction and EndControllerTransaction, which snapshot the data and register
 * one copy entry holding the before state, the after state and a script line. Most of those script
 * lines call public methods of this class, such as MoveInertiaByDeltaValue, AlignInertias,
 * SortInertias and CopyElements, which find elements again by Index. A backup clone, refreshed on
 * each DataModelChanged event, is the before state for property changes that span several
 * elements.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Controller
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;

    using GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo;
    using GALDALOR.NMCP.TorsionalVibration.Model;
    using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
    using GALDALOR.NMCP.TorsionalVibration.Model.Exception;
    using static GALDALOR.NMCP.TorsionalVibration.Model.Solver;
    using GALDALOR.NMCP.TorsionalVibration.Model.Unit;

    /// <summary>
    /// Gets Model, View, _undoRedoService and the exception handler from BaseController. It adds
    /// the element factory, a data backup, an alignment anchor, paste offset settings and a nesting
    /// counter for controller transactions.
    /// </summary>
    public class ViewController : BaseController
    {
        /// <summary>
        /// Creates and copies elements. It is built in the constructor with the same model, undo
        /// service and view as the controller.
        /// </summary>
        private readonly ElementFactory factory;
        /// <summary>
        /// Clone of the data taken after the latest model change. It is the before state given to
        /// MultipuleChangePropertyAction, and it is refreshed after each such action, so the next
        /// scoped change starts from the result of the previous one.
        /// </summary>
        private TvcDataModelData backupDataModel;

        /// <summary>
        /// Anchor for the align commands, set by SelectFirstElement. AlignElements uses the
        /// lowest-index selected inertia instead when this is null or no longer in the model.
        /// </summary>
        private Inertia firstSelectedInertia;

        /// <summary>
        /// Offset given to the factory for the next paste. Copy passes the current value and then
        /// adds offsetIncrement, so repeated pastes land further and further away.
        /// </summary>
        private int pasteOffset;

        /// <summary>
        /// Added to pasteOffset on every Copy call, including calls that return early with nothing
        /// to copy.
        /// </summary>
        private int offsetIncrement;

        /// <summary>
        /// Depth of nested BeginControllerTransaction calls. Only the outermost begin detaches the
        /// change handler and suppresses undo recording, and only the matching outermost end undoes
        /// both and registers an entry. Example: AddMultipleLumpMass begins (depth 1), its
        /// AlignElements begins (depth 2) and ends (back to 1, returns early), and only the final
        /// end registers an entry.
        /// </summary>
        private int controllerTransactionDepth;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewController"/> class.
        /// </summary>
        /// <param name="tvcDataModel">
        /// The tvc data model.
        /// </param>
        /// <param name="view">
        /// The view.
        /// </param>
        public ViewController(ITvcModel tvcDataModel, ITvcView view, Common.Core.Interface.IUndoRedoService undoRedoService, INmcpExceptionHandler handler)
            : base(tvcDataModel, view, undoRedoService, handler)
        {
            // The factory shares this controller's model, undo service and view, so elements it
            // adds are recorded in the same undo history.
            this.factory = new ElementFactory(tvcDataModel, undoRedoService, this.View);

            // With this subscription every model change refreshes the backup.
            // BeginControllerTransaction removes it for the length of a bulk edit, so the data is
            // not cloned after each step.
            tvcDataModel.DataModelChanged += this.tvcDataModel_DataModelChanged;
        }

        public int OffsetIncrement
        {
            get
            {
                return this.offsetIncrement;
            }

            set
            {
                this.offsetIncrement = value;
            }
        }

        public int PasteOffset
        {
            get
            {
                return this.pasteOffset;
            }

            set
            {
                this.pasteOffset = value;
            }
        }

        /// <summary>
        /// The tvc data model_ data model changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void tvcDataModel_DataModelChanged(object sender, DataModelChangedEventArgs e)
        {
            // Keeps backupDataModel equal to the latest state. The next scoped property change can
            // then register it as the state to return to.
            this.BackupDataModel();
        }

        /// <summary>
        /// Add a element
        /// </summary>
        /// <typeparam name="T">Element type</typeparam>
        public void AddElement<T>(bool dragdrop)
            where T : Model.DataModel.Element, new()
        {
            // The factory does the insertion and gets the flag unchanged. No controller
            // transaction is opened here.
            this.factory.AddElement<T>(dragdrop);
        }

        /// <summary>
        /// Add numbers of Lump Mass
        /// </summary>
        /// <param name="lumpMassNumber"> Lump mass number </param>
        public void AddMultipleLumpMass(int lumpMassNumber, int x, int y)
        {
            // Snapshot taken before the lump masses are created. The factory additions and the
            // alignment below are undone together through the one entry registered at the end.
            TvcDataModelData tvcDataModel = this.BeginControllerTransaction();

            // The first returned element is read without a count check, so the factory must return
            // at least one. It becomes the alignment anchor when it is an inertia.
            IList<Element> elementList = this.factory.AddMulitpleLumpMass(lumpMassNumber, x, y);
            Inertia firstInertia = elementList[0] as Inertia;
            // Lays the new inertias out in a row along X at the anchor's Y, with a fixed step of
            // 50, which is also the lowest value the clamp in AlignElements allows. With a single
            // lump mass this does nothing. The nested call opens and ends its own controller
            // transaction, which only moves the depth counter.
            this.AlignElements(elementList, false, firstInertia,50);
            
            // The script repeats this call with its three arguments, e.g. AddMultipleLumpMass(3,
            // 100, 200);, and replaces the alignment script that the nested call dropped.
            this.EndControllerTransaction(tvcDataModel, string.Format("AddMultipleLumpMass({0}, {1}, {2});", lumpMassNumber, x, y));
        }

        /// <summary>
        /// Add a Element
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public void AddElement<T>()
            where T : Model.DataModel.Element, new()
        {
            // Shortcut for the non-drag-drop path.
            this.AddElement<T>(false);
        }

        public void AddElement<T>(int x, int y)
            where T : Model.DataModel.Element, new()
        {
            // Position overload. The factory handles the insertion at x, y and its undo recording.
            this.factory.AddElement<T>(x, y);
        }

        /// <summary>
        /// Removes the elements.
        /// </summary>
        /// <param name="selectedElement">
        /// The selected element.
        /// </param>
        public void RemoveElements(IList<Element> selectedElement)
        {
            // One selected element goes through separate undo actions in one service transaction.
            // Several go through a controller transaction that removes them directly and registers
            // one snapshot with a script of Remove calls. An empty list does nothing.
            if (selectedElement.Count == 1)
            {
                // The helper decides the deletion order. The sorted list replaces the parameter
                // only inside this method.
                selectedElement = TvcDataModelHelper.SortElementListForDeletion(selectedElement);
                this._undoRedoService.BegineTransaction();
                foreach (Element element in selectedElement)
                {
                    this._undoRedoService.TakeAction(new RemoveElementAction(this.Model, element));
                }

                // GetOrphans is queried after the selected element's action, and each element it
                // returns is removed in the same transaction, so one undo brings all of them back.
                foreach (Element element in this.Model.GetOrphans())
                {
                    this._undoRedoService.TakeAction(new RemoveElementAction(this.Model, element));
                }

                this._undoRedoService.EndTransaction();
            }
            else if (selectedElement.Count > 1)
            {
                selectedElement = TvcDataModelHelper.SortElementListForDeletion(selectedElement);
                TvcDataModelData tvcDataModel = this.BeginControllerTransaction();

                StringBuilder sbDeleteStatementList = new StringBuilder();

                foreach (Element element in selectedElement)
                {
                    // Removed directly while undo recording is suppressed, so undo restores the
                    // snapshot taken at the begin.
                    this.Model.Remove(element);

                    // Each removal adds one script line naming the model and the element by their
                    // scriptable names. Three elements give three lines.
                    sbDeleteStatementList.AppendLine(string.Format("{0}.Remove({1});", this.Model.ScriptableName, element.ScriptableName));
                }

                // The orphan query runs once, after all selected elements are gone, and its
                // removals join the same script.
                foreach (Element element in this.Model.GetOrphans())
                {
                    this.Model.Remove(element);

                    sbDeleteStatementList.AppendLine(string.Format("{0}.Remove({1});", this.Model.ScriptableName, element.ScriptableName));
                }

                this.EndControllerTransaction(tvcDataModel, sbDeleteStatementList.ToString());
            }
        }

        /// <summary>
        /// Remove Tvc element or OperatingMode
        /// </summary>
        /// <param name="selectedObjects"></param>
        public void RemoveTvcObjects(IList<TvcObject> selectedObjects)
        {
            // Accepts mixed selections of elements and operating modes. Objects of any other type
            // are passed over. All actions share one undo transaction, so one undo restores the
            // whole selection.
            if (selectedObjects.Count > 0)
            {
                selectedObjects = TvcDataModelHelper.SortTvcObjectListForDeletion(selectedObjects);
                this._undoRedoService.BegineTransaction();

                foreach (TvcObject selectedObject in selectedObjects)
                {
                    if (selectedObject is Element)
                    {
                        this._undoRedoService.TakeAction(new RemoveElementAction(this.Model, selectedObject as Element));
                    }
                    else if (selectedObject is OperatingMode)
                    {
                        this._undoRedoService.TakeAction(new DeleteOperatingModeAction(this.Model, selectedObject as OperatingMode));
                    }
                }

                this._undoRedoService.EndTransaction();
            }
        }

        /// <summary>
        /// load tvc file from Batch
        /// </summary>
        /// <param name="model"></param>
        public void UndoRedoLoadFile(ITvcModel model, TvcDataModelData undoModel, TvcDataModelData redoModel)
        {
            // Builds one copy entry holding undoModel and redoModel with an empty script and only
            // registers it with AddUndoRedoAction. This method changes no model data itself.
            Common.Core.Interface.IUndoRedoAction undoRedoAction = null;
            string redoModelScript = string.Empty;
            undoRedoAction = new Common.Core.UndoRedo.CopyUndoRedoAction<ITvcModel, TvcDataModelData>(this.Model, undoModel, redoModel, redoModelScript);

            this._undoRedoService.AddUndoRedoAction(undoRedoAction);
        }

        /// <summary>
        /// To merge multiple selected portions of mass into a single one.
        /// </summary>
        /// <param name="selectedElements"></param>
        public void MergeMass(IEnumerable<Element> selectedElements)
        {
            // Inertias are ordered by X so that the middle one in the list can give the merged
            // position. Stiffnesses and other selected types are filtered out here.
            List<Inertia> inertiaList = selectedElements.Where(i => i is Inertia).Cast<Inertia>().OrderBy(i => i.X).ToList();

            // Looked up only when there are at least two inertias, between the two leftmost ones.
            // It is used below only when exactly two elements were selected.
            Stiffness originalStiffness = inertiaList.Count > 1
                ? TvcDataModelHelper.FindStiffnessBetweenInertias(this.Model, inertiaList[0].Oid, inertiaList[1].Oid)
                : null;

            // No selected inertia means nothing to merge, so the call ends before any transaction
            // is opened.
            if (inertiaList.Count == 0)
            {
                return;
            }

            IEnumerable<Stiffness> selectedstiffness = selectedElements.Where(i => i is Stiffness).Cast<Stiffness>();

            // When exactly two inertias are selected, the stiffness joining them is treated as
            // selected. It is then removed and not redirected.
            if (selectedElements.Count() == 2 && originalStiffness != null)
            {
                selectedstiffness = new[] { originalStiffness };
            }

            // Every stiffness in the model that is not selected; these can be redirected to the
            // merged inertia. The query is deferred and is enumerated only in the redirect loop
            // near the end.
            IEnumerable<Stiffness> remainingstiffness = this.Model.Data.Elements.Where(i => i is Stiffness).Cast<Stiffness>().Except(selectedstiffness);

            this._undoRedoService.BegineTransaction();

            // With an odd count this is the true middle. With 4 inertias sorted by X, 4 / 2 = 2
            // picks the right one of the middle pair.
            Inertia primary = inertiaList[inertiaList.Count / 2];
            Inertia mergedInertia = new Inertia();

            bool hasGroup = false;

            // A selected element that belongs to a group becomes the merge target itself and keeps
            // its place in the model. If several grouped elements are selected, the last one found
            // wins.
            foreach (Element element in selectedElements)
            {
                if (TvcDataModelHelper.IsInertiaGrouped<BaseComponent>(this.Model, element))
                {
                    mergedInertia = (Inertia)element;
                    hasGroup = true;
                }
            }

            if (hasGroup)
            {
                // Each ungrouped selected inertia adds its moment of inertia to the grouped
                // target, which keeps its own value as the starting amount. Example: a target of 2
                // and two others of 1.5 and 0.5 give 4.
                foreach (Element element in selectedElements)
                {
                    if (!TvcDataModelHelper.IsInertiaGrouped<BaseComponent>(this.Model, element))
                    {
                        Inertia inertia = element as Inertia;

                        if (inertia != null)
                        {
                            mergedInertia.MomentOfInertia += inertia.MomentOfInertia;
                        }
                    }
                }
            }
            else
            {
                // Without a group, every selected inertia's moment is added to the new inertia's
                // starting value. Example: 1.5 + 0.5 + 2 adds 4.
                foreach (Inertia inertia in inertiaList)
                {
                    mergedInertia.MomentOfInertia += inertia.MomentOfInertia;
                }
            }

            // The target, grouped or new, takes the middle inertia's coordinates.
            mergedInertia.X = primary.X;
            mergedInertia.Y = primary.Y;

            // A new merged inertia is added before the originals are removed, so the redirect
            // actions below have a live target. A grouped target is already in the model and stays.
            if (!hasGroup)
            {
                this._undoRedoService.TakeAction(new AddNewInertiaAction(this.Model, mergedInertia));
            }

            // Every selected element except the target is removed. This includes selected
            // stiffnesses and the inertias being merged.
            foreach (Element element in selectedElements)
            {
                if (element != mergedInertia)
                {
                    this._undoRedoService.TakeAction(new RemoveElementAction(this.Model, element));
                }
            }

            // The stiffness that joined the two selected inertias is removed as well, so no link
            // from the merged inertia to itself remains.
            if (selectedElements.Count() == 2 && originalStiffness != null)
            {
                this._undoRedoService.TakeAction(new RemoveElementAction(this.Model, originalStiffness));
            }

            // A remaining stiffness with exactly one end on a merged inertia is moved to the
            // merged inertia at that end. Stiffnesses with both ends or no end in the merged set
            // stay as they are.
            foreach (Stiffness stiffness in remainingstiffness)
            {
                Stiffness stiffnessLocal = stiffness;
                if (inertiaList.Find(i => i.Oid == stiffnessLocal.OriginalInertiaOid) != null &&
                    inertiaList.Find(i => i.Oid == stiffnessLocal.DestinationInertiaOid) == null)
                {
                    this._undoRedoService.TakeAction(new RedirectStiffnessOrgInertiaAction(this.Model, stiffness, mergedInertia));
                }
                else if (inertiaList.Find(i => i.Oid == stiffnessLocal.OriginalInertiaOid) == null &&
                    inertiaList.Find(i => i.Oid == stiffnessLocal.DestinationInertiaOid) != null)
                {
                    this._undoRedoService.TakeAction(new RedirectStiffnessDstInertiaAction(this.Model, stiffness, mergedInertia));
                }
            }

            this._undoRedoService.EndTransaction();
        }

        /// <summary>
        /// remove all elements in Datamodel
        /// </summary>
        public void ClearAll()
        {
            // Replaces the data with a new empty instance and clears the undo history, so this
            // step cannot be undone.
            this.Model.Data = new TvcDataModelData();
            this._undoRedoService.Clear();
        }

        /// <summary>
        /// Split a stiffness in two pieces and add new empty inertia
        /// </summary>
        /// <param name="stiffness">
        /// The stiffness to split
        /// </param>
        public void SplitShaft(Stiffness stiffness)
        {
            if (stiffness == null)
            {
                return;
            }
            
            // The two inertias the stiffness joins. If either end does not resolve to an inertia,
            // nothing changes.
            Inertia left = this.Model.Data.Elements.Find(i => i.Oid == stiffness.OriginalInertiaOid) as Inertia;
            Inertia right = this.Model.Data.Elements.Find(i => i.Oid == stiffness.DestinationInertiaOid) as Inertia;

            if (left == null || right == null)
            {
                return;
            }

            // The new inertia sits at the integer midpoint of the two ends. Ends at X 100 and 251
            // give 351 / 2 = 175, since integer division drops the fraction.
            Inertia mid = new Inertia { X = (left.X + right.X) / 2, Y = (left.Y + right.Y) / 2 };

            this._undoRedoService.BegineTransaction();
            // The middle inertia is added first, so the actions below have a target that already
            // exists.
            this._undoRedoService.TakeAction(new AddNewInertiaAction(this.Model, mid));

            // The copy is built with mid and right as its ends. Pointing the original's
            // destination at mid next gives the chain left, mid, right.
            Stiffness splittedStiffness = stiffness.CreateSplittedCopy(mid, right);

            this._undoRedoService.TakeAction(new AddNewStiffnessAction(this.Model, splittedStiffness));
            this._undoRedoService.TakeAction(new RedirectStiffnessDstInertiaAction(this.Model, stiffness, mid));

            // Any component that groups both original ends also gets the new middle inertia, so
            // the split stays inside the same group.
            foreach (BaseComponent bx in this.Model.Data.Elements.Where(i => i is BaseComponent).Cast<BaseComponent>().Where(i => i.Contains(left) && i.Contains(right)))
            {
                this._undoRedoService.TakeAction(new AddToGroupAction(bx, mid));
            }

            this._undoRedoService.EndTransaction();
        }

        /// <summary>
        /// To change the direction of the stiffness.
        /// </summary>
        /// <param name="stiffness"></param>
        public void ReverseShaft(Stiffness stiffness)
        {
            if (stiffness == null)
            {
                return;
            }

            // Both ends are read before anything changes, since the swap below overwrites them.
            Inertia tmpOrgInertia = TvcDataModelHelper.FindElementByGuid(this.Model, stiffness.OriginalInertiaOid) as Inertia;
            Inertia tmpDstInertia = TvcDataModelHelper.FindElementByGuid(this.Model, stiffness.DestinationInertiaOid) as Inertia;

            this._undoRedoService.BegineTransaction();

            // The two redirect entries are only registered with AddUndoRedoAction. The setter
            // calls below do the actual swap.
            this._undoRedoService.AddUndoRedoAction(new RedirectStiffnessDstInertiaAction(this.Model, stiffness, tmpOrgInertia));
            this._undoRedoService.AddUndoRedoAction(new RedirectStiffnessOrgInertiaAction(this.Model, stiffness, tmpDstInertia));

            stiffness.SetDstInertia(tmpOrgInertia);
            stiffness.SetOrgInertia(tmpDstInertia);

            this._undoRedoService.EndTransaction();
        }

        /// <summary>
        /// Move a inertia to a position
        /// </summary>
        /// <param name="inertia">
        /// The inertia.
        /// </param>
        /// <param name="x">
        /// The x.
        /// </param>
        /// <param name="y">
        /// The y.
        /// </param>
        public void MoveInertiaToPosition(Inertia inertia, int x, int y)
        {
            // An unchanged position records nothing, so no empty undo step appears.
            if (inertia.X == x && inertia.Y == y)
            {
                return;
            }

            this._undoRedoService.TakeAction(new MoveInertiaAction(this.Model, inertia, x, y));
        }

        public void MoveInertiaToPosition(List<Element> inertiaList, List<int> xList, List<int> yList)
        {
            // Null lists, or lists of different lengths, are ignored without error.
            if (inertiaList == null || xList == null || yList == null)
            {
                return;
            }

            if ((inertiaList.Count != xList.Count) || (inertiaList.Count != yList.Count) || (xList.Count != yList.Count))
            {
                return;
            }

            // A single inertia uses the single-item move action instead of a snapshot.
            if (inertiaList.Count == 1)
            {
                this.MoveInertiaToPosition(inertiaList[0] as Inertia, xList[0], yList[0]);
                return;
            }

            // Only the first inertia's shift decides whether anything moved, and it is the value
            // the script records. Example: (100, 40) moved to (130, 40) gives deltaX 30 and deltaY
            // 0. The other inertias take their given positions, and replaying the script shifts
            // them all by that one delta.
            int deltaX = 0;
            int deltaY = 0;

            if (inertiaList.Count > 0)
            {
                Inertia oldInertia = inertiaList[0] as Inertia;

                if (oldInertia != null)
                {
                    int newX = xList[0];
                    int newY = yList[0];
                    deltaX = newX - oldInertia.X;
                    deltaY = newY - oldInertia.Y;
                }
            }

            // A zero shift of the first inertia ends the call here, without touching the others.
            if ((deltaX == 0) && (deltaY == 0))
            {
                return;
            }

            TvcDataModelData tvcDataModel = this.BeginControllerTransaction();

            for (int i = 0; i < inertiaList.Count; i++)
            {
                Inertia inertia = inertiaList[i] as Inertia;
                int newX = xList[i];
                int newY = yList[i];

                if (inertia != null)
                {
                    inertia.X = newX;
                    inertia.Y = newY;
                }
            }

            // Builds a comma list such as 3,4,7 by appending each index and a comma, then cutting
            // the last comma. The list cannot be empty here, because an empty input would have
            // returned at the zero-shift check.
            string arrayIndexes = string.Empty;
            foreach (Element item in inertiaList)
            {
                arrayIndexes += item.Index.ToString() + ",";
            }

            arrayIndexes = arrayIndexes.Substring(0, arrayIndexes.Length - 1);
            // The script uses an arrIdx variable on one line and the delta call on the next,
            // joined by CR LF.
            this.EndControllerTransaction(
                tvcDataModel, string.Format("arrIdx = [{0}];\r\nMoveInertiaByDeltaValue(arrIdx, {1}, {2});", arrayIndexes, deltaX, deltaY));
        }

        /// <summary>
        /// Replays the script of the list overload. It resolves the indexes to inertias, which
        /// throws NmcpException for an unknown one, shifts each by the same delta, and passes the
        /// result back to the list overload, which records the move again.
        /// </summary>
        public void MoveInertiaByDeltaValue(object[] arrIdx, Int32 deltaX, Int32 deltaY)
        {
            // find out all inertia with the list of given index
            List<Element> inertiaList = this.FindElementListFromArray<Inertia>(arrIdx);
            List<Int32> xList = new List<int>();
            List<Int32> yList = new List<int>();

            foreach (Element element in inertiaList)
            {
                Inertia inertia = element as Inertia;
                if (inertia != null)
                {
                    xList.Add(inertia.X + deltaX);
                    yList.Add(inertia.Y + deltaY);
                }
            }

            this.MoveInertiaToPosition(inertiaList, xList, yList);
        }

        /// <summary>
        /// Change one property
        /// </summary>
        /// <param name="element">
        /// The element.
        /// </param>
        /// <param name="propertyName">
        /// The property name.
        /// </param>
        /// <param name="oldValue">
        /// The old value.
        /// </param>
        /// <param name="newValue">
        /// The new value.
        /// </param>
        /// <param name="prefix">
        /// The prefix.
        /// </param>
        public void ChangeProperty(Element element, string propertyName, object oldValue, object newValue, string prefix)
        {
            // A property whose display-format attribute has a non-empty Scope goes through the
            // multi-element action, which gets the backup taken before the change. Any other
            // property uses the single-element action with just the old and new values.
            TvcDisplayFormatAttribute tvcDisplayFormatAttribute = TvcDataModelHelper.GetDisplayFormatAttribute(element.GetType(), propertyName);

            if (tvcDisplayFormatAttribute != null && !string.IsNullOrEmpty(tvcDisplayFormatAttribute.Scope))
            {
                List<Element> elements = new List<Element> { element };

                this._undoRedoService.TakeAction(
                    new MultipuleChangePropertyAction(
                        this.Model, elements, propertyName, oldValue, newValue, this.backupDataModel, prefix));

                // Refreshed at once, so the next scoped change starts from the result of this one.
                this.BackupDataModel();
            }
            else
            {
                this._undoRedoService.TakeAction(
                new ChangePropertyAction(this.Model, element, propertyName, oldValue, newValue, prefix));
            }
        }

        /// <summary>
        /// Always uses the multi-element action, whatever the property's attribute says, and then
        /// refreshes the backup in the same way.
        /// </summary>
        public void ChangeProperty(IList<Element> elements, string propertyName, object oldValue, object newValue, string prefix)
        {
            this._undoRedoService.TakeAction(
                   new MultipuleChangePropertyAction(
                   this.Model, elements, propertyName, oldValue, newValue, this.backupDataModel, prefix));

            this.BackupDataModel();
        }

        /// <summary>
        /// The backup data model.
        /// </summary>
        public void BackupDataModel()
        {
            // Called from the DataModelChanged handler and after each multi-element property
            // change.
            this.backupDataModel = this.Model.Data.Clone();
        }

        /// <summary>
        /// Undo
        /// </summary>
        public void Undo()
        {
            // IsUndoRedo is set while the undo runs and cleared afterwards. An NmcpException is
            // passed to the handler, so the flag is still cleared. Other exception types are not
            // caught here.
            this.Model.IsUndoRedo = true;

            try
            {
                this._undoRedoService.Undo();
            }
            catch (Common.Core.NmcpException exception)
            {
                this.HandlerException(exception);
            }

            this.Model.IsUndoRedo = false;
        }

        /// <summary>
        /// Redo
        /// </summary>
        public void Redo()
        {
            this.Model.IsUndoRedo = true;

            // Redo also sets Suppress, and clears it together with IsUndoRedo once the redo or its
            // handled exception is done.
            this._undoRedoService.Suppress = true;

            try
            {
                this._undoRedoService.Redo();
            }
            catch (Common.Core.NmcpException exception)
            {
                this.HandlerException(exception);
            }

            this._undoRedoService.Suppress = false;
            this.Model.IsUndoRedo = false;
        }

        /// <summary>
        /// Align Selected Element in Horizontal
        /// </summary>
        /// <param name="elements">
        /// The elements.
        /// </param>
        public void AlignElementsHorizontal(IList<Element> elements)
        {
            // The inertia chosen through SelectFirstElement is the anchor.
            this.AlignElements(elements, true, this.firstSelectedInertia);
        }

        /// <summary>
        /// Align Selected Element in Vertical
        /// </summary>
        /// <param name="elements">
        /// The elements.
        /// </param>
        public void AlignElementsVertical(IList<Element> elements)
        {
            this.AlignElements(elements, false, this.firstSelectedInertia);
        }

        /// <summary>
        /// Replays a script entry. The indexes are resolved to inertias, with NmcpException for any
        /// unknown one, and the direction chooses the align method. Any other direction value does
        /// nothing.
        /// </summary>
        public void AlignInertias(AlignDirection direction, object[] arrIdx)
        {
            List<Element> inertiaList = this.FindElementListFromArray<Inertia>(arrIdx);

            if (direction == AlignDirection.Horizontal)
            {
                this.AlignElementsHorizontal(inertiaList);
            }
            else if (direction == AlignDirection.Vertical)
            {
                this.AlignElementsVertical(inertiaList);
            }
        }

        /// <summary>
        /// Find all inertia objects that match with given collection of array with specified index
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="arrIdx">Collection of index</param>
        /// <returns></returns>
        private List<Element> FindElementListFromArray<T>(object[] arrIdx)
        {
            // Each array item is unboxed as Int32, so script values must be boxed ints. The result
            // keeps the array's order and duplicates. The first missing index throws
            // NmcpException, so a partial list is never returned.
            List<Element> res = new List<Element>();
            IList<Element> elemHolder = this.Model.GetElements<Element>();

            foreach (Int32 idx in arrIdx)
            {
                Element element = null;
                // Scans all elements for each index and takes the first one with that Index that
                // is also of type T. An element of another type with the same Index does not
                // match.
                foreach (Element elem in elemHolder)
                {
                    if (elem.Index == idx && elem is T)
                    {
                        element = elem;
                        break;
                    }
                }

                if (element != null)
                {
                    res.Add(element);
                }
                else
                {
                    throw new Common.Core.NmcpException(string.Format("Element with index : {0} cannot be found", idx));
                }
            }

            return res;
        }

        /// <summary>
        /// Align Selected Element
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="horizontal"></param>
        public void AlignElements(IList<Element> elements, bool horizontal, Inertia primary, int step)
        {
            // Only inertias take part; other selected elements are ignored. Fewer than two
            // inertias means no change and no undo entry.
            var transformed = new List<Inertia>();
            foreach (var i in elements)
            {
                if (i is Inertia)
                {
                    transformed.Add(i as Inertia);
                }
            }

            if (transformed.Count > 1)
            {
                // The lowest-index inertia in the selection is the anchor when none is set or the
                // set one is no longer in the model.
                if (primary == null || !this.Model.GetElements<Inertia>().Contains(primary))
                {
                    transformed.Sort((Inertia i1, Inertia i2) => i1.Index.CompareTo(i2.Index));
                    primary = transformed[0];
                }

                TvcDataModelData tvcDataModel = this.BeginControllerTransaction();

                int order = 0;
                if (horizontal)
                {
                    // The horizontal flag stacks the inertias vertically at primary.X, ordered by
                    // Y with ties broken by index. The recorded script names the same
                    // direction, which AlignInertias maps back to this flag.
                    transformed.Sort((i1, i2) => i1.Y == i2.Y ? i1.Index.CompareTo(i2.Index) : i1.Y.CompareTo(i2.Y));
                    // A zero step spreads the inertias evenly between the first and last value in
                    // sort order. Example: Y values 100, 130 and 220 give (220 - 100) / 2 = 60.
                    if (step == 0)
                    {
                        step = (transformed[transformed.Count - 1].Y - transformed[0].Y) / (transformed.Count - 1);
                    }

                    order = transformed[0].Y;
                }
                else
                {
                    transformed.Sort((i1, i2) => i1.X == i2.X ? i1.Index.CompareTo(i2.Index) : i1.X.CompareTo(i2.X));
                    if (step == 0)
                    {
                        step = (transformed[transformed.Count - 1].X - transformed[0].X) / (transformed.Count - 1);
                    }

                    order = transformed[0].X;
                }

                // Still zero when all share one coordinate. The remaining view height or width
                // past the first value is then spread instead. Example: height 600, start 100 and
                // three inertias give (600 - 100) / 2 = 250.
                if (step == 0)
                {
                    if (horizontal)
                    {
                        step = this.View.GetTvcViewHeight() - order;
                    }
                    else
                    {
                        step = this.View.GetTvcViewWidth() - order;
                    }

                    step /= transformed.Count - 1;
                }

                // Spacing is clamped to the range 50 to 200, so the 250 above becomes 200 and 60
                // stays 60.
                step = step < 50 ? 50 : step;
                step = step > 200 ? 200 : step;

                // The i-th inertia in sort order goes to start + i * step on the sorted axis and
                // takes the anchor's other coordinate. Start 100 and step 60 give 100, 160 and
                // 220.
                for (int i = 0; i < transformed.Count; i++)
                {
                    if (horizontal)
                    {
                        transformed[i].X = primary.X;
                        transformed[i].Y = order + (i * step);
                    }
                    else
                    {
                        transformed[i].X = order + (i * step);
                        transformed[i].Y = primary.Y;
                    }
                }

                // Indexes are listed in sorted order, so replaying with the default step gives the
                // same order.
                string arrayIndexes = string.Empty;
                foreach (Inertia item in transformed)
                {
                    arrayIndexes += item.Index.ToString() + ",";
                }

                arrayIndexes = arrayIndexes.Substring(0, arrayIndexes.Length - 1);
                // When this runs inside another controller transaction, as from
                // AddMultipleLumpMass, the end returns early and this script is dropped in favour
                // of the outer one.
                this.EndControllerTransaction(
                    tvcDataModel,
                    string.Format(
                        "AlignInertias(AlignDirection.{0}, [{1}]);",
                        horizontal ? "Horizontal" : "Vertical",
                        arrayIndexes));
            }
        }

        private void AlignElements(IList<Element> elements, bool horizontal, Inertia primary)
        {
            // Step 0 selects automatic spacing.
            AlignElements(elements, horizontal, primary, 0);
        }

        /// <summary>
        /// Rearrange the spring mass system with ascending index value
        /// </summary>
        public void SortInertias(object[] arrIdx)
        {
            List<Element> inertiaList = this.FindElementListFromArray<Inertia>(arrIdx);

            this.SortElements(inertiaList);
        }

        public void SortElements(IList<Element> listelements)
        {
            // Only inertias are considered. Fewer than two means no change and no undo entry.
            var transformed = new List<Inertia>();
            foreach (var i in listelements)
            {
                if (i is Inertia)
                {
                    transformed.Add(i as Inertia);
                }
            }

            if (transformed.Count > 1)
            {
                TvcDataModelData tvcDataModel = this.BeginControllerTransaction();

                // Compares each pair in list order. When index order and X order disagree, the two
                // inertias swap both coordinates through move actions, so lower indexes end up
                // further left. Example: index 2 at X 100 and index 1 at X 200 change places.
                for (int i = 0; i < transformed.Count - 1; i++)
                {
                    if (transformed[i] != null)
                    {
                        for (int j = i + 1; j < transformed.Count; j++)
                        {
                            if (transformed[j] != null)
                            {
                                if ((transformed[i].Index > transformed[j].Index && transformed[i].X < transformed[j].X) ||
                                    (transformed[i].Index < transformed[j].Index && transformed[i].X > transformed[j].X))
                                {
                                    // The second inertia's coordinates are saved before either
                                    // move action is taken.
                                    int tempData = transformed[j].X;
                                    int newY = transformed[j].Y;

                                    this._undoRedoService.TakeAction(new MoveInertiaAction(this.Model, transformed[j], transformed[i].X, transformed[i].Y));
                                    this._undoRedoService.TakeAction(new MoveInertiaAction(this.Model, transformed[i], tempData, newY));
                                }
                            }
                        }
                    }
                }

                // The script lists indexes in the given order, for replay through SortInertias.
                string arrayIndexes = string.Empty;
                foreach (Inertia item in transformed)
                {
                    arrayIndexes += item.Index.ToString() + ",";
                }

                arrayIndexes = arrayIndexes.Substring(0, arrayIndexes.Length - 1);
                this.EndControllerTransaction(tvcDataModel, string.Format("SortInertias([{0}]);", arrayIndexes));
            }
        }

        /// <summary>
        /// Reorder <see cref="Inertia"/>s starting index to last index
        /// </summary>
        /// <remarks> This is used on connected <see cref="Inertia"/>s only
        /// Ignore if Inertias or <see cref="Element"/>s are not connected.
        /// </remarks>
        public void ReorderElements()
        {
            // Only selected inertias count; any other selected elements are dropped.
            IList<Element> selectedElement =
            View.GetSelectedElement().OfType<Inertia>().Select(elem => elem as Element).ToList();

            // With no selection, all inertias are used, and the highest index is taken to detect
            // gaps. With no inertias in the model the highest index is taken as 0.
            bool isNoElementSelected = selectedElement.Count == 0;
            int indexDifferenceOfAllInertia = 0;

            if (selectedElement.Count == 0)
            {
                selectedElement = this.Model.GetElements<Inertia>();
                // Example: inertias with indexes 1, 2 and 5 give 5. That differs from the count of
                // 3, which triggers the full renumbering below.
                indexDifferenceOfAllInertia = selectedElement.Select(inertia => inertia.Index).DefaultIfEmpty().Max();
            }

            // A single inertia, or none at all, needs no reordering.
            if (selectedElement.Count > 1)
            {
                Inertia firstInertia;
                TvcDataModelData tvcDataModel = null;
                try
                {
                    // A null or false result from the link check is treated as not connected. The
                    // exception is caught below and reported through the handler.
                    bool? allMassLinked = TvcDataModelHelper.IsAllMassLinked(this.Model, selectedElement);
                    if (!(allMassLinked.HasValue && allMassLinked.Value))
                    {
                        throw new Common.Core.NmcpException("The masses are not continous. Cannot reorder the index.");
                    }

                    // The failure above happens before the batch opens. Any later NmcpException
                    // ends the batch in the handler below.
                    tvcDataModel = this.BeginControllerTransaction();

                    // The helper chooses where the traversal starts.
                    firstInertia = TvcDataModelHelper.FindFirstInertia(this.Model, selectedElement);

                    List<Inertia> visitInertias = new List<Inertia>();
                    List<Stiffness> visitStiffness = new List<Stiffness>();

                    // Positions in the sorted scope index lists. ReorderElementsSub advances them
                    // by ref as it hands out indexes.
                    int curInertiaIdx = 0;
                    int curStiffnessIdx = 0;

                    // If every inertia is in scope, renumber all inertias first
                    if ((isNoElementSelected && indexDifferenceOfAllInertia != selectedElement.Count) ||
                        (!isNoElementSelected && selectedElement.Count == this.Model.Data.Elements.OfType<Inertia>().Count()))
                    {
                        // Renumbers every inertia 1..n in current index order, which closes gaps.
                        // Indexes 1, 2 and 5 become 1, 2 and 3.
                        int inertiaIdx = 1;
                        List<Element> orderedInertias = this.Model.Data.Elements.OfType<Inertia>().Cast<Element>().ToList();
                        orderedInertias.Sort((x, y) => x.Index - y.Index);
                        foreach (var inertiaElement in orderedInertias)
                        {
                            this.Model.SetObjectIndex(inertiaElement, inertiaIdx++);
                        }
                    }

                    // Get all inertia index list sorted in ascending order
                    List<int> orderedIndexedInertiaIndexList = selectedElement.Select(inertia => inertia.Index).ToList();
                    // These values are handed out again in visit order, so the selection keeps the
                    // same set of indexes but in connection order. Selected indexes 4, 2 and 3
                    // sort to 2, 3 and 4 and go to the first, second and third inertia visited.
                    orderedIndexedInertiaIndexList.Sort();

                    // Connect all stiffnessess between inertias
                    List<Element> allStiffnessBetweenInertia = new List<Element>();
                    // A stiffness is in scope only when both of its ends are among the selected
                    // inertias.
                    foreach (Stiffness stiffness in this.Model.Data.Elements.Where(e => e is Stiffness).Cast<Stiffness>())
                    {
                        Inertia destInertia = TvcDataModelHelper.FindElementByGuid(this.Model, stiffness.DestinationInertiaOid) as Inertia;
                        Inertia orginInertia = TvcDataModelHelper.FindElementByGuid(this.Model, stiffness.OriginalInertiaOid) as Inertia;

                        if (selectedElement.Contains(destInertia) && selectedElement.Contains(orginInertia))
                        {
                            allStiffnessBetweenInertia.Add(stiffness);
                        }
                    }

                    // The highest in-scope stiffness index is compared with their count to find
                    // gaps, as for the inertias. This needs at least one in-scope stiffness.
                    int stiffnessCount = allStiffnessBetweenInertia.Max(i => i.Index);

                    // On the whole model with gaps found, all stiffnesses are renumbered 1..n in
                    // current index order before the traversal.
                    if (isNoElementSelected && stiffnessCount != allStiffnessBetweenInertia.Count)
                    {
                        int stiffnessIdx = 1;
                        List<Element> orderedStiffness = this.Model.Data.Elements.OfType<Stiffness>().Cast<Element>().ToList();
                        orderedStiffness.Sort((x, y) => x.Index - y.Index);
                        foreach (var stiffness in orderedStiffness)
                        {
                            this.Model.SetObjectIndex(stiffness, stiffnessIdx++);
                        }
                    }

                    List<int> allStiffnessIndexList = allStiffnessBetweenInertia.Select(i => i.Index).ToList();
                    allStiffnessIndexList.Sort();

                    // Reordering
                    this.ReorderElementsSub(
                        firstInertia, 
                        visitInertias,
                        visitStiffness,
                        ref curInertiaIdx,
                        ref curStiffnessIdx,
                        orderedIndexedInertiaIndexList,
                        allStiffnessIndexList);

                    // Remaining stiffness index need to be reordered if available
                    if (visitStiffness.Count < allStiffnessBetweenInertia.Count)
                    {
                        // Stiffnesses the walk did not reach take the indexes after the visited
                        // ones. This happens only when the unvisited count in the whole model
                        // equals the in-scope gap, and no index goes above the in-scope count.
                        // Example: 4 in scope, 3 visited and 1 unvisited in the model give that
                        // one index 4.
                        int countDiff = allStiffnessBetweenInertia.Count - visitStiffness.Count;
                        IEnumerable<Stiffness> unvisitedStiffnessList = this.Model.GetElements<Stiffness>().Cast<Stiffness>().Where(data => !visitStiffness.Contains(data));

                        if (countDiff == unvisitedStiffnessList.Count())
                        {
                            int index = visitStiffness.Count + 1;
                            foreach (Stiffness stiffness in unvisitedStiffnessList)
                            {
                                if (index <= allStiffnessBetweenInertia.Count)
                                {
                                    this.Model.SetObjectIndex(stiffness, index);
                                    index++;
                                }
                            }
                        }
                    }

                    // The stored end indexes of each stiffness are updated from its end inertias,
                    // which may have been renumbered above.
                    foreach (Element element in this.Model.Data.Elements)
                    {
                        if (element is Stiffness)
                        {
                            Stiffness stiffness = element as Stiffness;
                            Inertia destInertia = TvcDataModelHelper.FindElementByGuid(this.Model, stiffness.DestinationInertiaOid) as Inertia;
                            Inertia orginInertia = TvcDataModelHelper.FindElementByGuid(this.Model, stiffness.OriginalInertiaOid) as Inertia;

                            if (destInertia != null && orginInertia != null)
                            {
                                stiffness.InertiaIndexDst = destInertia.Index;
                                stiffness.InertiaIndexOrg = orginInertia.Index;
                            }
                        }
                    }
                
                    // Sorts the element list by index so that list order matches the new
                    // numbering.
                    this.Model.Data.Elements.Sort((t1, t2) => t1.Index.CompareTo(t2.Index));
                    // The current data is the after state. A copy entry without a script is
                    // registered here, and EndControllerTransaction below registers its own entry
                    // with the same before state and the script.
                    TvcDataModelData redoTvcDataModel = this.Model.Data;

                    Common.Core.UndoRedo.CopyUndoRedoAction<ITvcModel, TvcDataModelData> undoRedoAction =
                        new Common.Core.UndoRedo.CopyUndoRedoAction<ITvcModel, TvcDataModelData>(this.Model, tvcDataModel, redoTvcDataModel, string.Empty);

                    this._undoRedoService.AddUndoRedoAction(undoRedoAction);

                    this.EndControllerTransaction(tvcDataModel, "ReorderElements();");
                }
                catch (Common.Core.NmcpException exception)
                {
                    // The snapshot is non-null only once the transaction has begun, so the depth
                    // and handler are restored only if they were changed. Edits already made stay
                    // applied and are recorded with an empty script.
                    if (tvcDataModel != null)
                    {
                        this.EndControllerTransaction(tvcDataModel, string.Empty);
                    }

                    this._exceptionHandler.Handle(exception);
                }
            }
        }

        /// <summary>
        /// Depth-first walk that gives each inertia it reaches the next index from the scope list,
        /// and each stiffness it crosses between two in-scope inertias the next stiffness index. It
        /// stops at inertias outside the scope or already visited. When
        /// FindAllPrevioursConnectedInertia lists more than one inertia for a neighbour, and an
        /// unvisited inertia has a smaller index than that neighbour, the walk goes to that inertia
        /// first.
        /// </summary>
        private void ReorderElementsSub(Inertia startInertia, IList<Inertia> visitInertias, IList<Stiffness> visitStiffness, ref int curInertiaIdx, ref int curStiffnessIdx, IList<int> scopeInertiaIndexList, IList<int> scopeStiffnessIndexList)
        {
            if (!scopeInertiaIndexList.Contains(startInertia.Index))
            {
                // abort cause it contains inertia that are not in our scope
                return;
            }

            if (visitInertias.Contains(startInertia))
            {
                return;
            }

            visitInertias.Add(startInertia);
            // Example: scope list 2, 3, 4 with the cursor at 0 gives this inertia index 2 and
            // moves the cursor to 1.
            this.Model.SetObjectIndex(startInertia, scopeInertiaIndexList[curInertiaIdx++]);

            foreach (Inertia nextInertia in TvcDataModelHelper.FindAllConnectedInertia(this.Model, startInertia))
            {
                if (visitInertias.Contains(nextInertia))
                {
                    continue;
                }

                if (TvcDataModelHelper.FindAllPrevioursConnectedInertia(this.Model, nextInertia).Count > 1)
                {
                    IEnumerable<Inertia> unvisitedInertia = this.Model.GetElements<Inertia>().Cast<Inertia>().Where(data => !visitInertias.Contains(data));
                    int smallestIndex = unvisitedInertia.Select(data => data.Index).Min();

                    // dont go further if there are unvisit inertia with smaller index
                    if (nextInertia.Index > smallestIndex)
                    {
                        this.ReorderElementsSub(unvisitedInertia.Where(data => data.Index == smallestIndex).First(), visitInertias, visitStiffness, ref curInertiaIdx, ref curStiffnessIdx, scopeInertiaIndexList, scopeStiffnessIndexList);
                    }
                }

                // There must be a stiffness between the two inertias, because both of its ends are
                // dereferenced next.
                Stiffness stiffnessBetween = TvcDataModelHelper.FindStiffnessBetweenInertias(this.Model, startInertia.Oid, nextInertia.Oid);

                // make sure we dont re-order stiffness that are not in our scope
                // if we would, then there will be a mismatch of stiffness position between indexes (eg. stiffness index 3 but it doesnt exist between inertias with index 1 & 2)
                if (scopeInertiaIndexList.Contains(((Inertia)TvcDataModelHelper.FindElementByGuid(this.Model, stiffnessBetween.DestinationInertiaOid)).Index) &&
                    scopeInertiaIndexList.Contains(((Inertia)TvcDataModelHelper.FindElementByGuid(this.Model, stiffnessBetween.OriginalInertiaOid)).Index))
                {
                    // A stiffness gets its index once, the first time it is crossed.
                    if (!visitStiffness.Contains(stiffnessBetween))
                    {
                        visitStiffness.Add(stiffnessBetween);
                        this.Model.SetObjectIndex(stiffnessBetween, scopeStiffnessIndexList[curStiffnessIdx++]);
                    }
                }

                // Recursion goes on from the neighbour with the same visited lists and shared
                // cursors.
                this.ReorderElementsSub(nextInertia, visitInertias, visitStiffness, ref curInertiaIdx, ref curStiffnessIdx, scopeInertiaIndexList, scopeStiffnessIndexList);
            }
        }
        public void SetUnit(bool isSiUnit)
        {
            // Only the unit-system flag changes here; no stored value is converted in this method.
            this.Model.UnitSystem.IsSiUnit = isSiUnit;
        }

        public void SetCurrentDataModel(ITvcModel model)
        {
            // Sets the static current model, which Copy checks to make sure copied elements still
            // exist.
            TvcDataModel.Current = model;
        }

        public void SelectFirstElement(Element element)
        {
            // A non-inertia element clears the anchor, since the as-cast gives null.
            this.firstSelectedInertia = element as Inertia;
        }

        /// <summary>
        /// Validate and execute the TVC analysis
        /// </summary>
        /// <returns></returns>
        public bool DataValidation(ref bool isException)
        {
            // The solver input file is written in the folder of the executing assembly. A null
            // directory returns false before anything is written.
            string tvcExecutablePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (tvcExecutablePath == null)
            {
                return false;
            }

            string inputPath = Path.Combine(tvcExecutablePath, "TVCInputfile.txt");
            this.Model.GenerateSolverInputFile(inputPath);
            // Only the data-checking command runs. isException goes to the solver by reference,
            // and its result is returned.
            CommandCode commandCode = CommandCode.DataChecking;
            
            Solver solver = new Solver(inputPath, this.ResultFolder, commandCode);
            return solver.Execute(ref isException);
        }

        /// <summary>
        /// Output folder given to the solver by DataValidation.
        /// </summary>
        public string ResultFolder { get; set; }

        /// <summary>
        /// Only the outermost call detaches the change handler and suppresses undo recording. Each
        /// call returns a new clone, but only the outermost caller's snapshot reaches the final
        /// entry.
        /// </summary>
        private TvcDataModelData BeginControllerTransaction()
        {
            if (this.controllerTransactionDepth++ == 0)
            {
                this.Model.DataModelChanged -= this.tvcDataModel_DataModelChanged;
                this._undoRedoService.Suppress = true;
            }

            return this.Model.Data.Clone();
        }

        /// <summary>
        /// Each call must match one earlier begin so the depth returns to zero. Inner ends only
        /// decrement. The outermost end restores recording and the handler, registers a copy entry
        /// from the begin snapshot to the current data with the script, and forces the model to
        /// refresh.
        /// </summary>
        private void EndControllerTransaction(TvcDataModelData undoModel, string script)
        {
            if (--this.controllerTransactionDepth > 0)
            {
                return;
            }

            this._undoRedoService.Suppress = false;
            this.Model.DataModelChanged += this.tvcDataModel_DataModelChanged;

            Common.Core.UndoRedo.CopyUndoRedoAction<ITvcModel, TvcDataModelData> undoRedoAction =
                new Common.Core.UndoRedo.CopyUndoRedoAction<ITvcModel, TvcDataModelData>(this.Model, undoModel, this.Model.Data, script);

            this._undoRedoService.AddUndoRedoAction(undoRedoAction);
            this.Model.ForceRefresh();
        }

        public void CopyElements(object[] inertiaIdx, object[] stiffnessIdx, object[] basecomponentIdx, bool deepCopy)
        {
            List<Element> copiedElement = new List<Element>();
            // Each index array is resolved by its own type, and an unknown index throws
            // NmcpException before anything is copied.
            copiedElement.AddRange(FindElementListFromArray<Inertia>(inertiaIdx));
            copiedElement.AddRange(FindElementListFromArray<Stiffness>(stiffnessIdx));
            copiedElement.AddRange(FindElementListFromArray<BaseComponent>(basecomponentIdx));

            List<Element> pastedElement = new List<Element>();
            // The pasted elements are collected here and then discarded; only the model change and
            // its undo entry remain.
            this.Copy(copiedElement, deepCopy, pastedElement);
        }
        
        public void Copy(IList<Element> copiedElement, bool deepCopy, List<Element> result)
        {
            result.Clear();
            // This paste uses the current offset, and the stored offset moves on even when nothing
            // is copied. Offset 20 with increment 20 pastes at 20 and leaves 40 for the next
            // paste.
            int tmpOffset = PasteOffset;
            PasteOffset += OffsetIncrement;
            if (copiedElement == null || copiedElement.Count == 0)
            {
                return;
            }

            // If copied elements don't exist in current data model
            // stay out
            if (copiedElement.Any(element => TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, element.Oid) == null))
            {
                // The caller's list is emptied too, so copying it again does nothing.
                copiedElement.Clear();
                return;
            }

            TvcDataModelData tvcDataModel = this.BeginControllerTransaction();

            List<Inertia> inertiaList = new List<Inertia>();
            List<Stiffness> stiffnessList = new List<Stiffness>();
            Dictionary<Guid, Guid> mappingInertia = new Dictionary<Guid, Guid>();
            List<BaseComponent> baseComponentList = new List<BaseComponent>();
            // Type checks test inertia first, then base component, then stiffness, and subclasses
            // count. An element that matches none is not copied.
            foreach (Element element in copiedElement)
            {
                Type et = element.GetType();
                if (et.IsSubclassOf(typeof(Inertia)) || et == typeof(Inertia))
                {
                    inertiaList.Add(element as Inertia);
                }
                else if (et.IsSubclassOf(typeof(BaseComponent)) || et == typeof(BaseComponent))
                {
                    baseComponentList.Add(element as BaseComponent);
                }
                else if (et.IsSubclassOf(typeof(Stiffness)) || et == typeof(Stiffness))
                {
                    stiffnessList.Add(element as Stiffness);
                }
            }

            // Moves into a separate list the inertias whose index is lower than every inertia in
            // every selected component; these are copied first. With no components selected, every
            // inertia counts as lowest. After RemoveAt, stepping i back keeps the loop on the next
            // item.
            List<Inertia> orderedInertiaList = new List<Inertia>();
            for (int i = 0; i < inertiaList.Count; i++)
            {
                Inertia inertia = inertiaList[i];
                bool lowest = true;
                foreach (BaseComponent comp in baseComponentList)
                {
                    lowest = comp.ListInertiaOid.Select(oid => TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, oid)).All(element => element.Index > inertia.Index);

                    // we only want to process the lowest index inertia. So, if the situation is false, it is not the one we want.
                    if (!lowest)
                    {
                        break;
                    }
                }

                // so far only the lowest one is selected
                if (lowest)
                {
                    orderedInertiaList.Add(inertia);
                    inertiaList.RemoveAt(i);
                    i--;
                }
            }

            // a. copy the low index inertia
            result.AddRange(this.factory.CopyInertia(orderedInertiaList, mappingInertia, tmpOffset, deepCopy).Cast<Element>());

            // b. copy the basecomponents (sort if necessary)
            baseComponentList.Sort((i1, i2) => i1.ListInertiaOid.Select(oid => TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, oid).Index).Min().CompareTo(i2.ListInertiaOid.Select(oid => TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, oid).Index).Min()));

            foreach (BaseComponent comp in baseComponentList)
            {
                result.AddRange(this.factory.CopyBaseComponent(comp, mappingInertia, tmpOffset, deepCopy));
            }

            // c. copy the left over inertias
            result.AddRange(this.factory.CopyInertia(inertiaList, mappingInertia, tmpOffset, deepCopy).Cast<Element>());

            // d. then copy the stiffness (with the new inertia oid accordingly)
            result.AddRange(this.factory.CopyStiffness(mappingInertia, stiffnessList, tmpOffset, deepCopy));
            
            // Script lists are built per type from the original selection, in its order.
            string arrayIndexInertia = string.Empty;
            string arrayIndexStiffness = string.Empty;
            string arrayIndexBaseComponent = string.Empty;

            foreach (Element item in copiedElement)
            {
                if (item is Inertia)
                {
                    arrayIndexInertia += item.Index.ToString() + ",";
                }
                else if (item is Stiffness)
                {
                    arrayIndexStiffness += item.Index.ToString() + ",";
                }
                else if (item is BaseComponent)
                {
                    arrayIndexBaseComponent += item.Index.ToString() + ",";
                }
            }

            if (arrayIndexInertia.EndsWith(","))
            {
                arrayIndexInertia = arrayIndexInertia.Substring(0, arrayIndexInertia.Length - 1);
            }

            if (arrayIndexStiffness.EndsWith(","))
            {
                arrayIndexStiffness = arrayIndexStiffness.Substring(0, arrayIndexStiffness.Length - 1);
            }

            if (arrayIndexBaseComponent.EndsWith(","))
            {
                arrayIndexBaseComponent = arrayIndexBaseComponent.Substring(0, arrayIndexBaseComponent.Length - 1);
            }


            // bool.ToString gives True, which is lowered to true in the script.
            this.EndControllerTransaction(tvcDataModel, string.Format("CopyElements([{0}], [{1}], [{2}], {3});", arrayIndexInertia, arrayIndexStiffness, arrayIndexBaseComponent, deepCopy.ToString().ToLower()));
        }
        /// <summary>
        /// Registers one copy entry from undoModel to redoModel with the given script, then inserts
        /// the wizard's inertias and stiffnesses into this model in the same service transaction. A
        /// stiffness end index missing from the index map keeps its old value.
        /// </summary>
        public void AddWizard(ITvcModel wizardModel, string script, TvcDataModelData undoModel, TvcDataModelData redoModel)
        {
            Dictionary<int, int> mappingIndex = new Dictionary<int, int>();
            this._undoRedoService.BegineTransaction();

            Common.Core.UndoRedo.CopyUndoRedoAction<ITvcModel, TvcDataModelData> undoRedoAction =
                            new Common.Core.UndoRedo.CopyUndoRedoAction<ITvcModel, TvcDataModelData>(
                                this.Model, undoModel, redoModel, script);

            this._undoRedoService.AddUndoRedoAction(undoRedoAction);

            foreach (Inertia inertia in wizardModel.GetElements<Inertia>())
            {
                int idx = inertia.Index;
                // Index and scriptable name are cleared before the factory adds the inertia. The
                // index read after the add is stored against the old one, so wizard index 1 that
                // lands as 7 maps 1 to 7.
                inertia.Index = 0;
                inertia.ScriptableName = string.Empty;

                this.factory.AddInertia(inertia, inertia.X, inertia.Y);
                mappingIndex.Add(idx, inertia.Index);
            }

            foreach (Stiffness stiffness in wizardModel.GetElements<Stiffness>())
            {
                stiffness.Index = 0;
                stiffness.ScriptableName = string.Empty;

                if (mappingIndex.ContainsKey(stiffness.InertiaIndexOrg))
                {
                    stiffness.InertiaIndexOrg = mappingIndex[stiffness.InertiaIndexOrg];
                }

                if (mappingIndex.ContainsKey(stiffness.InertiaIndexDst))
                {
                    stiffness.InertiaIndexDst = mappingIndex[stiffness.InertiaIndexDst];
                }

                // Each stiffness is added as an undo action after its end indexes have been
                // changed to the new inertia indexes.
                this._undoRedoService.TakeAction(new AddNewStiffnessAction(this.Model, stiffness));
            }

            this._undoRedoService.EndTransaction();
        }
    }
}
