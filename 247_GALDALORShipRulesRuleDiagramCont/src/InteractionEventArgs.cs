/*
 * Event data that carries an operation name and the item it applies to, both public fields set by
 * the constructor.
 */
using System;
using System.Windows.Controls;
using GALDALOR.ShipRules.RuleDiagram.Model;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class InteractionEventArgs : EventArgs
    {
        public String Operation = String.Empty;
        public object Item;
        public InteractionEventArgs(string operation, object item)
        {
            Operation = operation;
            this.Item = item;
        }
    }
}
