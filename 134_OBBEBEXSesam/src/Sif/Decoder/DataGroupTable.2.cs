#region Usings

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using OBBEBEX.Sesam.SifApi.Core;

#endregion

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Describes one data group table header: its name, type code, field count, raw and converted
    /// table address, and the assigned and allocated dimensions. It is either decoded from a buffer
    /// or built from a lookup so a header can be written.
    /// </summary>
    public class DataGroupTable : IDataGroupTable, IHeaderData
    {
        /// <summary>
        /// Byte length of one table record on file; every reader allocates its record buffer with
        /// this size.
        /// </summary>
        public const int Length = 96;

        #region Constructors

        /// <summary>
        /// Constructor that creates the basic data when the heading is to be written.
        /// </summary>
        /// <param name="dataGroupName">the data type name.</param>
        /// <param name="tableLookUp">the data extracted from the input file used when creating. </param>
        public DataGroupTable(string dataGroupName, IDataTypeTableLookUp<int> tableLookUp)
        {
            DataGroupName = dataGroupName;
            DataGroupTableTypeDefinitionCode = (int)CoreDefinitions.GetSinDataTypeDefinitionCode(dataGroupName);
            DataGroupTypeCode = DataGroupTableTypeDecoder.GetIrec(DataGroupTableTypeDefinitionCode);
            NumberOfReferences = DataGroupTableTypeDecoder.GetNref(DataGroupTableTypeDefinitionCode);

            _dataGroupTableAddress = 0;
            RawDataGroupTableAddress = 0;
            _dataGroupTableLookUp = tableLookUp;

            // Codes 0, 20 and 40 carry a single dimension count; every other code stores one
            // assigned and allocated pair per reference.
            switch (DataGroupTableTypeDefinitionCode)
            {
                case 0: // IREC =FREE
                case 20: // IREC = TABL
                case 40: // IREC = BULK
                    AssignNonIndexDimensionalData();
                    break;
                default: // IREC = INDX, INDT etc.
                    AssignIndexDimensionalData();
                    break;
            }

            // Initial size estimate from the field count: 5 fields give 64, 7 give 80 and 9 give
            // 96, so each extra field pair adds 16 bytes. GetHeaderData overwrites this with the
            // real byte count.
            switch (NumberOfFields)
            {
                case 7:
                    SizeOfWrittenData = 80;
                    break;
                case 9:
                    SizeOfWrittenData = 96;
                    break;
                default:
                    SizeOfWrittenData = 64;
                    break;
            }

            // The assigned maxima start at zero and only grow through UpdateAssignedDimension.
            _firstAssignedIndex = _secndAssignedIndex = _thirdAssignedIndex = 0;
        }

        /// <summary> Class constructor for where the data group table is to be read. </summary>
        /// <param name="buffer">the buffer to be decoded.</param>
        /// <param name="nspi">describes the address values in the table.</param>
        public DataGroupTable(ref byte[] buffer, int nspi)
        {
            NSPI = nspi;

            // The name is read from bytes 4 to 11; the field count and type code start after it,
            // at offset 24 for NSPI 2 or 12 for NSPI 1.
            DataGroupName = CoreDefinitions.GetStringFromByteArray(buffer, 4, 8);
            // -1 marks a table that was read; NumberOfDataGroups is only filled in when the table
            // is built for writing.
            NumberOfDataGroups = -1;
            Create(buffer);
        }

        #endregion Constructors

        #region Public methods

        public List<byte> GetHeaderData()
        {
            var heading = new List<byte>();
            var startBytes = StaticHelper.GetStartBytes();
            heading.AddRange(startBytes);
            // The name is padded to 8 ASCII bytes so the fields after it stay at fixed offsets.
            heading.AddRange(Encoding.ASCII.GetBytes(DataGroupName.PadRight(8)));
            var missing = BitConverter.GetBytes(0);
            heading.AddRange(missing);
            heading.AddRange(missing);
            heading.AddRange(missing);
            heading.AddRange(BitConverter.GetBytes(NumberOfFields));
            heading.AddRange(BitConverter.GetBytes(DataGroupTableTypeDefinitionCode));
            // The raw address is written, not the converted one, so setting DataGroupTableAddress
            // before this call decides what reaches the file.
            heading.AddRange(BitConverter.GetBytes(RawDataGroupTableAddress));

            // The Data address is reset when a new heading is created; the above Raw address is the correct address
            Address = 0;

            // The dimension fields are 8-byte longs and follow the fixed fields. Their count must
            // match NumberOfFields, or readers using Create64 will go out of step.
            switch (DataGroupTableTypeDefinitionCode)
            {
                case 0: // IREC =FREE
                case 20: // IREC = TABL
                case 40: // IREC = BULK
                    AddDimensionsForNonIndexedTypes(heading);

                    break;
                default:
                    AddDimensionsForIndexedTypes(heading);
                    break;
            }

            // This property is only used in the write session. 
            SizeOfWrittenData = heading.Count;

            return heading;
        }

        #region IDataGroupTable implementation

        public int SizeOfWrittenData { get; private set; }

        public long Address { get; private set; }

        public IDataGroupTableDimension AllocatedDimension { get; set; }

        public IDataGroupTableDimension AssignedDimension { get; private set; }

        public string DataGroupName { get; }

        // "address_2" = Raw_Data_Table_Address
        public long DataGroupTableAddress
        {
            get => _dataGroupTableAddress;
            // Setting the converted address also recomputes the raw form, so the two values never
            // disagree.
            set
            {
                _dataGroupTableAddress = value;
                RawDataGroupTableAddress = StaticHelper.GetConvertedAddress2Inverse(_dataGroupTableAddress);
            }
        }

        // "definition_228" = Table_Type
        public long DataGroupTableTypeDefinitionCode { get; private set; }

        // "Irec" = Data_Group_Code = Table_Type % 10
        public long DataGroupTypeCode { get; private set; }

        public int NumberOfBytesDecoded { get; private set; }

        // "Nbaf + 3" = Number_Of_Entries
        public long NumberOfFields { get; private set; }

        // "address_1" = Raw_Data_Table_Address
        public long RawDataGroupTableAddress { get; private set; }

        // Nainc -- This property value can only be used in the write session. 
        public long NumberOfDataGroups { get; private set; }

        /// <summary>
        /// Called once for each group written. Non-indexed types count groups, while indexed types
        /// keep the largest index seen in each dimension. indexInfo needs as many entries as the
        /// field count implies, up to 3.
        /// </summary>
        public void UpdateAssignedDimension(int[] indexInfo)
        {
            switch (DataGroupTableTypeDefinitionCode)
            {
                case 0: // IREC =FREE
                case 20: // IREC = TABL
                case 40: // IREC = BULK
                    UpdateDimensionsForNonIndexedTypes(indexInfo);
                    break;
                default:
                    UpdateDimensionsForIndexedTypes(indexInfo);
                    break;
            }
        }

        #endregion IDataGroupTable implementation ends

        #endregion Public methods

        #region Private methods

        private readonly IDataTypeTableLookUp<int> _dataGroupTableLookUp;
        private long DimensionsOfTableAllocated { get; set; }
        private long DimensionsOfTableAssigned { get; set; }
        private long NumberOfReferences { get; }
        private int NSPI { get; }

        private long _dataGroupTableAddress;
        private int _firstAssignedIndex;
        private int _secndAssignedIndex;
        private int _thirdAssignedIndex;

        /// <summary>
        /// Non-indexed tables always use 5 fields, so one assigned and allocated pair follows the
        /// fixed header.
        /// </summary>
        private void AssignNonIndexDimensionalData()
        {
            NumberOfFields = 5;
            NumberOfDataGroups = _dataGroupTableLookUp.Count;

            DimensionsOfTableAssigned = 0;
            DimensionsOfTableAllocated = _dataGroupTableLookUp.Count;
        }

        /// <summary>
        /// Each reference adds an assigned and allocated pair, so 1, 2 or 3 references give 5, 7 or
        /// 9 fields. Unused indices count as 1 in the product: for example 4, 0 and 0 allocate 4
        /// groups, and 4, 3 and 0 allocate 12.
        /// </summary>
        private void AssignIndexDimensionalData()
        {
            NumberOfFields = 3 + NumberOfReferences * 2;
            NumberOfDataGroups = GetPositiveIndex(_dataGroupTableLookUp.FirstIndex)
                               * GetPositiveIndex(_dataGroupTableLookUp.SecndIndex)
                               * GetPositiveIndex(_dataGroupTableLookUp.ThirdIndex);

            DimensionsOfTableAssigned = _dataGroupTableLookUp.Count;
            DimensionsOfTableAllocated = NumberOfDataGroups;
        }

        private static long GetPositiveIndex(long idx) => idx > 0 ? idx : 1;

        private void UpdateDimensionsForNonIndexedTypes(int[] indexInfo)
        {
            // Increment the number of assigned groups when "allocated" dimension is used.
            if (NumberOfFields > 4)
            {
                DimensionsOfTableAssigned++;
            }
        }

        private void UpdateDimensionsForIndexedTypes(int[] indexInfo)
        {
            // The same field-count thresholds as AddDimensionsForIndexedTypes, so only the
            // dimensions that are written get tracked.
            if (NumberOfFields > 4)
            {
                _firstAssignedIndex = Math.Max(_firstAssignedIndex, indexInfo[0]);
            }

            if (NumberOfFields > 6)
            {
                _secndAssignedIndex = Math.Max(_secndAssignedIndex, indexInfo[1]);
            }

            if (NumberOfFields > 8)
            {
                _thirdAssignedIndex = Math.Max(_thirdAssignedIndex, indexInfo[2]);
            }
        }

        private void AddDimensionsForNonIndexedTypes(List<byte> list)
        {
            if (NumberOfFields > 4)
            {
                list.AddRange(BitConverter.GetBytes(DimensionsOfTableAssigned));
                list.AddRange(BitConverter.GetBytes(DimensionsOfTableAllocated));
            }
        }

        private void AddDimensionsForIndexedTypes(List<byte> list)
        {
            if (NumberOfFields > 4)
            {
                // Each pair is written as the assigned maximum followed by the allocated size from
                // the lookup, and is widened to 8 bytes.
                list.AddRange(BitConverter.GetBytes((long)_firstAssignedIndex));
                list.AddRange(BitConverter.GetBytes((long)_dataGroupTableLookUp.FirstIndex));
            }

            if (NumberOfFields > 6)
            {
                list.AddRange(BitConverter.GetBytes((long)_secndAssignedIndex));
                list.AddRange(BitConverter.GetBytes((long)_dataGroupTableLookUp.SecndIndex));
            }

            if (NumberOfFields > 8)
            {
                list.AddRange(BitConverter.GetBytes((long)_thirdAssignedIndex));
                list.AddRange(BitConverter.GetBytes((long)_dataGroupTableLookUp.ThirdIndex));
            }
        }

        private int _nextPosition;

        /// <summary>
        /// NSPI gives the word width of the header fields: 2 means 8-byte words and 1 means 4-byte
        /// words. Any other value throws.
        /// </summary>
        private void Create(byte[] buffer)
        {
            switch (NSPI)
            {
                case 2:
                    _nextPosition = 24;
                    Create64(buffer);
                    break;
                case 1:
                    _nextPosition = 12;
                    Create32(buffer);
                    break;
                default:
                    throw new ArgumentException("DataGroupTable.Create -- Unknown NSPI = " + NSPI.ToString(CultureInfo.InvariantCulture));
            }

            // Nbyt    = Nbof
            NumberOfBytesDecoded = _nextPosition;
        }

        /// <summary>
        /// Decodes the 64 bit data.
        /// </summary>
        /// <param name="buffer">the buffer which will be changed. </param>
        private void Create64(byte[] buffer)
        {
            // Nbaf = # of fields minus 3
            NumberOfFields = BitConverter.ToInt64(buffer, _nextPosition);
            _nextPosition += 8;

            DataGroupTableTypeDefinitionCode = BitConverter.ToInt64(buffer, _nextPosition);
            _nextPosition += 8;

            // decode the not yet decoded data---the table definition code has to be decoded.
            var dataGroupTableTypeDecoder = new DataGroupTableTypeDecoder(DataGroupTableTypeDefinitionCode);
            DataGroupTypeCode = dataGroupTableTypeDecoder.Irec;

            RawDataGroupTableAddress = BitConverter.ToInt64(buffer, _nextPosition);
            // The stored address is converted to a stream position; DataGroupTableArray seeks to
            // that value.
            _dataGroupTableAddress = StaticHelper.GetConvertedAddress2(RawDataGroupTableAddress);
            _nextPosition += 8;

            DimensionsOfTableAssigned = BitConverter.ToInt64(buffer, _nextPosition);
            _nextPosition += 8;

            DimensionsOfTableAllocated = BitConverter.ToInt64(buffer, _nextPosition);
            _nextPosition += 8;

            // decodes the indices in the data group table
            SetDimensions(buffer, dataGroupTableTypeDecoder);
        }

        /// <summary>
        /// Describes the information in the Data group table.
        /// </summary>
        private void Create32(byte[] buffer)
        {
            // Nbaf = # of fields minus 3
            NumberOfFields = BitConverter.ToInt32(buffer, _nextPosition);
            _nextPosition += 4;

            DataGroupTableTypeDefinitionCode = BitConverter.ToInt32(buffer, _nextPosition);
            _nextPosition += 4;

            // decode the not yet decoded data---the table definition code has to be decoded.
            var dataGroupTableTypeDecoder = new DataGroupTableTypeDecoder(DataGroupTableTypeDefinitionCode);
            DataGroupTypeCode = dataGroupTableTypeDecoder.Irec;

            RawDataGroupTableAddress = BitConverter.ToInt32(buffer, _nextPosition);
            _dataGroupTableAddress = StaticHelper.GetConvertedAddress2(RawDataGroupTableAddress);
            _nextPosition += 4;

            DimensionsOfTableAssigned = BitConverter.ToInt32(buffer, _nextPosition);
            _nextPosition += 4;

            DimensionsOfTableAllocated = BitConverter.ToInt32(buffer, _nextPosition);
            _nextPosition += 4;

            // decodes the indices in the data group table
            SetDimensions(buffer, dataGroupTableTypeDecoder);
        }

        /// <summary> Set the Dimensions. </summary>
        /// <param name="buffer">The buffer to be decoded.</param>
        /// <param name="dataGroupTableTypeDecoder">tableTypeDecoder.</param>
        private void SetDimensions(byte[] buffer, DataGroupTableTypeDecoder dataGroupTableTypeDecoder)
        {
            AllocatedDimension = new DataGroupTableDimension();
            AssignedDimension = new DataGroupTableDimension();

            // With 4 fields or fewer, no explicit index pairs follow, so the single assigned and
            // allocated values are split into digit groups by DimensionsToBeDecoded.
            if (NumberOfFields > 4)
            {
                // For Nref 2 or 3, explicit pairs are read only when the field count exceeds 5 or
                // 7. Otherwise the packed values are decoded. Other Nref values leave both
                // dimensions at zero.
                switch (dataGroupTableTypeDecoder.Nref)
                {
                    case 0: // 000 == con
                    case 1: // 001 == dat
                        DimensionsGiven(ref buffer);
                        break;
                    case 2: // 010 == ind
                            // 1 * 64 = 64
                            // plus remaining 4 headerfields (24 byte)
                        SetDimensions(buffer, dataGroupTableTypeDecoder, 5);
                        break;
                    case 3:
                        SetDimensions(buffer, dataGroupTableTypeDecoder, 7);
                        break;
                }
            }
            else
            {
                AllocatedDimension.DimensionsToBeDecoded(DimensionsOfTableAllocated, (int)dataGroupTableTypeDecoder.Nref);
                AssignedDimension.DimensionsToBeDecoded(DimensionsOfTableAssigned, (int)dataGroupTableTypeDecoder.Nref);
            }
        }

        /// <summary> Set the Dimensions. </summary>
        /// <param name="buffer">The buffer to be decoded.</param>
        /// <param name="dataGroupTableTypeDecoder">tableTypeDecoder.</param>
        /// <param name="numberOfFieldsNeeded">Needed number of field for the reference information found in the buffer.</param>
        private void SetDimensions(byte[] buffer, DataGroupTableTypeDecoder dataGroupTableTypeDecoder, int numberOfFieldsNeeded)
        {
            if (NumberOfFields > numberOfFieldsNeeded)
            {
                DimensionsGiven(ref buffer);
            }
            else
            {
                AllocatedDimension.DimensionsToBeDecoded(DimensionsOfTableAllocated, (int)dataGroupTableTypeDecoder.Nref);
                AssignedDimension.DimensionsToBeDecoded(DimensionsOfTableAssigned, (int)dataGroupTableTypeDecoder.Nref);
            }
        }

        /// <summary> Gets the dimensions for indexed type "dimensions". </summary>
        /// <param name="buffer">The buffer to be decoded.</param>
        private void DimensionsGiven(ref byte[] buffer)
        {
            if (NSPI == 2)
            {
                DimensionsGiven64(ref buffer);
            }
            else
            {
                DimensionsGiven32(ref buffer);
            }
        }

        /// <summary> Gets the dimensions for indexed type "dimensions". 64 bit version </summary>
        /// <param name="buffer">The buffer to be decoded.</param>
        private void DimensionsGiven64(ref byte[] buffer)
        {
            // In fact every dimension has to be set even if there are no explicit values given, because CloneDimension will not work.
            AssignedDimension.First = DimensionsOfTableAssigned;
            AllocatedDimension.First = DimensionsOfTableAllocated;

            // Each following dimension pair is read only when the field count shows it exists:
            // more than 5 for the second and more than 7 for the third.
            if (NumberOfFields <= 5)
            {
                return;
            }

            AssignedDimension.Second = BitConverter.ToInt64(buffer, _nextPosition);
            _nextPosition += 8;
            AllocatedDimension.Second = BitConverter.ToInt64(buffer, _nextPosition);
            _nextPosition += 8;

            if (NumberOfFields <= 7)
            {
                return;
            }

            AssignedDimension.Third = BitConverter.ToInt64(buffer, _nextPosition);
            _nextPosition += 8;
            AllocatedDimension.Third = BitConverter.ToInt64(buffer, _nextPosition);
            _nextPosition += 8;
        }

        /// <summary> Gets the dimensions for indexed type "dimensions". 32 bit version</summary>
        /// <param name="buffer">The buffer to be decoded.</param>
        private void DimensionsGiven32(ref byte[] buffer)
        {
            // In fact every dimension has to be set even if there are no explicit values given, because CloneDimension will not work.
            AssignedDimension.First = DimensionsOfTableAssigned;
            AllocatedDimension.First = DimensionsOfTableAllocated;

            // The same thresholds as DimensionsGiven64, but with 4-byte words.
            if (NumberOfFields <= 5)
            {
                return;
            }

            AssignedDimension.Second = BitConverter.ToInt32(buffer, _nextPosition);
            _nextPosition += 4;
            AllocatedDimension.Second = BitConverter.ToInt32(buffer, _nextPosition);
            _nextPosition += 4;

            if (NumberOfFields <= 7)
            {
                return;
            }

            AssignedDimension.Third = BitConverter.ToInt32(buffer, _nextPosition);
            _nextPosition += 4;
            AllocatedDimension.Third = BitConverter.ToInt32(buffer, _nextPosition);
            _nextPosition += 4;
        }

        #endregion Private methods
    }
}
