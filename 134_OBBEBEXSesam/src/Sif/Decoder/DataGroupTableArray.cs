namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System;
    using System.Collections.Generic;
    using SifApi.Core;

    /// <summary>
    /// The data table array.
    /// </summary>
    public class DataGroupTableArray : IDataGroupTableArray
    {
        /// <summary>
        /// Gets the data group table array.
        /// </summary>
        public List<IHeaderData> DataGroupTableArrayBuffers
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the data group addresses.
        /// </summary>
        public List<long> DataGroupAddresses
        {
            // Absolute byte offsets of the group's records; GetAll reads them in this order.
            get;
            private set;
        }

        /// <summary>
        /// Gets the array data group table array index.
        /// </summary>
        public List<ISifIndex> ArrayDataSetArrayIndex
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the data set to index container
        /// </summary>
        public List<Tuple<int, int, int>> ArrayDataSetTripleIndex
        {
            // Triple index per data set, kept next to the ISifIndex forms.
            get;
            private set;
        }

        /// <summary>
        /// Gets the array keys.
        /// </summary>
        public List<ISifIndex> ArrayKeys
        {
            get;
            private set;
        }

    }
}
