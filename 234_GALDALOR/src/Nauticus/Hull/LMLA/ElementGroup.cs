using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.LMLA
{
    /// <summary>
    /// Elements within a box from Pmin to Pmax. The box is either given (a search bin) or spans
    /// the given elements; the tolerance widens it on every side.
    /// </summary>
    public class ElementGroup
    {
        private readonly double _tolerance;

        public ElementGroup(double tolerance) : this(new List<Element>(), tolerance)
        {
        }

        public ElementGroup(Vector pmin, Vector pmax, double tolerance)
        {
            Pmin = pmin;
            Pmax = pmax;
            _tolerance = tolerance;
            Elements = new List<Element>();
        }

        public ElementGroup(List<Element> elements, double tolerance)
        {
            _tolerance = tolerance;
            Elements = elements;
            Pmin = new Vector();
            Pmax = new Vector();
            if (elements.Count > 0)
            {
                Pmin = new Vector(double.MaxValue, double.MaxValue, double.MaxValue);
                Pmax = new Vector(double.MinValue, double.MinValue, double.MinValue);
                foreach (Element element in elements)
                {
                    Vector min, max;
                    element.GetBoundingBox(out min, out max);
                    Pmin.init(Math.Min(Pmin.x, min.x - tolerance), Math.Min(Pmin.y, min.y - tolerance), Math.Min(Pmin.z, min.z - tolerance));
                    Pmax.init(Math.Max(Pmax.x, max.x + tolerance), Math.Max(Pmax.y, max.y + tolerance), Math.Max(Pmax.z, max.z + tolerance));
                }
            }
        }

        public List<Element> Elements { get; private set; }

        public Vector Pmin { get; private set; }

        public Vector Pmax { get; private set; }

        /// <summary>
        /// True when the element's box overlaps the group box widened by the tolerance, fully or
        /// partly.
        /// </summary>
        public bool ElementInsideBoundingBox(Element element)
        {
            Vector min, max;
            element.GetBoundingBox(out min, out max);
            return min.x <= Pmax.x + _tolerance && max.x >= Pmin.x - _tolerance &&
                   min.y <= Pmax.y + _tolerance && max.y >= Pmin.y - _tolerance &&
                   min.z <= Pmax.z + _tolerance && max.z >= Pmin.z - _tolerance;
        }

        /// <summary>
        /// The first element of the group that the given (local) element maps onto; null when none.
        /// </summary>
        public Element FindMappedElement(Element element, double distTol, double angleTol)
        {
            return Elements.Find(e => element.ElementMaps(e, distTol, angleTol));
        }
    }
}
