/*
 * Holds a panel as model objects. The panel owns a list of nodes and a list of line segments, and
 * each segment has its own node list whose first two entries are its start and end. Each list is
 * created on first read and is bound to its owner and property name. Node coordinates are written
 * through the base SetValue with a property selector.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Model
{
    public class PanelModel : PluginModelBase
    {
        private RelationalList<Node> _nodes;
        public string Name { get; set; }
        public RelationalList<Node> Nodes => _nodes ?? (_nodes = new RelationalList<Node>(this, nameof(Nodes), true));

        private RelationalList<LineSegment> _segments;
        public RelationalList<LineSegment> Segments => _segments ?? (_segments = new RelationalList<LineSegment>(this, nameof(Segments), true));

    }

    public class LineSegment : PluginModelBase, ISegment
    {
        public string Name { get; set; }

        public SegmentTypes SegmentType => SegmentTypes.Line;
        public double Radius => 0;
        private RelationalList<Node> _nodes;
        public RelationalList<Node> Nodes
        {
            get => _nodes ?? (_nodes = new RelationalList<Node>(this, nameof(Nodes), false));
            private set => _nodes = value;
        }
        /// <summary>
        /// Assumes the node list holds at least two entries: StartNode is the first and EndNode the
        /// second.
        /// </summary>
        public Node StartNode => Nodes[0];
        public Node EndNode => Nodes[1];


    }

    public class Node : PluginModelBase
    {
        private double _x;
        
        public double X
        {
            get => _x;
            set => SetValue(ref _x, value, () => X);
        }

        private double _y;

        public double Y
        {
            get => _y;
            set => SetValue(ref _y, value, () => Y);
        }
    }
}
