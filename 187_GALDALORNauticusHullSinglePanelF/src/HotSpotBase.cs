/*
 * Base class for all hot-spot kinds. It carries the name, design data, weld side, grid size nu by
 * nv, the element list and the results, and it can reorder its elements into grid order.
 */
using GALDALOR.Nauticus.Hull.SinglePanelFatigueModel.Enums;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace GALDALOR.Nauticus.Hull.SinglePanelFatigueModel
{
    public class HotSpotBase
    {
        /// <summary>
        /// The constructor does not create this, so ElementList is null until a reader or factory
        /// assigns it. SortElementList needs it non-null.
        /// </summary>
        private List<FEMFatigueElement> _elementList;
        public HotSpotBase()
        {
            // Type stays Undefined until a subclass constructor sets its own. Design life defaults
            // to 25 and the weld side to upper.
            Type              = FEMFatigueHotSpotType.Undefined;
            DesignLife        = 25d;
            SurfaceOfWeld     = Surface.upper;
        }

        public List<FEMFatigueElement> ElementList
        {
            get { return _elementList; }
            set { _elementList = value; }
        }
        [XmlAttribute]
        public string Name { get; set; }
        public string Description { get; set; }
        public FEMFatigueHotSpotType Type { get; set; }
        public double DesignLife { get; set; }
        public double TimeInCorrosiveEnvironment { get; set; }
        public double MinYieldStrength { get; set; }
        public double ElementWidth { get; set; }
        public int nu { get; set; }
        public int nv { get; set; }
        public Surface SurfaceOfWeld { get; set; }
        public double[] WeldNormalLineDirection_v0 { get; set; }
        public double[] WeldNormalLineDirection_v1 { get; set; }
        public SNCurveClass SNClass { get; set; }
        public int JointCategory { get; set; }

        public FEMFatigueResults Results { get; set; }

        

        public virtual void DeleteResults()
        {
            // The base version only drops Results. Because the method is virtual, a subclass can
            // clear more.
            Results = null;            
        }
   
        /// <summary>
        /// Sorts elements in ElementList: from (0, 0), (1, 0)... to (0, 1), (1, 1)...
        /// </summary>
        public void SortElementList()
        {
            // Elements are taken row by row with u running fastest. For nu 2 and nv 2 the order is
            // (0,0), (1,0), (0,1), (1,1). Each found element is removed from the old list, so a
            // second element at the same position is left over.
            List<FEMFatigueElement> newElementList = new List<FEMFatigueElement>();
            for (int v = 0; v < nv; v++)
            {
                for (int u = 0; u < nu; u++)
                {
                    FEMFatigueElement e = ElementList.Find(e => e.u == u && e.v == v);
                    if (e == null)
                        throw new Exception("Sorting of elements: Element u = " + u.ToString() + ", v = " + v.ToString() + "is missing.");

                    newElementList.Add(e);
                    ElementList.Remove(e);
                }
            }
            // Anything left over, such as a duplicate position or one outside the nu by nv grid,
            // throws here.
            if (ElementList.Count > 0)
                throw new Exception("Sorting of elements: All elements were not transferred to the new list.");

            ElementList = newElementList;
        }

    }
}
