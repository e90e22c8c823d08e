/*
 * Represents a rule node in a rule diagram, a ModelViewItem that always reports a child model
 * view. The two-argument constructor sets the item type and a 50 by 50 size, adds the item to its
 * containing view's item list, and fills a table of child view sizes keyed by size class.
 * GetChildModelViewSize reads that table, and AcceptConnectionTo uses three flags to decide which
 * item kinds a rule may link to.
 */
using System;
using System.Collections.Generic;
using GALDALOR.ShipRules.RuleDiagram;


namespace GALDALOR.ShipRules.RuleDiagram.Model
{
    [Serializable]
    public class RuleItem : ModelViewItem
    {

        /// <summary>
        /// Connection permissions by target kind: rules may link to task and data items but not to
        /// other rules.
        /// </summary>
        private bool _connectToRuleItem = false;
        private bool _connectToTaskItem = true;
        private bool _connectToDataItem = true;

        /// <summary>
        /// This hashtable defines the width and heigth of the child view.
        /// </summary>
        private Dictionary <ModelView.EnumModelViewSize, System.Windows.Size> _dictModelViewSize = new Dictionary<ModelView.EnumModelViewSize, System.Windows.Size>();


        public RuleItem()
        {
        }

        /// <summary>
        /// Creates a new RuleItem
        /// </summary>
        /// <param name="modelView">The parent model view</param>
        /// <param name="userObject">The referenced model item</param>
        public RuleItem(ModelView modelView, object userObject)
        {
            this.ItemType = EnumItemTypes.Rule;
            this.Width = 50;
            this.Height = 50;
            this.ModelView = modelView;
            // The item adds itself to the view's item list, so modelView must not be null.
            this.ModelView.ModelViewItems.Add(this);
            this.UserObject = userObject;

            this.initDictionary();
        }

        /// <summary>
        /// Uses Add, so a second call on the same instance throws for duplicate keys; the
        /// parameterless constructor never calls this, which leaves the table empty.
        /// </summary>
        public void initDictionary()
        {
            _dictModelViewSize.Add(ModelView.EnumModelViewSize.XS, new System.Windows.Size () { Height = 250, Width = 333 });
            _dictModelViewSize.Add(ModelView.EnumModelViewSize.S, new System.Windows.Size() { Height = 600, Width = 800 });
            _dictModelViewSize.Add(ModelView.EnumModelViewSize.M, new System.Windows.Size() { Height = 1200, Width = 1600 });
            _dictModelViewSize.Add(ModelView.EnumModelViewSize.L, new System.Windows.Size() { Height = 1800, Width = 2400 });
            _dictModelViewSize.Add(ModelView.EnumModelViewSize.XL, new System.Windows.Size() { Height = 2400, Width = 3200 });
            _dictModelViewSize.Add(ModelView.EnumModelViewSize.XXL, new System.Windows.Size() { Height = 3000, Width = 4000 });

        }

        public override bool HasChildModelView
        {
            get { return true; }
        }

        /// <summary>
        /// Check if this item can be connected to the given item
        /// </summary>
        public override bool AcceptConnectionTo(ModelViewItem toItem)
        {
            bool acceptConnection = false;
            // Any other item kind, or null, falls through and is refused.
            if (toItem is TaskItem)
            {
                acceptConnection = _connectToTaskItem;
            }
            else if (toItem is RuleItem)
            {
                acceptConnection = _connectToRuleItem;
            }
            else if (toItem is DataItem)
            {
                acceptConnection = _connectToDataItem;
            }
            return acceptConnection;
        }

        /// <summary>
        /// Looks up the size class in the table filled by initDictionary; for example, M gives 1600
        /// wide by 1200 high.
        /// </summary>
        public override System.Windows.Size GetChildModelViewSize(ModelView.EnumModelViewSize enumSize)
        {
            System.Windows.Size newSize = new System.Windows.Size(1200, 1200);

            _dictModelViewSize.TryGetValue(enumSize, out newSize);

            return newSize;

        }



    }
}
