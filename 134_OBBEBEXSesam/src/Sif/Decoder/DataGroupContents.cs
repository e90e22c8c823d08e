namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using SifApi.Core;

    /// <summary>
    /// The data group contents.
    /// </summary>
    public static class DataGroupContents
    {
        /// <summary>
        /// Type code for records that hold a short float header followed by text lines.
        /// </summary>
        private const long TextDataGroupTypeCode = 4;

        /// <summary>
        /// Type code for records whose further parts sit elsewhere in the file, linked through an
        /// address stored 8 bytes before each part.
        /// </summary>
        private const long ChainedDataGroupTypeCode = 5;

        /// <summary>
        /// The get data group contents. This class reads all data given an address - this should mean only one element 
        /// e.g., one value and one vector.
        /// </summary>
        /// <param name="sinFileStream">The sin file stream</param>
        /// <param name="dataGroupTable">The data group table</param>
        /// <param name="position">The position</param>
        /// <param name="addChainedData">The add chained data.</param>
        /// <returns>
        /// The all contents of <see cref="DataGroupTable"/><see cref="List" />.
        /// </returns>
        public static List<ISifCard> GetAllFromPosition(ref Stream sinFileStream, IDataGroupTable dataGroupTable, long position, bool addChainedData = false)
        {
            // Reads one record at the given byte offset and returns one card, plus one card per
            // chained part when chains are followed.
            List<ISifCard> allContents = new List<ISifCard>();
            Debug.Assert(sinFileStream != null, "sinFileStream != null");
            // The stream must be placed on the record start, because every reader below reads from
            // the current position.
            sinFileStream.Seek(position, SeekOrigin.Begin);

            // Text groups never follow a chain here, even when addChainedData is true.
            if (dataGroupTable.DataGroupTypeCode == TextDataGroupTypeCode)
            {
                SetTextDataGroupContentsOnName(ref sinFileStream, dataGroupTable.DataGroupName, ref allContents);
            }
            else
            {
                SetDataGroupContentsOnName(ref sinFileStream, dataGroupTable.DataGroupName, ref allContents);
                if (addChainedData)
                {
                    // A chain is only followed for type code 5; for any other code the flag has no
                    // effect.
                    if (dataGroupTable.DataGroupTypeCode == ChainedDataGroupTypeCode)
                    {
                        GetChainedDataGroupContentsOnName(ref sinFileStream, dataGroupTable.DataGroupName,
                            ref allContents, position);
                    }
                }
            }

            return allContents;
        }

        /// <summary>
        /// This method is used to get all data from Sin File reader. Hence the list of positions are
        /// predetermind. Normally the number of data sets for eacj object of this group is known
        /// </summary>
        /// <param name="sinFileStream">Contains the sin file stream</param>
        /// <param name="dataGroupTable">Contains the table of data groups(like VERP, CMAT)</param>
        /// <param name="listOfPositions">List of positions in the file</param>
        /// <param name="sizeToRead">Size of this list</param>
        /// <param name="addChainedData">Adds chained data - where applicable</param>
        /// <returns>Returns a list of all contents of the data card of the given data groups from the file</returns>
        public static List<ISifCard> GetAllFromListOfPositions(ref Stream sinFileStream, IDataGroupTable dataGroupTable, long[] listOfPositions, long sizeToRead, bool addChainedData = false)
        {
            List<ISifCard> allContents = new List<ISifCard>();
            // sizeToRead may be smaller than the array, so trailing entries are left unread; it
            // must never exceed listOfPositions.Length.
            for (int i = 0; i < sizeToRead; i++)
            {
                Debug.Assert(sinFileStream != null, "sinFileStream != null");
                // Every record starts from its own absolute offset, so the reading order does not
                // depend on where the previous record ended.
                sinFileStream.Seek(listOfPositions[i], SeekOrigin.Begin);

                if (dataGroupTable.DataGroupTypeCode == TextDataGroupTypeCode)
                {
                    SetTextDataGroupContentsOnName(ref sinFileStream, dataGroupTable.DataGroupName, ref allContents);
                }
                else
                {
                    SetDataGroupContentsOnName(ref sinFileStream, dataGroupTable.DataGroupName, ref allContents);
                    if (addChainedData)
                    {
                        if (dataGroupTable.DataGroupTypeCode == ChainedDataGroupTypeCode)
                        {
                            // The chain is found from the record's own start, not from where its
                            // contents ended.
                            GetChainedDataGroupContentsOnName(ref sinFileStream, dataGroupTable.DataGroupName,
                                ref allContents, listOfPositions[i]);
                        }
                    }
                }
            }

            return allContents;
        }

        /// <summary>
        /// This method is used to get all data from Sin File reader. Hence the list of positions are
        /// predetermind. Normally the number of data sets for a given object of this group is known
        /// </summary>
        /// <param name="sinFileStream">Contains the sin file stream</param>
        /// <param name="dataGroupTable">Contains the table of data groups(like VERP, CMAT)</param>
        /// <param name="listOfPositions">List of positions in the file</param>
        /// <param name="addChainedData">Adds chained data - where applicable</param>
        /// <returns>Returns a list of all contents of the data card of the given data groups from the file</returns>
        /// <see cref="IEnumerable{T}"/>
        public static List<ISifCard> GetAllFromListOfPositions(ref Stream sinFileStream, IDataGroupTable dataGroupTable, IEnumerable<long> listOfPositions, bool addChainedData = false)
        {
            List<ISifCard> allContents = new List<ISifCard>();
            // Any enumerable works; positions are read in the order it yields them, and an empty
            // sequence gives an empty list.
            foreach (long position in listOfPositions)
            {
                Debug.Assert(sinFileStream != null, "sinFileStream != null");
                sinFileStream.Seek(position, SeekOrigin.Begin);

                if (dataGroupTable.DataGroupTypeCode == TextDataGroupTypeCode)
                {
                    SetTextDataGroupContentsOnName(ref sinFileStream, dataGroupTable.DataGroupName, ref allContents);
                }
                else
                {
                    SetDataGroupContentsOnName(ref sinFileStream, dataGroupTable.DataGroupName, ref allContents);
                    if (addChainedData)
                    {
                        if (dataGroupTable.DataGroupTypeCode == ChainedDataGroupTypeCode)
                        {
                            GetChainedDataGroupContentsOnName(ref sinFileStream, dataGroupTable.DataGroupName,
                                ref allContents, position);
                        }
                    }
                }
            }

            return allContents;
        }

        /// <summary>
        /// The get all card contents of a given data group given by the input data group table
        /// </summary>
        /// <param name="sinFileStream">Contains the file stream of the file that is read (these sin files are used for results as well as model transfers) </param>
        /// <param name="dataGroupTable">
        /// Contains the table containing the data group type of the cards to read (like "C0001"), the data group
        /// type code, e.g., (data = 3) for containing one value a vector or a matrix, (text = 4, data = 12) for
        /// a card containing text and a vector (data sets with text like names of properties (CMAT) material
        /// properties) - and (data = 5) for chained data e.g., CPOS (these contains additional vectors outside the
        /// standard set (e.g., the stored beam set </param>
        /// <param name="dataGroupTableArray">
        /// Contains the array data group tables, e.g., the addresses holding all of the
        /// addresses for the given object index (<see cref="DataGroupTableArray"/>) 
        /// </param>
        /// <returns>
        /// A list of all the contents like "all Verp contents". This list is used for searching, for example,
        /// if a given degree of freedom is not loaded for any load case to account for skipped plotting of
        /// the structure
        /// </returns>
        public static List<ISifCard> GetAll(ref Stream sinFileStream, IDataGroupTable dataGroupTable,
            ref IDataGroupTableArray dataGroupTableArray)
        {
            // Reads every address listed for the group; unlike the position-based readers, chained
            // groups are always followed here.
            long dataGroupTypeCode = dataGroupTable.DataGroupTypeCode;
            List<ISifCard> allContents = new List<ISifCard>();
            List<long> dataGroupAddresses = dataGroupTableArray.DataGroupAddresses;
            foreach (long dataGroupAddress in dataGroupAddresses)
            {
                Debug.Assert(sinFileStream != null, "sinFileStream != null");
                // Each address is an absolute byte offset in the sin file.
                sinFileStream.Seek(dataGroupAddress, SeekOrigin.Begin);

                if (dataGroupTypeCode == TextDataGroupTypeCode)
                {
                    SetTextDataGroupContents(ref sinFileStream, ref dataGroupTable, ref allContents);
                }
                else
                {
                    SetDataGroupContents(ref sinFileStream, ref dataGroupTable, ref allContents);
                    if (dataGroupTypeCode == ChainedDataGroupTypeCode)
                    {
                        GetChainedDataGroupContents(ref sinFileStream, ref dataGroupTable, ref allContents,
                            dataGroupAddress);
                    }
                }
            }

            return allContents;
        }


        /// <summary>
        /// The get cord data.
        /// </summary>
        /// <param name="sinFileStream">
        /// The sin file stream.
        /// </param>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="textData">
        /// The text data.
        /// </param>
        private static void GetCodedTextData(ref Stream sinFileStream, ref double[] data, out List<string> textData)
        {
            // data[2] and data[3] are coded as lines * 100 + characters per line; for example 305
            // means 3 lines of 5 characters.
            textData = new List<string>();

            int numberOfLines1 = (int) data[2];
            int numberOfParameters = numberOfLines1 / 100;
            // The parameter line block is read only when it holds exactly one line; with 0 or 2 or
            // more lines it is skipped.
            if (numberOfParameters == 1)
            {
                // Each line read here gets a prefix of 8 spaces in front of its characters.
                ReadCodedTextData(ref sinFileStream, textData, numberOfLines1, string.Empty.PadRight(8));
            }

            // The dimension lines are read after the parameter lines, because both blocks follow
            // each other in the stream.
            int numberOfLines2 = (int)data[3];
            int numberOfDimensions = numberOfLines2 / 100;
            if (numberOfDimensions > 0)
            {
                ReadCodedTextData(ref sinFileStream, textData, numberOfLines2, string.Empty.PadRight(8));
            }
        }

        /// <summary>
        /// The get next address.
        /// </summary>
        /// <param name="sinFileStream">
        /// The sin file stream.
        /// </param>
        /// <param name="nextFilePosition">
        /// The next file position.
        /// </param>
        /// <param name="buffer">
        /// The buffer.
        /// </param>
        /// <returns>
        /// The <see cref="long"/>.
        /// </returns>
        private static long GetNextAddress(ref Stream sinFileStream, long nextFilePosition, ref byte[] buffer)
        {
            // Moves the stream to nextFilePosition and reads 8 bytes there, so the caller has to
            // seek again before reading record data.
            Debug.Assert(sinFileStream != null, "sinFileStream != null");
            sinFileStream.Seek(nextFilePosition, SeekOrigin.Begin);
            sinFileStream.Read(buffer, 0, 8);
            // The address is decoded in the byte order of the host running the code.
            return BitConverter.ToInt64(buffer, 0);
        }

        /// <summary>
        /// The get text data.
        /// </summary>
        /// <param name="sinFileStream">
        /// The sin file stream.
        /// </param>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="textData">
        /// The text data.
        /// </param>
        /// <param name="firstCharacters">
        /// The first characters.
        /// </param>
        private static void GetTextData(ref Stream sinFileStream, ref double[] data, out List<string> textData, string firstCharacters)
        {
            textData = new List<string>();

            // For non-coded text records data[3] gives the line count and data[4] the characters
            // per line.
            int numberOfLines = (int)data[3];
            int numberOfBytes = (int)data[4];

            int numberOfWords = StaticHelper.GetNwordFromNchar(numberOfBytes);
            // Each line takes a whole number of 4-byte words on file, so the read length is
            // rounded up by the word count.
            int numberOfBytesToRead = numberOfWords * 4;

            FillTheTextData(sinFileStream, textData, firstCharacters, numberOfBytesToRead, numberOfLines, numberOfBytes);
        }

        /// <summary>
        /// The read text data.
        /// </summary>
        /// <param name="sinFileStream">
        /// The sin file stream.
        /// </param>
        /// <param name="textData">
        /// The text data.
        /// </param>
        /// <param name="codedName">
        /// The coded name.
        /// </param>
        /// <param name="firstCharacters">
        /// The first characters.
        /// </param>
        private static void ReadCodedTextData(ref Stream sinFileStream, List<string> textData, int codedName, string firstCharacters)
        {
            // Splits the coded value; for example 1208 gives 12 lines of 8 characters.
            int numberOfBytes = codedName % 100;
            int numberOfLines = codedName / 100;
            int numberOfWords = StaticHelper.GetNwordFromNchar(numberOfBytes);
            int numberOfBytesToRead = numberOfWords * 4;
            FillTheTextData(sinFileStream, textData, firstCharacters, numberOfBytesToRead, numberOfLines, numberOfBytes);
        }

        /// <summary>
        /// Reads the text data vector from the file strean into the sif card given by the
        /// <paramref name="textData"/> and the numberOfBytes. First chacaters are the name of a
        /// material or a special load (spesfied name instead of a three digit load or material number)
        /// </summary>
        /// <param name="sinFileStream">Contains the file stream</param>
        /// <param name="textData">Contains the text data card</param>
        /// <param name="lengthOfLines">Contains the length of the lines</param>
        /// <param name="numberOfLines">Contains the number of lines</param>
        /// <param name="numberOfBytes">Contains the number of bytes to read</param>
        /// <param name="firstCharacters">Special name string - used for loads and or material</param>
        private static void FillTheTextData(Stream sinFileStream, List<string> textData, string firstCharacters, int lengthOfLines, int numberOfLines, int numberOfBytes)
        {
            // The sizes are checked before anything is read, so a bad header throws without
            // consuming bytes or adding lines.
            long remainingBytes = sinFileStream.Length - sinFileStream.Position;
            // Each line needs room for its 4 leading bytes plus the characters, and all lines
            // together must fit in what is left of the stream.
            if (lengthOfLines < 0 || numberOfBytes < 0 || (numberOfBytes > 0 && (long)numberOfBytes + 4 > lengthOfLines) ||
                (numberOfLines > 0 && (long)numberOfLines * lengthOfLines > remainingBytes))
            {
                throw new InvalidDataException("DataGroupContents.FillTheTextData - Text record size does not match the sin file contents");
            }

            // One buffer is reused for every line; bytes past numberOfBytes + 4 are read but
            // ignored.
            byte[] buffer = new byte[lengthOfLines];
            for (int i = 0; i < numberOfLines; i++)
            {
                sinFileStream.Read(buffer, 0, lengthOfLines);
                // Characters start at byte 4 of each line, and each byte maps to one char, so
                // multi-byte text encodings are not decoded.
                string value = firstCharacters;
                for (int j = 0; j < numberOfBytes; j++)
                    value += ((char)buffer[j + 4]).ToString();
                textData.Add(value);
            }

        }

        /// <summary>
        /// Gets the data group contents. On the next position points to the next one to be sampled (7 double
        /// or ddcad)
        /// </summary>
        /// <param name="sinFileStream">Contains the file stream</param>
        /// <param name="dataGroupTable">Contains the data group table</param>
        /// <param name="allContents">Contains all of the contents read from the file</param>
        /// <param name="nextFilePosition">Contains the next position to be reads from</param>
        private static void GetChainedDataGroupContents(ref Stream sinFileStream, ref IDataGroupTable dataGroupTable,
            ref List<ISifCard> allContents, long nextFilePosition)
        {
            GetChainedDataGroupContentsOnName(ref sinFileStream, dataGroupTable.DataGroupName, ref allContents, nextFilePosition);
        }

        /// <summary>
        /// Gets the data group contents. On the next position points to the next one to be sampled (7 double
        /// or ddcad)
        /// </summary>
        /// <param name="sinFileStream">Contains the file stream</param>
        /// <param name="dataGroupName">Contains the data group name</param>
        /// <param name="allContents">Contains all of the contents read from the file</param>
        /// <param name="nextFilePosition">Contains the next position to be reads from</param>
        private static void GetChainedDataGroupContentsOnName(ref Stream sinFileStream, string dataGroupName,
            ref List<ISifCard> allContents, long nextFilePosition)
        {
            byte[] buffer = new byte[8];
            // The link to the next part is stored in the 8 bytes just before the record start.
            nextFilePosition -= 8;
            long nextAddress = GetNextAddress(ref sinFileStream, nextFilePosition, ref buffer);
            // The walk ends on a zero or negative link, either as read or after conversion.
            while (nextAddress > 0)
            {
                // Stored links are not byte offsets, so they are converted before seeking.
                nextAddress = StaticHelper.GetConvertedAddress3(nextAddress);
                if (nextAddress > 0)
                {
                    Debug.Assert(sinFileStream != null, "sinFileStream != null");
                    sinFileStream.Seek(nextAddress, SeekOrigin.Begin);
                    SetDataGroupContentsOnName(ref sinFileStream, dataGroupName, ref allContents);
                    // After a part is read, its own link sits 8 bytes before its start, which
                    // continues the chain.
                    nextAddress -= 8;
                    nextFilePosition = nextAddress;
                    nextAddress = GetNextAddress(ref sinFileStream, nextFilePosition, ref buffer);
                }
            }
        }

        /// <summary>
        /// The get float vector.
        /// </summary>
        /// <param name="sinFileStream">
        /// The sin file stream.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        private static double[] GetFloatVector(ref Stream sinFileStream)
        {
            byte[] buffer = new byte[4];
            // The first float of the record is its own length, counted with that length word
            // itself.
            sinFileStream.Read(buffer, 0, 4);
            float fromBytesVectorLength = BitConverter.ToSingle(buffer, 0);
            // The +1 allows for the length word already read; for example 24 bytes left allow a
            // length of up to 7.
            long maxVectorLength = (sinFileStream.Length - sinFileStream.Position) / 4 + 1;
            // The negated range test also rejects NaN, because every comparison with NaN is false.
            if (!(fromBytesVectorLength >= 1 && fromBytesVectorLength <= maxVectorLength))
            {
                throw new InvalidDataException("DataGroupContents.GetFloatVector - Vector length does not match the sin file contents");
            }

            int vectorLength = (int)fromBytesVectorLength;
            double[] floatData = new double[vectorLength];
            // Element 0 keeps the length, so the returned array has the same layout as the record
            // on file.
            floatData[0] = fromBytesVectorLength;

            // With a length of 7, six more floats (24 bytes) are read into elements 1 to 6.
            ReadFloatVector(ref sinFileStream, 1, vectorLength, ref floatData);

            return floatData;
        }

        /// <summary>
        /// The get float vector.
        /// </summary>
        /// <param name="sinFileStream">
        /// The sin file stream.
        /// </param>
        /// <param name="listLength">
        /// The vector length.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        private static double[] GetFloatVector(ref Stream sinFileStream, int listLength)
        {
            // Reads a header of fixed length that has no length word, filling the array from
            // element 0.
            double[] floatData = new double[listLength];
            ReadFloatVector(ref sinFileStream, 0, listLength, ref floatData);

            return floatData;
        }

        /// <summary>
        /// The read float vector.
        /// </summary>
        /// <param name="sinFileStream">
        /// The sin file stream.
        /// </param>
        /// <param name="start">
        /// The start.
        /// </param>
        /// <param name="listLength">
        /// The vector length.
        /// </param>
        /// <param name="floatVector">
        /// The float vector.
        /// </param>
        private static void ReadFloatVector(ref Stream sinFileStream, int start, int listLength, ref double[] floatVector)
        {
            byte[] buffer = new byte[4 * listLength];
            // Only listLength - start floats are read; the buffer's extra bytes stay unused.
            sinFileStream.Read(buffer, 0, 4 * (listLength - start));
            float[] floatvalues = new float[listLength - start];
            // BlockCopy reinterprets the raw bytes as floats in host byte order.
            Buffer.BlockCopy(buffer, 0, floatvalues, 0, 4 * (listLength - start));

            for (int i = start; i < listLength; i++)
                floatVector[i] = floatvalues[i - start];
        }

        /// <summary>
        /// Gets the data group contents. On the next position points to the next one to be sampled
        /// </summary>
        /// <param name="sinFileStream">Contains the file stream</param>
        /// <param name="dataGroupTable">Contains the <see cref="IDataGroupTable"/> (like "C0001")</param>
        /// <param name="allContents">Contains the data card of the given data set</param>
        private static void SetDataGroupContents(ref Stream sinFileStream, ref IDataGroupTable dataGroupTable,
            ref List<ISifCard> allContents)
        {
            SetDataGroupContentsOnName(ref sinFileStream, dataGroupTable.DataGroupName,
                    ref allContents);
        }

       /// <summary>
        /// The set floats data group contents on name.
        /// </summary>
        /// <param name="sinFileStream">
        /// Contains the file stream
        /// </param>
        /// <param name="dataGroupName">
        /// Contains the data group name
        /// </param>
        /// <param name="allContents">
        /// Contains the all data contents card
        /// </param>
        private static void SetDataGroupContentsOnName(ref Stream sinFileStream, string dataGroupName,
            ref List<ISifCard> allContents)
        {
            // Adds one numbers-only card per call, leaving the stream just after the vector.
            allContents.Add(SifCardFactory.Create(dataGroupName, GetFloatVector(ref sinFileStream)));
        }

        /// <summary>
        /// Expects that the sin file was opened earlier
        /// </summary>
        /// <param name="dataGroupTable">
        /// Contains information about the table of the given data group type
        /// </param>
        /// <param name="allContents">
        /// Contains the contents of the file for the given data group type
        /// </param>
        /// <param name="sinFileStream">
        /// Contains the file stream of the sin file
        /// </param>
        private static void SetTextDataGroupContents(ref Stream sinFileStream, ref IDataGroupTable dataGroupTable, ref List<ISifCard> allContents)
        {
            SetTextDataGroupContentsOnName(ref sinFileStream, dataGroupTable.DataGroupName, ref allContents);
        }
        
       /// <summary>
        /// Gets tehe text dat group content on name.
        /// </summary>
        /// <param name="sinFileStream">
        /// The sin file stream.
        /// </param>
        /// <param name="dataGroupName">
        /// The data group name.
        /// </param>
        /// <param name="allContents">
        /// The all contents.
        /// </param>
        private static void SetTextDataGroupContentsOnName(ref Stream sinFileStream, string dataGroupName,
            ref List<ISifCard> allContents)
        {
            // Names whose lengths come first use a 4-float header with coded line counts; the
            // others use a 5-float header with lines and characters in data[3] and data[4].
            bool isLengthCode = CoreDefinitions.IsLengthFirstDataType(dataGroupName);
            int numberOfParameters = isLengthCode ? 4 : 5;
            ISifCard card = SifCardFactory.Create(dataGroupName);
            // The header has no length word, so it is read as a fixed count of floats.
            double[] data = GetFloatVector(ref sinFileStream, numberOfParameters);
            card.SetData(data);
            if (isLengthCode)
            {
                // The text is read straight after the header, in the same stream position.
                GetCodedTextData(ref sinFileStream, ref data , out List<string> textData);
                card.TextList = textData;
                allContents.Add(card);
            }
            else
            {
                 GetTextData(ref sinFileStream, ref data, out List<string> textData, string.Empty);
                 card.TextList = textData;
                 allContents.Add(card);
            }
        }
    }
}
