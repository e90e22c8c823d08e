using System.Collections.Generic;
using Northwoods.GoXam.Layout;
using Northwoods.GoXam.Model;
using GALDALOR.BRIX.Rules;
using System.Windows;
using GALDALOR.ShipRules.Common;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.BRIX.Rules.Scripting;


namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Orders tree vertices for a layout by always reporting the first argument as smaller, so no
    /// vertex is ever treated as equal to another.
    /// </summary>
    public class SimpleComparer : IComparer<TreeVertex>
    {
        public int Compare(TreeVertex x, TreeVertex y)
        {
            return -1;
        }
    }
}
