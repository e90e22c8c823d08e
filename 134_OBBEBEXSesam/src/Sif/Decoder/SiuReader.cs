using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.Core;

// ReSharper disable IdentifierTypo
namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Inherits from BinaryReader and allows you to read SIF Units
    /// </summary>
    public sealed class SiuReader : BinaryReader
    {
        private readonly long _baseStreamLength;
        private readonly string _blanks8;

        /// <summary>
        /// Initializes a new instance of the <see cref="SiuReader"/> class.
        /// </summary>
        /// <param name="stream"></param>
        public SiuReader(Stream stream)
            : base(stream)
        {
            _baseStreamLength = BaseStream.Length;
            // Eight spaces, used to indent continuation lines of long text cards.
            _blanks8 = string.Empty.PadRight(8);
        }

        public bool FileTypeIsSiu()
        {
            var byteBuffer = ReadBytes(2); // First 2 characters indicate the type of the file
            // Returns true when fewer than 2 bytes could be read, since only a full 2-byte read is
            // checked.
            var result = !(BaseStream.Position == 2 && byteBuffer[0] != CoreDefinitions.GetFirstByteAtSiuFile()); // Var first should be 241
            BaseStream.Position = 0; // Set position to start of file
            return result;
        }

        public bool EndOfFile()
        {
            // Fewer than 2 bytes left means no further card header can be read.
            return (BaseStream.Position + 2 >= _baseStreamLength);
        }

        /// <summary>
        /// Read an SIF UNIT from StreamReader.
        /// The first two characters give the type of the file, SIF card image file codes 241 to 242
        /// ------------------------------
        /// SIF card image files code 241
        /// ------------------------------
        /// Read 2 bytes — byte 1= 241; byte 2 will give the number of bytes in the card image (excluding
        /// the first 2 bytes).
        /// Read 8 bytes with the name of the eight hollerith characters for exampleHPARAM4​If they are
        /// blank the data type has no name, otherwise the ASCII characters is returned.
        /// For every 8 bytes read 1 to 182 real values identifying SIF card type. This repeated until you
        /// read byte nr 2.
        /// Step 5 is not valid for Sesam Manager SIF files.
        /// </summary>
        /// <returns>TheCardImage</returns>
        public ISifCard ReadCard()
        {
            var data = new List<double>();
            var newCardType = false;
            var currentDataTypeName = string.Empty;

            while (BaseStream.Position + 2 <= _baseStreamLength)
            {
                var byteBuffer = ReadBytes(2); // First 2 characters indicate the type of the file

                // A position of 2 after the read means this is the file header, whose first byte
                // identifies the format.
                if (BaseStream.Position == 2 && byteBuffer[0] != CoreDefinitions.GetFirstByteAtSiuFile())
                { // Var first should be 241
                    throw new ApplicationException("SiuReader.ReadSiu - Unknown first byte = " + byteBuffer[0].ToString(CultureInfo.InvariantCulture));
                }

                // The final 2 bytes of the file must carry the end marker in their second byte.
                if (BaseStream.Position == _baseStreamLength && byteBuffer[1] != CoreDefinitions.GetLastByteAtSiuFile()) // Read the data card
                { // Var second should be 242
                    throw new ApplicationException("SiuReader.ReadSiu - Unknown last byte = " + byteBuffer[1].ToString(CultureInfo.InvariantCulture));
                }

                var numberOfBytesToRead = Convert.ToUInt16(byteBuffer[1]);

                // Fewer than 8 bytes cannot hold a name; this also stops at a trailing zero length
                // byte.
                if (numberOfBytesToRead > 7 && BaseStream.Position < _baseStreamLength)
                { // Make sure you don't read to far. On some files, the last byte was '0'.
                    var dataTypeName = (new string(ASCIIEncoding.ASCII.GetChars(ReadBytes(8)))).ToUpperInvariant().PadRight(8);

                    // A blank name means a continuation record whose values belong to the current
                    // card.
                    if (CoreDefinitions.IsBlank(dataTypeName))
                    {
                        ReadTheSingleData(numberOfBytesToRead, data);
                    }
                    else
                    {

                        if (newCardType)
                        {
                            // Steps back over the 2-byte header and 8-byte name just read so the
                            // next call starts at this new card.
                            BaseStream.Position -= 10;
                            return CreateSifCard(currentDataTypeName, data);
                        }

                        currentDataTypeName = dataTypeName;
                        newCardType = true;
                        var dataType = CoreDefinitions.GetCardType(dataTypeName);

                        ReadTheSingleData(numberOfBytesToRead, data);

                        // The end card is returned at once because nothing follows it.
                        if (currentDataTypeName == "IEND    ")
                        {
                            return CreateSifCard(currentDataTypeName, data);
                        }

                        // Text cards carry their text lines right after the values, so they are
                        // read and returned immediately.
                        if (data[0] > 0)
                        {
                            switch (dataType)
                            {
                                case CoreDefinitions.CardType.BASICTEXTCARD:
                                case CoreDefinitions.CardType.TDTEXTCARD:
                                    return ReadSifTextCard(dataType, dataTypeName, data);
                            }
                        }

                    }
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        ///  Read the whole SIF Unit from StreamReader
        ///  NB: This hasn't been proven to be a good way to read data, but it is suitable for testing. You might have to restructure things to read large files.
        /// </summary>
        /// <returns>List&lt;SifCard&gt;;TheCardImage </returns>
        public List<ISifCard> ReadSiu()
        {
            var localCardList = new List<ISifCard>();
            var data = new List<double>();
            var currentDataTypeName = string.Empty;

            while (BaseStream.Position + 2 <= _baseStreamLength)
            {
                var byteBuffer = ReadBytes(2); // First 2 characters indicate the type of the file

                if (BaseStream.Position == 2 && byteBuffer[0] != CoreDefinitions.GetFirstByteAtSiuFile())
                { // Var first should be 241
                    throw new ApplicationException("SiuReader.ReadSiu - Unknown first byte = " + byteBuffer[0].ToString(CultureInfo.InvariantCulture));
                }

                if (BaseStream.Position == _baseStreamLength && byteBuffer[1] != CoreDefinitions.GetLastByteAtSiuFile())
                { // Var second should be 242
                    throw new ApplicationException("SiuReader.ReadSiu - Unknown last byte = " + byteBuffer[1].ToString(CultureInfo.InvariantCulture));
                }

                var numberOfBytesToRead = Convert.ToUInt16(byteBuffer[1]);
                if (numberOfBytesToRead > 7 && BaseStream.Position < _baseStreamLength)
                { // Make sure you don't read to far. On some files the last byte was '0'.
                    var dataTypeName = (new string(ASCIIEncoding.ASCII.GetChars(ReadBytes(8)))).ToUpperInvariant().PadRight(8);
                    if (CoreDefinitions.IsBlank(dataTypeName))
                    {
                        ReadTheSingleData(numberOfBytesToRead, data);
                    }
                    else
                    {

                        // A card is only complete once the next named record or the end of the
                        // file is reached, so the previous one is added here.
                        if (currentDataTypeName != string.Empty)
                        {
                            localCardList.Add(CreateSifCard(currentDataTypeName, data));
                        }

                        currentDataTypeName = dataTypeName;
                        var dataType = CoreDefinitions.GetCardType(dataTypeName);

                        ReadTheSingleData(numberOfBytesToRead, data);

                        if (data[0] > 0)
                        {
                            switch (dataType)
                            {
                                case CoreDefinitions.CardType.BASICTEXTCARD:
                                case CoreDefinitions.CardType.TDTEXTCARD:
                                    localCardList.Add(ReadSifTextCard(dataType, dataTypeName, data));
                                    // An empty name keeps the text card from being added a second
                                    // time on the next named record.
                                    currentDataTypeName = string.Empty;
                                    break;
                            }
                        }

                    }
                }
                else
                {
                    break;
                }
            }

            // Only a trailing end card is emitted; any other card still pending when the loop
            // stops is dropped.
            if (currentDataTypeName == "IEND    ")
            {
                localCardList.Add(CreateSifCard(currentDataTypeName, data));
            }

            return localCardList;
        }

        private static ISifCard CreateSifCard(string currentDataTypeName, ICollection<double> data)
        {
            var sifCard = SifCardFactory.Create(currentDataTypeName);
            sifCard.SetData(data);
            // The list is shared across cards, so it is cleared after use; e.g. a count of 20
            // bytes reads (20 - 8) / 4 = 3 values.
            data.Clear();

            return sifCard;
        }

        private void ReadTheSingleData(ushort numberOfBytesToRead, ICollection<double> data)
        {
            // The count includes the 8 name bytes; each value is a 4-byte float.
            var numberOfVariablesToRead = (numberOfBytesToRead - 8) / 4;

            for (var i = 0; i < numberOfVariablesToRead; i++)
            { // 4 bytes is one varible as per doc.
                data.Add(ReadSingle());
            }
        }

        private ISifCard ReadSifTextCard(CoreDefinitions.CardType dataType, string dataTypeName, List<double> data)
        {
            var sifCard = SifCardFactory.Create(dataTypeName);
            sifCard.SetData(data);
            data.Clear();
            var dataStringList = new List<string>();

            if (dataType == CoreDefinitions.CardType.BASICTEXTCARD)
            { // ReadTheText
                // The third value gives the line count.
                var numberOfLines = Convert.ToInt32(sifCard.Data[2]);

                dataStringList.Add(ReadSifTextCardText(numberOfLines));
            }
            else
            { // TheText is longer than 72 characters
                var numberOfLines = Convert.ToInt32(sifCard.Data[2]);
                dataStringList.Add(ReadSifTdTextCardText(numberOfLines));
                var code2 = Convert.ToInt32(sifCard.Data[3]);

                // The fourth value divided by 100 gives the number of extra lines; e.g. 300 gives
                // 3.
                if (dataStringList.Count > 0 && code2 / 100 > 0)
                {
                    dataStringList.Add(ReadSifTdTextCardText(code2));
                }
            }

            sifCard.TextList = dataStringList;

            return sifCard;
        }

        private string ReadSifTdTextCardText(int code)
        {
            var localString = string.Empty;
            // The line count is the code divided by 100, so 250 reads 2 lines.
            localString += ReadSifTdTextCardTextBase(code / 100);
            return localString;
        }

        private string ReadSifTdTextCardTextBase(int numberOfLines)
        {
            // Every line, including the first, is indented by eight spaces.
            var localString = string.Empty + _blanks8;
            for (var i = 0; i < numberOfLines; i++)
            {
                var byteBuffer = ReadBytes(2); // Don't need the two first bytes for anything, and they are char and subChar.
                // The second byte of each line header gives the length of the line's text in
                // bytes.
                localString += new string(ASCIIEncoding.ASCII.GetChars(ReadBytes(byteBuffer[1])));
                if (i < numberOfLines - 1)
                {
                    localString += Environment.NewLine + _blanks8;
                }
            }

            return localString;
        }

        private string ReadSifTextCardText(int numberOfLines)
        {
            var localString = string.Empty;
            for (var i = 0; i < numberOfLines; i++)
            {
                var byteBuffer = ReadBytes(2); // Don't need the two first bytes for anything, and they are char and subChar.
                localString += new string(ASCIIEncoding.ASCII.GetChars(ReadBytes(byteBuffer[1])));
                if (i < numberOfLines - 1)
                {
                    localString += Environment.NewLine;
                }
            }

            return localString;
        }

    }
}
// ReSharper restore IdentifierTypo
