/*
 * Opens a model file and reads it card by card through the reader that matches its declared type.
 * The constructor picks one backend from SifFileType: a SifReader or SiuReader over the file's
 * stream, or, for SIN files, only a shared read-only FileStream exposed as SinFileStream. ReadCard
 * and EndOfFile forward to the chosen reader. Close and Dispose release it, with the type-specific
 * close running once.
 */
using System;
using System.IO;
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class SifModelReader : ISifModelReader
    {
        private readonly ISifReader _sifReader;
        private readonly SiuReader _siuReader;
        private readonly SifFileType _modelFileType;
        /// <summary>
        /// Starts true and is cleared by the first Dispose, so the type-specific close runs only
        /// once even when both Close and Dispose are called.
        /// </summary>
        private bool _isNotClosed;

        public SifModelReader(FileInfo modelFileInfo, SifFileType modelFileType = SifFileType.SifType)
        {
            _isNotClosed = true;
            _modelFileType = modelFileType;

            switch (_modelFileType)
            {
                case SifFileType.SifType:
                    _sifReader = new SifReader(new StreamReader(modelFileInfo.FullName).BaseStream);
                    break;
                case SifFileType.SinType:
                    SinFileStream = new FileStream(modelFileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    break;
                case SifFileType.SiuType:
                     _siuReader = new SiuReader(new StreamReader(modelFileInfo.FullName).BaseStream);
                    break;
                default:
                    // Any type other than the three handled ones fails here, before any file is
                    // opened.
                    throw new NotImplementedException("SifModelReader.SifModelReader -- Unknown SIF File Type = " + modelFileType.ToString());
            } 
        }

        public Stream SinFileStream { get; }

        public ISifCard ReadCard()
        {
            switch (_modelFileType)
            {
                case SifFileType.SifType:
                    return _sifReader.ReadCard();
                case SifFileType.SiuType:
                    return _siuReader.ReadCard();
            }

            // Reached for SIN files, which are read through SinFileStream rather than as cards.
            return null;
        }

        public bool EndOfFile
        {
            get
            {
                switch (_modelFileType)
                {
                    case SifFileType.SifType:
                        return _sifReader.EndOfFile;
                    case SifFileType.SiuType:
                        return _siuReader.EndOfFile();
                }

                // SIN files report end of file at once, so a loop on EndOfFile reads no cards from
                // them.
                return true;
            }
        }

        public void Close()
        {
            Dispose();
        }

        public void Dispose()
        {
            // The lock keeps two callers from both passing the _isNotClosed check and closing the
            // same reader twice.
            lock (this)
            {
                if (_isNotClosed)
                {
                    _isNotClosed = false;
                    switch (_modelFileType)
                    {
                        case SifFileType.SifType:
                            _sifReader?.Close();
                            break;
                        case SifFileType.SinType:
                            SinFileStream?.Close();
                            break;
                        case SifFileType.SiuType:
                            _siuReader?.Close();
                            break;
                    }
                }

                _siuReader?.Dispose();
                SinFileStream?.Dispose();
            }
        }
    }
}
