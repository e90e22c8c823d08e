/*
 * Holds four public Item references for a line geometry, with no behaviour.
 */
using System.Xml.Serialization;
using log4net;

namespace GALDALOR.BRIX.BRUM
{
    public class Line : Geometry
    {
        public Item On;
        public Item Iwo;
        public Item Between;
        public Item And;

        public Line()
        {
        }
    }
}
