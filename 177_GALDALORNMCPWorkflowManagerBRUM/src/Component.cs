/*
 * Wraps an ITask as a tree component. ProductName maps to the task's name, and icon key, category,
 * designer and manufacturer are kept as four ';'-separated slots in the task's Description. Each
 * detail getter parses Description afresh through the nested Details class. Each detail setter
 * parses it, changes one slot and writes the whole string back, so the other slots survive every
 * write. ParentScope climbs the task tree past function tasks to build a Scope.
 */
using System;
using GALDALOR.BRIX.BRUM;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    public class Component : TreeObject
    {
        public Component(ITask task)
        {
            _task = task;
        }

        public string ProductName
        {
            get
            {
                // Without a task the name reads as empty, and writes are dropped.
                if (_task != null)
                    return _task.Name;
                return "";
            }
            set
            {
                if (_task != null)
                {
                    _task.Name = value;
                }
            }
        }

        public string Category
        {
            get
            {
                Details d = new Details(_task);
                return d.Category;
            }
            set
            {
                Details d = new Details(_task);
                d.Category = value;
                d.Save();
            }
        }

        public string Manufacturer
        {
            get
            {
                Details d = new Details(_task);
                return d.Manufacturer;
            }
            set
            {
                Details d = new Details(_task);
                d.Manufacturer = value;
                d.Save();
            }
        }

        public string Designer
        {
            get
            {
                Details d = new Details(_task);
                return d.Designer;
            }
            set
            {
                Details d = new Details(_task);
                d.Designer = value;
                d.Save();
            }
        }

        public string IconKey
        {
            get
            {
                Details d = new Details(_task);
                // fixes old imagekeylist-file and old brum file format where full path is stored
                string key = d.IconKey.ToLower();
                if (key.EndsWith(".ico"))
                {
                    IconLibrary lib = new IconLibrary();
                    foreach (IconLibraryItem item in lib.Icons)
                    {
                        // A match replaces the stored key with the library's image key and saves
                        // it. This getter can therefore write Description, and later reads skip
                        // the lookup.
                        if (item.FileName.ToLower() == key)
                        {
                            key = item.ImageKey;
                            d.IconKey = key;
                            d.Save();
                            break;
                        }
                    }
                }
                return key;
            }
            set
            {
                Details d = new Details(_task);
                d.IconKey = value;
                d.Save();
            }
        }

        //! Find the function containing this component
        public Scope ParentScope
        {
            get
            {
                if (_task == null)
                    return null;
                ITask t = _task.Parent;
                // The climb starts at the parent, not at the task itself, and continues while the
                // current task is a function or a freehand function; the first other ancestor
                // becomes the Scope.
                while (Utilities.TaskIsFunction(t, UnitOfWork) || Utilities.TaskIsFreehandFunction(t))
                    t = t.Parent;
                // Climbing off the top of the tree yields null instead of a Scope.
                if (t == null)
                    return null;
                return new Scope(t);
            }
        }

        /// <summary>
        /// Slot layout in Description: 0 icon key, 1 category, 2 designer, 3 manufacturer.
        /// GetString and SetString escape ';' and '&amp;' so that a value cannot shift the slots.
        /// </summary>
        class Details: DetailsBase
        {
            ITask _component;
            public string IconKey { get { return GetString(0); } set { SetString(0, value); } }
            public string Category { get { return GetString(1); } set { SetString(1, value); } }
            public string Designer { get { return GetString(2); } set { SetString(2, value); } }
            public string Manufacturer { get { return GetString(3); } set { SetString(3, value); } }

            public Details(ITask comp)
            {
                _component = comp;
                // A fixed count of four pads a short Description with empty slots, and Save drops
                // any segments past the fourth.
                SetItemCount(4);
                SetData(_component.Description);
            }
            public void Save()
            {
                _component.Description = GetData();
            }
        }
    }
}
