/*
 * Contract for a diagram node that stands for one rule, holding its layout coordinates, an ID,
 * parent and child rule lists, two named ports, an optional named predicate, and a
 * selection-dependent brush.
 */
using System.Collections.Generic;
using System.Drawing;

namespace GALDALOR.BRIX.Rules.Win.GraphViewer
{
    public interface IGraphNode
    {
        int X { get; set; }
        int Y { get; set; }
        string ID { get; set; }
        Rule Rule { get; set; }
        List<Rule> Children { get; set; }
        List<Rule> Parents { get; set; }
        
        NamedPort ChildPort { get; set; }
        NamedPort ParentPort { get; set; }
        void UpdateBrush(bool isSelected);

        NamedPredicate NamedPredicate { get; set; }

        //Default node values
        PointF Center { get; set; }
        float Right { get; set; }
    }
}
