using GALDALOR.BRIX.BRUM;
using System;
using System.Collections.Generic;
using System.IO;
using BrumAttachment = GALDALOR.BRIX.BRUM.Attachment;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    /// <summary>
    /// TreeObject is a class that is used to represent objects associated with a BRUM Task. This class
    /// provides methods for retriveing Parent, Children, Attachment and Drawing data associated
    /// with a BRUM Task.
    /// </summary>
    public class TreeObject : BiznissObject
    {
        #region DEFINITIONS

        protected ITask _task;
        #endregion //DEFINITIONS

        #region CONSTRUCTORS

        /// <summary>
        /// Constructs an empty TreeObject for derived types.
        /// </summary>
        protected TreeObject() { }
        #endregion //CONSTRUCTORS

        #region PROPERTIES

        /// <summary>
        /// The BRUM Task represented by this TreeObject.
        /// </summary>
        public ITask Task => _task;
        /// <summary>
        /// The Object Identifier of the Task, used for database storage.
        /// </summary>
        public Guid OID => _task?.Oid ?? Guid.Empty;
        #endregion //PROPERTIES

        #region METHODS
        /// <summary>
        /// Reads the whole file into BLOB at once, so the attachment holds a full copy of the file
        /// no matter where it is stored later.
        /// </summary>
        private BrumAttachment AddAttachment(string file, string type)
        {
            BrumAttachment bat;
            try
            {
                bat = new BrumAttachment(_task.UnitOfWork)
                {
                    CreatedOn = DateTime.Now,
                    Uid = Environment.UserName,
                    FileExtension = type,
                    FileName = Path.GetFileName(file),
                    Path = Path.GetFullPath(file),
                    BLOB = File.ReadAllBytes(file)
                };

                // The attachment is only added to the task after the file has been read, so a
                // failed read adds nothing.
                _task.AddAttachment(bat);
            }
            catch
            {
                // Any failure, from a missing file, a locked file or the task itself, comes out as
                // this one exception.
                throw new Exception("Failed to add attachment, is the file in use?");
            }
            return bat;
        }
        /// <summary>
        /// This method adds a drawing (Attachment) onto the TreeObject. This drawing consists of
        /// the file specified in "file". The Drawing is identified as one because the FileExtension
        /// property of the BRUM Attachment is the defined property "Drawing".
        /// </summary>
        /// <param name="file">
        /// The full or relative file path to the drawing to add.
        /// </param>
        /// <returns>
        /// A Representation of the Attachment in NMCP-WorkflowManager speek, Drawing.
        /// </returns>
        public Drawing AddDrawing(string file)
        {
            // Drawings and plain attachments differ only in the FileExtension value written here.
            return new Drawing(AddAttachment(file, "Drawing"));
        }
        /// <summary>
        /// This method adds an existing BRUM Attachment onto the TreeObject as a drawing.
        /// </summary>
        /// <param name="attachment">
        /// The Drawing to be added to the task
        /// </param>
        /// <returns>
        /// A Representation of the Attachment in NMCP-WorkflowManager speek, Drawing.
        /// </returns>
        public Drawing AddDrawing(BrumAttachment attachment)
        {
            _task.AddAttachment(attachment);
            return new Drawing(attachment);
        }

        /// <summary>
        /// This method adds an existing BRUM Attachment onto the TreeObject.
        /// </summary>
        /// <param name="attachment">
        /// The attachment to be added to the task
        /// </param>
        /// <returns>
        /// A Representation of the Attachment in NMCP-WorkflowManager speek, Attachment.
        /// </returns>
        public Attachment AddAttachment(BrumAttachment attachment)
        {
            _task.AddAttachment(attachment);
            return new Attachment(attachment);
        }

        /// <summary>
        /// This method adds an attachment (Attachment) onto the TreeObject. This file of the attachment consists of
        /// the file specified in "file". The attachment is identified as one because the
        /// FileExtension property of the BRUM Attachment is the defined property "Attachment".
        /// Files with the different FileExtension property specified cannot be returned from this property.
        /// </summary>
        /// <param name="file">
        /// The full or relative file path to the attachment to add.
        /// </param>
        /// <returns>
        /// A Representation of the Attachment in NMCP-WorkflowManager speek, Attachment.
        /// </returns>
        public Attachment AddAttachment(string file)
        {
            // Unlike AddDrawing, the returned wrapper also gets ModifiedBy set to the current
            // user.
            return new Attachment(AddAttachment(file, "Attachment")) { ModifiedBy = Environment.UserName };
        }

        /// <summary>
        /// Searches the Drawings in the Attachments Parameter in the BRUM Task held by the TreeObject.
        /// Currently creates a list by searching the file extension. This method may change in future.
        /// </summary>
        public List<Drawing> Drawings
        {
            get
            {
                DateTime start = DateTime.Now;
                //The drawings
                List<Drawing> drawings = new List<Drawing>();
                if (_task != null)
                {
                    //Iterates through all the attachments.
                    foreach (BrumAttachment file in _task.Attachments.Data.Values)
                        if (Utilities.AttachmentIsDrawing(file))
                            drawings.Add(new Drawing(file));
                }
                DateTime end = DateTime.Now;
                // Logs how long building the list took, using the start and end times taken around
                // the loop.
                Utilities.DebugLog("Drawings", start, end);
                return drawings;
            }
        }
        /// <summary>
        /// Deletes the attachment specified from the drawings held by the task.
        /// </summary>
        /// <param name="chk">
        /// Attachment to delete
        /// </param>

        public void DeleteAttachment(Attachment chk)
        {
            // The attachment is taken off the task first and then deleted itself.
            _task.RemoveAttachment(chk.BRUMAttachment);
            chk.Delete();
        }
        /// <summary>
        /// Returns all attachments in the Task, this is but a copy so adding to this will not re-add it to
        /// the BRUM Task.
        /// </summary>
        public List<Attachment> Attachments
        {
            get
            {
                DateTime start = DateTime.Now;
                //The attachments
                List<Attachment> attachments = new List<Attachment>();
                if (_task != null)
                {
                    //Iterates through all the attachments.
                    foreach (BrumAttachment file in _task.Attachments.Data.Values)
                        if (!Utilities.AttachmentIsDrawing(file))
                            attachments.Add(new Attachment(file));
                }
                DateTime end = DateTime.Now;
                Utilities.DebugLog("Attachments", start, end);
                return attachments;
            }
        }
        /// <summary>
        /// This method returns the calculations among the components of the Task that are not abandoned.
        /// </summary>
        public List<Calculation> Calculations
        {
            get
            {
                DateTime start = DateTime.Now;
                //The return value of this method.
                List<Calculation> calculations = new List<Calculation>();
                // Reads direct components only, not deeper descendants. Abandoned tasks are left
                // out.
                foreach (ITask task in _task.Components.Data.Values)
                {
                    //It should not be abandoned.
                    if (!task.IsAbandoned())
                        //It should be a calculation.
                        if (Utilities.TaskIsCalculation(task))
                        {
                            calculations.Add(new Calculation(task));
                        }
                }
                DateTime end = DateTime.Now;
                Utilities.DebugLog("Calculations", start, end);
                return calculations;
            }
        }

        /// <summary>
        /// Holds the non-drawing attachments first and then the non-abandoned calculation tasks,
        /// all wrapped the same way.
        /// </summary>
        public List<LightCalculation> LightCalculations
        {
            get
            {
                List<LightCalculation> calculations = new List<LightCalculation>();
                if (_task != null)
                {
                    //Iterates through all the attachments.
                    foreach (BrumAttachment file in _task.Attachments.Data.Values)
                        if (!Utilities.AttachmentIsDrawing(file))
                            calculations.Add(new LightCalculation(new Attachment(file)));
                }
                if (_task != null)
                {
                    //Iterates through all the components.
                    foreach (ITask file in _task.Components.Data.Values)
                        //It should not be abandoned.
                        if (!file.IsAbandoned())
                            //It should be a calculation.
                            if (Utilities.TaskIsCalculation(file))
                            {
                                Calculation calc = new Calculation(file);
                                calculations.Add(new LightCalculation(calc));
                            }
                }

                return calculations;
            }
        }
        /// <summary>
        /// Creates a new calculation task, proposes and implements it and adds it as a component
        /// of the Task.
        /// </summary>
        /// <param name="name">
        /// Name of calculation
        /// </param>

        public Calculation AddCalculation(string name)
        {
            // The new task is proposed and implemented before it is added as a component, so the
            // parent only ever gets an implemented calculation.
            IProposedTask ipt = GALDALOR.BRIX.BRUM.TaskFactory.GetInstance().CreateProposedTask(name, "", Protocol.GetProtocol("Calculation", _bt.UnitOfWork), _bt.UnitOfWork);
            ipt.Propose();
            ipt.Implement();
            Calculation chk = new Calculation(ipt);
            _task.AddComponent(ipt);
            return chk;
        }
        public void AddCalculation(Calculation calc)
        {
            _task.AddComponent(calc.Task);
        }
        /// <summary>
        /// Adds a Component to the TreeObject, this is used for placing all task types
        /// in the Task Tree.
        /// </summary>
        /// <param name="obj">
        /// Component to add.
        /// </param>
        public void AddComponent(TreeObject obj)
        {
            _task.AddComponent(obj._task);
        }
        /// <summary>
        /// Gets an enumerable of functions for the current TreeObject. This works for
        /// function objects and other tasks that have functions underneath them.
        /// </summary>
        public List<MachineryFunction> Functions
        {
            get
            {
                DateTime start = DateTime.Now;
                List<MachineryFunction> funcs = new List<MachineryFunction>();
                // Uses DeepData, so functions at any depth below this task are listed, not only
                // direct children.
                if (_task != null && _task.Components != null && _task.Components.DeepData != null &&
                _task.Components.DeepData.Values != null)
                    foreach (ITask bci in _task.Components.DeepData.Values)
                        if (!bci.IsAbandoned() && Utilities.TaskIsFunction(bci, bci.UnitOfWork))
                            funcs.Add(new MachineryFunction(bci));
                // Sorted by SortFunctions, so callers get leading-number order.
                funcs.Sort(SortFunctions);
                DateTime end = DateTime.Now;
                Utilities.DebugLog("Functions", start, end);
                return funcs;
            }
        }

        /// <summary>
        /// Orders functions by the number their ShortName starts with, then by the whole name, so
        /// "2A" comes before "10B", where a plain string compare would put "10B" first.
        /// </summary>
        private static int SortFunctions(object o1, object o2)
        {
            MachineryFunction f1 = (MachineryFunction)o1;
            MachineryFunction f2 = (MachineryFunction)o2;
            if (f1 != null && f2 != null)
            {
                String raw1 = "";
                String raw2 = "";
                int innt1 = 0;
                int innt2 = 0;
                String name1 = f1.ShortName;
                String name2 = f2.ShortName;
                // Collects the run of leading ASCII digits; innt1 ends as the length of that run,
                // 0 when the name does not start with a digit.
                while (innt1 < name1.Length && name1[innt1] >= '0' && name1[innt1] <= '9')
                    raw1 += name1[innt1++];
                while (innt2 < name2.Length && name2[innt2] >= '0' && name2[innt2] <= '9')
                    raw2 += name2[innt2++];
                // The numbers are compared only when both names start with digits. If only one
                // does, or the numbers are equal (e.g. "07" and "7"), the whole names are compared
                // as strings.
                if (innt1 > 0 && innt2 > 0)
                {
                    int int1 = int.Parse(raw1);
                    int int2 = int.Parse(raw2);
                    if (int1 < int2)
                        return -1;
                    if (int1 > int2)
                        return 1;
                }
                return name1.CompareTo(name2);
            }
            // A null on either side counts as equal, so the sort keeps going instead of failing on
            // the missing value.
            return 0;
        }

        /// <summary>
        /// Adds a Function to the TreeObject, this is used for placing machinery functions
        /// in the Task Tree.
        /// </summary>
        /// <param name="longname">
        /// DisplayName
        /// </param>
        /// <param name="shortname">
        /// Short name (2-Character for freehand functions)
        /// </param>
        /// <param name="iconkey">
        /// IconKey (Convention not set)
        /// </param>

        public MachineryFunction AddFunction(string longname, string shortname, string iconkey)
        {
            // Unlike AddCalculation, the task is added while still only proposed. The names and
            // icon are set after it has been added to the task.
            ITask ipt = GALDALOR.BRIX.BRUM.TaskFactory.GetInstance().CreateProposedTask("Function", "", Protocol.GetProtocol("FreehandFunction", _bt.UnitOfWork), _bt.UnitOfWork);
            MachineryFunction func = new MachineryFunction(ipt);
            _task.AddComponent(ipt);
            func.DisplayName = longname;
            func.ShortName = shortname;
            func.IconKey = iconkey;
            return func;
        }

        public MachineryFunction DuplicateFunction(MachineryFunction oldfunc)
        {
            MachineryFunctionInTemplate oldtemplate = oldfunc.FunctionInTemplate;
            // A copy keeps the source's template protocol when it has one and falls back to the
            // freehand protocol otherwise. Only the names and icon key are copied.
            ITask ipt = GALDALOR.BRIX.BRUM.TaskFactory.GetInstance().CreateProposedTask("Function", "", oldtemplate != null ? oldtemplate.Protocol : Protocol.GetProtocol("FreehandFunction", _bt.UnitOfWork), _bt.UnitOfWork);
            MachineryFunction func = new MachineryFunction(ipt);
            _task.AddComponent(ipt);
            func.DisplayName = oldfunc.DisplayName;
            func.ShortName = oldfunc.ShortName;
            func.IconKey = oldfunc.IconKey;
            return func;
        }
        /// <summary>
        /// Searches the Drawings and Attachments Parameter in the BRUM Task held by the TreeObject for an
        /// attachment by Checking the OID.
        /// </summary>
        /// <param name="chk">
        /// The Attachment (of any kind) to search for.
        /// </param>
        /// <returns>
        /// The result of the search.
        /// </returns>
        public bool OwnsAttachment(Attachment chk)
        {
            // Matches on Oid alone and looks at drawings and plain attachments together. Returns
            // false when there is no task.
            if (_task != null)
                foreach (BrumAttachment file in _task.Attachments.Data.Values)
                    if (file.Oid == chk.OID)
                        return true;
            return false;
        }
        /// <summary>
        /// Checks the Task Components of the current TreeObject to check if the TreeObject Specifified
        /// by an OID is contained.
        /// </summary>
        /// <param name="oid">
        /// The OID to search for.
        /// </param>
        /// <returns>
        /// The result of the search.
        /// </returns>
        public bool IsParent(Guid oid)
        {
            // Looks at direct components only, so a grandchild with this oid gives false.
            foreach (ITask cc in _task.Components.Data.Values)
            {
                if (cc.Oid == oid)
                    return true;
            }
            return false;
        }

        private void DeepDeleteTask(ITask task)
        {
            // Walks the components from the last index down, because each RemoveComponent shrinks
            // the list; going upwards would skip every second child.
            for (int jj = task.Components.Data.Count - 1; jj >= 0; jj--)
            {
                ITask ctask = ((List<ITask>)task.Components.Data.Items)[jj];

                // The child is detached before its own subtree is deleted, so each task is removed
                // from its parent before it is deleted itself.
                task.RemoveComponent(ctask);
                DeepDeleteTask(ctask);
            }
            // Attachments are removed only after all descendants have been deleted, and the task
            // itself goes last.
            task.DeleteAttachments();
            task.Delete();
        }

        /// <summary>
        /// Checks the Task Components of the current TreeObject to check if the TreeObject Specifified
        /// by an OID is contained. If this is true then the item is deleted from the Task.
        /// </summary>
        /// <param name="oid">
        /// The OID to search for and delete.
        /// </param>
        public void DeleteComponent(Guid oid)
        {
            // The return right after removal stops the loop, so the enumeration never continues
            // over a collection that RemoveComponent has just changed. Only the first match is
            // deleted.
            foreach (ITask cc in _task.Components.Data.Values)
            {
                if (cc.Oid == oid)
                {
                    _task.RemoveComponent(cc);
                    // Deletes the whole subtree, including every descendant's attachments. Use
                    // RemoveComponent to only detach it.
                    DeepDeleteTask(cc);
                    return;
                }
            }
        }
        /// <summary>
        /// Returns the status of the TreeObject from a freehand perspective
        /// </summary>
        public bool IsFreehandFunction => Utilities.TaskIsFreehandFunction(_task);
        /// <summary>
        /// Returns the status of the TreeObject from a TemplateFunction perspective
        /// </summary>
        public bool IsTemplateFunction => Utilities.TaskIsTemplateFunction(_task, _bt.UnitOfWork);
        /// <summary>
        /// Returns the status of the TreeObject from a Component perspective
        /// </summary>
        public bool IsComponent => Utilities.TaskIsComponent(_task);
        /// <summary>
        /// Removes a component from the TaskComponent tree WITHOUT removing behind the scenes.
        /// PLEASE BE CAREFUL WITH THIS METHOD! A copy is added elsewhere with updated parameters.
        /// </summary>
        /// <param name="oid">
        /// OID of object to search for and remove.
        /// </param>
        public void RemoveComponent(Guid oid)
        {
            // Only detaches the first matching child. The task and its subtree are kept so they
            // can be added under another parent.
            foreach (ITask cc in _task.Components.Data.Values)
            {
                if (cc.Oid == oid)
                {
                    _task.RemoveComponent(cc);
                    return;
                }
            }
        }
        #endregion //METHODS
    }
}
