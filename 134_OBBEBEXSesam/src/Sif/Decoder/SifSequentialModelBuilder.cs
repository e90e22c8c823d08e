/*
 * Indexes a model in one sequential pass. Each non-null card from the reader is reduced to its
 * upper-cased identifier and a three-part index derived from its data. That pair is handed to a
 * bucket handler created for the user folder. Close and Dispose close that handler.
 */
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class SifSequentialModelBuilder : ISifModelBuilder
    {
        private readonly string _userFolder;
        private readonly ISifBucketHandler _bucketHandler;

        public SifSequentialModelBuilder(string userFolder)
        {
            _userFolder = userFolder;
            _bucketHandler = SifBucketHandlerFactory.Create(userFolder, 3, false);
        }

        public int CreateModel(ISifModelReader reader)
        {
            var index = default(ComparableTriplet<int>);

            while (reader.EndOfFile == false)
            {
                var sifCard = reader.ReadCard();

                if (sifCard != null)
                {
                    // Trimming and upper-casing put identifiers that differ only in spacing or
                    // case into the same bucket.
                    var ident = sifCard.Ident.Trim().ToUpperInvariant();

                    CoreDefinitions.GetSifDataPairsIndexInfo(
                        CoreDefinitions.IsSifDataType(ident),
                        ident, 
                        sifCard.Data, 
                        out index,
                        false,
                        false);
                    
                    // Only the three index parts are stored; the card's values themselves are not
                    // kept.
                    _bucketHandler.Add(ident, SifIndexFactory.Create(index.X, index.Y, index.Z));
                }
            }

            // Always returns 0; no count or status is reported.
            return 0;
        }

        public void Close()
        {
            _bucketHandler.Close();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
