namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using SifApi.Core;

    public class DataGroupReader : DataGroupAdmin, IDataGroupReader
    {
        /// <summary>
        /// Reads one map of tables per super element, keyed by its reference id;
        /// superElementReferenceId must hold at least as many ids as there are pointer tables.
        /// </summary>
        public SortedDictionary<int, SortedDictionary<string, IDataGroupTable>> GetListOfUserSpecifiedDataOrAllDataForAllSuperElements(ref Stream sinFileStream, List<int> superElementReferenceId,
            List<IPointerTableArray> pointerTableArrays, IUserDataTypes userDataTypes, int nspi)
        {
            SortedDictionary<int, SortedDictionary<string, IDataGroupTable>> superElementSet = new SortedDictionary<int, SortedDictionary<string, IDataGroupTable>>();
            int count = 0;
            foreach (var pointerTableArray in pointerTableArrays)
            {
                int key = superElementReferenceId[count++];
                // Each pointer table is wrapped in a list of one, which meets the single-table
                // check of the method called.
                var listOfUserData = this.GetListOfUserSpecifiedDataOrAllData(ref sinFileStream, new List<IPointerTableArray>() { pointerTableArray }, userDataTypes, nspi);
                // A repeated reference id throws, because SortedDictionary.Add refuses duplicate
                // keys.
                superElementSet.Add(key, listOfUserData);
            }

            return superElementSet;
        }

        /// <summary>
        /// Creates a sorted set with the key as name and this is used in small result files where, hence the retrieval of a specific data
        /// types is efficient 
        /// </summary>
        /// <param name="sinFileStream">contains the opened file stream</param>
        /// <param name="pointerTableArrays">list of pointer tables</param>
        /// <param name="nspi">Given the number of 4 byte word (nspi)</param>
        /// <returns>a sorted list of the name and the sorted data group data.</returns>
        public SortedDictionary<string, IDataGroupTable> GetListOfUserSpecifiedDataOrAllData(ref Stream sinFileStream, List<IPointerTableArray> pointerTableArrays,
            IUserDataTypes userDataTypes, int nspi)
        {
            // Only exactly one pointer table is accepted; any other count, including zero, throws
            // below.
            if (pointerTableArrays.Count == 1)
            {
                SortedDictionary<string, IDataGroupTable> setOfUserData = new SortedDictionary<string, IDataGroupTable>();
                // One buffer of the fixed table record length is reused for every record.
                byte[] dataReader = new byte[Decoder.DataGroupTable.Length];
                this.DataGroupTableSorted = new SortedDictionary<string, IDataGroupTable>();
                foreach (var pointerTableArray in pointerTableArrays)
                {
                    foreach (long address in pointerTableArray.PointerTableRecordArray)
                    {
                        Debug.Assert(sinFileStream != null, "sinFileStream != null");
                        sinFileStream.Seek(address, SeekOrigin.Begin);
                        sinFileStream.Read(dataReader, 0, dataReader.Length);
                        IDataGroupTable dataGroupTable = DataGroupTableFactory.Create(ref dataReader, nspi);
                        // Keys are trimmed and upper-cased here, while the other methods use the
                        // name as decoded.
                        string key = dataGroupTable.DataGroupName.Trim().ToUpperInvariant();
                        if (userDataTypes.HasUserSpecifiedDataTypes)
                        {
                            if (userDataTypes.IsUserSpecifiedDataType(key))
                            {
                                // Two records with the same key throw on Add.
                                setOfUserData.Add(key, dataGroupTable);
                            }
                        }
                        else
                        {
                            setOfUserData.Add(key, dataGroupTable);
                        }
                    }
                }

                return setOfUserData;
            }

            throw new System.ApplicationException("DataGroupReader.CreateSetOfOneSortedModelData - Did not find exactly one super element result set at the sin file - cannot continue"); 
        }

        /// <summary>
        /// This method reads model data type in the given sin file and adds the data to
        /// a list of <see cref="IDataGroupTable"/> and this method is used to count the 
        /// amount of nodes witin all of the elements
        /// </summary>
        /// <param name="sinFileStream">Contains the file stream of the sin file</param>
        /// <param name="pointerTableArrays">Contains a list of all pointer tables (all of the data groups adresses)</param>
        /// <param name="nspi">Contains the nspi value for the given sin file</param>
        /// <returns>Returns a <seealso cref="List{T}"/> (IDataGroupTable)<see cref="IDataGroupTable"/></returns>
        public List<IDataGroupTable> GetListOfModelData(ref Stream sinFileStream, List<IPointerTableArray> pointerTableArrays, int nspi)
        {
            if (pointerTableArrays.Count == 1)
            {
                List<IDataGroupTable> aSubList = new List<IDataGroupTable>();

                byte[] dataReader = new byte[Decoder.DataGroupTable.Length];
                // The sorted map is reset here although only the returned list is filled.
                this.DataGroupTableSorted = new SortedDictionary<string, IDataGroupTable>();
                foreach (var pointerTableArray in pointerTableArrays)
                {
                    foreach (long address in pointerTableArray.PointerTableRecordArray)
                    {
                        Debug.Assert(sinFileStream != null, "sinFileStream != null");
                        sinFileStream.Seek(address, SeekOrigin.Begin);
                        sinFileStream.Read(dataReader, 0, dataReader.Length);
                        IDataGroupTable dataGroupTable = DataGroupTableFactory.Create(ref dataReader, nspi);
                        // The name is used as decoded, without trimming or case folding.
                        string key = dataGroupTable.DataGroupName;
                        if (CoreDefinitions.IsSifModelDataType(key))
                        {
                            aSubList.Add(dataGroupTable);
                        }
                    }
                }

                return aSubList;
            }
            else
            {
                throw new System.ApplicationException("DataGroupReader.CreateSetOfOneSortedModelData - Did not find exacatly one super element result set at the sin file - cannot continue");
            }
        }

        /// <summary>
        /// Creates a list of list of <see cref="IDataGroupTable"/>
        /// </summary>
        /// <param name="sinFileStream">contains the opened file stream</param>
        /// <param name="pointerTableArrays">list of pointer tables</param>
        /// <param name="nspi">Given the number of 4 byte word (nspi)</param>
        public void Create(ref Stream sinFileStream, List<IPointerTableArray> pointerTableArrays, int nspi)
        {
            // Builds one list of tables per pointer table, keeping the order of both pointer
            // tables and addresses.
            byte[] dataReader = new byte[Decoder.DataGroupTable.Length];
            // Any earlier result is replaced, never merged.
            this.DataGroupTables = new List<List<IDataGroupTable>>();
            foreach (var pointerTableArray in pointerTableArrays)
            {
                List<IDataGroupTable> aSubList = new List<IDataGroupTable>();
                List<long> adresses = pointerTableArray.PointerTableRecordArray;
                foreach (long address in adresses)
                {
                    Debug.Assert(sinFileStream != null, "sinFileStream != null");
                    sinFileStream.Seek(address, SeekOrigin.Begin);
                    sinFileStream.Read(dataReader, 0, dataReader.Length);
                    aSubList.Add(DataGroupTableFactory.Create(ref dataReader, nspi));
                }

                this.DataGroupTables.Add(aSubList);
            }
        }

        /// <summary>
        /// Creates a <seealso cref="List{T}"/> of <seealso cref="IDataGroupTable"/>
        /// </summary>
        /// <param name="sinFileStream">contains the opened file stream</param>
        /// <param name="pointerTableArrays">list of pointer tables</param>
        /// <param name="nspi">Given the number of 4 byte word (nspi)</param>
        public void CreateOne(ref Stream sinFileStream, List<IPointerTableArray> pointerTableArrays, int nspi)
        {
            if (pointerTableArrays.Count == 1)
            {
                byte[] dataReader = new byte[Decoder.DataGroupTable.Length];
                // Replaces DataGroupTable with the tables of the single pointer table, in address
                // order.
                this.DataGroupTable = new List<IDataGroupTable>();
                foreach (var pointerTableArray in pointerTableArrays)
                {
                    foreach (long address in pointerTableArray.PointerTableRecordArray)
                    {
                        Debug.Assert(sinFileStream != null, "sinFileStream != null");
                        sinFileStream.Seek(address, SeekOrigin.Begin);
                        sinFileStream.Read(dataReader, 0, dataReader.Length);
                        this.DataGroupTable.Add(DataGroupTableFactory.Create(ref dataReader, nspi));
                    }
                }
            }
            else
            {
                throw new System.ApplicationException("DataGroupReader.CreateOne - Did not find exacatly one super element result set at the sin file - cannot continue");
            }
        }

        /// <summary>
        /// This function creates a data group table sorted with the key of the type of data used
        /// indicating that its just for 1 super element sets, hence this is used for transfers or small
        /// results files 
        /// </summary>
        /// <param name="sinFileStream">contains the opened file stream</param>
        /// <param name="pointerTableArrays">list of pointer tables</param>
        /// <param name="nspi">Given the number of 4 byte word (nspi)</param>
        public void CreateOneSorted(ref Stream sinFileStream, List<IPointerTableArray> pointerTableArrays, int nspi)
        {
            if (pointerTableArrays.Count == 1)
            {
                byte[] dataReader = new byte[Decoder.DataGroupTable.Length];
                this.DataGroupTableSorted = new SortedDictionary<string, IDataGroupTable>();
                foreach (var pointerTableArray in pointerTableArrays)
                {
                    foreach (long address in pointerTableArray.PointerTableRecordArray)
                    {
                        Debug.Assert(sinFileStream != null, "sinFileStream != null");
                        sinFileStream.Seek(address, SeekOrigin.Begin);
                        sinFileStream.Read(dataReader, 0, dataReader.Length);
                        IDataGroupTable dataGroupTable = DataGroupTableFactory.Create(ref dataReader, nspi);
                        // Keyed by the name as decoded; a repeated name throws on Add.
                        this.DataGroupTableSorted.Add(dataGroupTable.DataGroupName, dataGroupTable);
                    }
                }
            }
            else
            {
                throw new System.ApplicationException("DataGroupReader.CreateOneSorted - Did not find exactly one super element result set at the sin file - cannot continue");
            }
        }

        /// <summary>
        /// This function creates a data group table for just one super element set given the 
        /// <paramref name="sinFileStream"/> and <paramref name="pointerTableArrays"/> 
        /// </summary>
        /// <param name="sinFileStream">contains the opened file stream.</param>
        /// <param name="pointerTableArrays">contains the list of pointer tables</param>
        /// <param name="nspi">Given the number of 4 byte word (nspi)</param>
        public void CreateSetOfOneSorted(ref Stream sinFileStream, List<IPointerTableArray> pointerTableArrays, int nspi)
        {
            // Keeps only the data types chosen for reading from a result file, and only those with
            // something to read.
            if (pointerTableArrays.Count == 1)
            {
                byte[] dataReader = new byte[Decoder.DataGroupTable.Length];
                this.DataGroupTableSorted = new SortedDictionary<string, IDataGroupTable>();
                foreach (var pointerTableArray in pointerTableArrays)
                {
                    foreach (long address in pointerTableArray.PointerTableRecordArray)
                    {
                        Debug.Assert(sinFileStream != null, "sinFileStream != null");
                        sinFileStream.Seek(address, SeekOrigin.Begin);
                        sinFileStream.Read(dataReader, 0, dataReader.Length);
                        IDataGroupTable dataGroupTable = DataGroupTableFactory.Create(ref dataReader, nspi);
                        string key = dataGroupTable.DataGroupName;
                        bool hasDataType = true;
                        // Model types are checked against the model list for result files; every
                        // other type is checked against the result list.
                        if (CoreDefinitions.IsSifModelDataType(key))
                        {
                            if (!CoreDefinitions.IsModelDataTypesToReadFromResultFile(key))
                            {
                                hasDataType = false;
                            }
                        }
                        else
                        {
                            if (!CoreDefinitions.IsResultDataTypesToReadFromResultFile(key))
                            {
                                hasDataType = false;
                            }
                        }

                        if (hasDataType)
                        {
                            // Groups whose assigned dimensions give no words to read are left out
                            // of the map.
                            long bytes = DataGroupTableDimensionHelpers.GetWordsToRead(dataGroupTable.AssignedDimension.First, dataGroupTable.AssignedDimension.Second, dataGroupTable.AssignedDimension.Third);
                            if (bytes > 0)
                            {
                                this.DataGroupTableSorted.Add(key, dataGroupTable);
                            }
                        }
                    }
                }
            }
            else
            {
                throw new System.ApplicationException("DataGroupReader.CreateSetOfOneSorted - Did not find exacatly one super element result set at the sin file - cannot continue");
            }
        }
    }
}
