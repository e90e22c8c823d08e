namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System.Collections.Generic;
    using SifApi.Core;

    /// <summary>
    /// The data table array.
    /// </summary>
    public class DataGroupTableArrayAdmin : IDataGroupTableArrayAdmin
    {
        /// <summary>
        /// Gets the data group table array.
        /// </summary>
        public List<IDataGroupTableArray> DataGroupTableNsobArray
        {
            get;
            private set;
        }
    }
}
