/*
 * Builds the context menu for editing a stiffener's end position, where the start position is
 * fixed and every start-position setter throws. The end-position setters apply nothing to the
 * stiffeners. Instead they raise ContextEndPanelSet or ContextPositionChanged for a subscriber to
 * handle, and only when Entry has been set. EndPosContextMenu always offers End Stiffener and adds
 * the base position item only for all-longitudinal selections.
 */
using GALDALOR.Commons.StructuralModel.Model;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Panel = GALDALOR.Commons.StructuralModel.Model.Panel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Helpers
{
    public class StiffenerPositionContextMenuHelper : StiffenerContextMenuHelper
    {
        #region |   Properties  |
        /// <summary>
        /// Entry must be assigned before the end-position setters do anything, because while it is
        /// null they return without raising their events.
        /// </summary>
        public GALDALOR.Commons.StructuralModel.ProfilePropertiesEntry Entry { get; set; }
        #endregion
        #region | Events |
        public event ContextMenuPositionHandler ContextPositionChanged;
        public event ContextMenuEndPanelHandler ContextEndPanelSet;
        #endregion
        #region |    constructors |
        public StiffenerPositionContextMenuHelper(Stiffener stiffener, Panel panel) : base(stiffener, panel){ }

        public StiffenerPositionContextMenuHelper(List<Stiffener> stiffeners, Panel panel) : base(stiffeners, panel)
        { }
        #endregion
        #region |   Methods |

        public override void SetStiffenerStartPosStartPanel()
        {
            //Start panel position editor should not be possible to edit, so this method should not be in use.

            throw new System.NotImplementedException("Should not be in use. Only end position should be editable.");
             
        }

        public override void SetStiffenerStartPosPosition()
        {
            throw new System.NotImplementedException("Should not be in use. Only end position should be editable.");
        }

        public override void SetStiffenerStartPos(object o)
        {
            throw new System.NotImplementedException("Should not be in use. Only end position should be editable.");
        }


        public MenuItem EndStiffenerMenuItem
        {
            get
            {
                // A new MenuItem is created on every read of this property and is bound to
                // StiffenerEndPosEndPanelCommand.
                return new MenuItem { Header = "End Stiffener", Command = StiffenerEndPosEndPanelCommand };
            }
        }

        public override ContextMenu EndPosContextMenu
        {
            get
            {
                var endPanelMenu = new ContextMenu();
                endPanelMenu.Items.Add(EndStiffenerMenuItem);
                if (Stiffeners != null && Stiffeners.Count > 0)
                {
                    // The position item is added only when every stiffener is longitudinal. A null
                    // or empty list, or any other stiffener type, yields a menu with only End
                    // Stiffener.
                    if (Stiffeners.All(s => s.Type == StiffenerType.Longitudinal))
                        endPanelMenu.Items.Add(EndPosPositionMenuItem);
                }
                return endPanelMenu;
            }
        }


        public override void SetStiffenerEndPosEndPanel()
        {
            if (Entry == null) return;
            ContextEndPanelSet?.Invoke();
        }

        public override void SetStiffenerEndPosPosition()
        {

            if (Entry == null) return;
            // Hands the base's StiffenerEndPosX and StiffenerEndPosDescription to subscribers
            // rather than writing them to the stiffeners.
            ContextPositionChanged?.Invoke(StiffenerEndPosX, StiffenerEndPosDescription);
        }

        /// <summary>
        /// Does nothing, so end-position changes leave this helper only through the two events.
        /// </summary>
        public override void SetStiffenerEndPos(object o)
        {
        }
        #endregion

    }
}
