// Stand-in for Northwoods GoDiagram (Northwoods.Go, WinForms diagrams): the base object and the group, written
// from their callers. An object keeps its bounds; a group's bounds are those of its children, and moving the
// group moves them. Painting is plain GDI+.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Northwoods.Go
{
    public class GoObject
    {
        protected RectangleF bounds;

        public GoGroup Parent { get; internal set; }
        internal GoLayer Layer { get; set; }
        public bool Visible { get; set; } = true;
        public bool Shadowed { get; set; }
        public object UserObject { get; set; }

        internal GoDocument Document
        {
            get { return TopLevelObject.Layer?.Document; }
        }

        public virtual RectangleF Bounds
        {
            get { return bounds; }
            set { bounds = value; }
        }

        public float Left
        {
            get { return Bounds.X; }
            set { RectangleF b = Bounds; b.X = value; Bounds = b; }
        }

        public float Top
        {
            get { return Bounds.Y; }
            set { RectangleF b = Bounds; b.Y = value; Bounds = b; }
        }

        /// <summary>Setting Right moves the object so that its right edge lands there; the width stays.</summary>
        public float Right
        {
            get { return Bounds.Right; }
            set { RectangleF b = Bounds; b.X = value - b.Width; Bounds = b; }
        }

        public float Width
        {
            get { return Bounds.Width; }
            set { RectangleF b = Bounds; b.Width = value; Bounds = b; }
        }

        public float Height
        {
            get { return Bounds.Height; }
            set { RectangleF b = Bounds; b.Height = value; Bounds = b; }
        }

        public PointF Center
        {
            get { RectangleF b = Bounds; return new PointF(b.X + b.Width / 2, b.Y + b.Height / 2); }
            set { RectangleF b = Bounds; b.X = value.X - b.Width / 2; b.Y = value.Y - b.Height / 2; Bounds = b; }
        }

        internal GoObject TopLevelObject
        {
            get { return Parent == null ? this : Parent.TopLevelObject; }
        }

        /// <summary>The nearest node holding this object (or this object when it is a node); else the top-level object.</summary>
        public GoObject ParentNode
        {
            get
            {
                for (GoObject o = this; o != null; o = o.Parent)
                {
                    if (o is GoNode) return o;
                }
                return TopLevelObject;
            }
        }

        /// <summary>The object dragged when this one is: a part of a node drags its node.</summary>
        public GoObject DraggingObject
        {
            get
            {
                GoObject o = this;
                while (o.Parent is GoNode) o = o.Parent;
                return o;
            }
        }

        internal virtual bool ContainsPoint(PointF p)
        {
            return Bounds.Contains(p);
        }

        public virtual void Paint(Graphics g, GoView view)
        {
        }
    }

    public class GoGroup : GoObject, IEnumerable<GoObject>
    {
        private readonly List<GoObject> items = new List<GoObject>();

        public int Count
        {
            get { return items.Count; }
        }

        public virtual void Add(GoObject obj)
        {
            if (obj.Parent == this) return;
            obj.Parent?.items.Remove(obj);
            obj.Parent = this;
            items.Add(obj);
        }

        internal void Remove(GoObject obj)
        {
            if (items.Remove(obj)) obj.Parent = null;
        }

        /// <summary>The union of the children's bounds; setting it moves the children by the offset.</summary>
        public override RectangleF Bounds
        {
            get
            {
                if (items.Count == 0) return bounds;
                RectangleF r = items[0].Bounds;
                foreach (GoObject o in items) r = RectangleF.Union(r, o.Bounds);
                return r;
            }
            set
            {
                RectangleF old = Bounds;
                float dx = value.X - old.X, dy = value.Y - old.Y;
                foreach (GoObject o in items)
                {
                    RectangleF b = o.Bounds;
                    b.Offset(dx, dy);
                    o.Bounds = b;
                }
                bounds = value;
            }
        }

        /// <summary>The deepest visible child under the point, or this group when none is.</summary>
        internal GoObject Pick(PointF p)
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                GoObject o = items[i];
                if (!o.Visible || !o.ContainsPoint(p)) continue;
                return o is GoGroup g ? g.Pick(p) : o;
            }
            return ContainsPoint(p) ? this : null;
        }

        public override void Paint(Graphics g, GoView view)
        {
            foreach (GoObject o in items)
            {
                if (o.Visible) o.Paint(g, view);
            }
        }

        public IEnumerator<GoObject> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
