/*
 * Owns the index scratch file and the single stream that both a BinaryWriter and a BinaryReader
 * wrap, so every read or write moves the position the other one uses. Records are index fields
 * written by ISifIndex followed by a 64-bit position; lookups seek to a bucket's start and scan
 * its records one by one, returning -1 when no index matches. For repeated indices, a lookup also
 * reports where the matched position field lies, so that
 * UpdatePositionForLinkedDataWithRepeatedIndex can later overwrite it in place. Close and Dispose
 * share one guarded teardown, and unless debugging is requested the file is deleted when the
 * stream closes.
 */
using OBBEBEX.Sesam.SifApi.Core;
using System;
using System.IO;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// BucketFileOneBase using only two bucket files
    /// </summary>
    public class BucketFileOneBase : IDisposable
    {
        /// <summary>
        /// Stream for buckets
        /// </summary>
        protected readonly Stream BucketStream;
        /// <summary>
        /// BinaryWriter for buckets
        /// </summary>
        protected readonly BinaryWriter BinaryBucketWriter;
        /// <summary>
        /// BinaryReader for buckets
        /// </summary>
        protected readonly BinaryReader BinaryBucketReader;

        /// <summary>
        /// Cleared on the first Dispose so that later Close or Dispose calls do nothing.
        /// </summary>
        private bool _isNotClosed;

        /// <summary>
        /// BucketFileBase constructor
        /// </summary>
        /// <param name="fileNameBucket">Bucket filename</param>
        /// <param name="dontDeleteScratchFiles">Files are not deleted (clean to be used for debugging), false by default</param>
        public BucketFileOneBase(string fileNameBucket, bool dontDeleteScratchFiles = false)
        {
            _isNotClosed = true;

            FileInfo infoBucket = new FileInfo(fileNameBucket);
            FileHelper.FileCleanUp(infoBucket);

            // With DeleteOnClose the file disappears once the stream is disposed; with
            // dontDeleteScratchFiles it stays on disk for inspection.
            BucketStream = dontDeleteScratchFiles
                ? new FileStream(infoBucket.FullName, SinDecoderLibOperation.FileStreamFileMode, SinDecoderLibOperation.FileStreamFileAccess,
                    SinDecoderLibOperation.FileStreamFileShare, SinDecoderLibOperation.FileStreamBufferSize) // File is not deleted -- for debugging
                : new FileStream(infoBucket.FullName, SinDecoderLibOperation.FileStreamFileMode, SinDecoderLibOperation.FileStreamFileAccess,
                    SinDecoderLibOperation.FileStreamFileShare, SinDecoderLibOperation.FileStreamBufferSize, FileOptions.DeleteOnClose);
            // Both wrappers share BucketStream and its position, so callers must seek before
            // reading if anything was written in between.
            BinaryBucketWriter = new BinaryWriter(BucketStream);
            BinaryBucketReader = new BinaryReader(BucketStream);
        }

        /// <summary>
        /// Close streams only -- delete files
        /// </summary>
        public void Close()
        {
            // Same as Dispose, so the object cannot be used after Close.
            Dispose();
        }

        /// <summary>
        /// GetPositionForLinkedDataWithRepeatedIndex
        /// </summary>
        /// <param name="startPositionAtFile"></param>
        /// <param name="numberOfEntriesInBucket"></param>
        /// <param name="iSifIndex"></param>
        /// <param name="storagePositionForNewPosition"></param>
        public long GetPositionForLinkedDataWithRepeatedIndex(long startPositionAtFile, int numberOfEntriesInBucket, ISifIndex iSifIndex,
            out long storagePositionForNewPosition)
        {
            // -1 means not found, both for the result and for the out value, including when the
            // bucket is empty.
            long retPos = -1;
            storagePositionForNewPosition = -1;

            if (numberOfEntriesInBucket > 0)
            {
                BucketStream.Seek(startPositionAtFile, SeekOrigin.Begin);

                for (int ii = 0; ii < numberOfEntriesInBucket; ii++)
                {
                    // The comparison reads the index fields from the stream, so on a miss the
                    // following ReadInt64 steps over that record's position and lands on the next
                    // record.
                    if (iSifIndex.ReadIndexAndCompare(BinaryBucketReader))
                    {
                        // Taken before the position is read, so it is the offset of the matched
                        // record's 64-bit field; if ReadIndexAndCompare consumes one 4-byte index
                        // and the bucket starts at 100, a match on the second record gives 100 +
                        // 12 + 4 = 116.
                        storagePositionForNewPosition = GetNextFilePosition();
                        retPos = BinaryBucketReader.ReadInt64(); //long
                        break;
                    }
                    else
                    {
                        BinaryBucketReader.ReadInt64(); //long
                    }
                }
            }

            return retPos;
        }

        /// <summary>
        /// WriteId
        /// </summary>
        /// <param name="iSifIndex"></param>
        /// <param name="position"></param>
        public void WriteId(ISifIndex iSifIndex, long position)
        {
            // Writes a full record at the current stream position.
            iSifIndex.WriteIndex(BinaryBucketWriter);

            BinaryBucketWriter.Write(position);
        }

        /// <summary>
        /// GetNextFilePosition
        /// </summary>
        /// <returns></returns>
        public long GetNextFilePosition()
        {
            // Reflects reads and writes alike, because both share the stream.
            return BucketStream.Position;
        }

        /// <summary>
        /// UpdatePositionForLinkedDataWithRepeatedIndex
        /// </summary>
        /// <param name="storagePositionForNewPosition"></param>
        /// <param name="positionToThisDataSet"></param>
        public void UpdatePositionForLinkedDataWithRepeatedIndex(long storagePositionForNewPosition, long positionToThisDataSet)
        {
            // Overwrites only the 8-byte position field of an existing record and leaves its index
            // untouched; the stream is left just after that field.
            BucketStream.Seek(storagePositionForNewPosition, SeekOrigin.Begin);

            BinaryBucketWriter.Write(positionToThisDataSet);
        }

        /// <summary>
        /// GetPosition based on iSifIndex
        /// </summary>
        /// <param name="startPositionAtFile"></param>
        /// <param name="numberOfEntriesInBucket"></param>
        /// <param name="iSifIndex"></param>
        public long GetPosition(long startPositionAtFile, int numberOfEntriesInBucket, ISifIndex iSifIndex)
        {
            long retPos = -1;
            // Unlike the linked variant there is no count check, but with zero entries the loop is
            // skipped and -1 is returned after the seek.
            BucketStream.Seek(startPositionAtFile, SeekOrigin.Begin);

            for (int ii = 0; ii < numberOfEntriesInBucket; ii++)
            {
                if (iSifIndex.ReadIndexAndCompare(BinaryBucketReader))
                {
                    retPos = BinaryBucketReader.ReadInt64(); //long
                    break;
                }
                else
                {
                    BinaryBucketReader.ReadInt64(); //long
                }
            }

            return retPos;
        }

        /// <summary>
        /// Used to get next position for dim 1, 2+ for SIN
        /// </summary>
        /// <param name="startPositionAtFile">undefined == -1</param>
        /// <param name="sifIndexType"></param>
        /// <returns></returns>
        public long GetNextPositionInBucket(long startPositionAtFile, SifIndexType sifIndexType)
        {
            // -1 keeps the current position, so repeated calls with -1 walk consecutive records
            // after one initial seek.
            if (startPositionAtFile > -1)
            {
                BucketStream.Seek(startPositionAtFile, SeekOrigin.Begin);
            }

            // Steps over as many index fields as the type has, then returns the record's position,
            // leaving the stream at the next record.
            switch (sifIndexType)
            {
                case SifIndexType.OneIndex:
                    {
                        BinaryBucketReader.ReadInt32(); //int
                        break;
                    }
                case SifIndexType.TwoIndex:
                    {
                        BinaryBucketReader.ReadInt32(); //int
                        BinaryBucketReader.ReadInt32(); //int
                        break;
                    }
                case SifIndexType.ThreeIndex:
                    {
                        BinaryBucketReader.ReadInt32(); //int
                        BinaryBucketReader.ReadInt32(); //int
                        BinaryBucketReader.ReadInt32(); //int
                        break;
                    }
                // Only one to three indices have a known record layout; any other type throws.
                default:
                    {
                        throw new NotImplementedException("NotImplementedException -- BucketFileOneBase.GetNextPositionInBucket - only 1, " +
                                                          "to 3 index types implemented - this is an app error");
                    }
            }

            return BinaryBucketReader.ReadInt64(); //long
        }

        /// <summary>
        /// Seek in bucketfile
        /// </summary>
        protected void SeekPosition()
        {
            // Seeks to the position the stream already has.
            BucketStream.Seek(BucketStream.Position, SeekOrigin.Begin);
        }

        /// <summary>
        /// Seek in bucketfile
        /// </summary>
        /// <param name="bucketFilePosition"></param>
        protected void SeekPosition(long bucketFilePosition)
        {
            BucketStream.Seek(bucketFilePosition, SeekOrigin.Begin);
        }

        /// <summary>
        /// WriteId
        /// </summary>
        /// <param name="iSifIndex"></param>
        protected void WriteId(ISifIndex iSifIndex)
        {
            // Writes only the index fields; the caller must write the position next to complete
            // the record.
            iSifIndex.WriteIndex(BinaryBucketWriter);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Locks on the instance so that concurrent Dispose calls tear down only once.
            lock (this)
            {
                if (_isNotClosed)
                {
                    _isNotClosed = false;

                    // The stream is disposed first and the two wrappers after it.
                    BucketStream?.Dispose();
                    BinaryBucketWriter?.Dispose();
                    BinaryBucketReader?.Dispose();
                }
            }
        }
    }
}
