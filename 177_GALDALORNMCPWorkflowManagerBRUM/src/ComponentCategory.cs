/*
 * Presents the protocols referred to by the "CategoryLibrary" protocol as named component
 * categories. A wrapper built without a protocol stands for a category not yet created and shows a
 * placeholder name. The first DisplayName assignment on it creates a uniquely named protocol,
 * links it into the library and names it. GetCategories lists every existing category sorted by
 * name.
 */
using System;
using System.Collections.Generic;
using GALDALOR.BRIX.BRUM;
using System.ComponentModel;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    public class ComponentCategory: BiznissObject
    {
        Protocol _category = null;

        public ComponentCategory(Protocol cat)
        {
            _category = cat;
        }

        public ComponentCategory()
        {
        }

        public string DisplayName
        {
            get
            {
                if (_category == null)
                    return "<New Category>";
                return _category.ShortName;
            }
            set
            {
                // The GUID suffix keeps each new protocol's name unique, while the visible name
                // lives in ShortName. The placeholder is overwritten at once by the assigned
                // value.
                if (_category == null)  // creating a new named Category
                {
                    Protocol parent = Protocol.GetProtocol("CategoryLibrary", _bt.UnitOfWork);
                    _category = Protocol.GetProtocol("ComponentCategory_" + System.Guid.NewGuid(), _bt.UnitOfWork);
                    _category.ShortName = "<New category>";
                    parent.AddReferredProtocol(_category);
                }
                _category.ShortName = value;
            }
        }

        public static BindingList<ComponentCategory> GetCategories()
        {
            BindingList<ComponentCategory> bl = new BindingList<ComponentCategory>();
            List<ComponentCategory> list = new List<ComponentCategory>();

            // Being static, the method has no instance transaction, so it opens its own for the
            // library lookup.
            BiznissTransaction bt = new BiznissTransaction();
            Protocol lib = Protocol.GetProtocol("CategoryLibrary", bt.UnitOfWork);
            foreach (Protocol proto in lib.ReferredProtocols.Values)
                list.Add(new ComponentCategory(proto));

            // use Comparison delegate to sort list
            list.Sort(delegate(ComponentCategory c1, ComponentCategory c2) { return c1.DisplayName.CompareTo(c2.DisplayName); });

            foreach (ComponentCategory prots in list)
            {
                bl.Add(prots);
            }
            return bl;
        }

        public void Delete()
        {
            // A wrapper that never received a name holds no protocol, so deleting it does nothing.
            if (_category != null)
                _category.Delete();
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
