/*
 * Turns an input or result file into lists of cards, one list per super element, choosing the
 * decoder by file extension. The text formats go through SifReader or SiuReader and come back as a
 * single list. Any other extension is read as a binary SIN file. Its header is decoded first, the
 * results feed PointerTableReader, the pointer arrays feed DataGroupReader, and
 * DataGroupTableAlgorithm builds the super elements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// ResultFileReader.
    /// </summary>
    public class ResultFileReader : IResultFileReader
    {
        /// <summary>
        /// SinFileInfo.
        /// </summary>
        private FileInfo SinFileInfo { get; }

        /// <summary>
        /// ResultFileReader.
        /// </summary>
        /// <param name="resultFileName"></param>
        public ResultFileReader(string resultFileName)
        {
            // FileInfo does not open the file, so a missing file only fails when Read opens it.
            SinFileInfo = new FileInfo(resultFileName);
        }

        /// <summary>
        /// Read.
        /// </summary>
        /// <param name="femOnSiu"></param>
        /// <param name="bResultReader"></param>
        /// <returns></returns>
        public List<List<ISifCard>> Read(bool femOnSiu = false, bool bResultReader = false)
        {
            // Extension matching ignores case, and no extension or an unrecognised one such as
            // .SIN falls through to the binary decoder.
            switch (SinFileInfo.Extension.ToUpperInvariant())
            {
                case ".FEM":
                    {
                        if (femOnSiu)
                        {
                            return ReadSiu();
                        }
                        return ReadSif();
                    }
                case ".SIF":
                    {
                        return ReadSif();
                    }
                case ".SIU":
                    {
                        return ReadSiu();
                    }
                default:
                    {
                        return ReadSin(bResultReader);
                    }
            }
        }

        public List<List<ISifCard>> ReadSifBasic(ISifReader reader)
        {
            var superElements = new List<List<ISifCard>>();
            List<ISifCard> cards = new List<ISifCard>();
            // Only cards from an IDENT card through the next IEND card are kept. Several such
            // blocks all land in the one list returned, which may be empty.
            var contentFound = false;

            while (!reader.EndOfStream)
            {
                ISifCard card = reader.ReadCard();
                // Padding to 8 before Contains lets a bare "ident" match "IDENT   ", while
                // "IDENTX" does not. The test runs before the add, so the IDENT card itself is
                // kept.
                if (card.Ident.ToUpperInvariant().PadRight(8).Contains("IDENT   "))
                {
                    contentFound = true;
                }

                // Set SIF format if card is format...
                CheckFormat(reader, card);

                if (contentFound)
                {
                    cards.Add(card);
                }

                // This test runs after the add, so the IEND card is kept and the next card is
                // dropped unless it is another IDENT.
                if (card.Ident.ToUpperInvariant().PadRight(8).Contains("IEND    "))
                {
                    contentFound = false;
                }
            }

            superElements.Add(cards);

            return superElements;
        }

        /// <summary>
        /// Decode SIF using reader instance.
        /// </summary>
        /// <returns></returns>
        private List<List<ISifCard>> ReadSif()
        {
            using (StreamReader streamReader = new StreamReader(SinFileInfo.FullName))
            {
                // Disposing the StreamReader closes the file only after ReadSifBasic has read to
                // the end of the stream.
                return ReadSifBasic(new SifReader(streamReader.BaseStream));
            }
        }

        /// <summary>
        /// Decode SIU using reader instance.
        /// </summary>
        /// <returns></returns>
        private List<List<ISifCard>> ReadSiu()
        {
            using (StreamReader streamReader = new StreamReader(SinFileInfo.FullName))
            {
                // SIU output is always wrapped as a single super element.
                var localCards = new SiuReader(streamReader.BaseStream).ReadSiu();
                return new List<List<ISifCard>> { localCards };
            }
        }

        /// <summary>
        /// Decode SIN using reader instance.
        /// </summary>
        /// <param name="bResultReader"></param>
        /// <returns></returns>
        private List<List<ISifCard>> ReadSin(bool bResultReader = false)
        {
            using (StreamReader streamReader = new StreamReader(SinFileInfo.FullName))
            {
                Stream sinFileStream = streamReader.BaseStream;

                IHeaderReader headerReader = new HeaderReader();
                // The header is decoded first because it supplies ResultsFound, the results list
                // and the NSPI used by every later step.
                headerReader.DecodeSinHeader(ref sinFileStream);

                PointerTableReader pointerTableReader = new PointerTableReader();
                IDataGroupReader dataGroupReader = new DataGroupReader();

                if (headerReader.ResultsFound)
                {
                    // Pointer tables come before data groups because their arrays give the
                    // addresses the data group reader seeks to.
                    pointerTableReader.Create(ref sinFileStream, headerReader.Results, headerReader.NSPI);
                    dataGroupReader.Create(ref sinFileStream, pointerTableReader.PointerTableArrays, headerReader.NSPI);
                }


                if (headerReader.ResultsFound) // ((IHeaderAdmin)headerReader) is not null at this point.
                {
                    var superElements = DataGroupTableAlgorithm.BuildSuperElementsToOneList(ref sinFileStream, dataGroupReader.DataGroupTables, bResultReader);

                    sinFileStream.Close();

                    return superElements;
                }

                // A file without results yields an empty list, not null.
                sinFileStream.Close();
                return new List<List<ISifCard>>();
            }
        }

        /// <summary>
        /// CheckFormat.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="card"></param>
        private static void CheckFormat(ISifReader reader, ISifCard card)
        {
            // FORMAT24 is tested first, and the value set on the reader stays in force for the
            // cards read after it.
            if (card.Ident.ToUpperInvariant().PadRight(8).Contains("FORMAT24"))
            {
                reader.Format = "FORMAT24";
            }
            else if (card.Ident.ToUpperInvariant().PadRight(8).Contains("FORMAT16"))
            {
                reader.Format = "FORMAT16";
            }
        }
    }
}
