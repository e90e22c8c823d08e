/*
 * A diagram node for data that adds itself to its model view when it is built and limits which
 * kinds of item it may be connected to. It never owns a child model view.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Model;


namespace GALDALOR.ShipRules.RuleDiagram.Model
{
    public class DataItem : ModelViewItem
    {
        /// <summary>
        /// These are the connection permissions by target type that AcceptConnectionTo reads. Links
        /// to another data item are refused, and links to task and rule items are allowed.
        /// </summary>
        bool _connectToDataItem = false;
        bool _connectToTaskItem = true;
        bool _connectToRuleItem = true;
        #region Construction

        public DataItem(ModelView modelView, Object userObject)
        {
            ItemType = EnumItemTypes.Data;

            // default dimensions
            this.Width = 60;
            this.Height = 50;

            this.ModelView = modelView;
            // The constructor adds the item to the owning view's item list itself, so callers must
            // not add it a second time.
            this.ModelView.ModelViewItems.Add(this);

            this.UserObject = userObject;
        }

        #endregion

        public override bool HasChildModelView
        {
            get { return false; }
        }

        /// <summary>
        /// The result depends only on the target's type. A target of any type other than the three
        /// checked here falls through with bAccept still false and is refused.
        /// </summary>
        public override bool AcceptConnectionTo( ModelViewItem toItem )
        {
            bool bAccept = false;

            if( toItem is TaskItem )
            {
                bAccept = _connectToTaskItem;
            }
            else if( toItem is RuleItem )
            {
                bAccept = _connectToRuleItem;
            }
            else if (toItem is DataItem)
            {
                bAccept = _connectToDataItem;
            }

            return bAccept;
        }
    }
}
