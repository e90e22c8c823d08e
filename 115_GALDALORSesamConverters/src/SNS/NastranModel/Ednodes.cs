/*
 * Plain struct holding two lists of integer node numbers, NODE1 and NODE2.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel
{
    public struct Ednodes
    {
        public List<int> NODE1;
        public List<int> NODE2;
    }
}
