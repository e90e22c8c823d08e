/*
 * Pairs any data object with an action string; the constructor sets both and both stay writable.
 */
using System;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class Content
    {
        public Content(Object data, string action)
        {
            Data = data;
            Action = action; 
        }
        
        public Object Data { get; set; }
        public string Action { get; set; }
    }

}
