// Stand-in for Northwoods GoDiagram (Northwoods.Go, WinForms diagrams): the document and its layers, written
// from their callers. A document holds top-level objects in layers; links go to the default layer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Northwoods.Go
{
    public class GoLayer : IEnumerable<GoObject>
    {
        private readonly List<GoObject> objects = new List<GoObject>();

        internal GoLayer(GoDocument document)
        {
            Document = document;
        }

        public GoDocument Document { get; private set; }

        /// <summary>Adds a top-level object; an object already in this layer stays where it is.</summary>
        public void Add(GoObject obj)
        {
            if (obj.Layer == this) return;
            obj.Layer?.Remove(obj);
            obj.Layer = this;
            objects.Add(obj);
            Document.RaiseChanged();
        }

        internal void Remove(GoObject obj)
        {
            if (!objects.Remove(obj)) return;
            obj.Layer = null;
            Document.RaiseChanged();
        }

        internal void Clear()
        {
            foreach (GoObject o in objects) o.Layer = null;
            objects.Clear();
        }

        public IEnumerator<GoObject> GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class GoDocument
    {
        private readonly List<GoLayer> layers = new List<GoLayer>();

        public GoDocument()
        {
            DefaultLayer = new GoLayer(this);
            layers.Add(DefaultLayer);
            LinksLayer = DefaultLayer;
        }

        /// <summary>Raised when objects are added to or removed from the document.</summary>
        internal event EventHandler Changed;

        public IEnumerable<GoLayer> Layers
        {
            get { return layers.AsReadOnly(); }
        }

        internal GoLayer DefaultLayer { get; private set; }
        public GoLayer LinksLayer { get; private set; }

        public void Add(GoObject obj)
        {
            DefaultLayer.Add(obj);
        }

        public void Clear()
        {
            foreach (GoLayer layer in layers) layer.Clear();
            RaiseChanged();
        }

        /// <summary>The area from the origin (or the leftmost/topmost object, when further out) to every object.</summary>
        internal RectangleF Bounds
        {
            get
            {
                RectangleF r = RectangleF.Empty;
                foreach (GoLayer layer in layers)
                {
                    foreach (GoObject o in layer) r = RectangleF.Union(r, o.Bounds);
                }
                return r;
            }
        }

        public SizeF Size
        {
            get { return Bounds.Size; }
        }

        internal void RaiseChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
