using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Compression;


namespace GALDALOR.Nauticus.Hull.Basis.ResultDB
{
    public class H5Blob
    {
        public static bool UseGZipCompression = true;

        /// <summary>
        /// Read continous rows and returns a binary representation of the rows 
        /// </summary>
        /// <param name="filename">Specify the filename (H5 file)</param>
        /// <param name="path">Specify the path - i.e. where the data should be stored in the H5 file like "/MyGroup/Rows" </param>
        /// <param name="datasetName">Specify the datasetname - i.e. The name of the result (e.g, H.Motion_6dof</param>
        /// <param name="rowIndexStart">Specify the start of the row</param>
        /// <param name="numberOfRowsToRead">Specify how many rows to read</param>
        public static byte[] ReadRows(string filename, string path, string dataSetName, int rowIndexStart, int numberOfRowsToRead)
        {
            if (rowIndexStart < 0)
                throw new System.IndexOutOfRangeException("Parameter 'rowIndexStart' is less than zero");

            if (numberOfRowsToRead < 0)
                throw new System.IndexOutOfRangeException("Parameter 'numberOfRowsToRead' is less than zero");

            MTable table = new MTable();
            ReadHDF5.ReadRows(filename, path, dataSetName, rowIndexStart, numberOfRowsToRead, ref table);
            return ConvertMTable2Blob(table);
        }

        /// <summary>
        /// Write/overwirites continous rows with a given binary blob representation which specifies 
        /// </summary>
        /// <param name="filename">Specify the filename (H5 file)</param>
        /// <param name="path">Specify the path - i.e. where the data should be stored in the H5 file like"/MyGroup/Rows"</param>
        /// <param name="datasetName">Specify the datasetname - i.e. The name of the result (e.g, H.Motion_6dof</param>
        /// <param name="datablob">Data needed to extract the rows. Assuming this data blob is already rowdata, for the specified rows including considtency checks wrt. number of  rows and columns, schemas, etc. </param>
        /// <param name="rowIndexStart">Specify where the rows should be rewritten</param>
        public static void OverwriteRows(string filename, string path, string dataSetName, byte[] datablob, int rowIndexStart)
        {
            if (rowIndexStart < 0)
                throw new System.IndexOutOfRangeException("Parameter 'rowIndexStart' is less than zero");

            MTable table = ConvertBlob2MTable(datablob); 
            WriteHDF5.OverwriteRows(filename, path, dataSetName, table, rowIndexStart);
        }

        public static MTable ConvertBlob2MTable(byte[] blob)
        {
            MTable table = null;
            using (MemoryStream memorystream = new MemoryStream(blob))
            {
                BinaryFormatter formatter = new BinaryFormatter { Binder = new MTableBinder() };

                if (UseGZipCompression)
                {
                    // We are only using DEFLATE for streaming compression (According to .Net documentation since .Net 4.5 decompression of data compressed with Deflate does not have this limitation).
                    // Using GZipStream is has been proven more robust than DeflateStream when it comes to decompression.
                    // The deserialize is too fast so must copy the uncompressed bytes to another matrix and thereafter to deserilaize the stream
                    // https://msdn.microsoft.com/en-us/library/system.io.compression.deflatestream.position(v=vs.110).aspx
                    using (MemoryStream uncompressedStream = new MemoryStream())
                    {
                        // Decompress using a 1 KB memory buffer
                        byte[] readBuffer = new byte[1024];
                        using (System.IO.Compression.GZipStream decompressionStream = new System.IO.Compression.GZipStream(memorystream, System.IO.Compression.CompressionMode.Decompress))
                        {
                            int totalReadFromBuffer = 0;
                            bool hasMoreToRead = false;
                            while (hasMoreToRead == false)
                            {
                                totalReadFromBuffer = decompressionStream.Read(readBuffer, 0, readBuffer.Length);
                                if (totalReadFromBuffer > 0)
                                    uncompressedStream.Write(readBuffer, 0, totalReadFromBuffer);
                                else
                                    hasMoreToRead = true;
                            }
                        }

                        if (uncompressedStream.Length == 0 && blob.Length != 0)
                            throw new System.IndexOutOfRangeException("Fail to decomress H5 blob.");

                        // Deserialize the uncompressedStream
                        uncompressedStream.Flush();
                        uncompressedStream.Position = 0;
                        table = (MTable)formatter.Deserialize(uncompressedStream);
                    }
                }
                else
                {
                    table = (MTable)formatter.Deserialize(memorystream);
                }
            }


            return table;
        }

        public static byte[] ConvertMTable2Blob(MTable table)
        {
            byte[] blob = null;
            BinaryFormatter formatter = new BinaryFormatter();

            using (MemoryStream memorystream = new MemoryStream())
            {
                if (UseGZipCompression)
                {
                    using (GZipStream compressionStream = new GZipStream(memorystream, CompressionMode.Compress, true))
                    {
                        formatter.Serialize(compressionStream, table);
                        // It is important to first close the stream inside the usning statement,
                        // since .Net is buffering some of the bytes when writing the stream
                    }
                    // Create a new array with right size and copy content from the closed stream
                    blob = memorystream.ToArray();
                }
                else
                {
                    formatter.Serialize(memorystream, table);
                    // Set the registered blob bytearray to the correct size
                    blob = memorystream.ToArray();
                }
            }
            return blob;
        }

        /// <summary>
        /// Binds only the types that ConvertMTable2Blob writes: this assembly's table types, their
        /// generic lists and dictionaries, primitive and string cells, and the holder of a column's
        /// System.Type. Any other type in a blob stops the read with a SerializationException.
        /// </summary>
        private sealed class MTableBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsTableType(type))
                    throw new SerializationException("Type '" + typeName + "' is not part of an H5 blob.");
                return type;
            }

            private static bool IsTableType(Type type)
            {
                if (type.IsArray)
                    return IsTableType(type.GetElementType());
                if (type.IsGenericType)
                    return type.Assembly == typeof(object).Assembly && type.Namespace == "System.Collections.Generic"
                        && type.GetGenericArguments().All(IsTableType);
                return type.Assembly == typeof(MTable).Assembly || type.IsPrimitive || type == typeof(string)
                    || type.FullName == "System.UnitySerializationHolder";
            }
        }
    }
}
