/*
 * Named group of node and element ids; SessionFileReader and SessionFileWriter keep each id range
 * as a start entry and an end entry at the same index in paired lists.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel
{
    public struct Groups
    {
        public string NAME;
        public IList<int> NODE1;
        public IList<int> NODE2;
        public IList<int> EID1;
        public IList<int> EID2;
    }
}
