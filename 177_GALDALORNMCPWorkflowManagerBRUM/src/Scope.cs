/*
 * Wraps a task with the "Scope" protocol, held in the _task field inherited from TreeObject
 * alongside the _bt transaction. It exposes the task's name, description and number as scope
 * properties. Constructors create a new scope task, look one up by OID, or find or create the
 * scope inside a project and give it the next free number. The remaining methods act on the
 * scope's function tree. They add template functions, lock and unlock every calculation for the
 * current user with a text reason for each refusal, maintain the database list of users with the
 * job open, and copy drawings, attachments and calculations under this scope.
 */
using System;
using System.Collections.Generic;
using System.Data;

using GALDALOR.BRIX.BRUM;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    public class Scope : TreeObject
    {
        /// <summary>
        /// Creates a proposed Scope task in the inherited transaction's unit of work; it is not
        /// attached to any project here.
        /// </summary>
        public Scope()
        {
            _task = TaskFactory.GetInstance().CreateProposedTask("Scope", "", _bt.UnitOfWork);
            _task.Protocol = Protocol.GetProtocol("Scope", _bt.UnitOfWork);
        }

        public Scope(Guid cOid)
        {
            ITaskFinder taskfinder = (ITaskFinder) _bt.Finder("ITaskFinder");
            _task = (ITask) taskfinder.Exists(cOid);
        }

        /// <summary>
        /// With an empty scopeOid, reuses the first Scope-protocol component of the project's
        /// function. With a non-empty one, it looks the task up; if found, it numbers the task when
        /// unnumbered and returns without attaching it. Otherwise a new scope task is created,
        /// numbered and added to the project's function. A null project returns at once and leaves
        /// _task unset.
        /// </summary>
        public Scope(Project referredProject, Guid scopeOid)
        {
            if (referredProject == null)
            {
                return;
            }
            bool createnew = false;
            if (scopeOid == Guid.Empty)
            {
                foreach (ITask task in referredProject.Function.Components.Data.Values)
                {
                    if (task.Protocol != null && task.Protocol.Name == "Scope")
                    {
                        _task = task;
                        break;
                    }
                }
            }
            else
            {
                ITaskFinder taskfinder = (ITaskFinder) _bt.Finder("ITaskFinder");
                _task = (ITask) taskfinder.Exists(scopeOid);
                if (_task != null)
                {
                    if (ScopeID == "")
                    {
                        SetScopeID(referredProject);
                    }
                    return;
                }
            }

            if (_task == null)
            {
                _task = TaskFactory.GetInstance().CreateProposedTask("Scope", "", _bt.UnitOfWork);
                _task.Protocol = Protocol.GetProtocol("Scope", _bt.UnitOfWork);
                createnew = true;
            }
            // Numbering happens before the task is added, so the new task is not counted among the
            // project's existing scopes.
            if (createnew)
            {
                SetScopeID(referredProject);
                referredProject.Function.AddComponent(_task);
            }

        }

        internal Scope(ITask s)
        {
            _task = s;
        }

        public override string ToString()
        {
            return JobTitle;
        }

        public Project ReferredProject
        {
            // Write-only: adds this scope's task as a component of the given project's function.
            set { value.Function.AddComponent(_task); }
        }

        public string JobTitle
        {
            get { return _task.Name; }
            set { _task.Name = value; }
        }

        public string JobInformation
        {
            get { return _task.Description; }
            set { _task.Description = value; }
        }

        public string ScopeID
        {
            get { return _task.Number; }
        }

        /// <summary>
        /// Sets Number to one more than the largest positive number among the project's Scope
        /// components. Empty, non-numeric, non-positive or out-of-Int16-range numbers are ignored,
        /// and their exceptions are swallowed. Example: "1", "3", "x" and "" give 1 and 3, so the
        /// new number is "4"; with no valid numbers it is "1".
        /// </summary>
        private void SetScopeID(Project referredProject)
        {
            List<int> currentScopes = new List<int>();
            foreach (ITask task in referredProject.Function.Components.Data.Values)
            {
                if (task.Protocol == null || task.Protocol.Name != "Scope" || task.Number == "") continue;
                try
                {
                    int scopeid = Convert.ToInt16(task.Number);
                    if (scopeid > 0)
                    {
                        currentScopes.Add(scopeid);
                    }
                }
                catch{}
            }

            int max = 0;
            foreach (int i in currentScopes)
            {
                if (i > max)
                {
                    max = i;
                }
            }
            int newScopeNumber = max + 1;
            _task.Number = newScopeNumber.ToString();
        }

        /// <summary>
        /// Reading gives the concluded comment, or an empty string while the task is not concluded.
        /// Setting calls Conclude first, so assigning a project number also concludes the task.
        /// </summary>
        public string ProjectNumber
        {
            get
            {
                if (_task.ConcludedTask == null)
                {
                    return "";
                }
                return _task.ConcludedTask.ConcludedComment;
            }
            set
            {
                _task.Conclude();
                _task.ConcludedTask.ConcludedComment = value;
            }
        }

        /// <summary>
        /// For each template function, an existing function built from it is reused unless that
        /// template function allows multiples. When none exists or multiples are allowed, a new
        /// function task with the template's protocol is added under this scope. The template's
        /// children are then added as sub-functions to whichever function was chosen.
        /// </summary>
        public void AddMachineryFunctionTemplate(MachineryFunctionTemplate template)
        {
            foreach (MachineryFunctionInTemplate theFunction in template.Functions())
            {
                bool createNew = true;
                MachineryFunction mf = null;
                foreach (MachineryFunction currentFunction in Functions)
                {
                    if (currentFunction.FunctionInTemplate != null && currentFunction.FunctionInTemplate.OID == theFunction.OID)
                    {
                        mf = currentFunction;
                        if (theFunction.AllowMultiple)
                        {
                            break;
                        }
                        createNew = false;
                        break;
                    }
                }
                if (createNew)
                {
                    ITask newfunc = TaskFactory.GetInstance().CreateProposedTask("Function", "", theFunction.Protocol, _bt.UnitOfWork);
                    _task.AddComponent(newfunc);
                    mf = new MachineryFunction(newfunc);
                }
                mf.AddSubFunctions(theFunction.Children);
            }
        }

        /// <summary>
        /// Returns one line per calculation that could not be locked, or an empty string when none
        /// were refused.
        /// </summary>
        public string LockAllCalculations()
        {
            string userSignature = Environment.UserName;
            Employee me = new Employee(userSignature);
            String whyNot = "";

            foreach (MachineryFunction firstLevelFunction in Functions)
            {
                whyNot += LockAllCalculations(firstLevelFunction, me);
            }

            return whyNot;
        }

        public string UnlockAllCalculations()
        {
            string userSignature = Environment.UserName;
            Employee me = new Employee(userSignature);
            String whyNot = "";

            foreach (MachineryFunction firstLevelFunction in Functions)
            {
                whyNot += UnlockAllCalculations(firstLevelFunction, me);
            }
            return whyNot;
        }

        /// <summary>
        /// A calculation with a non-empty OpenedBy is refused. An unlocked one may be locked only
        /// by an IsToolAdmin employee or the employee in ModifiedBy. One that is already locked is
        /// left unchanged and produces no message.
        /// </summary>
        private string LockCalc(Calculation calc, Employee me)
        {
            String whyNot = "";
            string openedby = calc.OpenedBy.ToUpper();
            if (openedby != "")
            {
                Employee you = new Employee(openedby);
                whyNot += "Calculation \"" + calc.CalculationName + "\" is in use by " + you + "\r\n";
            }
            else if (calc.LockedBy == "")
            {
                Employee you = calc.ModifiedBy;
                if (!me.IsToolAdmin && you.Signature != me.Signature)
                {
                    whyNot += "Calculation \"" + calc.CalculationName + "\" is owned by " + you + "\r\n";
                }
                else
                {
                    calc.LockedBy = me.Signature;
                }
            }
            return whyNot;
        }

        /// <summary>
        /// Only locked calculations are considered. The same rule as locking applies: an admin or
        /// the last modifier clears the lock, and anyone else gets a message.
        /// </summary>
        private string UnlockCalc(Calculation calc, Employee me)
        {
            String whyNot = "";
            if (calc.LockedBy != "")
            {
                Employee you = calc.ModifiedBy;
                if (!me.IsToolAdmin && you.Signature != me.Signature)
                {
                    whyNot += "Calculation \"" + calc.CalculationName + "\" is owned by " + you + "\r\n";
                }
                else
                {
                    calc.LockedBy = "";
                }
            }
            return whyNot;
        }

        /// <summary>
        /// Visits the function's own calculations, then its components' calculations, then recurses
        /// into child functions, concatenating messages in that order.
        /// </summary>
        private string LockAllCalculations(MachineryFunction func, Employee me)
        {
            string whyNot = "";
            foreach (Calculation calc in func.Calculations)
            {
                whyNot += LockCalc(calc, me);
            }

            foreach (Component component in func.Components)
            {
                foreach (Calculation calc in component.Calculations)
                {
                    whyNot += LockCalc(calc, me);
                }
            }

            foreach (MachineryFunction child in func.Functions)
            {
                whyNot += LockAllCalculations(child, me);
            }
            return whyNot;
        }

        private string UnlockAllCalculations(MachineryFunction func, Employee me)
        {
            string whyNot = "";
            foreach (Calculation calc in func.Calculations)
            {
                whyNot += UnlockCalc(calc, me);
            }

            foreach (Component component in func.Components)
            {
                foreach (Calculation calc in component.Calculations)
                {
                    whyNot += UnlockCalc(calc, me);
                }
            }

            foreach (MachineryFunction child in func.Functions)
            {
                whyNot += UnlockAllCalculations(child, me);
            }
            return whyNot;
        }

        public Project ParentProject
        {
            get
            {
                // Returns a new Project wrapper around the parent task on each read, or null when
                // there is no task or parent.
                if (_task == null || _task.Parent == null)
                {
                    return null;
                }
                return new Project(_task.Parent);
            }
        }

        /// <summary>
        /// Splits the first column of the first row returned by NMWM_CalculationLockedBy for this
        /// task's Oid, upper-cased, on ';'. A database null or any exception yields an empty array.
        /// </summary>
        private string[] GetJobOpenList()
        {
            try
            {
                using (IDbConnection connection = _bt.UnitOfWork.MapperRegistry.GetDbConnection())
                using (IDataReader dataReader = _bt.UnitOfWork.GetReader(connection, "NMWM_CalculationLockedBy", _task.Oid))
                {
                    dataReader.Read();
                    if (!dataReader.IsDBNull(0))
                    {
                        return dataReader.GetString(0).ToUpper().Split(';');
                    }
                }
            }
            catch{}
            return new string[0];
        }

        /// <summary>
        /// Skipped for tasks not yet stored. Rebuilds the open list without the current user's
        /// upper-cased name, dropping empty entries and ending each kept one with ';'. The update
        /// runs only if the user was in the list. Example: "AB;CD;" read by user cd becomes "AB;".
        /// All errors are swallowed.
        /// </summary>
        public void RemoveMeFromJobOpenList()
        {
            try
            {
                if (!_task.IsNew)
                {
                    string[] openlist = GetJobOpenList();
                    string owner = Environment.UserName.ToUpper();
                    string newopenlist = "";
                    bool removed = false;
                    foreach (string signature in openlist)
                    {
                        if (signature != "")
                        {
                            if (signature != owner)
                            {
                                newopenlist += signature + ';';
                            }
                            else
                            {
                                removed = true;
                            }
                        }
                    }
                    if (removed)
                    {
                        _bt.UnitOfWork.ExecuteNonQuery("NMWM_LockCalculation", _task.Oid, newopenlist);
                    }
                }
            }
            catch{}
        }

        /// <summary>
        /// Builds a new attachment in the task's unit of work, stamped with the current time and
        /// user, with file name, path and content taken from the source. FileExtension "Drawing"
        /// marks it as a drawing. Any failure while building or adding it is rethrown as a plain
        /// Exception that does not keep the original as its inner exception.
        /// </summary>
        public Drawing CopyDrawing(Drawing src)
        {
            GALDALOR.BRIX.BRUM.Attachment attachment;
            try
            {
                attachment = new GALDALOR.BRIX.BRUM.Attachment(_task.UnitOfWork)
                {
                    CreatedOn = DateTime.Now,
                    Uid = Environment.UserName,
                    FileExtension = "Drawing",
                    FileName = src.BRUMAttachment.FileName,
                    Path = src.BRUMAttachment.Path,
                    BLOB = src.BRUMAttachment.BLOB
                };
                _task.AddAttachment(attachment);
            }
            catch
            {
                throw new Exception("Failed to copy drawing!");
            }
            return new Drawing(attachment);
        }

        /// <summary>
        /// Same steps as CopyDrawing, but marked "Attachment" and wrapped as an Attachment.
        /// </summary>
        public Attachment CopyAttachment(Attachment src)
        {
            GALDALOR.BRIX.BRUM.Attachment attachment;
            try
            {
                attachment = new GALDALOR.BRIX.BRUM.Attachment(_task.UnitOfWork)
                {
                    CreatedOn = DateTime.Now,
                    Uid = Environment.UserName,
                    FileExtension = "Attachment",
                    FileName = src.BRUMAttachment.FileName,
                    Path = src.BRUMAttachment.Path,
                    BLOB = src.BRUMAttachment.BLOB
                };
                _task.AddAttachment(attachment);
            }
            catch
            {
                throw new Exception("Failed to copy attachment!");
            }
            return new Attachment(attachment);
        }

        /// <summary>
        /// Creates a new Calculation-protocol task and moves it through Propose and Implement. It
        /// then copies only comment, description, name, number and priority from the source task,
        /// which must be an IProposedTask or the cast throws. The copy becomes a component of this
        /// scope.
        /// </summary>
        public Calculation CopyCalculation(Calculation src)
        {
            IProposedTask newcalc = TaskFactory.GetInstance().CreateProposedTask(src.CalculationName, "", Protocol.GetProtocol("Calculation", _bt.UnitOfWork), _bt.UnitOfWork);
            IProposedTask oldcalc = (IProposedTask) src.Task;
            newcalc.Propose();
            newcalc.Implement();
            newcalc.Comment = oldcalc.Comment;
            newcalc.Description = oldcalc.Description;
            newcalc.Name = oldcalc.Name;
            newcalc.Number = oldcalc.Number;
            newcalc.Priority = oldcalc.Priority;
            _task.AddComponent(newcalc);
            return new Calculation(newcalc);
        }
    }
}
