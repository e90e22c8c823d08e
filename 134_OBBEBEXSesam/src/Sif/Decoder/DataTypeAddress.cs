/*
 * Holds a list of addresses, which stays null until it is assigned.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class DataTypeAddress
    {
        public List<long> AddressList;

        public DataTypeAddress() {}
    }
}
