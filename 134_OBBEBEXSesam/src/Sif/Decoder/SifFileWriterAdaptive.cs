using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
// ReSharper disable ForCanBeConvertedToForeach

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Write sin file. Memories data already set at constructor.
    /// The file is allocated and created at the constructor. Data is provided by functions.
    /// The file is allocated and created here. 
    /// </summary>
    public class SifFileWriterAdaptive : ISifFileWriterAdaptive 
    {
        /// <summary>
        /// The super element which it is dealing with.
        /// </summary>
        private const int Iref = 1;
        /// <summary>
        /// defines a super element in the current sif file.
        /// </summary>
        private ISinWriter _currentSuperElement;

        /// <summary>
        /// Guards so tables and header are written only once across Dispose and DisposeNotClose.
        /// </summary>
        private bool _isNotClosed;

        private readonly SortedDictionary<int, ISinWriter> _listOfSinWriters =
            new SortedDictionary<int, ISinWriter>();

        /// <summary>
        /// Constructor based on an already open stream
        /// </summary>
        /// <param name="sinStream">The stream</param>
        /// <param name="maxDataBufferSize">Max number of byte used for buffering data</param>
        public SifFileWriterAdaptive(Stream sinStream, int maxDataBufferSize)
        {
            // Only super element 1 is ever created, so every call works on that one writer.
            _isNotClosed = true;
            var listOfSuperElements =
                new List<int>
                {
                    Iref
                };
            foreach (var i in listOfSuperElements)
            {
                var sinWriter = SinWriterFactory.Create(sinStream, maxDataBufferSize);
                sinWriter.BuildHeader(i);
                _listOfSinWriters.Add(i, sinWriter);
            }

            // With a single element the first writer is always the current one.
            _currentSuperElement = _listOfSinWriters.Values.First();
        }
        /// <summary>
        /// Update file data with this method.
        /// </summary>
        /// <param name="name">The data type name</param>
        /// <param name="tabRef">Tabulate reference</param>
        /// <param name="assumedCount">Set count, adjusting it if dimension is set while writing to file</param>
        /// <returns></returns>
        public bool CreateTab(string name, long[] tabRef, int assumedCount)
        {
            // Only the first three tab entries are used and cast to int; the array must have at
            // least three items.
            _currentSuperElement.AddDataTypeDimension(
                Iref,
                name.Trim().ToUpperInvariant(),
                assumedCount,
                (int)tabRef[0],
                (int)tabRef[1],
                (int)tabRef[2],
                true);
            return true;
        }

        /// <summary>
        /// Update file data with this method.
        /// </summary>
        /// <param name="name">Data type name</param>
        public int[] GetTab(string name)
        {
            return _currentSuperElement.GetDataTypeDimension(Iref, name.Trim().ToUpperInvariant());
        }

        /// <summary>
        /// Update file data with this method.
        /// </summary>
        /// <param name="name">Data type name</param>
        /// <param name="sifVal">Data</param>
        /// <param name="shiftRight">Indexes shifted or not</param> 
        public bool Write(string name, double[] sifVal, bool shiftRight)
        {
            // Names are trimmed and upper-cased so they match the padded card identifiers.
            _currentSuperElement.WriteDataType(name.Trim().ToUpperInvariant(), sifVal, shiftRight);
            return true;
        }

        /// <summary>
        /// Update file data with this method.
        /// </summary>
        /// <param name="name">Data type name</param>
        /// <param name="listOfData">Content of data and indexes</param>
        /// <param name="shiftRight">Indexes shifted or not</param> 
        public bool WriteData(string name, List<ISifCard> listOfData, bool shiftRight)
        {
            // The shiftRight argument is not passed on here.
            _currentSuperElement.WriteListOfDataTypes(name.Trim().ToUpperInvariant(), listOfData);
            return true;
        }

        /// <summary>
        /// Only basic text and TD text types are accepted; any other name throws.
        /// </summary>
        public bool WriteText(string name, long iref, List<string> sifText)
        {
            if (CoreDefinitions.IsSifBasicTextDataType(name))
            {
                _currentSuperElement.WriteTextDate(name.Trim().ToUpperInvariant(), iref, sifText);
                return true;
            }
            if (CoreDefinitions.IsSifTdTextDataType(name))
            {
                _currentSuperElement.WriteTdText(name.Trim().ToUpperInvariant(), iref, sifText);
                return true;
            }
            throw new ApplicationException(".WriteText -- Invoked for data type -- " + name.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Write to this sif file.
        /// </summary>
        /// <param name="filename">Sif name</param>
        public bool WriteSifFile(string filename)
        {
            // After this the writer is marked closed, so a later Dispose neither rewrites tables
            // nor closes the stream.
            DisposeNotClose();
            return _currentSuperElement.WriteSifFile(Iref, filename);
        }
        /// <summary>
        /// Close object and dispose.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        public bool WriteDate(string programName, string programVersion, string programReleaseDate)
        {
            // Version is padded to 9 and release date to 11 characters and joined into one field.
            var date = new Date(programName.Trim(), programVersion.Trim().PadRight(9)+programReleaseDate.Trim().PadRight(11));
            // Trim removes the padding, so the plain name "DATE" is checked; iref -1 is passed for
            // this entry.
            return WriteText("DATE    ".Trim(), -1, date.Strings.ToList());
        }

        /// <summary>
        /// Order matters: group tables and pointer table are written before the header, and the
        /// stream is closed last.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                if (_isNotClosed)
                {
                    _isNotClosed = false;
                    foreach (var vSinWriter in _listOfSinWriters)
                    {
                        vSinWriter.Value.WriteDataGroupTables();
                        vSinWriter.Value.WritePointerTable();
                        vSinWriter.Value.WriteHeader();
                        vSinWriter.Value.Close();
                        vSinWriter.Value.FileStream.Close();

                    }
                }
            }
        }

        /// <summary>
        /// Same finishing steps as Dispose but leaves the stream open for the following
        /// WriteSifFile.
        /// </summary>
        public void DisposeNotClose()
        {
            lock (this)
            {
                if (_isNotClosed)
                {
                    _isNotClosed = false;
                    foreach (var vSinWriter in _listOfSinWriters)
                    {
                        vSinWriter.Value.WriteDataGroupTables();
                        vSinWriter.Value.WritePointerTable();
                        vSinWriter.Value.WriteHeader();
                    }
                }
            }
        }
    }
}
