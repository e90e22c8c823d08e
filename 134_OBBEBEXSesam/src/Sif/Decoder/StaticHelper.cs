using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public static class StaticHelper
    {
        /// <summary>
        /// Every table is stamped with the merge file number and then re-keyed by merge order. Two
        /// identifiers with the same merge order make Add throw.
        /// </summary>
        public static SortedDictionary<int, IDataTypeTableLookUp<int>> GenerateTheSifMergeOrderToC(int mergeFileNumber, ISifModelFileAdapter model)
        {
            return GenerateTheSifMergeOrderToC(mergeFileNumber, model.TableLookUp);
        }

        public static SortedDictionary<int, IDataTypeTableLookUp<int>> GenerateTheSifMergeOrderToC(int mergeFileNumber, SortedDictionary<string, IDataTypeTableLookUp<int>> dataTableLookUp)
        {
            var sortedDictionary = new SortedDictionary<int, IDataTypeTableLookUp<int>>();
            foreach (var tableElement in dataTableLookUp)
            {
                tableElement.Value.SetMergeFileNumber(mergeFileNumber);
                sortedDictionary.Add(CoreDefinitions.GetSifDataTypeMergeOrder(tableElement.Key), tableElement.Value);
            }
            return sortedDictionary;
        }

        public static CoreDefinitions.SifFileType GetSifFileTypeTop(FileInfo fileInfo)
        {
            // The .SIN extension alone decides the type. Any other file is opened and its content
            // is checked for the SIU format.
            return fileInfo.Extension.ToUpperInvariant() == ".SIN"
                ? CoreDefinitions.SifFileType.SinType
                : GetSifFileType(fileInfo);
        }

        public static void WriteLookUpTable(TextWriter writer, ISifModelFileAdapter model)
        {
            writer.WriteLine("BEG--Tab Dimensions");
            foreach (var tableElement in model.TableLookUp)
            {
                writer.WriteLine(tableElement.Key.PadRight(8) + "   Count      = " + tableElement.Value.Count.ToString(CultureInfo.InvariantCulture));
                if (tableElement.Value.FirstIndex > 0)
                    writer.WriteLine("           FirstIndex = " + tableElement.Value.FirstIndex.ToString(CultureInfo.InvariantCulture));
                if (tableElement.Value.SecndIndex > 0)
                    writer.WriteLine("           SecndIndex = " + tableElement.Value.SecndIndex.ToString(CultureInfo.InvariantCulture));
                if (tableElement.Value.ThirdIndex > 0)
                    writer.WriteLine("           ThirdIndex = " + tableElement.Value.ThirdIndex.ToString(CultureInfo.InvariantCulture));
            }
            writer.WriteLine("END--Tab Dimensions");
        }

        /// <summary>
        /// This is after the 'DNVGLA'
        /// </summary>
        /// <returns></returns>
        // ReSharper disable once InconsistentNaming
        public static List<byte> GetStartBytes()
        {
            return new List<byte> { 3, 8, 0, 0 };
        }

        /// <summary>
        /// This is at the start of a new block within the SIN.
        /// </summary>
        /// <param name="nchar">Number of characters encoded in the datatype.</param>
        /// <param name="nword">Number of words encoded in the datatype.</param>
        /// <returns></returns>
        public static List<byte> GetNcharNwordBytes(int nchar, int nword)
        {
            var l = new List<byte>();
            // Packs both counts into one 32-bit word as nchar*256+nword, so nword must stay below
            // 256 for the fields to stay separate. Example: nchar 5 and nword 3 give 1283.
            l.AddRange(BitConverter.GetBytes(nchar * 256 + nword));
            return l;
        }

        /// <summary>
        /// Calculate the number of words used to represent the datatype
        /// based on the known number of characters encoded as four bytes
        /// for each character plus adding one for the nchar, nword
        /// as at least one uint32 is always used for this even for an
        /// empty string.
        /// </summary>
        /// <param name="nchar">Number of chars already incremented.</param>
        /// <returns>Number of words encoded in the SIN file.</returns>
        /// <remarks>
        ///
        /// In Fortran
        /// IF(MOD(ISDAT4,4).NE.0) THEN
        ///    INWRD = (ISDAT4+1)/4 + 1   ++
        ///   ELSE
        ///    INWRD = (ISDAT4+4)/4 + 1   ++
        /// END IF
        ///
        /// </remarks>
        public static int GetNwordFromNchar(int nchar)
        {
            // Integer division of (nchar-1)/4 plus 2. Examples: nchar 1..4 gives 2, 5..8 gives 3,
            // and nchar 0 gives 2 because C# division truncates toward zero.
            return ((nchar - 1) / 4) + 2;
        }

        public static string GetCleanString(string aString)
        {
            var s = string.Empty;
            var d = aString;
            // Characters above U+00FF have a nonzero high byte and are replaced by the configured
            // substitute character. Characters up to U+00FF are kept as they are.
            for (var i = 0; i < d.Length; i++)
            {
                var c = d[i];
                var alpha = BitConverter.GetBytes(c);
                if (alpha.Length > 1)
                {
                    if (alpha[1] == 0)
                        s += c.ToString();
                    else
                        s += SinDecoderLibOperation.GetLegalLineToWriteOption().ToString(); // to avoid '?'
                }
                else
                    s += c.ToString();
            }
            return s;
        }

        public static string[] SplitString(string text)
        {
            return text.Split(new[] {Environment.NewLine}, StringSplitOptions.None);
        }

        public static long GetBytesToRead(long i, long j, long k)
        {
            // each word is 8 bytes (uint64)
            return 8 * DataGroupTableDimensionHelpers.GetWordsToRead(i, j, k);
        }

        /// <summary>
        /// The byte address converter is of the form
        /// The imput address must be a multiple of 8.
        /// </summary>
        public static long GetValidConvertedAddressInverse(long newAddress, string message, string name)
        {
            // Rejects byte addresses that do not fall on a word boundary. Example: 16 gives word
            // 3, while 12 throws.
            if (newAddress % 8 == 0)
                return GetConvertedAddressInverse(newAddress);
            throw new ApplicationException(message + " cannot be computed because " + name + " % 8 != 0, " + name + " = " + newAddress.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The byte address converter is of the form.
        /// Note the input address is generally not a multiple of 8.
        /// </summary>
        /// <remarks>
        /// Examples
        /// 7 --> 8. 8 --> 8. 9 --> 16.
        /// </remarks>
        public static long GetValid8BytesAddressGivenTentativeAddress(long tentativeAddress)
        {
            var mod = tentativeAddress % 8;
            if (mod > 0)
                return tentativeAddress + 8 - mod;
            return tentativeAddress;
        }
        /// <summary>
        /// This method assumes the 8 bytes address is validated
        /// i.e. it is a multiple of 8. This must have been validated
        /// by the calling methods.
        /// Performance critical code.
        /// </summary>
        /// <param name="sinFileStream">the sin file stream.</param>
        /// <param name="value">The value to be written, this is always an 8 bytes value.</param>
        /// <param name="address">The integer address must be a multiple of 8 bytes</param>
        public static void WriteLongValueToAddressAtSinFile(Stream sinFileStream, long value, long address)
        {
            sinFileStream.Seek(address, SeekOrigin.Begin);
            sinFileStream.Write(BitConverter.GetBytes(value), 0, 8);
        }

        public static long ReadLongValueFromAddressAtSinFile(Stream sinFileStream, byte[] bytes, long address)
        {
            sinFileStream.Seek(address, SeekOrigin.Begin);
            sinFileStream.Read(bytes, 0, 8);
            return BitConverter.ToInt64(bytes, 0);
        }

        public static long ReadLongValueFromAddressAtSinFile(Stream sinFileStream, long address)
        {
            sinFileStream.Seek(address, SeekOrigin.Begin);
            var bytes = new byte[8];
            sinFileStream.Read(bytes, 0, 8);
            return BitConverter.ToInt64(bytes, 0);
        }

        public static long GetConvertedAddress(long address)
        {
            // One-based 8-byte word address to byte offset. Word 1 is offset 0, and word 3 is
            // offset 16.
            return (address - 1) * 8;
        }

        /// <summary>
        /// Must be a multiple of 8 bytes.
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static long GetConvertedAddressInverse(long address)
        {
            return address / 8 + 1;
        }

        public static long GetConvertedAddress32(long address)
        {
            // One-based 4-byte word address to byte offset. Word 3 is offset 8.
            return (address - 1) * 4;
        }

        public static long GetConvertedAddress2(long address)
        {
            // Zero-based variant: word 2 is offset 16. Its inverse truncates offsets that are not
            // multiples of 8.
            return address * 8;
        }

        public static long GetConvertedAddress2Inverse(long address)
        {
            return address / 8;
        }

        public static long GetConvertedAddress3(long address)
        {
            return (address - 1) * 4;
        }

        /// <summary>
        /// Convert an address to
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static long GetConvertedAddress3Inverse(long address)
        {
            // Byte offset to one-based 4-byte word address. Offset 8 is word 3.
            return address / 4 + 1;
        }

        /// <summary>
        /// Makes a unique long from an array of numbers.
        /// This is used for the ElementCard flags.
        /// See the Mathematical appendix of SIFDEF.DFD for the
        /// calculation.
        /// </summary>
        /// <param name="list">The array to process.</param>
        /// <param name="digits">Selects the offset applied to the result.</param>
        // ReSharper disable once InconsistentNaming
        public static long GetLexHash(int[] list, int digits = 1)
        {
            list[list.Length - 1] = list[list.Length - 1];
            var x = string.Empty;
            var b = false;
            // Joins the values with '.' and zero-pads the last one to eight digits. Example: {1,2}
            // becomes "1.00000002".
            for (var i = 0; i < list.Length; i++)
            {
                if (b)
                {
                    x += ".";
                }
                if (i == (list.Length - 1))
                    x += list[i].ToString().PadLeft(8, '0');
                else
                    x += list[i].ToString();

                if (!b)
                    b = true;
            }
            long temp = 1;
            long result = 0;
            // Reads the digits base 10 using their character codes: '0' is 48 and '.' is 46, not
            // their numeric values. A long string can overflow long without raising an error.
            for (var j = x.Length - 1; j >= 0; j--)
            {
                var d = Convert.ToByte(x[j]);
                result += (d * temp);
                temp *= 10;
            }
            switch (digits)
            {
                case 2:
                    return (result - 54133333329L) / 10000000L; // Integer part 10 bits
                case 3:
                    return (result - 5414133333328L) / 10000000L; // Integer part 10 bits
                case 4:
                    return (result - 5414133333329L) / 10000000L; // Integer part 10 bits
                default:
                    return result - 533333329L; // Integer part 10 bits
            }
        }

        /// <summary>
        /// Simple method to see if the given file is a SIU file or a formatted SIF file
        /// </summary>
        /// <param name="fileInfo"></param>
        /// <returns></returns>
        public static CoreDefinitions.SifFileType GetSifFileType(this FileInfo fileInfo)
        {
            // The reader is closed after the check, but an exception thrown by FileTypeIsSiu
            // leaves the file open.
            var r = new SiuReader(new StreamReader(fileInfo.FullName).BaseStream);
            var fileType = r.FileTypeIsSiu() ? CoreDefinitions.SifFileType.SiuType : CoreDefinitions.SifFileType.SifType;
            r.Close();
            return fileType;
        }

        public static int SetMax(int indexNew, int indexOld)
        {
            // -1 means no value yet, so the new index is taken as it is.
            if (indexOld == -1)
                return indexNew;
            return indexOld < indexNew ? indexNew : indexOld;
        }

        public static int SetMin(int indexNew, int indexOld)
        {
            if (indexOld == -1)
                return indexNew;
            return indexOld > indexNew ? indexNew : indexOld;
        }

        public static string GetTextData(List<ISifCard> data)
        {
            var s = string.Empty;
            foreach (var card in data)
            {
                if (CoreDefinitions.IsSifBasicTextDataType(card.Ident) ||
                    CoreDefinitions.IsSifTdTextDataType(card.Ident))
                {
                    foreach (var line in card.TextList)
                    {
                        s += line;
                        // The comparison is by value, so a line equal to the last line also gets
                        // no newline after it. The same applies to the card check below.
                        if (line != card.TextList.Last())
                        {
                            s += "\n";
                        }
                    }
                    // Cards are separated by a blank line. If the last card in the list is not a
                    // text card, a trailing blank line remains.
                    if (card != data.Last())
                    {
                        s += "\n";
                        s += "\n";
                    }
                }
            }
            return s;
        }

        public static string GetTextData(IEnumerable<string> data)
        {
            var s = string.Empty;
            var first = false;
            foreach (var line in data)
            {
                if (first)
                {
                    s += Environment.NewLine;
                    s += line;
                }
                else
                {
                    first = true;
                    s += line;
                }
            }
            return s;
        }

        public static double[] ConvertToArray(IReadOnlyCollection<ISifCard> data)
        {
            // The first element is the number of cards, followed by all the cards' Data values in
            // order.
            var list = new List<double> { data.Count };
            foreach (var card in data)
            {
                list.AddRange(card.Data);
            }
            return list.ToArray();
        }

        public static long GetNumberOfWordsToRead(IDataGroupTable dataGroupTable, out long idx1, out long idx2, out long idx3)
        {
            var allocatedDimension = dataGroupTable.AllocatedDimension;
            var assignedDimension = dataGroupTable.AssignedDimension;
            // When the two dimensions differ, the smaller extent is read on each axis, so reading
            // never goes past either bound.
            if (assignedDimension == allocatedDimension)
            {
                idx1 = assignedDimension.First;
                idx2 = assignedDimension.Second;
                idx3 = assignedDimension.Third;
            }
            else
            {
                idx1 = Math.Min(assignedDimension.First, allocatedDimension.First);
                idx2 = Math.Min(assignedDimension.Second, allocatedDimension.Second);
                idx3 = Math.Min(assignedDimension.Third, allocatedDimension.Third);
            }
            return DataGroupTableDimensionHelpers.GetWordsToRead(idx1, idx2, idx3);
        }

        public static long GetNumberOfWordsToReadAllocated(IDataGroupTable dataGroupTable)
        {
            // AllocatedDimension is the list of defined elements of a dataformat,
            // for instance ELEMIN (#2)       e=100,   p=0,   h=0
            // AssignedDimension is the dimension defined at the decoding of the defined dataformat,
            // for instance 100
            return DataGroupTableDimensionHelpers.GetWordsToRead(dataGroupTable.AllocatedDimension.First, dataGroupTable.AllocatedDimension.Second, dataGroupTable.AllocatedDimension.Third);
        }

        public static long GetNumberOfWordsToReadAllocated(IDataGroupTable dataGroupTable, out long idx1, out long idx2, out long idx3)
        {
            // AllocatedDimension is the list of defined elements of a dataformat,
            // for instance ELEMIN (#2)       e=100,   p=0,   h=0
            // AssignedDimension is the dimension defined at the decoding of the defined dataformat,
            // for instance 100
            idx1 = dataGroupTable.AllocatedDimension.First;
            idx2 = dataGroupTable.AllocatedDimension.Second;
            idx3 = dataGroupTable.AllocatedDimension.Third;
            return DataGroupTableDimensionHelpers.GetWordsToRead(idx1, idx2, idx3);
        }

        /// <summary>
        /// Often each card will contain exactly 4 values. However it is possible that the last card will have fewer numbers.
        /// In this case an array will be built that has leading
        /// and ending zero's so that the method is rotated in time by one position.
        /// For example PARMVALU is 81 -- the last element is 1 number, there are no zeros added to the front, but there is 3 at the end.
        /// This was done to make the elements easier to be "picked up" by the underlying software.
        /// Some datatypes need this operation others don't. Likewise this operation is usually performed when
        /// adding data, but like adding at the front, here sometimes it is not.
        /// </summary>
        public static double[] ResizeAndShiftRightIfNeeded(ISifCard sifCard)
        {
            return CoreDefinitions.IsLengthFirstDataType(sifCard.Ident.ToUpperInvariant().Trim()) ?
                sifCard.Data : CoreDefinitions.ResizeAndShiftRight(sifCard.Data);
        }

        public static double[] ResizeAndShiftRightIfNeeded(ISifCard sifCard, bool isLengthFirst)
        {
            return isLengthFirst ? sifCard.Data : CoreDefinitions.ResizeAndShiftRight(sifCard.Data);
        }
        public static double[] ResizeAndShiftLefttIfNeeded(ISifCard sifCard)
        {
            return CoreDefinitions.IsLengthFirstDataType(sifCard.Ident.ToUpperInvariant().Trim()) ?
                sifCard.Data : CoreDefinitions.ResizeAndShiftLeft(sifCard.Data);
        }

        public static IEnumerable<ISifCard> GetList(string name, ISifModelFileAdapter model)
        {
            // The count is narrowed to int and would overflow for counts above int.MaxValue.
            var count = (int)model.GetCount(name);
            return model.ReadAll(name, count);
        }

        /// <summary>
        /// Only the data in this method does not contain NExtraTableValues so this is reflected in
        /// the declared IDataGroupTable.
        /// </summary>
        public static SortedDictionary<string, IDataGroupTable> CreateDataGroupHeadAddresses(Stream sinFileStream, IUserDataTypes userDataTypes, out int diagnostic)
        {
            var dataGroups = new SortedDictionary<string, IDataGroupTable>();
            var headerReader = HeaderReaderFactory.Create();
            // A nonzero diagnostic, or a header without results, returns an empty dictionary.
            diagnostic = headerReader.DecodeSinHeader(ref sinFileStream);
            if (diagnostic == 0)
            {
                var pointerTable = PointerTableReaderFactory.Create();
                // There are no decoders if the RESULTS are not found
                if (headerReader.ResultsFound)
                {
                    pointerTable.Create(ref sinFileStream, headerReader.Results, headerReader.NSPI);
                    var dataGroupReader = DataGroupReaderFactory.Create();
                    // Read the user data groups into memory if it is available
                    // User data read at present is two file types, it is open to read
                    // any data in the future if required.
                    // When reading data not included in Sif API it should be read as plain text
                    return dataGroupReader.GetListOfUserSpecifiedDataOrAllData(ref sinFileStream, pointerTable.PointerTableArrays, userDataTypes, headerReader.NSPI);
                }
            }
            return dataGroups;
        }

        /// <summary>
        /// Skips header decoding, so the caller must provide the results list and NSPI taken from
        /// an already decoded header.
        /// </summary>
        public static SortedDictionary<string, IDataGroupTable> CreateDataGroupHeadAddresses(Stream sinFileStream, IUserDataTypes userDataTypes, List<IResultsHeader> adminResults, int nspi)
        {
            var pointerTable = PointerTableReaderFactory.Create();
            pointerTable.Create(ref sinFileStream, adminResults, nspi);
            var dataGroupReader = DataGroupReaderFactory.Create();
            // Read the user data groups into memory if it is available
            // User data read at present is two file types, it is open to read
            // any data in the future if required.
            // When reading data not included in Sif API it should be read as plain text
            return dataGroupReader.GetListOfUserSpecifiedDataOrAllData(ref sinFileStream, pointerTable.PointerTableArrays, userDataTypes, nspi);
        }
    }
}
