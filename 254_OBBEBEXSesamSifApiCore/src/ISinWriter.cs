/*
 * Declares the writing of a SIN file. This covers registering data type dimensions per iref and
 * name, and building and writing a header. It also covers writing pointer tables, data types,
 * text, card lists and data group tables, and copying data types from an ISifModelFileAdapter.
 */
using System.Collections.Generic;
using System.IO;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISinWriter {
        /// <summary>
        /// A dimension entry is a count, three dimension sizes and a standardUsage flag, and
        /// GetDataTypeDimension returns an int array for the same iref and name.
        /// </summary>
        void AddDataTypeDimension(int iref, string name, int count, int firstDimension, int secndDimension, int thirdDimension, bool standardUsage);
        int[] GetDataTypeDimension(int iref, string name);
        void BuildHeader();
        void BuildHeader(int superElementReference);
        void WriteHeader();
        void WritePointerTableAll();
        void WritePointerTable();
        void WriteDataType(string name, double[] sifVal, bool shiftRight);
        void WriteTextDate(string name, long iref, List<string> sifText);
        void WriteTdText(string name, long iref, List<string> sifText);
        void WriteListOfDataTypes(string name, List<ISifCard> listOfData);
        /// <summary>
        /// Takes an iref and a file name and reports the outcome as a bool.
        /// </summary>
        bool WriteSifFile(int iref, string filename);
        void WriteDataTypes(ISifModelFileAdapter model);
        void WriteDataGroupTables();
        Stream FileStream { get; }
        string FileName { get; set; }
        void Close();
    }
}
