using System.IO;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// 2064 R IRS6-2		2064
    /// </summary>
    public class ResultFileAdapter : IResultFileAdapter
    {
        private Stream _sinFileStream;

        public IDataGroupReader DataGroupHeadAddresses { get; }

        /// <summary>
        /// This method is only for handling SIN Result files.
        /// </summary>
        /// <param name="sinFileStream"></param>
        public ResultFileAdapter(Stream sinFileStream)
        {
            // The stream is kept and later read from but never closed here; the caller owns it.
            _sinFileStream = sinFileStream;

            DataGroupHeadAddresses = new DataGroupReader();
        }

        /// <summary>
        /// GetDataGroupSetOfHeadAddresses.
        /// This is all what it is possible to reach with the result decoder without algorithmic overhead.
        /// </summary>
        public void GetDataGroupSetOfHeadAddresses()
        {
            // The header must be decoded first since it supplies NSPI and the result headers the
            // pointer tables are found from.
            IHeaderReader headerReader = new HeaderReader();
            headerReader.DecodeSinHeader(ref _sinFileStream);

            PointerTableReader pointerTableReader = new PointerTableReader();

            // Read the pointer table.
            if (headerReader.ResultsFound) // ((IHeaderAdmin)headerReader) is not null at this point
            {
                pointerTableReader.Create(ref _sinFileStream, headerReader.Results, headerReader.NSPI);
                DataGroupHeadAddresses.CreateSetOfOneSorted(ref _sinFileStream, pointerTableReader.PointerTableArrays, headerReader.NSPI);
            }
        }
    }
}
