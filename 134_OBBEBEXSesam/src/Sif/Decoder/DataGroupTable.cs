/*
 * Describes one data group entry in a sin file. It is built either from a name whose type code
 * comes from a lookup table, or by decoding one 168-byte record at fixed byte offsets. Every
 * numeric field is a 64-bit integer read with BitConverter in the machine's byte order.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using SifApi.Core;

    public class DataGroupTable : IDataGroupTable
    {
        /// <summary>
        /// This is the byte size of one record: type code 8, unread gap 8, name 8, four triples of
        /// 24 each, comment 40 and indexed flag 8, which gives 8+8+8+96+40+8 = 168. DataGroupReader
        /// sizes its read buffer with this value.
        /// </summary>
        public const int Length = 168;

        public string DataGroupName
        {
            get;
            private set;
        }

        public long DataGroupTypeCode
        {
            get;
            protected set;
        }

        public ITuple<long, long, long> Dimension
        {
            get;
            protected set;
        } // This is the client specification - if exist i.e. TTPRT

        public ITuple<long, long, long> AssignedDimension
        {
            get;
            protected set;
        }        // This assigned in selecting the data to read - e.g., if Dimension does not exist, hence its by default 0, then this value is not 0.

        public ITuple<long, long, long> Pointer
        {
            get;
            protected set;
        }

        public ITuple<long, long, long> MaxPointer
        {
            get;
            protected set;
        }

        public string Comment
        {
            get;
            protected set;
        }

        public bool IsIndexed
        {
            get;
            protected set;
        }

        public bool HasValues
        {
            get;
            protected set;
        } //// Set when this DataGroup has values

        /// <summary>
        /// This is true only for type code 5, the code that DataGroupContents follows as a chain of
        /// linked vectors.
        /// </summary>
        public bool HasChainedData
        {
            get
            {
                return this.DataGroupTypeCode == 5;
            }
        }

        #region "constructors"
        public DataGroupTable(string name, IDataTypeTableLookUp<int> tableLookUp)
        {
            // Debug.Assert is compiled out of release builds. There, a missing name throws
            // KeyNotFoundException at the indexer on the next line instead.
            Debug.Assert(tableLookUp.Table.ContainsKey(name), "tableLookUp.Table.ContainsKey(name)");
            this.DataGroupName = name;
            this.DataGroupTypeCode = tableLookUp.Table[name];
        }

        /// <summary>
        /// Creating a <see cref="IDataGroupTable"/>
        /// </summary>
        /// <param name="buffer">contains the <seealso cref="Byte"/>digit records of a 168 byte length which are decoded in the constructor</param>
        /// <param name="nspi">number of item lengths<see cref="Int32"/></param>
        public DataGroupTable(ref byte[] buffer, int nspi)
        {
            // Trace.Assert stays active in release builds. With any other length, the fixed
            // offsets below would no longer match one record.
            Trace.Assert(buffer.Length == Length, "buffer.Length == Length");
            byte[] bufferDataGroupTypeCode = new byte[8];
            Array.Copy(buffer, 0, bufferDataGroupTypeCode, 0, bufferDataGroupTypeCode.Length);
            this.DataGroupTypeCode = BitConverter.ToInt64(bufferDataGroupTypeCode, 0);

            byte[] bufferDataTypeGroupName = new byte[8];
            // The name starts at offset 16, so bytes 8 to 15 of the record are never read.
            Array.Copy(buffer, 16, bufferDataTypeGroupName, 0, 8);
            // The name is the text of its 8 bytes, without trailing padding.
            this.DataGroupName = Encoding.ASCII.GetString(bufferDataTypeGroupName, 0, 8).TrimEnd(' ', '\0');

            byte[] bufferDimension = new byte[24];
            Array.Copy(buffer, 24, bufferDimension, 0, bufferDimension.Length);
            // Three consecutive longs at offsets 24, 32 and 40 become First, Second and Third. The
            // later triples follow the same pattern at 48, 72 and 96.
            this.Dimension = new Tuple<long, long, long>(BitConverter.ToInt64(bufferDimension, 0), BitConverter.ToInt64(bufferDimension, 8), BitConverter.ToInt64(bufferDimension, 16));
            byte[] bufferAssignedDimension = new byte[24];
            Array.Copy(buffer, 48, bufferAssignedDimension, 0, bufferAssignedDimension.Length);
            this.AssignedDimension = new Tuple<long, long, long>(BitConverter.ToInt64(bufferAssignedDimension, 0), BitConverter.ToInt64(bufferAssignedDimension, 8), BitConverter.ToInt64(bufferAssignedDimension, 16));
            byte[] bufferPointer = new byte[24];
            Array.Copy(buffer, 72, bufferPointer, 0, bufferPointer.Length);
            this.Pointer = new Tuple<long, long, long>(BitConverter.ToInt64(bufferPointer, 0), BitConverter.ToInt64(bufferPointer, 8), BitConverter.ToInt64(bufferPointer, 16));
            byte[] bufferMaxPointer = new byte[24];
            Array.Copy(buffer, 96, bufferMaxPointer, 0, bufferMaxPointer.Length);
            this.MaxPointer = new Tuple<long, long, long>(BitConverter.ToInt64(bufferMaxPointer, 0), BitConverter.ToInt64(bufferMaxPointer, 8), BitConverter.ToInt64(bufferMaxPointer, 16));
            byte[] bufferForComment = new byte[40];
            Array.Copy(buffer, 120, bufferForComment, 0, bufferForComment.Length);
            // The comment is kept as hyphen-separated hex pairs, not decoded as text. For example,
            // bytes 0x41 and 0x42 give "41-42", and all 40 bytes give a string of 119 characters.
            this.Comment = bufferForComment.Count() == 40 ? BitConverter.ToString(bufferForComment, 0, 40) : BitConverter.ToString(bufferForComment);

            byte[] bufferForIndexed = new byte[8];
            Array.Copy(buffer, 160, bufferForIndexed, 0, bufferForIndexed.Length);
            long ii = BitConverter.ToInt64(bufferForIndexed, 0);

            // Any nonzero flag value, negative ones included, counts as indexed.
            this.IsIndexed = true;
            if (ii == 0)
            {
                this.IsIndexed = false;
            }
        }

        #endregion
    }
}
