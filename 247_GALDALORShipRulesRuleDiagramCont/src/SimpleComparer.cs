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
    /// Orders tree vertices for a layout by reporting every pair as equal, so no
    /// vertex is ever ranked above another.
    /// </summary>
    public class SimpleComparer : IComparer<TreeVertex>
    {
        public int Compare(TreeVertex x, TreeVertex y)
        {
            return 0;
        }
    }
}
