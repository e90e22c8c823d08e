/*
 * Decodes a SIN stream into data group tables for each superelement, keyed by superelement
 * reference and then by string. The constructor does all the work in one pass: it decodes the
 * header, collects each results header's superelement reference, reads pointer tables, then passes
 * these with the user data types to a data group reader. After construction, callers only read the
 * properties or look up one superelement.
 */
using OBBEBEX.Sesam.SifApi.Core;
using System.Collections.Generic;
using System.IO;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class SinSuperElementModelAdministrator : ISinSuperElementModelAdministrator
    {
        public List<int> SuperElementReferences { get; private set; }
        public SortedDictionary<int, SortedDictionary<string, IDataGroupTable>>
            DataGroupTablesForAllSuperElements { get; private set; }
        /// <summary>
        /// A missing reference gets a fresh empty dictionary that is not stored in
        /// DataGroupTablesForAllSuperElements, so the caller never gets null but changes to it are
        /// not kept.
        /// </summary>
        public SortedDictionary<string, IDataGroupTable>
            GetDataGroupTablesForASuperElement(int superElementReference)
        {
            if (!(DataGroupTablesForAllSuperElements.TryGetValue(superElementReference,
                out SortedDictionary<string, IDataGroupTable> sortedDictionaryOut)))
                sortedDictionaryOut =
                    new SortedDictionary<string, IDataGroupTable>();
            return sortedDictionaryOut;
        }
        public SinSuperElementModelAdministrator(Stream sinFileStream,
            IUserDataTypes userDataTypes)
        {
            CreateDataGroupHeadAddressesForAllSuperElements(sinFileStream,
                userDataTypes);
        }
        private void CreateDataGroupHeadAddressesForAllSuperElements
            (Stream sinFileStream, IUserDataTypes userDataTypes)
        {
            IHeaderReader headerReader = HeaderReaderFactory.Create();
            // The header must be decoded first, because ResultsFound, Results and NSPI below all
            // come from it.
            headerReader.DecodeSinHeader(ref sinFileStream);

            // This is set before the results check, so the list is empty, not null, when no
            // results are found.
            SuperElementReferences = new List<int>();
            IPointerTableReader pointerTableReader =
                PointerTableReaderFactory.Create();

            if(headerReader.ResultsFound)
            {
                foreach (IResultsHeader resultsHeader in headerReader.Results)
                {
                    SuperElementReferences.Add(resultsHeader.
                        SuperElementReferenceForThisSuperElement);
                }
                // Pointer tables must be built before the data group reader runs, since it takes
                // PointerTableArrays.
                pointerTableReader.Create(ref sinFileStream,
                    headerReader.Results, headerReader.NSPI);

                IDataGroupReader dataGroupReader = DataGroupReaderFactory.Create();
                DataGroupTablesForAllSuperElements = dataGroupReader
                    .GetListOfUserSpecifiedDataOrAllDataForAllSuperElements(
                    ref sinFileStream,
                    SuperElementReferences,
                    pointerTableReader.PointerTableArrays,
                    userDataTypes,
                    headerReader.NSPI);
            }
            else
            {
                // With no results, the map is empty, so every lookup by reference returns an empty
                // dictionary.
                DataGroupTablesForAllSuperElements =
                    new SortedDictionary<int, SortedDictionary<string, IDataGroupTable>>();
            }
        }
    }
}
